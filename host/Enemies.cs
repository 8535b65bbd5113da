/*
 * Builds the level's enemies in code, in three layers: the group builders place one set piece
 * ahead of x and return x + 20, the kind builders give an enemy its sight, tree tasks and weapon,
 * and the part builders make the body, hit box, detector and chase task the kinds share. Each kind
 * starts from Body, then Detector, then replaces its tree's task list. Prepare has to run before
 * any enemy is built, since Body copies the static bubbles and bubble attack into each enemy. The
 * tree tasks reach the target only through the tree variable named by Target, which Body declares.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.GolemRage.UnityCharacterController;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject;
using UnityEngine;
using UnityEngine.AI;
using static Host.LevelContent;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The enemies as their prefabs hold them: a body on the enemy layer (what the golem's grab
    /// and fireball aim at) with its health and the handlers reacting to the golem's attacks, a
    /// hit box, and a behaviour tree whose target a detector sets. The kinds differ by their tree,
    /// their weapon, whether they burn and whether the golem can grab them. They face the golem
    /// (-x). Each group builder places its enemies from x and returns where the next piece goes.
    /// </summary>
    public static class Enemies
    {
        #region Vars
        /// <summary>
        /// Name of the tree variable that holds the detected target. Body declares it on each tree
        /// and Shared hands out references by this name, so both must use this one constant.
        /// </summary>
        private const string Target = "currentTarget";

        /// <summary>
        /// Handles to the parts of one built enemy, returned so a group can retune it afterwards
        /// (Scouts shrinks Sight, Formation swaps a tree task). Sight and Detector stay null until
        /// Detector has run on it.
        /// </summary>
        public class Enemy
        {
            public GameObject Root;
            public BehaviorTree Tree;
            public NavMeshAgent Agent;
            public SphereCollider Sight;
            public TargetDetector Detector;
            public ReactToAttack HitBox;
        }

        /// <summary>
        /// Filled once by Prepare and copied by reference into each enemy Body builds, so every
        /// enemy shares these four bubble prefabs.
        /// </summary>
        private static BubbleItem s_HitBubble;
        private static BubbleItem s_StunBubble;
        private static BubbleItem s_BurnBubble;
        private static BubbleItem s_FireproofBubble;
        /// <summary>
        /// Stays null if the golem has no AttackId named Punch1; if there are several, the last one
        /// found wins.
        /// </summary>
        private static AttackId s_BubbleAttack;
        #endregion

        #region Groups
        /// <summary>
        /// The speech bubbles, and the golem attack the enemies answer with a bubble (the first punch).
        /// </summary>
        public static void Prepare(LevelRig rig)
        {
            s_HitBubble = Bubble("bubble_hit");
            s_StunBubble = Bubble("bubble_stunned");
            s_BurnBubble = Bubble("bubble_burn");
            s_FireproofBubble = Bubble("bubble_fireproof");
            // Reads rig.Golem, which Golem.Build sets, so the golem must be built first; the true
            // argument also searches inactive children.
            foreach (AttackId id in rig.Golem.GetComponentsInChildren<AttackId>(true))
            {
                if (id.Name == "Punch1")
                {
                    s_BubbleAttack = id;
                }
            }
        }

        /// <summary>
        /// The two soldiers are staggered across z: one at x + 8 on z = 1.5 and one at x + 12 on z
        /// = -1.5.
        /// </summary>
        public static float Soldiers(LevelRig rig, float x)
        {
            Soldier(rig, new Vector3(x + 8f, 0f, 1.5f));
            Soldier(rig, new Vector3(x + 12f, 0f, -1.5f));
            return x + 20f;
        }

        public static float Knight(LevelRig rig, float x)
        {
            // Calls the Vector3 overload below, so with x = 0 the knight stands at (10, 0, 0).
            Knight(rig, new Vector3(x + 10f, 0f, 0f));
            return x + 20f;
        }

        public static float Archers(LevelRig rig, float x)
        {
            // The archers stand apart on z = 3 and z = -3, at x + 12 and x + 15.
            Archer(rig, new Vector3(x + 12f, 0f, 3f));
            Archer(rig, new Vector3(x + 15f, 0f, -3f));
            return x + 20f;
        }

        /// <summary>
        /// Two bombers zig-zagging between two walls.
        /// </summary>
        public static float Bombers(LevelRig rig, float x)
        {
            // side takes -1 and then 1, so the walls stand at z = -6 and z = 6, each 16 long along
            // x and centred on x + 10, reaching from x + 2 to x + 18.
            for (int side = -1; side <= 1; side += 2)
            {
                Box(At("Wall", rig.Root, new Vector3(x + 10f, 0f, side * 6f)), new Vector3(0f, 1f, 0f), new Vector3(16f, 2f, 1f), false);
            }
            // Both bombers start between the walls, near the middle, on z = 1 and z = -1.
            Bomber(rig, new Vector3(x + 10f, 0f, 1f));
            Bomber(rig, new Vector3(x + 14f, 0f, -1f));
            return x + 20f;
        }

        /// <summary>
        /// A scout that sees far and tells the two short-sighted soldiers behind it.
        /// </summary>
        public static float Scouts(LevelRig rig, float x)
        {
            // 30 health, grabbable and burnable, like a soldier, but its sight is 12 against a
            // soldier's 9.
            Enemy scout = Body(rig, "Scout", new Vector3(x + 6f, 0f, 0f), 30f, true, true);
            Detector(scout, 12f);
            // Unlike the soldier's list, this one has no movement task: it only checks that a
            // target is set and inside the sight sphere.
            scout.Tree.tasks = new List<Task>
            {
                new CompareGameObjectToNull { gameObj = Shared() },
                new IsTargetInsideSphereColliderObj { targetGameObject = Shared(), sphereColliderObj = scout.Sight.transform }
            };
            // The emitter reads the scout's detector and relays to bodies on the enemy layer
            // within a 12-radius sphere, after a 0.3 delay.
            BroadcastDetectionEmitter emitter = Add<BroadcastDetectionEmitter>(scout.Root);
            emitter.targetDetector = scout.Detector;
            emitter.relayDelay = 0.3f;
            emitter.broadcastSphere = Sphere(Go("Broadcast", scout.Root), 12f, true);
            emitter.broadcastLayerMask = 1 << LevelRig.EnemyLayer;
            // i = 0 places a soldier at x + 14 on z = -1.5, and i = 1 one at x + 16 on z = 1.5,
            // both inside the scout's 12-unit broadcast sphere.
            for (int i = 0; i < 2; i++)
            {
                Enemy soldier = Soldier(rig, new Vector3(x + 14f + i * 2f, 0f, i * 3f - 1.5f));
                // Runs after Soldier's own Detector call, so it overrides the 9 radius with 3; the
                // listener below is then what hands these soldiers the target.
                soldier.Sight.radius = 3f;
                Add<BroadcastDetectionListener>(soldier.Root).targetDetector = soldier.Detector;
            }
            return x + 20f;
        }

        /// <summary>
        /// Two lines of three soldiers on the formation's grid, moving once the golem is in front.
        /// </summary>
        public static float Formation(LevelRig rig, float x)
        {
            // Anchor of the grid; the cells below are measured from its position.
            GameObject go = At("Formation", rig.Root, new Vector3(x + 8f, 0f, 2.5f));
            Formation formation = Add<Formation>(go);
            formation.cellDimension = new Vector2(2.5f, 2.5f);
            formation.nbLines = 2;
            formation.nbLineItems = 3;
            // Taking the centre from the anchor, this trigger is centred 4 units toward the golem:
            // 10 long, it covers from x - 1 to x + 9, and 14 deep, from z = -5.75 to z = 8.25.
            BoxCollider front = Box(go, new Vector3(-4f, 1f, -1.25f), new Vector3(10f, 4f, 14f), true);
            // Sized from nbLines and nbLineItems, so changing either resizes the grid as well.
            formation.lines = new FormationLine[formation.nbLines];
            for (int line = 0; line < formation.nbLines; line++)
            {
                formation.lines[line] = new FormationLine { units = new GameObject[formation.nbLineItems] };
                for (int item = 0; item < formation.nbLineItems; item++)
                {
                    Vector3 cell = go.transform.position + new Vector3(item * formation.cellDimension.x, 0f, -line * formation.cellDimension.y);
                    Enemy soldier = Soldier(rig, cell);
                    // Index 1 is the sight-sphere check from Soldier's list; replacing it makes
                    // these soldiers chase once the target is inside the front box rather than
                    // inside their own 9-radius sight.
                    soldier.Tree.tasks[1] = new IsTargetInsideBoxColliders { targetGameObject = Shared(), colliders = new List<BoxCollider> { front } };
                    // Each unit is stored at the same line and index as its cell.
                    formation.lines[line].units[item] = soldier.Root;
                }
            }
            return x + 20f;
        }

        /// <summary>
        /// A water tank to break: leaks show as its health drops, a burst when it breaks.
        /// </summary>
        public static float WaterTank(LevelRig rig, float x)
        {
            // Built without Body: it has no tree, agent, detector or bubbles, only the enemy
            // layer, health and hit handlers.
            GameObject tank = At("WaterTank", rig.Root, new Vector3(x + 10f, 0f, 3f));
            tank.layer = LevelRig.EnemyLayer;
            // Kinematic, so forces from hits do not move it.
            Add<Rigidbody>(tank).isKinematic = true;
            Box(tank, new Vector3(0f, 1.5f, 0f), new Vector3(2f, 3f, 2f), false);
            AiHealth health = Add<AiHealth>(tank);
            Set(health, "m_MaxHealth", 60f);
            // The hit box is 2.4 by 3.2 by 2.4, a little larger than the 2 by 3 by 2 body, and
            // HitBox sets it on the ground.
            HitBox(tank, new Vector3(2.4f, 3.2f, 2.4f));
            Add<UpdateStatsOnAttacked>(tank);
            Add<UpdateHealthOnAttacked>(tank).health = health;
            WaterTankHealthFXConfig damage = Add<WaterTankHealthFXConfig>(tank);
            damage.m_AiHealth = health;
            // With 60 maximum health, the 0.3 and 0.6 marks correspond to 18 and 36 points.
            damage.m_DamageFxs = new List<WaterTankHealthFXConfig.DamageFXConfig>
            {
                new WaterTankHealthFXConfig.DamageFXConfig { m_DamagePerc = 0.3f, m_DamageFx = Golem.Fx("SmallLeak", tank) },
                new WaterTankHealthFXConfig.DamageFXConfig { m_DamagePerc = 0.6f, m_DamageFx = Golem.Fx("BigLeak", tank) }
            };
            // Golem.Fx makes particle systems that do not play on awake and do not loop, so each
            // effect shows only when it is started.
            damage.m_DeathFx = Golem.Fx("Burst", tank);
            Add<WaterTankWaterFXConfig>(tank).m_Fx = Golem.Fx("Water", tank);
            return x + 20f;
        }
        #endregion

        #region Kinds
        /// <summary>
        /// Light and grabbable: runs at the golem in zig-zags once it is in sight.
        /// </summary>
        public static Enemy Soldier(LevelRig rig, Vector3 position)
        {
            // 30 health, grabbable and burnable, with a sight of 9.
            Enemy soldier = Body(rig, "Soldier", position, 30f, true, true);
            Detector(soldier, 9f);
            // In order: the target is set, it is inside the sight sphere, then the zig-zag chase;
            // Formation relies on the sight check being at index 1.
            soldier.Tree.tasks = new List<Task>
            {
                new CompareGameObjectToNull { gameObj = Shared() },
                new IsTargetInsideSphereCollider { targetGameObject = Shared(), collider = soldier.Sight },
                Chase(soldier)
            };
            return soldier;
        }

        /// <summary>
        /// Armoured: cannot be grabbed nor burnt; its sword hits the golem when they meet.
        /// </summary>
        public static Enemy Knight(LevelRig rig, Vector3 position)
        {
            // 80 health; with both flags false Body skips the Grabbable and thrown attack, and the
            // effects handler is told it cannot burn.
            Enemy knight = Body(rig, "Knight", position, 80f, false, false);
            Detector(knight, 10f);
            // Centred 4 units toward the golem and 8 long, the reach box runs from the knight to 8
            // units in front of it.
            BoxCollider reach = Box(Go("Reach", knight.Root), new Vector3(-4f, 1f, 0f), new Vector3(8f, 3f, 6f), true);
            knight.Tree.tasks = new List<Task>
            {
                new CompareGameObjectToNull { gameObj = Shared() },
                new IsTargetInsideBoxCollider { targetGameObject = Shared(), collider = reach },
                Chase(knight),
                new IsObstacleFoundInPathToTargetObject { navMeshAgent = knight.Agent, targetObject = Shared() }
            };
            // Grabbed is the attack type of the golem's Grab and HoldGrab, so those attacks are
            // filtered out by this hit box.
            knight.HitBox.filter = Add<ReactToAttackFilter>(knight.HitBox.gameObject);
            Set(knight.HitBox.filter, "m_IgnoredAttackTypes", new List<Attack.AttackType> { Attack.AttackType.Grabbed });

            GameObject sword = Go("Sword", knight.Root);
            Box(sword, new Vector3(-1f, 1f, 0f), new Vector3(1f, 1.5f, 1.2f), true);
            // Nothing here animates impactTrigger for the knight, whose Animator gets no
            // controller, so the sword's impact is set on at build.
            Attack attack = Add<Attack>(sword);
            attack.attackDamage = 15f;
            attack.impactTrigger = true;
            attack.effects = new List<StatusEffectConfig>();
            return knight;
        }

        /// <summary>
        /// Stands and watches: sees the golem inside its sight and its view cone.
        /// </summary>
        public static Enemy Archer(LevelRig rig, Vector3 position)
        {
            // 30 health, grabbable and burnable, and the longest sight, 14.
            Enemy archer = Body(rig, "Archer", position, 30f, true, true);
            Detector(archer, 14f);
            GameObject view = Go("View", archer.Root);
            FrustumVision frustum = Add<FrustumVision>(view);
            // The frustum box starts at the archer and reaches 14 toward the golem, as far as its
            // sight sphere, 10 wide and 4 high.
            Set(frustum, "m_Frustum", Box(view, new Vector3(-7f, 1f, 0f), new Vector3(14f, 4f, 10f), true));
            // The list holds only checks: the target is set and inside both volumes, the archer is
            // not stunned, its agent is idle, and the golem is stunned.
            archer.Tree.tasks = new List<Task>
            {
                new CompareGameObjectToNull { gameObj = Shared() },
                new IsTargetInsideSphereAndFrustumCollider { targetGameObject = Shared(), collider = archer.Sight, frustum = frustum },
                new CompareAnimatorBool { animatorObj = archer.Root, variableKey = "IsStunned", boolValue = false },
                new IsNavMeshAgentIdle { navMeshAgent = archer.Agent },
                new IsPlayerStunned { playerGameObject = Shared() }
            };
            return archer;
        }

        /// <summary>
        /// Zig-zags between walls until the golem touches its fuse: then its countdown is over,
        /// and the fuse's tree sets off the explosion around it and takes the bomber away.
        /// </summary>
        public static Enemy Bomber(LevelRig rig, Vector3 position)
        {
            // 20 health, the lowest of the kinds.
            Enemy bomber = Body(rig, "Bomber", position, 20f, true, true);
            Detector(bomber, 12f);
            // This one instance is added to both the bomber's tree and the fuse's tree below, so
            // both read the same value; starting at 1000, the greater-than-zero check passes until
            // something brings it to zero or below.
            SharedFloat countdown = new SharedFloat { Name = "countdownBeforeDestroy", Value = 1000f };
            bomber.Tree.variables.Add(countdown);
            bomber.Tree.variables.Add(new SharedBool { Name = "countdownStarted" });
            // Chase gives FollowTarget; PingPong replaces it here, and collisionMask is a layer
            // bit mask where 1 selects only layer 0.
            ZigZagMove zigZag = Chase(bomber);
            zigZag.moveMode = ZigZagMove.EMoveMode.PingPong;
            zigZag.colliderNotifier = Add<ColliderNotifier>(bomber.Root);
            zigZag.collisionMask = 1;
            // The zig-zag runs between a countdown-above-zero check and a
            // countdown-at-or-below-zero check, all reading the shared countdown by name.
            bomber.Tree.tasks = new List<Task>
            {
                new CompareGameObjectToNull { gameObj = Shared() },
                new IsFloatGreaterThanZero { floatValue = new SharedFloat { Name = "countdownBeforeDestroy" } },
                zigZag,
                new IsFloatLessOrEqualZero { floatValue = new SharedFloat { Name = "countdownBeforeDestroy" } }
            };
            GameObject fuse = Go("Fuse", bomber.Root);
            Sphere(fuse, 1.2f, true);
            // explodeOnLayers selects only the player layer, where Golem.Build puts the golem's
            // root and its attack volumes but not its hit box.
            TriggerAIExplosion explosion = Add<TriggerAIExplosion>(fuse);
            explosion.selfBody = bomber.Root;
            explosion.meshRenderer = Add<MeshRenderer>(bomber.Root);
            explosion.AI = bomber.Tree;
            explosion.explodeOnLayers = 1 << LevelRig.PlayerLayer;

            // Made inactive; the fuse tree's SetActive is what turns the blast on.
            GameObject blast = Go("Explosion", bomber.Root, false);
            blast.layer = LevelRig.EnemyLayer;
            // A 3-radius trigger dealing 40 as a Projection; on the golem's hit box a Projection
            // costs 20 combo points.
            Sphere(blast, 3f, true);
            Attack attack = Add<Attack>(blast);
            attack.attackType = Attack.AttackType.Projection;
            attack.attackDamage = 40f;
            attack.impactTrigger = true;
            attack.effects = new List<StatusEffectConfig>();
            // The fuse tree waits for the shared countdown to reach zero, turns the blast on,
            // waits 0.2 and switches the bomber's root off; since the fuse and the blast are
            // children of that root, they go inactive with it, so the blast lasts about 0.2.
            BehaviorTree fuseTree = Add<BehaviorTree>(fuse);
            fuseTree.variables.Add(countdown);
            fuseTree.tasks = new List<Task>
            {
                new IsFloatLessOrEqualZero { floatValue = new SharedFloat { Name = "countdownBeforeDestroy" } },
                new SetActive { targetGameObject = blast, active = true },
                new Wait { waitTime = 0.2f },
                new SetActive { targetGameObject = bomber.Root, active = false }
            };
            return bomber;
        }
        #endregion

        #region Parts
        /// <summary>
        /// The enemy's root: body, health and the handlers of the golem's hits (health last, so a
        /// killing hit has the others run before the enemy goes). A grabbable one is thrown as an
        /// attack that stuns what it hits.
        /// </summary>
        private static Enemy Body(LevelRig rig, string name, Vector3 position, float maxHealth, bool grabbable, bool canBurn)
        {
            // Fields of enemy are filled as the parts are made, apart from Sight and Detector,
            // which Detector fills later.
            Enemy enemy = new Enemy();
            GameObject root = At(name, rig.Root, position);
            root.layer = LevelRig.EnemyLayer;
            enemy.Root = root;
            Rigidbody body = Add<Rigidbody>(root);
            // Frozen rotation lets hits push the body without tipping it over.
            body.constraints = RigidbodyConstraints.FreezeRotation;
            // A 1 by 2 by 1 body centred at y = 1, so it stands from the ground to height 2.
            Box(root, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), false);
            Animator animator = Add<Animator>(root);
            AiHealth health = Add<AiHealth>(root);
            Set(health, "m_MaxHealth", maxHealth);
            // Deactivating the root takes its children with it: the hit box, the sight and any
            // weapon.
            health.onDeath.AddListener(() => root.SetActive(false));
            enemy.Agent = Add<NavMeshAgent>(root);
            enemy.Agent.speed = 3f;
            enemy.Agent.stoppingDistance = 0.3f;
            enemy.Tree = Add<BehaviorTree>(root);
            // The only target variable the tree has; the detector writes it and each Shared()
            // reference reads it by name.
            enemy.Tree.variables.Add(new SharedGameObject { Name = Target });

            // 1.4 by 2.2 by 1.4, which is 0.2 beyond the body on each side and on top.
            ReactToAttack reactToAttack = HitBox(root, new Vector3(1.4f, 2.2f, 1.4f));
            enemy.HitBox = reactToAttack;
            Add<UpdateStatsOnAttacked>(root);
            ApplyForceOnAttacked force = Add<ApplyForceOnAttacked>(root);
            force.body = body;
            // The stun and burn handlers below all read this one effects component, and canBurn is
            // set here per kind.
            ApplyAiEffectsOnAttacked effects = Add<ApplyAiEffectsOnAttacked>(root);
            effects.animator = animator;
            effects.canBurn = canBurn;
            Add<ResetAiTreeOnAttacked>(root).aiTree = enemy.Tree;
            // Shown 3 above the root, just over the 2-high body; the stun and burn bubbles copy
            // this offset.
            ShowBubbleOnAttacked bubble = Add<ShowBubbleOnAttacked>(root);
            bubble.entity = root;
            bubble.bubbleOffset = new Vector3(0f, 3f, 0f);
            bubble.bubble = s_HitBubble;
            // The hit bubble is tied to the attack Prepare found, the golem's first punch; it is
            // null if Prepare has not run.
            bubble.attackId = s_BubbleAttack;
            ShowBubbleOnStunned stunned = Add<ShowBubbleOnStunned>(root);
            stunned.applyAiEffectsOnAttacked = effects;
            stunned.entity = root;
            stunned.bubbleOffset = bubble.bubbleOffset;
            stunned.bubble = s_StunBubble;
            ShowBubbleOnBurned burned = Add<ShowBubbleOnBurned>(root);
            burned.applyAiEffectsOnAttacked = effects;
            burned.entity = root;
            burned.bubbleOffset = bubble.bubbleOffset;
            burned.bubbleCanBurn = s_BurnBubble;
            burned.bubbleCantBurn = s_FireproofBubble;
            Add<UpdateStatsOnStunned>(root).applyAiEffectsOnAttacked = effects;
            Add<UpdateStatsOnBurned>(root).applyAiEffectsOnAttacked = effects;
            Add<UpdateHealthOnAttacked>(root).health = health;

            // Only grabbable kinds get a Grabbable and a thrown attack, so the knight has neither.
            if (grabbable)
            {
                Grabbable grab = Add<Grabbable>(root);
                grab.rigidbody_ = body;
                // The Grabbable gets the hit box's collider rather than the body's box.
                grab.collider_ = reactToAttack.GetComponent<Collider>();
                grab.reactToAttack = reactToAttack;
                grab.applyForce = force;
                // Made inactive and put on the player layer, so while thrown the enemy counts as
                // one of the golem's attacks: 20 damage, 5 rage, 10 combo points, and a 1.5 stun
                // on what it hits.
                GameObject thrown = Go("Thrown", root, false);
                thrown.layer = LevelRig.PlayerLayer;
                Box(thrown, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1.4f), true);
                grab.projectedAttack = Add<Attack>(thrown);
                grab.projectedAttack.attackType = Attack.AttackType.Projection;
                grab.projectedAttack.attackDamage = 20f;
                grab.projectedAttack.generatedRage = 5;
                grab.projectedAttack.generatedComboPoints = 10;
                grab.projectedAttack.effects = new List<StatusEffectConfig> { new StatusEffectConfig { statusEffect = StatusEffect.Stun, effectDuration = 1.5f } };
            }
            return enemy;
        }

        /// <summary>
        /// The box's centre is set at half its height so it rests on the entity's origin: a
        /// 2.2-high box is centred at 1.1 and spans 0 to 2.2; entity is the given root, not the
        /// HitBox child.
        /// </summary>
        private static ReactToAttack HitBox(GameObject entity, Vector3 size)
        {
            GameObject go = Go("HitBox", entity);
            Box(go, new Vector3(0f, size.y / 2f, 0f), size, true);
            ReactToAttack reactToAttack = Add<ReactToAttack>(go);
            reactToAttack.entity = entity;
            return reactToAttack;
        }

        /// <summary>
        /// The sight sphere; the detector sets the tree's target when the golem is inside it.
        /// </summary>
        private static void Detector(Enemy enemy, float radius)
        {
            // Sight is a child of the root, so it moves with the enemy; the detector reads this
            // sphere and writes into the enemy's tree.
            GameObject go = Go("Sight", enemy.Root);
            enemy.Sight = Sphere(go, radius, true);
            enemy.Detector = Add<TargetDetector>(go);
            Set(enemy.Detector, "m_Collider", enemy.Sight);
            enemy.Detector.aiBehavior = enemy.Tree;
            enemy.Detector.onTargetDetected = new GameObjectEvent();
        }

        /// <summary>
        /// A new task for each call, so no two enemies share one; it moves in 4 steps of 3 units,
        /// first toward the target, and facingRight is false because enemies face -x.
        /// </summary>
        private static ZigZagMove Chase(Enemy enemy)
        {
            return new ZigZagMove
            {
                navMeshAgent = enemy.Agent,
                facingRight = false,
                moveMode = ZigZagMove.EMoveMode.FollowTarget,
                firstStepMode = (int)ZigZagMove.EFirstStepMode.TargetDirection,
                target = Shared(),
                stepsDistance = 3f,
                nbSteps = 4f
            };
        }

        /// <summary>
        /// A new reference each call; tasks and tree are tied only by Target's name.
        /// </summary>
        private static SharedGameObject Shared()
        {
            return new SharedGameObject { Name = Target };
        }

        /// <summary>
        /// Each key gets its own prefab, with a BubbleText label under it holding the key.
        /// </summary>
        private static BubbleItem Bubble(string key)
        {
            GameObject prefab = EngineHost.CreatePrefab("Bubble");
            BubbleItem bubble = Add<BubbleItem>(prefab);
            Label("BubbleText", prefab, key);
            return bubble;
        }
        #endregion
    }
}
