/*
 * Turns a double tap on the left half of the screen into a 0.2-second press of the named virtual
 * button through CrossPlatformInputManager.
 */
using UnityEngine;
using System.Collections;
namespace UnityStandardAssets.CrossPlatformInput {
public class DoubleTapHandler : MonoBehaviour
{
	[SerializeField]
	private string buttonName;

	[SerializeField]
	[Range(0.01f,2f)]
	float doubleTapMaxDelay;
	float lastTap, time, _lastInput;

	private void Start()
	{
	}


	public void Update()
	{
		if (Input.touchCount == 0)
			return;

		for (int count = Input.touchCount, index = 0; index < count; index++)
		{
			Touch touch = Input.GetTouch(index);

			
			if (touch.phase == TouchPhase.Began)
			{
				if (touch.position.x < Screen.width / 2f)
				{
					OnClick();
				}
			}
		}
	}


	public void OnClick()
	{
		time = Time.time;

		// With a 0.3 delay, taps at 1.0 and 1.2 fire, while taps at 1.0 and 1.4 do not and 1.4
		// becomes the new first tap. Touches starting in the same frame share Time.time and never
		// pair. A fired pair resets lastTap to 0.
		if (lastTap != 0 && time > lastTap && time < lastTap + doubleTapMaxDelay)
		{
			StartCoroutine(OnDoubleTap());
			lastTap = 0;
		}
		else
			lastTap = time;
		
	}

	IEnumerator OnDoubleTap()
	{
		if (buttonName != null) 
		{
			CrossPlatformInputManager.SetButtonDown (buttonName);
			yield return new WaitForSeconds (0.2f);
			CrossPlatformInputManager.SetButtonUp (buttonName);
		}
	}
	}
}
