/*
 * Each language button's GameObject name is the language it selects. Choosing the current language
 * only closes the popup; any other language is set and the Hangar scene reloads.
 */
using UnityEngine;

public class LanguageChangePopup : MonoBehaviour {
    
    public GameObject _languageChangePopup;

	public void ChooseLanguage()
	{
		var stringLocalization = StringLocalization.Instance;
		var languageName = gameObject.name;
		if(stringLocalization.currentLanguage.Equals(languageName)){
			OnClose();
			return;
		}
		stringLocalization.currentLanguage = languageName;
		Application.LoadLevel("Hangar");
	}

	private void OnClose()
	{
		_languageChangePopup.SetActive(false);
	}
}
