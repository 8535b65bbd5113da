/*
 * Finds an animation clip by exact name among the animator's runtime controller clips and returns
 * its length in seconds.
 */
using UnityEngine;

public static class AnimatorUtil
{
    public static float GetClipLength(Animator aAnimator, string aClipName)
    {
        var clips = aAnimator.runtimeAnimatorController.animationClips;
        foreach (var clip in clips)
        {
            if (clip.name == aClipName)
                return clip.length;
        }
        // Returns 0 when no clip matches, so a missing clip looks the same as a zero-length one.
        return 0;
    }
}
