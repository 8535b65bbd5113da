using UnityEngine;

/// <summary>
/// One reaction of an entity to the attacks its ReactToAttack takes (damage, stats, bubble...).
/// </summary>
public abstract class ReactToAttackHandler : MonoBehaviour
{
    public abstract void OnAttacked(Attack attack);
}
