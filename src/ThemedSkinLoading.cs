/*
 * Each time this object is enabled, sets the loading graphic's live skeleton to the skin for the
 * traveler's level theme.
 */
using Spine.Unity;
using UnityEngine;

public class ThemedSkinLoading : MonoBehaviour
{
    [SerializeField]
    private SkeletonGraphic m_SkeletonGraphic;
    
    private void OnEnable()
    {
        // Normal is set explicitly, so a themed skin left over from an earlier enable is replaced;
        // themes not listed keep the current skin.
        switch (LevelProgressionSceneTraveler.LevelTheme)
        {
            case LevelTheme.Halloween:
                m_SkeletonGraphic.Skeleton.SetSkin("halloween");
                break;
            case LevelTheme.Normal:
                m_SkeletonGraphic.Skeleton.SetSkin("normal");
                break;
            case LevelTheme.Christmas:
                m_SkeletonGraphic.Skeleton.SetSkin("noel");
                break;
            default:
                break;
        }
    }
}
