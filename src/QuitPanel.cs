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
            // Escape hides this object when the quit panel is showing; otherwise it shows it only
            // when no other panel is open.
            if (quitPanel.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
            else if (!settingsPanel.activeInHierarchy && !levelPanel.activeInHierarchy && !bonusLevelPanel.activeInHierarchy && !statsPanel.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
