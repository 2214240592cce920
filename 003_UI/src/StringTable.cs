using System.Collections.Generic;

/// <summary>The library's texts by id.</summary>
internal static class StringTable
{
	internal static class StringLookup
	{
		private static readonly Dictionary<int, string> table = new Dictionary<int, string>
		{
		};

		internal static string oDj(int id)
		{
			return table[id];
		}

		internal static string GetString(int id)
		{
			return oDj(id);
		}
	}
}
