namespace ProppFrexx
{
	// RIFF INFO chunk ids of the fields a BSI-tagged wave file carries (MediaEntry.BSITryReadMetaDataTAG).
	internal static class FrameType
	{
		/// <summary>
		/// Every id is four ASCII characters, the fixed size of a RIFF chunk id.
		/// </summary>
		internal const string Artist = "IART";
		internal const string Album = "IPRD";
		internal const string Year = "ICRD";
		internal const string Genre = "IGNR";
		internal const string Comment = "ICMT";
		internal const string Composer = "IMUS";
		internal const string Conductor = "ICND";
		internal const string Lyricist = "IWRI";
		internal const string Publisher = "IPUB";
		internal const string Orchestra = "IORC";
		internal const string EncodingAgency = "ITCH";
		/// <summary>
		/// This id has no leading 'I', unlike the others.
		/// </summary>
		internal const string ISRC = "ISRC";
		internal const string Bpm = "IBPM";
		internal const string Mood = "IMOO";
		internal const string EnergyLevel = "IENL";
		internal const string Ramp = "IRMP";
		internal const string Outro = "IOUT";
		internal const string TrackEndIndicator = "IEND";
		internal const string Custom1 = "ICS1";
	}

	// APEv2 item keys of the same fields.
	internal static class Apev2Frame
	{
		/// <summary>
		/// Keys are written exactly as given here, including case.
		/// </summary>
		internal const string Genre = "Genre";
		internal const string Mood = "Mood";
		internal const string Bpm = "BPM";
		internal const string Orchestra = "Orchestra";
		internal const string EncodingAgency = "EncodedBy";
		internal const string Ramp = "Ramp";
		internal const string Outro = "Outro";
		internal const string Overlap = "Overlap";
		internal const string Custom6 = "Custom6";
		internal const string Custom7 = "Custom7";
		// The value of a yes/no item that is set.
		internal const string Yes = "Yes";
	}
}
