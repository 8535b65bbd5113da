/*
 * When enabled with autoClean, starts a coroutine that waits duration seconds of scaled time and
 * then hands the object to Pools.Send.
 */
using System.Collections;
using UnityEngine;

public class Effect : MonoBehaviour {

	public bool autoClean = true;
	public float duration = 1f;
	
	void OnEnable () {
		if (autoClean)
		{
			CleanDelayed(duration);
		}
	}

	public void CleanDelayed(float duration){
		StartCoroutine(CleanDelayedCo(duration));
	}

	IEnumerator CleanDelayedCo(float duration)
	{
		yield return new WaitForSeconds(duration);
		Pools.Send(gameObject, true);
	}
}
