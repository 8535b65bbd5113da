/*
 * Turns a double tap into an explosion attack queued on the current player, gated by pause, an
 * unlocked flag and a cooldown. Update counts both cooldowns down in unscaled time. It also tries
 * a hold variant, with its own cooldown and extra flags, while m_HoldAvailable is set.
 */
using System;
using UnityEngine;

public class ExplosionOnTap : MonoBehaviour
{
    [SerializeField] private DoubleTapGesture m_DoubleTapGesture;
    [SerializeField] private bool m_EnableHoldAttack = false;

    public Action OnExplosion;
    public Action OnExplosionHold;
    private float m_LeftTapTime;
    private float m_RightTapTime;
    private float m_KeyPressTime;

    private GolemConfig m_GolemConfig;

    private float nextExplosionDelay;
    private float nextHoldExplosionDelay;

    [SerializeField] private float m_HoldDelay = .3f;
    private bool m_HoldAvailable = true;

    public void Start()
    {
        m_DoubleTapGesture.OnDoubleTap += ExplosionAttack;
        m_GolemConfig = Player.Current.GolemConfig;
    }

    private void Update()
    {
        nextExplosionDelay -= Time.unscaledDeltaTime;
        nextHoldExplosionDelay -= Time.unscaledDeltaTime;

        if (m_HoldAvailable)
        {
            // Clearing the flag first means this attempt runs once each time the flag is true,
            // whatever its outcome.
            m_HoldAvailable = false;
            HoldExplosionAttack();
        }
    }

    private void ExplosionAttack()
    {
        // With minDelayNormalAttack 1, a second double tap within one real second is dropped.
        if (Time.timeScale == 0 || nextExplosionDelay > 0)
        {
            return;
        }

        var attackData = Player.Current.GolemConfig.explosionAttack;

        if (attackData.unlocked)
        {
            var info = new CharacterAttackUserControl.AttackInfo(attackData, false);
            Player.Current.attackControl.EnqueueAttack(info);
            // The cooldown restarts only when an attack was actually queued.
            nextExplosionDelay = m_GolemConfig.explosionAttack.minDelayNormalAttack;
            OnExplosion?.Invoke();
        }
    }

    private void HoldExplosionAttack()
    {
        if (!m_EnableHoldAttack || Time.timeScale == 0 || nextHoldExplosionDelay > 0)
        {
            return;
        }

        var attackData = Player.Current.GolemConfig.explosionAttack;

        if (attackData.unlocked && attackData.canUseHold)
        {
            var info = new CharacterAttackUserControl.AttackInfo(attackData, true);
            Player.Current.attackControl.EnqueueAttack(info);
            nextHoldExplosionDelay = m_GolemConfig.explosionAttack.minDelayHoldAttack;
            OnExplosionHold?.Invoke();
        }
    }
}
