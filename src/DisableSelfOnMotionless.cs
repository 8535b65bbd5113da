/*
 * Each frame, counts consecutive frames with zero body velocity; any motion resets the count. Once
 * the count reaches nbFramesToReach, it can force an immediate ground test. If that test passes,
 * or is skipped, it invokes onDisabled and then deactivates the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class DisableSelfOnMotionless : MonoBehaviour {

	public Rigidbody body;
	public GroundTest groundTest;

	private int frameCount;

	public int nbFramesToReach = 3;
	public bool testIsOnGround = true;
	public float groundTestsFrequency = 0.1f;

	public UnityEvent onDisabled = new UnityEvent();

	void OnEnable(){
		frameCount = 0;
	}

	void Update(){

		bool shouldDisable = false;
		
		// Unity's Vector3 equality tolerates tiny differences, so near-zero velocity counts too.
		if (body.velocity == Vector3.zero){
			frameCount++;
			
			// With nbFramesToReach 3, the third still frame triggers; while off the ground, the
			// test repeats every later still frame.
			if (frameCount >= nbFramesToReach){
				shouldDisable = true;

				if (testIsOnGround){
					groundTest.TestNow();
					if (!groundTest.IsOnGround){
						shouldDisable = false;
					}
				}
				
				if (shouldDisable){
					// Listeners run before deactivation, while the object is still active.
					onDisabled.Invoke();
					gameObject.SetActive(false);
				}
			}
		}
		else{
			frameCount = 0;
		}
	}

	void OnDisable(){
		
	}
}
