namespace ProppFrexx.ImportExport
{
	// A format's kind (read by name from the formats file; CSV is the delimited kind, anything else is fixed width).
	public enum ImportExportFormatType
	{
		/// <summary>
		/// Delimited and CSV share the value 0, so turning 0 into text may give either name.
		/// </summary>
		Delimited = 0, CSV = 0, FixedWidth = 1
	}

	public enum ImportExportFieldAlignment
	{
		Left, Right
	}
}
