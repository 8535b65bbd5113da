using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>
    /// The start: does Unity's part for the game's scripts. Registers the scenes they load by name,
    /// loads "Loader", runs the loop at 60 frames a second and reads commands from standard input,
    /// one a line (see README). End of input quits.
    /// </summary>
    public static class Program
    {
        #region Start
        public static void Main(string[] args)
        {
            Start();
            Console.WriteLine("Started. Commands: wait S, click NAME, touch X Y, move X Y, up, press NAME, release NAME, key NAME, slide NAME VALUE, screen, quit");
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    break;
                }
            }
            EngineHost.Quit();
            WaitForSaves();
        }

        /// <summary>
        /// Registers every scene and loads the first one, as the player does when the game starts.
        /// </summary>
        public static void Start()
        {
            RegisterScenes();
            EngineHost.LoadScene("Loader");
        }

        public static void RegisterScenes()
        {
            MenuScenes.Register();
            LevelScenes.Register();
        }

        /// <summary>
        /// Lets the game's background saves finish writing, as the player does before it exits.
        /// </summary>
        public static void WaitForSaves()
        {
            object saveLock = typeof(DataManager).GetField("_saveLock", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            while (ThreadPool.PendingWorkItemCount > 0)
            {
                Thread.Sleep(1);
            }
            Thread.Sleep(10);
            lock (saveLock)
            {
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Runs one command line; returns false for quit.
        /// </summary>
        public static bool Execute(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string argument = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait":
                    EngineHost.Run(Number(words[1]));
                    break;
                case "click":
                    Click(argument);
                    break;
                case "touch":
                    EngineHost.TouchBegin(new Vector2(Number(words[1]), Number(words[2])));
                    EngineHost.Frame();
                    break;
                case "move":
                    EngineHost.TouchMove(new Vector2(Number(words[1]), Number(words[2])));
                    EngineHost.Frame();
                    break;
                case "up":
                    EngineHost.TouchEnd();
                    EngineHost.Frame();
                    break;
                case "press":
                    CrossPlatformInputManager.SetButtonDown(argument);
                    EngineHost.Frame();
                    break;
                case "release":
                    CrossPlatformInputManager.SetButtonUp(argument);
                    EngineHost.Frame();
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), argument, true);
                    EngineHost.KeyDown(key);
                    EngineHost.Frame();
                    EngineHost.KeyUp(key);
                    EngineHost.Frame();
                    break;
                case "slide":
                    Slide(words[1], Number(words[2]));
                    break;
                case "screen":
                    Console.Write(Describe());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return true;
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Clicks the active Button on the object of that name, as a tap on it would.
        /// </summary>
        public static bool Click(string name)
        {
            Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.isActiveAndEnabled);
            bool clicked = button != null && button.Press();
            if (!clicked)
            {
                Console.WriteLine("nothing to click: " + name);
            }
            EngineHost.Frame();
            return clicked;
        }

        /// <summary>
        /// Drags the Slider on the object of that name to the value, as a finger on it would.
        /// </summary>
        public static bool Slide(string name, float value)
        {
            Slider slider = UnityEngine.Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == name && s.isActiveAndEnabled && s.interactable);
            if (slider == null)
            {
                Console.WriteLine("nothing to slide: " + name);
                return false;
            }
            slider.value = value;
            EngineHost.Frame();
            return true;
        }

        /// <summary>
        /// What the player sees: the loaded scenes, the active panels, the buttons, the visible
        /// texts, images (sprite, and fill when filled) and sliders.
        /// </summary>
        public static string Describe()
        {
            List<string> lines = new List<string>();
            lines.Add("scene: " + SceneManager.GetActiveScene().name);
            IEnumerable<GameObject> objects = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);
            lines.Add("panels: " + string.Join(", ", objects.Where(IsPanel).Select(o => o.name).Distinct()));
            lines.Add("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.isActiveAndEnabled && b.interactable).Select(b => b.name).Distinct()));
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
                {
                    lines.Add("  " + text.name + ": " + text.text.Replace("\n", " "));
                }
            }
            foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
            {
                bool filled = image.type == Image.Type.Filled;
                if (image.isActiveAndEnabled && image.color.a > 0f && (image.sprite != null || filled))
                {
                    lines.Add("  " + image.name + ": image " + (image.sprite != null ? image.sprite.name : "none")
                        + (filled ? ", fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
                }
            }
            foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
            {
                if (slider.isActiveAndEnabled)
                {
                    lines.Add("  " + slider.name + ": slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                }
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        private static bool IsPanel(GameObject go)
        {
            return go.name.EndsWith("Panel") || go.name.EndsWith("Popup") || go.name.EndsWith("Screen");
        }
        #endregion
    }
}
