using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// Largest of the three components, e.g. the biggest axis of a lossy scale.
    /// </summary>
    public static float HighestValue(this Vector3 aVector)
    {
        return Mathf.Max(aVector.x, Mathf.Max(aVector.y, aVector.z));
    }
}
