using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
	// The metadata database named by the settings (UseMetaDataDatabase). No file of the program tells its tables,
	// so it yields nothing and the entry keeps the metadata of its file.
	internal sealed class MetaDataDatabase
	{
		internal static readonly MetaDataDatabase Instance = new MetaDataDatabase();

		/// <summary>
		/// Leaves entry and tags untouched for every input, null included, and always reports
		/// false.
		/// </summary>
		internal bool ReadMetaData(MediaEntry entry, TAG_INFO tags)
		{
			return false;
		}
	}

	internal static class AppId
	{
		internal static class Resources
		{
			// The name of an entry's default cue point (MediaEntry.GetCuePoint).
			internal const string StrDefaultCue = "";
		}
	}
}
