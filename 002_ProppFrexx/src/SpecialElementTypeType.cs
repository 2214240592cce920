namespace ProppFrexx
{
	/// <summary>
	/// None is 0, the value of a field of this type that was never set.
	/// </summary>
	public enum SpecialElementTypeType
	{
		None, FixTimeElement, TrackInsertTransition, TimeUpdateSync
	}

	// When a fixed-time element starts (read back by name with Enum.Parse).
	public enum ProgramStartType
	{
		Fixed, Soft, EndsAt
	}
}
