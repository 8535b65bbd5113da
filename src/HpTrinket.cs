using System;

/// <summary>
/// Trinket adding HpBonus to the golem's health.
/// </summary>
[Serializable]
public class HpTrinket : Trinket
{
    private int m_HpBonus;

    public int HpBonus { get { return m_HpBonus; } }

    public HpTrinket(HpTrinketSO aHpTrinketSO) : base(aHpTrinketSO)
    {
        m_HpBonus = aHpTrinketSO.HpBonus;
    }
}
