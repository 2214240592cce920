using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ProppFrexx.ImportExport.Helper
{
	// Reads a text file record by record (one line each; comment lines and, if asked, empty lines skipped).
	public interface ITextRecordReader : IDisposable
	{
	}

	public abstract class TextRecordReader : ITextRecordReader
	{
		private readonly TextReader reader;

		public CultureInfo Culture = CultureInfo.InvariantCulture;
		public MissingRecordFieldAction MissingFieldAction;
		public ParseErrorAction ParseErrorAction;
		public bool SkipEmptyLines;
		public char CommentCharacter;

		protected TextRecordReader(TextReader reader)
		{
			this.reader = reader;
		}

		/// <summary>
		/// Skips whitespace-only lines when SkipEmptyLines is set, and lines starting with
		/// CommentCharacter unless it is '\0'. Returns false only at end of input, so a file made
		/// only of skipped lines reads as empty.
		/// </summary>
		public bool Read()
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if ((SkipEmptyLines && line.Trim().Length == 0) || (CommentCharacter != '\0' && line.StartsWith(CommentCharacter.ToString())))
					continue;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Disposing also disposes the TextReader given to the constructor.
		/// </summary>
		public void Dispose()
		{
			reader.Dispose();
		}
	}

	public class DelimitedRecordReader : TextRecordReader
	{
		public readonly List<DelimitedRecordColumn> Columns = new List<DelimitedRecordColumn>();
		public char DelimiterCharacter = ',';
		public char QuoteCharacter = '"';
		public char QuoteEscapeCharacter = '"';
		public bool TrimWhiteSpaces;
		public bool AdvancedEscapingEnabled;

		public DelimitedRecordReader(TextReader reader) : base(reader) { }

		// The first record holds the column names.
		public bool ReadColumnHeaders()
		{
			return Read();
		}
	}

	public class FixedWidthRecordReader : TextRecordReader
	{
		public readonly List<FixedWidthRecordColumn> Columns = new List<FixedWidthRecordColumn>();

		public FixedWidthRecordReader(TextReader reader) : base(reader) { }
	}
}
