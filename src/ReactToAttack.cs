using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entity's hit box: an attack collider entering it is taken once per attack token, and every
/// ReactToAttackHandler of the entity reacts to it.
/// </summary>
[RequireComponent(typeof(Collider))]
public class ReactToAttack : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    /// <summary>
    /// The entity's root; its handlers, on it or below it, get the attacks taken here.
    /// </summary>
    public GameObject entity;
    public ReactToAttackFilter filter;

    /// <summary>
    /// The last token taken from each attack, so one swing hits only once.
    /// </summary>
    private Dictionary<Attack, int> m_TakenTokens = new Dictionary<Attack, int>();

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag(Attack.TagName))
        {
            return;
        }

        Attack attack = other.GetComponent<Attack>();
        int takenToken;
        if (attack == null || !attack.IsActive
            || (m_TakenTokens.TryGetValue(attack, out takenToken) && takenToken == attack.TokenId))
        {
            return;
        }

        if (filter != null && !filter.TestFilter(attack))
        {
            return;
        }

        m_TakenTokens[attack] = attack.TokenId;
        ReactTo(attack);
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    public void ReactTo(Attack attack)
    {
        attack.HitCount++;

        foreach (ReactToAttackHandler handler in entity.GetComponentsInChildren<ReactToAttackHandler>())
        {
            handler.OnAttacked(attack);
        }

        // The golem's own hit box takes the enemies' attacks: only hits on others pay it.
        Player player = Player.Current;
        if (player.reactToAttack != this)
        {
            player.rageHolder.AddRage(attack.generatedRage);
            player.comboPointsSystem.AddComboPoints(attack.generatedComboPoints);
        }
    }

    // ========================================================================== //
    #endregion Class Methods
}
