/*
 * Holds only constant strings: eleven scale labels (dB_1 for the bottom, dB10 to dB100 for each
 * tenth) and three .NET number formats for tool tips: a whole number, one decimal followed by "
 * dB", and three decimals.
 */
namespace R
{
	/// <summary>The AVFader's texts: its scale (0..100, 0 dB at 100) and its tool-tip number formats.</summary>
	internal static class AVFader
	{
		internal const string dB_1 = "-inf";
		internal const string dB10 = "-20";
		internal const string dB20 = "-14";
		internal const string dB30 = "-10";
		internal const string dB40 = "-8";
		internal const string dB50 = "-6";
		internal const string dB60 = "-4";
		internal const string dB70 = "-3";
		internal const string dB80 = "-2";
		internal const string dB90 = "-1";
		internal const string dB100 = "0";
		internal const string __TIP1 = "0";
		internal const string __TIP2 = "0.0 dB";
		internal const string __TIP3 = "0.000";
	}
}
