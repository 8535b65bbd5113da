/*
 * Answers a consumed swipe by asking the current player's control to roll, but only when the golem
 * config has rolling unlocked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RollOnSwipe : ActionOnSwipe
{
    protected override void OnSwipeConsumed()
    {
        if (Player.Current.GolemConfig.rollUnlocked)
            Player.Current.userControl.TryRoll();
    }
}
