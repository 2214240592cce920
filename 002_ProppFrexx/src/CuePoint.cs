/*
 * Holds eight cue positions for one track as doubles. An unset value is marked with -1 for the
 * four lead-in positions (CueIn, FullLevel, Ramp, Ramp2) and with double.MaxValue for the four
 * closing ones (Outro, FadeOut, Next, CueOut). IsEmpty is true only while every field still holds
 * its marker. The Ramp and Ramp2 setters swap values so that, when both are set through them, Ramp
 * is the earlier of the two.
 */
#region Using Directives

using System;

#endregion

namespace ProppFrexx
{
	#region Class CuePoint

	/// <summary>
	/// Represents cue point information for one track
	/// </summary>
	[Serializable()]
	public class CuePoint
	{
		#region Constructors / Destructors

		/// <summary>
		/// Constructor
		/// </summary>
		public CuePoint()
		{
			// These markers match the field initializers, and IsEmpty compares against exactly
			// these values, so any other unset marker would make an untouched point read as
			// non-empty.
			this._cuein = -1;
			this._fulllevel = -1;
			this._ramp = -1;
			this._ramp2 = -1;
			this._outro = double.MaxValue;
			this._fadeout = double.MaxValue;
			this._next = double.MaxValue;
			this._cueout = double.MaxValue;
		}

		/// <summary>
		/// Simple constructor
		/// </summary>
		public CuePoint(double cuein, double fulllevel, double ramp, double ramp2, double outro, double fadeout, double next,
			double cueout)
		{
			this._cuein = -1;
			this._fulllevel = -1;
			this._ramp = -1;
			this._ramp2 = -1;
			this._outro = double.MaxValue;
			this._fadeout = double.MaxValue;
			this._next = double.MaxValue;
			this._cueout = double.MaxValue;


			// Fields are written directly, not through the Ramp and Ramp2 setters, so a Ramp later
			// than Ramp2 is kept as given.
			this._cuein = cuein;
			this._fulllevel = fulllevel;
			this._ramp = ramp;
			this._ramp2 = ramp2;
			this._outro = outro;
			this._fadeout = fadeout;
			this._next = next;
			this._cueout = cueout;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		private CuePoint(CuePoint toClone)
		{
			this._cuein = -1;
			this._fulllevel = -1;
			this._ramp = -1;
			this._ramp2 = -1;
			this._outro = double.MaxValue;
			this._fadeout = double.MaxValue;
			this._next = double.MaxValue;
			this._cueout = double.MaxValue;

			// Values are read through the getters but written straight to the fields, so the copy
			// keeps the source's ramp order without any swapping.
			this._cuein = toClone.CueIn;
			this._fulllevel = toClone.FullLevel;
			this._ramp = toClone.Ramp;
			this._ramp2 = toClone.Ramp2;
			this._outro = toClone.Outro;
			this._fadeout = toClone.FadeOut;
			this._next = toClone.Next;
			this._cueout = toClone.CueOut;
		}

		/// <summary>
		/// Clone the object, and returning a reference to a cloned object
		/// </summary>
		/// <returns>Cloned object</returns>
		public CuePoint Clone()
		{
			return new CuePoint(this);
		}

		#endregion

		#region Serialization

		private double _cuein = -1.0;
		private double _fulllevel = -1.0;
		private double _ramp = -1.0;
		private double _ramp2 = -1.0;
		private double _outro = double.MaxValue;
		private double _fadeout = double.MaxValue;
		private double _next = double.MaxValue;
		private double _cueout = double.MaxValue;

		public double CueIn
		{
			get { return this._cuein; }
			set { this._cuein = value; }
		}

		public double FullLevel
		{
			get { return this._fulllevel; }
			set { this._fulllevel = value; }
		}

		public double Ramp
		{
			get { return this._ramp; }
			set
			{
				// When Ramp2 is set and the new value lies past it, or is -1, the old Ramp2
				// becomes Ramp and the value moves to Ramp2. Example: with Ramp2 at 10, setting
				// Ramp to 12 gives Ramp 10 and Ramp2 12, and setting Ramp to -1 gives Ramp 10 and
				// Ramp2 -1.
				if ((this._ramp2 != -1.0) && (value > this._ramp2 || value == -1.0))
				{
					this._ramp = this._ramp2;
					this._ramp2 = value;
				}
				else
				{
					this._ramp = value;
				}
			}
		}

		public double Ramp2
		{
			get { return this._ramp2; }
			set
			{
				// A set Ramp2 earlier than a set Ramp swaps the two, so Ramp 8 followed by setting
				// Ramp2 to 5 gives Ramp 5 and Ramp2 8. Setting Ramp2 to -1 only clears Ramp2.
				if ((value != -1.0) && (this._ramp != -1.0) && (value < this._ramp))
				{
					this._ramp2 = this._ramp;
					this._ramp = value;
				}
				else
				{
					this._ramp2 = value;
				}
			}
		}

		public double Outro
		{
			get { return this._outro; }
			set { this._outro = value; }
		}

		public double FadeOut
		{
			get { return this._fadeout; }
			set { this._fadeout = value; }
		}

		public double Next
		{
			get { return this._next; }
			set { this._next = value; }
		}

		public double CueOut
		{
			get { return this._cueout; }
			set { this._cueout = value; }
		}

		/// <summary>
		/// Checks if the cue point is empty
		/// </summary>
		/// <returns>Weather the cue point is empty or not</returns>
		public bool IsEmpty
		{
			get
			{
				return this._cuein == -1 && this._fulllevel == -1 && this._ramp == -1 && this._ramp2 == -1 &&
				       this._outro == double.MaxValue && this._fadeout == double.MaxValue && this._next == double.MaxValue &&
				       this._cueout == double.MaxValue;
			}
		}

		#endregion
	}

	#endregion
}
