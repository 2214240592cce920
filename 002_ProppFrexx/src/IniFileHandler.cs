using System;
using System.IO;

namespace ProppFrexx
{
	// Reads values of an INI file ([section] lines, then key=value lines).
	public class IniFileHandler
	{
		private readonly string path;

		public IniFileHandler(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Section and key match ignoring case, and the first match wins. A value not found gives
		/// an empty string. The file is reread on each call.
		/// </summary>
		public string IniReadValue(string section, string key)
		{
			bool inSection = false;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
				else if (inSection)
				{
					int eq = line.IndexOf('=');
					// A line starting with '=' has no key and is skipped.
					if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
						return line.Substring(eq + 1).Trim();
				}
			}
			return string.Empty;
		}
	}
}
