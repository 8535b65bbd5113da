/*
 * Opens the scene with time frozen: it hides the listed elements and the pause button, blocks
 * animator reset and sets time scale to 0. It then shows newAttack attached to the golem. When
 * endAnimationEvent fires, newAttack hides, the elements return and a321GO is activated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SceneStartLevel10 : MonoBehaviour
{
	public GameObject		newAttack;
	public a321GO			a321GO;
	public GameObject		golem;
	public CharacterControlAnimatorSettings characterControlAnimatorSettings;
	public List<GameObject> elementsToHide;
	public GameObject		pauseButton;
	public EndAnimationEvent endAnimationEvent;


	public void Start()
	{
		foreach (var elem in elementsToHide)
		{
			elem.gameObject.SetActive(false);
		}

		pauseButton.gameObject.SetActive(false);
		characterControlAnimatorSettings.resetBlocked = true;
		Time.timeScale = 0;

		endAnimationEvent.OnEnd.AddListener(() => NewAttackEnd());

		StartCoroutine(WaitAutoFadeIn());
	}

	IEnumerator WaitAutoFadeIn()
	{
		// Uses real time because time scale is 0, and a scaled wait would never finish.
		yield return new WaitForSecondsRealtime(0.3f);

		newAttack.SetActive(true);
		// Passing false keeps newAttack's local position, rotation and scale relative to the
		// golem.
		newAttack.transform.SetParent(golem.transform, false);
	}

	void NewAttackEnd()
	{
		newAttack.gameObject.SetActive(false);
		foreach(var elem in elementsToHide)
		{
			elem.gameObject.SetActive(true);
		}

		a321GO.gameObject.SetActive(true);
	}
}
