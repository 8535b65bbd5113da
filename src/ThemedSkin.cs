/*
 * On Awake, sets the animator's initial skin name from the level theme carried by the scene
 * traveler. Halloween and Christmas get their own skins, and other themes keep the configured
 * skin.
 */
using Spine.Unity;
using UnityEngine;

public class ThemedSkin : MonoBehaviour
{
    [SerializeField]
    private SkeletonAnimator m_SkeletonAnimator;
    
    private void Awake()
    {
        switch (LevelProgressionSceneTraveler.LevelTheme)
        {
            case LevelTheme.Halloween:
                m_SkeletonAnimator.initialSkinName = "halloween";
                break;
            case LevelTheme.Christmas:
                m_SkeletonAnimator.initialSkinName = "noel";
                break;
            default:
                break;
        }
    }
}
