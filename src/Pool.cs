using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of one prefab kept for reuse: GetObject hands out an idle instance or a new one,
/// PutObject takes it back. Every instance carries a Pooled component pointing here.
/// </summary>
public class Pool
{
    private GameObject m_Prefab;
    private List<GameObject> m_IdleObjects = new List<GameObject>();

    public Pool(GameObject aPrefab)
    {
        m_Prefab = aPrefab;
    }

    /// <summary>
    /// Returns an active instance. Idle instances destroyed with their scene are skipped.
    /// </summary>
    public GameObject GetObject()
    {
        while (m_IdleObjects.Count > 0)
        {
            GameObject idleObject = m_IdleObjects[m_IdleObjects.Count - 1];
            m_IdleObjects.RemoveAt(m_IdleObjects.Count - 1);
            if (idleObject != null)
            {
                idleObject.SetActive(true);
                return idleObject;
            }
        }

        GameObject newObject = Object.Instantiate(m_Prefab);
        newObject.SetActive(true);
        newObject.AddComponent<Pooled>().Pool = this;
        return newObject;
    }

    /// <summary>
    /// Deactivates the object and keeps it for the next GetObject.
    /// </summary>
    public void PutObject(GameObject aObject)
    {
        aObject.SetActive(false);
        m_IdleObjects.Add(aObject);
    }
}
