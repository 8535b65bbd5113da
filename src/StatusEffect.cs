/// <summary>
/// The effects an attack can put on what it hits (see Attack.effects).
/// </summary>
public enum StatusEffect
{
    Stun = 0,
    Burn = 1
}
