using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The shapes the menu and level scenes repeat: UI objects, labels, buttons, images, sounds and
    /// clips. Art is a blank placeholder of the given name.
    /// </summary>
    public static class MenuKit
    {
        #region Objects
        /// <summary>
        /// A UI object (with a RectTransform).
        /// </summary>
        public static GameObject Ui(string name, GameObject parent, bool active = true)
        {
            GameObject go = SceneKit.Go(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        /// <summary>
        /// A text; with a key, a LocalizedText shows that key's string in the selected language.
        /// </summary>
        public static Text Label(string name, GameObject parent, string key = null, bool active = true)
        {
            Text text = Ui(name, parent, active).AddComponent<Text>();
            if (key != null)
            {
                SceneKit.Set(text.gameObject.AddComponent<LocalizedText>(), "m_Key", key);
            }
            return text;
        }

        public static Image Img(string name, GameObject parent, string sprite = null, bool active = true)
        {
            Image image = Ui(name, parent, active).AddComponent<Image>();
            image.sprite = Sprite(sprite ?? name);
            return image;
        }

        /// <summary>
        /// A button with its image; onClick is the listener the scene binds (none when null).
        /// </summary>
        public static Button Btn(string name, GameObject parent, UnityAction onClick = null, bool active = true)
        {
            Image image = Img(name, parent, null, active);
            Button button = image.gameObject.AddComponent<Button>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        public static Animator Anim(GameObject go)
        {
            return go.AddComponent<Animator>();
        }
        #endregion

        #region Art and sound
        public static Sprite Sprite(string name)
        {
            return (Sprite)GameData.Art(typeof(Sprite), name);
        }

        public static AudioClip Clip(string name, float length)
        {
            AudioClip clip = (AudioClip)GameData.Art(typeof(AudioClip), name);
            clip.length = length;
            return clip;
        }

        public static AnimationClip AnimClip(string name, float length)
        {
            return new AnimationClip { name = name, length = length };
        }

        /// <summary>
        /// The clip sends that function to the animated object at that time.
        /// </summary>
        public static AnimationClip Event(this AnimationClip clip, float time, string functionName)
        {
            clip.AddEvent(new AnimationEvent { time = time, functionName = functionName });
            return clip;
        }

        /// <summary>
        /// The clip turns a bool field of the component at that path on (or a float field to the
        /// value) from one time to another.
        /// </summary>
        public static AnimationClip Window(this AnimationClip clip, string path, System.Type type, string field, float from, float to, float value = 1f)
        {
            clip.SetCurve(path, type, field, new AnimationCurve(new Keyframe(from - 0.001f, 0f), new Keyframe(from, value), new Keyframe(to, value), new Keyframe(to + 0.001f, 0f)));
            return clip;
        }

        /// <summary>
        /// A controller whose triggers each lead to the state of that name, playing these clips.
        /// </summary>
        public static RuntimeAnimatorController Controller(string name, params AnimationClip[] clips)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = name, animationClips = clips };
            foreach (AnimationClip clip in clips)
            {
                controller.transitions.Add(new RuntimeAnimatorController.TriggerTransition { trigger = clip.name, state = clip.name });
            }
            return controller;
        }

        /// <summary>
        /// A sound source that waits to be played.
        /// </summary>
        public static AudioSource Audio(GameObject go, AudioClip clip = null)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.playOnAwake = false;
            return source;
        }

        /// <summary>
        /// An effect object (inactive) with a particle system.
        /// </summary>
        public static ParticleSystem Particles(string name, GameObject parent)
        {
            return SceneKit.Go(name, parent, false).AddComponent<ParticleSystem>();
        }
        #endregion
    }
}
