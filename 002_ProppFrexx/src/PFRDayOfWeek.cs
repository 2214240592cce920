using System;

namespace ProppFrexx
{
	// Bit (1 << DayOfWeek) per day a restriction applies on (PFRestriction.IsValid).
	[Flags]
	public enum PFRDayOfWeek
	{
		/// <summary>
		/// Days 0 (NONE) turns the day test off in Matches; it does not mean "no day".
		/// </summary>
		NONE = 0, Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64
	}

	// Bit (1 << (Month - 1)) per month a restriction applies in.
	[Flags]
	public enum PFRMonthOfYear
	{
		/// <summary>
		/// Months 0 likewise turns the month test off.
		/// </summary>
		NONE = 0, January = 1, February = 2, March = 4, April = 8, May = 16, June = 32, July = 64, August = 128,
		September = 256, October = 512, November = 1024, December = 2048
	}
}
