/*
 * Applies TargetFrameRate to Application.targetFrameRate once, in Awake.
 */
using UnityEngine;

public class TargetFrameRateSetter : MonoBehaviour
{
    public int TargetFrameRate = 30;

    void Awake()
    {
        Application.targetFrameRate = TargetFrameRate;
    }
}
