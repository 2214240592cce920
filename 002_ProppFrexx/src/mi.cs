/*
 * Declares an internal static test of a media entry against a filter object.
 */
namespace ProppFrexx
{
    internal class MediaEntryMatcher
    {
        internal static bool Matches(ProppFrexx.MediaEntry entry, object filter)
        {
            return false;
        }

        public MediaEntryMatcher()
        {
            Ek.YJ.TnqDxz();
        }
    }
}
