/*
 * Requests the configured bubble over the entity each time the effects component raises its stun
 * event, and disables itself if no effects component is assigned.
 */
using UnityEngine;

public class ShowBubbleOnStunned : MonoBehaviour
{
	public ApplyAiEffectsOnAttacked applyAiEffectsOnAttacked;
	public GameObject entity;
	public Vector3 bubbleOffset;
	public BubbleItem bubble;
	public float appearanceDelay;

	public void Awake()
	{
		if (applyAiEffectsOnAttacked == null)
		{
			enabled = false;
		}
		else
		{
			applyAiEffectsOnAttacked.OnStunned += OnStunned;
		}
	}

	void OnStunned()
	{
		BubbleManager.RequestBubble(bubble, new BubbleSettings(entity.transform, bubbleOffset, appearanceDelay, BubbleEnemyType.Arbaletriere));
	}
}
