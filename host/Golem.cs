/*
 * Builds the player-controlled golem in code: Build adds the root's components, makes the mirrored
 * body and the hit box, calls BuildAttacks to put each attack volume and aiming part under the
 * body, then wires the components to each other through public fields and Set on private ones, and
 * at the end publishes the golem and its controls on the rig. Controller makes the animator
 * controller whose clips switch an attack's impactTrigger on for a window, reaching each attack by
 * the path Body/name, so the names passed to Hit must match those in Swing. Fx is also used by the
 * water tank in Enemies.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The golem as its prefab holds it: the root (Player first, so it awakes first, then health,
    /// rage, combo, controls, animator, body and sounds), the mirrored body with its Spine skeleton,
    /// its attacks and aiming parts, and the hit box the enemies' attacks hit.
    /// </summary>
    public static class Golem
    {
        #region Build
        public static void Build(LevelRig rig)
        {
            // Loaded by name from GameData; its state and input names feed Controller, Player gets
            // it, and runner mode reads its maximum speed.
            GolemConfigSO config = GameData.Asset<GolemConfigSO>("GolemConfig");
            GameObject golem = Go("Golem", rig.Root);
            golem.tag = "Player";
            // The bomber's fuse reacts to this layer, and grabbed enemies switch to it once
            // thrown.
            golem.layer = LevelRig.PlayerLayer;

            Player player = Add<Player>(golem);
            Rigidbody body = Add<Rigidbody>(golem);
            // A 1.5 by 2.5 by 1 box centred at 1.25, so it stands from the ground to 2.5.
            BoxCollider bodyCollider = LevelContent.Box(golem, new Vector3(0f, 1.25f, 0f), new Vector3(1.5f, 2.5f, 1f), false);
            Health health = Add<Health>(golem);
            // The golem regains 2 health per second.
            Set(health, "m_RegenerationPerSecond", 2f);
            RageHolder rage = Add<RageHolder>(golem);
            ComboPointsSystem combo = Add<ComboPointsSystem>(golem);
            // The curve is the straight line from (0, 0) to (1, 1), spread over 4 seconds, between
            // a minimum of 2 and a maximum of 20 points lost per second.
            Set(combo, "m_MinMaxDecrementCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            Set(combo, "m_MinMaxDecrementCurveDuration", 4f);
            Set(combo, "m_MinDecrementPerSecond", 2f);
            Set(combo, "m_MaxDecrementPerSecond", 20f);
            Animator animator = Add<Animator>(golem);
            animator.runtimeAnimatorController = Controller(config);
            ControllableCharacter character = Add<ControllableCharacter>(golem);
            CharacterUserControl userControl = Add<CharacterUserControl>(golem);
            CharacterAttackUserControl attackControl = Add<CharacterAttackUserControl>(golem);
            CharacterControlAnimatorSettings settings = Add<CharacterControlAnimatorSettings>(golem);

            // The body turns around with the golem; the skeleton, flame and attacks are on it.
            GameObject bodyObject = Go("Body", golem);
            // The body, not the root, is what FlipScale mirrors; the character gets this component
            // as m_FlipBody below.
            FlipScale flip = Add<FlipScale>(bodyObject);
            SkeletonAnimator skeleton = Add<SkeletonAnimator>(bodyObject);
            // The skeleton asset comes from GameData by name, starting on the normal skin.
            skeleton.skeletonDataAsset = GameData.Asset<SkeletonDataAsset>("GolemSkeleton");
            skeleton.initialSkinName = "normal";
            Set(Add<ThemedSkin>(bodyObject), "m_SkeletonAnimator", skeleton);
            SpriteRenderer flame = Add<SpriteRenderer>("Flame", bodyObject);
            flame.sprite = Sprite("golem_flame");
            Set(Add<ThemedFlame>(flame.gameObject), "m_SpriteRenderer", flame);

            // On its own layer and slightly inside the body box (1.2 by 2.3 against 1.5 by 2.5);
            // enemy attacks meet this trigger rather than the body collider.
            GameObject hitBoxObject = Go("HitBox", golem);
            hitBoxObject.layer = LevelRig.PlayerHitBoxLayer;
            BoxCollider hitBox = LevelContent.Box(hitBoxObject, new Vector3(0f, 1.25f, 0f), new Vector3(1.2f, 2.3f, 1f), true);
            ReactToAttack reactToAttack = Add<ReactToAttack>(hitBoxObject);
            reactToAttack.entity = golem;
            Add<UpdateHealthOnAttacked>(hitBoxObject).health = health;
            // Combo points lost per incoming attack type: 10 for a simple hit, 20 for a projection
            // such as the bomber's blast, 30 for a heavy hit.
            Add<RemoveComboPointsOnAttacked>(hitBoxObject).m_PointsPerAttackType = new List<RemoveComboPointsOnAttacked.PointsPerAttackType>
            {
                new RemoveComboPointsOnAttacked.PointsPerAttackType { AttackType = Attack.AttackType.SimpleHit, ComboPoints = 10f },
                new RemoveComboPointsOnAttacked.PointsPerAttackType { AttackType = Attack.AttackType.HeavyHit, ComboPoints = 30f },
                new RemoveComboPointsOnAttacked.PointsPerAttackType { AttackType = Attack.AttackType.Projection, ComboPoints = 20f }
            };

            // Has to come before the lines below, which read the magnet and the roll attack it
            // creates.
            BuildAttacks(rig, bodyObject, attackControl, config);
            // The magnet BuildAttacks put under the body; AutoCancelGrab gets it at the end.
            MagnetBehavior magnet = bodyObject.GetComponentInChildren<MagnetBehavior>();

            Set(character, "m_Anim", animator);
            Set(character, "m_Collider", bodyCollider);
            Set(character, "m_FlipBody", flip);
            Set(character, "m_WhatIsGround", (LayerMask)(1 << LevelRig.GroundLayer));

            // Starts disabled; the user control gets it below.
            BurningRoll burningRoll = Add<BurningRoll>(golem);
            burningRoll.enabled = false;
            burningRoll.m_CharacterUserControl = userControl;
            // The roll attack's collider is the box Hit made for it, a cube of 2, and the cast
            // relies on it being a box; the burning roll's impact size of 3 by 2.5 by 2 is larger.
            burningRoll.m_RollImpactCollider = (BoxCollider)attackControl.RollAttack.GetComponent<Collider>();
            burningRoll.m_RollImpactSize = new Vector3(3f, 2.5f, 2f);
            burningRoll.m_BurningRollSound = Sound("BurningRollSound", golem, 1f);
            // Made inactive and listed with the body as parent, so the flame effect turns with the
            // golem.
            GameObject burningFx = Fx("BurningRollFX", bodyObject).gameObject;
            burningFx.SetActive(false);
            burningRoll.m_BurningRollFXs = new List<BurningRoll.FxOnBurningRoll> { new BurningRoll.FxOnBurningRoll { FX = burningFx, Parent = bodyObject.transform } };

            Set(userControl, "m_Rigidbody", body);
            Set(userControl, "m_Animator", animator);
            Set(userControl, "m_Character", character);
            // After a delay of 2 the golem can sprint at 150 percent.
            Set(userControl, "sprintDelay", 2f);
            Set(userControl, "sprintPercentage", 150f);
            Set(userControl, "sprintFX", Fx("SprintFX", bodyObject).gameObject);
            Set(userControl, "m_MaxComboSpeedBonus", 0.2f);
            userControl.rollForce = 300f;
            userControl.m_BurningRoll = burningRoll;
            userControl.m_MinMaxPhysicalHeight = new Vector2(2f, 7f);
            userControl.m_MinMaxVSpeed = new Vector2(0.8f, 1.6f);
            userControl.timePerUnitY = 0.5f;

            Set(attackControl, "animator", animator);
            Set(attackControl, "holdDelay", 0.5f);

            Set(settings, "m_CharacterHitBox", hitBox);
            Set(settings, "m_CharacterUserControl", userControl);
            Set(settings, "m_CharacterAttackUserControl", attackControl);
            // The Roll clip sets invulnerable on these settings for its whole 0.6, and this mask
            // gives the layer used while it is on.
            settings.invulnerableHitBoxLayer = 1 << LevelRig.InvulnerableLayer;

            player.health = health;
            player.rageHolder = rage;
            player.comboPointsSystem = combo;
            player.attackControl = attackControl;
            player.userControl = userControl;
            player.controlAnimatorSettings = settings;
            player.reactToAttack = reactToAttack;
            // Two separate effects are made for the health bonus.
            player.bonusPVparticleSystem = Fx("BonusPVFX", golem);
            player.bonusPVparticleSystem2 = Fx("BonusPVFX2", golem);
            player.m_Animator = animator;
            Set(player, "m_GolemConfigSO", config);

            // Sounds and effects that follow the golem's state.
            GolemRollSound rollSound = Add<GolemRollSound>(golem);
            rollSound.characterUserControl = userControl;
            // The last argument is the length of the clip made for the source: 0.6 for the roll, 1
            // for the burning roll, 1.5 for full rage.
            rollSound.audioSource = Sound("RollSound", golem, 0.6f);
            GolemRageFX rageFx = Add<GolemRageFX>(golem);
            rageFx.rageHolder = rage;
            rageFx.particles = Fx("RageFX", bodyObject);
            // ragePerItem is 25.
            rageFx.ragePerItem = 25f;
            // GameData.Art caches a material by type and shader name, so every call with this
            // shader gets the same material.
            Add<ParticleSystemRenderer>(rageFx.particles.gameObject).sharedMaterial = (Material)GameData.Art(typeof(Material), "Particles/Standard Unlit");
            Set(Add<ThemedFlamePS>(rageFx.particles.gameObject), "m_ParticleSystems", new List<ParticleSystem> { rageFx.particles });
            FullRageSound fullRage = Add<FullRageSound>(golem);
            fullRage.rageHolder = rage;
            fullRage.audioSource = Sound("FullRageSound", golem, 1.5f);
            List<ComboParticleSystemDisplayer.ComboParticleSytem> comboFx = new List<ComboParticleSystemDisplayer.ComboParticleSytem>();
            // i = 1 to 3 gives thresholds 0.25, 0.5 and 0.75 with the effects ComboFX1 to
            // ComboFX3.
            for (int i = 1; i <= 3; i++)
            {
                comboFx.Add(new ComboParticleSystemDisplayer.ComboParticleSytem { ComboPercentage = 0.25f * i, ParticleSystem = Fx("ComboFX" + i, bodyObject) });
            }
            Set(Add<ComboParticleSystemDisplayer>(golem), "m_ComboParticleSytems", comboFx);

            // Death and the end of the level take the controls away.
            GolemOnDeath onDeath = Add<GolemOnDeath>(golem);
            Set(onDeath, "m_GolemHealth", health);
            Set(onDeath, "m_Animator", animator);
            Set(onDeath, "m_Rigidbody", body);
            Set(onDeath, "m_CapsuleCollider", bodyCollider);
            Set(onDeath, "m_HitCollider", hitBox);
            Set(onDeath, "m_CharacterUserControl", userControl);
            Set(onDeath, "m_CharacterAttackUserControl", attackControl);
            // Starts disabled and moves toward +x at 8, the way the groups in Enemies are laid
            // out; only the end-level handler gets it.
            UnscaledAutoMove autoMove = Add<UnscaledAutoMove>(golem);
            autoMove.enabled = false;
            autoMove.direction = Vector3.right;
            autoMove.speed = 8f;
            autoMove.character = character;
            autoMove.rigidbody_ = body;
            GolemOnEndLevel onEndLevel = Add<GolemOnEndLevel>(golem);
            onEndLevel.animator = animator;
            onEndLevel.unscaledAutoMove = autoMove;
            onEndLevel.characterUserControl = userControl;
            onEndLevel.characterAttackUserControl = attackControl;
            onEndLevel.reactToAttackHitbox = hitBox;
            onEndLevel.endLevelFX = Fx("EndLevelFX", golem);
            Add<AutoCancelGrab>(golem).grabHandle = magnet;

            // Only runner mode overrides the character's maximum speed, with the config's value.
            if (rig.Mode == GameMode.Runner)
            {
                character.MaxSpeedX = config.runnerModeGolemMaxSpeedX;
            }

            // Set last, once the golem is complete; Enemies.Prepare reads rig.Golem, so it has to
            // run after Build.
            rig.Golem = golem;
            rig.UserControl = userControl;
            rig.AttackControl = attackControl;
            rig.ControlAnimatorSettings = settings;
        }

        /// <summary>
        /// The attacks, named by the AttackId the stats count, and the parts the grab, the throw
        /// and the fireball share: the targets in front (the fireball's reach further), the magnet
        /// point, the aim.
        /// </summary>
        private static void BuildAttacks(LevelRig rig, GameObject body, CharacterAttackUserControl attackControl, GolemConfigSO config)
        {
            // The grab and hold-grab share this 12-reach zone; the fireball gets its own reaching
            // 16.
            StoreTargetsInTrigger targets = Targets(body, "Targets", 12f);
            // The magnet sits 1.5 in front and 1.5 up; the grab and hold-grab both get it as
            // magnetHandle.
            MagnetBehavior magnet = Add<MagnetBehavior>("Magnet", body);
            magnet.transform.localPosition = new Vector3(1.5f, 1.5f, 0f);
            Transform shooter = Point("Shooter", body, new Vector3(0.5f, 2f, 0f));
            // Made inactive and placed on the shooter point, 0.5 in front and 2 up.
            AimControl aim = Add<AimControl>("Aim", body, false);
            aim.transform.localPosition = shooter.localPosition;

            // Hit's arguments are centre, cube size, damage, rage, combo points and type; these
            // names must match the Swing calls in Controller, and Punch1 is the attack the enemies
            // answer with a bubble.
            Hit<Attack>(body, "Punch1", new Vector3(1.2f, 1.2f, 0f), 1.5f, 10f, 5, 10, Attack.AttackType.SimpleHit);
            Hit<Attack>(body, "Punch2", new Vector3(1.2f, 1.2f, 0f), 1.5f, 10f, 5, 10, Attack.AttackType.SimpleHit);
            Hit<Attack>(body, "Punch3", new Vector3(1.4f, 1.5f, 0f), 1.8f, 20f, 10, 15, Attack.AttackType.Projection);
            Hit<Attack>(body, "BigPunch", new Vector3(1.5f, 1.2f, 0f), 2.5f, 40f, 10, 20, Attack.AttackType.HeavyHit);
            // Centred on the body and 8 across, so unlike the punches it reaches on both sides.
            Hit<Attack>(body, "Explosion", new Vector3(0f, 1f, 0f), 8f, 30f, 5, 15, Attack.AttackType.Projection);
            // Kept as the control's RollAttack, which Build then reads for the burning roll's
            // impact collider.
            Attack roll = Hit<Attack>(body, "Roll", new Vector3(0.5f, 1f, 0f), 2f, 15f, 5, 10, Attack.AttackType.Projection);
            attackControl.RollAttack = roll;

            GrabbingAttack grab = Hit<GrabbingAttack>(body, "Grab", new Vector3(1.2f, 1.2f, 0f), 2f, 5f, 5, 10, Attack.AttackType.Grabbed);
            // Replaces the force Hit derived from the damage: 4 + 5 / 5 = 5 becomes 12.
            grab.attackImpactForce = new Vector2(12f, 2f);
            Set(grab, "magnetHandle", magnet);
            grab.m_TargetStorage = targets;
            // One ideal target point for both grabs, 1.5 in front and 1 up.
            grab.m_IdealTargetPosition = Point("IdealTarget", body, new Vector3(1.5f, 1f, 0f));

            HoldGrabAttack holdGrab = Hit<HoldGrabAttack>(body, "HoldGrab", new Vector3(1.2f, 1.2f, 0f), 2.5f, 10f, 5, 15, Attack.AttackType.Grabbed);
            holdGrab.attackImpactForce = new Vector2(20f, 2f);
            Set(holdGrab, "magnetHandle", magnet);
            holdGrab.m_TargetStorage = targets;
            holdGrab.m_IdealTargetPosition = grab.m_IdealTargetPosition;
            // The hold-grab aims with the shared shooter, targets and aim, and its own line.
            Aiming(holdGrab, shooter, targets, aim, Line("GrabAimLine", body));
            Set(holdGrab, "m_AutoAimTargets", true);
            // A time distortion of 0.7, lasting 2.
            Set(holdGrab, "m_TimeDistortion", 0.7f);
            Set(holdGrab, "m_TimeDistortionDuration", 2f);
            Set(holdGrab, "m_ShootOnReleaseInput", true);
            Set(holdGrab, "m_StartThrowPosition", Point("ThrowStart", body, new Vector3(1.5f, 2f, 0f)));

            // No damage, rage or combo, and type None: the hurt comes from the fireball
            // projectile, which Fireball gives 30 damage and a burn.
            GolemFireballAttack fireball = Hit<GolemFireballAttack>(body, "Fireball", new Vector3(1f, 2f, 0f), 1f, 0f, 0, 0, Attack.AttackType.None);
            Aiming(fireball, shooter, Targets(body, "FireballTargets", 16f), aim, Line("FireballAimLine", body));
            // Made under the rig root, not the body, so it neither moves nor mirrors with the
            // golem.
            fireball.destinationTransform = Go("FireballDestination", rig.Root).transform;
            ProjectileShooter projectileShooter = Add<ProjectileShooter>(fireball.gameObject);
            projectileShooter.chargeTransform = Point("ChargePoint", body, new Vector3(1f, 2.5f, 0f));
            projectileShooter.projectilePrefab = Fireball();
            fireball.projectileShooter = projectileShooter;
        }
        #endregion

        #region Parts
        private static Transform Point(string name, GameObject parent, Vector3 localPosition)
        {
            Transform point = Go(name, parent).transform;
            point.localPosition = localPosition;
            return point;
        }

        /// <summary>
        /// An attack: a trigger volume in front of the body (off until the attack's impact), what
        /// it does to what it hits, and what it gives the golem.
        /// </summary>
        private static T Hit<T>(GameObject body, string name, Vector3 center, float size, float damage, int rage, int combo, Attack.AttackType type) where T : Attack
        {
            // On the player layer, where the bomber's fuse looks for the golem.
            GameObject go = Go(name, body);
            go.layer = LevelRig.PlayerLayer;
            LevelContent.Box(go, center, Vector3.one * size, true).enabled = false;
            T attack = Add<T>(go);
            AttackId id = Add<AttackId>(go);
            // The AttackId takes the same name as the object: Enemies.Prepare finds Punch1 by this
            // name, while the clips reach the attack by the object's path.
            Set(id, "_name", name);
            attack.id = id;
            attack.attackType = type;
            attack.attackDamage = damage;
            // Impact force grows with damage: 10 gives 4 + 2 = 6 and 40 gives 4 + 8 = 12; the
            // grabs override theirs afterwards.
            attack.attackImpactForce = new Vector2(4f + damage / 5f, 2f);
            attack.generatedRage = rage;
            attack.generatedComboPoints = combo;
            // Empty: only the fireball and thrown enemies carry status effects.
            attack.effects = new List<StatusEffectConfig>();
            return attack;
        }

        /// <summary>
        /// The enemies in a zone reaching that far in front of the body.
        /// </summary>
        private static StoreTargetsInTrigger Targets(GameObject body, string name, float reach)
        {
            GameObject go = Go(name, body);
            // Centred reach / 2 ahead, so the box runs from the body to reach in front of it: for
            // 12, from 0 to 12, 4 high and 12 deep.
            LevelContent.Box(go, new Vector3(reach / 2f, 1f, 0f), new Vector3(reach, 4f, 12f), true);
            StoreTargetsInTrigger targets = Add<StoreTargetsInTrigger>(go);
            // Only enemy-layer objects count as targets, which includes the water tank.
            Set(targets, "targetsLayerMask", (LayerMask)(1 << LevelRig.EnemyLayer));
            return targets;
        }

        private static void Aiming(Attack attack, Transform shooter, StoreTargetsInTrigger targets, AimControl aim, LineRenderer line)
        {
            // Sets the same four private fields on either attack, so the hold-grab and the
            // fireball aim through the same shooter point and aim control.
            Set(attack, "shooterTransform", shooter);
            Set(attack, "availableTargets", targets);
            Set(attack, "aimControl", aim);
            Set(attack, "line", line);
        }

        private static LineRenderer Line(string name, GameObject parent)
        {
            // Made inactive, at the shooter's position.
            LineRenderer line = Add<LineRenderer>(name, parent, false);
            line.transform.localPosition = new Vector3(0.5f, 2f, 0f);
            return line;
        }

        /// <summary>
        /// The fireball the fireball attack charges and shoots: it burns what it hits.
        /// </summary>
        private static ProjectileAttack Fireball()
        {
            // A prefab of its own, handed to the projectile shooter for the shots it makes.
            GameObject prefab = EngineHost.CreatePrefab("Fireball");
            prefab.layer = LevelRig.PlayerLayer;
            SphereCollider sphere = Add<SphereCollider>(prefab);
            sphere.isTrigger = true;
            Add<Projectile>(prefab);
            ProjectileAttack attack = Add<ProjectileAttack>(prefab);
            attack.attackType = Attack.AttackType.Projection;
            attack.attackDamage = 30f;
            attack.generatedRage = 5;
            attack.generatedComboPoints = 15;
            // Deals 30 as a Projection and burns for 3; a fireproof enemy (canBurn false) gets the
            // burn checked by its effects handler.
            attack.effects = new List<StatusEffectConfig> { new StatusEffectConfig { statusEffect = StatusEffect.Burn, effectDuration = 3f } };
            Set(attack, "m_ImpactOnCollision", true);
            // It impacts on collision, and only with enemy-layer objects.
            Set(attack, "m_CollisionMask", (LayerMask)(1 << LevelRig.EnemyLayer));
            return attack;
        }

        public static ParticleSystem Fx(string name, GameObject parent)
        {
            // The particle systems do not play on awake and do not loop, each lasting 1, so they
            // show only when started.
            ParticleSystem fx = Add<ParticleSystem>(name, parent);
            fx.playOnAwake = false;
            fx.loop = false;
            fx.duration = 1f;
            return fx;
        }

        public static AudioSource Sound(string name, GameObject parent, float length)
        {
            // Makes a child object with a source whose clip is named after it and has the given
            // length.
            return Audio(Go(name, parent), Clip(name, length));
        }
        #endregion

        #region Assets
        /// <summary>
        /// The golem's animator controller: runs by default; the attack triggers (to the hold
        /// state while the Hold parameter is on) and the punch states of the golem config, each
        /// clip turning its attack's impact on for a window (the roll's also makes the golem
        /// invulnerable, the fireball's holds it still while it charges and aims), then back to running.
        /// </summary>
        private static RuntimeAnimatorController Controller(GolemConfigSO config)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.name = "Golem";
            // The golem starts on Run, and Cancel leads back to it.
            controller.defaultState = "Run";
            // Each row is trigger, condition parameter (null for none) and target state; the grab
            // and explosion inputs each get a row needing Hold, leading to their hold state, and a
            // row without it.
            string[,] transitions =
            {
                { config.punchAttack.inputName, null, config.punchHoldStateName },
                { config.grabAttack.inputName, "Hold", config.grabHoldStateName },
                { config.grabAttack.inputName, null, config.grabStateName },
                { config.explosionAttack.inputName, "Hold", config.explosionHoldStateName },
                { config.explosionAttack.inputName, null, config.explosionStateName },
                { "Roll", null, "Roll" },
                { "Cancel", null, "Run" },
                { "Death", null, "Death" }
            };
            // GetLength(0) is the number of rows, 8.
            for (int i = 0; i < transitions.GetLength(0); i++)
            {
                controller.transitions.Add(new RuntimeAnimatorController.TriggerTransition { trigger = transitions[i, 0], condition = transitions[i, 1], state = transitions[i, 2] });
            }
            // Impact windows lie inside their clips: Punch1 hits from 0.05 to 0.25 of a 0.4 clip,
            // and Fireball from 0.2 to 2.4 of 2.5, when movement is frozen and the rigidbody's
            // drag is 20; the empty path names the golem root, where those components are; the
            // last two clips have no window.
            controller.animationClips = new AnimationClip[]
            {
                Swing(config.punch1StateName, 0.4f, "Punch1", 0.05f, 0.25f), Swing(config.punch2StateName, 0.4f, "Punch2", 0.05f, 0.25f),
                Swing(config.punch3StateName, 0.6f, "Punch3", 0.15f, 0.35f), Swing(config.punchHoldStateName, 0.8f, "BigPunch", 0.3f, 0.5f),
                Swing(config.grabStateName, 0.6f, "Grab", 0.1f, 0.5f), Swing(config.grabHoldStateName, 1.2f, "HoldGrab", 0.1f, 1.1f),
                Swing(config.explosionStateName, 0.8f, "Explosion", 0.1f, 0.3f),
                Swing(config.explosionHoldStateName, 2.5f, "Fireball", 0.2f, 2.4f)
                    .Window("", typeof(CharacterControlAnimatorSettings), "freezeMovement", 0f, 2.4f).Window("", typeof(Rigidbody), "drag", 0f, 2.4f, 20f),
                Swing("Roll", 0.6f, "Roll", 0f, 0.6f).Window("", typeof(CharacterControlAnimatorSettings), "invulnerable", 0f, 0.6f),
                AnimClip("take heavyHit", 0.8f), AnimClip("GetUp", 0.6f)
            };
            return controller;
        }

        /// <summary>
        /// An attack state's clip: the attack under the body hits from one time to another.
        /// </summary>
        private static AnimationClip Swing(string state, float length, string attack, float from, float to)
        {
            // The path is taken from the golem root, where the Animator is, down to the attack
            // under the Body child, so a renamed body or attack breaks the window.
            return AnimClip(state, length).Window("Body/" + attack, typeof(Attack), "impactTrigger", from, to);
        }
        #endregion
    }
}
