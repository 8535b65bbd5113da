/*
 * On each enable, shows the target only when LevelId is exactly one above LevelMax, and hides it
 * otherwise.
 */
using UnityEngine;
using MainMenu;
public class ShowTextFilter : MonoBehaviour
{

	public int LevelId;
	public GameObject target;
	public void OnEnable()
	{
		if(LevelManager.Instance.LevelMax + 1 == LevelId)
		{
			target.SetActive(true);
		}
		else
		{
			target.SetActive(false);
		}
	}
}
