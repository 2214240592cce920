using System.ComponentModel;

namespace ProppFrexx
{
    public partial class WebBrowser
    {
        // The browser's texts, from its resources (WebBrowser.resx).
        private static readonly ComponentResourceManager texts = new ComponentResourceManager(typeof(WebBrowser));

        private static string GetResourceString(string name)
        {
            // ResourceManager returns null for a name it does not hold, so callers get null rather
            // than an error for an unknown key.
            return texts.GetString(name);
        }
    }

    // Addresses with a meaning of their own in the browser's address box.
    internal static class MyTranslationTable
    {
        // What the box shows when no page is loaded (never kept as a bookmark).
        internal const string NoStreamAddress = "about:blank";
        // The browser's own page listing its favorites.
        internal const string SpecialWebBookmarks = "edge://favorites/";
    }
}
