/*
 * Extension methods that turn a Unity Sprite into a Spine RegionAttachment and either set it on a
 * live skeleton slot or register it in a skin of the skeleton data. The overloads taking a shader
 * name resolve it with Shader.Find and pass the result to the overloads taking a Shader, which do
 * the conversion.
 */
using Spine.Unity.Modules.AttachmentTools;
using System;
using UnityEngine;

namespace Spine.Unity.Modules {
	public static class SpriteAttachmentExtensions {
		[Obsolete]
		public static RegionAttachment AttachUnitySprite (this Skeleton skeleton, string slotName, Sprite sprite, string shaderName = "Spine/Skeleton", bool applyPMA = true, float rotation = 0) {
			return skeleton.AttachUnitySprite(slotName, sprite, Shader.Find(shaderName), applyPMA, rotation);
		}

		[Obsolete]
		public static RegionAttachment AddUnitySprite (this SkeletonData skeletonData, string slotName, Sprite sprite, string skinName = "", string shaderName = "Spine/Skeleton", bool applyPMA = true, float rotation = 0) {
			return skeletonData.AddUnitySprite(slotName, sprite, skinName, Shader.Find(shaderName), applyPMA, rotation);
		}

		[Obsolete]
		public static RegionAttachment AttachUnitySprite (this Skeleton skeleton, string slotName, Sprite sprite, Shader shader, bool applyPMA, float rotation = 0) {
			// With applyPMA the shader goes to the PMA-clone conversion; otherwise a new Material
			// is built around it.
			RegionAttachment attachment = applyPMA
				? sprite.ToRegionAttachmentPMAClone(shader, rotation: rotation)
				: sprite.ToRegionAttachment(new Material(shader), rotation: rotation);

			skeleton.FindSlot(slotName).Attachment = attachment;
			return attachment;
		}

		[Obsolete]
		public static RegionAttachment AddUnitySprite (this SkeletonData skeletonData, string slotName, Sprite sprite, string skinName, Shader shader, bool applyPMA, float rotation = 0) {
			RegionAttachment attachment = applyPMA
				? sprite.ToRegionAttachmentPMAClone(shader, rotation: rotation)
				: sprite.ToRegionAttachment(new Material(shader), rotation: rotation);

			int slotIndex = skeletonData.FindSlotIndex(slotName);
			Skin skin = skeletonData.DefaultSkin;
			// An empty skinName keeps the data's default skin; any other name is looked up.
			if (skinName != string.Empty)
				skin = skeletonData.FindSkin(skinName);

			skin.AddAttachment(slotIndex, attachment.Name, attachment);
			return attachment;
		}
	}
}
