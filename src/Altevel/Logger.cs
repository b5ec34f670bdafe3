/*
 * Forwards every call, format and arguments unchanged, to UnityEngine.Debug. Log and LogFormat
 * both go to Debug.LogFormat; the other two go to the matching warning and error calls.
 */
namespace Altevel
{
	using UnityEngine;

	/// <summary>
	/// Formats its messages and writes them through UnityEngine.Debug.
	/// </summary>
	public static class Logger
	{
		public static void Log(string format, params object[] args)
		{
			Debug.LogFormat(format, args);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Debug.LogFormat(format, args);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Debug.LogWarningFormat(format, args);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Debug.LogErrorFormat(format, args);
		}
	}
}
