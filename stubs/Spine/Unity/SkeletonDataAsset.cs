// Stand-in for spine-unity's SkeletonDataAsset (Spine.Unity): builds the SkeletonData from the bone, slot, skin and animation names a scene gives it (the art is a blank placeholder).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        /// <summary>
        /// What the exported skeleton file would list. The first bone is the root. Every slot shows,
        /// in the setup pose, an attachment named like the slot, which each skin (and the
        /// "default" skin, always present) provides.
        /// </summary>
        public string[] boneNames = new string[0];
        public string[] slotNames = new string[0];
        public string[] skinNames = new string[0];
        public string[] animationNames = new string[0];

        private SkeletonData m_SkeletonData;

        /// <summary>
        /// The data is built once and shared; overrideExisting builds it again from the names.
        /// </summary>
        public SkeletonData GetSkeletonData(bool overrideExisting)
        {
            if (m_SkeletonData == null || overrideExisting)
                m_SkeletonData = BuildSkeletonData();
            return m_SkeletonData;
        }

        private SkeletonData BuildSkeletonData()
        {
            SkeletonData data = new SkeletonData();
            foreach (string boneName in boneNames)
                data.Bones.Add(new BoneData());
            for (int i = 0; i < slotNames.Length; i++)
                data.Slots.Add(new SlotData(i, slotNames[i]) { AttachmentName = slotNames[i] });
            data.DefaultSkin = AddSkin(data, "default");
            foreach (string skinName in skinNames)
            {
                if (skinName != "default")
                    AddSkin(data, skinName);
            }
            foreach (string animationName in animationNames)
                data.Animations.Add(new Animation(animationName));
            return data;
        }

        private Skin AddSkin(SkeletonData data, string skinName)
        {
            Skin skin = new Skin(skinName);
            for (int i = 0; i < data.Slots.Count; i++)
                skin.AddAttachment(i, slotNames[i], new RegionAttachment(skinName + "/" + slotNames[i]));
            data.Skins.Add(skin);
            return skin;
        }
    }
}
