/*
 * Base asset for shop items, holding the id, name and description keys, sprite, price, required
 * trials and an optional upgrade item. Subclasses override Type and GenerateData so that each
 * asset builds its own kind of runtime Item from itself.
 */
using UnityEngine;

public class ItemSO : ScriptableObject
{
	[Header("Item Data")]
	[SerializeField]
	private string m_Id;
	[SerializeField]
	private string m_NameKey;
	[SerializeField]
	private Sprite m_Sprite;
	[SerializeField]
	private string m_DescriptionKey;

	[Header("Shop Data")]
	[SerializeField]
	private int m_Price;
	[SerializeField]
	private int m_TrialsRequired;
	[SerializeField]
	private ItemSO m_UpgradeItem;
	/// <summary>
	/// Items appear in the shop unless this flag is cleared.
	/// </summary>
	[SerializeField]
	private bool m_VisibleInShop = true;

	public string Id { get { return m_Id; } }
	public string NameKey { get { return m_NameKey; } }
	public Sprite Sprite { get { return m_Sprite; } }
	public string DescriptionKey { get { return m_DescriptionKey; } }

	public int Price { get { return m_Price; } }
	public int TrialsRequired { get { return m_TrialsRequired; } }
	public ItemSO UpgradeItem { get { return m_UpgradeItem; } }
	public bool VisibleInShop { get { return m_VisibleInShop; } }

	/// <summary>
	/// Plain items report ItemType.None, while TrinketSO overrides this with Trinket.
	/// </summary>
	public virtual ItemType Type { get { return ItemType.None; } }

	public virtual Item GenerateData()
	{
		return new Item(this);
	}
}
