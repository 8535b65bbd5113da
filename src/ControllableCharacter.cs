/*
 * Drives a rigidbody character that a caller steers by calling Move with an input vector and a
 * jump flag. Move first casts a ray below the collider to refresh m_Grounded and can snap the body
 * down onto the hit. Then, when grounded or when air control is on, it adds an acceleration,
 * clamps X and Z speed and flips the body to match the input. FixedUpdate copies the grounded flag
 * and vertical speed into the animator. A jump is only taken when that animator Ground flag agrees
 * with m_Grounded.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ControllableCharacter : MonoBehaviour
{
	public enum EUpdateType { ScaledTime, UnscaledTime }
	
	/// <summary>
	/// Chooses which delta time GetDeltaTime returns for the acceleration step in Move.
	/// </summary>
	public EUpdateType UpdateType { get { return m_UpdateType; } set { m_UpdateType = value; } }
	public bool IsFacingRight{ get{ return m_IsFacingRight; } }
	public float MaxSpeedX { get { return m_MaxSpeedX; } set { m_MaxSpeedX = value; } }
	public float MaxSpeedZ { get { return m_MaxSpeedZ; } set { m_MaxSpeedZ = value; } }

	/// <summary>
	/// Awake copies only MaxSpeedZMobile into MaxSpeedZ; this class exposes the editor value but
	/// never applies it.
	/// </summary>
	public float MaxSpeedZEditor { get { return m_MaxSpeedZEditor; } }
	public float MaxSpeedZMobile { get { return m_MaxSpeedZMobile; } }

	
	[SerializeField] private bool m_IsFacingRight   = true;
	public bool debugLogs;
	[SerializeField] private float m_MaxSpeedX = 10f;
	[SerializeField] private float m_MaxSpeedZEditor = 10f;
	[SerializeField] private float m_MaxSpeedZMobile = 13f;
	[SerializeField] private float m_Acceleration = 30f;
	[SerializeField] private float m_JumpForce = 400f;
	[SerializeField] private float m_GroundCheckDistance = 0.1f;
	[SerializeField] private float m_GroundCheckOffsetY = 0.01f;
	[SerializeField] private bool m_StickToGround = true;
	[SerializeField] private Animator m_Anim;
	[SerializeField] private Collider m_Collider;
	[SerializeField] private FlipAbstract m_FlipBody;
	[SerializeField] private bool m_AirControl;
	[SerializeField] private LayerMask m_WhatIsGround;
	[SerializeField] private bool m_AnimatorLogWarnings;

	private bool m_Grounded;
	private Rigidbody m_Rigidbody;
	private float m_GroundHitDistance;
	private Transform m_CacheTransform;
	private RaycastHit hitInfo;
	private Vector3 groundEulerAngles;
	private Transform rendererTransform;
	private EUpdateType m_UpdateType = EUpdateType.ScaledTime;

	private int m_AnimGroundHash;
	private int m_AnimSpeedHash;
	private int m_AnimVSpeedHash;
	/// <summary>
	/// Z speed limit used by Move; Awake seeds it from m_MaxSpeedZMobile and MaxSpeedZ can replace
	/// it.
	/// </summary>
	private float m_MaxSpeedZ;

	private void Awake()
	{
		m_AnimGroundHash = Animator.StringToHash("Ground");
		m_AnimSpeedHash = Animator.StringToHash("Speed");
		m_AnimVSpeedHash = Animator.StringToHash("vSpeed");
		m_CacheTransform = transform;

		// Adds an Animator when none is assigned, so the animator calls below and in Move have a
		// target.
		if (m_Anim == null)
		{
			m_Anim = gameObject.AddComponent<Animator>();
		}

		m_Rigidbody = GetComponent<Rigidbody>();
		// Frozen rotation keeps the body upright for the ground ray along -transform.up and the
		// relative force in Move.
		m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		m_Anim.logWarnings = m_AnimatorLogWarnings;

		// Starts grounded until the first Move call casts the ground ray.
		m_Grounded = true;
		m_MaxSpeedZ = m_MaxSpeedZMobile;
	}

	private void FixedUpdate()
	{
		// Move's jump check reads this Ground bool back, so it can lag m_Grounded by up to one
		// physics step.
		m_Anim.SetBool(m_AnimGroundHash, m_Grounded);
		m_Anim.SetFloat(m_AnimVSpeedHash, m_Rigidbody.velocity.y);
	}

	private float GetDeltaTime()
	{
		if (m_UpdateType == EUpdateType.UnscaledTime)
		{
			return Time.unscaledDeltaTime;
		}
		return Time.deltaTime;
	}

	public void Move(Vector3 move, bool jump)
	{
		CheckGroundStatus();

		// check whether conditions are right to allow sticking
		if (m_Grounded && m_StickToGround)
		{
			StickToGround();
		}

		if (m_Grounded || m_AirControl)
		{
			Vector3 velocity = m_Rigidbody.velocity;
			
			if (debugLogs) { Debug.Log("velocity: " + velocity); }

			// reset velocity if direction changed (required for analog sticks)
			if (Mathf.Sign(velocity.x) != Mathf.Sign(move.x))
				velocity.x = 0.0f;

			// As with X above, Mathf.Sign treats 0 as positive. With a move.z of 0, a velocity.z
			// of -3 is cleared while +3 is kept.
			if (Mathf.Sign(velocity.z) != Mathf.Sign(move.z))
				velocity.z = 0.0f;

			m_Rigidbody.velocity = velocity;

			float maxSpeedZ = m_MaxSpeedZ;

			// Adds a velocity change along local axes equal to input × m_Acceleration × max speed
			// × delta time. For example, move.x 1, acceleration 30, max 10 and delta 0.02 add 6
			// units/s to X per call.
			m_Rigidbody.AddRelativeForce(new Vector3(move.x * m_Acceleration * m_MaxSpeedX, 0, move.z * m_Acceleration * maxSpeedZ) * GetDeltaTime(), ForceMode.VelocityChange);
			velocity = m_Rigidbody.velocity;

			float velocityAbsX = Mathf.Abs(velocity.x);
			float velocityAbsZ = Mathf.Abs(velocity.z);

			// Clamping uses the normalized full velocity, Y included, so an axis over its limit is
			// set to its share of the direction times the limit. For example, (12, 0, 0) with max
			// X 10 becomes 10, while any nonzero Y or Z gives less than 10.
			velocity.x = velocityAbsX > m_MaxSpeedX ? velocity.normalized.x * m_MaxSpeedX : velocity.x;
			velocity.z = velocityAbsZ > maxSpeedZ ? velocity.normalized.z * maxSpeedZ : velocity.z;

			float moveMagnitude = Mathf.Abs(move.magnitude);
			// Speed is only updated while there is input or both horizontal speeds, measured
			// before clamping, are at most 0.1. It therefore holds its last value while the body
			// coasts to a stop.
			if (moveMagnitude != 0.0f || (velocityAbsX <= 0.1f && velocityAbsZ <= 0.1f))
			{
				m_Anim.SetFloat(m_AnimSpeedHash, moveMagnitude);
			}

			m_Rigidbody.velocity = velocity;

			UpdateFlip(move.x);
		}

		// jump if on the ground and animator allows to jump
		if (m_Grounded && jump && m_Anim.GetBool(m_AnimGroundHash))
		{
			// Clearing both the flag and the animator bool blocks a second jump until the next
			// ground ray and the next FixedUpdate set them again.
			m_Grounded = false;
			m_Anim.SetBool(m_AnimGroundHash, false);
			// Uses the default ForceMode.Force, so the lift depends on the body's mass and on the
			// physics step.
			m_Rigidbody.AddForce(new Vector3(0, m_JumpForce, 0));
		}
	}

	public void UpdateFlip(float moveX)
	{
		// Zero input leaves facing unchanged; only input opposite the current facing toggles it
		// and calls FlipX once.
		if ((moveX > 0 && !m_IsFacingRight) || (moveX < 0 && m_IsFacingRight))
		{
			m_IsFacingRight = !m_IsFacingRight;
			m_FlipBody.FlipX();
		}
	}

	private void StickToGround()
	{
		// Lowers the body so the collider bottom ends 0.001 above the hit, because the ray starts
		// m_GroundCheckOffsetY above that bottom. For example, a hit at 0.05 with offset 0.01
		// moves the body down 0.039, leaving 0.04 − 0.039 = 0.001.
		m_CacheTransform.position -= m_CacheTransform.up * (m_GroundHitDistance - m_GroundCheckOffsetY - 0.001f);
	}

	private void CheckGroundStatus()
	{
		Vector3 raycastStart = m_Collider.bounds.center;
		// Starts the ray m_GroundCheckOffsetY above the bottom of the collider bounds, so it
		// reaches m_GroundCheckDistance minus that offset below the bottom (0.1 − 0.01 = 0.09).
		raycastStart.y -= m_Collider.bounds.extents.y - m_GroundCheckOffsetY;

		if (Physics.Raycast(raycastStart, -m_CacheTransform.up, out hitInfo, m_GroundCheckDistance, m_WhatIsGround))
		{	
			// StickToGround, which Move calls right after this check, uses this distance.
			m_GroundHitDistance = hitInfo.distance;
			m_Grounded = true;
		}
		else
		{
			m_Grounded = false;
		}
	}

}
