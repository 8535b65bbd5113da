/*
 * Drives the progress notification for gold medals and trials. DisplayGoldMedalProgress and
 * DisplayTrialProgress first fill the texts with one less than the stored count and the matching
 * global progress, then fire an animator trigger after a delay. The DisplayCurrent methods write
 * the stored counts. DisplayCurrentGlobalProgress counts the percentage up from the value left in
 * m_GlobalProgress, so it depends on one of the progress methods running first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanel : MonoBehaviour
{
    [SerializeField] Animator m_Animator;
    [Header("Gold medals")]
    [SerializeField] Text m_CurrentGoldMedalAmountText;
    [SerializeField] Text m_TotalGoldMedalAmountText;
    [Header("Trials")]
    [SerializeField] Text m_CurrentTrialAmountText;
    [SerializeField] Text m_TotalTrialAmountText;
    [Header("Global progress")]
    [SerializeField] Text m_GlobalProgressText;
    /// <summary>
    /// Starting point for IncrementProgressAnimated, set by whichever progress method ran last.
    /// </summary>
    float m_GlobalProgress = 0;
    [Header("Misc")]
    [SerializeField] float m_GoldNotifDelay = 5f;
    [SerializeField] float m_TrialNotifDelay = 4f;
    [SerializeField] float m_PercentProgressStep = 0.02f;

    public void DisplayGoldMedalProgress()
    {
        // Index 2 of the medal counts is read as the gold tally; the text starts one below it so
        // it can later step up.
        int goldAmount = DataManager.GetMedalsCount()[2] - 1;

        m_GlobalProgress = DataManager.GetGlobalProgressWithGoldAmount(goldAmount);
        // The total shown is the level count minus one; for example 31 levels show "/30".
        m_TotalGoldMedalAmountText.text = "/" + (MainMenu.LevelManager.Instance.levels.Count - 1).ToString() ;
        m_CurrentGoldMedalAmountText.text = goldAmount.ToString();
        m_GlobalProgressText.text = GetPercentDisplayFormat(m_GlobalProgress);

        StartCoroutine(ShowGoldNotifAnimDelayed(m_GoldNotifDelay));
    }

    IEnumerator ShowGoldNotifAnimDelayed(float aDelay)
    {
        // WaitForSeconds uses scaled time, so the delay pauses while timeScale is zero.
        yield return new WaitForSeconds(aDelay);
        m_Animator.SetTrigger("DisplayGoldProgress");
    }

    public void DisplayTrialProgress()
    {
        // Uses the same one-less starting value as the gold path, but the trial total is the full
        // list count.
        int trialAmount = DataManager.GetCompletedTrialLevelCount() - 1;
        m_TotalTrialAmountText.text = "/" + MainMenu.LevelManager.Instance.trialLevels.Count.ToString();
        m_CurrentTrialAmountText.text = trialAmount.ToString();
        m_GlobalProgress = DataManager.GetGlobalProgressWithTrialAmount(trialAmount);
        m_GlobalProgressText.text = GetPercentDisplayFormat(m_GlobalProgress);

        StartCoroutine(ShowTrialNotifAnimDelayed(m_TrialNotifDelay));
    }

    IEnumerator ShowTrialNotifAnimDelayed(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);
        m_Animator.SetTrigger("DisplayTrialProgress");
    }

    public void DisplayCurrentGoldMedalAmount()
    {
        // Writes the full stored count, replacing the one-less value set earlier.
        m_CurrentGoldMedalAmountText.text = DataManager.GetMedalsCount()[2].ToString();
    }

    public void DisplayCurrentTrialAmount()
    {
        m_CurrentTrialAmountText.text = DataManager.GetCompletedTrialLevelCount().ToString();
    }

    public void DisplayCurrentGlobalProgress()
    {
        float progress = DataManager.GetGlobalProgress();

        StartCoroutine( IncrementProgressAnimated(progress) );
    }

    IEnumerator IncrementProgressAnimated(float aTargetProgress)
    {
        while(m_GlobalProgress < aTargetProgress)
        {
            // The step is a fraction per second: at 0.02, going from 0.40 to 0.45 takes about 2.5
            // s. Mathf.Min stops exactly on the target, and a target that is not higher leaves the
            // text unchanged.
            float incrementProgress = m_PercentProgressStep * Time.deltaTime;

            m_GlobalProgress = Mathf.Min( m_GlobalProgress + incrementProgress, aTargetProgress);
            m_GlobalProgressText.text = GetPercentDisplayFormat(m_GlobalProgress);
            yield return null;
        }
    }

    string GetPercentDisplayFormat(float aPerc)
    {
        // Converts a fraction to a percentage with one decimal, for example 0.4567 to "45.7%".
        return string.Format("{0:0.0}%",aPerc * 100);
    }
}
