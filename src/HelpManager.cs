/*
 * Builds the help screen from localized prefabs. Start applies the stored language before fetching
 * the concept image and start button, so both match it, and places them under the canvas named
 * Help Canvas. The button loads the Email scene, and teardown destroys every object in this scene.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class HelpManager : MonoBehaviour {

	public GameObject SoSimpleConcept;
	public GameObject GetStartedButton;

	// Use this for initialization
	void Start () {
		string language = DBManager.GetLanguage ();
		LanguageManager.Instance.ChangeLanguage (language);
		LocalizeImage ();
	}

	public void LocalizeImage()
	{
		SoSimpleConcept = Instantiate (LanguageManager.Instance.GetPrefab ("SoSimpleConcept"));
		SoSimpleConcept.transform.SetParent (GameObject.Find ("Help Canvas").transform, false);
		
		GetStartedButton = Instantiate (LanguageManager.Instance.GetPrefab ("GetStarted"));
		GetStartedButton.transform.SetParent (GameObject.Find ("Help Canvas").transform, false);
		GetStartedButton.GetComponent<Button> ().onClick.AddListener (delegate {GetStart() ;});
	}

	/// <summary>
	/// Destroys every GameObject in this scene, including the instantiated prefabs.
	/// </summary>
	void OnDestroy()
	{
		GameObject[] listOfObjects = FindObjectsOfType<GameObject>();
		foreach(GameObject objectInList in listOfObjects)
		{
			if (objectInList.scene == gameObject.scene)
			{
				Destroy(objectInList);
			}
		}
	}

	public void GetStart()
	{
		Application.LoadLevel ("Email");
	}


}
