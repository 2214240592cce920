#region Using Directives

using System;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass;
using System.Drawing;

#endregion

namespace ProppFrexx
{
	public class EntryTypeColors
	{
		public Color ForeColor;
		public Color BackColor;

		/// <summary>
		/// Constructors
		/// </summary>
		public EntryTypeColors()
		{
			ForeColor = Color.Empty;
			BackColor = Color.Empty;
		}
		public EntryTypeColors(Color foreColor, Color backColor)
		{
			ForeColor = Color.Empty;
			BackColor = Color.Empty;
			ForeColor = foreColor;
			BackColor = backColor;
		}
		public EntryTypeColors(string foreColor, string backColor)
		{
			ForeColor = Color.Empty;
			BackColor = Color.Empty;
			System.Drawing.ColorConverter tc = new ColorConverter();
			// Invariant parsing lets ForeColorString/BackColorString output be read back on any
			// culture.
			ForeColor = (Color)tc.ConvertFromInvariantString(foreColor);
			BackColor = (Color)tc.ConvertFromInvariantString(backColor);
		}

		public string ForeColorString
		{
			get
			{
				System.Drawing.ColorConverter tc = new ColorConverter();
				return tc.ConvertToInvariantString(ForeColor);
			}
		}
		public string BackColorString
		{
			get
			{
				System.Drawing.ColorConverter tc = new ColorConverter();
				return tc.ConvertToInvariantString(BackColor);
			}
		}

		/// <summary>
		/// Converts the given object to a string which can be parsed by FromStringConfig
		/// </summary>
		/// <returns>String</returns>
		public static string ToStringConfig(EntryTypeColors entryTypeColors)
		{
			string retVal = "";
			// The format is "fore|back". FromStringConfig splits on '|', so it relies on neither
			// color string containing that character.
			retVal += $@"{entryTypeColors.ForeColorString}" + "|";
			retVal += $@"{entryTypeColors.BackColorString}";
			return retVal;
		}
		/// <summary>
		/// Parses a string into an EntryTypeColors object
		/// </summary>
		/// <returns>Colors that were parsed, or empty colors if the string is invalid</returns>
		public static EntryTypeColors FromStringConfig(string configString)
		{
			// Any count other than two parts gives empty colors rather than an error. A null
			// configString throws before the check.
			string[] split = configString.Split(new char[] { '|' });
			if ((split != null) && (split.Length == 2))
				return new EntryTypeColors(split[0].Trim(), split[1].Trim());
			else
				return new EntryTypeColors();
		}
	}
}
