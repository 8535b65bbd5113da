/*
 * Saves privacy acceptance in PlayerPrefs and invokes OnClose. If the key already exists when the
 * popup starts, it closes itself at once.
 */
using System;
using UnityEngine;

public class PrivacyPopup : MonoBehaviour
{
    public const string PREF_PRIVACY_ACCEPTED = "PrivacyAccepted";
    public Action OnClose;

    void Start()
    {
        // Only the key's presence is checked, not its stored value.
        bool isPrivacyAccepted = PlayerPrefs.HasKey(PREF_PRIVACY_ACCEPTED);

        if( isPrivacyAccepted )
        {
            Close();
        }
    }

    public void Close()
    {
        PlayerPrefs.SetInt(PREF_PRIVACY_ACCEPTED,1);

        if( OnClose != null)
            OnClose.Invoke();
    }
}
