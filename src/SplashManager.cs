/*
 * Runs the localized splash screen. The language is saved from the system language, applied, and
 * used to create localized prefabs for the logo, captions and labels. It then reuses a saved user
 * id or registers the device, requests revenue and user life, shows the three amounts as formatted
 * text, and fades the intro art while sliding the logo and revenue panel upward. The response
 * coroutines advance CurrentState. When the shared InternetChecker.State turns Off, Update shows
 * an offline screen whose labels are built on demand and destroyed after a successful reconnect,
 * which then resumes at the failed step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;
using SmartLocalization;

public class SplashManager : MonoBehaviour
{
	public static SplashManager Instance;
	private SplashScreenState CurrentState;

	public Button HomeButton;
	public Button PlayButton;

	public GameObject SoSimpleLogo;
	public GameObject ItsImage;
	public GameObject TagLine;

	public GameObject RevenueDetailsView;

	public GameObject TotalMoneyImage;
	public GameObject RewardedMoneyImage;
	public GameObject DonatedMoneyImage;

	public Text TotalMoneyText;
	public Text RewardedMoneyText;
	public Text DonatedMoneyText;

	public GameObject LoadingGUI;
	public GameObject NoInternetUI;
	public GameObject TapToConnectLabel, ConnectingLabel, ConnectedLabel;
	public GameObject MainCanvas;

	public GameObject LoadingLable;
	public GameObject NoInternetLable;
	public GameObject PleaseConnect;

	private int RetryCounter;
	private bool FadeOutCompleted;

	/// <summary>
	/// Runs before Start, so the language saved here is the one Start reads back. It is overwritten
	/// on every launch: a Spanish system language gives "es", and any other gives "en".
	/// </summary>
	void Awake ()
	{

		if (Application.systemLanguage == SystemLanguage.Spanish) {
			DBManager.SaveLanguage ("es");
		} else {
			DBManager.SaveLanguage ("en");
		}
	}

	void Start ()
	{
		Instance = this;
		CurrentState = SplashScreenState.Start;

		string selectedLanguage = DBManager.GetLanguage ();
		LanguageManager.Instance.ChangeLanguage (selectedLanguage);

		LocalizeImage ();

		// Both server calls run 0.05 s later, after Start has set Instance and the localized
		// objects exist.
		Invoke ("SetupPlayerInfo", 0.05f);
		Invoke ("LoadGameSetupFromServer", 0.05f);

		UpdateIfIOS ();
	}

	// Updates.
	void Update ()
	{
		CheckInternet ();
	}

	public string LocalizeText (string value)
	{
		return LanguageManager.Instance.GetTextValue (value);
	}

	// Localize the Image in your splash.
	public void LocalizeImage ()
	{
		// These assignments replace any inspector references with new clones. SoSimpleLogo is not
		// parented and stays at the scene root, while the others use worldPositionStays false so
		// they keep the prefab's local layout.
		SoSimpleLogo = Instantiate (LanguageManager.Instance.GetPrefab ("So Simple"));
		ItsImage = Instantiate (LanguageManager.Instance.GetPrefab ("Its"));
		ItsImage.transform.SetParent (MainCanvas.transform, false);
		TagLine = Instantiate (LanguageManager.Instance.GetPrefab ("The profit sharing app"));
		TagLine.transform.SetParent (MainCanvas.transform, false);
		
		TotalMoneyImage = Instantiate (LanguageManager.Instance.GetPrefab ("MoneyGiven"));
		TotalMoneyImage.transform.SetParent (RevenueDetailsView.transform, false);
		RewardedMoneyImage = Instantiate (LanguageManager.Instance.GetPrefab ("Rewarded"));
		RewardedMoneyImage.transform.SetParent (RevenueDetailsView.transform, false);
		DonatedMoneyImage = Instantiate (LanguageManager.Instance.GetPrefab ("Donated"));
		DonatedMoneyImage.transform.SetParent (RevenueDetailsView.transform, false);
		LoadingLable = Instantiate (LanguageManager.Instance.GetPrefab ("LoadingLable"));
		LoadingLable.transform.SetParent (LoadingGUI.transform, false);
	}

	// Localize the Image on No Internet Connection
	public void LocalizeImageNoInternet ()
	{
		// Creates a fresh set of offline labels and stores them in the label fields, replacing
		// earlier references.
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

	// Remove No Internt Connection when it is clicked.
	public void RemoveNoInternet ()
	{
		// Destroy takes effect at the end of the frame, and the fields keep referring to the
		// destroyed objects until LocalizeImageNoInternet runs again.
		Destroy (NoInternetLable);
		Destroy (PleaseConnect);
		Destroy (TapToConnectLabel);
		Destroy (ConnectingLabel);
		Destroy (ConnectedLabel);
	}

	private void UpdateIfIOS ()
	{
	}

	// Setup data from Web server
	private void LoadGameSetupFromServer ()
	{
		APIManager.Instance.GetDifficultyLevel ();
		APIManager.Instance.GetAtteptsAndInvites ();
		APIManager.Instance.GetTools ();
		APIManager.Instance.GetAdOrders ();
		UpdateServerTimeIfRequired (); // Update server time if required
	}

	//Setup the player on the server.
	private void SetupPlayerInfo ()
	{
		// Registration runs first; CheckUserStatus only sends a request if a user id is already
		// saved.
		RegsiterDeviceOnServer ();
		CheckUserStatus ();
	}

	// Register device on server and save the result from server.
	public void RegsiterDeviceOnServer ()
	{
		string userId = DBManager.UserId ();

		if (userId.Trim ().Length > 0) {
			CurrentState = SplashScreenState.UserRegistered;
			MonthlyRevenue ();
		} else {
			APIManager.Instance.RegisterDeviceIdentifier ();
		}
	}

	// Wait for device registration.
	public IEnumerator WaitForDeviceRegistration (WWW www)
	{
		// On error the state stays Start and the offline screen shows, so TapToReconnect retries
		// registration.
		yield return www;

		if (www.error == null) {
			string ResponseString = www.text;
			JSONNode JSON = JSONNode.Parse (ResponseString);
			string UserId = JSON ["user_id"];
			DBManager.SaveUserId (UserId);

			CurrentState = SplashScreenState.UserRegistered;
			MonthlyRevenue ();
		} else {
			InternetChecker.State = InternetState.Off;
		}
	}

	//Monthly revenue functions.
	public void MonthlyRevenue ()
	{
		APIManager.Instance.GetMonthlyRevenue ();
		// User life is requested together with revenue, both after registration and on the
		// UserRegistered retry.
		APIManager.Instance.GetUserLife ();
	}

	public IEnumerator WaitForMonthlyRevenue (WWW www)
	{
		yield return www;

		if (www.error == null) {
			string ResponseString = www.text;
			JSONNode JSON = JSONNode.Parse (ResponseString);

			string RewardedAmountStr = JSON ["rewarded"];
			string DonatedAmountStr = JSON ["donated"];
			string TotalAmountStr = JSON ["total"];

			DBManager.SaveRevenueDetails (TotalAmountStr, RewardedAmountStr, DonatedAmountStr);

			CurrentState = SplashScreenState.GotMonthlyRevenue;

			// int.Parse throws if any field is missing or not a whole number, and by then the
			// strings are already saved.
			UpdateMonthlyRevenue (int.Parse (TotalAmountStr), int.Parse (RewardedAmountStr), int.Parse (DonatedAmountStr));
		} else {
			// The state stays UserRegistered, so TapToReconnect requests the revenue again.
			InternetChecker.State = InternetState.Off;
		}
	}

	//Amount functions
	public void UpdateMonthlyRevenue (int TotalAmount, int RewardedAmount, int DonatedAmount)
	{
		// N0 adds group separators with no decimals in the current culture; for example, 1234567
		// shows as $1,234,567 under en-US.
		TotalMoneyText.text = "$" + TotalAmount.ToString ("N0");
		RewardedMoneyText.text = "$" + RewardedAmount.ToString ("N0");
		DonatedMoneyText.text = "$" + DonatedAmount.ToString ("N0");
		Invoke ("FadeOutGameObject", 2.5f);
	}

	private void FadeOutGameObject ()
	{
		if (FadeOutCompleted == false) {
			// Both are UI Image colors; only ItsImage's alpha decides when the fade ends, and the
			// tag line fades in step.
			Color color = ItsImage.GetComponent<Image> ().color;

			color.a -= 0.1f;
			ItsImage.GetComponent<Image> ().color = color;

			Color tagLineColor = TagLine.GetComponent<Image> ().color;

			tagLineColor.a -= 0.1f;
			TagLine.GetComponent<Image> ().color = tagLineColor;

			if (color.a <= 0) {
				FadeOutCompleted = true;
				Invoke ("SoSimpleUpperShift", 0.03f);
				Invoke ("MonthlyRevenueUpperShift", 0.03f);
			} else {
				Invoke ("FadeOutGameObject", 0.03f);
			}
		}
	}

	private void SoSimpleUpperShift ()
	{
		Vector3 output = new Vector3 (0, 0.1f, 0);
		SoSimpleLogo.transform.position += output;

		// The chain ends once the logo's world y reaches 2.5.
		if (SoSimpleLogo.transform.position.y >= 2.5f) {

		} else {
			Invoke ("SoSimpleUpperShift", 0.02f);
		}
	}

	private void MonthlyRevenueUpperShift ()
	{
		Vector3 output = new Vector3 (0, 6f, 0);
		RevenueDetailsView.transform.position += output;
		// Moving 6 units every 0.01 s, the panel stops at half the screen height in pixels, for
		// example 960 on a 1920-pixel-high screen.
		float yPosition = Screen.height / 2f;

		if (RevenueDetailsView.transform.position.y >= yPosition) {

		} else {
			Invoke ("MonthlyRevenueUpperShift", 0.01f);
		}
	}

	public void HomeButtonClicked ()
	{
		if (DBManager.IsFirstLaunch ()) {
			Application.LoadLevel ("Help");
		} else {
			Application.LoadLevel ("Home");
		}
	}

	public void PlayButtonClicked ()
	{
		if (DBManager.IsFirstLaunch ()) {
			Application.LoadLevel ("Help");
		} else if (DBManager.RemainingAttempts () > 0) {
			LoadingGUI.SetActive (true);
			DBManager.SaveUserCanWinMoneyOrNot (true);
			// Resetting the flag lets the out-of-plays popup show again the next time attempts run
			// out.
			AttemptTimer.IsAttemptOverPopupDisplayed = false;
			Application.LoadLevelAsync ("GamePlay");
		} else if (!AttemptTimer.IsAttemptOverPopupDisplayed) {

			// Title and message are looked up by localization key in the current language.
			new MobileNativeMessage (LocalizeText ("SoSimple"), LocalizeText ("OutOfPlay"));

			AttemptTimer.IsAttemptOverPopupDisplayed = true;
			DBManager.SaveUserCanWinMoneyOrNot (false);
		} else {
			LoadingGUI.SetActive (true);
			Application.LoadLevelAsync ("GamePlay");
		}
	}

	private void CheckInternet ()
	{
		if (InternetChecker.State == InternetState.Off && NoInternetUI.activeSelf == false) {
			
			// The labels must be created before use because RemoveNoInternet destroyed the
			// previous set.
			LocalizeImageNoInternet ();

			TapToConnectLabel.SetActive (true);
			ConnectingLabel.SetActive (false);
			ConnectedLabel.SetActive (false);
			NoInternetUI.SetActive (true);
		}
	}

	public void TapToReconnect ()
	{
		TapToConnectLabel.SetActive (false);
		ConnectingLabel.SetActive (true);

		InternetChecker.Instance.Reconnect (delegate(bool Status) {
			ConnectingLabel.SetActive (false);
			ConnectedLabel.SetActive (true);

			if (Status) {
				if (InternetChecker.State == InternetState.On && NoInternetUI.activeSelf == true) {
					NoInternetUI.SetActive (false);

					// The labels are destroyed only after a successful reconnect; on failure they
					// stay for the next tap.
					RemoveNoInternet ();

					// Resumes at the failed step by state, then resends the setup batch.
					if (CurrentState == SplashScreenState.Start) {
						RegsiterDeviceOnServer ();
					} else if (CurrentState == SplashScreenState.UserRegistered) {
						MonthlyRevenue ();
					} 

					LoadGameSetupFromServer ();
				}
			} else {
				ConnectedLabel.SetActive (false);
				TapToConnectLabel.SetActive (true);
			}
		});
	}

	//Fetches the server time if a last server date and time are saved.
	public void UpdateServerTimeIfRequired ()
	{
		if (DBManager.LastServerDate ().Length > 0 && DBManager.LastServerTime ().Length > 0) {
			APIManager.Instance.GetServerTime ();
		}
	}

	public void CheckUserStatus ()
	{
		string userId = DBManager.UserId ();

		if (userId.Trim ().Length > 0) {
			APIManager.Instance.CheckUserStatus ();
		}
	}

	/// <summary>
	/// GotMonthlyRevenue means no server step is left to resume on reconnect.
	/// </summary>
	private enum SplashScreenState
	{
		Start,
		UserRegistered,
		GotMonthlyRevenue,
		GotDifficultyLevel
	}
}
