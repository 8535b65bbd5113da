using UnityEngine;

/// <summary>
/// Where and when a bubble shows: above target by offset, after delay seconds.
/// </summary>
public struct BubbleSettings
{
    public Transform target;
    public Vector3 offset;
    public float delay;

    public BubbleSettings(Transform target, Vector3 offset, float delay, BubbleEnemyType enemyType)
    {
        this.target = target;
        this.offset = offset;
        this.delay = delay;
    }
}
