using MainMenu;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a trial level's map button, beside its Level: the stele that shows the trial is won.
/// TrialLevelWinEffects switches it on the first win; later launches restore it here.
/// </summary>
public class LevelTrialUnlock : MonoBehaviour
{
    public Image steles;
    public Sprite stelesComplete;

    private void Start()
    {
        // FirstDone stays true until the level is first won.
        if (!DataManager.GetLevelData(GetComponent<Level>().levelId).FirstDone)
        {
            steles.sprite = stelesComplete;
        }
    }
}
