#region Using Directives

using System;

#endregion

namespace ProppFrexx
{
	#region Class EventEntrySoundbed

	/// <summary>
	/// Describes background music settings for a playing track
	/// </summary>
	[Serializable()]
	public class EventEntrySoundbed
	{
		public float Gain = 1.0F;
		public string Filename = string.Empty;

		#region Constructors / Destructors

		/// <summary>
		/// Constructor
		/// </summary>
		public EventEntrySoundbed(float gain, string filename)
		{
			// The field initializers are always overwritten, since this is the only constructor.
			this.Gain = gain;
			this.Filename = filename;
		}


		#endregion
	}
	#endregion
}
