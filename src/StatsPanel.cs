/*
 * Shows the player's progression figures and action counters. ShowStatsPanel recomputes every
 * figure from DataManager and LevelManager before activating the panel, so the numbers are current
 * each time it opens. The back button and Escape only deactivate it. The completion percentage
 * comes from DataManager.GetGlobalProgress, fed with the same counts that the panel displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsPanel : MonoBehaviour
{
	[SerializeField]
	private Button m_BackButton;

	[Header("Progression")]
	[SerializeField]
	private Text m_TotalCompletion;

	[SerializeField]
	private Text m_LevelUnlockedAmount;

	[SerializeField]
	private Text m_LevelUnlockedTotalAmount;

	[SerializeField]
	private Text m_GoldAmount;

	[SerializeField]
	private Text m_GoldTotalAmount;

	[SerializeField]
	private Text m_TrialsAmount;

	[SerializeField]
	private Text m_TrialsTotalAmount;

	[SerializeField]
	private Text m_DiamondsAmount;

	[SerializeField]
	private Text m_DiamondsTotalAmount;

	[Header("Misc")]
	public Text deathText;

	public Text stunnedText;

	public Text burnedText;

	public Text punched1;

	public Text punched2;

	public Text punched3;

	public Text holdPunched;

	private void Awake()
	{
		m_BackButton.onClick.AddListener(OnBackButtonClicked);
	}

	public void ShowStatsPanel()
	{
		UpdateStats();
		gameObject.SetActive(true);
	}

	public void OnBackButtonClicked()
	{
		gameObject.SetActive(false);
	}

	private void UpdateStats()
	{
		DataManager.StatsData statsData = DataManager.GetStatsData();
		// One entry of levels is left out of the main-level count; 61 entries give a levelCount of
		// 60.
		int levelCount = MainMenu.LevelManager.Instance.levels.Count - 1;
		int summerCount = MainMenu.LevelManager.Instance.bonusLevelsSummer.Count;
		int halloweenCount = MainMenu.LevelManager.Instance.bonusLevelsHalloween.Count;
		int christmasCount = MainMenu.LevelManager.Instance.bonusLevelChristmas.Count;
		int completedSummerBonusLevels = DataManager.GetCompletedSummerBonusLevels();
		int completedHalloweenBonusLevels = DataManager.GetCompletedHalloweenBonusLevels();
		int completedChristmasBonusLevels = DataManager.GetCompletedChristmasBonusLevels();
		// Main levels reached are capped at levelCount, then completed bonus levels are added: max
		// reached 75, levelCount 60 and bonuses 3+0+2 give 65.
		int unlockedLevels = Mathf.Min(DataManager.GetMaxLevelReached(), levelCount) + completedSummerBonusLevels + completedHalloweenBonusLevels + completedChristmasBonusLevels;
		int totalLevels = levelCount + summerCount + halloweenCount + christmasCount;
		m_LevelUnlockedAmount.text = unlockedLevels.ToString();
		m_LevelUnlockedTotalAmount.text = "/" + totalLevels;
		// Element 2 of the medal counts is taken as the gold count, and the gold total allows one
		// medal per counted level.
		int goldMedals = DataManager.GetMedalsCount()[2];
		int goldTotal = totalLevels;
		m_GoldAmount.text = goldMedals.ToString();
		m_GoldTotalAmount.text = "/" + goldTotal;
		int completedTrialLevelCount = DataManager.GetCompletedTrialLevelCount();
		int trialCount = MainMenu.LevelManager.Instance.trialLevels.Count;
		m_TrialsAmount.text = completedTrialLevelCount.ToString();
		m_TrialsTotalAmount.text = "/" + trialCount;
		float globalProgress = DataManager.GetGlobalProgress(unlockedLevels, goldMedals, completedTrialLevelCount);
		// Progress is a fraction shown as a percentage with one decimal, so 0.4567 becomes "45.7".
		m_TotalCompletion.text = $"{globalProgress * 100f:0.0}";
		deathText.text = statsData.DeathCount.ToString();
		stunnedText.text = statsData.Stunned.ToString();
		burnedText.text = statsData.Burned.ToString();
		punched1.text = statsData.Punched1.ToString();
		punched2.text = statsData.Punched2.ToString();
		punched3.text = statsData.Punched3.ToString();
		holdPunched.text = statsData.HoldPunched.ToString();
	}

	public void Update()
	{
		// Escape hides the panel the same way the back button does.
		if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
		}
	}
}
