using System;

/// <summary>
/// An item the golem can equip, built from a TrinketSO.
/// </summary>
[Serializable]
public class Trinket : Item
{
    public Trinket(TrinketSO aTrinketSO) : base(aTrinketSO)
    {
    }
}
