/*
 * Recolours each listed particle system for the current level theme on Awake, and does nothing
 * without a template manager. For each system it can build a per-renderer copy of the theme
 * material that keeps the system's texture and transparency. It then sets both the start colour
 * and the colour over lifetime to the theme's flame tint.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemedFlamePS : MonoBehaviour
{
    [SerializeField]
    private List<ParticleSystem> m_ParticleSystems;

    private void Awake()
    {
        LevelTheme currentLevelTheme = LevelProgressionManager.Instance.LevelTheme;

        if (TemplateManager.instance != null)
        {
            ThemesConfigSO themesConfig = TemplateManager.instance.ThemesConfig;
            ThemesConfigSO.ThemeData themeData = themesConfig.GetThemeDataByType(currentLevelTheme);

            for (int i = 0; i < m_ParticleSystems.Count; ++i)
            {
                ParticleSystem.MainModule psMain = m_ParticleSystems[i].main;
                ParticleSystemRenderer psRenderer = m_ParticleSystems[i].GetComponent<ParticleSystemRenderer>();

                if (themeData.Material != null)
                {
                    // A new instance per system lets each one keep its own texture and alpha
                    // without changing the shared theme material.
                    Material material = new Material(themeData.Material);
                    material.mainTexture = psRenderer.sharedMaterial.mainTexture;
                    // Alpha is read before startColor is overwritten below. For example, a start
                    // alpha of 0.6 becomes the material's _Alpha, while an opaque 1.0 leaves the
                    // material's value as it is.
                    float alpha = psMain.startColor.color.a;
                    if (alpha < 1.0f)
                    {
                        material.SetFloat("_Alpha", alpha);
                    }
                    psRenderer.material = material;
                }

                // Module structs write through to the particle system, so this assignment changes
                // the system directly.
                psMain.startColor = themeData.FlamesTint;

                ParticleSystem.ColorOverLifetimeModule colorOverLifetime = m_ParticleSystems[i].colorOverLifetime;
                ParticleSystem.MinMaxGradient gradient = colorOverLifetime.color;
                gradient.color = themeData.FlamesTint;
                // For two-gradient mode both gradients collapse to the tint, so no colour varies.
                if (gradient.mode == ParticleSystemGradientMode.TwoGradients)
                {
                    // A single key at time 0 makes the gradient a constant tint; alpha keys are
                    // untouched, so any fade over lifetime remains.
                    gradient.gradientMin.colorKeys = new GradientColorKey[] { new GradientColorKey(themeData.FlamesTint, 0.0f) };
                    gradient.gradientMax.colorKeys = new GradientColorKey[] { new GradientColorKey(themeData.FlamesTint, 0.0f) };
                }
                // The MinMaxGradient is a struct copy, so it must be assigned back for the changes
                // to apply.
                colorOverLifetime.color = gradient;
            }

        }
    }
}
