namespace ProppFrexx
{
	// The texts SpecialElementType.ToString describes a special element with.
	internal static class SRR
	{
		internal const string __ExecutionOn_ = "Execution on";
		internal const string __as_overlay_at_ = "as overlay at ";
		internal const string __without_overlay = "without overlay";
		internal const string __SynchronisationtoStartDate_ = "Synchronisation to start date ";
		internal const string __TrackInsertTransitionDefault = "Track insert transition: default";
		/// <summary>
		/// {0} takes the transition mode and {1} its attenuation. ToString appends "dB" after them.
		/// </summary>
		internal const string __TrackInsertTransition___0__with__1_ = "Track insert transition {0} with {1} ";
	}
}
