/*
 * Listens to the effects component's burn event and requests one of two bubbles over the entity,
 * chosen by whether the burn could apply.
 */
using UnityEngine;

public class ShowBubbleOnBurned : MonoBehaviour
{
	public ApplyAiEffectsOnAttacked applyAiEffectsOnAttacked;
	public GameObject entity;
	public Vector3 bubbleOffset;
	public BubbleItem bubbleCanBurn;
	public BubbleItem bubbleCantBurn;
	public float appearanceDelay;

	public void Awake()
	{
		// Without an effects component there is no event to listen to, so this component disables
		// itself and the handler is never subscribed.
		if (applyAiEffectsOnAttacked == null)
		{
			enabled = false;
		}
		else
		{
			applyAiEffectsOnAttacked.OnBurned += OnBurned;
		}
	}

	void OnBurned(bool canBurn)
	{
		if (canBurn)
		{
			BubbleManager.RequestBubble(bubbleCanBurn, new BubbleSettings(entity.transform, bubbleOffset, appearanceDelay, BubbleEnemyType.Arbaletriere));
		}
		else
		{
			BubbleManager.RequestBubble(bubbleCantBurn, new BubbleSettings(entity.transform, bubbleOffset, appearanceDelay, BubbleEnemyType.Arbaletriere));
		}
	}
}
