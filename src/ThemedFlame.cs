/*
 * On Awake, tints the sprite with the current level theme's flame colour and swaps in the theme's
 * material when it has one; without a template manager the sprite is left untouched.
 */
using UnityEngine;

public class ThemedFlame : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer m_SpriteRenderer;

    private void Awake()
    {
        LevelTheme currentLevelTheme = LevelProgressionManager.Instance.LevelTheme;

        if (TemplateManager.instance != null)
        {
            ThemesConfigSO themesConfig = TemplateManager.instance.ThemesConfig;
            ThemesConfigSO.ThemeData themeData = themesConfig.GetThemeDataByType(currentLevelTheme);
            m_SpriteRenderer.color = themeData.FlamesTint;
            if (themeData.Material != null)
            {
                m_SpriteRenderer.sharedMaterial = themeData.Material;
            }
        }
    }
}
