/*
 * Maps each level theme to a skin name, a flames tint and a material, and returns the entry for a
 * requested theme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThemesConfigSO : ScriptableObject
{
	[Serializable]
	public struct ThemeData
	{
		public LevelTheme LevelTheme;
		public string SkinName;
		public Color FlamesTint;
		public Material Material;
	}

	[SerializeField]
	private List<ThemeData> m_Themes;

	public ThemeData GetThemeDataByType(LevelTheme aLevelTheme)
	{
		foreach (ThemeData themeData in m_Themes)
		{
			if (themeData.LevelTheme == aLevelTheme)
			{
				return themeData;
			}
		}
		// An unknown theme falls back to the first entry, and an empty list throws here.
		return m_Themes[0];
	}
}
