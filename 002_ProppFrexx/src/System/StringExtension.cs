/*
 * Extension helpers: one trims whitespace and zero-width marks from a string, the other rounds a
 * DateTime down to a multiple of a span.
 */
namespace System
{
    public static class StringExtension
    {
        internal static string TrimZeroWidth(this string text)
        {
            // Whitespace is trimmed first, then BOM and zero-width space; whitespace behind those
            // marks stays.
            return text.Trim().Trim(new char[] { '\uFEFF', '\u200B' });
        }
    }

    public static class DateTimeExtension
    {
        public static DateTime Truncate(this DateTime dateTime, TimeSpan timeSpan)
        {
            if (timeSpan == TimeSpan.Zero)
            {
                return dateTime;
            }
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
            {
                return dateTime;
            }
            // With a 15-minute span, 10:37:45 minus its remainder gives 10:30:00.
            return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
        }
    }
}
