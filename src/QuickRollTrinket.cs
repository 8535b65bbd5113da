using System;

/// <summary>
/// Trinket skipping the ReloadTimeSkip fraction (0 to 1) of the roll reload time.
/// </summary>
[Serializable]
public class QuickRollTrinket : Trinket
{
    private float m_ReloadTimeSkip;

    public float ReloadTimeSkip { get { return m_ReloadTimeSkip; } }

    public QuickRollTrinket(QuickRollTrinketSO aQuickRollTrinketSO) : base(aQuickRollTrinketSO)
    {
        m_ReloadTimeSkip = aQuickRollTrinketSO.ReloadTimeSkip;
    }
}
