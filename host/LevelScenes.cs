/*
 * Registers one builder per level scene listed in Levels.json, then builds a level when its
 * builder runs. Register sets the physics layer rules and reads each level entry's scene name, id,
 * game mode and three-star time; it picks a plain, trial or bonus layout from the name of the list
 * the entry sits in. Build creates one LevelRig and passes it through the build steps in a fixed
 * order, each step filling fields that later steps read. StartX and EndX size both the progression
 * trigger and the ground. BuildProgression sets Progression, which BuildHud casts for trials.
 * BuildCamera reads rig.Golem, so it runs after Golem.Build.
 */
using System.Collections.Generic;
using System.Text.Json;
using MainMenu;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The level scenes: one per scene the main menu's Level objects name (Levels.json). Each holds
    /// the base every level shares - the progression trigger spanning the course, the golem, the
    /// camera, the touch gestures, the HUD and the ground - laid out for a plain, trial or bonus
    /// level, then the level's own content (LevelContent).
    /// </summary>
    public static class LevelScenes
    {
        #region Register
        /// <summary>
        /// Nothing is built here: each level's scene is only built when the callback handed to
        /// EngineHost.RegisterScene is invoked.
        /// </summary>
        public static void Register()
        {
            // The project's layer collision matrix: the golem's hit box, while a roll makes it
            // invulnerable, touches nothing, and the golem's own attacks never touch it.
            for (int layer = 0; layer < 32; layer++)
            {
                Physics.IgnoreLayerCollision(LevelRig.InvulnerableLayer, layer);
            }
            Physics.IgnoreLayerCollision(LevelRig.PlayerLayer, LevelRig.PlayerHitBoxLayer);
            // Each top-level property of Levels.json is read as a named list of level entries.
            foreach (JsonProperty list in GameData.Json("Levels.json").EnumerateObject())
            {
                // Properties that are not arrays, such as single settings, are skipped without
                // error.
                if (list.Value.ValueKind != JsonValueKind.Array)
                {
                    continue;
                }
                // Only the exact name "trialLevels" gives trials; any name starting with "bonus",
                // such as "bonusLevels", gives bonus levels; every other list gives plain levels.
                LevelRig.Layout kind = list.Name == "trialLevels" ? LevelRig.Layout.Trial
                    : list.Name.StartsWith("bonus") ? LevelRig.Layout.Bonus : LevelRig.Layout.Plain;
                foreach (JsonElement level in list.Value.EnumerateArray())
                {
                    JsonElement value;
                    // Entries that are not objects, or whose sceneName is missing, JSON null or
                    // empty, are skipped. A sceneName holding a number or another non-string would
                    // make GetString throw.
                    if (level.ValueKind != JsonValueKind.Object || !level.TryGetProperty("sceneName", out value) || string.IsNullOrEmpty(value.GetString()))
                    {
                        continue;
                    }
                    string sceneName = value.GetString();
                    // Missing fields fall back to level id 0, GameMode.Normal and a gold time of
                    // 0. A gold time of 0 makes Build use its fixed 200-unit course.
                    int levelId = level.TryGetProperty("levelId", out value) ? value.GetInt32() : 0;
                    GameMode mode = level.TryGetProperty("gameMode", out value) ? (GameMode)GameData.Value(typeof(GameMode), value) : GameMode.Normal;
                    float goldTime = level.TryGetProperty("timeThreeStar", out value) ? value.GetSingle() : 0f;
                    // sceneName, levelId, mode and goldTime are declared inside the loop, and kind
                    // inside the outer loop, so each lambda captures its own entry's values. A
                    // fresh LevelRig is made each time the scene is built.
                    EngineHost.RegisterScene(sceneName, () => Build(new LevelRig { SceneName = sceneName, LevelId = levelId, Kind = kind, Mode = mode }, goldTime));
                }
            }
        }
        #endregion

        #region Build
        /// <summary>
        /// The course is as long as the golem runs, unhindered, in about 80% of the gold time
        /// (it runs at 16 to 19 units a second; a runner 2.5 times as fast). The progression
        /// manager comes first: the themed parts read its theme when they awake.
        /// </summary>
        private static void Build(LevelRig rig, float goldTime)
        {
            // The root comes first because every later object is parented under rig.Root.
            rig.Root = Go(rig.SceneName);
            rig.StartX = 4f;
            // With a gold time of 20 s the finish is at 4 + 15 × 20 = 304. In Runner mode it is at
            // 4 + 300 × 2.5 = 754. With no gold time it is at 4 + 200 = 204.
            rig.EndX = rig.StartX + (goldTime > 0f ? 15f * goldTime : 200f) * (rig.Mode == GameMode.Runner ? 2.5f : 1f);
            // The order matters. BuildHud casts rig.Progression, and BuildCamera and BuildHud read
            // golem-related rig fields, so these steps must follow BuildProgression and
            // Golem.Build.
            BuildProgression(rig);
            Golem.Build(rig);
            BuildCamera(rig);
            BuildInput(rig);
            BuildHud(rig);
            BuildGround(rig);
            LevelContent.Build(rig);
        }

        /// <summary>
        /// One trigger from the start line to the finish: entering it starts the clock, leaving
        /// it far from where it was entered ends the level.
        /// </summary>
        private static void BuildProgression(LevelRig rig)
        {
            GameObject go = Go("LevelProgression", rig.Root);
            BoxCollider course = Add<BoxCollider>(go);
            course.isTrigger = true;
            // For StartX 4 and EndX 304 the trigger is centred at x 154 and is 300 long. It is 8
            // high around y 2, so it spans y −2 to 6, and 100 deep.
            course.center = new Vector3((rig.StartX + rig.EndX) / 2f, 2f, 0f);
            course.size = new Vector3(rig.EndX - rig.StartX, 8f, 100f);
            // The manager subclass follows the layout, and only trials also get a TrialSetup.
            // BuildHud relies on this when it casts Progression to LevelProgressionManagerTrials.
            switch (rig.Kind)
            {
                case LevelRig.Layout.Trial:
                    rig.Progression = Add<LevelProgressionManagerTrials>(go);
                    Add<TrialSetup>(go);
                    break;
                case LevelRig.Layout.Bonus:
                    rig.Progression = Add<LevelProgressionManagerBonus>(go);
                    break;
                default:
                    rig.Progression = Add<LevelProgressionManager>(go);
                    break;
            }
            // Applies to whichever manager subclass was chosen above.
            rig.Progression.popupDelay = 1f;
        }

        private static void BuildCamera(LevelRig rig)
        {
            GameObject go = Go("LevelCamera", rig.Root);
            go.tag = "MainCamera";
            Add<Camera>(go);
            CameraFollow follow = Add<CameraFollow>(go);
            follow.targetTransform = rig.Golem.transform;
            follow.offset = new Vector3(4f, 6f, -15f);
            // The camera starts at the golem's position plus the follow offset, so it does not
            // sweep in from the origin on the first frame.
            go.transform.position = rig.Golem.transform.position + follow.offset;
            ActivationZone zone = Add<ActivationZone>("ActivationZone", go);
            // This local position is the negative of the camera offset. With no rotation or scale
            // on the camera, the zone therefore sits where the golem started.
            zone.transform.localPosition = new Vector3(-4f, -6f, 15f);
            rig.CameraManager = Add<CameraManager>("CameraManager", rig.Root);
            // The camera manager's private fields are filled by name, so the two strings must
            // match its field names.
            Set(rig.CameraManager, "m_CameraFollow", follow);
            Set(rig.CameraManager, "m_ActivationZone", zone);
        }

        /// <summary>
        /// Touches anywhere on the screen: dragging up or down steers, a swipe to the right rolls,
        /// a double tap explodes.
        /// </summary>
        private static void BuildInput(LevelRig rig)
        {
            GameObject go = Go("TouchInput", rig.Root);
            Add<PlayerMovementGesture>(go);
            rig.SwipeGesture = Add<SwipeGesture>(go);
            RollOnSwipe roll = Add<RollOnSwipe>(go);
            Set(roll, "m_SwipeGesture", rig.SwipeGesture);
            // A swipe must move 0.3 inches along x and needs no vertical movement, which is how a
            // rightward swipe is told apart.
            Set(roll, "m_RequiredDeltaInches", new Vector2(0.3f, 0f));
            rig.TapGesture = Add<TapGesture>(go);
            // A touch counts as a tap only if it lasts at most 0.3 s and moves less than 20 (units
            // of the gesture's own measure).
            Set(rig.TapGesture, "m_MaxTapDuration", 0.3f);
            Set(rig.TapGesture, "m_CancelDeltaMagnitude", 20f);
            rig.DoubleTapGesture = Add<DoubleTapGesture>(go);
            // The double-tap gesture is fed by the single tap gesture above, so both must exist
            // before the explosion handler is bound to it.
            Set(rig.DoubleTapGesture, "m_TapGesture", rig.TapGesture);
            Set(Add<ExplosionOnTap>(go), "m_DoubleTapGesture", rig.DoubleTapGesture);
        }

        private static void BuildHud(LevelRig rig)
        {
            GameObject hud = Ui("HUD", rig.Root);
            rig.Hud = Add<Canvas>(hud);

            PlayerRageDisplayer rage = Add<PlayerRageDisplayer>(Ui("RageDisplayer", hud));
            // There are four rage slots. Each slot has a sphere image, an Animator on the sphere
            // and a themed flame image nested inside it.
            rage.rageItems = new PlayerRageDisplayer.RageItem[4];
            for (int i = 0; i < rage.rageItems.Length; i++)
            {
                Image sphere = Img("RageSphere" + (i + 1), rage.gameObject, "rage_sphere");
                Image flame = Img("RageFlame" + (i + 1), sphere.gameObject, "rage_flame");
                Set(Add<ThemedFlameUI>(flame.gameObject), "m_Image", flame);
                rage.rageItems[i] = new PlayerRageDisplayer.RageItem { rageSphere = sphere, animator = Add<Animator>(sphere.gameObject), flame = flame };
            }

            GameObject comboBar = Ui("ComboBar", hud);
            ComboBarDisplayer combo = Add<ComboBarDisplayer>(comboBar);
            Set(combo, "m_ComboBarSlider", Add<Slider>(comboBar));
            Set(combo, "m_ComboBarAnimator", Add<Animator>(comboBar));

            // A filled image lets the reload bar show partial progress through its fill amount.
            Image reloadImage = Img("RollReload", hud, "roll_reload");
            reloadImage.type = Image.Type.Filled;
            RollReloadProgressBar reload = Add<RollReloadProgressBar>(reloadImage.gameObject);
            Set(reload, "m_CharacterUserControl", rig.UserControl);
            Set(reload, "m_ReloadProgressImage", reloadImage);
            Set(reload, "m_CanvasGroup", Add<CanvasGroup>(reloadImage.gameObject));
            Gradient fade = new Gradient();
            // The gradient's alpha runs from 1 at its start to 0.3 at its end. Its colours are
            // left at the Gradient defaults.
            fade.alphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(0.3f, 1f) };
            Set(reload, "m_Gradient", fade);

            GolemConfigSO config = GameData.Asset<GolemConfigSO>("GolemConfig");
            rig.PunchButton = Add<ButtonHandler>(Img("PunchButton", hud, "button_punch").gameObject);
            // The punch and grab buttons take their input names from the golem config's attacks,
            // so a HUD press feeds the input those attacks read.
            rig.PunchButton.Name = config.punchAttack.inputName;
            rig.GrabButton = Add<ButtonHandler>(Img("GrabButton", hud, "button_grab").gameObject);
            rig.GrabButton.Name = config.grabAttack.inputName;
            Image pause = Img("PauseButton", hud, "button_pause");
            rig.PauseButton = pause.gameObject;
            // Without a LevelManager instance the pause image gets no Button component at all, and
            // so does nothing when pressed.
            if (LevelManager.Instance != null)
            {
                Add<Button>(rig.PauseButton).onClick.AddListener(LevelManager.Instance.ShowPausePanel);
            }

            // The filter and all seven masks start inactive. Each mask goes into a field named
            // "m_" + mask + "ReverseMask", for example m_RollReverseMask.
            rig.FilterDisplayer = Add<FilterDisplayer>(Ui("Filter", hud, false));
            foreach (string mask in new[] { "Golem", "Target", "Roll", "Punch", "Grab", "Explo", "Joystick" })
            {
                Set(rig.FilterDisplayer, "m_" + mask + "ReverseMask", Img(mask + "Mask", rig.FilterDisplayer.gameObject, "reverse_mask", false));
            }

            if (rig.Kind == LevelRig.Layout.Trial)
            {
                // This cast holds because BuildProgression added a LevelProgressionManagerTrials
                // for every Trial layout.
                LevelProgressionManagerTrials trials = (LevelProgressionManagerTrials)rig.Progression;
                trials.blackScreenAnimator = Add<Animator>(Img("BlackFade", hud, "black").gameObject);
                trials.blackFadeIn = AnimClip("FadeIn", 0.5f);
                // The black-fade controller holds just the 0.5 s FadeIn clip.
                trials.blackScreenAnimator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { trials.blackFadeIn } };
                GameObject trinketPanel = Ui("TrialTrinketPanel", hud);
                TrialsEquippedTrinketDisplayer trinket = Add<TrialsEquippedTrinketDisplayer>(trinketPanel);
                Set(trinket, "m_TrinketPanel", trinketPanel);
                Set(trinket, "m_TrinketSlot", Img("TrinketSlot", trinketPanel, "trinket_slot"));
                Set(trinket, "m_TrinketIcon", Img("TrinketIcon", trinketPanel, "trinket_none"));
                Set(trinket, "m_Animator", Add<Animator>(trinketPanel));
            }
        }

        /// <summary>
        /// The ground under the whole course and past both ends, and the backdrop of the theme.
        /// </summary>
        private static void BuildGround(LevelRig rig)
        {
            GameObject ground = Go("Ground", rig.Root);
            ground.tag = "Ground";
            ground.layer = LevelRig.GroundLayer;
            BoxCollider box = Add<BoxCollider>(ground);
            // The box is 1 high and centred at y −0.5, so its top is at y 0. Its length adds 120,
            // which reaches 60 past each end: for 4 to 304 it spans x −56 to 364.
            box.center = new Vector3((rig.StartX + rig.EndX) / 2f, -0.5f, 0f);
            box.size = new Vector3(rig.EndX - rig.StartX + 120f, 1f, 100f);

            // The backdrop shows backdrop_normal unless the level theme is Halloween or Christmas,
            // which have their own sprites.
            SpriteRenderer backdrop = Add<SpriteRenderer>("Backdrop", rig.Root);
            ThemedSprite themed = Add<ThemedSprite>(backdrop.gameObject);
            Set(themed, "m_SpriteRenderer", backdrop);
            Set(themed, "m_DefaultSprite", Sprite("backdrop_normal"));
            Set(themed, "m_ThemedSprites", new List<ThemedSprite.ThemedSpriteItem>
            {
                new ThemedSprite.ThemedSpriteItem { LevelTheme = LevelTheme.Halloween, Sprite = Sprite("backdrop_halloween") },
                new ThemedSprite.ThemedSpriteItem { LevelTheme = LevelTheme.Christmas, Sprite = Sprite("backdrop_christmas") }
            });
        }
        #endregion
    }
}
