#region Using Directives

using System;

#endregion

namespace ProppFrexx
{
	#region Class VolumePoint

	/// <summary>
	/// Represents volume information for one track at certain position
	/// </summary>
	[Serializable()]
	public class VolumePoint : IComparable
	{
		public double Position;
		public float Level = 1.0F;

		#region Constructors / Destructors

		/// <summary>
		/// Constructor and copy constructor
		/// </summary>
		public VolumePoint(double position, float level)
		{
			this.Position = position;
			this.Level = level;
		}

		/// <summary>
		/// Constructor and copy constructor
		/// </summary>
		public VolumePoint(VolumePoint toClone)
		{
			// Copies both values, so the clone is independent. A null toClone throws.
			this.Position = toClone.Position;
			this.Level = toClone.Level;
		}

		/// <summary>
		/// Clone the object, and returning a reference to a cloned object
		/// </summary>
		/// <returns>Cloned object</returns>
		public VolumePoint Clone()
		{
			return new VolumePoint(this);
		}

		#endregion

		/// <summary>
		/// Comparison method, required by ICompareable interface for sorting
		/// </summary>
		public int CompareTo(object obj)
		{
			// Orders by Position only and ignores Level. Points at equal positions compare as 0,
			// and a null or foreign object throws ArgumentException.
			if (obj is VolumePoint)
			{
				VolumePoint bn = (VolumePoint)obj;
				return this.Position.CompareTo(bn.Position);
			}
			throw new ArgumentException("object is not a VolumePoint");
		}

	}
	#endregion
}
