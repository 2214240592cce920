using System;
using System.Collections.Generic;

namespace ProppFrexx
{
	// Compares TAG tokens ignoring case and surrounding blanks (MediaEntry.RemoveDuplicateTokens).
	public class MyStringComparer : IEqualityComparer<string>
	{
		/// <summary>
		/// Both sides are trimmed before the case-insensitive compare, so " Rock" equals "rock";
		/// two nulls are equal.
		/// </summary>
		public bool Equals(string x, string y)
		{
			return string.Equals(x == null ? null : x.Trim(), y == null ? null : y.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Hashes the trimmed text the same way Equals compares it, and null hashes to 0.
		/// </summary>
		public int GetHashCode(string s)
		{
			return s == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(s.Trim());
		}
	}
}
