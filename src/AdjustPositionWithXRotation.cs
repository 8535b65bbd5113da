/*
 * Each frame, moves this object along its local z to follow the vertical movement of a referenced
 * body, scaled by this object's x tilt and the body's z scale. Start caches the body's base height
 * and two inverse factors. ApplyZOffset recomputes only when the body's world y has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustPositionWithXRotation : MonoBehaviour
{
    [SerializeField]
    private GameObject bodyReference;

    private Transform bodyTransform;
    private Transform cacheTransform;

    private float bodyStartPosY;

    private float m_InverseSinAngleX;
    private float m_InverseLocalScaleZ;

    /// <summary>
    /// Starts at float.MaxValue so the first ApplyZOffset call always writes a position.
    /// </summary>
    private float m_OldPosY = float.MaxValue;

    void Start()
    {
        cacheTransform = transform;
        bodyTransform = bodyReference.transform;

        // The body's world y minus its local y; the body's height above this value drives the z
        // offset.
        bodyStartPosY = bodyTransform.position.y - bodyTransform.localPosition.y;

        float angleX = cacheTransform.eulerAngles.x;
        if (angleX == 0)
        {
            // A zero tilt would give a zero sine and an infinite inverse, so 55 degrees is used
            // instead.
            angleX = 55f;
        }

        m_InverseSinAngleX = 1f / Mathf.Sin(angleX * Mathf.Deg2Rad);

        var localScale = bodyTransform.localScale;
        m_InverseLocalScaleZ = 1f / localScale.z;

        ApplyZOffset();
    }

    void Update()
    {
        ApplyZOffset();
    }

    void ApplyZOffset()
    {
        var posY = bodyTransform.position.y;

        if (posY != m_OldPosY)
        {
            var localPos = cacheTransform.localPosition;
            var diffPosY = posY - bodyStartPosY;
            // Example: body 1 unit above base, tilt 30 degrees (sine 0.5, inverse 2), body z scale
            // 2 (inverse 0.5): z = -(1 * 2) * 0.5 = -1.
            localPos.z = -(diffPosY * m_InverseSinAngleX) * m_InverseLocalScaleZ;
            cacheTransform.localPosition = localPos;
            m_OldPosY = posY;
        }
    }
}
