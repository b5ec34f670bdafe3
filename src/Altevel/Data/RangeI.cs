namespace Altevel.Data
{
	using System;

	/// <summary>
	/// A range of ints, Min to Max.
	/// </summary>
	[Serializable]
	public class RangeI
	{
		public int Min;
		public int Max;

		public RangeI(int min, int max)
		{
			this.Min = min;
			this.Max = max;
		}

		/// <summary>
		/// Max - Min: 0..5 gives 5.
		/// </summary>
		public int GetRange()
		{
			return this.Max - this.Min;
		}
	}
}
