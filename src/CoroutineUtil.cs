using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    /// <summary>
    /// Waits the given seconds of real time, so it is not stretched by a slowed or paused
    /// timeScale.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float aSeconds)
    {
        yield return new WaitForSecondsRealtime(aSeconds);
    }
}
