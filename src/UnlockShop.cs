/*
 * Drives the prompts that introduce the trinket inventory and the shop once a given level unlocks.
 * When LevelManager reports that levelIdForUnlock was unlocked, the unlock prompt appears and its
 * time is recorded. Any other unlocked level hides both prompts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UnlockShop : MonoBehaviour
{
	public MainMenu.LevelManager levelManager;

	public int levelIdForUnlock;

	public Button openTrinket;

	public GameObject unlockGO;

	public Button openShop;

	public GameObject unlockShopGO;

	public EquippedTrinketPanel equippedTrinketPanel;

	public Animator lockedGOAnimator;

	public float delayEquipped;

	private float _unlockEquippedStartTime;

	private bool m_UnlockTutorialDisplayed;

	public void Awake()
	{
		levelManager.OnLevelUnlocked += OnLevelUnlocked;
		openTrinket.onClick.AddListener(OnOpenTrinketButtonClicked);
		openShop.onClick.AddListener(OnOpenShopButtonClicked);
	}

	private void OnOpenShopButtonClicked()
	{
		unlockShopGO.SetActive(false);
	}

	private void OnOpenTrinketButtonClicked()
	{
		// Clicks are ignored for delayEquipped seconds after the unlock prompt appears.
		if (!m_UnlockTutorialDisplayed || !(Time.time < _unlockEquippedStartTime + delayEquipped))
		{
			int levelMax = MainMenu.LevelManager.Instance.LevelMax;
			// Opens once the level before the target is reached: with levelIdForUnlock 5, a
			// LevelMax of 4 or more opens the inventory, and anything lower plays the locked
			// animation.
			if (levelMax + 1 >= levelIdForUnlock)
			{
				equippedTrinketPanel.OpenInventory();
				if (m_UnlockTutorialDisplayed)
				{
					// The first open after the prompt swaps it for the shop prompt, which the shop
					// button then hides.
					m_UnlockTutorialDisplayed = false;
					unlockGO.SetActive(false);
					unlockShopGO.SetActive(true);
				}
			}
			else
			{
				lockedGOAnimator.SetTrigger("trigger");
			}
		}
	}

	private void OnLevelUnlocked(MainMenu.Level currentLevel, MainMenu.Level unlockedLevel, bool betterMedal)
	{
		if (unlockedLevel.levelId != levelIdForUnlock)
		{
			unlockGO.SetActive(false);
			unlockShopGO.SetActive(false);
			return;
		}
		m_UnlockTutorialDisplayed = true;
		unlockGO.SetActive(true);
		_unlockEquippedStartTime = Time.time;
	}
}
