#region Using Directives

using System;

#endregion

namespace ProppFrexx
{
	#region Class EventEntry

	/// <summary>
	/// Represents one event with its position data for one track
	/// </summary>
	[Serializable()]
	public class EventEntry : IComparable
	{
		public double Position;
		public TrackEventType EventType = TrackEventType.TrackInsert;
		public object Data = string.Empty;

		#region Constructors / Destructors

		/// <summary>
		/// Constructor
		/// </summary>
		public EventEntry(double position, TrackEventType eventType, object data)
		{
			this.Position = position;
			this.EventType = eventType;
			this.Data = data;
		}

		#endregion
		/// <summary>
		/// Comparison method, required by ICompareable interface for sorting
		/// </summary>
		public int CompareTo(object obj)
		{
			// Sorting uses Position only, so entries at the same position compare equal whatever
			// their type or data. A null or foreign object throws ArgumentException.
			if (obj is EventEntry)
			{
				EventEntry bn = (EventEntry)obj;
				return this.Position.CompareTo(bn.Position);
			}
			throw new ArgumentException("object is not an EventEntry");
		}

	}
	#endregion
}
