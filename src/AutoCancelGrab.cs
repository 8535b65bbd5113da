/*
 * Cancels a short grab that caught nothing. When the player starts a non-hold attack bound to
 * inputName, a waitTimeSeconds timer starts. When it ends, the attack is cancelled if the magnet
 * holds nothing and the state is "Small Grab". A new press while the timer runs checks the earlier
 * press at once and then restarts the timer.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterAttackUserControl))]
public class AutoCancelGrab : MonoBehaviour {

    public MagnetBehavior grabHandle;
	public string inputName = "Grab";
	public float waitTimeSeconds = 0.37f;
    WaitForSeconds waitDelay;

    Coroutine currentRoutine;

    void Awake () {
        // Created once and reused by every timer run, so later changes to waitTimeSeconds have no
        // effect.
        waitDelay = new WaitForSeconds(waitTimeSeconds);
    }
	
	void Start () {
        Player.Current.attackControl.onNewAttack.AddListener(OnNewAttack);
	}

    void OnNewAttack(CharacterAttackUserControl.AttackInfo attackInfo)
    {
		// Check the attack started is the correct one and it's not a hold
		if (attackInfo.attackData.inputName == inputName && !attackInfo.hold)
        {
            if(currentRoutine != null)
            {
                CancelIfNotGrabbed();
                StopCoroutine(currentRoutine);
            }
            currentRoutine = StartCoroutine(AutoCancelGrabCo());
        }
    }

    IEnumerator AutoCancelGrabCo()
    {
        yield return waitDelay;
        CancelIfNotGrabbed();
        currentRoutine = null;
    }

    bool HasGrabbed()
    {
        if(grabHandle != null)
        {
            return grabHandle.AttractedGameObject() != null;
        }
        return false;
    }

    void CancelIfNotGrabbed()
    {
		if(!HasGrabbed())
        {
			// Only cancel the small grab so other attacks (eg air attack) are not blocked
			if (Player.Current.attackControl.CurrentState.IsName("Small Grab"))
			{
				Player.Current.attackControl.Cancel();
			}
        }
    }

    void OnDestroy()
    {
        Player.Current.attackControl.onNewAttack.RemoveListener(OnNewAttack);
        if(currentRoutine != null)
        {
            StopCoroutine(currentRoutine);
        }
    }
}
