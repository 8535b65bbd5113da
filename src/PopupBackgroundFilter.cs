/*
 * Remembers whether the filter is shown, so repeated Show or Hide calls do not fire the In or Out
 * trigger twice in a row.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBackgroundFilter : MonoBehaviour
{
    [SerializeField] Animator m_Animator;

    bool m_IsShown;

    public void Show()
    {
        if(!m_IsShown)
        {
            m_Animator.SetTrigger( "In" );
            m_IsShown = true;
        }
    }

    public void Hide()
    {
        if(m_IsShown)
        {
            m_Animator.SetTrigger( "Out" );
            m_IsShown = false;
        }
    }
}
