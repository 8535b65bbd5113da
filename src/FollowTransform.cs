/*
 * Each LateUpdate, places this object at the target's position plus a world-space offset.
 */
using UnityEngine;
using Random=UnityEngine.Random;

public class FollowTransform : MonoBehaviour
{
	[SerializeField] public Transform targetTransform;
	public Vector3 offset;
	
	private Transform cacheTransform;
	
	private void Awake()
	{
		// With no target at startup the component disables itself, so LateUpdate does not run.
		if (targetTransform == null)
		{
			enabled = false;
		}
		
		cacheTransform = transform;
	}
	
	private void LateUpdate()
	{
		cacheTransform.position = targetTransform.position + offset;
	}
}
