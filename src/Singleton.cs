using UnityEngine;

/// <summary>
/// Base of the game's managers: one instance reachable through the static instance. Subclasses
/// set m_Instance in their Awake once they are ready; until then, instance finds the object in
/// the loaded scenes, so a manager asked for before its own Awake is still found.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T m_Instance;

    public static T instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a manager of an unloaded scene is
            // replaced by the one of the scene now loaded.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Nothing to share here: a subclass assigns m_Instance itself once it is ready (ShopManager
    /// only after its items are built), and instance finds the others.
    /// </summary>
    protected virtual void Awake()
    {
    }
}
