using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts on a fresh engine, a fresh save folder and the game's static state as at
    /// start-up; the game is started as the host starts it.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;

        protected GameTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
            EngineHost.Reset();
            ResetStatics(typeof(DataManager).Assembly);
            ResetStatics(typeof(Program).Assembly);
            Localization.Reset();
        }

        public void Dispose()
        {
            Program.WaitForSaves();
            EngineHost.Reset();
            Directory.Delete(DataPath, true);
        }

        #region Start and input
        /// <summary>
        /// Starts the game as the host does and closes the privacy popup if it shows.
        /// </summary>
        protected void Launch()
        {
            Program.Start();
            EngineHost.Run(0.5f);
            if (Find<UnityEngine.UI.Button>("PrivacyCloseButton") != null)
            {
                Click("PrivacyCloseButton");
            }
            EngineHost.Run(2f);
        }

        protected static string Text(string name)
        {
            return Find<UnityEngine.UI.Text>(name).text;
        }

        protected static bool Shown(string name)
        {
            return Find<Transform>(name) != null;
        }

        protected static void Click(string name)
        {
            Assert.True(Program.Click(name), "could not click " + name);
        }

        protected static void Wait(float seconds)
        {
            EngineHost.Run(seconds);
        }

        protected static T Find<T>(string name = null) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
        }

        /// <summary>
        /// The hit points a Health holds now (the game keeps them to itself).
        /// </summary>
        protected static float Hp(Health health)
        {
            return (float)typeof(Health).GetField("m_Amount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(health);
        }

        protected static void NoErrors()
        {
            Assert.Empty(EngineHost.Errors);
        }
        #endregion

        #region State
        /// <summary>
        /// Ends this session as quitting the game would (pending saves written) and starts a fresh
        /// process on the same save folder; call Launch() (or Program.Start()) for the next launch.
        /// </summary>
        protected static void Restart()
        {
            EngineHost.Quit();
            Program.WaitForSaves();
            EngineHost.Reset();
            ResetStatics(typeof(DataManager).Assembly);
            ResetStatics(typeof(Program).Assembly);
            Localization.Reset();
        }

        /// <summary>
        /// Puts every static field of the assembly back as at start-up: cleared, then each static
        /// constructor run again, DataManager's first (it reads the save folder, others read it).
        /// </summary>
        private static void ResetStatics(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters).OrderBy(t => t != typeof(DataManager)))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
                if (type.TypeInitializer != null)
                {
                    // Reflection does not run a static constructor twice; a call from IL does.
                    DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    ((Action)rerun.CreateDelegate(typeof(Action)))();
                }
            }
        }
        #endregion
    }
}
