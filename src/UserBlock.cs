/*
 * On Start, applies the stored language and fills the two text labels with localized strings
 * looked up by key.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UserBlock : MonoBehaviour {

    public Text BlockMsg;
    public Text ContactMsg;
	
    void Start () {
        string LanguageCode = DBManager.GetLanguage();
        // The language is switched before the lookups below so that they return text in the stored
        // language.
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(LanguageCode);

        BlockMsg.text = LocalizeText("BlockMsg");
        ContactMsg.text = LocalizeText("ContactMsg");
	}
	public string LocalizeText(string value)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(value);
	}
	
}
