using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The trinket slot of the main menu: shows the equipped trinket, opens the inventory, and
/// carries a badge (pastille) while something in the shop can be bought.
/// </summary>
public class EquippedTrinketPanel : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    [SerializeField]
    private InventoryDisplayer m_InventoryDisplayer;
    /// <summary>
    /// Icon of the equipped trinket, hidden while none is equipped.
    /// </summary>
    [SerializeField]
    private Image m_TrinketIcon;
    [SerializeField]
    private GameObject m_Pastille;

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void Start()
    {
        // InventoryManager raises these without a null check, so they need a listener.
        InventoryManager.instance.OnItemEquipped += OnItemEquipped;
        InventoryManager.instance.OnItemUnequipped += OnItemUnequipped;
        ShopManager.instance.OnItemBought += OnItemBought;

        RefreshTrinket(InventoryManager.instance.EquippedItem);
        RefreshPastille();
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    public void OpenInventory()
    {
        m_InventoryDisplayer.Show();
    }

    /// <summary>
    /// Called again when coming back from a level, since the gold won there may make an item
    /// buyable.
    /// </summary>
    public void RefreshPastille()
    {
        m_Pastille.SetActive(ShopManager.instance.GetBuyableAmount() > 0);
    }

    private void OnItemEquipped(Item aItem)
    {
        RefreshTrinket(aItem);
    }

    private void OnItemUnequipped(Item aItem)
    {
        RefreshTrinket(null);
    }

    private void OnItemBought(ItemSO aItem)
    {
        RefreshPastille();
    }

    private void RefreshTrinket(Item aItem)
    {
        m_TrinketIcon.gameObject.SetActive(aItem != null);
        if (aItem != null)
        {
            m_TrinketIcon.sprite = aItem.Sprite;
        }
    }

    // ========================================================================== //
    #endregion Class Methods
}
