using System;
using System.Collections.Generic;
using System.Text;

namespace ProppFrexx.ImportExport
{
    /// <summary>
    /// Object to store the details of an import/export format
    /// </summary>
    public class ImportExportFormat : IComparable, IEquatable<ImportExportFormat>
    {
        /// <summary>
        /// Export format name
        /// </summary>
        public string Name;

        /// <summary>
        /// Export format type
        /// </summary>
        public ImportExportFormatType FormatType;

        /// <summary>
        /// File extension
        /// </summary>
        public string Extension;

        /// <summary>
        /// delimiter character or '\0'
        /// </summary>
        public char Delimiter;

        /// <summary>
        /// Whether to use a column header
        /// </summary>
        public bool UseHeader;

        /// <summary>
        /// Quote character or '\0'
        /// </summary>
        public char QuoteChar;

        /// <summary>
        /// Escape quote character or '\0'
        /// </summary>
        public char EscapeQuoteChar;

        /// <summary>
        /// Always quote the header, even if 'QuoteChar' is specified for a CSV
        /// </summary>
        public bool QuoteHeader;

        /// <summary>
        /// Whether to trim excess leading/trailing whitespace from fields
        /// </summary>
        public bool Trimming;

        /// <summary>
        /// Commenting character
        /// </summary>
        public char CommentChar;

        /// <summary>
        /// Encoding used
        /// </summary>
        public Encoding Encoder;

        /// <summary>
        /// Internal Name
        /// </summary>
        public string InternalName;

        /// <summary>
        /// Type of import recognised by a plug-in
        /// </summary>
        public string ImportType;

        /// <summary>
        /// Whether advanced escaping is enabled
        /// </summary>
        public bool AdvancedEscapingEnabled;

        /// <summary>
        /// Fields' list
        /// </summary>
        public List<ImportExportField> Fields;

        /// <summary>
        /// Mappings' list
        /// </summary>
        public List<ImportExportMapping> Mappings;

        /// <summary>
        /// Format options: Dictionary of options(name-value pairs) for an import/export header
        /// </summary>
        public ImportExportOptions Options;

        /// <summary>
        /// Default class constructor
        /// </summary>
        public ImportExportFormat()
        {
            // FormatType keeps the enum's zero value, and QuoteHeader and AdvancedEscapingEnabled
            // stay false.
            Name = string.Empty;
            Extension = string.Empty;
            Delimiter = ',';
            UseHeader = true;
            QuoteChar = '"';
            EscapeQuoteChar = '"';
            Trimming = true;
            CommentChar = '#';
            Encoder = Encoding.UTF8;
            InternalName = string.Empty;
            ImportType = string.Empty;
            Fields = new List<ImportExportField>();
            Mappings = new List<ImportExportMapping>();
            Options = new ImportExportOptions();
        }

        /// <summary>
        /// Class constructor with argument
        /// </summary>
        /// <param name="name"></param>
        /// <param name="formatType"></param>
        /// <param name="extension"></param>
        /// <param name="delimiter"></param>
        /// <param name="useHeader"></param>
        /// <param name="quoteChar"></param>
        /// <param name="escapeQuoteChar"></param>
        /// <param name="quoteHeader"></param>
        /// <param name="trimming"></param>
        /// <param name="commentChar"></param>
        /// <param name="encoder"></param>
        public ImportExportFormat(string name, ImportExportFormatType formatType, string extension, char delimiter, bool useHeader, char quoteChar, char escapeQuoteChar, bool quoteHeader, bool trimming, char commentChar, Encoding encoder)
        {
            // The defaults are applied first. Every field except ImportType, Fields, Mappings and
            // Options is then overwritten from the arguments, and InternalName takes the same
            // value as Name.
            Name = string.Empty;
            Extension = string.Empty;
            Delimiter = ',';
            UseHeader = true;
            QuoteChar = '"';
            EscapeQuoteChar = '"';
            Trimming = true;
            CommentChar = '#';
            Encoder = Encoding.UTF8;
            InternalName = string.Empty;
            ImportType = string.Empty;
            Fields = new List<ImportExportField>();
            Mappings = new List<ImportExportMapping>();
            Options = new ImportExportOptions();

            Name = name;
            InternalName = name;
            FormatType = formatType;
            Extension = extension;
            Delimiter = delimiter;
            UseHeader = useHeader;
            QuoteChar = quoteChar;
            EscapeQuoteChar = escapeQuoteChar;
            QuoteHeader = quoteHeader;
            Trimming = trimming;

            // The comment character may not equal the quote character; a clash falls back to '#'.
            if (commentChar == QuoteChar)
                CommentChar = '#';//Set default
            else
                CommentChar = commentChar;

            Encoder = encoder;
        }

        /// <summary>
        /// Class constructor with arguments passed as strings
        /// </summary>
        /// <param name="name"></param>
        /// <param name="formatType"></param>
        /// <param name="extension"></param>
        /// <param name="delimiter"></param>
        /// <param name="useHeader"></param>
        /// <param name="quoteChar"></param>
        /// <param name="escapeQuoteChar"></param>
        /// <param name="quoteHeader"></param>
        /// <param name="trimming"></param>
        /// <param name="commentChar"></param>
        /// <param name="encoder"></param>
        public ImportExportFormat(string name, string formatType, string extension, string delimiter, string useHeader,
            string quoteChar, string escapeQuoteChar, string quoteHeader, string trimming, string commentChar,
            string encoder, string advancedEscaping)
        {
            // Every field starts at its default, so a null or empty argument below leaves that
            // default in place.
            Name = string.Empty;
            Extension = string.Empty;
            Delimiter = ',';
            UseHeader = true;
            QuoteChar = '"';
            EscapeQuoteChar = '"';
            Trimming = true;
            CommentChar = '#';
            Encoder = Encoding.UTF8;
            InternalName = string.Empty;
            ImportType = string.Empty;
            Fields = new List<ImportExportField>();
            Mappings = new List<ImportExportMapping>();
            Options = new ImportExportOptions();

            // An empty name leaves both Name and InternalName empty.
            if (!string.IsNullOrEmpty(name))
            {
                Name = name;
                InternalName = name;
            }
            // Enum.Parse ignores case, throws on an unknown name (nothing here catches it), and
            // accepts any numeric string. The IsDefined check that follows turns an undefined
            // number into CSV.
            if (!string.IsNullOrEmpty(formatType))
                FormatType = (ImportExportFormatType)Enum.Parse(typeof(ImportExportFormatType), formatType, true);
            if (!Enum.IsDefined(typeof(ImportExportFormatType), FormatType))
                FormatType = ImportExportFormatType.CSV;
            if (!string.IsNullOrEmpty(extension))
                Extension = extension;

            // @"\t" is the two characters backslash and t, and it maps to a real tab. Otherwise it
            // would become '\\'. Any other string uses only its first character, e.g. ";;" gives
            // ';'.
            if (string.IsNullOrEmpty(delimiter))
                Delimiter = ',';//Set default
            else if (delimiter == @"\t" || delimiter == ("\t"))
                Delimiter = '\t';
            else if (delimiter == @"|" || delimiter == ("|"))
                Delimiter = '|';
            else
                Delimiter = delimiter[0];
            
            // bool.TryParse writes false when it fails, so a value like "yes" turns UseHeader off
            // instead of keeping the default true. Trimming below behaves the same.
            if (!string.IsNullOrEmpty(useHeader))
                bool.TryParse(useHeader, out UseHeader);

            // Unlike the default '"', an empty string here means no quote character ('\0'). Both
            // "'" and @"\'" map to '"'.
            if (string.IsNullOrEmpty(quoteChar))
                QuoteChar = '\0';
            else if (quoteChar == @"\'" || quoteChar == "'")
                QuoteChar = '"';
            else
                QuoteChar = quoteChar[0];

            // Same mapping as QuoteChar: empty gives '\0', and "'" or @"\'" gives '"'.
            if (string.IsNullOrEmpty(escapeQuoteChar))
                EscapeQuoteChar = '\0';
            else if (escapeQuoteChar == @"\'" || escapeQuoteChar == "'")
                EscapeQuoteChar = '"';
            else
                EscapeQuoteChar = escapeQuoteChar[0];

            if (!string.IsNullOrEmpty(quoteHeader))
                bool.TryParse(quoteHeader, out QuoteHeader);
            if (!string.IsNullOrEmpty(trimming))
                bool.TryParse(trimming, out Trimming);

            // This compares against the QuoteChar parsed above, so quoteChar has to be handled
            // before commentChar.
            if (string.IsNullOrEmpty(commentChar) || commentChar[0] == QuoteChar) // Cannot be quote
                CommentChar = '#';//Set default
            else
                CommentChar = commentChar[0];

            // ToLower uses the current culture. "utf8" is matched here, while other names such as
            // "utf-8" go to Encoding.GetEncoding. Any encoding that throws is swallowed, and
            // Encoder stays UTF8.
            if (!string.IsNullOrEmpty(encoder))
            {
                try
                {
                    if (encoder.ToLower() == "ascii")
                        Encoder = Encoding.ASCII;
                    else if (encoder.ToLower() == "unicode" || encoder.ToLower() == "utf-16")
                        Encoder = Encoding.Unicode;
                    else if (encoder.ToLower() == "utf8")
                        Encoder = Encoding.UTF8;
                    else if (encoder.ToLower() == "utf-32")
                        Encoder = Encoding.UTF32;
                    else if (encoder.ToLower() == "default")
                        Encoder = Encoding.Default;
                    else if (encoder.ToLower() == "windows-1252")
                        Encoder = Encoding.GetEncoding(1252);
                    else
                        Encoder = Encoding.GetEncoding(encoder);
                }
                catch { }
            }

            // A value that does not parse leaves this false, the same as the default.
            if(!String.IsNullOrEmpty(advancedEscaping))
                bool.TryParse(advancedEscaping, out AdvancedEscapingEnabled);
        }

        /// <summary>
        /// Gets the ImportExportField object associate with the given name within the available collection.
        /// </summary>
        /// <param name="fieldName">Name of the field to retrieve.</param>
        /// <returns>An ImportExportField object.</returns>
        public ImportExportField GetField(string fieldName)
        {
            ImportExportField thisField = null;

            // Returns the first field whose Name matches exactly, with ordinal case-sensitive
            // comparison. Returns null for an empty name or when there is no match.
            if (!string.IsNullOrEmpty(fieldName))
                foreach (ImportExportField iexportField in Fields)
                {
                    if (iexportField.Name.Equals(fieldName))
                    {
                        thisField = iexportField;
                        break;
                    }
                }

            return thisField;
        }


        /// <summary>
        /// Gets the ImportExportMapping object associate with the given name within the available collection.
        /// </summary>
        /// <param name="mappingName">Name of the mapping object to retrieve.</param>
        /// <returns>An ImportExportMapping object.</returns>
        public ImportExportMapping GetMapping(string mappingName)
        {
            ImportExportMapping thisMapping = null;

            // Returns the first exact, case-sensitive match. Returns null for an empty name or
            // when there is no match.
            if (!string.IsNullOrEmpty(mappingName))
                foreach (ImportExportMapping iexportMapping in Mappings)
                {
                    if (iexportMapping.Name.Equals(mappingName))
                    {
                        thisMapping = iexportMapping;
                        break;
                    }
                }

            return (thisMapping);
        }

        /// <summary>
        /// Returns the name of the object as a string which is required for the
        /// machine to treat it as a text phrase e.g. for combo box.
        /// </summary>
        /// <returns>The name of the object as a string.</returns>
        /// <remarks>
        /// The '.ToString()' method is overridden to return the name of the 
        /// Export Format object, which makes the machine treat it as a 
        /// string phrase.
        /// </remarks>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Compares an export format object with the current instance (entry in the library).
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>Integer value representing if the obejct is Less than, Equal to, or Greater than.</returns>
        public int CompareTo(object obj)
        {
            ImportExportFormat thisInstance = obj as ImportExportFormat;

            // Any argument that is not an ImportExportFormat throws instead of sorting.
            if (thisInstance == null)
                throw new ArgumentException(@"Object was not the same Type expected", obj.ToString());

            // string.CompareTo compares with the current culture, while Equals compares ordinally,
            // so a result of 0 here does not guarantee that Equals is true.
            return (Name.CompareTo(thisInstance.Name));
        }

        /// <summary>
        /// Determines if the instance of an object is equal to an object passed to it. 
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>A value determining Equality.</returns>
        public override bool Equals(object obj)
        {
            ImportExportFormat thisInstance = obj as ImportExportFormat;

            if (thisInstance == null)
                return (false);

            // Identity is the Name alone; all other settings are ignored. Name must not change
            // while the object sits in a hash-based collection.
            return (Name.Equals(thisInstance.Name));
        }

        /// <summary>
        /// Returns a hashcode of the object, so it can be placed
        /// inside a dictionary or used in a hash table.
        /// </summary>
        /// <returns>Returns a hashcode of the object.</returns>
        public override int GetHashCode()
        {
            return (Name.GetHashCode());
        }

        /// <summary>
        /// Determines if this operator is equal to the object given.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>Boolean value.</returns>
        public bool Equals(ImportExportFormat other)
        {
            return (Name.Equals(other.Name));
        }
    }

    /// <summary>
    /// Class to store the details of an export mapping
    /// </summary>

    public class ImportExportMapping :
        IComparable,
        IEquatable<ImportExportMapping>
    {
        /// <summary>
        /// Mapping name
        /// </summary>
        public string Name;

        /// <summary>
        /// Field mappings
        /// </summary>
        public List<ImportExportFieldMapping> FieldMappings;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ImportExportMapping()
        {
            Name = string.Empty;
            FieldMappings = new List<ImportExportFieldMapping>();
        }

        /// <summary>
        /// Class constructor with argument
        /// </summary>
        /// <param name="name">Name of object.</param>
        public ImportExportMapping(string name)
        {
            Name = string.Empty;
            FieldMappings = new List<ImportExportFieldMapping>();

            // A null or empty name keeps Name as an empty string.
            if (!string.IsNullOrEmpty(name))
                Name = name;
        }

        /// <summary>
        /// Performs a mapping on a string.
        /// </summary>
        /// <param name="original">Originally mapped string.</param>
        /// <returns>Mapped string.</returns>
        public string DoMap(string original)
        {
            // The mappings run in list order, each taking the previous output. An empty list
            // returns the input unchanged.
            foreach (ImportExportFieldMapping iFieldMapping in FieldMappings)
            {
                original = iFieldMapping.DoMap(original);
            }
            return original;
        }

        /// <summary>
        /// Compares a mapping object's name with the name of the current instance (entry in the library).
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>Integer value representing if the object is Less than, Equal to, or Greater than.</returns>
        public int CompareTo(object obj)
        {
            ImportExportMapping thisInstance = obj as ImportExportMapping;

            // Any argument that is not an ImportExportMapping throws.
            if (thisInstance == null)
                throw new ArgumentException(@"Object was not the same Type expected", obj.ToString());

            // This ordering is culture-sensitive, while Equals is ordinal, so the two can
            // disagree.
            return (Name.CompareTo(thisInstance.Name));
        }

        /// <summary>
        /// Determines if the name of a mapping object is equal to the name passed to it.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>A value determining Equality.</returns>
        public override bool Equals(object obj)
        {
            ImportExportMapping thisInstance = obj as ImportExportMapping;

            if (thisInstance == null)
                return (false);

            // Identity is the Name alone, which GetHashCode also uses.
            return (Name.Equals(thisInstance.Name));
        }

        /// <summary>
        /// Returns a hashcode of the object, so it can be placed
        /// inside a dictionary or used in a hash table.
        /// </summary>
        /// <returns>Returns a hashcode of the object.</returns>
        public override int GetHashCode()
        {
            return (Name.GetHashCode());
        }

        /// <summary>
        /// Determines if this operator is equal to the object given.
        /// </summary>
        /// <param name="other">Mapping object to compare</param>
        /// <returns>Boolean value.</returns>
        public bool Equals(ImportExportMapping other)
        {
            return (Name.Equals(other.Name));
        }
    }

    /// <summary>
    /// Class to store import/export format options
    /// </summary>
    public class ImportExportOptions
    {
        private Dictionary<string, string> Options;

        public ImportExportOptions()
        {
            Options = new Dictionary<string, string>();
        }

        public void SetOption(string name, string value)
        {
            // An existing name is overwritten. A null name throws ArgumentNullException.
            Options[name] = value;
        }

        public bool OptionExists(string name)
        {
            // The catch turns a null name into false.
            try
            {
                return Options.ContainsKey(name);
            }
            catch
            {
                return false;
            }
        }

        public string[] GetOptionNames()
        {
            // Values.Count always equals Keys.Count, so the array fits the keys exactly.
            var result = new string[Options.Values.Count];
            Options.Keys.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// A missing or null name yields null rather than throwing.
        /// </summary>
        public string GetOption(string name)
        {
            try
            {
                return Options[name];
            }
            catch
            {
                return null;
            }
        }

        public bool GetOptionAsBool(string name)
        {
            // Missing, null or unparsable values give false. bool.Parse ignores case, e.g. "TRUE"
            // gives true.
            try
            {
                return bool.Parse(Options[name]);
            }
            catch { }
            return false;
        }

        public int GetOptionAsInt(string name)
        {
            // With invariant culture, a missing, malformed or overflowing value gives 0, the same
            // result as a stored "0".
            try
            {
                return int.Parse(Options[name], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
            return 0;
        }

        public long GetOptionAsLong(string name)
        {
            try
            {
                return long.Parse(Options[name], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
            return 0;
        }

        public float GetOptionAsFloat(string name)
        {
            // Invariant culture expects '.' as the decimal separator, so "1.5" parses while "1,5"
            // fails and gives 0.
            try
            {
                return float.Parse(Options[name], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
            return 0;
        }

        public double GetOptionAsDouble(string name)
        {
            try
            {
                return double.Parse(Options[name], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
            return 0;
        }

        public DateTime GetOptionAsDateTime(string name)
        {
            try
            {
                // Invariant culture is used, and any failure returns DateTime.MinValue.
                return DateTime.Parse(Options[name], System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
            return DateTime.MinValue;
        }

        public TimeSpan GetOptionAsTimeSpan(string name)
        {
            try
            {
                // Unlike the parsers above, this parses with the current culture. A failure
                // returns TimeSpan.Zero.
                return TimeSpan.Parse(Options[name]);
            }
            catch { }
            return TimeSpan.Zero;
        }

    }
}
