using UnityEngine;

/// <summary>
/// Makes the pools of a level ready before play: each prefab of PoolsObjects gets its pool and
/// one idle instance, so the first use does not have to instantiate. Runs in Start, after every
/// OnEnable (SetSpawnPoolValue may replace the list there).
/// </summary>
public class SpawnPoolObjects : MonoBehaviour
{
    public GameObject[] PoolsObjects;

    private void Start()
    {
        foreach (GameObject poolObject in PoolsObjects)
        {
            Pool pool = Pools.GetPool(poolObject, true);
            pool.PutObject(pool.GetObject());
        }
    }
}
