namespace ProppFrexx
{
	// How a library picks its next random track (MediaLibrary.GetTrackRandom).
	public enum MediaLibraryGetRandomMode
	{
		/// <summary>
		/// MediaLibraryRemote hands the chosen mode to its server unchanged.
		/// </summary>
		Random, LeastTimesPlayed, LeastRecentlyPlayed
	}
}
