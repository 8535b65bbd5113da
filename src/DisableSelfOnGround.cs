/*
 * While enabled, shortens the given GroundTest's interval and deactivates this object once that
 * test reports ground. Deactivation triggers OnDisable, which restores the interval saved in
 * OnEnable.
 */
using UnityEngine;

public class DisableSelfOnGround : MonoBehaviour {

	public GroundTest groundTest;
	public float groundTestsFrequency = 0.1f;

	private float oldTestsFrequency = 1f;

	void OnEnable(){
		oldTestsFrequency = groundTest.TestsFrequency;
		groundTest.TestsFrequency = groundTestsFrequency;
		
	}
	
	void Update(){

		if (groundTest.IsOnGround){
			gameObject.SetActive(false);
		}
	}

	void OnDisable(){
		groundTest.TestsFrequency = oldTestsFrequency;
	}
}
