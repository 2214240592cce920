using System;

namespace ProppFrexx.ImportExport.Helper
{
	public enum TrimmingOptions
	{
		None, Both
	}

	public enum RecordColumnAlignment
	{
		Left, Right
	}

	public enum MissingRecordFieldAction
	{
		ReturnNullValue
	}

	public enum ParseErrorAction
	{
		SkipToNextLine
	}

	// A named column of a text record.
	public class RecordColumn
	{
		/// <summary>
		/// Defaults to a string column with no default value.
		/// </summary>
		public RecordColumn(string name) : this(name, typeof(string), null) { }

		public RecordColumn(string name, Type dataType) : this(name, dataType, null) { }

		public RecordColumn(string name, Type dataType, object defaultValue)
		{
			Name = name;
			DataType = dataType;
			DefaultValue = defaultValue;
		}

		public string Name { get; private set; }
		public Type DataType { get; private set; }
		public object DefaultValue { get; private set; }
	}

	// A column at a fixed position and width (0-based start), padded on the side away from its alignment.
	public class FixedWidthRecordColumn : RecordColumn
	{
		public int StartPosition;
		public int Length;
		public char PaddingCharacter = ' ';
		public RecordColumnAlignment ValueAlignment;
		public bool TrimPadding;

		public FixedWidthRecordColumn(string name, Type dataType, object defaultValue, int startPosition, int length) : base(name, dataType, defaultValue)
		{
			StartPosition = startPosition;
			Length = length;
		}

		/// <summary>
		/// Cuts a longer value to Length and pads a shorter one. Length 5, aligned right, turns
		/// "42" into "   42". A null value throws.
		/// </summary>
		internal string Format(string value)
		{
			if (value.Length > Length)
				value = value.Substring(0, Length);
			return ValueAlignment == RecordColumnAlignment.Left ? value.PadRight(Length, PaddingCharacter) : value.PadLeft(Length, PaddingCharacter);
		}
	}
}
