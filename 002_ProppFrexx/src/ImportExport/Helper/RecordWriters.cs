using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ProppFrexx.ImportExport.Helper
{
	// Writes records field by field: WriteRecordStart, WriteField for each field, WriteRecordEnd.
	public interface ITextRecordWriter : IDisposable
	{
		void WriteRecordStart();
		void WriteField(object value);
		void WriteRecordEnd();
	}

	public abstract class TextRecordWriter : ITextRecordWriter
	{
		protected readonly TextWriter writer;
		protected readonly List<string> fields = new List<string>();

		public CultureInfo Culture = CultureInfo.InvariantCulture;
		public TrimmingOptions FieldTrimmingOptions;
		public char CommentCharacter;

		protected TextRecordWriter(TextWriter writer)
		{
			this.writer = writer;
		}

		public void WriteRecordStart()
		{
			// Without clearing, the fields of the previous record would be written again.
			fields.Clear();
		}

		public void WriteField(object value)
		{
			// A null value becomes an empty field; numbers use Culture, so 1.5 under the invariant
			// culture is written as "1.5".
			string s = Convert.ToString(value, Culture) ?? string.Empty;
			fields.Add(FieldTrimmingOptions == TrimmingOptions.Both ? s.Trim() : s);
		}

		public void WriteRecordEnd()
		{
			writer.WriteLine(FormatRecord());
		}

		protected abstract string FormatRecord();

		public void Dispose()
		{
			writer.Dispose();
		}
	}

	// Fields separated by DelimiterCharacter, each in QuoteCharacter (none when it is '\0'),
	// a quote inside a field preceded by QuoteEscapeCharacter.
	public class DelimitedRecordWriter : TextRecordWriter
	{
		public char DelimiterCharacter = ',';
		public char QuoteCharacter = '"';
		public char QuoteEscapeCharacter = '"';

		public DelimitedRecordWriter(TextWriter writer) : base(writer) { }

		protected override string FormatRecord()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < fields.Count; i++)
			{
				if (i > 0)
					sb.Append(DelimiterCharacter);
				if (QuoteCharacter == '\0')
					sb.Append(fields[i]);
				else
					sb.Append(QuoteCharacter).Append(fields[i].Replace(QuoteCharacter.ToString(), QuoteEscapeCharacter.ToString() + QuoteCharacter)).Append(QuoteCharacter);
			}
			return sb.ToString();
		}
	}

	// Each field at its column's position and width.
	public class FixedWidthRecordWriter : TextRecordWriter
	{
		public readonly List<FixedWidthRecordColumn> Columns = new List<FixedWidthRecordColumn>();

		public FixedWidthRecordWriter(TextWriter writer) : base(writer) { }

		protected override string FormatRecord()
		{
			StringBuilder sb = new StringBuilder();
			// Fields beyond the last column are not written.
			for (int i = 0; i < fields.Count && i < Columns.Count; i++)
			{
				FixedWidthRecordColumn column = Columns[i];
				// Pads with spaces up to the column start. If the previous field ran past it,
				// setting Length cuts that tail off, so each column always starts at
				// StartPosition.
				if (sb.Length < column.StartPosition)
					sb.Append(' ', column.StartPosition - sb.Length);
				sb.Length = column.StartPosition;
				sb.Append(column.Format(fields[i]));
			}
			return sb.ToString();
		}
	}
}
