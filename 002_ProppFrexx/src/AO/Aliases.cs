// The program's other names for its text lookup: each reads the one table, AO.ON.
namespace ProppFrexx
{
	public static class StringTable
	{
		public static string J2s(int id) { return AO.ON.bbQ(id); }
		public static string Get(int id) { return AO.ON.bbQ(id); }
		public static string GetString(int id) { return AO.ON.bbQ(id); }
	}

	public static class DecryptableString { public static string Get(int id) { return AO.ON.bbQ(id); } }

	public static class EncodedStrings { public static string Get(int id) { return AO.ON.bbQ(id); } }

	public static class Messages { public static string GetString(int id) { return AO.ON.bbQ(id); } }

	public static class strings { public static string Get(int id) { return AO.ON.bbQ(id); } }

	public static class LANGUAGE { public static string Get(int id) { return AO.ON.bbQ(id); } }

	public static class UniDic { public static string bbQ(int id) { return AO.ON.bbQ(id); } }

	/// <summary>Texts that the program carries in an encoded form whose key is lost: they are used as they stand.</summary>
	public static class FUNC { public static string bbQ(string text) { return text; } }

	public class Stringtable
	{
		public static readonly Stringtable Default = new Stringtable();
		public string Get(int id) { return AO.ON.bbQ(id); }
	}
}

namespace Localization
{
	public static class StringTable
	{
		public static string J2s(int id) { return AO.ON.bbQ(id); }
		public static string Get(int id) { return AO.ON.bbQ(id); }
		public static string GetString(int id) { return AO.ON.bbQ(id); }
	}
}

namespace Ek
{
	/// <summary>The runtime call injected at the start of constructors: nothing to do.</summary>
	public static class YJ { public static void TnqDxz() { } }
}
