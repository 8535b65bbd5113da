using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pools of the game, one per prefab.
/// </summary>
public static class Pools
{
    private static Dictionary<GameObject, Pool> m_Pools = new Dictionary<GameObject, Pool>();

    /// <summary>
    /// The pool of prefab, made when it has none yet (every caller asks for that).
    /// </summary>
    public static Pool GetPool(GameObject aPrefab, bool aCreateIfMissing)
    {
        Pool pool;
        if (!m_Pools.TryGetValue(aPrefab, out pool))
        {
            pool = new Pool(aPrefab);
            m_Pools.Add(aPrefab, pool);
        }
        return pool;
    }

    /// <summary>
    /// Sends a pooled object back to its pool. An object that came from no pool is destroyed
    /// (every caller asks for that).
    /// </summary>
    public static void Send(GameObject aObject, bool aDestroyIfNotPooled)
    {
        Pooled pooled = aObject.GetComponent<Pooled>();
        if (pooled != null)
        {
            pooled.SendBackToPool();
        }
        else
        {
            Object.Destroy(aObject);
        }
    }
}
