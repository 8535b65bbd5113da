/*
 * On request, returns the assigned Spine skeleton to its setup pose, and does nothing if no
 * animator is assigned.
 */
using Spine.Unity;
using UnityEngine;

public class ResetSkeleton : MonoBehaviour
{
    public SkeletonAnimator skeletonAnimator;

    public void ResetToSetupPose()
    {
        if (skeletonAnimator != null)
        {
            skeletonAnimator.skeleton.SetToSetupPose();
        }
    }
}
