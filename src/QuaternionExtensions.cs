using UnityEngine;

public static class QuaternionExtensions
{
    /// <summary>
    /// Returns direction turned back, when needed, to at most maxAngle degrees from forward,
    /// keeping its length. A direction straight behind forward turns around the rotation's up
    /// axis.
    /// </summary>
    public static Vector3 Clamp(this Quaternion aRotation, Vector3 aDirection, Vector3 aForward, float aMaxAngle)
    {
        if (Vector3.Angle(aForward, aDirection) <= aMaxAngle)
        {
            return aDirection;
        }

        Vector3 axis = Vector3.Cross(aForward, aDirection);
        if (axis.sqrMagnitude < 1e-6f)
        {
            axis = aRotation * Vector3.up;
        }
        return Quaternion.AngleAxis(aMaxAngle, axis) * aForward.normalized * aDirection.magnitude;
    }
}
