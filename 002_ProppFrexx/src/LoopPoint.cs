#region Using Directives

using System;

#endregion

namespace ProppFrexx
{
	#region Class LoopPoint

	/// <summary>
	/// Represents loop information for one track at certain position
	/// </summary>
	[Serializable()]
	public class LoopPoint
	{
		public int LoopType;
		public double LoopStart;
		public double LoopEnd;

		#region Constructors / Destructors

		/// <summary>
		/// Constructors and copy constructors
		/// </summary>
		public LoopPoint()
		{
			// With no arguments the loop type is 1 and both bounds are 0.
			this.LoopType = 1;
		}

		public LoopPoint(int loopType, double loopStart, double loopEnd)
		{
			this.LoopType = 1;
			this.LoopType = loopType;
			this.LoopStart = loopStart;
			this.LoopEnd = loopEnd;
		}

		public LoopPoint(LoopPoint toClone)
		{
			this.LoopType = 1;
			// All fields are value types, so the clone shares no state with toClone. A null
			// toClone throws.
			this.LoopType = toClone.LoopType;
			this.LoopStart = toClone.LoopStart;
			this.LoopEnd = toClone.LoopEnd;
		}

		/// <summary>
		/// Clone the object, and returning a reference to a cloned object
		/// </summary>
		/// <returns>Cloned object</returns>
		public LoopPoint Clone()
		{
			return new LoopPoint(this);
		}

		#endregion
	}
	#endregion
}
