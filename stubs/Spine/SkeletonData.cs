// Stand-in for the Spine runtime's skeleton data (Spine): ExposedList, SkeletonData, BoneData, SlotData, Skin, attachments and animations, by name only (the art is a blank placeholder).
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// A growable list whose backing array is exposed as Items (only the first Count are used).
    /// </summary>
    public class ExposedList<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length)
                Array.Resize(ref Items, Count * 2);
            Items[Count++] = item;
        }

        public T Find(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
            {
                if (match(Items[i]))
                    return Items[i];
            }
            return default(T);
        }
    }

    public class SkeletonData
    {
        public ExposedList<BoneData> Bones = new ExposedList<BoneData>();
        public ExposedList<SlotData> Slots = new ExposedList<SlotData>();
        public ExposedList<Skin> Skins = new ExposedList<Skin>();
        public ExposedList<Animation> Animations = new ExposedList<Animation>();
        public Skin DefaultSkin;

        public Skin FindSkin(string skinName)
        {
            return Skins.Find((Skin x) => x.Name == skinName);
        }

        /// <returns>-1 when no slot has that name.</returns>
        public int FindSlotIndex(string slotName)
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                if (Slots.Items[i].Name == slotName)
                    return i;
            }
            return -1;
        }

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find((Animation x) => x.Name == animationName);
        }
    }

    /// <summary>
    /// A bone's setup pose (all zero for the placeholder art).
    /// </summary>
    public class BoneData
    {
        public float x, y, rotation, shearX;
    }

    public class SlotData
    {
        public readonly int Index;
        public readonly string Name;
        /// <summary>
        /// The attachment the slot shows in the setup pose, looked up by name in the skins.
        /// </summary>
        public string AttachmentName;

        public SlotData(int index, string name)
        {
            Index = index;
            Name = name;
        }
    }

    public class Skin
    {
        public readonly string Name;
        private readonly Dictionary<KeyValuePair<int, string>, Attachment> m_Attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

        public Skin(string name)
        {
            Name = name;
        }

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            m_Attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            m_Attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
            return attachment;
        }
    }

    public abstract class Attachment
    {
        public readonly string Name;

        protected Attachment(string name)
        {
            Name = name;
        }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name)
        {
        }
    }

    public class Animation
    {
        public readonly string Name;

        public Animation(string name)
        {
            Name = name;
        }
    }
}
