/*
 * While enabled, plays an occasional random Spine animation on a UI golem and then returns it to a
 * looping run.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

public class StatsPanelUiGolemDisplayer : MonoBehaviour
{
    [SerializeField]
    private SkeletonGraphic m_SkeletonGraphic;

    private void OnEnable()
    {
        // Repeats every 3 seconds, starting 3 seconds after enable. OnDisable cancels it by the
        // same method name.
        InvokeRepeating("DoRandomAnim", 3.0f, 3.0f);
    }

    private void OnDisable()
    {
        CancelInvoke("DoRandomAnim");
    }

    private void DoRandomAnim()
    {
        // The range is 0-99. Below 30 plays roll (30%), 30-39 uppercut (10%) and 40-59 grab (20%).
        // The other 40% leaves the current animation playing.
        var r = Random.Range(0, 100);
        if (r < 30)
        {
            m_SkeletonGraphic.AnimationState.SetAnimation(0, "roll", false);
            StartCoroutine(ResumeRunningDelayed(1.167f));
        }
        else if (r < 40)
        {
            m_SkeletonGraphic.AnimationState.SetAnimation(0, "3rd uppercut", false);
            StartCoroutine(ResumeRunningDelayed(1.167f));
        }
        else if (r < 60)
        {
            m_SkeletonGraphic.AnimationState.SetAnimation(0, "grab", false);
            StartCoroutine(ResumeRunningDelayed(1.333f));
        }
    }

    /// <summary>
    /// After the caller's delay, sets track 0 back to a looping run.
    /// </summary>
    private IEnumerator ResumeRunningDelayed(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);
        m_SkeletonGraphic.AnimationState.SetAnimation(0, "run",true);
    }
}
