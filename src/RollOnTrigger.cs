/*
 * Simulates a double press of the "Roll" virtual input button, either when a Player-tagged
 * collider enters this trigger or when Roll is called directly.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RollOnTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Roll();
        }
    }

    public void Roll()
    {
        StartCoroutine(DoubleClickButton("Roll"));
    }

    /// <summary>
    /// The sequence is press, release, press, release with 0.05 s waits between steps, about 0.15 s
    /// in all. Each call starts its own coroutine, so overlapping calls interleave their presses.
    /// </summary>
    IEnumerator DoubleClickButton(string aButtonName)
    {
        CrossPlatformInputManager.SetButtonDown(aButtonName);
        yield return new WaitForSeconds(0.05f);

        CrossPlatformInputManager.SetButtonUp(aButtonName);
        yield return new WaitForSeconds(0.05f);

        CrossPlatformInputManager.SetButtonDown(aButtonName);
        yield return new WaitForSeconds(0.05f);

        CrossPlatformInputManager.SetButtonUp(aButtonName);
    }
}
