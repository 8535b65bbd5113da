// Stand-in for the Spine runtime's Skeleton, Slot and AnimationState (Spine): the skin and attachments a skeleton instance shows, and the animations set on its tracks (checked against the data).
using System;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData m_Data;
        private readonly Slot[] m_Slots;
        private Skin m_Skin;

        public Skeleton(SkeletonData data)
        {
            m_Data = data;
            m_Slots = new Slot[data.Slots.Count];
            for (int i = 0; i < m_Slots.Length; i++)
                m_Slots[i] = new Slot(data.Slots.Items[i]);
            SetToSetupPose();
        }

        /// <summary>
        /// Null until a skin is set: the default skin's attachments are shown.
        /// </summary>
        public Skin Skin
        {
            get { return m_Skin; }
        }

        public Slot FindSlot(string slotName)
        {
            return Array.Find(m_Slots, (Slot x) => x.Data.Name == slotName);
        }

        public void SetSkin(string skinName)
        {
            Skin skin = m_Data.FindSkin(skinName);
            if (skin == null)
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            SetSkin(skin);
        }

        /// <summary>
        /// Each slot with a setup attachment takes the new skin's attachment of that name, if it has one.
        /// </summary>
        public void SetSkin(Skin newSkin)
        {
            if (newSkin != null)
            {
                foreach (Slot slot in m_Slots)
                {
                    string name = slot.Data.AttachmentName;
                    Attachment attachment = name == null ? null : newSkin.GetAttachment(slot.Data.Index, name);
                    if (attachment != null)
                        slot.Attachment = attachment;
                }
            }
            m_Skin = newSkin;
        }

        /// <summary>
        /// Puts every slot back on its setup attachment, from the current skin or else the default skin.
        /// </summary>
        public void SetToSetupPose()
        {
            foreach (Slot slot in m_Slots)
            {
                string name = slot.Data.AttachmentName;
                Attachment attachment = null;
                if (name != null && m_Skin != null)
                    attachment = m_Skin.GetAttachment(slot.Data.Index, name);
                if (name != null && attachment == null && m_Data.DefaultSkin != null)
                    attachment = m_Data.DefaultSkin.GetAttachment(slot.Data.Index, name);
                slot.Attachment = attachment;
            }
        }
    }

    public class Slot
    {
        public readonly SlotData Data;
        public Attachment Attachment;

        public Slot(SlotData data)
        {
            Data = data;
        }
    }

    public class AnimationState
    {
        private readonly SkeletonData m_Data;

        public AnimationState(SkeletonData data)
        {
            m_Data = data;
        }

        /// <summary>
        /// The track's new entry, once the animation is found in the data (nothing is drawn, so no
        /// pose is kept).
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = m_Data.FindAnimation(animationName);
            if (animation == null)
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return new TrackEntry(animation, loop);
        }
    }

    public class TrackEntry
    {
        public readonly Animation Animation;
        public readonly bool Loop;

        public TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }
    }
}
