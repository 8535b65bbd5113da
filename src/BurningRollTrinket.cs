using System;

/// <summary>
/// Trinket making the golem's roll burn what it hits (Player reads the burn duration from the
/// shop's BurningRollTrinketSO).
/// </summary>
[Serializable]
public class BurningRollTrinket : Trinket
{
    public BurningRollTrinket(BurningRollTrinketSO aBurningRollTrinketSO) : base(aBurningRollTrinketSO)
    {
    }
}
