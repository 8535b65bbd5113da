// Stand-in for spine-unity's SkeletonAnimator (Spine.Unity): the skeleton instance an Animator drives, built from its SkeletonDataAsset with its initial skin.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimator : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        /// <summary>
        /// Empty or "default" keeps the default skin.
        /// </summary>
        public string initialSkinName;

        private Skeleton m_Skeleton;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        /// <summary>
        /// Built on first use, so a skin name set in Awake is the one it starts with.
        /// </summary>
        public Skeleton skeleton
        {
            get
            {
                if (m_Skeleton == null && skeletonDataAsset != null)
                {
                    m_Skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
                    if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
                        m_Skeleton.SetSkin(initialSkinName);
                }
                return m_Skeleton;
            }
        }
    }
}
