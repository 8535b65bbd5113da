using UnityEngine;

public class TrialSetup : MonoBehaviour
{
    [SerializeField]
    private float m_GolemHealthAmount = 1.0f;

    public void Start ()
    {
        // The player's maximum health is replaced by the configured amount.
        Player.Current.health.MaxHealth = m_GolemHealthAmount;

        // Since we have no display everything, we disable the player's health bar and his trinkets inventory
        EventManager.TriggerEvent(GameEventId.HideHealthBar);
        EventManager.TriggerEvent(GameEventId.HideEquippedTrinket);
    }
}
