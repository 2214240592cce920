namespace ProppFrexx
{
	// Names the Explorer's columns use for an entry's cue points.
	internal static class AudioFile
	{
		// The hook cue point's name (MediaEntry.GetCuePoint).
		internal static string cf { get { return AO.ON.bbQ(12144); } }
		// Between the ramp and the second ramp in one column.
		internal const string CommtAssignR = " / ";
	}

	// The clipboard format of media entries dragged within the program.
	internal static class DataDragSource
	{
		/// <summary>
		/// This string is used as a data format name, so the dragging side and the dropping side
		/// must use the same string.
		/// </summary>
		internal const string FormatId = "ProppFrexx.MediaEntry";
	}
}
