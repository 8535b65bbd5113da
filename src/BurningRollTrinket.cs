using System;

/// <summary>
/// Trinket making the golem's roll burn what it hits for BurnDuration seconds.
/// </summary>
[Serializable]
public class BurningRollTrinket : Trinket
{
    private float m_BurnDuration;

    public float BurnDuration { get { return m_BurnDuration; } }

    public BurningRollTrinket(BurningRollTrinketSO aBurningRollTrinketSO) : base(aBurningRollTrinketSO)
    {
        m_BurnDuration = aBurningRollTrinketSO.BurnDuration;
    }
}
