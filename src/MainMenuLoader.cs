/*
 * On its first Update, creates the privacy popup and waits for it to close. It then destroys the
 * popup, loads the MainMenu scene asynchronously and fills the loading bar with the progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuLoader : MonoBehaviour
{
    public Image loadingBar;

    public PrivacyPopup m_PrivacyPopupPrefab;
    private PrivacyPopup m_PrivacyPopupInstance;

    private bool _firstUpdate = true;

    public void Update()
    {
        if(_firstUpdate)
        {
            _firstUpdate = false;

            DisplayPrivacyPopup();
        }
    }


    private void DisplayPrivacyPopup()
    {
        m_PrivacyPopupInstance = Object.Instantiate(m_PrivacyPopupPrefab);
        // Subscribed right after Instantiate, before the popup's Start runs, so a popup that
        // closes itself at once still starts the load.
        m_PrivacyPopupInstance.OnClose += OnPrivacyAccepted;
    }


    private void OnPrivacyAccepted()
    {
        Object.Destroy(m_PrivacyPopupInstance.gameObject);

        StartCoroutine( Load() );
    }


    
    IEnumerator Load()
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync("MainMenu",LoadSceneMode.Single);

        while(!ao.isDone)
        {
            // Async load progress stops at 0.9 until the scene activates, so dividing by 0.9 fills
            // the bar; for example 0.45 shows half.
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
			loadingBar.fillAmount = progress;
  
			yield return null;
        }
    }
}
