/*
 * Lets the player enter a payout email and pick one of two account types, checks the address,
 * sends it through APIManager, and stores it with DBManager only when the server answers 200.
 * Start sets the saved language, builds localized UI by instantiating LanguageManager prefabs
 * under the Canvas and wiring their click handlers, then restores the saved email and type.
 * SaveEmailAction hands the request to API.AddEmailAccount, and the WaitForSaveEmail coroutine
 * reads the WWW response and, on success, moves to LoadNextScreen once the popup closes. Update
 * polls InternetChecker and shows a no-internet overlay, which TapToReconnect removes after a
 * successful reconnect.
 */
using UnityEngine;
using System;
using System.Net.Mail;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Serialization;
using SimpleJSON;

using SmartLocalization;
using UnityEngine.Events;

/// <summary>
/// Update and save player email and paypal account details
/// </summary>
public class EmailManager : MonoBehaviour {

	/// <summary>
	/// Holds "1" (PayPalRadioButton) or "2" (VenmoRadioButton); it is sent with the email and saved
	/// with it on success.
	/// </summary>
	private string EmailType;

	public Sprite RadioCheckedSprite;
	public Sprite RadioSprite;

	public Button PayPalRadioButton;
	public Button VenmoRadioButton;
	public InputField EmailInput;

	public Sprite CancelSprite;
	public GameObject CancelButton;
	public GameObject NoInternetUI;
	public GameObject PleaseWaitUI;

	public GameObject TapToConnectLabel;
	public GameObject ConnectingLabel;
	public GameObject ConnectedLabel;
	public GameObject Save;
	public GameObject AddLater;
	public GameObject EmailTitle;
	public GameObject NoInternetLable;
	public GameObject PleaseConnect;
	public GameObject PleaseWaitLable;

	public GameObject PrivatePolicy;
	public GameObject TermsOfUse;

	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static EmailManager Instance;

	public APIManager API;

	/// <summary>
	/// Passed to KeepOrDonateDollar in LoadNextScreen; it starts as true and nothing here changes
	/// it.
	/// </summary>
	private bool KeepClicked = true;

	void Start () {
		Instance = this;

		// The language is set before any LocalizeText call, so every later lookup and prefab uses
		// the saved language.
		string language = DBManager.GetLanguage ();
		LanguageManager.Instance.ChangeLanguage(language );

		PrivatePolicy.GetComponentInChildren<Text>().text = LocalizeText ("PrivatePolicy");
		TermsOfUse.GetComponentInChildren<Text>().text = LocalizeText ("TermsOfUse");
		EmailInput.GetComponentInChildren<Text>().text = LocalizeText ("EmailPlaceholder");

		LocalizeImage();

		// Both branches store the new button in AddLater and route it to AddLaterAction. Only the
		// prefab differs: a cancel button after the first launch, an add-later button on the
		// first.
		if (!DBManager.IsFirstLaunch ()) {
			AddLater = Instantiate (LanguageManager.Instance.GetPrefab ("CancelButton"));
			AddLater.transform.SetParent (GameObject.Find ("Canvas").transform, false);
			AddLater.GetComponent<Button>().onClick.AddListener(() => {AddLaterAction();});
		} else {
			AddLater = Instantiate (LanguageManager.Instance.GetPrefab ("AddLater"));
			AddLater.transform.SetParent (GameObject.Find ("Canvas").transform, false);
			AddLater.GetComponent<Button>().onClick.AddListener(() => {AddLaterAction();});
		}

		API = GetComponent<APIManager>();

		EmailInput.text = DBManager.EmailId();
		EmailType = DBManager.EmailType();

		// A saved "1" or an empty value checks the first button, and "2" checks the second. Any
		// other value leaves both unchecked and keeps that stored value in EmailType.
		if (EmailType == "1" || EmailType == string.Empty) {
			PayPalSelected();
		} else if (EmailType == "2") {
			VenmoSelected();
		}
	}

	public string LocalizeText(string value) {
		return LanguageManager.Instance.GetTextValue (value);
	}

	/// <summary>
	/// Each call instantiates fresh copies and overwrites the Save, EmailTitle and PleaseWaitLable
	/// references with them.
	/// </summary>
	public void LocalizeImage() {

		PleaseWaitLable = Instantiate (LanguageManager.Instance.GetPrefab ("PleaseWaitLable"));
		PleaseWaitLable.transform.SetParent (PleaseWaitUI.transform, false);

		Save = Instantiate (LanguageManager.Instance.GetPrefab ("Save"));
		Save.transform.SetParent (GameObject.Find ("Canvas").transform, false);
		Save.GetComponent<Button>().onClick.AddListener(() => {SaveEmailAction();});

		EmailTitle = Instantiate (LanguageManager.Instance.GetPrefab ("EmailTitle"));
		EmailTitle.transform.SetParent (GameObject.Find ("Canvas").transform, false);

	}

	/// <summary>
	/// Called by CheckInternet each time the overlay opens; RemoveNoInternet destroys these same
	/// five objects.
	/// </summary>
	public void LocalizeImageNoInternet() {
		NoInternetLable = Instantiate (LanguageManager.Instance.GetPrefab ("NoInternet"));
		NoInternetLable.transform.SetParent (NoInternetUI.transform, false);

		PleaseConnect = Instantiate (LanguageManager.Instance.GetPrefab ("PleaseConnect"));
		PleaseConnect.transform.SetParent (NoInternetUI.transform, false);

		TapToConnectLabel = Instantiate (LanguageManager.Instance.GetPrefab ("TapToConnect"));
		TapToConnectLabel.transform.SetParent (NoInternetUI.transform, false);

		ConnectingLabel = Instantiate (LanguageManager.Instance.GetPrefab ("Connecting"));
		ConnectingLabel.transform.SetParent (NoInternetUI.transform, false);

		ConnectedLabel = Instantiate (LanguageManager.Instance.GetPrefab ("Connected"));
		ConnectedLabel.transform.SetParent (NoInternetUI.transform, false);

	}

	public void RemoveNoInternet() {
		Destroy (NoInternetLable);
		Destroy (PleaseConnect);
		Destroy (TapToConnectLabel);
		Destroy (ConnectingLabel);
		Destroy (ConnectedLabel);
	}

	void Update () {
		CheckInternet();
	}

	void OnDestroy() {
		GameObject[] objs = FindObjectsOfType<GameObject>();
		// Destroys every GameObject in this object's scene, including the prefabs instantiated
		// under the Canvas.
		foreach(GameObject go in objs) { if (go.scene == gameObject.scene) Destroy(go); }
	}

	public void PayPalSelected() {
		PayPalRadioButton.image.overrideSprite = RadioCheckedSprite;
		VenmoRadioButton.image.overrideSprite = RadioSprite;

		EmailType = "1";
	}

	public void VenmoSelected() {
		VenmoRadioButton.image.overrideSprite = RadioCheckedSprite;
		PayPalRadioButton.image.overrideSprite = RadioSprite;

		EmailType = "2";
	}

	public void SaveEmailAction() {

		string emailId = EmailInput.text;

		// A blank or whitespace-only entry gets its own message before the format check runs.
		if (emailId.Trim().Length == 0) {
			new MobileNativeMessage( LocalizeText ("SoSimple"), LocalizeText ("EnterEmailId"));
			return;
		}

		if (!IsValidEmail(emailId)) {
			new MobileNativeMessage( LocalizeText ("SoSimple"), LocalizeText ("EnterValidEmail"));
			return;
		}

		// The wait overlay stays visible until WaitForSaveEmail hides it.
		PleaseWaitUI.SetActive (true);
		API.AddEmailAccount (emailId, EmailType);
	}

	bool IsValidEmail(string email) {
		try {
			var addr = new System.Net.Mail.MailAddress(email);
			return addr.Address == email;
		}
		catch {
			return false;
		}
	}


	public IEnumerator WaitForSaveEmail(WWW www)
	{
		// Suspends the coroutine until the request completes, so the checks below see its final
		// error and text.
		yield return www;

		PleaseWaitUI.SetActive (false);
		if (www.error == null) {
			Debug.Log (www.text);

			string ResponseString = www.text;
			JSONNode JSON = JSONNode.Parse(ResponseString);
			string ResponseCode = JSON["responseCode"];
			string ResponseMessage = JSON["responseMessage"];

			// A 400 and any unrecognized code show the same message.
			if(ResponseCode == "400") {
				new MobileNativeMessage(LocalizeText("SoSimple"), LocalizeText ("Email400"));
			} else if (ResponseCode == "200") {
				// Saves the field's text at response time together with the currently selected
				// type.
				DBManager.SaveEmailAccount (EmailInput.text, EmailType);
				MobileNativeMessage PopUp = new MobileNativeMessage(LocalizeText("SoSimple"), LocalizeText ("Email200"));
				// Navigation waits until the player dismisses the success popup.
				PopUp.OnComplete += LoadNextScreen;

			} else if (ResponseCode == "405") {
				new MobileNativeMessage(LocalizeText("SoSimple"), LocalizeText ("Email405"));
			}
			else {
				new MobileNativeMessage(LocalizeText("SoSimple"), LocalizeText ("Email400"));
			}
		} else {
			new MobileNativeMessage(LocalizeText("SoSimple"), LocalizeText ("EmailError"));
		}
	}

	public void AddLaterAction() {

		//Check from which screen user click cancel
		if (PlayerPrefs.GetString ("FromWinScreen").Length > 0) {

			MobileNativeDialog dialog = new  MobileNativeDialog( LocalizeText ("SoSimple"), LocalizeText ("LeaveYesMsg") );
			dialog.OnComplete += OnDialogClose;
		
		} else {
			LoadNextScreen();
		}



	}

	public void LoadNextScreen() {
		// The first-launch check runs first, so a first launch always goes Home even when
		// FromWinScreen is set.
		if (DBManager.IsFirstLaunch ()) {
			LoadHomeLevel();
		} else if (PlayerPrefs.GetString("FromWinScreen").Length > 0) {
			APIManager.Instance.KeepOrDonateDollar (KeepClicked);
			new MobileNativeMessage(LocalizeText("SoSimple"), LocalizeText ("DollerSubmit"));
			LoadHomeLevel();
		} else {
			LoadMenuLevel ();
		}
	}

	public void LoadHomeLevel() {

		// Clearing the flag keeps later visits from being treated as coming from the win screen.
		PlayerPrefs.SetString ("FromWinScreen", string.Empty);
		Application.LoadLevel ("Home");
	}

	public void LoadMenuLevel() {
		Application.LoadLevel ("Menu");
	}

	#region  Internet Connection check
	private void CheckInternet() {
		// The activeSelf test makes the overlay labels get built once per offline period instead
		// of on every frame.
		if (InternetChecker.State == InternetState.Off && !NoInternetUI.activeSelf) {
			LocalizeImageNoInternet ();

			TapToConnectLabel.SetActive (true);
			ConnectingLabel.SetActive (false);
			ConnectedLabel.SetActive (false);

			NoInternetUI.SetActive (true);
		}
	}

	public void TapToReconnect() {
		TapToConnectLabel.SetActive (false);
		ConnectingLabel.SetActive (true);
		// The callback shows the Connected label first. It hides the overlay and destroys its
		// labels only if Status is true and the state is On; on failure it restores the tap
		// prompt.
		InternetChecker.Instance.Reconnect (delegate(bool Status) {
			ConnectingLabel.SetActive (false);
			ConnectedLabel.SetActive (true);

			if (Status) {
				if (InternetChecker.State == InternetState.On) {
					if (NoInternetUI.activeSelf) {
						NoInternetUI.SetActive (false);
						RemoveNoInternet();
					}
				}
			} else {
				ConnectedLabel.SetActive (false);
				TapToConnectLabel.SetActive (true);
				Debug.Log ("Not Connected. Please Retry.");
			}
		});
	}
#endregion

	#region Screen Action
	private void OnDialogClose( MNDialogResult result ) {

		// Results other than YES and NO are ignored.
		switch(result) {
		case MNDialogResult.YES:
			LoadHomeLevel();
			break;
		case MNDialogResult.NO:
			break;
		}
	}
	#endregion

	public void OpenPrivacyPolicyURL() {
		Application.OpenURL ("http://www.appsite.example/privacy-policy");
	}

	public void OpenTermsofUse() {
		Application.OpenURL ("http://www.appsite.example/terms-conditions");
	}
}
