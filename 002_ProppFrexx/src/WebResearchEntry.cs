using System;

namespace ProppFrexx
{
	// A web search provider: its name and a search URL where {TITLE} and {ARTIST} stand for the entry's.
	public class WebResearchEntry
	{
		public string ProviderName;
		public string SearchUrl;

		public WebResearchEntry(string providerName, string searchUrl)
		{
			ProviderName = providerName;
			SearchUrl = searchUrl;
		}

		public string GetUrl(MediaEntry entry)
		{
			// Null title or artist becomes empty. Values are URL-escaped, so "Rock & Roll" is
			// inserted as "Rock%20%26%20Roll".
			return SearchUrl.Replace("{TITLE}", Uri.EscapeDataString(entry.Title ?? string.Empty))
				.Replace("{ARTIST}", Uri.EscapeDataString(entry.Artist ?? string.Empty));
		}
	}
}
