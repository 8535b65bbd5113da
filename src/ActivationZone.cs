using UnityEngine;

/// <summary>
/// Box around the camera (this object is placed under it) inside which level objects are kept
/// active; CameraActivationZoneHandler switches its object on and off with it.
/// </summary>
public class ActivationZone : MonoBehaviour
{
    public Vector3 size = new Vector3(60, 40, 40);

    public bool IsPositionInZone(Vector3 aPosition)
    {
        return new Bounds(transform.position, size).Contains(aPosition);
    }
}
