/*
 * Bundles the target, speed and optional Z-rotation range for a Bezier move.
 */
using UnityEngine;

public struct BezierConfig {

	public Vector3 targetPosition;
	public float speed;
	public bool enableRotationEffect;
	public float startAngleZ;
	public float endAngleZ;
}
