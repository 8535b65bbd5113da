/*
 * Builds the Loader and MainMenu scenes in code: Register hands EngineHost one builder per scene
 * name, and each builder creates GameObjects and fills in the fields of the game's components.
 * BuildMainMenu parses Levels.json once and passes that same JsonElement to the level, camera and
 * panel builders. It adds the managers first, then the Menu hierarchy and a separate overlay
 * canvas, then the levels, the map camera, the panels and the overlay. The static fields are set
 * before BuildMapPanels and BuildOverlay run: the skeleton and analytics here, and the camera
 * inside BuildMapCamera.
 */
using System.Collections.Generic;
using System.Text.Json;
using MainMenu;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The "Loader" and "MainMenu" scenes: the loading screen with its privacy popup, and the world
    /// map with its levels, zones, panels and managers. The levels and zones come from
    /// Data/Levels.json, the shop from Data/Shop.json, themes from Data/Themes.json.
    /// </summary>
    public static partial class MenuScenes
    {
        #region Vars
        /// <summary>
        /// Each build of MainMenu overwrites these with the new scene's objects.
        /// </summary>
        private static UIAnalytics s_Analytics;
        private static SkeletonDataAsset s_GolemSkeleton;
        private static MainMenuCamera s_MapCamera;
        #endregion

        public static void Register()
        {
            // Only delegates are stored here, so no scene object is created until a builder is
            // invoked.
            EngineHost.RegisterScene("Loader", BuildLoader);
            EngineHost.RegisterScene("MainMenu", BuildMainMenu);
        }

        #region Loader
        private static void BuildLoader()
        {
            Add<EventSystem>("EventSystem", null);
            Add<StartupLanguage>("StartupLanguage", null);
            Camera camera = Add<Camera>("LoaderCamera", null);
            // Unity's Camera.main returns the enabled camera tagged MainCamera, so this tag makes
            // the loader camera the one it finds.
            camera.tag = "MainCamera";

            GameObject canvas = Ui("LoaderCanvas", null);
            canvas.AddComponent<Canvas>();
            MainMenuLoader loader = canvas.AddComponent<MainMenuLoader>();
            loader.loadingBar = Img("LoadingBar", canvas);
            // A Filled image draws only the fillAmount fraction of itself, so with 0 the bar
            // starts empty.
            loader.loadingBar.type = Image.Type.Filled;
            loader.loadingBar.fillAmount = 0f;
            Label("LoadingText", canvas, "loader_loading");

            // The prefab the loader instantiates; its close button is bound to PrivacyPopup.Close.
            GameObject prefab = EngineHost.CreatePrefab("PrivacyPopup");
            prefab.AddComponent<RectTransform>();
            Label("PrivacyText", prefab, "privacy_text");
            PrivacyPopup popup = prefab.AddComponent<PrivacyPopup>();
            Btn("PrivacyCloseButton", prefab, popup.Close);
            // The loader keeps the PrivacyPopup component of the prefab, not just its GameObject.
            loader.m_PrivacyPopupPrefab = popup;
        }
        #endregion

        #region MainMenu
        private static void BuildMainMenu()
        {
            // Parsed once; the same element and its "map" section feed every builder below.
            JsonElement data = GameData.Json("Levels.json");
            s_GolemSkeleton = GameData.Asset<SkeletonDataAsset>("MenuGolemSkeleton");

            // Managers, in the order their Awake needs each other.
            Add<EventSystem>("EventSystem", null);
            Add<TimeManager>("TimeManager", null);
            Add<EventManager>("EventManager", null);
            Set(Add<ShopManager>("ShopManager", null), "m_ShopConfigSO", GameData.Asset<ShopConfigSO>("ShopConfig"));
            Add<InventoryManager>("InventoryManager", null);
            Set(Add<TemplateManager>("TemplateManager", null), "m_TemplateIndexer", GameData.Asset<TemplateIndexer>("TemplateIndexer"));
            Add<AudioController>("AudioController", null);
            Add<SocialManager>("SocialManager", null);
            s_Analytics = Add<UIAnalytics>("UIAnalytics", null);
            LevelManager lm = Add<LevelManager>("LevelManager", null);

            // What the map shows; hidden while a level plays.
            GameObject menu = Go("Menu", (Transform)null);
            lm.mainMenu = menu;
            GameObject map = Go("Map", menu);
            GameObject canvas = Ui("MenuCanvas", menu);
            canvas.AddComponent<Canvas>();
            // What stays over the levels: transition, victory, game over, pause, fades.
            GameObject overlay = Ui("OverlayCanvas", null);
            // This canvas has no parent, unlike MenuCanvas, so deactivating Menu leaves it active.
            overlay.AddComponent<Canvas>();

            // This has to run before BuildLevels, because the trial and bonus markers copy
            // lm.stelesComplete, which is assigned only here.
            BuildLevelManagerParts(lm, map, overlay);
            BuildLevels(lm, map, data);
            // Sets s_MapCamera, so it is already filled in when the panels and overlay are built.
            BuildMapCamera(lm, menu, map, canvas, data);
            BuildMapPanels(lm, canvas, data.GetProperty("map"));
            BuildOverlay(lm, overlay);

            AudioSource music = Audio(Go("MenuMusic", menu));
            MainMenuMusics musics = music.gameObject.AddComponent<MainMenuMusics>();
            musics.audioSource = music;
            // Both clips go into one list on the MenuMusic object's AudioSource, the same source
            // handed to MainMenuMusics.
            musics.audioClips = new List<AudioClip> { Clip("MenuTheme1", 95f), Clip("MenuTheme2", 80f) };
        }

        /// <summary>
        /// The sprites, sounds and effects LevelManager uses for medals and unlocks.
        /// </summary>
        private static void BuildLevelManagerParts(LevelManager lm, GameObject map, GameObject overlay)
        {
            lm.goldMedal = Sprite("MedalGold");
            lm.silverMedal = Sprite("MedalSilver");
            lm.bronzeMedal = Sprite("MedalBronze");
            lm.stelesComplete = Sprite("StelesComplete");
            lm.stelesEmpty = Sprite("StelesEmpty");
            lm.levelWinParticleSystem = Particles("LevelWinParticles", map).gameObject;
            // The sound objects are children of LevelManager's own object, each with the clip
            // attached by Audio.
            lm.niveauValideAudio = Audio(Go("LevelValidatedSound", lm.gameObject), Clip("LevelValidated", 1.2f));
            lm.niveauValideDelay = 0.2f;
            lm.nouveauNiveauAudio = Audio(Go("NewLevelSound", lm.gameObject), Clip("NewLevel", 1f));
            lm.nouveauNiveauDelay = 0.1f;

            Image black = Img("BlackScreen", overlay, null, false);
            black.color = new Color(0f, 0f, 0f);
            // The black screen gets its own animator; the fade clips are half a second each.
            lm.blackScreenAnimator = Anim(black.gameObject);
            lm.blackScreenFadeIn = AnimClip("FadeIn", 0.5f);
            lm.blackScreenFadeOut = AnimClip("FadeOut", 0.5f);

            TrialLevelWinEffects trialWin = Go("TrialWinEffects", map).AddComponent<TrialLevelWinEffects>();
            trialWin.steles_complete = lm.stelesComplete;
            trialWin.animator = Anim(trialWin.gameObject);
            // The clip's events fire at 0.5 s, 1 s and its end at 2 s, in that order. Unity sends
            // animation events to components on the animator's GameObject, and that is where
            // TrialLevelWinEffects sits.
            trialWin.animator.runtimeAnimatorController = Controller("TrialWinEffects", AnimClip("start", 2f).Event(0.5f, "ShakeCamera").Event(1f, "SwitchStele").Event(2f, "Stop"));
            trialWin.effects = Go("TrialWinFX", trialWin.gameObject, false);
            trialWin.effects.AddComponent<ParticleSystem>();
            lm.trialLevelWinEffects = trialWin;
        }
        #endregion

        #region Levels
        /// <summary>
        /// One Level object per entry of Levels.json: main levels (slot 0 stays empty), trials shown
        /// once their unlock level is reached, and the seasonal bonus levels behind their markers.
        /// </summary>
        private static void BuildLevels(LevelManager lm, GameObject map, JsonElement data)
        {
            JsonElement mapData = data.GetProperty("map");
            lm.levels = new List<Level>();
            // A null entry adds a null slot, so every Level stays at its array index and slot 0
            // stays empty.
            foreach (JsonElement entry in data.GetProperty("levels").EnumerateArray())
            {
                if (entry.ValueKind == JsonValueKind.Null)
                {
                    lm.levels.Add(null);
                    continue;
                }
                Level level = NewLevel(map, "Level", entry, data);
                // level is declared inside the loop, so each listener captures its own Level
                // rather than the last one.
                level.button.onClick.AddListener(() => lm.ShowLevelPanel(level));
                ShowTextFilter next = level.gameObject.AddComponent<ShowTextFilter>();
                next.LevelId = level.levelId;
                // Each level gets its own "next level" label as a child, and that label is the
                // filter's target.
                next.target = Label(level.name + "Next", level.gameObject, "map_next_level").gameObject;
                lm.levels.Add(level);
            }
            // Each level's path leads the map's walking golem to the next one.
            for (int i = 1; i < lm.levels.Count; i++)
            {
                WalkingGolemPath path = lm.levels[i].gameObject.AddComponent<WalkingGolemPath>();
                path.positions = new List<Vector3> { lm.levels[i].transform.position };
                if (i + 1 < lm.levels.Count)
                {
                    path.positions.Add(lm.levels[i + 1].transform.position);
                }
                // The golem faces the way it ends up going. Example: from x 100 to x -200 gives
                // FacingLeft. With a single position, first and last are equal and the result is
                // FacingRight.
                path.endOrientation = path.positions[path.positions.Count - 1].x < path.positions[0].x ? WalkingGolemPath.Orientation.FacingLeft : WalkingGolemPath.Orientation.FacingRight;
                lm.levels[i].walkingGolemPath = path;
            }

            lm.trialLevels = new List<Level>();
            // trial counts the entries read so far. It picks the matching value of
            // map.trialUnlocks by position and numbers the marker from 1.
            int trial = 0;
            foreach (JsonElement entry in data.GetProperty("trialLevels").EnumerateArray())
            {
                GameObject marker = Go("Trial" + (trial + 1) + "Unlock", map);
                Level level = NewLevel(marker, "Trial", entry, data);
                // Starts inactive, and the marker lists it in itemsToActivate below.
                level.gameObject.SetActive(false);
                level.button.onClick.AddListener(() => lm.OnStartSpecial(level));
                LevelTrialUnlock steles = level.gameObject.AddComponent<LevelTrialUnlock>();
                steles.steles = level.button.image;
                steles.stelesComplete = lm.stelesComplete;
                WorldMapCinematics unlock = marker.AddComponent<WorldMapCinematics>();
                unlock.levelManager = lm;
                unlock.levelIdForUnlock = mapData.GetProperty("trialUnlocks")[trial].GetInt32();
                // No cinematic effects, only the activation of the trial.
                unlock.effects = new List<WorldMapCinematics._Internal>();
                unlock.itemsToActivate = new List<GameObject> { level.gameObject };
                lm.trialLevels.Add(level);
                trial++;
            }

            // Each bonus zone is read from its own key, with the names exactly as they appear in
            // Levels.json.
            lm.bonusLevelsSummer = BonusLevels(lm, map, data, "bonusLevelsSummer", "BonusSummer");
            lm.bonusLevelsHalloween = BonusLevels(lm, map, data, "bonusLevelsHalloween", "BonusHalloween");
            lm.bonusLevelChristmas = BonusLevels(lm, map, data, "bonusLevelChristmas", "BonusChristmas");
        }

        /// <summary>
        /// A bonus zone's levels, each behind a marker that shows it once the previous one is done
        /// (the first once its main level is reached).
        /// </summary>
        private static List<Level> BonusLevels(LevelManager lm, GameObject map, JsonElement data, string list, string prefix)
        {
            List<Level> levels = new List<Level>();
            // Read from map.bonusUnlocks under the same key as the zone's level list.
            int unlockLevel = data.GetProperty("map").GetProperty("bonusUnlocks").GetProperty(list).GetInt32();
            foreach (JsonElement entry in data.GetProperty(list).EnumerateArray())
            {
                GameObject marker = Go(prefix + (levels.Count + 1) + "Marker", map);
                Level level = NewLevel(marker, prefix, entry, data);
                level.button.onClick.AddListener(() => lm.ShowBonusLevelPanel(level));
                BonusLevelUnlock unlock = marker.AddComponent<BonusLevelUnlock>();
                unlock.levelManager = lm;
                unlock.level = level;
                // levels.Count is the current entry's index, because the Add comes last. Example:
                // with an unlock level of 12, the first entry unlocks at 12 and the second at the
                // first entry's levelId.
                unlock.zoneFirstLevel = levels.Count == 0;
                unlock.levelIdForUnlock = levels.Count == 0 ? unlockLevel : levels[levels.Count - 1].levelId;
                unlock.animator = Anim(marker);
                unlock.container = level.gameObject;
                unlock.stelesComplete = lm.stelesComplete;
                levels.Add(level);
            }
            return levels;
        }

        /// <summary>
        /// A level button on the map: the Level (fields from its entry), its stele button, medal and
        /// unlock diamond, placed around its zone's point.
        /// </summary>
        private static Level NewLevel(GameObject parent, string prefix, JsonElement entry, JsonElement data)
        {
            int id = entry.GetProperty("levelId").GetInt32();
            // Main levels use their full id. The others use the last two digits, so an id of 1203
            // with prefix "Trial" makes "Trial3".
            int number = prefix == "Level" ? id : id % 100;
            GameObject go = Go(prefix + number, parent);
            Level level = go.AddComponent<Level>();
            // Fill has to come before LevelPosition, which reads zoneId and levelId from the Level
            // and not from the entry.
            GameData.Fill(level, entry);
            go.transform.position = LevelPosition(level, data, prefix);
            Anim(go);
            level.button = Btn(prefix + number + "Button", go);
            // Every stele starts with the empty sprite.
            level.button.image.sprite = Sprite("StelesEmpty");
            level.medal = Img(prefix + number + "Medal", go, "MedalBronze", false);
            Anim(level.medal.gameObject);
            level.diamond = Img(prefix + number + "Diamond", go, "Diamond");
            return level;
        }

        /// <summary>
        /// Levels sit in a row across their zone (trials above it), alternating up and down.
        /// </summary>
        private static Vector3 LevelPosition(Level level, JsonElement data, string prefix)
        {
            Vector3 zone = ZonePosition(data, level.zoneId);
            if (prefix == "Trial")
            {
                // Trials sit 400 units above the zone point: odd ids 300 to the left, even ids 300
                // to the right.
                return zone + new Vector3(level.levelId % 2 == 1 ? -300f : 300f, 400f, 0f);
            }
            int first = level.levelId;
            int count = 0;
            // Any prefix other than the three named ones reads the Christmas list. Trials return
            // before this point.
            string list = prefix == "Level" ? "levels" : prefix == "BonusSummer" ? "bonusLevelsSummer" : prefix == "BonusHalloween" ? "bonusLevelsHalloween" : "bonusLevelChristmas";
            foreach (JsonElement other in data.GetProperty(list).EnumerateArray())
            {
                // Null slots are skipped, and only levels of the same zone in the same list are
                // counted.
                if (other.ValueKind != JsonValueKind.Null && other.GetProperty("zoneId").GetInt32() == level.zoneId)
                {
                    first = Mathf.Min(first, other.GetProperty("levelId").GetInt32());
                    count++;
                }
            }
            // The index assumes a zone's ids are consecutive. Example: ids 5 to 8 give count 4,
            // and level 7 gets index 2, so x = -700 + 1400 × 2 / 3 ≈ 233 and y is -150 because the
            // index is even.
            int index = level.levelId - first;
            // A zone with only one level puts it at the zone's x.
            float x = count > 1 ? -700f + 1400f * index / (count - 1) : 0f;
            return zone + new Vector3(x, index % 2 == 0 ? -150f : 150f, 0f);
        }

        private static Vector3 ZonePosition(JsonElement data, int zoneId)
        {
            foreach (JsonElement zone in data.GetProperty("zones").EnumerateArray())
            {
                if (zone.GetProperty("zoneId").GetInt32() == zoneId)
                {
                    return (Vector3)GameData.Value(typeof(Vector3), zone.GetProperty("position"));
                }
            }
            // A zone id missing from "zones" places the level around the origin.
            return Vector3.zero;
        }
        #endregion

        #region Map camera and zones
        /// <summary>
        /// The map camera with its zones (zonesPoints indexed by zone id; slot 0 is zone 1, the
        /// start), its shake, ambient sound and teleport fade, and the Christmas teleporter.
        /// </summary>
        private static void BuildMapCamera(LevelManager lm, GameObject menu, GameObject map, GameObject canvas, JsonElement data)
        {
            // The zones are built in two passes: all Zone objects first, then the links. This lets
            // a zone connect to one listed later. An unknown id in connectedZones throws
            // KeyNotFoundException.
            Dictionary<int, Zone> zones = new Dictionary<int, Zone>();
            foreach (JsonElement entry in data.GetProperty("zones").EnumerateArray())
            {
                Zone zone = Add<Zone>("Zone" + entry.GetProperty("zoneId").GetInt32(), map);
                zone.zoneId = entry.GetProperty("zoneId").GetInt32();
                zone.levelRequired = entry.GetProperty("levelRequired").GetInt32();
                zone.sixteenNine = (Vector3)GameData.Value(typeof(Vector3), entry.GetProperty("position"));
                // The 4:3 point is the 16:9 point moved 5 units back along z.
                zone.fourThree = zone.sixteenNine + new Vector3(0f, 0f, -5f);
                zone.ambientSound = Clip(entry.GetProperty("ambientSound").GetString(), 30f);
                zone.connectedZones = new List<Zone>();
                zones[zone.zoneId] = zone;
            }
            foreach (JsonElement entry in data.GetProperty("zones").EnumerateArray())
            {
                foreach (JsonElement other in entry.GetProperty("connectedZones").EnumerateArray())
                {
                    zones[entry.GetProperty("zoneId").GetInt32()].connectedZones.Add(zones[other.GetInt32()]);
                }
            }

            GameObject cameraObject = Go("MapCamera", menu);
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            MainMenuCamera mapCamera = cameraObject.AddComponent<MainMenuCamera>();
            // Zone 1 fills slot 0, and then ids 1, 2, ... are added until the first missing id, so
            // each index equals its zone id. Example: zones 1, 2, 3 and 5 give [1, 1, 2, 3], and
            // zone 5 is left out.
            mapCamera.zonesPoints = new List<Zone> { zones[1] };
            for (int id = 1; zones.ContainsKey(id); id++)
            {
                mapCamera.zonesPoints.Add(zones[id]);
            }
            mapCamera.offset = new Vector3(0f, 0f, -10f);
            mapCamera.maxAngle = 45f;
            mapCamera.transitionSpeed = 20f;
            mapCamera.requiredDeltaDistance = 100f;
            mapCamera.levelManager = lm;
            mapCamera.ambientSoundPlayer = Audio(cameraObject);
            // The ambient AudioSource sits on the camera object and loops the clip of the current
            // zone.
            mapCamera.ambientSoundPlayer.loop = true;
            mapCamera.fadeInOut = Img("TeleportFade", canvas, null, false);
            mapCamera.fadeDuration = 0.5f;

            GameObject shakeObject = Go("CameraShake", cameraObject);
            Animation shake = shakeObject.AddComponent<Animation>();
            shake.clip = AnimClip("Shake", 0.4f);
            shake.playAutomatically = false;
            mapCamera.shake = shakeObject.AddComponent<MainMenuCameraShake>();

            GameObject teleporterObject = Go("ChristmasTeleporter", map);
            // Zone 6 must exist, or the dictionary lookup throws. The teleporter sits 400 units
            // above that zone's 16:9 point.
            teleporterObject.transform.position = zones[6].sixteenNine + new Vector3(0f, 400f, 0f);
            ChristmasTeleporter teleporter = teleporterObject.AddComponent<ChristmasTeleporter>();
            teleporter.levelManager = lm;
            teleporter.levelIdForUnlock = data.GetProperty("map").GetProperty("christmasTeleporterUnlock").GetInt32();
            teleporter.animator = Anim(teleporterObject);
            // The Teleport event fires at the clip's end, after one second.
            teleporter.animator.runtimeAnimatorController = Controller("ChristmasTeleporter", AnimClip("tp", 1f).Event(1f, "Teleport"));
            teleporter.button = Btn("ChristmasTeleporterButton", teleporterObject);
            teleporter.mainCamera = mapCamera;
            // Stored only after all of the camera's fields are set.
            s_MapCamera = mapCamera;
        }
        #endregion
    }
}
