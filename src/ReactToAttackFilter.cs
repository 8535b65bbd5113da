using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets an entity ignore some kinds of attack, e.g. a heavy enemy that cannot be grabbed.
/// </summary>
public class ReactToAttackFilter : MonoBehaviour
{
    [SerializeField]
    private List<Attack.AttackType> m_IgnoredAttackTypes = new List<Attack.AttackType>();

    /// <summary>
    /// True when the entity takes this attack.
    /// </summary>
    public bool TestFilter(Attack attack)
    {
        return !m_IgnoredAttackTypes.Contains(attack.attackType);
    }
}
