/*
 * Enabling starts a coroutine that walks the waves in order and treats each wave's children as
 * fireball destinations. Each destination that lies near the NavMesh gets a pooled fireball raised
 * to startFallTransform's height. Update lowers every falling fireball at fireballFallSpeed until
 * it reaches this object's height, then plays the destroy effects and returns it to its pool. Once
 * spawning is over and nothing is falling, the rain sends itself back through Pooled. Interrupt,
 * which also runs on disable, stops spawning and returns every falling fireball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class FireRain : MonoBehaviour 
{
	public float areaOfEffect = 3;
	[Space(10)]
	public GameObject fireballPrefab;
	public float fireballFallSpeed = 2;
	public Transform startFallTransform;
	public Transform lookAtTargetDirection;
	public float fireballMaxDistanceNavMesh = 0.2f;
	public ParticleSystemPlayer fireballDestroyFXPlayer;
	public Vector3 fireballDestroyFXOffset;
	public Effect sparkEffect;
	public Vector3 sparkEffectOffset;

	[Space(10)] 
	public FireRainWave[] waves = new FireRainWave[0];
	
	private Pool sparkEffectPool;
	private Coroutine fireRainCoroutine;
	/// <summary>
	/// Shared by the coroutine, which adds fireballs, and by Update and ClearFallingFireballs,
	/// which remove them.
	/// </summary>
	private List<Transform> fireballsFalling = new List<Transform>();
	private Pool fireballPool;
	private Transform cacheTransform;
	/// <summary>
	/// True while waves are still spawning; Update only returns the rain to its pool once this is
	/// false and the list is empty.
	/// </summary>
	private bool firing;
	
	public bool IsPlaying => fireRainCoroutine != null;

	void Awake()
	{
		cacheTransform = transform;
		fireballPool = Pools.GetPool(fireballPrefab, true);
		sparkEffectPool = Pools.GetPool(sparkEffect.gameObject, true);
	}

	void OnEnable()
	{
		StartFireRain();
	}
	
	void Update()
	{
		var delta = fireballFallSpeed * Time.deltaTime;
		
		// Walks backwards so RemoveAt does not skip the next entry.
		for (int i = fireballsFalling.Count - 1; i >= 0; i--)
		{
			Transform fireball = fireballsFalling[i];
			
			if (fireball.position.y <= cacheTransform.position.y)
			{
				PlayDestroyFireballFX(fireball);
				fireballsFalling.RemoveAt(i);
				fireballPool.PutObject(fireball.gameObject);
			}
			else
			{
				var pos = fireball.position;
				// Clamps to the landing height, so the fireball lands exactly there and is removed
				// on the following frame. For example, speed 2 and delta 0.5 lower it by 1 per
				// frame.
				pos.y = Mathf.Max(fireball.position.y - delta,cacheTransform.position.y);
				fireball.position = pos;
			}
		}

		if (!firing && fireballsFalling.Count == 0)
		{
			// Only objects carrying a Pooled component send themselves back.
			var pooled = GetComponent<Pooled>();
			if (pooled != null)
			{
				pooled.SendBackToPool();
			}
		}
	}

	public void StartFireRain()
	{
		// Ignores a second start while waves are running.
		if (fireRainCoroutine == null)
		{
			fireRainCoroutine = this.StartCoroutine(StartFireRainCoroutine());
		}
	}

	private IEnumerator StartFireRainCoroutine()
	{
		firing = true;
		
		foreach (var wave in waves)
		{
			WaitForSeconds nextFireballDelay = new WaitForSeconds(wave.nextFireballDelay);
			Transform waveTransform = wave.transform;
			
			// Enumerating a Transform yields its direct children; each child is one destination.
			foreach (Transform fireballDestinationTransform in waveTransform)
			{
				Vector3 fireballPos = fireballDestinationTransform.position;
				// Y is dropped before sampling, so each destination is tested at height 0 within
				// fireballMaxDistanceNavMesh.
				fireballPos.y = 0;
				
				NavMeshHit hit;
				if (NavMesh.SamplePosition(fireballPos, out hit, fireballMaxDistanceNavMesh, NavMesh.AllAreas))
				{
					// The fireball keeps the destination's X and Z, not the sampled NavMesh point.
					GameObject fireball = fireballPool.GetObject();
					if (fireball != null)
					{
						Transform fireballTransform = fireball.transform;

						fireballPos.y = startFallTransform.position.y;
						fireballTransform.position = fireballPos;

						fireballsFalling.Add(fireballTransform);
					}
					else
					{
						Debug.LogWarning("Unable to get a Fireball from Pool");
					}
				}
				
				// The delay is waited even when sampling failed, so skipped destinations still
				// take time.
				yield return nextFireballDelay;
			}
			
			yield return new WaitForSeconds(wave.nextWaveDelay);
		}

		// Reset on completion so IsPlaying turns false and StartFireRain can run again.
		fireRainCoroutine = null;
		firing = false;
	}

	public void Interrupt()
	{
		if (fireRainCoroutine != null)
		{
			StopCoroutine(fireRainCoroutine);
			fireRainCoroutine = null;
			firing = false;
		}
		// Fireballs still falling after the last wave are cleared too.
		ClearFallingFireballs();
	}

	private void ClearFallingFireballs()
	{
		for (int i = fireballsFalling.Count - 1; i >= 0; i--)
		{
			// Only landed fireballs get the destroy effects; ones still in the air are returned
			// silently.
			if (fireballsFalling[i] != null)
			{
				if (fireballsFalling[i].position.y <= cacheTransform.position.y)
				{
					PlayDestroyFireballFX(fireballsFalling[i]);
				}
				fireballPool.PutObject(fireballsFalling[i].gameObject);
				fireballsFalling.RemoveAt(i);
			}
		}
		
		// Null entries are skipped by the loop and removed here.
		fireballsFalling.Clear();
	}

	private void PlayDestroyFireballFX(Transform fireball)
	{
		Vector3 fxPos = fireball.position + fireballDestroyFXOffset;
		fireballDestroyFXPlayer.Play(fxPos);
		
		fxPos = fireball.position + sparkEffectOffset;
		var sparkObj = sparkEffectPool.GetObject();
		sparkObj.transform.position = fxPos;
	}

	/// <summary>
	/// Turns this object about the world up axis so that the horizontal direction from
	/// lookAtTargetDirection to this object matches the direction from the target.
	/// </summary>
	public void LookAtTarget(GameObject target)
	{
		// Can run before Awake has cached the transform.
		if (cacheTransform == null)
		{
			cacheTransform = transform;
		}
		
		Vector3 fireRainDirection = (cacheTransform.position - lookAtTargetDirection.position).normalized;
		Vector3 fireRainToTarget = (cacheTransform.position - target.transform.position).normalized;
		fireRainDirection.y = 0;
		fireRainToTarget.y = 0;
		
		if (fireRainDirection != fireRainToTarget)
		{
			float angle = Vector3.Angle(fireRainToTarget, fireRainDirection);
			// Vector3.Angle is unsigned, so the sign of the cross product's Y picks the turn
			// direction that brings fireRainDirection onto fireRainToTarget. For example, a target
			// direction along X and a direction along Z give a Y of −1 and a +90 turn.
			if (Vector3.Cross(fireRainToTarget, fireRainDirection).y > 0)
			{
				angle = -angle;
			}
			cacheTransform.RotateAround(cacheTransform.position , Vector3.up, angle);
		}
	}
	
	private void OnDisable()
	{
		Interrupt();
	}
}
