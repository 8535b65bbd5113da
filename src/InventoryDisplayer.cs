using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory screen: the bought trinkets, each equipped or unequipped by a click, and the
/// shop's items with their price, bought by a click when affordable. Each entry is a copy of the
/// item template (a Button whose image shows the item and whose child Text its name), named
/// after the item's id.
/// </summary>
public class InventoryDisplayer : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    [SerializeField]
    private PopupBackgroundFilter m_PopupBackgroundFilter;
    [SerializeField]
    private SkinsDisplayer m_SkinsDisplayer;

    [Header("Items")]
    [SerializeField]
    private Button m_ItemTemplate;
    [SerializeField]
    private Transform m_OwnedItemsContainer;
    [SerializeField]
    private Transform m_ShopItemsContainer;
    [SerializeField]
    private Color m_EquippedTextColor;
    /// <summary>
    /// Gold medals left to spend.
    /// </summary>
    [SerializeField]
    private Text m_GoldText;

    [Header("Buttons")]
    [SerializeField]
    private Button m_SkinsButton;
    [SerializeField]
    private Button m_CloseButton;

    private List<GameObject> m_Entries = new List<GameObject>();

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void Awake()
    {
        m_SkinsButton.onClick.AddListener(OnSkinsButtonClicked);
        m_CloseButton.onClick.AddListener(OnCloseButtonClicked);
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    /// <summary>
    /// Also called when coming back from the skins screen, where the background filter is still
    /// shown; PopupBackgroundFilter ignores a second Show.
    /// </summary>
    public void Show()
    {
        m_PopupBackgroundFilter.Show();
        gameObject.SetActive(true);
        Refresh();
    }

    private void OnCloseButtonClicked()
    {
        m_PopupBackgroundFilter.Hide();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The skins screen takes over, keeping the background filter; its back button shows this
    /// screen again.
    /// </summary>
    private void OnSkinsButtonClicked()
    {
        gameObject.SetActive(false);
        m_SkinsDisplayer.Show();
    }

    private void Refresh()
    {
        // Hidden at once, since Destroy only takes effect at the end of the frame.
        foreach (GameObject entry in m_Entries)
        {
            entry.SetActive(false);
            Destroy(entry);
        }
        m_Entries.Clear();

        // Items are rebuilt after each purchase, so the equipped one is matched by id.
        Item equippedItem = InventoryManager.instance.EquippedItem;
        foreach (Item item in InventoryManager.instance.Items)
        {
            bool isEquipped = equippedItem != null && equippedItem.Id == item.Id;
            Button entry = AddEntry(m_OwnedItemsContainer, item.Id, item.Sprite, Localization.Get(item.NameKey, item.Id));
            if (isEquipped)
            {
                entry.GetComponentInChildren<Text>().color = m_EquippedTextColor;
            }
            entry.onClick.AddListener(() => OnOwnedItemClicked(item, isEquipped));
        }

        foreach (ItemSO itemSO in ShopManager.instance.AvailableItems)
        {
            Button entry = AddEntry(m_ShopItemsContainer, itemSO.Id, itemSO.Sprite, Localization.Get(itemSO.NameKey, itemSO.Id) + " - " + itemSO.Price);
            entry.interactable = ShopManager.instance.CanBeBought(itemSO);
            entry.onClick.AddListener(() => OnShopItemClicked(itemSO));
        }

        m_GoldText.text = ShopManager.instance.GetAvailableGold().ToString();
    }

    private Button AddEntry(Transform aContainer, string aName, Sprite aSprite, string aLabel)
    {
        GameObject entryObject = Instantiate(m_ItemTemplate.gameObject, aContainer);
        entryObject.name = aName;
        entryObject.SetActive(true);
        m_Entries.Add(entryObject);

        Button entry = entryObject.GetComponent<Button>();
        entry.image.sprite = aSprite;
        entry.GetComponentInChildren<Text>().text = aLabel;
        return entry;
    }

    private void OnOwnedItemClicked(Item aItem, bool aIsEquipped)
    {
        if (aIsEquipped)
        {
            InventoryManager.instance.UnequipCurrentItem();
        }
        else
        {
            InventoryManager.instance.Equip(aItem);
        }
        Refresh();
    }

    /// <summary>
    /// The bought item moves to the owned list, and its upgrade, if any, takes its shop slot.
    /// </summary>
    private void OnShopItemClicked(ItemSO aItemSO)
    {
        ShopManager.instance.BuyItem(aItemSO);
        Refresh();
    }

    // ========================================================================== //
    #endregion Class Methods
}
