namespace ProppFrexx
{
	// A window that can hand a track to the prelisten (PFL) player (the main form's DoPFL takes it).
	public interface IPFLEnabled
	{
	}
}
