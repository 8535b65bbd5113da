/*
 * Shows a tap-to-start overlay with time frozen. A tap fades the dimmed background out over
 * fadeDuration of real time, then restores time scale 1, the pause button and animator reset,
 * hides the button and plays the go sound. OnEnd fires once the fade reaches fully clear.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class a321GO : MonoBehaviour
{
	public UnityEvent		OnEnd;
	public Button			startButton;
	public Image			background;
	public float			fadeDuration;
	public CharacterControlAnimatorSettings	characterControlAnimatorSettings;
	public GameObject		pauseButton;
	public AudioSource		goSound;

	/// <summary>
	/// Starts as black at 45% alpha and fades to fully transparent.
	/// </summary>
	private Color			_max = new Color(0, 0, 0, 0.45f);
	private Color			_min = new Color(0, 0, 0, 0);

	public void Start()
	{
		startButton.onClick.AddListener(() => StartCoroutine(OnClicked()));

		ShowTapToStart();
	}

	private void ShowTapToStart()
	{
		pauseButton.gameObject.SetActive(false);
		characterControlAnimatorSettings.resetBlocked = true;
		Time.timeScale = 0;
		background.color = _max;
		startButton.gameObject.SetActive(true);
	}

	private IEnumerator OnClicked()
	{
		// One tap starts the fade; the button takes no more while it runs.
		startButton.interactable = false;
		StartCoroutine(FadeOut());

		// Uses real time because time scale is still 0 here.
		yield return new WaitForSecondsRealtime(fadeDuration);

		pauseButton.gameObject.SetActive(true);
		Time.timeScale = 1;
		characterControlAnimatorSettings.resetBlocked = false;
		startButton.gameObject.SetActive(false);
		goSound.Play();
	}

	private IEnumerator FadeOut()
	{
		var startTime = Time.unscaledTime;
		var color = _max;

		while (color != _min)
		{
			// Example: with fadeDuration 0.5, at 0.25 s t is 0.5 and alpha is 0.225.
			var t = (Time.unscaledTime - startTime) / fadeDuration;
			t = Mathf.Clamp01(t);
			// At t = 1 Lerp returns exactly _min, which ends the loop.
			color = Color.Lerp(_max, _min, t);
			background.color = color;
			yield return new WaitForEndOfFrame();
		}
		OnEnd.Invoke();
	}

}
