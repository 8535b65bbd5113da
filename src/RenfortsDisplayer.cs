/*
 * Fills a slider with the countdown toward the trigger manager's next activation, scaled down by
 * the player's progression. The handle stays hidden until the manager has started, and the whole
 * object hides once no further activation is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenfortsDisplayer : MonoBehaviour
{
    public GameObject handle;

    public TriggerZoneManager triggerZoneManager;
    public Slider playerProgression;

    private Slider _slider;

    public void Awake()
    {
        if (triggerZoneManager == null)
        {
            // With no manager the component disables itself, so Update never reads a null manager.
            enabled = false;
        }
        _slider = GetComponent<Slider>();
        handle.SetActive(false);
    }

    public void Update()
    {
        if (triggerZoneManager.Started)
        {
            if (triggerZoneManager.NextTriggerActivationTime == -1)
            {
                // Deactivating does not end this update, so it returns here.
                gameObject.SetActive(false);
                return;
            }
            // NextTriggerActivationTime is used as a duration counted from
            // LastSetNextTriggerActivationTime. A progress of 0.5 with a player progression of 0.4
            // shows 0.5 * (1 - 0.4) = 0.3.
            float progress = (Time.time - triggerZoneManager.LastSetNextTriggerActivationTime) / triggerZoneManager.NextTriggerActivationTime;
            _slider.value = progress*(1f - playerProgression.value);

            handle.SetActive(true);
        }
    }
}
