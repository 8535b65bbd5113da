// Stand-in for spine-unity's SkeletonGraphic (Spine.Unity): a UI skeleton instance and its AnimationState, built from its SkeletonDataAsset.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        private Skeleton m_Skeleton;
        private AnimationState m_AnimationState;

        /// <summary>
        /// Built on first use; null while no SkeletonDataAsset is set.
        /// </summary>
        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return m_Skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize();
                return m_AnimationState;
            }
        }

        private void Initialize()
        {
            if (m_Skeleton != null || skeletonDataAsset == null)
                return;
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            m_Skeleton = new Skeleton(data);
            m_AnimationState = new AnimationState(data);
        }
    }
}
