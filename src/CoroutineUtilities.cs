using System.Collections;
using UnityEngine;

public static class CoroutineUtilities
{
    /// <summary>
    /// Waits in real time, so it ends while game time is stopped.
    /// </summary>
    public static IEnumerator WaitForRealTime(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
    }
}
