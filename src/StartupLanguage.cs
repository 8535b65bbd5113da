/*
 * Runs only on the first launch and sets the game language from the device's system language:
 * French, Russian, Spanish, Portuguese and German map to their codes, and anything else maps to
 * English.
 */
using UnityEngine;

public class StartupLanguage : MonoBehaviour
{
	public void Awake()
	{
		int firstStartupDone = PlayerPrefs.GetInt("firstStartupLanguage", 0);
		if (firstStartupDone == 0)
		{
			// The flag is written first, so later launches leave the selected language untouched.
			PlayerPrefs.SetInt("firstStartupLanguage", 1);
			switch (Application.systemLanguage)
			{
			case SystemLanguage.French:
				Localization.SelectedLanguageId = "fr";
				break;
			case SystemLanguage.Russian:
				Localization.SelectedLanguageId = "ru";
				break;
			case SystemLanguage.Spanish:
				Localization.SelectedLanguageId = "es";
				break;
			case SystemLanguage.Portuguese:
				Localization.SelectedLanguageId = "pt";
				break;
			case SystemLanguage.German:
				Localization.SelectedLanguageId = "de";
				break;
			default:
				Localization.SelectedLanguageId = "en";
				break;
			}
		}
	}
}
