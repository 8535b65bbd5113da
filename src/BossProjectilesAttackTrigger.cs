/*
 * When a collider on a layer in TriggerLayerMask enters the box, takes one pooled projectile for
 * each true entry in Pattern. Each one is placed at its slot's z offset across the box depth and
 * parented to the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class BossProjectilesAttackTrigger : MonoBehaviour
{
	public List<bool> Pattern = new List<bool>();
	public GameObject ProjectilePrefab;
	public int NbProjectiles;

	public LayerMask TriggerLayerMask;
	
	private BoxCollider m_BoxCollider;
	private float m_SizeZ;
	private Transform m_Transform;
	private Pool m_BossProjectilePool;

	void Awake()
	{
		m_BoxCollider = GetComponent<BoxCollider>();
		m_Transform = transform;
		// The box size is local and unscaled, and the offsets built from it are added directly to
		// world z.
		m_SizeZ = m_BoxCollider.size.z;
		m_BossProjectilePool = Pools.GetPool(ProjectilePrefab, true);
	}

	void OnTriggerEnter(Collider aOther)
	{
		if(LayerMaskExtensions.IsInMask(TriggerLayerMask, aOther.gameObject.layer))
		{
			// An empty Pattern spawns nothing and never reaches the division in
			// GetZPositionForIndex.
			for (int i = 0; i < Pattern.Count; i++)
			{
				Vector3 newPosition = m_Transform.position;
				newPosition.z += GetZPositionForIndex(i);

				bool activeProjectileOnPosition = Pattern[i];
				if(activeProjectileOnPosition)
				{
					GameObject projectileObject = m_BossProjectilePool.GetObject();
					Transform projectileTransform = projectileObject.transform;
					projectileTransform.position = newPosition;
					// Parenting while keeping the world position makes the projectiles follow the
					// trigger afterwards.
					projectileTransform.SetParent(transform, true);
				}
			}
		}
	}

	private float GetZPositionForIndex(int aIndex)
	{
		// Example: size 8 and 4 slots give z offsets from the trigger of 4, 2, 0, -2 for indices 0
		// to 3, so the last slot sits one step above the far edge.
		return m_SizeZ / Pattern.Count * (Pattern.Count - aIndex) - m_SizeZ/2;
	}
}
