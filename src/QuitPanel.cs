using UnityEngine;

public class QuitPanel : MonoBehaviour
{
    public GameObject quitPanel;
    public GameObject settingsPanel;
    public GameObject levelPanel;
	public GameObject bonusLevelPanel;
    public GameObject statsPanel;

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape hides the quit panel when it is showing; otherwise it shows it only when no
            // other panel is open.
            if (quitPanel.activeInHierarchy)
            {
                quitPanel.SetActive(false);
            }
            else if (!settingsPanel.activeInHierarchy && !levelPanel.activeInHierarchy && !bonusLevelPanel.activeInHierarchy && !statsPanel.activeInHierarchy)
            {
                quitPanel.SetActive(true);
            }
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
