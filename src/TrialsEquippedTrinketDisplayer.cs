/*
 * When the HideEquippedTrinket event is raised, shows the equipped trinket's icon. On the first
 * attempt it also plays the animation that marks the trinket as not allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TrialsEquippedTrinketDisplayer : MonoBehaviour
{
    [SerializeField] private GameObject m_TrinketPanel;
    [SerializeField] private Image m_TrinketSlot;
    [SerializeField] private Image m_TrinketIcon;
    [SerializeField] private Animator m_Animator;

    private void Awake()
    {
        // Hidden in Awake, before any Start of the scene (TrialSetup's) can raise the event.
        m_TrinketPanel.SetActive(false);
        EventManager.StartListening(GameEventId.HideEquippedTrinket, OnHideEquippedTrinketEvent);
    }

    private void OnHideEquippedTrinketEvent()
    {
        // Nothing is shown when no item is equipped. A restart count of 0 plays NoTrinketAllowed;
        // on later restarts the icon is shown without that trigger.
        if (InventoryManager.instance.EquippedItem != null)
        {
            m_TrinketPanel.SetActive(true);
            m_TrinketIcon.sprite = InventoryManager.instance.EquippedItem.Sprite;
            if(MainMenu.LevelManager.Instance.NbRestart == 0)
            {
                m_Animator.SetTrigger("NoTrinketAllowed");
            }
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing on destroy keeps the event manager from calling into a destroyed object.
        EventManager.StopListening(GameEventId.HideEquippedTrinket, OnHideEquippedTrinketEvent);
    }
}
