/*
 * Moves a body at constant speed using unscaled time, so it keeps moving when Time.timeScale is
 * slowed or zero.
 */
using UnityEngine;

public class UnscaledAutoMove : MonoBehaviour
{
	public Vector3 direction;
	public float speed;
	public ControllableCharacter character;
	public Rigidbody rigidbody_;

	private Vector3 movement;
	private Transform bodyTransform;

	private void OnEnable()
	{
		character.UpdateType = ControllableCharacter.EUpdateType.UnscaledTime;
		rigidbody_.isKinematic = true;
		rigidbody_.interpolation = RigidbodyInterpolation.None;
		// Direction and speed are read only on enable, and Translate moves along the body's local
		// axes.
		movement = direction.normalized * speed;
		bodyTransform = rigidbody_.transform;
	}

	public void Update()
	{
		bodyTransform.Translate(movement * Time.unscaledDeltaTime);
	}
}
