namespace ProppFrexx
{
	// A window whose tree nodes carry media entries (the Explorer).
	public interface INodeTagMediaEntry
	{
	}
}
