/*
 * Indexes every item template from the serialized TemplateIndexer by its Id when Awake runs, so
 * other code can turn a stored id string back into its ItemSO. FindItem returns null for an id it
 * does not know.
 */
using System.Collections.Generic;
using UnityEngine;

public class TemplateManager : Singleton<TemplateManager>
{
    #region Vars
    // ========================================================================== //

    [SerializeField]
    private TemplateIndexer m_TemplateIndexer;

    private Dictionary<string, ItemSO> m_ItemTemplates = new Dictionary<string, ItemSO>();
    public ThemesConfigSO ThemesConfig { get { return m_TemplateIndexer.m_ThemesConfig; } }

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
        for (int i = 0; i < m_TemplateIndexer.items.Count; i++)
        {
            // Dictionary.Add throws on a duplicate or null Id, which would stop setup partway
            // through.
            m_ItemTemplates.Add(m_TemplateIndexer.items[i].Id, m_TemplateIndexer.items[i]);
        }
    }

    public ItemSO FindItem(string aId)
    {
        // Checking the key first means an unknown id gives null instead of a KeyNotFoundException.
        if (m_ItemTemplates.ContainsKey(aId))
        {
            return m_ItemTemplates[aId];
        }
        else
        {
            return null;
        }
    }

    // ========================================================================== //
    #endregion Class Methods
}
