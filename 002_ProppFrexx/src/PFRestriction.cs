/*
 * Decides whether a date-time and media entry fall under a restriction built from optional
 * criteria: a time-of-day window, weekday and month bitmasks, a date range that may recur yearly,
 * a recently-played check, and references to named rule sets. A static sorted dictionary holds the
 * named rule sets. LoadRuleSetList fills it from a profile file, SaveRuleSetList writes it back,
 * and matching looks rule sets up in it by name. Standalone, a restriction matches when any
 * configured criterion matches or any referenced rule set does not match. Inside a rule set, each
 * restriction must pass every criterion it configures, and the set matches only when all its
 * restrictions do. Restrictions are stored as pipe-separated strings built by ToStringConfig and
 * read back by FromStringConfig.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace ProppFrexx
{
    public class PFRestriction
    {
        /// <summary>
        /// Shared by every restriction: Matches resolves the names in RuleSets through it,
        /// LoadRuleSetList replaces its whole content, and SaveRuleSetList writes it all.
        /// </summary>
        internal static SortedDictionary<string, PFRRuleSet> RuleSetList = new SortedDictionary<string, PFRRuleSet>();
        /// <summary>
        /// Both properties return the same dictionary instance as RuleSetList, not a copy.
        /// </summary>
        internal static SortedDictionary<string, PFRRuleSet> G7c { get { return RuleSetList; } }
        internal static SortedDictionary<string, PFRRuleSet> tUX { get { return RuleSetList; } }

        /// <summary>
        /// Times are offsets from midnight; zero for both start and end means no time-of-day
        /// criterion.
        /// </summary>
        public TimeSpan TimeStart;
        public TimeSpan TimeEnd;
        /// <summary>
        /// Bitmask tested with bit (1 &lt;&lt; DayOfWeek), so Sunday is bit 0; zero leaves the
        /// criterion unset.
        /// </summary>
        public PFRDayOfWeek Days;
        /// <summary>
        /// Bitmask tested with bit (Month - 1), so January is bit 0 and December is bit 11; zero
        /// leaves the criterion unset.
        /// </summary>
        public PFRMonthOfYear Months;
        /// <summary>
        /// DateTime.MinValue in both DateStart and DateEnd means no date criterion.
        /// </summary>
        public DateTime DateStart;
        public DateTime DateEnd;
        /// <summary>
        /// When true, only month and day are compared, so the range recurs every year.
        /// </summary>
        public bool DateRepeated;
        /// <summary>
        /// Names of entries in RuleSetList; during matching, names that are not found are skipped.
        /// </summary>
        public SortedSet<string> RuleSets;
        /// <summary>
        /// A positive value enables the recently-played check; zero or less disables it.
        /// </summary>
        public int NoRepeatDays;

        /// <summary>
        /// Clears the shared list first, so a section that fails to load leaves no rule set rather
        /// than a stale one. Each section becomes one rule set named by the XML-decoded section
        /// name, and each non-empty entry value is parsed as one restriction. A failing entry is
        /// skipped on its own. A failing section is dropped whole, for example when its decoded
        /// name is already present and Add throws. A section with no entries adds nothing.
        /// </summary>
        public static void LoadRuleSetList(string filename)
        {
            ProfileConfig pc = new ProfileConfig(filename);
            string[] sectionNames = pc.GetSectionNames();
            RuleSetList.Clear();

            if (sectionNames != null && sectionNames.Length > 0)
            {
                foreach (string sn in sectionNames)
                {
                    try
                    {
                        // Reverses the EncodeName applied on save, e.g. _x0020_ back to a space.
                        string name = XmlConvert.DecodeName(sn);
                        string[] entryNames = pc.GetEntryNames(sn);
                        if (entryNames != null && entryNames.Length > 0)
                        {
                            PFRRuleSet ruleSet = new PFRRuleSet();

                            foreach (string en in entryNames)
                            {
                                try
                                {
                                    string configString = pc.GetValue(sn, en, string.Empty);
                                    
                                    if (!string.IsNullOrEmpty(configString))
                                    {
                                        PFRestriction restriction = FromStringConfig(configString);
                                        ruleSet.Rules.Add(restriction);
                                    }
                                }
                                catch
                                {
                                }
                            }

                            RuleSetList.Add(name, ruleSet);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the file from scratch: every existing section is removed, then each rule set is
        /// written as a section with entries Rule1, Rule2 and so on, in list order. The catch
        /// swallows errors, so EndSave is reached even after an exception midway. A rule set with
        /// no rules writes no entries.
        /// </summary>
        public static void SaveRuleSetList(string filename)
        {
            ProfileConfig pc = new ProfileConfig(filename);
            pc.BeginSave();
            try
            {
                string[] sectionNames = pc.GetSectionNames();
                if (sectionNames != null && sectionNames.Length > 0)
                {
                    foreach (string sn in sectionNames)
                    {
                        pc.RemoveSection(sn);
                    }
                }

                foreach (KeyValuePair<string, PFRRuleSet> kvp in RuleSetList)
                {
                    // Encoding lets names containing spaces or other characters that are invalid
                    // in XML names serve as section names; LoadRuleSetList decodes them.
                    string name = XmlConvert.EncodeName(kvp.Key);
                    int idx = 0;
                    foreach (PFRestriction restriction in kvp.Value.Rules)
                    {
                        idx++;
                        // Keys start at Rule1 because idx is incremented before use. An empty
                        // restriction writes an empty value, which LoadRuleSetList skips.
                        pc.SetValue(name, "Rule" + idx.ToString(), restriction.ToStringConfig());
                    }
                }
            }
            catch
            {
            }
            pc.EndSave();
        }

        /// <summary>
        /// Returns null both for an unknown name and for a null name, because the indexer's
        /// exceptions are swallowed.
        /// </summary>
        public static PFRRuleSet GetRuleSet(string name)
        {
            try
            {
                return RuleSetList[name];
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The indexer replaces any set already stored under the same name; only a null name makes
        /// this return false.
        /// </summary>
        public static bool AddorReplaceRuleSet(string name, PFRRuleSet ruleSet)
        {
            try
            {
                RuleSetList[name] = ruleSet;
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true whether or not the name was present, since the result of Remove is ignored;
        /// only a null name yields false.
        /// </summary>
        public static bool RemoveRuleSet(string name)
        {
            try
            {
                RuleSetList.Remove(name);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// All criteria start unset, and Days, Months and NoRepeatDays default to zero, so a new
        /// instance is IsEmpty and never matches until configured.
        /// </summary>
        public PFRestriction()
        {
            this.TimeStart = TimeSpan.Zero;
            this.TimeEnd = TimeSpan.Zero;
            this.DateStart = DateTime.MinValue;
            this.DateEnd = DateTime.MinValue;
            this.DateRepeated = true;
            this.RuleSets = new SortedSet<string>();
        }

        /// <summary>
        /// Parses each field separately, so a malformed field leaves only that criterion at its
        /// unset default. Days and Months are integer bitmasks, and dates must be yyyy-MM-dd in the
        /// invariant culture, the form ToStringConfig writes; 0001-01-01 parses back to
        /// DateTime.MinValue, the unset value.
        /// </summary>
        public PFRestriction(string timeStart, string timeEnd, string days, string months, string dateStart, string dateEnd)
        {
            this.TimeStart = TimeSpan.Zero;
            this.TimeEnd = TimeSpan.Zero;
            this.DateStart = DateTime.MinValue;
            this.DateEnd = DateTime.MinValue;
            this.DateRepeated = true;
            this.RuleSets = new SortedSet<string>();

            try
            {
                this.TimeStart = TimeSpan.Parse(timeStart);
            }
            catch
            {
            }
            try
            {
                this.TimeEnd = TimeSpan.Parse(timeEnd);
            }
            catch
            {
            }
            try
            {
                this.Days = (PFRDayOfWeek)Int32.Parse(days);
            }
            catch
            {
            }
            try
            {
                this.Months = (PFRMonthOfYear)Int32.Parse(months);
            }
            catch
            {
            }
            try
            {
                this.DateStart = DateTime.ParseExact(dateStart, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            try
            {
                this.DateEnd = DateTime.ParseExact(dateEnd, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The dates are truncated with .Date, so the time part of dateStart and dateEnd has no
        /// effect on matching.
        /// </summary>
        public PFRestriction(TimeSpan timeStart, TimeSpan timeEnd, PFRDayOfWeek days, PFRMonthOfYear months, DateTime dateStart, DateTime dateEnd, bool dateRepeated)
        {
            this.TimeStart = TimeSpan.Zero;
            this.TimeEnd = TimeSpan.Zero;
            this.DateStart = DateTime.MinValue;
            this.DateEnd = DateTime.MinValue;
            this.DateRepeated = true;
            this.RuleSets = new SortedSet<string>();

            this.TimeStart = timeStart;
            this.TimeEnd = timeEnd;
            this.Days = days;
            this.Months = months;
            this.DateStart = dateStart.Date;
            this.DateEnd = dateEnd.Date;
            this.DateRepeated = dateRepeated;
        }

        /// <summary>
        /// An unset end with a set start means until end of day: start 18:00 with end zero gives
        /// 18:00 to 23:59:59. Because Matches treats the end as exclusive, the final second of the
        /// day is not covered.
        /// </summary>
        public TimeSpan EffectiveTimeEnd
        {
            get
            {
                if (this.TimeEnd == TimeSpan.Zero && this.TimeStart != TimeSpan.Zero)
                {
                    return new TimeSpan(23, 59, 59);
                }
                else
                {
                    return this.TimeEnd;
                }
            }
        }

        /// <summary>
        /// An unset end with a set start makes the range open-ended; in repeated mode
        /// DateTime.MaxValue projects to December 31.
        /// </summary>
        public DateTime EffectiveDateEnd
        {
            get
            {
                if (this.DateEnd == DateTime.MinValue && this.DateStart != DateTime.MinValue)
                {
                    return DateTime.MaxValue;
                }
                else
                {
                    return this.DateEnd;
                }
            }
        }

        /// <summary>
        /// True when no criterion is set; an empty restriction never matches and serializes to an
        /// empty string.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (this.TimeStart == TimeSpan.Zero && this.TimeEnd == TimeSpan.Zero && this.Days == 0 && this.Months == 0 && this.DateStart == DateTime.MinValue && this.DateEnd == DateTime.MinValue && (this.RuleSets == null || this.RuleSets.Count == 0) && this.NoRepeatDays == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// With isRuleSet false, criteria are ORed. Each later block runs only while res is still
        /// false, so the first matching criterion wins, and referenced rule sets are tried last.
        /// With isRuleSet true, every configured criterion must pass: each block runs, any failure
        /// returns false at once, and RuleSets are ignored. In rule-set mode, a restriction whose
        /// only criterion is RuleSets returns false, because res keeps its initial false.
        /// </summary>
        public bool Matches(DateTime dateTime, MediaEntry entry, bool isRuleSet = false)
        {
            if (this.IsEmpty)
            {
                return false;
            }

            bool res = false;
            if (this.TimeStart != TimeSpan.Zero || this.TimeEnd != TimeSpan.Zero)
            {
                TimeSpan tsNow = TimeSpan.FromSeconds(dateTime.TimeOfDay.TotalSeconds);

                // A start later than the end means the window wraps past midnight: 22:00 to 02:00
                // matches 23:30 (at or after start) and 01:00 (before end), but not 12:00.
                if (this.TimeStart > this.EffectiveTimeEnd)
                {
                    if (tsNow < this.EffectiveTimeEnd || tsNow >= this.TimeStart)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                }
                else
                {
                    // Ordinary window with an inclusive start and an exclusive end: 08:00 to 12:00
                    // matches 11:59 but not 12:00.
                    if (tsNow >= this.TimeStart && tsNow < this.EffectiveTimeEnd)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                }

                if (isRuleSet && !res)
                {
                    return res;
                }
            }

            // Outside rule-set mode this runs only while nothing has matched yet; in rule-set mode
            // it always runs.
            if (res == false || (isRuleSet && res == true))
            {
                if (this.Days != 0)
                {
                    // DayOfWeek.Sunday is 0, so Saturday, for example, tests bit 64 of Days.
                    if ((((int)1 << (int)dateTime.DayOfWeek) & (int)this.Days) != 0)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }

                    if (isRuleSet && !res)
                    {
                        return res;
                    }
                }
            }

            if (res == false || (isRuleSet && res == true))
            {
                if (this.Months != 0)
                {
                    // March, for example, tests 1 << 2, which is 4.
                    if ((((int)1 << (dateTime.Month - 1)) & (int)this.Months) != 0)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }

                    if (isRuleSet && !res)
                    {
                        return res;
                    }
                }
            }

            if (res == false || (isRuleSet && res == true))
            {
                if (this.DateStart != DateTime.MinValue || this.DateEnd != DateTime.MinValue)
                {
                    DateTime dtDate = dateTime.Date;
                    if (this.DateRepeated)
                    {
                        // Projecting onto 2016, a leap year, keeps February 29 valid and makes the
                        // range recur by month and day only.
                        dtDate = new DateTime(2016, dtDate.Month, dtDate.Day);
                        DateTime dtStart = new DateTime(2016, this.DateStart.Month, this.DateStart.Day);
                        DateTime dtEnd = new DateTime(2016, this.EffectiveDateEnd.Month, this.EffectiveDateEnd.Day);

                        // A start later than the end wraps over New Year, with both ends
                        // inclusive: 15 Dec to 10 Jan matches 20 Dec and 5 Jan. An unset DateStart
                        // projects to 1 January.
                        if (dtStart > dtEnd)
                        {
                            if (dtDate <= dtEnd || dtDate >= dtStart)
                            {
                                res = true;
                            }
                            else
                            {
                                res = false;
                            }
                        }
                        else
                        {
                            if (dtDate >= dtStart && dtDate <= dtEnd)
                            {
                                res = true;
                            }
                            else
                            {
                                res = false;
                            }
                        }
                    }
                    else 
                    {
                        // Absolute range with both ends inclusive; an unset DateStart is MinValue,
                        // so only the end bounds the range.
                        if (dtDate >= this.DateStart && dtDate <= this.EffectiveDateEnd)
                        {
                            res = true;
                        }
                        else
                        {
                            res = false;
                        }
                    }

                    if (isRuleSet && !res)
                    {
                        return res;
                    }
                }
            }

            if (res == false || (isRuleSet && res == true))
            {
                if (this.NoRepeatDays > 0 && entry != null)
                {
                    // For audio files whose tags are empty, tags are loaded before the statistics
                    // lookup for this entry.
                    if (entry.IsAudioFile && entry.IsEmptyTAGs)
                    {
                        entry.GetTagInfo(true, 0);
                    }

                    EntryStatistics stats = EntryStatistics.GetStatistics(entry, true);
                    // An entry never played (no statistics, or zero plays) does not match.
                    // Otherwise it matches when its last play lies strictly between 0 and
                    // NoRepeatDays days before dateTime, counting fractional days. With
                    // NoRepeatDays 3, a play 1.5 days ago matches; a play 3.2 days ago does not,
                    // nor does a last-played time after dateTime.
                    if (stats != null && stats.PlayCounter  > 0)
                    {
                        double diffDays = (dateTime - stats.LastPlayed).TotalDays;
                        if (diffDays > 0 && diffDays < this.NoRepeatDays)
                        {
                            res = true;
                        }
                        else
                        {
                            res = false;
                        }
                    }
                    else
                    {
                        res = false;
                    }

                    if (isRuleSet && !res)
                    {
                        return res;
                    }
                }
            }

            // Reached only in standalone mode and only when no criterion matched. The result is
            // true if any found rule set does not match. res is overwritten for each set, the loop
            // stops at the first non-matching set, and unknown names leave res untouched.
            if (res == false && (this.RuleSets != null && this.RuleSets.Count > 0) && !isRuleSet)
            {
                foreach (string rsName in this.RuleSets)
                {
                    PFRRuleSet rs = GetRuleSet(rsName);
                    if (rs != null)
                    {
                        res = !rs.Matches(dateTime, entry);
                        if (res)
                        {
                            break;
                        }
                    }
                }
            }

            return res;
        }

        public override string ToString()
        {
            return this.ToStringConfig();
        }

        /// <summary>
        /// Layout is start|end|days|months|dateStart|dateEnd|repeated, then any rule set names,
        /// then z followed by NoRepeatDays. Example: a 22:00 to 02:00 window with nothing else
        /// gives 22:00:00|02:00:00|0|0|0001-01-01|0001-01-01|True|z0.
        /// </summary>
        public string ToStringConfig()
        {
            if (this.IsEmpty)
            {
                return string.Empty;
            }
            else
            {
                if (this.RuleSets != null && this.RuleSets.Count > 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}|{4:yyyy-MM-dd}|{5:yyyy-MM-dd}|{6}|{7}|z{8}", this.TimeStart, this.TimeEnd, (int)this.Days, (int)this.Months, this.DateStart, this.DateEnd, this.DateRepeated, string.Join("|", this.RuleSets), this.NoRepeatDays);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}|{4:yyyy-MM-dd}|{5:yyyy-MM-dd}|{6}|z{7}", this.TimeStart, this.TimeEnd, (int)this.Days, (int)this.Months, this.DateStart, this.DateEnd, this.DateRepeated, this.NoRepeatDays);
                }
            }
        }

        /// <summary>
        /// Returns null for empty input or for fewer than six fields. Field 6 is the DateRepeated
        /// flag. From field 7 on, the last field is read as NoRepeatDays when it starts with z, and
        /// every other field is added untrimmed as a rule set name. A string with only six fields
        /// keeps DateRepeated true and NoRepeatDays zero.
        /// </summary>
        public static PFRestriction FromStringConfig(string configString)
        {
            if (string.IsNullOrEmpty(configString))
            {
                return null;
            }
            
            string[] cstr = configString.Split('|');
            if (cstr != null && cstr.Length >= 6)
            {
                int cstrLength = cstr.Length;
                PFRestriction restriction = new PFRestriction(cstr[0].Trim(), cstr[1].Trim(), cstr[2].Trim(), cstr[3].Trim(), cstr[4].Trim(), cstr[5].Trim());
                if (cstrLength > 6)
                {
                    try
                    {
                        restriction.DateRepeated = bool.Parse(cstr[6].Trim());
                    }
                    catch
                    {
                    }
                }
                if (cstrLength > 7)
                {
                    for (int i = 7; i < cstrLength; i++)
                    {
                        // Only the final field can carry the z prefix, so a rule set name starting
                        // with z in any other position stays a name.
                        if (i == (cstrLength - 1) && cstr[i].StartsWith("z"))
                        {
                            try
                            {
                                restriction.NoRepeatDays = int.Parse(cstr[i].Substring(1));
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            restriction.RuleSets.Add(cstr[i]);
                        }
                    }
                }
                
                return restriction;
            }

            return null;
        }
    }


    /// <summary>
    /// An ordered list of restrictions that must all match; stored by name in
    /// PFRestriction.RuleSetList and referenced through PFRestriction.RuleSets.
    /// </summary>
    public class PFRRuleSet
    {
        public List<PFRestriction> Rules;

        public PFRRuleSet()
        {
            this.Rules = new List<PFRestriction>();
        }

        /// <summary>
        /// Copies the list but shares the PFRestriction instances, so changing a rule through the
        /// clone also changes it in the source set.
        /// </summary>
        private PFRRuleSet(PFRRuleSet clone)
        {
            this.Rules = new List<PFRestriction>();
            this.Rules.Clear();
            this.Rules.AddRange(clone.Rules);
        }

        public PFRRuleSet Clone()
        {
            return new PFRRuleSet(this);
        }


        /// <summary>
        /// ANDs the restrictions in rule-set mode and stops at the first failure; an empty set
        /// matches because res starts true.
        /// </summary>
        public bool Matches(DateTime dateTime, MediaEntry entry)
        {
            bool res = true;
            foreach (PFRestriction restriction in this.Rules)
            {
                res = restriction.Matches(dateTime, entry, true);
                if (!res)
                {
                    break;
                }
            }

            return res;
        }

    }
}
