/*
 * Asset holding the golem's attack costs and cooldowns, animator state names, unlock levels and
 * runner-mode health tuning, most of which GolemConfig copies into a runtime instance.
 */
using UnityEngine;

public class GolemConfigSO : ScriptableObject
{
	/// <summary>
	/// Settings for one attack. The two last-time fields are hidden from the inspector, and Copy
	/// does not carry them over.
	/// </summary>
	[System.Serializable]
	public class AttackData
	{
		public string inputName;
		public float attackCost;
		public float attackCostHold;
		public bool canUseHold;

		public float minDelayNormalAttack;
		public float minDelayHoldAttack;

		public bool unlocked;
		[HideInInspector] public float lastNormalAttackTime;
		[HideInInspector] public float lastHoldAttackTime;

		/// <summary>
		/// Returns a new instance with the input, cost, hold and delay settings. The unlocked flag
		/// stays false and both last-attack times stay 0.
		/// </summary>
		public AttackData Copy()
		{
			return new AttackData
			{
				attackCost = attackCost,
				attackCostHold = attackCostHold,
				inputName = inputName,
				canUseHold = canUseHold,
				minDelayNormalAttack = minDelayNormalAttack,
				minDelayHoldAttack = minDelayHoldAttack,
			};
		}
	}

	[Header("Attacks")]
	[SerializeField]
	public AttackData punchAttack;
	[SerializeField]
	public AttackData grabAttack;
	[SerializeField]
	public AttackData explosionAttack;

	[Header("Anims")]
	[SerializeField]
	public string punch1StateName;
	[SerializeField]
	public string punch2StateName;
	[SerializeField]
	public string punch3StateName;
	[SerializeField]
	public string punchHoldStateName;
	[SerializeField]
	public string grabStateName;
	[SerializeField]
	public string grabHoldStateName;
	[SerializeField]
	public string explosionStateName;
	[SerializeField]
	public string explosionHoldStateName;

	/// <summary>
	/// Each unlock level defaults to 1 on a new asset.
	/// </summary>
	[Space(15)]
	[SerializeField]
	public int grabUnlockLevel = 1;
	[SerializeField]
	public int explosionUnlockLevel = 1;
	[SerializeField]
	public int holdPunchUnlockLevel = 1;
	[SerializeField]
	public int holdGrabUnlockLevel = 1;
	[SerializeField]
	public int holdExplosionUnlockLevel = 1;

	[Header("Special cases")]
	public float punchLockDurationAfterPunch3 = 0.5f;

	/// <summary>
	/// GolemConfig does not copy these runner-mode values, so they are read only from the asset.
	/// </summary>
	[Header("Health")]
	public int runnerModeMaxHearts = 3;
	public float runnerModeMercyInvulnerability = 3f;
	public float runnerModeMaxDamagePerHit = 1f;
	public float runnerModeGolemAnimatorSpeedMultiplier = 1.5f;
	public float runnerModeGolemMaxSpeedX = 25f;
}
