using System;

/// <summary>
/// Trinket multiplying the rage the golem gains by RageMultipler.
/// </summary>
[Serializable]
public class RageTrinket : Trinket
{
    private float m_RageMultipler;

    public float RageMultipler { get { return m_RageMultipler; } }

    public RageTrinket(RageTrinketSO aRageTrinketSO) : base(aRageTrinketSO)
    {
        m_RageMultipler = aRageTrinketSO.RageMultipler;
    }
}
