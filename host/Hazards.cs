using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.LevelContent;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The level hazards and pickups: reinforcement zones with their HUD bar, fire rain, boss
    /// projectiles, a forced grab, the health bonus, and the level's pools made
    /// ready from the prefabs they use.
    /// </summary>
    public static class Hazards
    {
        #region Vars
        private static readonly List<GameObject> s_PooledPrefabs = new List<GameObject>();
        #endregion

        #region Build
        public static void Prepare()
        {
            s_PooledPrefabs.Clear();
        }

        /// <summary>
        /// Two zones whose soldiers join the fight once the zone's time is up unless the golem has
        /// run through a gate first; the manager takes them in the order of their times, each
        /// counted from the level start or the previous zone, and a gate disarms the next one. At
        /// the golem's 16 to 19 units a second, zones near the start (level 12) send the first
        /// zone's soldiers just before the golem reaches its gate, which then disarms the second;
        /// further on (level 6) the second zone's 4 seconds come first, its soldiers come out, and
        /// the first gate disarms the first zone.
        /// </summary>
        public static float Reinforcements(LevelRig rig, float x)
        {
            TriggerZoneManager manager = Add<TriggerZoneManager>(Go("Reinforcements", rig.Root));
            float[] gates = { x + 30f, x + 42f };
            int[] times = { Mathf.Max(1, Mathf.RoundToInt((gates[0] - rig.StartX) / 10f) - 2), 4 };
            TriggerZone[] zones = new TriggerZone[gates.Length];
            for (int i = 0; i < zones.Length; i++)
            {
                GameObject group = Go("ReinforcementGroup" + (i + 1), manager.gameObject);
                Enemies.Soldier(rig, new Vector3(gates[i] + 6f, 0f, 1.5f)).Root.transform.SetParent(group.transform, true);
                Enemies.Soldier(rig, new Vector3(gates[i] + 8f, 0f, -1.5f)).Root.transform.SetParent(group.transform, true);
                zones[i] = new TriggerZone
                {
                    disablingCollider = Gate("ReinforcementGate" + (i + 1), rig, gates[i]),
                    activationTime = times[i],
                    activatedGameObjects = new[] { group }
                };
            }
            Set(manager, "triggerZones", zones);
            Set(manager, "layerMask", (LayerMask)(1 << LevelRig.PlayerLayer));

            GameObject hud = rig.Hud.gameObject;
            GameObject bar = Ui("ReinforcementsBar", hud);
            Add<Slider>(bar);
            RenfortsDisplayer displayer = Add<RenfortsDisplayer>(bar);
            displayer.handle = Img("ReinforcementsHandle", bar, "reinforcements_handle").gameObject;
            displayer.triggerZoneManager = manager;
            displayer.playerProgression = Add<Slider>(Ui("LevelProgressBar", hud));
            return x + 55f;
        }

        /// <summary>
        /// Two waves of fireballs falling where the running golem will be, every other one on its
        /// lane; the rain starts when the camera's activation zone reaches it. Steering aside
        /// dodges them.
        /// </summary>
        public static float FireRain(LevelRig rig, float x)
        {
            GameObject go = At("FireRain", rig.Root, new Vector3(x + 14f, 0f, 0f));
            FireRain rain = Add<FireRain>(go);
            rain.fireballPrefab = Shot(EngineHost.CreatePrefab("FallingFireball"), 10f, StatusEffect.Burn);
            rain.fireballFallSpeed = 12f;
            rain.startFallTransform = At("FallStart", go, go.transform.position + new Vector3(0f, 12f, 0f)).transform;
            rain.lookAtTargetDirection = At("LookAt", go, go.transform.position + Vector3.left).transform;
            ParticleSystemPlayer impact = Add<ParticleSystemPlayer>(Go("FireballImpact", go));
            Set(impact, "m_ParticleSystem", Golem.Fx("FireballImpactFX", impact.gameObject));
            rain.fireballDestroyFXPlayer = impact;
            GameObject spark = EngineHost.CreatePrefab("FireballSpark");
            Add<Effect>(spark).duration = 0.5f;
            rain.sparkEffect = spark.GetComponent<Effect>();
            rain.waves = new FireRainWave[2];
            for (int w = 0; w < rain.waves.Length; w++)
            {
                rain.waves[w] = Add<FireRainWave>(Go("Wave" + (w + 1), go));
                rain.waves[w].nextFireballDelay = 0.15f;
                rain.waves[w].nextWaveDelay = 0.2f;
                for (int i = 0; i < 4; i++)
                {
                    // A golem running 19 units a second, 28 short of the rain when it starts,
                    // reaches each spot as its fireball (a second's fall) lands.
                    float z = i % 2 == 0 ? 0f : 3f - w * 6f;
                    At("Target", rain.waves[w].gameObject, go.transform.position + new Vector3(i * 2.85f + w * 15.2f - 9.1f, 0f, z));
                }
            }
            Add<CameraActivationZoneHandler>(go);
            s_PooledPrefabs.Add(rain.fireballPrefab);
            s_PooledPrefabs.Add(spark);
            return x + 25f;
        }

        /// <summary>
        /// Reaching the trigger sends a wall of boss projectiles down the course from its far end,
        /// with gaps to steer through.
        /// </summary>
        public static float BossProjectiles(LevelRig rig, float x)
        {
            GameObject go = At("BossProjectilesTrigger", rig.Root, new Vector3(x + 20f, 1f, 0f));
            Box(go, new Vector3(-16f, 0f, 0f), new Vector3(2f, 6f, 16f), true);
            BossProjectilesAttackTrigger trigger = Add<BossProjectilesAttackTrigger>(go);
            trigger.Pattern = new List<bool> { true, true, false, true, true, true, false, true };
            trigger.NbProjectiles = 6;
            trigger.TriggerLayerMask = 1 << LevelRig.PlayerLayer;
            GameObject prefab = EngineHost.CreatePrefab("BossProjectile");
            Box(prefab, Vector3.zero, new Vector3(1f, 1f, 1f), true);
            BossProjectile projectile = Add<BossProjectile>(prefab);
            projectile.m_RendererObj = Go("Renderer", prefab);
            Add<SpriteRenderer>(projectile.m_RendererObj).sprite = Sprite("boss_projectile");
            projectile.m_MoveSpeed = 6f;
            ProjectileAttack attack = Add<ProjectileAttack>(prefab);
            attack.attackDamage = 15f;
            attack.impactTrigger = true;
            attack.effects = new List<StatusEffectConfig>();
            trigger.ProjectilePrefab = prefab;
            s_PooledPrefabs.Add(prefab);
            return x + 25f;
        }

        /// <summary>
        /// Running into this zone makes the golem grab the soldier standing behind it.
        /// </summary>
        public static float AutoGrab(LevelRig rig, float x)
        {
            GameObject go = At("AutoGrabZone", rig.Root, new Vector3(x + 5f, 0f, 0f));
            Box(go, new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 12f), true);
            Add<GrabAttackOnTrigger>(go);
            Enemies.Soldier(rig, new Vector3(x + 10f, 0f, 0f));
            return x + 20f;
        }

        /// <summary>
        /// The health pickup, there from the level's second attempt.
        /// </summary>
        public static float Bonus(LevelRig rig, float x)
        {
            GameObject go = At("BonusPV", rig.Root, new Vector3(x + 5f, 0f, 0f));
            Box(go, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 3f), true);
            BonusPV bonus = Add<BonusPV>(go);
            bonus.MinAttempt = 2;
            bonus.healthAmount = 30f;
            bonus.animator = Add<Animator>(go);
            bonus.audioSource = Golem.Sound("BonusPVSound", go, 1f);
            return x + 10f;
        }

        /// <summary>
        /// The level's pools: the prefabs its hazards use get an idle instance before play.
        /// </summary>
        public static void BuildPools(LevelRig rig)
        {
            if (s_PooledPrefabs.Count == 0)
            {
                return;
            }
            GameObject go = Go("Pools", rig.Root);
            SpawnPoolObjects spawn = Add<SpawnPoolObjects>(go);
            spawn.PoolsObjects = new GameObject[0];
            SetSpawnPoolValue value = Add<SetSpawnPoolValue>(go);
            value.spawnPool = spawn;
            value.newValue = s_PooledPrefabs.ToArray();
        }
        #endregion

        #region Parts
        /// <summary>
        /// A shot that hurts what it falls or flies on (the golem's hit box first of all).
        /// </summary>
        private static GameObject Shot(GameObject go, float damage, StatusEffect effect)
        {
            SphereCollider sphere = Add<SphereCollider>(go);
            sphere.radius = 0.6f;
            sphere.isTrigger = true;
            Attack attack = Add<Attack>(go);
            attack.attackDamage = damage;
            attack.impactTrigger = true;
            attack.effects = new List<StatusEffectConfig> { new StatusEffectConfig { statusEffect = effect, effectDuration = 2f } };
            return go;
        }
        #endregion
    }
}
