/*
 * Attack carried by a projectile. With m_ImpactOnCollision set, entering a trigger on a layer in
 * m_CollisionMask raises onImpact and deactivates the object. Through Attack.OnDisable, that
 * deactivation raises onAttackFinished and turns off the collider.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Projectile))]
public class ProjectileAttack : Attack
{
	[Header("Projectile Attack")]
	[SerializeField]
	private bool m_ImpactOnCollision;
	[SerializeField]
	private LayerMask m_CollisionMask;

	private Projectile projectile;

	public UnityEvent onStartShoot = new UnityEvent();
	public UnityEvent onImpact = new UnityEvent();

	public Projectile Projectile { get { return projectile; } }

    protected override void Awake()
    {
        base.Awake();
        projectile = GetComponent<Projectile>();
    }

	void OnTriggerEnter(Collider aCollider)
	{
		if(m_ImpactOnCollision && LayerMaskExtensions.IsInMask(m_CollisionMask, aCollider.gameObject.layer))
		{
			onImpact.Invoke();
			gameObject.SetActive(false);
		}
	}
}
