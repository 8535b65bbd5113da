/*
 * Keeps a shadow at a fixed world height under a moving emitter and grows it as the emitter rises.
 * LateUpdate works only in frames where the emitter's world Y has changed. It then resets the
 * shadow's Y, mirrors its local X offset when the renderer's flip differs from its initial flip,
 * and rescales it from its original scale.
 */
using UnityEngine;

public class ShadowBehavior : MonoBehaviour
{
	[SerializeField]
	private GameObject shadowEmitter;
	[SerializeField]
	private float offsetPosY;
	public SpriteRenderer m_Renderer;
	public float offsetPosX;

	private Transform shadowTransform;
	private Transform shadowEmitterTransform;

	private Vector3 originLocalScale;
	private Vector3 originLocalPosition;

	private float emitterStartPosY;
	/// <summary>
	/// Starts at -1, so the first LateUpdate runs unless the emitter sits at exactly -1.
	/// </summary>
	private float oldShadowEmitterPosY = -1f;
	private float startPosX;
	private float oldPosX;
	private bool initialFlipX;

	[SerializeField]
	private float startScaleAtEmitterY = 0.8f;
	[SerializeField]
	private float scaleAmountByYUnit = 0.1f;

	private void Start()
	{
		shadowTransform = transform;
		originLocalScale = shadowTransform.localScale;
		originLocalPosition = shadowTransform.localPosition;

		shadowEmitterTransform = shadowEmitter.transform;

		// The emitter's world Y minus its local Y, captured once; for example, world 3 and local 1
		// give 2, and the shadow height is built from this each frame.
		emitterStartPosY = shadowEmitterTransform.position.y - shadowEmitterTransform.localPosition.y;

		if (m_Renderer != null)
		{
			initialFlipX = m_Renderer.flipX;
			startPosX = shadowTransform.localPosition.x;
		}
	}

	private void LateUpdate()
	{
		if (shadowEmitterTransform.position.y == oldShadowEmitterPosY)
		{
			return;
		}

		oldShadowEmitterPosY = shadowEmitterTransform.position.y;

		Vector3 newPos = shadowTransform.position;
		// Shadow Y is the emitter base plus the shadow's original local Y plus the offset, for
		// example 2 + 0.1 + 0.05 = 2.15, however high the emitter goes.
		newPos.y = emitterStartPosY + originLocalPosition.y + offsetPosY;
		shadowTransform.position = newPos;

		if (m_Renderer != null && offsetPosX != 0f)
		{
			Vector3 newLocalPos = shadowTransform.localPosition;
			// If the flip matches its initial state, X is (start + offset); otherwise that value
			// is negated. For example, start 0.2 and offset 0.1 give 0.3 or -0.3.
			newLocalPos.x = (startPosX + offsetPosX) * (initialFlipX == m_Renderer.flipX ? 1 : -1);

			if (newLocalPos.x != oldPosX)
			{
				shadowTransform.localPosition = newLocalPos;
				oldPosX = newLocalPos.x;
			}
		}

		float emitterPosY = shadowEmitterTransform.position.y;
		float scale = 1f;

		if (emitterPosY > startScaleAtEmitterY)
		{
			// Example: an emitter at 2.8 with a threshold of 0.8 and 0.1 per unit gives a scale of
			// 1.2. At or below the threshold the scale stays 1.
			scale += (emitterPosY - startScaleAtEmitterY) * scaleAmountByYUnit;
		}

		shadowTransform.localScale = scale * originLocalScale;
	}
}
