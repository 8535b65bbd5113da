/*
 * When an attack with the configured id arrives and a bubble is assigned, requests that bubble
 * over the entity at the given offset after the appearance delay.
 */
using UnityEngine;

public class ShowBubbleOnAttacked : ReactToAttackHandler
{
	public GameObject entity;
	public Vector3 bubbleOffset;
	public BubbleItem bubble;
	public AttackId attackId;
	public float appearanceDelay;

	public override void OnAttacked (Attack attack)
	{
		if (attack.Id == attackId && bubble != null)
		{
			BubbleManager.RequestBubble(bubble, new BubbleSettings(entity.transform, bubbleOffset, appearanceDelay, BubbleEnemyType.Arbaletriere));
		}
	}
}
