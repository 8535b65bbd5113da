using UnityEngine;
using UnityEngine.SceneManagement;

public class RateUsPopup : MonoBehaviour
{
    public Animator animator;

    /// <summary>
    /// Saving the disabled flag keeps the popup from being shown again after a restart; the
    /// victory flow it interrupted then resumes, as on closing it.
    /// </summary>
    public void OnRateButton()
    {
        Application.OpenURL("market://details?id=com.example.gr");
        DataManager.SetRateUsPopupDisabled(true);
        DataManager.Save();
        gameObject.SetActive(false);
        MainMenu.LevelManager.Instance.ExecuteContinueVictory();
    }

    /// <summary>
    /// Closing the popup resumes the victory flow that it interrupted.
    /// </summary>
    public void OnBackButton()
    {
        gameObject.SetActive(false);
        MainMenu.LevelManager.Instance.ExecuteContinueVictory();
    }
}
