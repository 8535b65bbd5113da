/*
 * Drives a teleporter's animator. A button press plays the teleport or the finish trigger,
 * depending on whether the level manager's highest level has reached levelIdForUnlock. An unlock
 * of that level plays the unlock trigger, and Teleport moves the main menu camera to zone 10.
 */
using UnityEngine;
using UnityEngine.UI;
using MainMenu;

public class ChristmasTeleporter : MonoBehaviour
{
    public MainMenu.LevelManager levelManager;
    public int levelIdForUnlock;

    public Animator animator;
    public Button button;

    public MainMenu.MainMenuCamera mainCamera;
   
    public void Awake()
    {
        button.onClick.AddListener(() => { Process(); });

        levelManager.OnLevelUnlocked += OnLevelUnlocked;
    }

    private void Process()
    {
        var levelMax = levelManager.LevelMax;
        if (levelMax >= levelIdForUnlock)
        {
            animator.SetTrigger("tp");
        }
        else
        {
            animator.SetTrigger("finish");
        }
    }

    private void OnLevelUnlocked(Level currentLevel, Level unlockedLevel, bool betterMedal)
    {
        if (levelIdForUnlock != currentLevel.levelId)
        {
            return;
        }
        
        animator.SetTrigger("unlock");
    }

    public void Teleport()
    {
        mainCamera.TeleportToZone(10);
    }
}
