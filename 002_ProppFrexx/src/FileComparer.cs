/*
 * Sorts FileInfo lists by one chosen file attribute, shuffles lists in place, and moves metadata
 * between media entries and file names through a macro pattern such as "$artist - $title". The
 * comparer keeps its sort mode in one field, set at construction and read by every Compare call.
 * ResolveFilenameToTAGs passes the entry's file name and the pattern to ParseFilenameByMacros.
 * That method turns the pattern into a regex and returns macro name/value pairs, which
 * ResolvedMacrosToTAGs then writes onto the MediaEntry. ResolveTAGsToFilename works the other way:
 * it expands the pattern from the entry and rebuilds a path that keeps the old extension and part
 * of the old location.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;

namespace ProppFrexx
{
    /// <summary>
    /// Can be passed to any sort that takes IComparer&lt;FileInfo&gt;; the mode in compareBy cannot
    /// change after construction.
    /// </summary>
    public class FileComparer : IComparer<FileInfo>
    {
        /// <summary>
        /// Name has no case of its own in Compare and is handled by the default branch; Random
        /// orders by the FileInfo objects' GetHashCode values, not by a random draw.
        /// </summary>
        public enum CompareBy
        {
            Name,
            LastWriteTime,
            CreationTime,
            LastAccessTime,
            FileSize,
            Random
        }

        private CompareBy compareBy;

        /// <summary>
        /// Without an argument, files sort by last write time, newest first.
        /// </summary>
        public FileComparer() { compareBy = CompareBy.LastWriteTime; }


        public FileComparer(CompareBy compareBy)
        {
            this.compareBy = CompareBy.LastWriteTime;

            this.compareBy = compareBy;
        }

        /// <summary>
        /// The time modes pass y before x, so newer files come first: with x written today and y
        /// yesterday, DateTime.Compare(y, x) is negative and x sorts ahead. FileSize sorts smallest
        /// first. Both arguments are dereferenced directly, so neither may be null.
        /// </summary>
        public int Compare(FileInfo x, FileInfo y)
        {
            int cmpValue = 0;

            switch (compareBy)
            {
                case CompareBy.LastWriteTime:
                    cmpValue = DateTime.Compare(y.LastWriteTime, x.LastWriteTime);
                    break;
                case CompareBy.CreationTime:
                    cmpValue = DateTime.Compare(y.CreationTime, x.CreationTime);
                    break;
                case CompareBy.LastAccessTime:
                    cmpValue = DateTime.Compare(y.LastAccessTime, x.LastAccessTime);
                    break;
                case CompareBy.FileSize:
                    cmpValue = x.Length.CompareTo(y.Length);
                    break;
                case CompareBy.Random:
                    cmpValue = x.GetHashCode().CompareTo(y.GetHashCode());
                    break;
                default:
                    // Reached for CompareBy.Name and for any value outside the enum;
                    // CaseInsensitiveComparer compares with the culture current when it is
                    // created.
                    cmpValue = new CaseInsensitiveComparer().Compare(x.Name, y.Name);
                    break;
            }
            return cmpValue;
        }

        /// <summary>
        /// Gives each thread its own Random instance, so Shuffle calls on different threads never
        /// share one generator.
        /// </summary>
        public static class ThreadSafeRandom
        {
            /// <summary>
            /// A [ThreadStatic] field gets no per-thread initializer, so it starts null on every
            /// thread and is filled on first read by ThisThreadsRandom.
            /// </summary>
            [ThreadStatic]
            private static Random Local;

            public static Random ThisThreadsRandom
            {
                // Mixing the tick count with the managed thread id gives threads started in the
                // same tick different seeds; unchecked lets the multiplication wrap instead of
                // throwing under checked arithmetic.
                get { return Local ?? (Local = new Random(unchecked(Environment.TickCount * 31 + Thread.CurrentThread.ManagedThreadId))); }
            }
        }

        /// <summary>
        /// Walks n down from the last index to 1 and swaps each slot with a random slot at or
        /// before it. For three items, n=2 picks k in 0..2, then n=1 picks k in 0..1. Lists with
        /// zero or one item are left unchanged. The list must accept index assignment.
        /// </summary>
        public static void Shuffle<T>(IList<T> list)
        {
            // Fisher Yates Shuffle
            var n = list.Count;
            while (n > 1)
            {
                n--;
                // Next excludes its bound, so k ranges over 0..n and an item may stay where it is.
                var k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        /// <summary>
        /// Names that ParseFilenameByMacros may return; other macro names are still matched in the
        /// file name, but their values are dropped. gender and country are not listed, so the
        /// parser never returns them, although ResolvedMacrosToTAGs handles both.
        /// </summary>
        private static List<string> compatible_macro_strings = new List<string>()
        {
            "album",
            "artist",
            "bpm",
            "cue_in",
            "cue_out",
            "encodedby",
            "entry_type",
            "fade_out",
            "full_lvl",
            "genre",
            "grouping",
            "guid",
            "isrc",
            "mood",
            "next",
            "outro",
            "ramp",
            "ramp_2",
            "rating",
            "title",
            "trackname",
            "year",
            "albumartist",
            "composer",
            "conductor",
            "copyright",
            "lyricist",
            "producer",
            "publisher",
            "remixer",
            "style",
            "energy",
            "track",
            "disc"
        };

        /// <summary>
        /// List.Contains compares strings exactly and case-sensitively, so $Artist is not accepted.
        /// </summary>
        private static bool isCompatingMacroString(string macroString)
        {
            return compatible_macro_strings.Contains(macroString);
        }

        /// <summary>
        /// Returns the values the pattern's macros capture from filename, or an empty dictionary
        /// when the name does not fit the pattern.
        /// </summary>
        public static Dictionary<string, string> ParseFilenameByMacros(string filename, string parameter)
        {
            //fix issue when filename is full path
            filename = filename.Replace(@"\\", @"/");
            //fix issue when parameter is full path
            parameter = parameter.Replace(@"\\", @"/").Replace(@"\", @"~283~").Replace(@"/", @"~293~").Replace(@"+", @"~502~");
            //default: no changes in parameter
            string parameter_extended = parameter;

            // Holds macro names in left-to-right order; entry k belongs to regex group k + 2.
            List<string> macroStrings = new List<string>();

            // extend parameter pattern with compatible $() macros
            StringBuilder parameter_extended_sb = new StringBuilder(Regex.Escape(parameter));
            // Regex.Escape has turned each $ into \$, so this finds \$ followed by letters, digits
            // or underscores; "$artist - $title" yields artist and title.
            MatchCollection mc = Regex.Matches(parameter_extended_sb.ToString(), @"\\[$]([\p{L}0-9_]+)");
            if (mc != null)
            {
                //iterate from right to left
                for (int i = mc.Count - 1; i >= 0; i--)
                { 
                    // Working from the last match backwards keeps the Index of earlier matches
                    // valid, even though each inserted group is longer than the text it replaces;
                    // Insert(0) restores left-to-right order.
                    Match m = mc[i];
                    if (m.Success)
                    {
                        parameter_extended_sb.Remove(m.Index, m.Length);
                        macroStrings.Insert(0, m.Groups[1].Value);
                        // Each macro becomes a greedy capture of letters, digits, spaces and - ' !
                        // ( ) . , _ only. Any other character, such as a slash, ends the value.
                        parameter_extended_sb.Insert(m.Index, @"([\p{L}0-9\-\'!\(\)\., _]+)");
                    }
                }
                // Optional group 1 takes a leading directory ending in either slash kind, the
                // macro groups follow, and the last group takes the final extension. The ^ and $
                // anchors make the pattern cover the whole base name.
                parameter_extended = @"^(.*[\\/])?" + parameter_extended_sb.ToString() + @"(\.[^.\\/]*)$";
            }

            Dictionary<string, string> macrosFoundByParser = new Dictionary<string, string>();

            // get regex match patterns
            mc = Regex.Matches(filename, parameter_extended);
            if (mc != null && mc.Count > 0 && mc[0].Groups.Count > 1)
            {
                // Groups 2 to Count-2 are exactly the macro groups. With "$artist - $title" on
                // "C:/Music/Abba - Waterloo.mp3", group 1 is "C:/Music/", 2 "Abba", 3 "Waterloo"
                // and 4 ".mp3". Greedy group 2 backtracks to the only " - ", and group 3 gives
                // ".mp3" back to the extension group. A pattern without macros has three groups,
                // so the loop never runs.
                for (int i = 2; i <= (mc[0].Groups.Count - 2); i++)
                {
                    if (mc[0].Groups[i].Success
                        && i < (macroStrings.Count + 2)  // don't go out of bounds with macroStrings
                        && isCompatingMacroString(macroStrings[i - 2]))
                    {
                        // A listed macro used twice in the pattern makes Add throw for the
                        // repeated key.
                        macrosFoundByParser.Add(macroStrings[i - 2], mc[0].Groups[i].Value);
                    }
                }
            }
            
            return macrosFoundByParser;
        }

        /// <summary>
        /// Unknown keys are ignored. A value that fails to parse leaves the existing property
        /// unchanged. A null entry or dictionary does nothing.
        /// </summary>
        public static void ResolvedMacrosToTAGs(MediaEntry entry, Dictionary<string, string> macros)
        {
            if (entry == null || macros == null)
                return;

            foreach (KeyValuePair<string, string> kv in macros)
            {
                switch (kv.Key)
                {
                    case "album":
                        entry.Album = kv.Value;
                        break;

                    case "artist":
                        entry.Artist = kv.Value;
                        break;

                    case "bpm":
                        float fBPM = 0;
                        // Invariant culture with NumberStyles.Number accepts a dot decimal point,
                        // comma group separators and a sign, but no exponent: "1,234.5" gives
                        // 1234.5, and "128,5" gives 1285.
                        if (float.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fBPM))
                            entry.BPM = fBPM;
                        break;

                    case "cue_in":
                        double fCueIn = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fCueIn))
                            entry.CueIn = fCueIn;
                        break;

                    case "cue_out":
                        double fCueOut = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fCueOut))
                            entry.CueOut = fCueOut;
                        break;

                    // The when guard sends every TAGs-based key to default when TAGs is null, so
                    // those values are skipped rather than written through a null reference.
                    case "encodedby" when entry.TAGs != null:
                        entry.TAGs.encodedby = kv.Value;
                        break;

                    case "entry_type":
                        MediaEntryType entry_type = MediaEntry.ToMediaEntryType(kv.Value);
                        // A value that maps to MediaEntryType.invalid leaves EntryType as it was.
                        if (entry_type != MediaEntryType.invalid)
                            entry.EntryType = entry_type;
                        break;

                    case "fade_out":
                        double fFadeOut = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fFadeOut))
                            entry.FadeOut = fFadeOut;
                        break;

                    case "full_lvl":
                        double fFullLvl = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fFullLvl))
                            entry.FullLevel = fFullLvl;
                        break;

                    case "genre":
                        entry.Genre = kv.Value;
                        break;

                    case "grouping":
                        entry.Grouping = kv.Value;
                        break;

                    case "guid":
                        try
                        {
                            // new Guid throws on a malformed string; the empty catch drops the
                            // value and keeps the current GUID.
                            Guid guid = new Guid(kv.Value);
                            entry.GUID = guid;
                        }
                        catch { }
                        break;

                    case "isrc":
                        entry.ISRC = kv.Value;
                        break;

                    case "mood":
                        entry.Mood = kv.Value;
                        break;

                    case "next":
                        double fNext = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fNext))
                            entry.Next = fNext;
                        break;

                    case "outro":
                        double fOutro = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fOutro))
                            entry.Outro = fOutro;
                        break;

                    case "ramp":
                        double fRamp = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fRamp))
                            entry.Ramp = fRamp;
                        break;

                    case "ramp_2":
                        double fRamp2 = 0;
                        if (double.TryParse(kv.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out fRamp2))
                            entry.Ramp2 = fRamp2;
                        break;

                    case "rating":
                        entry.Rating = kv.Value;
                        break;

                    case "title":
                        entry.Title = kv.Value;
                        break;

                    case "trackname":
                        entry.Trackname = kv.Value;
                        break;

                    case "year":
                        entry.Year = kv.Value;
                        break;

                    case "albumartist" when entry.TAGs != null:
                        entry.TAGs.albumartist = kv.Value;
                        break;

                    case "composer" when entry.TAGs != null:
                        entry.TAGs.composer = kv.Value;
                        break;

                    case "conductor" when entry.TAGs != null:
                        entry.TAGs.conductor = kv.Value;
                        break;

                    case "copyright" when entry.TAGs != null:
                        entry.TAGs.copyright = kv.Value;
                        break;

                    case "lyricist" when entry.TAGs != null:
                        entry.TAGs.lyricist = kv.Value;
                        break;

                    case "producer" when entry.TAGs != null:
                        entry.TAGs.producer = kv.Value;
                        break;

                    case "publisher" when entry.TAGs != null:
                        entry.TAGs.publisher = kv.Value;
                        break;

                    case "remixer" when entry.TAGs != null:
                        entry.TAGs.remixer = kv.Value;
                        break;

                    case "style" when entry.TAGs != null:
                        entry.TAGs.style = kv.Value;
                        break;

                    case "energy" when entry.TAGs != null:
                        entry.TAGs.energy = kv.Value;
                        break;

                    // Only dictionaries that ParseFilenameByMacros did not produce can carry this
                    // key and country.
                    case "gender" when entry.TAGs != null:
                        entry.TAGs.gender = kv.Value;
                        break;

                    case "country" when entry.TAGs != null:
                        entry.TAGs.country = kv.Value;
                        break;

                    case "track" when entry.TAGs != null:
                        entry.TAGs.track = kv.Value;
                        break;

                    case "disc" when entry.TAGs != null:
                        entry.TAGs.disc = kv.Value;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads tags from the entry's own file name; it does nothing when entry, its Filename or
        /// parameter is null or empty.
        /// </summary>
        public static void ResolveFilenameToTAGs(MediaEntry entry, string parameter)
        {
            if (entry == null || string.IsNullOrEmpty(entry.Filename) || string.IsNullOrEmpty(parameter))
                return;

            ResolvedMacrosToTAGs(entry, ParseFilenameByMacros(entry.Filename, parameter));
        }

        /// <summary>
        /// Computes a path from the entry's tags and returns it. Returns null when entry, its
        /// Filename or parameter is missing.
        /// </summary>
        public static string ResolveTAGsToFilename(MediaEntry entry, string parameter)
        {
            if (entry == null || string.IsNullOrEmpty(entry.Filename) || string.IsNullOrEmpty(parameter))
                return null;

            string newFilename = entry.Filename;
            string oldFilename = newFilename;
            try
            {
                string oldFilenameDir = Path.GetDirectoryName(oldFilename);
                string oldFilenameBasename = Path.GetFileNameWithoutExtension(oldFilename);
                string oldFilenameExtension = Path.GetExtension(oldFilename);

                // After expansion, characters that Windows file names forbid are swapped for
                // similar legal ones. Because ':' becomes '-', a drive letter written into the
                // pattern no longer names a volume.
                string replacedParameter = RemoteControl.CommandDispatcher.ReplaceParameter(parameter, entry, false)
                    .Replace('?', '_') // see http://limilabs.com/blog/get-rid-exceptions-form-hell
                    .Replace('*', '_')
                    .Replace('|', '_')
                    .Replace(':', '-')
                    .Replace('"', '\'')
                    .Replace('<', '(')
                    .Replace('>', ')');

                // A pattern without a directory renames within the old folder: "C:\Music\a.mp3"
                // with "Abba - Waterloo" gives "C:\Music\Abba - Waterloo.mp3".
                if (string.IsNullOrEmpty(Path.GetDirectoryName(replacedParameter)))
                    newFilename = Path.Combine(oldFilenameDir, replacedParameter + oldFilenameExtension);
                else if (Path.IsPathRooted(replacedParameter))
                {
                    // A rooted pattern is put under the old file's volume. The root "C:\" is
                    // trimmed to "C:", so "\Archive\Waterloo" gives "C:\Archive\Waterloo.mp3".
                    if (Path.IsPathRooted(oldFilename))
                        newFilename = Path.GetPathRoot(oldFilename).TrimEnd(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) + replacedParameter + oldFilenameExtension;
                    else
                        newFilename = replacedParameter + oldFilenameExtension;
                }
                else
                {
                    // A relative pattern with folders replaces as many trailing segments of the
                    // old path as it has. "C:\Music\Pop\a.mp3" splits into four segments and
                    // "Abba\Waterloo" into two. The loop keeps "C:\" and "Music" and breaks at
                    // i=2, giving "C:\Music\Abba\Waterloo.mp3".
                    string[] newFilenameSegs = replacedParameter.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                    string[] oldFilenameSegs = oldFilename.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

                    if (newFilenameSegs != null && newFilenameSegs.Length > 1
                        && oldFilenameSegs != null && oldFilenameSegs.Length > 0)
                    {
                        newFilename = string.Empty;
                        for (int i = 0; i < oldFilenameSegs.Length; i++)
                        {
                            // Empty segments come from a leading or doubled separator and are kept
                            // as separators. A segment ending in the volume separator, such as
                            // "C:", is kept with a separator after it. Neither kind can trigger
                            // the break.
                            if (string.IsNullOrEmpty(oldFilenameSegs[i]))
                                newFilename += Path.DirectorySeparatorChar;
                            else
                            if (oldFilenameSegs[i].EndsWith(new string(Path.VolumeSeparatorChar, 1)))
                                newFilename += oldFilenameSegs[i] + Path.DirectorySeparatorChar;
                            else
                                if (i >= (oldFilenameSegs.Length - newFilenameSegs.Length))
                                    break;
                                else
                                    newFilename = Path.Combine(newFilename, oldFilenameSegs[i]);
                        }

                        // Empty new segments, from doubled or trailing separators, are skipped.
                        foreach (var s in newFilenameSegs)
                        {
                            if (!string.IsNullOrEmpty(s))
                                newFilename = Path.Combine(newFilename, s);
                        }

                        // The result always keeps the old file's extension; the pattern cannot
                        // change it.
                        newFilename += oldFilenameExtension;
                    }
                }
            }
            catch {}

            // If anything throws before a branch assigns newFilename, the original filename is
            // returned unchanged.
            return newFilename;
        }
    }
}
