using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Each level scene's own content, laid out along the course after the base (LevelScenes): its
    /// tutorial, intro and outro, its enemies and its hazards. A scene's content is a list of
    /// words, each the name of a piece, spread along the course in that order.
    /// </summary>
    public static class LevelContent
    {
        #region Table
        /// <summary>
        /// The scenes whose content is set by hand: the tutorials sit on the levels where the
        /// golem config unlocks their action (grab 2, explosion 3, hold grab 5, hold punch 10),
        /// level 10 opens with the new attack, level 11 with the tap-to-start overlay.
        /// <code>
        /// scene    tutorial (src/Tutorial)   content
        /// Level1   Level1                    joystick, roll and punch prompts
        /// Level2   Level1Dot5                grab prompt (two zones)
        /// Level3   Level2                    explosion prompt (double tap)
        /// Level4   RollIntoEnemies           roll and punch prompts
        /// Level5   Level5                    hold-grab prompt (15 s timeout)
        /// Level6   TutorialTrigger           timed prompt on the bombers (skip button)
        /// Level10  Level10                   SceneStartLevel10 intro, then hold-punch prompt
        /// </code>
        /// </summary>
        private static readonly Dictionary<string, string> s_Scenes = new Dictionary<string, string>
        {
            { "Level1", "Level1Tutorial Soldiers" },
            { "Level2", "GrabTutorial Archers" },
            { "Level3", "ExplosionTutorial Knight" },
            { "Level4", "RollTutorial Soldiers Bonus" },
            { "Level5", "HoldGrabTutorial Knight Bonus" },
            { "Level6", "TimedTutorial Reinforcements Bonus" },
            { "Level7", "AutoGrab FireRain Scouts Bonus" },
            { "Level10", "Level10Intro HoldPunchTutorial Knight Soldiers" },
            { "Level11", "TapToStart BossProjectiles Formation Bonus" }
        };

        /// <summary>
        /// Other main levels take one hazard and three enemy groups in turn, so each kind shows up
        /// in several levels; trials and bonus levels have their own mix.
        /// </summary>
        private static readonly string[] s_Hazards = { "Reinforcements", "FireRain", "BossProjectiles" };
        private static readonly string[] s_Groups = { "Soldiers", "Knight", "Archers", "Bombers", "Scouts", "Formation", "WaterTank" };
        private const string TrialContent = "Soldiers Archers Bombers Scouts";
        private const string BonusContent = "Soldiers Bombers Bonus Soldiers FireRain Knight Scouts Archers Bombers Soldiers";

        private static readonly Dictionary<string, Func<LevelRig, float, float>> s_Pieces = new Dictionary<string, Func<LevelRig, float, float>>
        {
            { "Level1Tutorial", Tutorials.Level1 },
            { "GrabTutorial", Tutorials.Grab },
            { "ExplosionTutorial", Tutorials.Explosion },
            { "RollTutorial", Tutorials.RollIntoEnemies },
            { "HoldGrabTutorial", Tutorials.HoldGrab },
            { "TimedTutorial", Tutorials.Timed },
            { "HoldPunchTutorial", Tutorials.HoldPunch },
            { "Level10Intro", Tutorials.Level10Intro },
            { "TapToStart", Tutorials.TapToStart },
            { "Comic", Tutorials.Comic },
            { "Soldiers", Enemies.Soldiers },
            { "Knight", Enemies.Knight },
            { "Archers", Enemies.Archers },
            { "Bombers", Enemies.Bombers },
            { "Scouts", Enemies.Scouts },
            { "Formation", Enemies.Formation },
            { "WaterTank", Enemies.WaterTank },
            { "Reinforcements", Hazards.Reinforcements },
            { "FireRain", Hazards.FireRain },
            { "BossProjectiles", Hazards.BossProjectiles },
            { "AutoGrab", Hazards.AutoGrab },
            { "Bonus", Hazards.Bonus }
        };
        #endregion

        #region Build
        public static void Build(LevelRig rig)
        {
            Enemies.Prepare(rig);
            Hazards.Prepare();
            string[] pieces = Content(rig).Split(' ');
            float slot = (rig.EndX - rig.StartX - 20f) / pieces.Length;
            float x = rig.StartX;
            for (int i = 0; i < pieces.Length; i++)
            {
                x = s_Pieces[pieces[i]](rig, Mathf.Max(x, rig.StartX + 10f + i * slot));
            }
            Hazards.BuildPools(rig);
        }

        /// <summary>
        /// The last main level of each zone ends with the comic.
        /// </summary>
        private static string Content(LevelRig rig)
        {
            if (rig.Kind == LevelRig.Layout.Trial)
            {
                return TrialContent;
            }
            if (rig.Kind == LevelRig.Layout.Bonus)
            {
                return BonusContent;
            }
            string content;
            if (!s_Scenes.TryGetValue(rig.SceneName, out content))
            {
                int id = rig.LevelId;
                content = s_Hazards[id % s_Hazards.Length] + " " + s_Groups[id % s_Groups.Length] + " "
                    + s_Groups[(id + 2) % s_Groups.Length] + " " + s_Groups[(id + 4) % s_Groups.Length] + " Bonus";
            }
            return IsZoneEnd(rig.LevelId) ? content + " Comic" : content;
        }

        private static bool IsZoneEnd(int levelId)
        {
            JsonElement levels = GameData.Json("Levels.json").GetProperty("levels");
            int count = levels.GetArrayLength();
            if (levelId <= 0 || levelId >= count)
            {
                return false;
            }
            return levelId == count - 1 || levels[levelId + 1].GetProperty("zoneId").GetInt32() != levels[levelId].GetProperty("zoneId").GetInt32();
        }
        #endregion

        #region Parts
        public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = Add<BoxCollider>(go);
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        public static SphereCollider Sphere(GameObject go, float radius, bool trigger)
        {
            SphereCollider sphere = Add<SphereCollider>(go);
            sphere.center = new Vector3(0f, 1f, 0f);
            sphere.radius = radius;
            sphere.isTrigger = trigger;
            return sphere;
        }

        public static GameObject At(string name, GameObject parent, Vector3 position)
        {
            GameObject go = Go(name, parent);
            go.transform.position = position;
            return go;
        }

        /// <summary>
        /// A trigger across the whole course at x, for the golem to run through.
        /// </summary>
        public static BoxCollider Gate(string name, LevelRig rig, float x)
        {
            return Box(At(name, rig.Root, new Vector3(x, 0f, 0f)), new Vector3(0f, 2f, 0f), new Vector3(1f, 6f, 100f), true);
        }

        /// <summary>
        /// A button showing the string of that key (Localization.tsv).
        /// </summary>
        public static Button Button(string name, GameObject parent, string key, bool active = true)
        {
            Image image = Img(name, parent, "button", active);
            Label(name + "Label", image.gameObject, key);
            return Add<Button>(image.gameObject);
        }
        #endregion
    }
}
