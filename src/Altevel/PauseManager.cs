namespace Altevel
{
	using UnityEngine;

	/// <summary>
	/// Pausing stops game time; resuming starts it again.
	/// </summary>
	public static class PauseManager
	{
		public static bool IsPaused
		{
			get { return Time.timeScale == 0; }
			set { Time.timeScale = value ? 0 : 1; }
		}
	}
}
