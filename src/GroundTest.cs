/*
 * When TestsEnabled is set, Update counts down a timer and casts a ray downward on the
 * whatIsGround layers each time the interval expires. Only hits on colliders tagged Ground count.
 * SetIsOnGround raises onIsOnGroundChanged only when the result changes, and it writes the
 * animator bool after every test. TestNow and SetNextTestDelay let callers force a test or push
 * the next timed one back.
 */
using UnityEngine;

public class GroundTest : MonoBehaviour { 

	public Animator animator;
	public LayerMask whatIsGround;
	public float raycastLength = 0.2f;
	public float testsPerSec = 3f;
	public BoolEvent onIsOnGroundChanged = new BoolEvent();
	private Transform cacheTransform;
	private bool _isOnGround;
	private float timer;
	private int m_AnimIsOnGroundHash;
	/// <summary>
	/// Used by Update as the number of seconds between tests. Awake turns 1 into 1 / testsPerSec,
	/// so 3 tests per second gives about 0.333 s; a value of zero or less tests every frame.
	/// </summary>
	private float testsFrequency = 1;

	public LayerMask WhatIsGround { get { return whatIsGround; } }
	public bool IsOnGround { get { return _isOnGround; } }
	public float TestsFrequency { get { return testsFrequency; } set { testsFrequency = value; } }
	/// <summary>
	/// Defaults to false, so Update runs no tests until a caller enables it; TestNow works
	/// regardless.
	/// </summary>
	public bool TestsEnabled { get; set; }

	private void Awake()
	{
		cacheTransform = transform;
		testsFrequency /= testsPerSec;
		
		m_AnimIsOnGroundHash = Animator.StringToHash("isOnGround");
	}

	private void OnStart()
	{
		_isOnGround = animator.GetBool(m_AnimIsOnGroundHash);
	}
	
	private void Update()
	{
		// Don't check stuff if the flag "TestsEnabled" is false
		if (!TestsEnabled)
			return;

		// No need to manage next test timing if the frequency is zero
		if (testsFrequency > 0)
		{
			// Can't do tests yet
			timer -= Time.deltaTime;
			if (timer > 0f)
				return;
			
			// Reset the counter for next tests
			timer = testsFrequency;
		}
		
		CheckGroundRaycast();
	}

	public void CheckGroundRaycast()
	{
		float offset = 0.1f;
		Vector3 raycastStart = cacheTransform.position;
		// Starting 0.1 above the pivot and extending the ray by the same 0.1 keeps its reach below
		// the pivot equal to raycastLength.
		raycastStart.y += offset;
			
		Debug.DrawLine(raycastStart, cacheTransform.position + -Vector3.up * (raycastLength + offset), Color.white, 0.5f);
		
		RaycastHit hit;
		var isOnGround = Physics.Raycast(raycastStart, -Vector3.up, out hit, raycastLength + offset, whatIsGround);
		// The && operator keeps hit.collider from being read after a miss.
		var isOnGroundByTag = isOnGround && hit.collider.CompareTag("Ground");
		
		SetIsOnGround(isOnGroundByTag);
	}

	public void SetIsOnGround(bool isOnGround)
	{
		if (isOnGround != _isOnGround)
		{
			// Listeners run before _isOnGround changes, so reading IsOnGround inside them gives
			// the old value.
			onIsOnGroundChanged.Invoke(isOnGround);
			_isOnGround = isOnGround;
		}

		if (animator.isActiveAndEnabled)
		{
			animator.SetBool(m_AnimIsOnGroundHash, isOnGround); 
		}
	}

	public void SetNextTestDelay(float time)
	{
		// Only delays the timed tests in Update, by overwriting the countdown.
		timer = time;
	}

	public void TestNow()
	{
		CheckGroundRaycast();
	}
}
