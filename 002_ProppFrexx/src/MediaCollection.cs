/*
 * Orders and matches media entries for playlist sorting and duplicate detection. The equality
 * comparer treats two entries as equal when their upper-cased track names match, falling back to
 * the file name and then to "artist - title". The ordering comparer picks one criterion at
 * construction, compares by it, and breaks ties through a chain that reads play statistics, rounds
 * last-played times to six-hour slots, and mixes in values taken modulo a shared static seed. Two
 * static fields are shared by all comparer instances: one suppresses tag reading while sorting,
 * the other sets that tie-break modulus.
 */
using DevExpress.XtraPrinting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Schema;


namespace ProppFrexx
{ 
    /// <summary>
    /// Equals and GetHashCode both go through GetTrackname, so entries that compare equal always
    /// hash alike, as HashSet and Distinct require.
    /// </summary>
    public class MediaEntryTracknameComparer:IEqualityComparer<MediaEntry>
   {
      public bool Equals(MediaEntry x, MediaEntry y)
      {
         if (ReferenceEquals(x, y))
            return true;
         if (x == null || y == null)
            return false;

         // Both keys are upper-cased, so "Intro" and "INTRO" count as the same track.
         return GetTrackname(x) == GetTrackname(y); // Vergleich nur mit ToUpper
      }

      public int GetHashCode(MediaEntry entry)
      {
         if (entry == null) return 0;
         return GetTrackname(entry).GetHashCode();
      }

      private static string GetTrackname(MediaEntry a)
      {
         if (a == null)
            return string.Empty;

         // With no track name the file name is used; if that step throws (for example a null file
         // name makes ToUpper fail), the catch builds the key from artist and title instead.
         try
         {
            return string.IsNullOrEmpty(a.Trackname)
                 ? Path.GetFileName(a.Filename).ToUpper()
                 : a.Trackname.ToUpper();
         }
         catch
         {
            return $"{a.Artist} - {a.Title}".ToUpper();
         }
      }
   }
    /// <summary>
    /// Sort order is fixed per instance by the CompareBy passed in; the parameterless constructor
    /// leaves it at Random, the enum's default value.
    /// </summary>
    public class MediaEntryComparer : IComparer<MediaEntry>
   {
      public enum CompareBy
      {
         Random,
         LeastTimesPlayed,
         LeastRecentlyPlayed,
         Title,
         Artist,
         Album,
         Genre,
         Year,
         Rating,
         Duration,
         Playtime
      }

      private CompareBy mCompareBy;

      public MediaEntryComparer()
      {
      }

      public MediaEntryComparer(CompareBy compareBy)
      {
         mCompareBy = compareBy;
      }

      public int Compare(MediaEntry x, MediaEntry y)
      {
         // Reference-equal entries short-circuit to 0, which also skips the statistics lookups
         // below.
         if (x == y)
            return 0;

         int result = 0;
         switch (mCompareBy)
         {
            // Every enum member has its own case, so the default branch runs only for a CompareBy
            // value cast from an out-of-range integer.
            case CompareBy.Random:
               result = CompareLeastRecentlyPlayed(x, y, false);
               break;
            case CompareBy.LeastTimesPlayed: // (minimum counter)
               result = CompareLeastTimesPlayed(x, y);
               break;
            case CompareBy.LeastRecentlyPlayed: // (minimum time)
               result = CompareLeastRecentlyPlayed(x, y);
               break;
            case CompareBy.Year:
               // Arguments are swapped (y before x), so newer years sort first; equal years fall
               // through to the tie-break chain.
               result = new CaseInsensitiveComparer().Compare(y.Year, x.Year);
               if (result == 0)
                  result = CompareLeastRecentlyPlayed(x, y, false);
               break;
            case CompareBy.Duration:
               // Durations are rounded to whole seconds before comparing, so 180.4 s and 179.6 s
               // both become 180 and go to the tie-break instead.
               result = (int)Math.Round(x.EffectiveDuration.TotalSeconds).CompareTo((int)Math.Round(y.EffectiveDuration.TotalSeconds));
               if (result == 0)
                  result = CompareLeastRecentlyPlayed(x, y, false);
               break;
            case CompareBy.Playtime:
               result = (int)Math.Round(x.EffectivePlaytime.TotalSeconds).CompareTo((int)Math.Round(y.EffectivePlaytime.TotalSeconds));
               if (result == 0)
                  result = CompareLeastRecentlyPlayed(x, y, false);
               break;
            case CompareBy.Rating:
               result = CompareByRating(x, y);
               break;
            case CompareBy.Title:
               result = new CaseInsensitiveComparer().Compare(x.Title, y.Title);
               break;
            case CompareBy.Artist:
               result = new CaseInsensitiveComparer().Compare(x.Artist, y.Artist);
               break;
            case CompareBy.Album:
               result = new CaseInsensitiveComparer().Compare(x.Album, y.Album);
               break;
            case CompareBy.Genre:
               result = new CaseInsensitiveComparer().Compare(x.Genre, y.Genre);
               break;
            default:
               result = new CaseInsensitiveComparer().Compare(Path.GetFileNameWithoutExtension(x.Filename), Path.GetFileNameWithoutExtension(y.Filename));
               break;
         }
         return result;
      }

      /// <summary>
      /// A positive value stops comparisons from reading missing audio tags from disk; zero or
      /// below lets them read.
      /// </summary>
      public static int _suppressCompareTAGReading = 0;
      /// <summary>
      /// Modulus for the pseudo-random tie-breaks; changing it reshuffles the order of otherwise
      /// equal entries.
      /// </summary>
      public static int _compareRandomSeed;

      /// <summary>
      /// Fewest plays (PlayAndPlannedCounter) sorts first; ties go to a millisecond-based shuffle
      /// and then to the random chain. Any exception while loading statistics leaves that side's
      /// counter at 0 and its last-played time at MinValue.
      /// </summary>
      private int CompareLeastTimesPlayed(MediaEntry a, MediaEntry b)
      {
         int result = 0;
         long playCnt1 = 0;
         long playCnt2 = 0;
         DateTime lastDateTimePlayed1 = DateTime.MinValue;
         DateTime lastDateTimePlayed2 = DateTime.MinValue;

         try
         {
            // Tags are loaded first, apparently so GetStatistics can find the entry; suppressed
            // while the static counter is positive.
            if (a != null && a.IsAudioFile && a.IsEmptyTAGs && _suppressCompareTAGReading <= 0)
               a.GetTagInfo(true, 0);
            EntryStatistics stat = EntryStatistics.GetStatistics(a, false);
            if (stat != null)
            {
               playCnt1 = stat.PlayAndPlannedCounter;
               lastDateTimePlayed1 = stat.LastPlayed;
            }
            if (b != null && b.IsAudioFile && b.IsEmptyTAGs && _suppressCompareTAGReading <= 0)
               b.GetTagInfo(true, 0);
            EntryStatistics stat2 = EntryStatistics.GetStatistics(b, false);
            if (stat2 != null)
            {
               playCnt2 = stat2.PlayAndPlannedCounter;
               lastDateTimePlayed2 = stat2.LastPlayed;
            }
         }
         catch
         {
         }

         result = playCnt1.CompareTo(playCnt2);
         if (result == 0)
            result = (lastDateTimePlayed2.Millisecond % _compareRandomSeed).CompareTo(lastDateTimePlayed1.Millisecond % _compareRandomSeed);
         if (result == 0)
            result = CompareLeastRecentlyPlayed(a, b, true);

         return result;
      }

      /// <summary>
      /// Oldest last-played time sorts first, on a six-hour grid: 07:00 and 08:30 both round to
      /// 06:00 and tie, while 09:01 rounds to 12:00 and sorts after them.
      /// </summary>
      private int CompareLeastRecentlyPlayed(MediaEntry a, MediaEntry b)
      {
         int result = 0;
         DateTime lastDateTimePlayed1 = DateTime.MinValue;
         DateTime lastDateTimePlayed2 = DateTime.MinValue;

         try
         {
            if (a != null && a.IsAudioFile && a.IsEmptyTAGs && _suppressCompareTAGReading <= 0)
               a.GetTagInfo(true, 0);
            EntryStatistics stat = EntryStatistics.GetStatistics(a, false);
            if (stat != null)
            {
               lastDateTimePlayed1 = stat.LastPlayed;
            }

            if (b != null && b.IsAudioFile && b.IsEmptyTAGs && _suppressCompareTAGReading <= 0)
               b.GetTagInfo(true, 0);
            EntryStatistics stat2 = EntryStatistics.GetStatistics(b, false);
            if (stat2 != null)
            {
               lastDateTimePlayed2 = stat2.LastPlayed;
            }
         }
         catch
         {
         }

         // Never-played entries keep DateTime.MinValue, which rounds to itself and so sorts before
         // every played entry.
         result = RoundToNearest(lastDateTimePlayed1, TimeSpan.FromHours(6)).CompareTo(
            RoundToNearest(lastDateTimePlayed2, TimeSpan.FromHours(6)));
         if (result == 0)
            result = (lastDateTimePlayed1.Millisecond % _compareRandomSeed).CompareTo(lastDateTimePlayed2.Millisecond % _compareRandomSeed);
         if (result == 0)
            result = CompareLeastRecentlyPlayed(a, b, true);

         return result;
      }
      
      private int CompareByRating(MediaEntry a, MediaEntry b)
      {
         int result = 0;
         try
         {
            // b minus a puts higher ratings first, e.g. "****" (80) against "**" (40) gives -40,
            // so the 80 entry comes first.
            result = Convert.ToInt32(GetRatingValue(b.Rating) - GetRatingValue(a.Rating));
            if (result == 0)
               result = CompareLeastRecentlyPlayed(a, b, false);
         }
         catch { }
         return result;
      }

      private int GetRatingValue(string userRating)
      {
         if (string.IsNullOrEmpty(userRating))
            return 0;

         int numericValue = 0;

         try
         {
            // 1. Versuche, den Wert als Zahl zu parsen (RatingNum)
            if (int.TryParse(userRating, out numericValue))
            {
               // Numeric ratings are used as they stand, with no clamping to the 0-100 range used
               // by the text values below.
               return numericValue;
            }

            // 2. Wenn nicht numerisch, prüfe die Sternchen/Textwerte (Rating)
            string normalized = userRating.ToLower();

            // Text is lower-cased, so "Very Good" and "very good" both map to 80; anything unknown
            // counts as 0.
            switch (normalized)
            {
               case "excellent":
               case "*****":
                  numericValue = 100;
                  break;

               case "very good":
               case "****":
                  numericValue = 80;
                  break;

               case "good":
               case "***":
                  numericValue = 60;
                  break;

               case "confirmed":
               case "**":
                  numericValue = 40;
                  break;

               case "player":
               case "*":
                  numericValue = 20;
                  break;

               default:
                  numericValue = 0;
                  break;
            }
         }
         catch { }
         return numericValue;
      }

      /// <summary>
      /// With random false, the time-based comparison runs first; with random true it is skipped,
      /// which is how the two-argument overload calls back here without recursing forever.
      /// </summary>
      private int CompareLeastRecentlyPlayed(MediaEntry a, MediaEntry b, bool random = false)
      {
         int result = 0;
         try
         {
            if (result == 0 && !random)
               result = CompareLeastRecentlyPlayed(a, b);
            // GUID hash codes taken modulo the seed give a stable shuffle for a given seed;
            // negative hashes yield negative remainders, which still compare consistently.
            if (result == 0)
               result = (a.GUID.GetHashCode() % _compareRandomSeed).CompareTo(b.GUID.GetHashCode() % _compareRandomSeed);
            if (result == 0)
               result = Path.GetFileNameWithoutExtension(a.Filename).GetHashCode().CompareTo(Path.GetFileNameWithoutExtension(b.Filename).GetHashCode());
            // Last resort when tags are loaded on both sides; if everything ties or anything
            // throws, the result stays 0.
            if (result == 0 && a.TAGs != null && b.TAGs != null)
               result = a.TAGsLastRead.CompareTo(b.TAGsLastRead);
         }
         catch
         {
         }
         return result;
      }

      /// <summary>
      /// Rounds to the nearest multiple of d, counted from DateTime ticks zero; a remainder of
      /// exactly half rounds down. With d = 6 h, 10:00 has delta 4 h &gt; 3 h and becomes 12:00,
      /// while 09:00 has delta exactly 3 h and becomes 06:00.
      /// </summary>
      public static DateTime RoundToNearest(DateTime dt, TimeSpan d)
      {
         var delta = dt.Ticks % d.Ticks;
         var roundUp = delta > d.Ticks / 2;
         var offset = roundUp ? d.Ticks : 0;

         // The original Kind is carried over so that rounded local and UTC values stay comparable
         // with their sources.
         return new DateTime(dt.Ticks + offset - delta, dt.Kind);
      }
   }
}
