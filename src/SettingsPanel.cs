using UnityEngine;

public class SettingsPanel : MonoBehaviour
{
    public GameObject settingsPanel;
    public GameObject controlPanel;
    
    public void ShowSettingsPanel()
    {
        settingsPanel.SetActive(true);
    }

    public void OnRateButton()
    {
        Application.OpenURL("market://details?id=com.example.gr");
    }

    public void OnBackButton()
    {
        settingsPanel.SetActive(false);
    }

    /// <summary>
    /// Escape, which is the back button on Android, closes settings.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Kept open while the control panel is shown so the back key does not dismiss that
            // choice.
            if (settingsPanel.activeInHierarchy && !controlPanel.activeInHierarchy)// pour ne pas fermer dans le cas ou il choisi entre changer de controle ou pas
            settingsPanel.SetActive(false);
        }
    }

}
