// Stand-in for spine-unity's AttachmentTools (Spine.Unity.Modules.AttachmentTools): a Unity Sprite made into a RegionAttachment.
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentRegionExtensions
    {
        /// <summary>
        /// An attachment named after the sprite (the material and rotation only change how it is drawn).
        /// </summary>
        public static RegionAttachment ToRegionAttachment(this Sprite sprite, Material material, float rotation = 0f)
        {
            return new RegionAttachment(sprite.name);
        }

        /// <summary>
        /// As ToRegionAttachment, on a premultiplied-alpha copy of the sprite's texture drawn with the shader.
        /// </summary>
        public static RegionAttachment ToRegionAttachmentPMAClone(this Sprite sprite, Shader shader, float rotation = 0f)
        {
            return new RegionAttachment(sprite.name);
        }
    }
}
