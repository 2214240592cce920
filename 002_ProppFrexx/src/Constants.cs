namespace ProppFrexx
{
	// Texts of the older library format (MediaLibraryFile.ReadTrack): the "type" values of embedded containers
	// (as the writer names them in EventData) and the file name prefixes MediaEntry gives each kind of container.
	internal static class Constants
	{
		internal const string pipe = "|";
		internal const string xmlPlaceholder = "Placeholder";
		internal const string xmlScriptFile = "Script";
		internal const string xmlScriptFileType = "Script";
		internal const string xmlScriptFileDirType = "Overlay";
		internal const string xmlScriptFileProg = "Ad";
		internal const string xmlScriptFileNext = "News";
		internal const string xmlScriptFileArt = "CueLineIn";
		internal const string xmlScriptTypeApp = "Container";
		/// <summary>
		/// Each of these is fetched anew on every read. cDev, cPrg, cNxt and cArt use the same bbQ
		/// numbers as the container prefix checks in CriterionMediaEntry, so changing one side
		/// alone breaks those checks.
		/// </summary>
		internal static string xmlPlaylist { get { return AO.ON.bbQ(13074); } }
		internal static string cDev { get { return AO.ON.bbQ(12156); } }
		internal static string cPrg { get { return AO.ON.bbQ(12176); } }
		internal static string cNxt { get { return AO.ON.bbQ(12194); } }
		internal static string cArt { get { return AO.ON.bbQ(12208); } }
	}
}
