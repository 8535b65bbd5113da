using UnityEngine;

/// <summary>
/// Marks a shot object (a fireball, a boss projectile): a ProjectileAttack needs one beside it.
/// How it moves is its subclass's or its shooter's business.
/// </summary>
public class Projectile : MonoBehaviour
{
}
