/*
 * Keeps a Text set to the localized string for its key. It subscribes to language changes while
 * enabled and unsubscribes when disabled, and a key of unknown opts out of both.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizeText : MonoBehaviour {

	[SerializeField]
	Constants.LangId localizationKey;

	 string currentLanguage;

	void OnEnable()
	{
        if (localizationKey != Constants.LangId.unknown)
        {
            LanguageManager.onLanguageChange += UpdateText;
            // Text is fetched again only on the first enable, or when the language has changed
            // since the last update.
            if (currentLanguage == null || !currentLanguage.Equals(LanguageManager.Currentlanguage))
            {
                UpdateText();
            }
        }
	}


    void OnDisable()
    {
        if (localizationKey != Constants.LangId.unknown)
        {
            LanguageManager.onLanguageChange -= UpdateText;
        }
    }

    void UpdateText()
	{
		currentLanguage = LanguageManager.Currentlanguage;
		string str = LanguageManager.getText(localizationKey);
		// A null lookup keeps whatever text the label already has.
		if (str != null)
		{
			// Languages other than the default turn on best-fit sizing, and nothing here turns it
			// back off.
			if (!LanguageManager.Currentlanguage.Equals(LanguageManager.DEFAULT_LANGUAGE))
			{
				GetComponent<Text>().resizeTextForBestFit = true;
			}
			GetComponent<Text>().text = str;
		}
	}
}
