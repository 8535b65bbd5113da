using System.Collections.Generic;
using BD;
using Tutorial;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.LevelContent;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The tutorials (a prompt on the HUD shown by a gate across the course, with the enemy it
    /// points at), the level intros (new attack, tap to start) and the end-of-level comic.
    /// </summary>
    public static class Tutorials
    {
        #region Tutorials
        /// <summary>
        /// Steer (skip button), roll (swipe), punch (punch button), each at its gate.
        /// </summary>
        public static float Level1(LevelRig rig, float x)
        {
            Level1 tutorial = Tutorial<Level1>(rig);
            tutorial.joytickInstruction = Prompt(rig, "JoystickInstruction", "tuto_joystick");
            Button skip = Button("SkipJoystickButton", tutorial.joytickInstruction, "tuto_skip");
            skip.onClick.AddListener(tutorial.OnSkipJoystickClicked);
            tutorial.joytickLineAfter = Img("JoystickLine", rig.Hud.gameObject, "joystick_line", false).gameObject;
            tutorial.joystickUnderGolem = Add<SpriteRenderer>("JoystickUnderGolem", rig.Golem);
            tutorial.joystickUnderGolem.enabled = false;
            tutorial.colliderMoveInstruction = Trigger(rig, "MoveGate", x);
            tutorial.rollInstruction = Prompt(rig, "RollInstruction", "tuto_roll");
            tutorial.colliderRollInstruction = Trigger(rig, "RollGate", x + 15f);
            tutorial.punchInstruction = Prompt(rig, "PunchInstruction", "tuto_punch");
            tutorial.colliderPunchInstruction = Trigger(rig, "PunchGate", x + 35f);
            tutorial.targetForPunch = Enemies.Soldier(rig, new Vector3(x + 41f, 0f, 0f)).Root.transform;
            return x + 50f;
        }

        /// <summary>
        /// Grab (grab button), from either of two gates.
        /// </summary>
        public static float Grab(LevelRig rig, float x)
        {
            Level1Dot5 tutorial = Tutorial<Level1Dot5>(rig);
            tutorial.grabInstruction = Prompt(rig, "GrabInstruction", "tuto_grab");
            tutorial.colliderGrabInstruction = new List<ColliderTrigger> { Trigger(rig, "GrabGate1", x), Trigger(rig, "GrabGate2", x + 25f) };
            tutorial.targetForGrab = Enemies.Soldier(rig, new Vector3(x + 5f, 0f, 0f)).Root.transform;
            Enemies.Soldier(rig, new Vector3(x + 30f, 0f, 0f));
            return x + 40f;
        }

        /// <summary>
        /// Explosion (double tap), the taps counting even over the prompt.
        /// </summary>
        public static float Explosion(LevelRig rig, float x)
        {
            Tutorial.Level2 tutorial = Tutorial<Tutorial.Level2>(rig);
            tutorial.leftTapGesture = rig.TapGesture;
            tutorial.rightTapGesture = rig.TapGesture;
            tutorial.exploInstruction = Prompt(rig, "ExplosionInstruction", "tuto_explosion");
            tutorial.colliderExploInstruction = Trigger(rig, "ExplosionGate", x);
            Enemies.Soldiers(rig, x - 3f);
            tutorial.targetForExplo = Enemies.Soldier(rig, new Vector3(x + 7f, 0f, 0f)).Root.transform;
            return x + 25f;
        }

        /// <summary>
        /// Roll into an enemy (swipe), then punch one (punch button).
        /// </summary>
        public static float RollIntoEnemies(LevelRig rig, float x)
        {
            RollIntoEnemies tutorial = Tutorial<RollIntoEnemies>(rig);
            tutorial.rollInstruction = Prompt(rig, "RollInstruction", "tuto_roll_enemies");
            tutorial.colliderRollInstruction = Trigger(rig, "RollGate", x);
            tutorial.targetForRoll = Enemies.Soldier(rig, new Vector3(x + 6f, 0f, 0f)).Root.transform;
            tutorial.punchInstruction = Prompt(rig, "PunchInstruction", "tuto_punch");
            tutorial.colliderPunchInstruction = Trigger(rig, "PunchGate", x + 20f);
            tutorial.targetForPunch = Enemies.Soldier(rig, new Vector3(x + 26f, 0f, 0f)).Root.transform;
            return x + 35f;
        }

        /// <summary>
        /// Hold grab (grab button held), or 15 real seconds.
        /// </summary>
        public static float HoldGrab(LevelRig rig, float x)
        {
            Level5 tutorial = Tutorial<Level5>(rig);
            tutorial.holdGrabInstruction = Prompt(rig, "HoldGrabInstruction", "tuto_hold_grab");
            tutorial.colliderHoldGrabInstruction = Trigger(rig, "HoldGrabGate", x);
            tutorial.targetForHoldGrab = Enemies.Soldier(rig, new Vector3(x + 5f, 0f, 0f)).Root.transform;
            Enemies.Soldier(rig, new Vector3(x + 14f, 0f, 0f));
            return x + 25f;
        }

        /// <summary>
        /// Hold punch (punch button held).
        /// </summary>
        public static float HoldPunch(LevelRig rig, float x)
        {
            Level10 tutorial = Tutorial<Level10>(rig);
            tutorial.holdPunchInstruction = Prompt(rig, "HoldPunchInstruction", "tuto_hold_punch");
            tutorial.colliderHoldPunchInstruction = Trigger(rig, "HoldPunchGate", x);
            tutorial.targetForHoldPunch = Enemies.Knight(rig, new Vector3(x + 6f, 0f, 0f)).Root.transform;
            return x + 20f;
        }

        /// <summary>
        /// The timed prompt: masks over the bombers and the roll control, closed by its skip
        /// button or after four real seconds.
        /// </summary>
        public static float Timed(LevelRig rig, float x)
        {
            GameObject go = Ui("TimedTutorial", rig.Hud.gameObject);
            TutorialTrigger tutorial = Add<TutorialTrigger>(go);
            tutorial.tutorialCanvas = Ui("TimedTutorialPrompt", go, false);
            Label("TimedTutorialText", tutorial.tutorialCanvas, "tuto_bombers");
            tutorial.enemyReverseMask = Img("EnemyMask", tutorial.tutorialCanvas, "reverse_mask", false);
            tutorial.buttonReverseMask = Img("ButtonMask", tutorial.tutorialCanvas, "reverse_mask", false);
            tutorial.skipButton = Button("SkipTutorialButton", tutorial.tutorialCanvas, "tuto_skip", false);
            tutorial.colliderTrigger = Trigger(rig, "TimedTutorialGate", x);
            tutorial.controlAnimatorSettings = rig.ControlAnimatorSettings;
            tutorial.filterDisplayer = rig.FilterDisplayer;
            tutorial.golem = rig.Golem.transform;
            tutorial.offset = new Vector3(0f, 1f, 0f);
            tutorial.duration = 4f;
            tutorial.target = Enemies.Bomber(rig, new Vector3(x + 8f, 0f, 0f)).Root.transform;
            return Enemies.Bombers(rig, x + 5f);
        }

        /// <summary>
        /// The tutorial object with what every tutorial points at: the overlay, the golem, its
        /// controls and the punch button.
        /// </summary>
        private static T Tutorial<T>(LevelRig rig) where T : MonoBehaviour
        {
            T tutorial = Add<T>(Go(typeof(T).Name + "Tutorial", rig.Root));
            Wire(tutorial, "filterDisplayer", rig.FilterDisplayer);
            Wire(tutorial, "golemTransform", rig.Golem.transform);
            Wire(tutorial, "punchButton", rig.PunchButton.gameObject);
            Wire(tutorial, "userControl", rig.UserControl);
            Wire(tutorial, "attackUserControl", rig.AttackControl);
            Wire(tutorial, "controlAnimatorSettings", rig.ControlAnimatorSettings);
            return tutorial;
        }

        private static void Wire(object tutorial, string field, object value)
        {
            if (FindField(tutorial.GetType(), field) != null)
            {
                Set(tutorial, field, value);
            }
        }

        private static GameObject Prompt(LevelRig rig, string name, string key)
        {
            GameObject prompt = Ui(name, rig.Hud.gameObject, false);
            Label(name + "Text", prompt, key);
            return prompt;
        }

        private static ColliderTrigger Trigger(LevelRig rig, string name, float x)
        {
            return Add<ColliderTrigger>(Gate(name, rig, x).gameObject);
        }
        #endregion

        #region Intros and outros
        /// <summary>
        /// The new attack shown on the golem with the HUD hidden, then the tap-to-start overlay.
        /// The new attack's clip ends with the event that calls EndAnimationEvent.OnAnimationEnd.
        /// </summary>
        public static float Level10Intro(LevelRig rig, float x)
        {
            SceneStartLevel10 intro = Add<SceneStartLevel10>(Go("LevelIntro", rig.Root));
            intro.newAttack = Go("NewAttack", rig.Root, false);
            Add<SpriteRenderer>(intro.newAttack).sprite = Sprite("new_attack_hold_punch");
            Label("NewAttackText", intro.newAttack, "new_attack_hold_punch");
            Animator animator = Add<Animator>(intro.newAttack);
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            AnimationClip clip = AnimClip("NewAttack", 2.5f).Event(2.5f, "OnAnimationEnd");
            animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "NewAttack", defaultState = clip.name, animationClips = new[] { clip } };
            intro.endAnimationEvent = Add<EndAnimationEvent>(intro.newAttack);
            intro.endAnimationEvent.OnEnd = new UnityEvent();
            intro.a321GO = Go321(rig, false);
            intro.golem = rig.Golem;
            intro.characterControlAnimatorSettings = rig.ControlAnimatorSettings;
            intro.elementsToHide = new List<GameObject> { rig.PunchButton.gameObject, rig.GrabButton.gameObject };
            intro.pauseButton = rig.PauseButton;
            return x;
        }

        public static float TapToStart(LevelRig rig, float x)
        {
            Go321(rig, true);
            return x;
        }

        /// <summary>
        /// Time stands still behind a dark backdrop until the start button is tapped.
        /// </summary>
        private static a321GO Go321(LevelRig rig, bool active)
        {
            Image backdrop = Img("TapToStart", rig.Hud.gameObject, "black", active);
            a321GO overlay = Add<a321GO>(backdrop.gameObject);
            overlay.OnEnd = new UnityEvent();
            overlay.background = backdrop;
            overlay.startButton = Button("TapToStartButton", backdrop.gameObject, "tap_to_start");
            overlay.fadeDuration = 0.5f;
            overlay.characterControlAnimatorSettings = rig.ControlAnimatorSettings;
            overlay.pauseButton = rig.PauseButton;
            overlay.goSound = Golem.Sound("GoSound", backdrop.gameObject, 1f);
            return overlay;
        }

        /// <summary>
        /// The comic after the victory panel: its continue button hides the level and shows the
        /// pages, the next button turns them, the last one goes on to the map.
        /// </summary>
        public static float Comic(LevelRig rig, float x)
        {
            GameObject comic = Ui("ComicScreen", null, false);
            Add<Canvas>(comic);
            Planche planche = Add<Planche>(Ui("Planche", comic));
            planche.pages = new List<GameObject>();
            for (int i = 1; i <= 3; i++)
            {
                Image page = Img("ComicPage" + i, planche.gameObject, "comic_" + rig.LevelId + "_" + i);
                Label("ComicPageText", page.gameObject, "comic_page_" + i);
                planche.pages.Add(page.gameObject);
            }
            planche.nextButton = Button("ComicNextButton", comic, "comic_next");
            BDEndLevel end = Add<BDEndLevel>(Go("ComicEnd", rig.Root));
            end.levelProgressionManager = rig.Progression;
            end.level = rig.Root;
            end.BD = comic;
            end.planche = planche;
            return x;
        }
        #endregion
    }
}
