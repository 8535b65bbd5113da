using UnityEngine;

/// <summary>
/// Added by Pool to each instance it makes, so the instance can return itself.
/// </summary>
public class Pooled : MonoBehaviour
{
    public Pool Pool { get; set; }

    public void SendBackToPool()
    {
        Pool.PutObject(gameObject);
    }
}
