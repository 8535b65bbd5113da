/*
 * Builds the shop's list of items from the config asset and the saved purchase history, and
 * records purchases paid in gold medals. Spending is not stored: available gold is the gold medal
 * count minus the sum of Cost across the purchase history. SetupItems runs once in Awake. An item
 * already bought is replaced by its upgrade, and this repeats down the chain until an unbought
 * item or one with no upgrade is reached. BuyItem adds a purchase record, puts the item's upgrade
 * in its place, raises OnItemBought and saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : Singleton<ShopManager>
{
    #region Vars
    // ========================================================================== //

    [SerializeField]
    private ShopConfigSO m_ShopConfigSO;
    /// <summary>
    /// The list order follows the config order, and each upgrade takes the slot of the item it
    /// replaces.
    /// </summary>
    private List<ItemSO> m_AvailableItems = new List<ItemSO>();
    public System.Action<ItemSO> OnItemBought;

    public List<ItemSO> AvailableItems { get { return m_AvailableItems; } }

    public ShopConfigSO ShopConfig { get { return m_ShopConfigSO; } }
    public DataManager.ShopData ShopData { get { return DataManager.GetShopData(); } }

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    protected override void Awake()
    {
        base.Awake();
        Init();
        m_Instance = this;
    }

    // ========================================================================== //
    #endregion Commands

    #region Class Methods
    // ========================================================================== //
    private void Init()
    {
        SetupItems();
    }

    private void SetupItems()
    {
        if (m_ShopConfigSO == null)
            return;
        m_AvailableItems.Clear();

        List<DataManager.PurchaseData> purchaseHistory = GetPurchaseHistory();
        List<ItemSO> items = new List<ItemSO>(m_ShopConfigSO.items);

        // This is a worklist. Suppose A is bought, its upgrade A2 is bought, and A2's upgrade A3
        // is not. A is taken off and A2 is inserted at the front, then A2 is taken off and A3 is
        // inserted, and A3 ends up in the list.
        while (items.Count > 0)
        {
            ItemSO itemSO = items[0];
            items.RemoveAt(0);
            // A hidden item is dropped together with its whole upgrade chain, because its upgrade
            // is never queued.
            if (!itemSO.VisibleInShop)
            {
                continue;
            }
            bool itemAlreadyPurchased = IsItemPurchased(itemSO.Id);
            if (!itemAlreadyPurchased)
            {
                m_AvailableItems.Add(itemSO);
            }
            else if (itemSO.UpgradeItem != null)
            {
                // The upgrade is inserted at the front so it is checked next, against visibility
                // and purchase history alike.
                items.Insert(0, itemSO.UpgradeItem);
            }
        }
    }

    public int GetBuyableAmount()
    {
        int num = 0;
        foreach (ItemSO availableItem in m_AvailableItems)
        {
            if (CanBeBought(availableItem))
            {
                num++;
            }
        }
        return num;
    }

    public bool CanBeBought(ItemSO aItem)
    {
        // An item can be bought only if both checks pass. For example, with 12 gold medals and 8
        // spent, 4 are available, so an item priced 5 fails the gold check.
        bool flag = GetAvailableGold() >= aItem.Price;
        bool flag2 = DataManager.GetCompletedTrialLevelCount() >= aItem.TrialsRequired;
        return flag && flag2;
    }

    public bool IsItemPurchased(string aItemId)
    {
        List<DataManager.PurchaseData> purchaseHistory = GetPurchaseHistory();
        for (int i = 0; i < purchaseHistory.Count; i++)
        {
            if (purchaseHistory[i].ItemId == aItemId)
            {
                return true;
            }
        }
        return false;
    }

    public List<DataManager.PurchaseData> GetPurchaseHistory()
    {
        return ShopData.PurchaseHistory;
    }

    public int GetAvailableGold()
    {
        return DataManager.GetGoldMedalsCount() - GetTotalGoldSpent();
    }

    private int GetTotalGoldSpent()
    {
        int num = 0;
        List<DataManager.PurchaseData> purchaseHistory = GetPurchaseHistory();
        for (int i = 0; i < purchaseHistory.Count; i++)
        {
            num += purchaseHistory[i].Cost;
        }
        return num;
    }

    public void BuyItem(ItemSO aItem)
    {
        // Items that are not in the available list, such as those already bought, hidden or
        // outside the config, are ignored.
        if (m_AvailableItems.Contains(aItem))
        {
            DataManager.PurchaseData purchaseData = new DataManager.PurchaseData();
            purchaseData.Cost = aItem.Price;
            purchaseData.ItemId = aItem.Id;
            purchaseData.PaymentMethod = DataManager.PurchasePaymentMethod.Gold;
            ShopData.PurchaseHistory.Add(purchaseData);
            int num = m_AvailableItems.IndexOf(aItem);
            m_AvailableItems.RemoveAt(num);
            if (aItem.UpgradeItem != null)
            {
                // The upgrade goes in at the same index, so the order of the shop list stays
                // stable after a purchase.
                m_AvailableItems.Insert(num, aItem.UpgradeItem);
            }
            OnItemBought(aItem);
            DataManager.Save();
        }
    }

    public bool IsBurningRollTrinketActive()
    {
        // This depends only on completed summer bonus levels reaching the configured count, not on
        // the purchase history.
        return DataManager.GetCompletedSummerBonusLevels() >= ShopConfig.burningRollTrinket.NbSummerLevelRequired;
    }

    // ========================================================================== //
    #endregion Class Methods
}
