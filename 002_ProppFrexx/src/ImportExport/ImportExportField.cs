/*
 * Holds one field of a format: its name, fixed-width position and length, alignment, padding
 * character, data type and format, mapping name and content. The string constructor parses raw
 * attribute text such as LoadFormats passes; the typed constructor takes values that are already
 * converted. Equality, hashing and ordering use Name alone.
 */
namespace ProppFrexx.ImportExport {
	using System;
	using System.Globalization;
	public class ImportExportField : IComparable, IEquatable<ImportExportField> {
		public string Name;
		public int StartPos;
		public int Length;
		public ImportExportFieldAlignment Align;
		public char PadChar;
		/// <summary>
		/// Defaults to a fixed type string until a format argument replaces it.
		/// </summary>
		public string DataType;
		public string DataFormat;
		public string Mapping;
		public string Content;
		public ImportExportField() {
			global::Ek.YJ.TnqDxz();
			this.Name = string.Empty;
			this.PadChar = ' ';
			this.DataType = global::AO.ON.bbQ(36978);
			this.DataFormat = string.Empty;
			this.Mapping = string.Empty;
			this.Content = string.Empty;
		}
		public ImportExportField(string name, int startPos, int length, ImportExportFieldAlignment align, char padChar, string format, string mapping, string content) {
			global::Ek.YJ.TnqDxz();
			this.Name = string.Empty;
			this.PadChar = ' ';
			this.DataType = global::AO.ON.bbQ(36978);
			this.DataFormat = string.Empty;
			this.Mapping = string.Empty;
			this.Content = string.Empty;
			this.Name = name;
			this.StartPos = startPos;
			this.Length = length;
			this.Align = align;
			this.PadChar = padChar;
			if (!string.IsNullOrEmpty(format)) {
				// The split happens at the first ':', ';' or ',' into at most two parts, so
				// "Type;a,b" gives DataType "Type" and DataFormat "a,b".
				string[] parts = format.Split(new char[] {':', ';', ','}, 2);
				if (parts != null && parts.Length != 0) {
					this.DataType = parts[0].Trim();
					if (parts.Length > 1) {
						this.DataFormat = parts[1].Trim();
					}
				}
			}
			if (!string.IsNullOrEmpty(mapping)) {
				this.Mapping = mapping;
			}
			if (!string.IsNullOrEmpty(content)) {
				this.Content = content;
			}
		}
		public ImportExportField(string name, string startPos, string length, string align, string padChar, string format, string mapping, string content) {
			global::Ek.YJ.TnqDxz();
			this.Name = string.Empty;
			this.PadChar = ' ';
			this.DataType = global::AO.ON.bbQ(36978);
			this.DataFormat = string.Empty;
			this.Mapping = string.Empty;
			this.Content = string.Empty;
			if (!string.IsNullOrEmpty(name)) {
				this.Name = name;
			}
			if (!string.IsNullOrEmpty(startPos)) {
				// If TryParse fails, StartPos is set to 0: "12" gives 12 and "x" gives 0. Length
				// follows the same rule.
				int.TryParse(startPos, NumberStyles.Integer, CultureInfo.InvariantCulture, out this.StartPos);
			}
			if (!string.IsNullOrEmpty(length)) {
				int.TryParse(length, NumberStyles.Integer, CultureInfo.InvariantCulture, out this.Length);
			}
			if (!string.IsNullOrEmpty(align)) {
				// Case-insensitive parse; an unknown name throws out of the constructor. A numeric
				// string such as "7" parses to an undefined value, which the next check resets to
				// Left.
				this.Align = (ImportExportFieldAlignment)Enum.Parse(typeof(ImportExportFieldAlignment), align, true);
			}
			if (!Enum.IsDefined(typeof(ImportExportFieldAlignment), this.Align)) {
				this.Align = ImportExportFieldAlignment.Left;
			}
			if (string.IsNullOrEmpty(padChar)) {
				this.PadChar = ' ';
			} else {
				// Only the first character counts, so "ab" pads with 'a'.
				this.PadChar = padChar[0];
			}
			if (!string.IsNullOrEmpty(format)) {
				string[] parts = format.Split(new char[] {':', ';', ','}, 2);
				if (parts != null && parts.Length != 0) {
					this.DataType = parts[0].Trim();
					if (parts.Length > 1) {
						this.DataFormat = parts[1].Trim();
					}
				}
			}
			if (!string.IsNullOrEmpty(mapping)) {
				this.Mapping = mapping;
			}
			if (!string.IsNullOrEmpty(content)) {
				this.Content = content;
			}
		}
		#region IComparable Members
		/// <summary>
		/// Orders by Name with the culture-sensitive string comparison; any argument that is not an
		/// ImportExportField throws.
		/// </summary>
		public int CompareTo(object obj) {
			ImportExportField other = obj as ImportExportField;
			if (other == null) {
				throw new ArgumentException(global::AO.ON.bbQ(293460), obj.ToString());
			}
			return this.Name.CompareTo(other.Name);
		}
		#endregion	// ~IComparable Members
		#region IEquatable<ImportExportField> Members
		/// <summary>
		/// Equal names mean equal fields, matching the ordinal, case-sensitive comparison used by
		/// GetHashCode and the typed Equals.
		/// </summary>
		public override bool Equals(object obj) {
			ImportExportField other = obj as ImportExportField;
			if (other == null) {
				return false;
			}
			return this.Name.Equals(other.Name);
		}
		#endregion	// ~IEquatable<ImportExportField> Members
		#region IEquatable<ImportExportField> Members
		public override int GetHashCode() {
			return this.Name.GetHashCode();
		}
		#endregion	// ~IEquatable<ImportExportField> Members
		#region IEquatable<ImportExportField> Members
		public bool Equals(ImportExportField other) {
			return this.Name.Equals(other.Name);
		}
		#endregion	// ~IEquatable<ImportExportField> Members
	}
}
