namespace Altevel.Data
{
	using System;

	/// <summary>
	/// A range of floats, Min to Max.
	/// </summary>
	[Serializable]
	public class RangeF
	{
		public float Min;
		public float Max;

		public RangeF(float min, float max)
		{
			this.Min = min;
			this.Max = max;
		}

		/// <summary>
		/// A random value from Min to Max, both included.
		/// </summary>
		public float GetValueInsideRange()
		{
			return UnityEngine.Random.Range(this.Min, this.Max);
		}
	}
}
