/*
 * Sets this Text once, in Awake, to the localized string of the first entry whose minLevel the
 * player's max level has reached. List order therefore decides which entry wins, and if no entry
 * qualifies the text is left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsText : MonoBehaviour
{
	[System.Serializable]
	public struct StatsTextInternal
	{
		public int minLevel;

		public string textKey;
	}

	private Text _text;

	public List<StatsTextInternal> keys = new List<StatsTextInternal>();

	public void Awake()
	{
		_text = GetComponent<Text>();
		int maxLevelReached = DataManager.GetMaxLevelReached();
		for (int i = 0; i < keys.Count; i++)
		{
			StatsTextInternal entry = keys[i];
			if (maxLevelReached >= entry.minLevel)
			{
				_text.text = Localization.Get(entry.textKey);
				break;
			}
		}
	}
}
