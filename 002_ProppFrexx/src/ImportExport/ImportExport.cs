/*
 * Loads a list of import/export formats from an XML format file and turns one of them into a
 * configured reader or writer for delimited or fixed-width text files. The constructor fills
 * Formats through LoadFormats, and GetFormat finds a format by its name. CreateWriter and
 * CreateReader both call GetFormat, force the file name to the format's extension and pass it back
 * through the ref parameter, then build the matching record writer or reader over a stream and
 * deal with the header row. Both return null instead of throwing when a name is empty, the format
 * is unknown or setup fails. The static MergeFormats copies format entries that a target XML file
 * lacks out of a source file that is at least as new.
 */
namespace ProppFrexx.ImportExport {
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.IO;
	using System.Xml;
	using System.Globalization;
	using ProppFrexx.ImportExport.Helper;
	public class ImportExport {
		/// <summary>
		/// Starts empty and is replaced as a whole by LoadFormats only when at least one format was
		/// read; GetFormat, CreateWriter and CreateReader all search this list.
		/// </summary>
		public List<ImportExportFormat> Formats;
		public 	ImportExport(string formatFile) {
			global::Ek.YJ.TnqDxz();
			this.Formats = new List<ImportExportFormat>();
			// A null, empty or nonexistent path leaves Formats empty, so every later GetFormat
			// returns null and CreateWriter and CreateReader return null.
			if (!string.IsNullOrEmpty(formatFile) && File.Exists(formatFile)) {
				this.LoadFormats(formatFile);
			}
		}
		/// <summary>
		/// Linear scan with a case-sensitive ordinal name comparison; the first match wins, and
		/// null comes back for an empty name or when nothing matches.
		/// </summary>
		public 	ImportExportFormat GetFormat(string formatName) {
			ImportExportFormat foundFormat = null;
			if (!string.IsNullOrEmpty(formatName)) {
				foreach (ImportExportFormat format in this.Formats) {
					if (format.Name.Equals(formatName)) {
						foundFormat = format;
						break;
					}
				}
			}
			return foundFormat;
		}
		/// <summary>
		/// fileName is ref so the caller gets the path that was actually opened. format is null for
		/// empty arguments, otherwise whatever GetFormat returned, so a caller can tell an unknown
		/// format (format null) from a setup failure (format set, writer null). The caller owns the
		/// returned writer and must dispose it.
		/// </summary>
		public 	ITextRecordWriter CreateWriter(string formatName, ref string fileName, out ImportExportFormat format) {
			format = null;
			if (string.IsNullOrEmpty(formatName) || string.IsNullOrEmpty(fileName)) {
				return null;
			}
			ITextRecordWriter writer = null;
			format = this.GetFormat(formatName);
			if (format != null) {
				// With Extension ".csv": "list.txt" becomes "list.csv", "list" becomes "list.csv",
				// and "list.csv" stays as it is.
				if (!fileName.EndsWith(format.Extension)) {
					if (Path.HasExtension(fileName)) {
						fileName = Path.ChangeExtension(fileName, format.Extension);
					} else {
						fileName = fileName + format.Extension;
					}
				}
				if (format.FormatType == ImportExportFormatType.Delimited) {
					DelimitedRecordWriter newWriter = null;
					try {
						// append is false, so an existing file at this path is overwritten.
						newWriter = new DelimitedRecordWriter(new StreamWriter(fileName, false, format.Encoder));
						// The invariant culture keeps written values independent of the machine's
						// regional settings.
						newWriter.Culture = CultureInfo.InvariantCulture;
						newWriter.DelimiterCharacter = format.Delimiter;
						newWriter.QuoteCharacter = format.QuoteChar;
						newWriter.QuoteEscapeCharacter = format.EscapeQuoteChar;
						newWriter.FieldTrimmingOptions = format.Trimming ? TrimmingOptions.Both : TrimmingOptions.None;
						newWriter.CommentCharacter = format.CommentChar;
						if (format.UseHeader) {
							// When the header must not be quoted, the quote character is cleared
							// to '\0' only while the names are written and is restored after
							// WriteRecordEnd, so data records still use the format's quote
							// character.
							if (!format.QuoteHeader) {
								newWriter.QuoteCharacter = '\0';
							}
							newWriter.WriteRecordStart();
							foreach (ImportExportField field in format.Fields) {
								newWriter.WriteField(field.Name);
							}
							newWriter.WriteRecordEnd();
							newWriter.QuoteCharacter = format.QuoteChar;
						}
					} catch {
						if (newWriter != null) {
							newWriter.Dispose();
						}
						newWriter = null;
					}
					writer = newWriter;
				} else {
					FixedWidthRecordWriter newWriter = null;
					try {
						newWriter = new FixedWidthRecordWriter(new StreamWriter(fileName, false, format.Encoder));
						newWriter.Culture = CultureInfo.InvariantCulture;
						newWriter.FieldTrimmingOptions = format.Trimming ? TrimmingOptions.Both : TrimmingOptions.None;
						newWriter.CommentCharacter = format.CommentChar;
						// Each field becomes a string column at StartPos with Length; any
						// alignment other than Left maps to Right.
						foreach (ImportExportField field in format.Fields) {
							FixedWidthRecordColumn column = new FixedWidthRecordColumn(field.Name, typeof(string),
								string.Empty, field.StartPos, field.Length);
							column.PaddingCharacter = field.PadChar;
							column.ValueAlignment = field.Align == ImportExportFieldAlignment.Left ?
								RecordColumnAlignment.Left : RecordColumnAlignment.Right;
							column.TrimPadding = format.Trimming;
							newWriter.Columns.Add(column);
						}
						// Fixed-width header names are written through the columns just added,
						// with no quoting step as in the delimited branch.
						if (format.UseHeader) {
							newWriter.WriteRecordStart();
							foreach (ImportExportField field in format.Fields) {
								newWriter.WriteField(field.Name);
							}
							newWriter.WriteRecordEnd();
						}
					} catch {
						if (newWriter != null) {
							newWriter.Dispose();
						}
						newWriter = null;
					}
					writer = newWriter;
				}
			}
			return writer;
		}
		/// <summary>
		/// Mirrors CreateWriter: same extension rewriting, same out and ref rules, same null result
		/// on failure, and the caller disposes the reader.
		/// </summary>
		public 	ITextRecordReader CreateReader(string formatName, ref string fileName, out ImportExportFormat format) {
			format = null;
			if (string.IsNullOrEmpty(formatName) || string.IsNullOrEmpty(fileName)) {
				return null;
			}
			ITextRecordReader reader = null;
			format = this.GetFormat(formatName);
			if (format != null) {
				if (!fileName.EndsWith(format.Extension)) {
					if (Path.HasExtension(fileName)) {
						fileName = Path.ChangeExtension(fileName, format.Extension);
					} else {
						fileName = fileName + format.Extension;
					}
				}
				if (format.FormatType == ImportExportFormatType.Delimited) {
					DelimitedRecordReader newReader = null;
					try {
						// With BOM detection on, a byte order mark in the file takes precedence
						// over format.Encoder.
						newReader = new DelimitedRecordReader(new StreamReader(fileName, format.Encoder, true));
						newReader.Culture = CultureInfo.InvariantCulture;
						newReader.DelimiterCharacter = format.Delimiter;
						newReader.QuoteCharacter = format.QuoteChar;
						newReader.QuoteEscapeCharacter = format.EscapeQuoteChar;
						newReader.TrimWhiteSpaces = format.Trimming;
						newReader.CommentCharacter = format.CommentChar;
						newReader.AdvancedEscapingEnabled = format.AdvancedEscapingEnabled;
						// Short records yield null for the missing fields, unparsable lines are
						// skipped, and empty lines are ignored, so reading goes on past bad input.
						newReader.MissingFieldAction = MissingRecordFieldAction.ReturnNullValue;
						newReader.ParseErrorAction = ParseErrorAction.SkipToNextLine;
						newReader.SkipEmptyLines = true;
						// Columns follow the order of format.Fields, and each is named after its
						// field.
						foreach (ImportExportField field in format.Fields) {
							DelimitedRecordColumn column = new DelimitedRecordColumn(field.Name);
							newReader.Columns.Add(column);
						}
						// ReadColumnHeaders consumes the header row; if it fails, the exception is
						// caught just below, so the reader is disposed and null is returned.
						if (format.UseHeader && !newReader.ReadColumnHeaders()) {
							throw new Exception(global::AO.ON.bbQ(293026));
						}
					} catch {
						if (newReader != null) {
							newReader.Dispose();
						}
						newReader = null;
					}
					reader = newReader;
				} else {
					FixedWidthRecordReader newReader = null;
					try {
						newReader = new FixedWidthRecordReader(new StreamReader(fileName, format.Encoder, true));
						newReader.Culture = CultureInfo.InvariantCulture;
						newReader.MissingFieldAction = MissingRecordFieldAction.ReturnNullValue;
						newReader.ParseErrorAction = ParseErrorAction.SkipToNextLine;
						newReader.SkipEmptyLines = true;
						newReader.CommentCharacter = format.CommentChar;
						foreach (ImportExportField field in format.Fields) {
							FixedWidthRecordColumn column = new FixedWidthRecordColumn(field.Name, typeof(string),
								string.Empty, field.StartPos, field.Length);
							column.PaddingCharacter = field.PadChar;
							column.ValueAlignment = field.Align == ImportExportFieldAlignment.Left ?
								RecordColumnAlignment.Left : RecordColumnAlignment.Right;
							column.TrimPadding = format.Trimming;
							newReader.Columns.Add(column);
						}
						// Here the header line is consumed as an ordinary record by one Read and
						// discarded; an empty file with UseHeader set yields null.
						if (format.UseHeader && !newReader.Read()) {
							throw new Exception(global::AO.ON.bbQ(293026));
						}
					} catch {
						if (newReader != null) {
							newReader.Dispose();
						}
						newReader = null;
					}
					reader = newReader;
				}
			}
			return reader;
		}
		/// <summary>
		/// Walks the XML with a forward-only reader, opening a nested subtree reader for each
		/// level: the root, each format element, and inside a format the field elements, a group of
		/// mapping elements with their entries, and a group of option elements. Each nested reader
		/// is closed in a finally block before its parent advances. Errors at any level are
		/// swallowed, so a broken entry is dropped instead of stopping the load.
		/// </summary>
		private 	void LoadFormats(string formatFile) {
			try {
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreComments = true;
				settings.IgnoreProcessingInstructions = true;
				settings.IgnoreWhitespace = true;
				// With character checking off, characters that are not allowed in XML do not abort
				// parsing.
				settings.CheckCharacters = false;
				using (XmlReader reader = XmlReader.Create(formatFile, settings)) {
					try {
						List<ImportExportFormat> loadedFormats = new List<ImportExportFormat>();
						// The root may be the current node or lie further on, so the reader first
						// tests the current position and otherwise reads forward to it.
						if (reader.IsStartElement(global::AO.ON.bbQ(293084)) || reader.ReadToFollowing(global::AO.ON.bbQ(293084))) {
							XmlReader subReader, subReader2, subReader3;
							subReader = reader.ReadSubtree();
							if (subReader != null) {
								// The first Read positions the subtree reader on the root element
								// itself.
								subReader.Read();
								while (!subReader.EOF) {
									// Empty format elements fall through to the else branch and
									// are skipped.
									if (!subReader.IsEmptyElement &&
										subReader.IsStartElement(global::AO.ON.bbQ(293102))) {
										string name, defEncoding, extension, delimiter, quoteChar,
												escapeQuoteChar, commentChar, escapeChar, customEncoding,
												trimming, useHeader, quoteHeader;
										string internalName, importType;
										List<ImportExportField> fields;
										List<ImportExportMapping> mappings;
										Dictionary<string, string> options;
										name = subReader.GetAttribute(global::AO.ON.bbQ(17956));
										defEncoding = subReader.GetAttribute(global::AO.ON.bbQ(18094));
										extension = subReader.GetAttribute(global::AO.ON.bbQ(42070));
										delimiter = subReader.GetAttribute(global::AO.ON.bbQ(293118));
										quoteChar = subReader.GetAttribute(global::AO.ON.bbQ(293140));
										escapeQuoteChar = subReader.GetAttribute(global::AO.ON.bbQ(293162));
										commentChar = subReader.GetAttribute(global::AO.ON.bbQ(293176));
										escapeChar = subReader.GetAttribute(global::AO.ON.bbQ(293196));
										customEncoding = subReader.GetAttribute(global::AO.ON.bbQ(293222));
										trimming = subReader.GetAttribute(global::AO.ON.bbQ(17096));
										useHeader = subReader.GetAttribute(global::AO.ON.bbQ(293234));
										internalName = subReader.GetAttribute(global::AO.ON.bbQ(293254));
										importType = subReader.GetAttribute(global::AO.ON.bbQ(293274));
										quoteHeader = subReader.GetAttribute(global::AO.ON.bbQ(293290));
										fields = new List<ImportExportField>();
										mappings = new List<ImportExportMapping>();
										options = new Dictionary<string, string>();
										// The subtree reader confines field, mapping and option
										// parsing to this format element.
										subReader2 = subReader.ReadSubtree();
										try {
											if (subReader2 != null && !subReader2.IsEmptyElement) {
												// Jumps to the first field element; the loop then
												// dispatches on each child element's name.
												subReader2.ReadToFollowing(global::AO.ON.bbQ(293326));
												while (!subReader2.EOF) {
													if (subReader2.IsStartElement() &&
										subReader2.Name == global::AO.ON.bbQ(293342)) {
														string fieldName, startPos, length, align,
											padChar, format, mapping, content;
														fieldName = subReader2.GetAttribute(global::AO.ON.bbQ(17956));
														startPos = subReader2.GetAttribute(global::AO.ON.bbQ(18274));
														length = subReader2.GetAttribute(global::AO.ON.bbQ(293356));
														align = subReader2.GetAttribute(global::AO.ON.bbQ(293372));
														padChar = subReader2.GetAttribute(global::AO.ON.bbQ(293386));
														mapping = subReader2.GetAttribute(global::AO.ON.bbQ(293396));
														format = subReader2.GetAttribute(global::AO.ON.bbQ(293102));
														// ReadElementContentAsString reads the text and
														// moves past the end tag, so this branch needs no
														// extra Read. A field with an empty name or empty
														// content is dropped.
														content = subReader2.ReadElementContentAsString();
														if (!string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(content)) {
															ImportExportField field = new ImportExportField(fieldName,
																startPos, length, align, padChar, format, mapping, content);
															fields.Add(field);
														}
													} else if (subReader2.IsStartElement() &&
										subReader2.Name == global::AO.ON.bbQ(293414)) {
														// Each mapping element inside this group is read
														// through its own subtree reader, xr.
														subReader3 = subReader2.ReadSubtree();
														try {
															if (subReader3 != null) {
																subReader3.Read();
																while (!subReader3.EOF) {
																	if (!subReader3.IsEmptyElement &&
										subReader3.IsStartElement(global::AO.ON.bbQ(293396))) {
																		string mappingName, fieldTag, fieldValue;
																		List<ImportExportFieldMapping> fieldMappings;
																		XmlReader xr;
																		mappingName = subReader3.GetAttribute(global::AO.ON.bbQ(17956));
																		fieldMappings = new List<ImportExportFieldMapping>();
																		xr = subReader3.ReadSubtree();
																		try {
																			if (xr != null && !xr.IsEmptyElement) {
																				xr.ReadToFollowing(global::AO.ON.bbQ(293434));
																				while (!xr.EOF) {
																					if (xr.IsStartElement() &&
										xr.Name == global::AO.ON.bbQ(293434)) {
																						fieldTag = xr.GetAttribute(global::AO.ON.bbQ(42440));
																						fieldValue = xr.ReadElementContentAsString();
																						// An entry without the attribute is dropped; empty
																						// text is allowed and becomes an empty Content.
																						if (!string.IsNullOrEmpty(fieldTag)) {
																							fieldMappings.Add(
																								new ImportExportFieldMapping(fieldTag, fieldValue));
																						}
																					} else {
																						xr.Read();
																					}
																				}
																			}
																		} catch { }
																		finally {
																			if (xr != null) {
																				xr.Close();
																			}
																			// After a subtree reader closes, its parent sits on
																			// the subtree's end tag, and this Read moves past
																			// it.
																			subReader3.Read();
																		}
																		// A mapping is kept only when it has a name and at
																		// least one entry.
																		if (!string.IsNullOrEmpty(mappingName) &&
										fieldMappings.Count > 0) {
																			ImportExportMapping mapping = new ImportExportMapping(mappingName);
																			mapping.FieldMappings = fieldMappings;
																			mappings.Add(mapping);
																		}
																	} else {
																		subReader3.Read();
																		// NodeType None after a Read means the input is used
																		// up; the break stops the loop from spinning.
																		if (subReader3.NodeType == System.Xml.XmlNodeType.None) {
																			break;
																		}
																	}
																}
															}
														} catch { }
														finally {
															if (subReader3 != null) {
																subReader3.Close();
															}
															subReader2.Read();
														}
													} else if (subReader2.IsStartElement() &&
										subReader2.Name == global::AO.ON.bbQ(16828)) {
														subReader3 = subReader2.ReadSubtree();
														try {
															if (subReader3 != null) {
																subReader3.Read();
																while (!subReader3.EOF) {
																	if (subReader3.IsStartElement(global::AO.ON.bbQ(293444))) {
																		string optKey, optValue;
																		optKey = subReader3.GetAttribute(global::AO.ON.bbQ(17956));
																		optValue = subReader3.GetAttribute(global::AO.ON.bbQ(42440));
																		if (!string.IsNullOrEmpty(optKey) &&
										!string.IsNullOrEmpty(optValue)) {
																			// Entries missing a key or a value are dropped; for
																			// a repeated key the later value wins.
																			options[optKey] = optValue;
																		}
																	}
																	subReader3.Read();
																}
															}
														} catch { }
														finally {
															if (subReader3 != null) {
																subReader3.Close();
															}
															subReader2.Read();
														}
													} else {
														subReader2.Read();
														if (subReader2.NodeType == System.Xml.XmlNodeType.None) {
															break;
														}
													}
												}
											}
										} catch { }
										finally {
											if (subReader2 != null) {
												subReader2.Close();
											}
											subReader.Read();
										}
										// A format is kept only when it has a name and at least
										// one field; its other attribute strings are passed
										// unparsed to the constructor.
										if (!string.IsNullOrEmpty(name) && fields.Count > 0) {
											ImportExportFormat loadedFormat = new ImportExportFormat(name, defEncoding, extension,
												delimiter, useHeader, quoteChar, escapeQuoteChar,
												quoteHeader, trimming, commentChar, customEncoding, escapeChar);
											loadedFormat.Fields = fields;
											loadedFormat.Mappings = mappings;
											if (!string.IsNullOrEmpty(internalName)) {
												loadedFormat.InternalName = internalName;
											}
											if (!string.IsNullOrEmpty(importType)) {
												loadedFormat.ImportType = importType;
											}
											if (options.Count > 0) {
												foreach (KeyValuePair<string, string> pair in options) {
													loadedFormat.Options.SetOption(pair.Key, pair.Value);
												}
											}
											// A format whose name already exists in Formats is not
											// added.
											if (this.GetFormat(loadedFormat.Name) == null) {
												loadedFormats.Add(loadedFormat);
											}
										}
									} else {
										subReader.Read();
										if (subReader.NodeType == System.Xml.XmlNodeType.None) {
											break;
										}
									}
								}
								subReader.Close();
							}
						}
						// Formats is replaced only when something was loaded; if an exception
						// reaches the catch just below, every format read so far in this call is
						// discarded.
						if (loadedFormats.Count > 0) {
							this.Formats = loadedFormats;
						}
					} catch { }
				}
			} catch { }
		}
		/// <summary>
		/// Runs only when both files exist and the source is at least as new as the target. Both
		/// files are loaded into XmlDocument, each child of the source root is matched by name
		/// against the target root's children, missing ones are deep-copied and appended, and the
		/// target file is rewritten. Every error is swallowed.
		/// </summary>
		public static void MergeFormats(string sourceFormatFile, string targetFormatFile) {
			if (!File.Exists(sourceFormatFile) || !File.Exists(targetFormatFile)) {
				return;
			}
			try {
				// A source saved at 10:00 against a target saved at 11:00 returns here; equal
				// times go on to merge.
				if (File.GetLastWriteTime(sourceFormatFile) < File.GetLastWriteTime(targetFormatFile)) {
					return;
				}
			} catch {
				return;
			}
			try {
				XmlDocument sourceDoc, targetDoc;
				sourceDoc = null;
				using (XmlTextReader reader = new XmlTextReader(sourceFormatFile)) {
					// With no resolver, external resources the file refers to are not fetched.
					reader.XmlResolver = null;
					sourceDoc = new XmlDocument();
					sourceDoc.Load(reader);
					reader.Close();
				}
				if (sourceDoc == null)
					return;
				targetDoc = null;
				using (XmlTextReader reader = new XmlTextReader(targetFormatFile)) {
					reader.XmlResolver = null;
					targetDoc = new XmlDocument();
					targetDoc.Load(reader);
					reader.Close();
				}
				if (targetDoc == null)
					return;
				{
					XmlNode list = targetDoc[global::AO.ON.bbQ(293084)];
					string name;
					bool found;
					// Uses the same attribute that LoadFormats reads as a format's name. A child
					// node with no attributes, such as a comment, throws here, and the outer catch
					// ends the merge before anything is written.
					foreach (XmlNode node in sourceDoc[global::AO.ON.bbQ(293084)].ChildNodes) {
						name = node.Attributes[global::AO.ON.bbQ(17956)].Value;
						found = false;
						foreach (XmlNode other in list.ChildNodes) {
							if (name == other.Attributes[global::AO.ON.bbQ(17956)].Value) {
								found = true;
								break;
							}
						}
						if (!found) {
							XmlNode importedNode = targetDoc.ImportNode(node, true);
							list.AppendChild(importedNode);
						}
					}
				}
				// Overwrites the target file as indented UTF-8.
				using (XmlTextWriter writer = new XmlTextWriter(targetFormatFile, Encoding.UTF8)) {
					writer.Formatting = System.Xml.Formatting.Indented;
					targetDoc.WriteTo(writer);
					writer.Close();
				}
			} catch { }
		}
	}
}
