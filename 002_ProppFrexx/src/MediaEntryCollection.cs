/*
 * Holds a playlist of media entries as a serializable List<MediaEntry>. Its three constructors
 * pass straight to the matching List constructors: empty, with an initial capacity, or filled from
 * an existing sequence.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace ProppFrexx
{
	#region Class MediaEntryCollection

	/// <summary>
	/// Represents the entire playlist
	/// </summary>
	[Serializable()]
	public class MediaEntryCollection : List<MediaEntry>
	{
		#region Constructors / Destructors

		/// <summary>
		/// Constructors
		/// </summary>
		public MediaEntryCollection() : base() { }

		public MediaEntryCollection(int capacity) : base(capacity) { }

		public MediaEntryCollection(IEnumerable<MediaEntry> collection) : base(collection) { }

		#endregion
	}

	#endregion
}
