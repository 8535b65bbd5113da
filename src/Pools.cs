using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pools of the game, one per prefab.
/// </summary>
public static class Pools
{
    private static Dictionary<GameObject, Pool> m_Pools = new Dictionary<GameObject, Pool>();

    /// <summary>
    /// The pool of prefab; when it has none yet, one is made if createIfMissing, otherwise null
    /// is returned.
    /// </summary>
    public static Pool GetPool(GameObject aPrefab, bool aCreateIfMissing)
    {
        Pool pool;
        if (!m_Pools.TryGetValue(aPrefab, out pool) && aCreateIfMissing)
        {
            pool = new Pool(aPrefab);
            m_Pools.Add(aPrefab, pool);
        }
        return pool;
    }

    /// <summary>
    /// Sends a pooled object back to its pool. An object that came from no pool is destroyed if
    /// destroyIfNotPooled, otherwise only deactivated.
    /// </summary>
    public static void Send(GameObject aObject, bool aDestroyIfNotPooled)
    {
        Pooled pooled = aObject.GetComponent<Pooled>();
        if (pooled != null)
        {
            pooled.SendBackToPool();
        }
        else if (aDestroyIfNotPooled)
        {
            Object.Destroy(aObject);
        }
        else
        {
            aObject.SetActive(false);
        }
    }
}
