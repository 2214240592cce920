using System;

namespace ProppFrexx
{
	// Kinds of media entries: playable audio below 100, embedded entries 100-199, the rest from 200 on
	// (MediaEntry.IsAudioFile/IsEmbeddedType). Music is the kind of an audio file not yet put in any other kind.
	public enum MediaEntryType
	{
		/// <summary>
		/// Several names share one value, so ToString or parsing may give back a different alias of
		/// the same number.
		/// </summary>
		Undefined = -1, invalid = -1,
		Music = 0, Unknown = 0, Song = 0, Auto = 0, Music1 = 0,
		/// <summary>
		/// These take implicit values from 1 (Music2) to 32 (Weather); inserting a name renumbers
		/// every later one, and new kinds must stay below 99 to count as audio.
		/// </summary>
		Music2, NewMusic, Announcement, News, Advertising, Automation, Report, Jingle, SoundBit, SoundEffect, Liner, Promo,
		Commercial, Sweeper, DropIn, StationID, Bed, Show, Other, Traffic, Miscellaneous, User1, User2, User3, User4,
		Logo, Intro, Local, Spot, Sports, Hot, Weather,
		InternetStream = 99,
		EmbeddedPlaylist = 100, EmbeddedContainer = 101,
		Placeholder = 200, TimeUpdate = 201, Document = 202
	}

	[Flags]
	public enum MediaEntryOptions
	{
		None = 0,
		/// <summary>
		/// Each option owns one bit; combine with | and test with &amp;.
		/// </summary>
		UseHookCuePoints = 1 << 0, StopAtEnd = 1 << 1, AutoPlayNext = 1 << 2, StartAutoPlay = 1 << 3, StopAutoPlay = 1 << 4,
		SkipDuringAutoPlay = 1 << 5, LoopEntry = 1 << 6, SuppressACPD = 1 << 7, RecalcACDP = 1 << 8, SuppressOverlay = 1 << 9,
		SuppressFading = 1 << 10, SuppressBacktiming = 1 << 11, SuppressPlaylistLogging = 1 << 12, SuppressGlobalLogging = 1 << 13,
		SuppressFTE = 1 << 14, SuppressTrackInsertTransition = 1 << 15, SuppressSongTitleUpdate = 1 << 16, KeepStreamAlive = 1 << 17,
		KeepStreamLoading = 1 << 18, ForceTAGReReading = 1 << 19, ClearAllCuePoints = 1 << 20, ClearAllVolumePoints = 1 << 21,
		ClearAllEventEntries = 1 << 22
	}

	// What to write back of an entry (TAGHelper tests each bit).
	[Flags]
	public enum SaveMetaDataType
	{
		/// <summary>
		/// With four names for 0, HasFlag(None) is always true.
		/// </summary>
		SAVE_NONE = 0, NONE = 0, None = 0, Nothing = 0,
		SAVE_TAGs = 1, SAVE_REPLAYGAIN = 2, SAVE_BPM = 4, SAVE_PICTURE = 8, REMOVE_PICTURE = 16, SAVE_METADATA = 32,
		/// <summary>
		/// REMOVE_PICTURE is left out, so SAVE_ALL is 1+2+4+8+32 = 47.
		/// </summary>
		SAVE_ALL = SAVE_TAGs | SAVE_REPLAYGAIN | SAVE_BPM | SAVE_PICTURE | SAVE_METADATA
	}

	[Flags]
	public enum AutoSaveMetaDataWhat
	{
		/// <summary>
		/// No member has the value 0, so an empty set has no name.
		/// </summary>
		General = 1, Tags = 2, CuePoints = 4, VolumePoints = 8, EventEntries = 16, HotStart = 32, LoopPoints = 64, TrackTAGOptions = 128
	}

	// Stored as a byte (MediaLibraryFile); Tempo is the tempo change.
	public enum TrackEventType : byte
	{
		TrackInsert = 0, PlaylistInsert = 1, TempoChange = 2, FXChange = 3, ExecuteCommand = 4, SoundBed = 5,
		Tempo = TempoChange
	}

	// Stored as a short; -1 (Default) is "none given" where a library is read.
	public enum TrackInsertTransition : short
	{
		Default = -1, None = 0, VO_EndWithFullLevelOfNextTrack = 1
	}

	// Stored as its number (the editor's combo lists them in this order); None, the default, is not written.
	public enum MixInOption
	{
		None = 0, CueIn = 1, Optional = 2, NoConvertMix = 3
	}

	[Flags]
	public enum ACPDMixingOption
	{
		/// <summary>
		/// No member has the value 0, so an empty set has no name.
		/// </summary>
		NoCalcCueIn = 1, NoCalcFullLevel = 2, NoCalcFadeOut = 4, NoCalcNext = 8, NoCalcCueOut = 16, ClearAllSeguePoints = 32, ForceRecalc = 64
	}
}
