/*
 * Each frame spins the renderer child about its local z axis at m_RotationSpeed degrees per
 * second. It also moves the projectile in world space along m_Direction at m_MoveSpeed units per
 * second.
 */
using UnityEngine;

public class BossProjectile : Projectile
{
	[Header("Boss Projectile Config")]
	public GameObject m_RendererObj;
	private Transform m_Transform;
	private Transform m_RendererTransform;

	public float m_RotationSpeed = 20;
	public Vector3 m_Direction = Vector3.left;
	public float m_MoveSpeed = 3;

	void Awake()
	{
		m_Transform = transform;
		m_RendererTransform = m_RendererObj.transform;
	}

	void Update()
	{
		m_RendererTransform.Rotate(new Vector3(0, 0, 1), m_RotationSpeed * Time.deltaTime);
		Vector3 moveimpulse = m_Direction * (m_MoveSpeed * Time.deltaTime);
		m_Transform.position += moveimpulse;
	}
}
