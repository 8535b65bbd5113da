// Stand-in for Unity's MonoBehaviour (UnityEngine): scripts whose messages the player loop calls; coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        #region Coroutines
        /// <summary>Runs the routine to its first yield now; fails (logged, null) on an inactive object, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, routine);
            }
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, null);
        }
        #endregion

        #region Invoke
        /// <summary>Calls the named method (any access level) after time seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvoke(this, methodName);
        }
        #endregion
    }
}
