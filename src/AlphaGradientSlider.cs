/*
 * Drives a CanvasGroup's alpha from a slider: each value change samples the gradient at the slider
 * value and copies only the alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaGradientSlider : MonoBehaviour
{
    [SerializeField]
    private Slider m_Slider;
    [SerializeField]
    private Gradient m_Gradient;
    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    void Awake()
    {
        m_Slider.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(float aValue)
    {
        var color = m_Gradient.Evaluate(aValue);
        m_CanvasGroup.alpha = color.a;
    }
}
