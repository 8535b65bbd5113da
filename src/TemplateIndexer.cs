/*
 * Asset referencing a list of item assets and the level themes configuration.
 */
using System.Collections.Generic;
using UnityEngine;

public class TemplateIndexer : ScriptableObject
{
	[Header("Items")]
	[SerializeField]
	public List<ItemSO> items;

	[Header("Level Themes")]
	[SerializeField]
	public ThemesConfigSO m_ThemesConfig;
}
