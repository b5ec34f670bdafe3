namespace Altevel.Data
{
	using System;

	/// <summary>
	/// An int kept within Min and Max.
	/// </summary>
	[Serializable]
	public class LimitedI
	{
		public int Min;
		public int Max;

		[UnityEngine.SerializeField]
		private int value;

		public LimitedI(int min, int max, int value)
		{
			this.Min = min;
			this.Max = max;
			this.Value = value;
		}

		/// <summary>
		/// A value set outside the bounds is clamped to the nearer one.
		/// </summary>
		public int Value
		{
			get { return this.value; }
			set { this.value = Math.Max(this.Min, Math.Min(this.Max, value)); }
		}
	}
}
