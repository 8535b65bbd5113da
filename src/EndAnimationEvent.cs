/*
 * Turns a call to OnAnimationEnd into an invoke of the OnEnd listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class EndAnimationEvent : MonoBehaviour
{
	public UnityEvent OnEnd;

	public void OnAnimationEnd()
	{
		OnEnd.Invoke();
	}
}
