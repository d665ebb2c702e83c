/*
 * Runs the home screen. Start applies the stored language, localizes labels and images, asks the
 * server for user status, time and remaining lives, and restores the difficulty dropdown from
 * storage. Each frame it watches the shared connectivity state and raises a no-internet panel.
 * That panel's localized labels are built when needed and destroyed after a successful reconnect.
 * Play decides on remaining attempts whether and how the game scene loads. The dropdown index, the
 * stored difficulty letter and LevelManager are kept in step through indices 0, 1 and 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;


public class HomeManager : MonoBehaviour {

	public GameObject NoInternetUI;
	public GameObject TapToConnectLabel;
	public GameObject ConnectingLabel;
	public GameObject ConnectedLabel;
	public GameObject LoadingUI;
	public Text RemainingAttempts;
	public Text RefillTimeLabel;
	public Text RemainingTime;
	public GameObject LoadingLable;
	public GameObject SoSimpleLogo;
	public GameObject NoInternetLable;
	public GameObject PleaseConnect;
	public DateTime CurrentServerDateTime;

	public Dropdown DifficultyLevelDropdown;
	
	// Use this for initialization
	void Start () {
		// The language is applied first so every text and prefab lookup below uses it.
		string language = DBManager.GetLanguage ();
		LanguageManager.Instance.ChangeLanguage (language);
		RefillTimeLabel.text = LocalizeText ("TimeToRefil");
		LocalizeImage ();
		CheckUserStatus();
		UpdateServerTimeIfRequired();
		UpdateGameLevel();
		// Clears the first-launch flag on the first visit to this screen.
		if (DBManager.IsFirstLaunch ()) {
			DBManager.SaveFirstLaunchDone ();
		}
		DisplayOrHideRemainingTimeLabels ();
		APIManager.Instance.GetUserLife ();
		RemainingAttempts.text = DBManager.RemainingAttempts ().ToString ();
	}

	public string LocalizeText(string value)//Localize text
	{
		return LanguageManager.Instance.GetTextValue (value);
	}

	public void LocalizeImage()
	{
		SoSimpleLogo = Instantiate (LanguageManager.Instance.GetPrefab ("So Simple"));
		SoSimpleLogo.transform.position = new Vector3 (0.0f, 2.1f, 0.0f);

		LoadingLable = Instantiate (LanguageManager.Instance.GetPrefab ("LoadingLable"));
		LoadingLable.transform.SetParent (LoadingUI.transform, false);

	}

	public void LocalizeImageNoInternet()
	{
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

	public void RemoveNoInternet()
	{
		Destroy (NoInternetLable);
		Destroy (PleaseConnect);
		Destroy (TapToConnectLabel);
		Destroy (ConnectingLabel);
		Destroy (ConnectedLabel);
	}

	// Update is called once per frame
	void Update () {
		CheckInternet ();
	}

	void FixedUpdate()
	{
		// Refreshes the countdown text on each physics step rather than each rendered frame.
		RemainingTime.text = AttemptTimer.RemainingTimeToRefresh ();

	}

	void DisplayOrHideRemainingTimeLabels()
	{
		// The refill countdown is shown only when both a server date and a server time are stored;
		// if either is empty, both labels are hidden.
		if (DBManager.LastServerDate ().Length > 0 && DBManager.LastServerTime ().Length > 0) 
		{
			RefillTimeLabel.gameObject.SetActive(true);
			RemainingTime.gameObject.SetActive(true);
		}
		else
		{
			RefillTimeLabel.gameObject.SetActive(false);
			RemainingTime.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Destroys every GameObject in this scene when this manager goes away, including the logo and
	/// the labels made by the localize methods.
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

	public void Play()
	{
		// There are three outcomes. With attempts left, the game loads and winning money is
		// allowed. With none, the first tap only shows the out-of-plays message and disallows
		// winning. A later tap loads the game anyway and leaves the win flag false.
		if (DBManager.RemainingAttempts () > 0) {
			LoadingUI.SetActive (true);//After loading level we have to hide this again
			DBManager.SaveUserCanWinMoneyOrNot(true);
			AttemptTimer.IsAttemptOverPopupDisplayed = false;

			Application.LoadLevelAsync ("GamePlay");
		} else if (!AttemptTimer.IsAttemptOverPopupDisplayed)
		{
				new MobileNativeMessage(LocalizeText ("SoSimple"), LocalizeText ("OutOfPlay"));//End of your plan, please upgrade subscription
				AttemptTimer.IsAttemptOverPopupDisplayed = true;
				DBManager.SaveUserCanWinMoneyOrNot(false);
		} else {
			LoadingUI.SetActive (true);//After loading level we have to hide this again
			Application.LoadLevelAsync ("GamePlay");
		}
	}

	public void Menu()
	{
		Application.LoadLevel ("Menu");
	}

	public void GameLevelChanged()
	{
		// Index 2 maps to D, 1 to M, and any other index, including 0, to E. UpdateGameLevel
		// applies the reverse mapping, so the two must change together.
		int selectedValue = DifficultyLevelDropdown.value;

		string value;

		if (selectedValue == 2) 
		{
			value = "D";
		} 
		else if (selectedValue == 1) 
		{
			value = "M";
		}
		else
		{
			value = "E";
		}

		DBManager.SaveDifficultyLevel (value);
		SetGameStateLevel ();
	}

	void UpdateGameLevel()
	{
		// Any stored value other than D or M selects index 0.
		string difficultyLevel = DBManager.DifficultyLevel ();
		int valueToSelect;
		if (difficultyLevel == "D") {
			valueToSelect = 2;
		} else if (difficultyLevel == "M") {
			valueToSelect = 1;
		} else {
			valueToSelect = 0;
		}
		DifficultyLevelDropdown.value = valueToSelect;
		SetGameStateLevel ();
	}
	
	/// <summary>
	/// Reads the dropdown rather than storage, so it must run after the dropdown value has been
	/// set.
	/// </summary>
	void SetGameStateLevel()
	{
		if (DifficultyLevelDropdown.value == 2) 
		{
			LevelManager.CurrentLevel = GameLevel.Difficult;
		} 
		else if (DifficultyLevelDropdown.value == 1) 
		{
			LevelManager.CurrentLevel = GameLevel.Medium;
		}
		else
		{
			LevelManager.CurrentLevel = GameLevel.Easy;
		}
	}

	void CheckInternet()
	{
		if (InternetChecker.State == InternetState.Off) {
			// The panel's active flag acts as a guard. Labels are instantiated only while the
			// panel is hidden, so they are built once per outage rather than on every frame.
			if(!NoInternetUI.activeSelf)
			{
				LocalizeImageNoInternet();
				TapToConnectLabel.SetActive(true);
				ConnectingLabel.SetActive(false);
				ConnectedLabel.SetActive(false);

				NoInternetUI.SetActive(true);
			}
		}
	}
	
	public void TapToReconnect()
	{
		// Shows the connecting label in place of the tap prompt while the check runs.
		TapToConnectLabel.SetActive(false);
		ConnectingLabel.SetActive(true);

		InternetChecker.Instance.Reconnect (delegate(bool Status) {
			// The connected label is shown first whatever the outcome; on failure it is swapped
			// back to the tap prompt.
			ConnectingLabel.SetActive(false);
			ConnectedLabel.SetActive(true);
			if (Status) {
				if (InternetChecker.State == InternetState.On) {
					if (NoInternetUI.activeSelf) {
						NoInternetUI.SetActive (false);
						// The labels are destroyed so that the next outage builds fresh ones
						// through LocalizeImageNoInternet.
						RemoveNoInternet();
					}
				}
			} else {
				ConnectedLabel.SetActive(false);
				TapToConnectLabel.SetActive(true);
			}
		} );
	}

	public void CheckUserStatus()
	{
		APIManager.Instance.CheckUserStatus ();
	}

	public void UpdateServerTimeIfRequired()
	{
		// Server time is requested only under the same condition that shows the countdown labels.
		if (DBManager.LastServerDate ().Length > 0 && DBManager.LastServerTime ().Length > 0) {
			APIManager.Instance.GetServerTime ();
		}
	}
}
