/*
 * ResetTransforms sets local position to zero and scale to one, leaving rotation as is. Mul scales
 * every component, so (1,2) times 3 gives (3,6).
 */
using UnityEngine;

public static class UnityExtensions
{
    /// <summary>
    /// Local position zero, scale one.
    /// </summary>
    public static void ResetTransforms(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public static Vector2 Mul(this Vector2 vector, float factor)
    {
        return new Vector2(vector.x * factor, vector.y * factor);
    }

    public static Vector3 Mul(this Vector3 vector, float factor)
    {
        return new Vector3(vector.x * factor, vector.y * factor, vector.z * factor);
    }
}
