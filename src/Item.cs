using System;
using UnityEngine;

/// <summary>
/// Runtime copy of a shop item, built from its ItemSO by GenerateData. Serializable because
/// DataManager saves a list of them; the sprite is an engine object, so it is not saved.
/// </summary>
[Serializable]
public class Item
{
    private string m_Id;
    private string m_NameKey;
    [NonSerialized]
    private Sprite m_Sprite;

    public string Id { get { return m_Id; } }
    public string NameKey { get { return m_NameKey; } }
    public Sprite Sprite { get { return m_Sprite; } }

    public Item(ItemSO aItemSO)
    {
        m_Id = aItemSO.Id;
        m_NameKey = aItemSO.NameKey;
        m_Sprite = aItemSO.Sprite;
    }
}
