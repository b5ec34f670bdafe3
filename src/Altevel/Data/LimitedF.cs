namespace Altevel.Data
{
	using System;

	/// <summary>
	/// A float kept within Min and Max.
	/// </summary>
	[Serializable]
	public class LimitedF
	{
		public float Min;
		public float Max;

		[UnityEngine.SerializeField]
		private float value;

		public LimitedF(float min, float max, float value)
		{
			this.Min = min;
			this.Max = max;
			this.Value = value;
		}

		/// <summary>
		/// A value set outside the bounds is clamped to the nearer one.
		/// </summary>
		public float Value
		{
			get { return this.value; }
			set { this.value = Math.Max(this.Min, Math.Min(this.Max, value)); }
		}
	}
}
