namespace ProppFrexx
{
	public enum PlayerStatus
	{
		Empty, Loading, Cued, Playing
	}

	public enum TempoModeType
	{
		CDJ_MT, Vinyl33, Vinyl45, Mouse
	}

	// The events a player's sync procedures are set for (SyncEvent.SyncType).
	public enum SyncEventType
	{
		TrackEnd, CueOut, NextTrack, FinishAndPause, SlideCompleted, MetaUpdate,
		TrackInsert, PlaylistInsert, TempoChange, FXChange, ExecuteCommand
	}

	// Stored as its number; the options dialog's combo lists them in this order.
	public enum ReplayGainMode
	{
		Off = 0, Normalization = 1, ReplayGain = 2, NormalizationReplayGain = 3, DynamicReplayGain = 4
	}

	// Stored as its number (OutputDeviceConfig); WDM devices are the DirectSound ones.
	public enum DriverModelType
	{
		/// <summary>
		/// DirectSound and WDM share the value 0, so they compare equal, and a stored 0 reads back
		/// as one enum value under either name.
		/// </summary>
		DirectSound = 0, WDM = 0, WASAPI = 1
	}
}
