/*
 * Drives a behavior tree's destroy countdown. Enabling sets the countdown value high. Touching any
 * object on the explode layers other than its own body, or calling Explode, starts the countdown
 * at zero and hides the mesh.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public class TriggerAIExplosion : MonoBehaviour
{
	public GameObject selfBody;
	public MeshRenderer meshRenderer;
	public BehaviorTree AI;
	public LayerMask explodeOnLayers;
	public bool disableCountdown = true;

	void Start ()
	{
		
	}

	private void OnEnable()
	{
		AI.SetVariableValue("countdownBeforeDestroy", 1000f);
	}

	void OnTriggerEnter (Collider other)
	{
		GameObject otherObj = other.gameObject;

		if (otherObj == selfBody)
		{
			return;
		}

		if (explodeOnLayers.IsInMask(otherObj.layer))
		{
			Explode();
		}
	}

	public void Explode()
	{
		AI.SetVariableValue("countdownStarted", true);
		AI.SetVariableValue("countdownBeforeDestroy", 0f);
		meshRenderer.enabled = false;
	}
}
