/*
 * Lists GameObjects for pooling: one global list under the "Always included" header, plus extra
 * lists that are each tied to one enemy prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolsConfigSO : ScriptableObject
{
	[System.Serializable]
	public class EnemyPoolConfig
	{
		public GameObject EnemyPrefab;
		public List<GameObject> Pool;
	}

	[Header("Always included")]
	[SerializeField]
	public List<GameObject> GlobalPools;

	[Header("Per Enemy Config")]
	[SerializeField]
	public List<EnemyPoolConfig> EnemyPools;
}
