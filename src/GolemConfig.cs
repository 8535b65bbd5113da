/*
 * Builds a runtime copy of a GolemConfigSO asset so that attacks, unlock levels and animator state
 * names can be changed on this object without touching the asset. Each attack is cloned through
 * AttackData.Copy, and the numbers and strings are copied by value. The source asset stays
 * reachable for settings that are not mirrored here.
 */
using UnityEngine;

public class GolemConfig
{
	public GolemConfigSO.AttackData punchAttack;
	public GolemConfigSO.AttackData grabAttack;
	public GolemConfigSO.AttackData explosionAttack;

	public int grabUnlockLevel;
	public int explosionUnlockLevel;
	public int holdPunchUnlockLevel;
	public int holdGrabUnlockLevel;
	public int holdExplosionUnlockLevel;

	public string punch1StateName;
	public string punch2StateName;
	public string punch3StateName;
	public string punchHoldStateName;
	public string grabStateName;
	public string grabHoldStateName;
	public string explosionStateName;
	public string explosionHoldStateName;

	public float punchLockDurationAfterPunch3;
	/// <summary>
	/// This is not read from the asset, so every new config starts with roll unlocked.
	/// </summary>
	public bool rollUnlocked = true;

	private GolemConfigSO m_ConfigSO;

	public GolemConfig(GolemConfigSO golemConfigSO)
	{
		m_ConfigSO = golemConfigSO;

		// Copy leaves unlocked and both last-attack times at their defaults, so each copied attack
		// starts locked with no recorded attack time.
		punchAttack = golemConfigSO.punchAttack.Copy();
		grabAttack = golemConfigSO.grabAttack.Copy();
		explosionAttack = golemConfigSO.explosionAttack.Copy();

		grabUnlockLevel = golemConfigSO.grabUnlockLevel;
		explosionUnlockLevel = golemConfigSO.explosionUnlockLevel;
		holdPunchUnlockLevel = golemConfigSO.holdPunchUnlockLevel;
		holdGrabUnlockLevel = golemConfigSO.holdGrabUnlockLevel;
		holdExplosionUnlockLevel = golemConfigSO.holdExplosionUnlockLevel;

		punch1StateName = golemConfigSO.punch1StateName;
		punch2StateName = golemConfigSO.punch2StateName;
		punch3StateName = golemConfigSO.punch3StateName;
		punchHoldStateName = golemConfigSO.punchHoldStateName;
		grabStateName = golemConfigSO.grabStateName;
		grabHoldStateName = golemConfigSO.grabHoldStateName;
		explosionStateName = golemConfigSO.explosionStateName;
		explosionHoldStateName = golemConfigSO.explosionHoldStateName;

		punchLockDurationAfterPunch3 = golemConfigSO.punchLockDurationAfterPunch3;
	}

	/// <summary>
	/// The runner-mode health settings are not copied, so they are only available through this
	/// asset reference.
	/// </summary>
	public GolemConfigSO ConfigSO { get { return m_ConfigSO; } }
}
