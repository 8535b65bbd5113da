/*
 * Base class for hitbox attacks. Each frame, Update copies the impactTrigger flag onto the
 * collider, so animation can switch the hitbox on and off. Each enable runs the OnAttackEnabled
 * hook, plays sound and takes a new token id from a counter shared by all attacks. Subclasses
 * override the enable and disable hooks, GetAttackDirection and CalculateAppliedForce. Disabling
 * the GameObject raises onAttackFinished and turns the collider off.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class Attack : MonoBehaviour
{
    public const string TagName = "Attack";

	public Vector2 attackImpactForce = new Vector2(3, 1);
	public bool overridePreviousForces = true;
	public Vector2 maxAngles = new Vector2(30,30);
	public float attackDamage = 10f;
	[System.Serializable]
	public struct MinMaxValue
	{
		public float Min;
		public float Max;

		public float GetRandomValue()
		{
			// Random.Range with float arguments can return Min or Max itself, and equal values
			// give a fixed extra force.
			return UnityEngine.Random.Range(Min, Max); 
		}
	}
	public MinMaxValue additionalRandomForceX;
	public MinMaxValue additionalRandomForceY;

	/// <summary>
	/// Static, so token ids rise across every Attack instance; each EnableAttack or OnEnable takes
	/// the next one.
	/// </summary>
	private static int globalAttackId = 0;

	public enum AttackType
	{
		/// <summary>
		/// The default attack stick, move.
		/// </summary>
		SimpleHit = 0,
		Projection = 1,
		/// <summary>
		/// The fast projection is like a simple projection but disables the oneOnCollision flag of the other body. For projectiles.
		/// </summary>
		FastProjection = 2,
        /// <summary>
        /// The attack takes a grabbable and grabs it
        /// </summary>
        Grabbed = 3,

		EffectOnly = 4,

		None = 5,
		/// <summary>
		/// The heavy hit. Enables BigKnockBack flag of a link.
		/// </summary>
		HeavyHit = 6,
	}

	[Space(10)]
    public AttackId id;
    public AttackType attackType;
	public Effect impactEffectPrefab;
	public List<StatusEffectConfig> effects;
	public int generatedRage;
	public int generatedComboPoints;

	[Header("Sound")]
	public AudioSource audioSource;
	public AudioClipList audioClips;
	public ulong audioDelay;

    [HideInInspector]
    public UnityEvent onAttackFinished = new UnityEvent();

	[HideInInspector]
	public UnityEvent onHitCountChanged = new UnityEvent();

	[Header("Animation Parameters for the attack")]
	public bool impactTrigger;

	protected Collider _collider;
    protected Rigidbody _rigidbody;

    private int tokenId;
	
	protected Transform cacheTransform;
	protected Transform bodyTransform;

	private int m_HitCount;

	public bool debug;
	
	public int HitCount
	{
		get { return m_HitCount; }
		set
		{
			// Raises onHitCountChanged on every assignment, including the reset to 0 in
			// OnAttackDisabled.
			m_HitCount = value;
			onHitCountChanged.Invoke();
		}
	}

	public AttackId Id { get { return id; } }

	public int TokenId { get { return tokenId; } }
	
	public Collider Collider { get { return _collider; } }

	public Rigidbody Rigidbody
    {
        get
        {
			return _rigidbody ?? GetComponentInParent<Rigidbody> ();
        }
    }

	protected Vector3 forward;
	protected Vector3 userControlDirection;

	public virtual bool IsActive
	{
		get { return true; }
	}

	protected virtual void Awake()
	{
		gameObject.tag = TagName;

		_collider = GetComponent<Collider>();
		if (_rigidbody == null)
		{
			_rigidbody = GetComponentInParent<Rigidbody> ();
		}

		cacheTransform = transform;

		if (_rigidbody)
		{
			bodyTransform = _rigidbody.transform;
			// Multiplying by lossyScale.x makes forward point along -right for a mirrored body
			// with a negative x scale.
			forward = Vector3.Normalize(bodyTransform.right * bodyTransform.lossyScale.x);
		}
		else
		{
			forward = Vector3.Normalize(cacheTransform.right * cacheTransform.lossyScale.x);
		}
	}

	protected virtual void Update()
	{
		TriggerImpact();
	}

	protected virtual void OnEnable()
	{
		UpdateTokenId(); 
	}

	protected virtual void TriggerImpact()
	{
		// Acts only on a change, so the collider toggles and the hooks run once per transition
		// rather than every frame.
		if (impactTrigger)
		{
			if (!_collider.enabled)
			{
				EnableAttack();
			}
		}
		else
		{
			if (_collider.enabled)
			{
				DisableAttack();
			}
		}
	}

	public void SetActive(bool aActive)
	{
		gameObject.SetActive(aActive);
		// Keeps impactTrigger in step with activation, so the next Update enables the collider on
		// activation instead of switching it back off.
		impactTrigger = aActive;
	}

	public void EnableAttack()
	{
		_collider.enabled = true;
		OnAttackEnabled();
		UpdateTokenId();
	}

	public void DisableAttack()
	{
		_collider.enabled = false;
		OnAttackDisabled();
	}

	protected virtual void OnAttackEnabled()
	{
		if(audioSource != null)
		{
			audioSource.Play(audioDelay);
		}
		if(audioSource != null && audioClips != null)
		{
			AudioClip clip = audioClips.GetRandomClip();
			if(clip != null)
			{
				audioSource.PlayOneShot(clip);
			}
		}
	}

	protected virtual void OnAttackDisabled()
	{
		HitCount = 0;
	}

	protected void UpdateTokenId()
	{
        tokenId = ++globalAttackId;
    }

	protected virtual void OnDisable()
	{
		onAttackFinished.Invoke ();
        // End of attack, the collider should be disabled
        if (_collider != null)
        {
            _collider.enabled = false;
        }
	}

	public virtual Vector3 GetAttackDirection(Transform targetTransform)
	{
		// The target direction is flattened onto the horizontal plane, then clamped against
		// forward with maxAngles.x; maxAngles.y is not read here.
		Vector3 direction = Vector3.ProjectOnPlane((targetTransform.position - cacheTransform.position).normalized, Vector3.up);
		Vector3 clampedDirection;
		if (bodyTransform != null)
		{
			clampedDirection = bodyTransform.rotation.Clamp (direction, forward, maxAngles.x); 
		}
		else
		{
			clampedDirection = cacheTransform.rotation.Clamp (direction, forward, maxAngles.x);
		}

		return clampedDirection;
	}

    public virtual Vector3 CalculateAppliedForce(Transform targetTransform)
    {
        Vector3 direction = GetAttackDirection(targetTransform);

		// Example: direction (1,0,0), attackImpactForce (3,1), both random ranges at 0 and mass 2
		// give (6,2,0). The vertical part replaces the direction's y rather than adding to it.
		Vector3 movementDirection = direction * (attackImpactForce.x + additionalRandomForceX.GetRandomValue());

		Debug.DrawRay(cacheTransform.position + Vector3.up * 0.1f, movementDirection * 100f, Color.green, 1);

		movementDirection.y = attackImpactForce.y + additionalRandomForceY.GetRandomValue();

		movementDirection = _rigidbody != null ? movementDirection * _rigidbody.mass : movementDirection;

		return movementDirection;
    }

	public bool HasStatusEffect(StatusEffect effect)
	{
		// Linear scan; an empty list returns false.
		for (int i = 0; i < effects.Count; i++)
		{
			if (effects[i].statusEffect == effect)
			{
				return true;
			}
		}
		return false;
	}

	protected virtual void OnDestroy()
	{
		StopAllCoroutines();
	}
}
