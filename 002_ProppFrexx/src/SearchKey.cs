/*
 * Parses a search term into a field, a comparison mode and either a single key or a list of
 * alternatives, then tests values against it. The constructor reads an optional leading '!', '='
 * or '~' to pick the mode. When the rest of the term is wrapped in braces, it fills MatchList from
 * '|'-separated text, or, after an '@', from the lines of a file read by GetAllFileEntries. The
 * DoMatch overloads and DoMatch2 only read the fields set there. Strings are matched by substring,
 * prefix or exact equality, while numbers and times treat Contains as "at least" and NotContains
 * as "below". Whenever MatchList is non-null it is used instead of Key.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace ProppFrexx
{
    public class SearchKey
    { 
        /// <summary>
        /// Contains is the enum's default value, so a key with no recognised prefix leaves How as
        /// Contains.
        /// </summary>
        public enum SearchHow { Contains, NotContains, Equals, NotEquals };
        /// <summary>
        /// Stored for the caller; none of the matching methods here read it.
        /// </summary>
        public SearchWhat What;
        public SearchHow How;
        /// <summary>
        /// Holds the term after the mode prefix is removed; braces are kept, so with a list Key
        /// still reads like "{a|b}".
        /// </summary>
        public string Key;

        /// <summary>
        /// Null unless the key was braced. An empty braced key such as "{}" yields an empty array,
        /// which makes the Any-based modes fail and the All-based modes pass for every value.
        /// </summary>
        public string[] MatchList;

        public SearchKey(SearchWhat what, string key)
        {
            Key = String.Empty; ;
            What = what;
            Key = key;
            if (Key.Length > 0)
            {
                // Only the first character is examined and removed, so "!=x" becomes NotContains
                // with Key "=x", and "!rock" gives NotContains with Key "rock".
                if (Key[0] == '!') { How = SearchHow.NotContains; Key = Key.Substring(1); }
                else if (Key[0] == '=') { How = SearchHow.Equals; Key = Key.Substring(1); }
                else if (Key[0] == '~') { How = SearchHow.NotEquals; Key = Key.Substring(1); }
            }

            // Braces are checked after the prefix is stripped, so "!{rock|pop}" yields NotContains
            // with MatchList ["rock","pop"].
            if (Key.StartsWith("{") && Key.EndsWith("}"))
            {
                string l = Key.Substring(1, Key.Length - 2); 
                // For example, "{@moods.txt|utf-8}" reads moods.txt with that encoding; if the
                // file can't be read, MatchList stays null and matching falls back to the literal
                // Key.
                if (l.Length > 0 && l[0] == '@')
                {
                    MatchList = GetAllFileEntries(l.Substring(1));
                }
                else
                    MatchList = l.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public enum SearchWhat { Trackname, Title, Artist, Album, Mood, Grouping, ISRC, Rating, BPM, Year, Genre, AgeCreation, AgeModification, LastPlayed, PlayCount, Duration, Style, Energy, Gender, Country, ALL = 255 };

        /// <summary>
        /// Null values never match, not even in the negated modes.
        /// </summary>
        public bool DoMatch(string val)
        {
            if (val == null)
                return false;

            bool res = false;
            switch (How)
            {
                case SearchHow.Contains:
                    // With a list, both the value and each entry are lowered, giving a
                    // case-insensitive substring test; the single Key is compared as stored
                    // against the lowered value.
                    if (MatchList != null)
                        res = MatchList.Any(p => val.ToLower().IndexOf(p.ToLower()) >= 0);
                    else
                        res = val.ToLower().IndexOf(Key) >= 0;
                    break;
                case SearchHow.NotContains:
                    // With a list, NotContains requires every entry to be absent from the value.
                    if (MatchList != null)
                        res = MatchList.All(p => val.ToLower().IndexOf(p.ToLower()) < 0);
                    else
                        res = val.ToLower().IndexOf(Key) < 0;
                    break;
                // string.Equals is ordinal and case-sensitive, unlike the Contains modes above.
                case SearchHow.Equals:
                    if (MatchList != null)
                        res = MatchList.Any(p => val.Equals(p));
                    else
                        res = val.Equals(Key);
                    break;

                case SearchHow.NotEquals:
                    // Passes only when the value differs from every entry.
                    if (MatchList != null)
                        res = MatchList.All(p => !val.Equals(p));
                    else
                        res = !val.Equals(Key);
                    break;
                default:
                    res = false;
                    break;
            };
            return res;
        }

        /// <summary>
        /// Same as the string DoMatch except that both Contains modes test for a prefix, e.g. Key
        /// "the" matches "The Wall" but not "Into the Night".
        /// </summary>
        public bool DoMatch2(string val)
        {
            if (val == null)
                return false;

            bool res = false;
            switch (How)
            {
                case SearchHow.Contains:
                    if (MatchList != null)
                        res = MatchList.Any(p => val.ToLower().StartsWith(p.ToLower()));
                    else
                       res = val.ToLower().StartsWith(Key);
                    break;
                case SearchHow.NotContains:
                    if (MatchList != null)
                        res = MatchList.All(p => !val.ToLower().StartsWith(p.ToLower()));
                    else
                        res = !val.ToLower().StartsWith(Key);
                    break;
                case SearchHow.Equals:
                    if (MatchList != null)
                        res = MatchList.Any(p => val.Equals(p));
                    else
                        res = val.Equals(Key);
                    break;

                case SearchHow.NotEquals:
                    if (MatchList != null)
                        res = MatchList.All(p => !val.Equals(p));
                    else
                        res = !val.Equals(Key);
                    break;
                default:
                    res = false;
                    break;
            };
            return res;
        }

        /// <summary>
        /// Numeric form: Contains means val &gt;= key and NotContains means val &lt; key. For
        /// example, Key "120" with val 128 is true for Contains and false for "!120".
        /// </summary>
        public bool DoMatch(int val)
        {
            bool res = false;
            int cmpVal = 0;

            // When there is no list and Key is not an integer (e.g. "12.5" or empty), the switch
            // is skipped: the negated modes return true and the others false.
            if (MatchList != null || int.TryParse(Key, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out cmpVal))
            {
                switch (How)
                {
                    case SearchHow.Contains:
                        if (MatchList != null)
                            res = MatchList.Any(p => int.TryParse(p, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int ival) && (val >= ival));
                        else
                            res = val >= cmpVal;
                        break;
                    case SearchHow.NotContains:
                        if (MatchList != null)
                            res = MatchList.Any(p => !int.TryParse(p, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int ival) || (val < ival));
                        else
                            res = val < cmpVal;
                        break;
                    case SearchHow.Equals:
                        if (MatchList != null)
                            res = MatchList.Any(p => int.TryParse(p, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int ival) && (val == ival));
                        else
                            res = val == cmpVal;
                        break;

                    case SearchHow.NotEquals:
                        if (MatchList != null)
                            res = MatchList.All(p => !int.TryParse(p, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int ival) || !(val == ival));
                        else
                            res = !(val == cmpVal);
                        break;
                    default:
                        res = false;
                        break;
                }
            }
            else if (How == SearchHow.NotEquals || How == SearchHow.NotContains)
                res = true;

            return res;
        }

        /// <summary>
        /// Same rules as the int overload. NumberStyles.Float with the invariant culture accepts
        /// "." as the decimal point and exponents like "1e3", but not thousands separators.
        /// </summary>
        public bool DoMatch(float val)
        {
            bool res = false;
            float cmpVal = 0.0f;

            if (MatchList != null || float.TryParse(Key, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out cmpVal))
            {
                switch (How)
                {
                    case SearchHow.Contains:
                        if (MatchList != null)
                            res = MatchList.Any(p => float.TryParse(p, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float ital) && (val >= ital));
                        else
                            res = val >= cmpVal;
                        break;
                    case SearchHow.NotContains:
                        if (MatchList != null)
                            res = MatchList.Any(p => !float.TryParse(p, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float ital) || (val < ital));
                        else
                            res = val < cmpVal;
                        break;
                    // Float equality is exact, so only a key that parses to the identical float
                    // matches.
                    case SearchHow.Equals:
                        if (MatchList != null)
                            res = MatchList.Any(p => float.TryParse(p, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float ival) && (val == ival));
                        else
                            res = val == cmpVal;
                        break;

                    case SearchHow.NotEquals:
                        if (MatchList != null)
                            res = MatchList.All(p => !float.TryParse(p, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float ival) || !(val == ival));
                        else
                            res = !(val == cmpVal);
                        break;
                    default:
                        res = false;
                        break;
                }
            }
            else if (How == SearchHow.NotEquals || How == SearchHow.NotContains)
                res = true;

            return res;
        }

        /// <summary>
        /// Same rules as the int overload. NumberStyles.Number accepts "," thousands separators and
        /// a "." decimal point but not exponents, unlike the float overload.
        /// </summary>
        public bool DoMatch(double val)
        {
            bool res = false;
            double cmpVal = 0.0;

            if (MatchList != null || double.TryParse(Key, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out cmpVal))
            {
                switch (How)
                {
                    case SearchHow.Contains:
                        if (MatchList != null)
                            res = MatchList.Any(p => double.TryParse(p, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out double ival) && (val >= ival));
                        else
                            res = val >= cmpVal;
                        break;
                    case SearchHow.NotContains:
                        if (MatchList != null)
                            res = MatchList.Any(p => !double.TryParse(p, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out double ival) || (val < ival));
                        else
                            res = val < cmpVal;
                        break;
                    case SearchHow.Equals:
                        if (MatchList != null)
                            res = MatchList.Any(p => double.TryParse(p, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out double ival) && (val == ival));
                        else
                            res = val == cmpVal;
                        break;

                    case SearchHow.NotEquals:
                        if (MatchList != null)
                            res = MatchList.All(p => !double.TryParse(p, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out double ival) || !(val == ival));
                        else
                            res = !(val == cmpVal);
                        break;
                    default:
                        res = false;
                        break;
                }
            }
            else if (How == SearchHow.NotEquals || How == SearchHow.NotContains)
                res = true;
            return res;
        }

        public bool DoMatch(TimeSpan val)
        {
            bool res = false;
            TimeSpan cmpVal = TimeSpan.Zero;
            // Every format needs hours and minutes, so "3:30" parses as 3 hours 30 minutes rather
            // than minutes and seconds, and a bare number never parses.
            string[] formats = new[] {
                    @"h\:m\:s",   // 15:5:2
	                @"h\:mm",     // 15:05
	                @"h\:mm\:s",  // 15:05:2
	                @"h\:m\:ss",  // 15:5:02
	                @"h\:mm\:ss", // 15:05:02
	                @"hh\:mm",    // 15:05
	                @"hh\:mm\:ss" // 15:05:02
                };
            // TryParseExact tries each format in turn; with no list and an unparseable Key, only
            // the negated modes pass.
            if (MatchList != null || TimeSpan.TryParseExact(Key, formats, System.Globalization.CultureInfo.InvariantCulture, out cmpVal))
            {
                switch (How)
                {
                    case SearchHow.Contains:
                        if (MatchList != null)
                            res = MatchList.Any(p => TimeSpan.TryParseExact(p, formats, System.Globalization.CultureInfo.InvariantCulture, out TimeSpan ival) && val >= ival);
                        else
                            res = val >= cmpVal;
                        break;
                    case SearchHow.NotContains:
                        // As with the numbers, Any lets one unparseable or later entry satisfy
                        // NotContains.
                        if (MatchList != null)
                            res = MatchList.Any(p => !TimeSpan.TryParseExact(p, formats, System.Globalization.CultureInfo.InvariantCulture, out TimeSpan ival) || (val < ival));
                        else
                            res = val < cmpVal;
                        break;
                    case SearchHow.Equals:
                        if (MatchList != null)
                            res = MatchList.Any(p => TimeSpan.TryParseExact(p, formats, System.Globalization.CultureInfo.InvariantCulture, out TimeSpan ival) && (val == ival));
                        else
                            res = val == cmpVal;
                        break;

                    case SearchHow.NotEquals:
                        if (MatchList != null)
                            res = MatchList.All(p => !TimeSpan.TryParseExact(p, formats, System.Globalization.CultureInfo.InvariantCulture, out TimeSpan ival) || !(val == ival));
                        else
                            res = val != cmpVal;
                        break;
                    default:
                        res = false;
                        break;
                }
            }
            else if (How == SearchHow.NotEquals || How == SearchHow.NotContains)
                res = true;
            return res;
        }


        /// <summary>
        /// Reads match terms from a file, one per line. The argument may be "path|encoding": it is
        /// split at the first '|' only, and with no '|' the path is used untrimmed.
        /// </summary>
        static string[] GetAllFileEntries(string fileName)
        {
            try
            {
                Encoding encFile = null;
                string[] split = fileName.Split(new char[] { '|' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (split != null && split.Length > 1)
                {
                    fileName = split[0].Trim();
                    try
                    {
                        // GetEncoding throws for an unknown name; swallowing that leaves encFile
                        // null, so the file is read with Encoding.Default.
                        encFile = Encoding.GetEncoding(split[1].Trim());
                    }
                    catch { }

                }
                // Splits on both Windows and Unix line breaks and drops blank lines; entries are
                // not trimmed, so trailing spaces become part of a term.
                if (File.Exists(fileName))
                    return System.IO.File.ReadAllText(fileName, encFile == null ? Encoding.Default : encFile).Split(new String[] { System.Environment.NewLine, "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
            }
            // Returned for a missing file or any exception, which leaves MatchList null so the
            // matching methods fall back to Key.
            return null;
        }
    }
}
