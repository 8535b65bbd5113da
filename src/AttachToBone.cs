/*
 * Each frame, offsets this object's local x and y by the x and y of one bone's data in a Spine
 * skeleton, on top of the local position it had at Start.
 */
using Spine.Unity;
using UnityEngine;

public class AttachToBone : MonoBehaviour
{
    public SkeletonAnimator skeletonAnimator;
    public int boneIndex;

    // info
    private Vector3 initialPos;
    private Transform cacheTransform;
    private Spine.BoneData boneData;

    void Start()
    {
        cacheTransform = transform;
        
        initialPos = cacheTransform.localPosition;

        // boneIndex must be a valid index into the skeleton's bone list; Update re-reads this
        // entry every frame.
        boneData = skeletonAnimator.SkeletonDataAsset.GetSkeletonData(true).Bones.Items[boneIndex];
    }

    void Update()
    {
        boneData = skeletonAnimator.SkeletonDataAsset.GetSkeletonData(false).Bones.Items[boneIndex];

        Debug.Log(boneData.rotation);
        Debug.Log(boneData.shearX);
        Debug.Log(boneData.x);

        var pos = cacheTransform.localPosition;
        // The bone values are added to the stored starting position rather than to the current
        // one, so the offset does not build up over frames.
        pos.x = initialPos.x + boneData.x;
        pos.y = initialPos.y + boneData.y;

        cacheTransform.localPosition = pos;

    }
}
