/*
 * Shows a zone's gold medal count out of its total level count. When the gold count has risen
 * since the last update for that zone, it plays the halo and text animations.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MedalCountDisplay : MonoBehaviour
{
	public MainMenu.LevelManager levelManager;
    public Animator halo;
    public Animator text;
    public Text textCount;

    /// <summary>
    /// Last seen gold count per zone; zone ids must stay below 20 to index it.
    /// </summary>
    private int[] _lastCount = new int[20];

    public void UpdateCount(int zoneId, bool init = false)
    {
        int gold = DataManager.GetGoldMedalCountByZone(zoneId);
        int total = DataManager.GetTotalLevelCountByZone(zoneId);

        // An init call only records the count, so a zone's first display from the starting 0 does
        // not animate.
        if (gold > _lastCount[zoneId] && !init)
        {
            // Runs on the level manager so the wait can begin while this object is inactive.
            levelManager.StartCoroutine(WaitForEnable());
        }

        textCount.text = gold.ToString() + " / " + total.ToString();
		
		_lastCount[zoneId] = gold;
    }
	
	IEnumerator WaitForEnable()
    {
		yield return new WaitUntil(() => gameObject.activeInHierarchy);
        yield return new WaitForSecondsRealtime(0.25f);

        halo.SetTrigger("trigger");
        text.SetTrigger("trigger");
    }
}
