/*
 * Each time this object is enabled, it replaces the spawn pool's object array with this
 * component's array.
 */
using UnityEngine;

public class SetSpawnPoolValue : MonoBehaviour
{
    public SpawnPoolObjects spawnPool;
    public GameObject[] newValue;

    private void OnEnable()
    {
        spawnPool.PoolsObjects = newValue;
    }
}
