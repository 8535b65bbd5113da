/*
 * On Awake, applies the level theme to a UI image. A fresh copy of the theme material takes the
 * image's original alpha as _Alpha, and only then does the image colour become the flame tint,
 * which would otherwise lose that alpha. Nothing changes without a template manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemedFlameUI : MonoBehaviour
{
    [SerializeField]
    private Image m_Image;

    private void Awake()
    {
        LevelTheme currentLevelTheme = LevelProgressionManager.Instance.LevelTheme;

        if (TemplateManager.instance != null)
        {
            ThemesConfigSO themesConfig = TemplateManager.instance.ThemesConfig;
            ThemesConfigSO.ThemeData themeData = themesConfig.GetThemeDataByType(currentLevelTheme);

            if (themeData.Material != null)
            {
                Material material = new Material(themeData.Material);
                material.SetFloat("_Alpha", m_Image.color.a);
                m_Image.material = material;
            }

            m_Image.color = themeData.FlamesTint;
        }
    }
}
