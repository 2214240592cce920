using Un4seen.Bass;

namespace ProppFrexx
{
	// The RIFF tag kinds of TAG_INFO.tagType under the short names MediaEntry uses.
	internal static class TAGType
	{
		/// <summary>
		/// Same values as the BASSTag members; only the names differ.
		/// </summary>
		internal const BASSTag RIFF_INFO = BASSTag.BASS_TAG_RIFF_INFO;
		internal const BASSTag RIFF_BEXT = BASSTag.BASS_TAG_RIFF_BEXT;
		internal const BASSTag RIFF_CART = BASSTag.BASS_TAG_RIFF_CART;
	}
}
