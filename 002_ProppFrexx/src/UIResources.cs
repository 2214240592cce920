using System.Resources;

namespace ProppFrexx
{
	// The texts of the mixing configuration window (UIResources.resx).
	internal static class UIResources
	{
		/// <summary>
		/// The base name must match the embedded resource name of UIResources.resx; strings are
		/// looked up for the current UI culture, with the neutral resources as fallback.
		/// </summary>
		private static readonly ResourceManager rm = new ResourceManager("ProppFrexx.UIResources", typeof(UIResources).Assembly);

		/// <summary>
		/// Each property reads the key equal to its own name through nameof, so renaming a property
		/// also changes the key it reads. A key missing from the resources yields null.
		/// </summary>
		internal static string FRM_CONFIG_SECTION49 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION49)); } }
		internal static string FRM_CONFIG_SECTION54 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION54)); } }
		internal static string FRM_CONFIG_SECTION55 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION55)); } }
		internal static string FRM_CONFIG_SECTION56 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION56)); } }
		internal static string FRM_CONFIG_SECTION57 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION57)); } }
		internal static string FRM_CONFIG_SECTION58 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION58)); } }
		internal static string FRM_CONFIG_SECTION59 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION59)); } }
		internal static string FRM_CONFIG_SECTION60 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION60)); } }
		internal static string FRM_CONFIG_SECTION61 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION61)); } }
		internal static string FRM_CONFIG_SECTION62 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION62)); } }
		internal static string FRM_CONFIG_SECTION63 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION63)); } }
		internal static string FRM_CONFIG_SECTION64 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION64)); } }
		internal static string FRM_CONFIG_SECTION65 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION65)); } }
		internal static string FRM_CONFIG_SECTION66 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION66)); } }
		internal static string FRM_CONFIG_SECTION67 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION67)); } }
		internal static string FRM_CONFIG_SECTION68 { get { return rm.GetString(nameof(FRM_CONFIG_SECTION68)); } }
	}
}
