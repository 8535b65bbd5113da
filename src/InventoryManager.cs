/*
 * Builds the list of owned items from the shop configuration and tracks which one is equipped,
 * storing the choice in the DataManager inventory record. On Awake it reads that record, rebuilds
 * the item list, restores the equipped item by id and subscribes to shop purchases so the list is
 * rebuilt after each one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : Singleton<InventoryManager>
{
    private List<Item> m_Items = new List<Item>();
    private DataManager.InventoryData m_InventoryData;
    private Item m_EquippedItem;

    public Action<Item> OnItemEquipped;
    public Action<Item> OnItemUnequipped;

    public List<Item> Items
    {
        get
        {
            return m_Items;
        }
    }

    public Item EquippedItem
    {
        get
        {
            return m_EquippedItem;
        }
    }

    public String EquippedSkinName
    {
        get
        {
            return m_InventoryData.EquippedSkinName;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Init();
        m_Instance = this;
    }

    private void Init()
    {
        m_InventoryData = DataManager.GetInventoryData();
        GenerateInventoryItems();
        SetupEquippedItem();
        ShopManager.instance.OnItemBought += OnItemBought;
    }
    
    /// <summary>
    /// For each purchased configured item, follows the UpgradeItem chain while the next step is
    /// also purchased and keeps only the last one. Example: base and first upgrade bought, second
    /// not, gives the first upgrade's data. A null config leaves the previous list as it was.
    /// </summary>
    private void GenerateInventoryItems()
    {
        ShopConfigSO shopConfig = ShopManager.instance.ShopConfig;
        if(shopConfig == null)
        {
            return;
        }
        m_Items.Clear();
        foreach (ItemSO item in shopConfig.items)
        {
            if(!ShopManager.instance.IsItemPurchased(item.Id))
                continue;
            ItemSO baseItem = item;
            while (baseItem.UpgradeItem != null && ShopManager.instance.IsItemPurchased(baseItem.UpgradeItem.Id))
            {
                baseItem = baseItem.UpgradeItem;
            }
            Item itemData = baseItem.GenerateData();
            m_Items.Add(itemData);
        }
    }

    /// <summary>
    /// Restore the equiped item from last session
    /// </summary>
    private void SetupEquippedItem()
    {
        // If no rebuilt item matches the stored id, nothing is equipped; with duplicate ids the
        // last match wins.
        if (!String.IsNullOrEmpty(m_InventoryData.EquippedItemId))
        {
            for (int i = 0; i < m_Items.Count; ++i)
            {
                if (m_Items[i].Id == m_InventoryData.EquippedItemId)
                {
                    m_EquippedItem = m_Items[i];
                }
            }
        }
    }
    
    /// <summary>
    /// Hook the new added item
    /// </summary>
    private void OnItemBought(ItemSO aItem)
    {
        GenerateInventoryItems();
    }

    /// <summary>
    /// Stores the id, notifies subscribers, then saves; OnItemEquipped is invoked without a null
    /// check, so it needs a subscriber.
    /// </summary>
    public void Equip(Item aItem)
    {
        if(aItem == null)
        {
            return;
        }
        m_EquippedItem = aItem;
        m_InventoryData.EquippedItemId = aItem.Id;
        OnItemEquipped(aItem);
        DataManager.Save();
    }

    /// <summary>
    /// Stores any name without checking it against owned items and saves immediately.
    /// </summary>
    public void EquipSkin(string aSkinName)
    {
        m_InventoryData.EquippedSkinName = aSkinName;
        DataManager.Save();
    }

    /// <summary>
    /// Does nothing when no item is equipped; subscribers are told before the reference is cleared,
    /// so they still receive the item.
    /// </summary>
    public void UnequipCurrentItem()
    {
        if (m_EquippedItem == null)
        {
            return;
        }
        OnItemUnequipped(m_EquippedItem);
        m_EquippedItem = null;
        m_InventoryData.EquippedItemId = string.Empty;
        DataManager.Save();
    }
}
