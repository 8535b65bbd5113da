/*
 * Mirrors the player's combo percentage on a slider and an animator parameter, updating only when
 * the combo system reports a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboBarDisplayer : MonoBehaviour
{
    [SerializeField] private Slider m_ComboBarSlider;
    [SerializeField] private Animator m_ComboBarAnimator;

    private ComboPointsSystem m_ComboSystem;

    private void Awake()
    {
        m_ComboBarSlider.value = 0;

        if (LevelProgressionSceneTraveler.GetGameMode() == GameMode.Runner)
        {
            // Deactivating here in runner mode keeps Start from running, so the bar never
            // subscribes to combo changes.
            gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        m_ComboSystem = Player.Current.comboPointsSystem;
        m_ComboSystem.onComboPointsChanged.AddListener(OnComboPointsChanged);
    }

    private void OnComboPointsChanged(float aPoints)
    {
        m_ComboBarSlider.value = m_ComboSystem.ComboPerc;
        
        m_ComboBarAnimator.SetFloat("comboPerc", m_ComboSystem.ComboPerc);
    }
}
