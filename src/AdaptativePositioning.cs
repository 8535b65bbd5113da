/*
 * Shifts this object once, on Awake, by a share of positionOffset. The share depends on where the
 * screen's aspect ratio lies between two configured ratios: 0% at the start ratio, 100% at the end
 * ratio, and no shift outside that range.
 */
using UnityEngine;

public class AdaptativePositioning : MonoBehaviour
{
	[Header("> Apply 0% of offset at this ratio (recommended: 2.1654:1)")]
	public Vector2 startApplyRatio;
	[Header("> Apply 100% of offset at this ratio (recommended: 4:3)")]
	public Vector2 endApplyRatio;

	public bool enableOffset = true;
	public Vector3 positionOffset = new Vector3(0, 0, 0);

	void Awake()
	{
		if (enableOffset)
		{
			SetOffsetPosition();
		}
	}

	private void SetOffsetPosition()
	{
		float screenRatio = (float)Screen.width / (float)Screen.height;
		float minRatio = startApplyRatio.x / startApplyRatio.y;
		float maxRatio = endApplyRatio.x / endApplyRatio.y;

		//=== Ratio is out of offset range ===
		bool inRange = screenRatio >= minRatio && screenRatio <= maxRatio || screenRatio <= minRatio && screenRatio >= maxRatio;
		// The range test accepts either ordering, so the start ratio may be wider or narrower than
		// the end ratio.
		if (!inRange)
		{
			return;
		}

		//=== Offset ratio from 0 to 1 ===
		float distanceToMin = minRatio - screenRatio;
		float totalDistance = minRatio - maxRatio;
		// Example: start 2.1654, end 4:3 (1.3333), screen 16:9 (1.7778) gives 0.3876 / 0.8321,
		// about 0.466 of the offset.
		float diffActual = distanceToMin / totalDistance;

		//=== Offset actual  ===
		Vector3 offset = positionOffset * diffActual;

		//=== Set new position  ===
		transform.position = transform.position + offset;
	}
}
