/*
 * Plays each PlaySequentially part in list order and starts the next only once the current one
 * reports it is not playing. It repeats the whole list while loop is set.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public List<PlaySequentially> parts;
	public bool loop;

	public void OnEnable()
	{
		StartCoroutine(Play());
	}

	public IEnumerator Play()
	{
		yield return new WaitForFixedUpdate();

		do
		{
			foreach (var part in parts)
			{
				part.Play();
				yield return new WaitUntil(() => !part.Playing);
			}
		} while (loop);
	}
}
