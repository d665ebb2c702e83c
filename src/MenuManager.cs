/*
 * Runs the menu scene: it applies the saved language, builds the language-specific menu buttons
 * and wires their clicks, and restores the sound toggle and the no-ads purchase state. Each frame
 * it polls the connection state. When the connection is off, it builds a localized no-internet
 * panel; the reconnect flow later removes that panel again. The remaining public methods are click
 * handlers. They swap panels, call the purchase, sound and invite singletons, or load another
 * scene. The invite handler first fills static fields that the contacts scene and the SMS receiver
 * read.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MenuManager : MonoBehaviour 
{
	public GameObject MainMenuUI;
	public GameObject NoAdsSubscriptionUI;
	public GameObject NoInternetUI;

	public GameObject TapToConnectLabel;
	public GameObject ConnectingLabel;
	public GameObject ConnectedLabel;

	public GameObject SoundButton;
	public GameObject SoundBlockButton;

	public Button NoAdsButton;
	public Sprite NoAdsEnableSprite;
	public Sprite NoAdsDisableSprite;

	public GameObject NoAds;
	public GameObject UpgradeTool;
	public GameObject RestorePurchase;
	public GameObject UpdateEmailButton;
	public GameObject InviteFriendsButton;

	public GameObject MenuUI;

	public GameObject NoInternetLable;
	public GameObject PleaseConnect;

	public Text SubscriptionInfo;
	public Text SubscriptionInfo2;

	public GameObject PurchaseButton;

	public GameObject PrivatePolicy;
	public GameObject TermsOfUse;

	/// <summary>
	/// Set in Start, so it stays null for any caller that runs before this component's Start.
	/// </summary>
	public static MenuManager Instance;

	private void Start()
	{
		Instance = this;
		string lang = DBManager.GetLanguage ();
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(lang);
		// Must run before DisableNoAdsButton below, because that method reads the NoAds object
		// this call instantiates.
		LocalizeImage ();

		PrivatePolicy.GetComponentInChildren<Text> ().text = LocalizeText ("PrivatePolicy");
		TermsOfUse.GetComponentInChildren<Text> ().text = LocalizeText ("TermsOfUse");

		if (DBManager.MonthlySupscriptionPurchased()) 
		{
			DisableNoAdsButton ();
		}

		// Reapplies the stored sound state. If sound is on, SoundBlockButtonAction keeps it on and
		// hides the block button; otherwise SoundButtonAction pauses audio and shows it.
		if (SoundManager.Instance.IsSoundOn ())
		{
			SoundBlockButtonAction ();
		}
		else
		{
			SoundButtonAction ();	
		}
	}

	public string LocalizeText(string value)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(value);
	}

	public void LocalizeImage()
	{
		// Each button comes from a prefab fetched per language and overwrites the
		// inspector-assigned field. Each call adds another set of buttons under MenuUI.
		NoAds = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("NoAds"));
		// Passing false keeps the prefab's local layout instead of preserving its world position
		// under the new parent.
		NoAds.transform.SetParent(MenuUI.transform, false);
		NoAds.GetComponent<Button>().onClick.AddListener(() => {NoAdsClick();});

		UpgradeTool = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("UpgradeTool"));
		UpgradeTool.transform.SetParent(MenuUI.transform, false);
		UpgradeTool.GetComponent<Button>().onClick.AddListener(() => {UpgradeToolsAction();});

		RestorePurchase = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("RestorePurchase"));
		RestorePurchase.transform.SetParent(MenuUI.transform, false);
		RestorePurchase.GetComponent<Button>().onClick.AddListener(() => {RestorePurchasesClick();});

		UpdateEmailButton = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("UpdateEmail"));
		UpdateEmailButton.transform.SetParent(MenuUI.transform, false);
		UpdateEmailButton.GetComponent<Button>().onClick.AddListener(() => {UpdateEmailAction();});

		InviteFriendsButton = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("InviteFriends"));
		InviteFriendsButton.transform.SetParent(MenuUI.transform, false);
		InviteFriendsButton.GetComponent<Button>().onClick.AddListener(() => {InviteFriendsAction();});
	}

	public void LocalizeImageNoInternet()
	{
		// Builds the panel contents fresh on every outage; RemoveNoInternet destroys them again,
		// so the two calls are meant to alternate.
		NoInternetLable = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("NoInternet"));
		NoInternetLable.transform.SetParent(NoInternetUI.transform, false);

		PleaseConnect = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("PleaseConnect"));
		PleaseConnect.transform.SetParent(NoInternetUI.transform, false);

		TapToConnectLabel = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("TapToConnect"));
		TapToConnectLabel.transform.SetParent(NoInternetUI.transform, false);

		ConnectingLabel = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("Connecting"));
		ConnectingLabel.transform.SetParent(NoInternetUI.transform, false);

		ConnectedLabel = GameObject.Instantiate (LanguageManager.Instance.GetPrefab ("Connected"));
		ConnectedLabel.transform.SetParent(NoInternetUI.transform, false);
	}

	public void RemoveNoInternet()
	{
		Destroy (NoInternetLable);
		Destroy (PleaseConnect);
		Destroy (TapToConnectLabel);
		Destroy (ConnectingLabel);
		Destroy (ConnectedLabel);
	}

	void Update()
	{
		CheckInternet ();
	}

	private void OnDestroy()
	{
		// Destroys every object in this scene, this one included, when the menu component goes
		// away.
		GameObject[] gameObjects = FindObjectsOfType<GameObject> ();
		foreach (GameObject mGameObject in gameObjects)
		{
			if (mGameObject.scene == gameObject.scene)
			{
				Destroy(mGameObject);
			}
		}
	}

	private void CheckInternet()
	{
		// The activeSelf check keeps the panel from being rebuilt every frame: activating it below
		// makes this test false until reconnect hides it.
		if (InternetChecker.State == InternetState.Off && !NoInternetUI.activeSelf) 
		{
			LocalizeImageNoInternet ();
			TapToConnectLabel.SetActive(true);
			ConnectingLabel.SetActive(false);
			ConnectedLabel.SetActive(false);
			NoInternetUI.SetActive (true);
		}
	}

	public void TapToReconnect()
	{
		TapToConnectLabel.SetActive(false);
		ConnectingLabel.SetActive(true);
		// The label steps Tap → Connecting → Connected run in order. A failed attempt falls back
		// to Tap. A success hides the panel only when the checker also reports On; otherwise
		// Connected stays shown.
		InternetChecker.Instance.Reconnect(Status =>
		{
			ConnectingLabel.SetActive(false);
			ConnectedLabel.SetActive(true);

			if (Status)
			{
				if (InternetChecker.State == InternetState.On && NoInternetUI.activeSelf)
				{
					NoInternetUI.SetActive(false);
					RemoveNoInternet();
				}
			}
			else
			{
				// On failure the panel stays open with the tap prompt restored, so the player can
				// retry.
				ConnectedLabel.SetActive(false);
				TapToConnectLabel.SetActive(true);
			}
		});
	}

	public void NoAdsClick()
	{
		// The text is localized each time the panel opens, just before the main menu is swapped
		// for the subscription panel.
		SubscriptionInfo.text = LocalizeText ("SubscriptionInfo");
		SubscriptionInfo2.text = LocalizeText ("SubscriptionInfo2");
		PurchaseButton.GetComponentInChildren<Text> ().text = LocalizeText ("Purchase");
		MainMenuUI.SetActive (false);
		NoAdsSubscriptionUI.SetActive (true);
	}

	public void NoAdsSubscriptionPurchaseClick()
	{
		InAppPurchaseManager.Instance.PurchaseOneMonthSubscription ();
	}

	public void NoAdsSubscriptionCancelButtonClick()
	{
		NoAdsSubscriptionUI.SetActive (false);
		MainMenuUI.SetActive (true);
	}

	public void RestorePurchasesClick()
	{
		InAppPurchaseManager.Instance.RestorePurchases ();	
	}

	public void UpgradeToolsAction()
	{
		Application.LoadLevel ("Tools");
	}

	public void UpdateEmailAction()
	{
		Application.LoadLevel ("Email");
	}

	public void InviteFriendsAction()
	{
		InviteManager.Item = InviteItem.Attempts;
		// These static fields are read after the scene change: the SMS receiver compares the
		// contact count against the required invite count, and the contacts scene gets "Menu" to
		// return to.
		InviteManager.NumberOfInvitesRequired = DBManager.InvitesForExtraAttempts ();
		ContactListManager.SuperScene = "Menu";
		Application.LoadLevel ("Contacts");
	}

	public void BackButtonAction()
	{
		Application.LoadLevel ("Home");
	}

	public void SoundButtonAction()
	{
		// Pauses the global audio listener and also records the off state in SoundManager, so
		// Start can restore it next time.
		AudioListener.pause = true;
		SoundManager.Instance.TurnSoundOff ();
		SoundBlockButton.SetActive (true);
	}

	public void SoundBlockButtonAction()
	{
		AudioListener.pause = false;
		SoundManager.Instance.TurnSoundOn ();
		SoundBlockButton.SetActive (false);
	}

	public void DisableNoAdsButton()
	{
		// Disables both the inspector-assigned button and the instantiated NoAds button, and swaps
		// in the disabled sprite.
		NoAdsButton.enabled = false;	
		NoAdsButton.image.overrideSprite = NoAdsDisableSprite;
		NoAds.GetComponent<Button> ().enabled = false;
	}

	public void OpenPrivacyPolicyURL()
	{
		Application.OpenURL ("http://www.game-studio.example/privacy-policy");
	}

	public void OpenTermsofUse()
	{
		Application.OpenURL ("http://www.game-studio.example/terms-conditions");
	}
}
