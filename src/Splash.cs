/*
 * Runs a splash screen that reuses a saved user id or registers the device, requests the monthly
 * revenue figures and draws them as yellow sprite glyphs. It then fades the intro art, slides the
 * logo and revenue block upward and shows the Home and Play buttons. Start begins both the
 * registration chain and a batch of setup requests, and the response coroutines advance
 * CurrentState, which TapToReconnect reads to resume at the step that failed. Network failure is
 * signalled through the shared InternetChecker.State, which Update polls to show the offline
 * screen. Animations chain themselves with Invoke by method name, so renaming those methods stops
 * them without a compile error.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Splash : MonoBehaviour
{
	public Button HomeButton;
	public Button PlayButton;

	public GameObject ItsImage;
	public GameObject SoSimpleLogo;
	public GameObject TagLine;
	public GameObject MonthlyRevenueObj;

	/// <summary>
	/// Indexed by digit value, so it needs ten entries for 0 to 9.
	/// </summary>
	public Sprite[] YellowNumbers;
	public Sprite YellowDollarSym;
	public Sprite YellowCommaSign;
	/// <summary>
	/// Each of these three unit arrays needs at least four entries, since UpdateMonthlyRevenue
	/// writes indexes 0 to 3 of each.
	/// </summary>
	public GameObject[] TotalAmountUnits;
	public GameObject[] RewardedAmountUnits;
	public GameObject[] DonatedAmountUnits;

	public GameObject LoadingGUI;
	public GameObject NoInternetUI;
	public GameObject TapToConnectLabel, ConnectingLabel, ConnectedLabel;

	/// <summary>
	/// Assigned in Start, not Awake, so during other components' Awake calls it does not yet point
	/// to this component.
	/// </summary>
	public static Splash Instance;

	private SplashState CurrentState;

	/// <summary>
	/// Once set it is never cleared, so the fade runs only once per component even if
	/// FadeOutGameObject is invoked again.
	/// </summary>
	private bool FadeOutCompleted;

	/// <summary>
	/// Template cloned for every dollar, comma and digit glyph; each clone needs a SpriteRenderer.
	/// </summary>
	public GameObject CharGameObject;
	public GameObject TotalAmountGo;
	public GameObject RewardedAmountGo;
	public GameObject DonatedAmountGo;

	// Use this for initialization
	void Start ()
	{
		Instance = this;
		CurrentState = SplashState.Start;
		HideButtons ();
		// Registration runs before the setup batch, so a saved user id is reused and the revenue
		// request goes out first.
		RegsiterDeviceOnServer ();
		CallInitialSetupAPIs ();
	}

	void Update ()
	{
		// Runs every frame; CheckInternet only acts on the frame the offline screen is first
		// shown.
		CheckInternet ();  
	}

	void OnDestroy ()
	{
		// Destroys every active GameObject of this scene that FindObjectsOfType returns, not just
		// this screen's objects; those kept across loads stay.
		foreach (var obj in FindObjectsOfType<GameObject> ()) {
			if (obj.scene == gameObject.scene) {
				Destroy (obj);
			}
		}
	}

	private void HideButtons ()
	{
		HomeButton.gameObject.SetActive (false);
		PlayButton.gameObject.SetActive (false);
	}

	private void ShowButtons ()
	{
		HomeButton.gameObject.SetActive (true);
		PlayButton.gameObject.SetActive (true);
	}

	private void CallInitialSetupAPIs ()
	{
		APIManager.Instance.GetDifficultyLevel ();
		APIManager.Instance.GetAtteptsAndInvites ();
		APIManager.Instance.GetTools ();
		UpdateServerTimeIfRequired ();
		APIManager.Instance.GetAdOrders ();
		CheckUserStatus ();
	}

	private void FadeOutGameObject ()
	{
		if (FadeOutCompleted == false) {
			Color color = ItsImage.GetComponent<Renderer> ().material.color;

			color.a -= 0.1f;
			ItsImage.GetComponent<Renderer> ().material.color = color;

			foreach (var whiteTagLine in TagLine.GetComponentsInChildren<Renderer>()) {
				Color tagLineColor = whiteTagLine.material.color;
				tagLineColor.a -= 0.1f;
				whiteTagLine.material.color = tagLineColor;
			}

			// Only ItsImage's alpha ends the fade, while the tag line renderers drop by the same
			// 0.1 each step. From full opacity this takes about ten steps 0.03 s apart, and then
			// both upward shifts start together.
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

		// Besides the logo, each step also lifts MonthlyRevenueObj by 0.2. While
		// MonthlyRevenueUpperShift is also running, the revenue block rises 0.4 per step, and it
		// keeps rising here until the logo reaches y 2.5 even after its own loop has stopped.
		output = new Vector3 (0, 0.2f, 0);
		MonthlyRevenueObj.transform.position += output;
		
		if (SoSimpleLogo.transform.position.y >= 2.5f) {

		} else {
			Invoke ("SoSimpleUpperShift", 0.02f);
		}
	}

	private void MonthlyRevenueUpperShift ()
	{
		Vector3 output = new Vector3 (0, 0.2f, 0);
		MonthlyRevenueObj.transform.position += output;

		// The chain ends once the block's world y is -5 or above.
		if (MonthlyRevenueObj.transform.position.y >= -5) {

		} else {
			Invoke ("MonthlyRevenueUpperShift", 0.02f);
		}
	}

	public void HomeButtonClicked ()
	{
		// A first launch goes to the Help scene instead of Home; Application.LoadLevel loads the
		// scene by name.
		if (DBManager.IsFirstLaunch ()) {
			Application.LoadLevel ("Help");
		} else {
			Application.LoadLevel ("Home");
		}
	}

	public void PlayButtonClicked ()
	{
		// There are four outcomes. A first launch goes to Help, and with attempts left the game
		// loads with money winnable. The first tap with none left shows the out-of-plays popup,
		// saves money as not winnable and stays here. Later taps load the game without touching
		// that saved flag, so it stays false.
		if (DBManager.IsFirstLaunch ()) {
			Application.LoadLevel ("Help");
		} else if (DBManager.RemainingAttempts () > 0) {
			LoadingGUI.SetActive (true);
			DBManager.SaveUserCanWinMoneyOrNot (true);
			Application.LoadLevelAsync ("GamePlay");
		} else if (!AttemptTimer.IsAttemptOverPopupDisplayed) {
			new MobileNativeMessage ("So Simple", "You are out of plays today. Invite friends to earn more credit or you can continue to play just for fun.");

			AttemptTimer.IsAttemptOverPopupDisplayed = true;
			DBManager.SaveUserCanWinMoneyOrNot (false);
		} else {
			LoadingGUI.SetActive (true);
			Application.LoadLevelAsync ("GamePlay");
		}
	}

	// Register device on server and save result from server
	public void RegsiterDeviceOnServer ()
	{
		string userId = DBManager.UserId ();

		// A blank or whitespace id means no registration yet; the revenue request then waits until
		// WaitForDeviceRegistration saves the new id.
		if (userId.Trim ().Length > 0) {
			CurrentState = SplashState.UserRegistered;
			MonthlyRevenue ();
		} else {
			APIManager.Instance.RegisterDeviceIdentifier ();
		}
	}

	// Wait for device registration
	public IEnumerator WaitForDeviceRegistration (WWW www)
	{
		// Suspends the coroutine until the request finishes; only then are error and text valid.
		yield return www;

		// On error the state stays Start and the offline screen shows, so TapToReconnect retries
		// registration.
		if (www.error == null) {
			string ResponseString = www.text;
			JSONNode JSON = JSONNode.Parse (ResponseString);
			string UserId = JSON ["user_id"];
			// The id is saved before the state changes, so the next Start finds it and skips
			// registration.
			DBManager.SaveUserId (UserId);

			CurrentState = SplashState.UserRegistered;
			MonthlyRevenue ();
		} else {
			InternetChecker.State = InternetState.Off;
		}
	}

	// Monthly revenue functions
	public void MonthlyRevenue ()
	{
		APIManager.Instance.GetMonthlyRevenue ();
	}

	public IEnumerator WaitForMonthlyRevenue (WWW www)
	{
		yield return www;

		// On error the state stays UserRegistered and the offline screen shows, so TapToReconnect
		// requests the revenue again.
		if (www.error == null) {
			string ResponseString = www.text;
			JSONNode JSON = JSONNode.Parse (ResponseString);

			string RewardedAmountStr = JSON ["rewarded"];
			string DonatedAmountStr = JSON ["donated"];
			string TotalAmountStr = JSON ["total"];

			// The strings are saved as received, before UpdateMonthlyRevenue parses them.
			DBManager.SaveRevenueDetails (TotalAmountStr, RewardedAmountStr, DonatedAmountStr);

			CurrentState = SplashState.GotMonthlyRevenue;
			UpdateMonthlyRevenue (TotalAmountStr, RewardedAmountStr, DonatedAmountStr);
		} else {
			InternetChecker.State = InternetState.Off;
		}
	}

	public void UpdateMonthlyRevenue (string TotalAmount, string RewardedAmount, string DonatedAmount)
	{
		// Each array holds digits least significant first; for example, "512" becomes 2, 1, 5.
		int[] arrTotalAmt = NumberUnitsArray (TotalAmount);
		int[] arrRewardAmt = NumberUnitsArray (RewardedAmount);
		int[] arrDonatedAmt = NumberUnitsArray (DonatedAmount);
		AddTotalAmountGO (arrTotalAmt);
		AddRewardAmountGO (arrRewardAmt);
		AddDonatedAmountGO (arrDonatedAmt);

		// Digits are read at indexes 3 down to 0; a shorter amount shows zeros in front. Unit 0
		// gets the thousands digit and unit 3 the ones digit; for "512" units 0 to 3 show 0, 5, 1, 2.
		for (int i = 0; i < 4; i++) {
			
			TotalAmountUnits [i].GetComponent<SpriteRenderer> ().sprite = YellowNumbers [3 - i < arrTotalAmt.Length ? arrTotalAmt [3 - i] : 0];
			RewardedAmountUnits [i].GetComponent<SpriteRenderer> ().sprite = YellowNumbers [3 - i < arrRewardAmt.Length ? arrRewardAmt [3 - i] : 0];
			DonatedAmountUnits [i].GetComponent<SpriteRenderer> ().sprite = YellowNumbers [3 - i < arrDonatedAmt.Length ? arrDonatedAmt [3 - i] : 0];
		}

		// The fade starts 2.5 s and the buttons appear 3 s after this call.
		Invoke ("ShowButtons", 3f);
		Invoke ("FadeOutGameObject", 2.5f);
	}

	private int[] NumberUnitsArray (string Number)
	{
		// The array length comes from the string, so leading zeros add zero digits: "0512" gives
		// 2, 1, 5, 0. int.Parse throws on an empty or non-numeric string and on values beyond int
		// range.
		int[] result = new int[Number.Length];
		int tempNumber = int.Parse (Number);

		for (int i = 0; i < Number.Length; i++) {
			result [i] = tempNumber % 10;
			tempNumber = tempNumber / 10;
		}

		return result;
	}

	// Add TotalAmount game objects
	private void AddTotalAmountGO (int[] digits)
	{
		// Places a dollar sign at x 0, then the digits from most significant down, 0.63 apart,
		// with small nudges around zeros and ones. For 1000 (digits 0, 0, 0, 1) the 1 sits at
		// 0.63, the comma at 1.01, and the zeros at 1.59, 2.42 and 3.25.
		float xPosition = 0;
		
		GameObject dollarGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, 0f, 0f), Quaternion.identity);
		dollarGameObject.transform.localScale = Vector3.one;
		// transform.parent keeps the world position, so each glyph keeps its offset from the
		// container and moves with it when the container is placed at the end.
		dollarGameObject.transform.parent = TotalAmountGo.transform;
		dollarGameObject.GetComponent<SpriteRenderer> ().sprite = YellowDollarSym;

		xPosition += 0.63f;

		for (int i = (digits.Length - 1); i >= 0; i--) {
			// Only one comma is placed, before the hundreds digit, and only for four or more
			// digits. It is shifted left by an amount that depends on the digit drawn just before
			// it.
			if (digits.Length >= 4 && i == 2) {
				
				if (i != (digits.Length - 1) && digits [i + 1] == 1) {
					xPosition -= 0.25f;
				} else if (i != (digits.Length - 1) && digits [i + 1] == 0) {
					xPosition -= 0.1f;
				} else {
					xPosition -= 0.15f;
				}

				GameObject commaGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, -0.3f, 0f), Quaternion.identity);
				commaGameObject.transform.localScale = Vector3.one;
				commaGameObject.transform.parent = TotalAmountGo.transform;
				commaGameObject.GetComponent<SpriteRenderer> ().sprite = YellowCommaSign;

				xPosition += 0.45f;
				if (digits [i] == 0) {
					xPosition += 0.08f;
				}
			}

			// Zero glyphs get extra space in front, and less of it when the previous digit is a 1.
			if (digits [i] == 0) {
				if (i != (digits.Length - 1) && digits [i + 1] == 1) {
					xPosition += 0.05f;
				} else {
					xPosition += 0.2f;
				}
			}
			
			GameObject charGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, 0f, 0f), Quaternion.identity);
			charGameObject.transform.localScale = Vector3.one;
			charGameObject.transform.parent = TotalAmountGo.transform;
			charGameObject.GetComponent<SpriteRenderer> ().sprite = YellowNumbers [digits [i]];

			xPosition += 0.63f;
		}
		float fixPosX = 0;
		// Shifts the row left by an amount chosen per digit count; six or more digits share the
		// last value. The container ends at y -14.25.
		if (digits.Length == 1) {
			fixPosX = -0.37f;
		} else if (digits.Length == 2) {
			fixPosX = -0.74f;
		} else if (digits.Length == 3) {
			fixPosX = -1.11f;
		} else if (digits.Length == 4) {
			fixPosX = -1.68f;
		} else if (digits.Length == 5) {
			fixPosX = -2.2f;

		} else {
			fixPosX = -2.45f;
		}
		TotalAmountGo.transform.position = new Vector3 (fixPosX, -14.25f, 0f);
		
	}

	/// <summary>
	/// Same layout as AddTotalAmountGO, built under RewardedAmountGo; only the final container
	/// position differs.
	/// </summary>
	private void AddRewardAmountGO (int[] digits)
	{
		float xPosition = 0;
		
		GameObject dollarGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, 0f, 0f), Quaternion.identity);
		dollarGameObject.transform.localScale = Vector3.one;
		dollarGameObject.transform.parent = RewardedAmountGo.transform;
		dollarGameObject.GetComponent<SpriteRenderer> ().sprite = YellowDollarSym;

		xPosition += 0.63f;

		for (int i = (digits.Length - 1); i >= 0; i--) {
			if (digits.Length >= 4 && i == 2) {
				if (i != (digits.Length - 1) && digits [i + 1] == 1) {
					xPosition -= 0.25f;
				} else if (i != (digits.Length - 1) && digits [i + 1] == 0) {
					xPosition -= 0.1f;
				} else {
					xPosition -= 0.15f;
				}
				
				GameObject commaGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, -0.3f, 0f), Quaternion.identity);
				commaGameObject.transform.localScale = Vector3.one;
				commaGameObject.transform.parent = RewardedAmountGo.transform;
				commaGameObject.GetComponent<SpriteRenderer> ().sprite = YellowCommaSign;

				xPosition += 0.45f;
				if (digits [i] == 0) {
					xPosition += 0.08f;
				}
			}
			
			if (digits [i] == 0) {
				if (i != (digits.Length - 1) && digits [i + 1] == 1) {
					xPosition += 0.05f;
				} else {
					xPosition += 0.2f;
				}
			}
			
			GameObject charGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, 0f, 0f), Quaternion.identity);
			charGameObject.transform.localScale = Vector3.one;
			charGameObject.transform.parent = RewardedAmountGo.transform;
			charGameObject.GetComponent<SpriteRenderer> ().sprite = YellowNumbers [digits [i]];

			xPosition += 0.63f;
		}

		// Each offset is the total row's offset minus 8 (for example, -8.37 = -0.37 - 8), on row y
		// -18.7.
		float fixPosX = 0;
		
		if (digits.Length == 1) {
			fixPosX = -8.37f;
		} else if (digits.Length == 2) {
			fixPosX = -8.74f;
		} else if (digits.Length == 3) {
			fixPosX = -9.11f;
		} else if (digits.Length == 4) {
			fixPosX = -9.68f;
		} else if (digits.Length == 5) {
			fixPosX = -10.2f;
		} else {
			
			fixPosX = -10.45f;
		}
		RewardedAmountGo.transform.position = new Vector3 (fixPosX, -18.7f, 0f);
	}

	/// <summary>
	/// Same glyph layout again, built under DonatedAmountGo.
	/// </summary>
	private void AddDonatedAmountGO (int[] digits)
	{
		float xPosition = 0;

		GameObject dollarGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, 0f, 0f), Quaternion.identity);
		dollarGameObject.transform.localScale = Vector3.one;
		dollarGameObject.transform.parent = DonatedAmountGo.transform;
		dollarGameObject.GetComponent<SpriteRenderer> ().sprite = YellowDollarSym;

		xPosition += 0.63f;

		for (int i = (digits.Length - 1); i >= 0; i--) {
			if (digits.Length >= 4 && i == 2) {
				
				if (i != (digits.Length - 1) && digits [i + 1] == 1) {
					xPosition -= 0.25f;
				} else if (i != (digits.Length - 1) && digits [i + 1] == 0) {
					xPosition -= 0.1f;
				} else {
					xPosition -= 0.15f;
				}
				
				GameObject commaGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, -0.3f, 0f), Quaternion.identity);
				commaGameObject.transform.localScale = Vector3.one;
				commaGameObject.transform.parent = DonatedAmountGo.transform;
				commaGameObject.GetComponent<SpriteRenderer> ().sprite = YellowCommaSign;

				xPosition += 0.45f;
				
				if (digits [i] == 0) {
					xPosition += 0.08f;
				}
			}
			
			if (digits [i] == 0) {
				if (i != (digits.Length - 1) && digits [i + 1] == 1) {
					xPosition += 0.05f;
				} else {
					xPosition += 0.2f;
				}
			}
			
			GameObject charGameObject = Instantiate (CharGameObject, new Vector3 (xPosition, 0f, 0f), Quaternion.identity);
			charGameObject.transform.localScale = Vector3.one;
			charGameObject.transform.parent = DonatedAmountGo.transform;
			charGameObject.GetComponent<SpriteRenderer> ().sprite = YellowNumbers [digits [i]];
			
			xPosition += 0.63f;
		}

		// Each offset is the total row's offset plus 4.7 (4.33 = -0.37 + 4.7, 3.02 = -1.68 + 4.7),
		// on the same y -18.7 as the rewarded row.
		float fixPosX = 0;
		if (digits.Length == 1) {
			fixPosX = 4.33f;
		} else if (digits.Length == 2) {
			fixPosX = -0.74f + 4.7f;
		} else if (digits.Length == 3) {
			fixPosX = -1.11f + 4.7f;
		} else if (digits.Length == 4) {
			fixPosX = 3.02f;
		} else if (digits.Length == 5) {
			fixPosX = -2.2f + 4.7f;
		} else {
			fixPosX = -2.45f + 4.7f;
		}
		DonatedAmountGo.transform.position = new Vector3 (fixPosX, -18.7f, 0f);
		
	}

	private void SetDifficultyLevel ()
	{
		
	}

	private void CheckInternet ()
	{
		// The activeSelf check means the labels are reset once per offline spell, not every frame.
		if (InternetChecker.State == InternetState.Off && NoInternetUI.activeSelf == false) {
			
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

		// The callback receives whether reconnecting worked. ConnectedLabel is shown before Status
		// is checked and hidden again on failure.
		InternetChecker.Instance.Reconnect (delegate(bool Status) {
			ConnectingLabel.SetActive (false);
			ConnectedLabel.SetActive (true);

			if (Status) {
				// Both the state and the screen are rechecked, so a callback that arrives after
				// the screen is already hidden does nothing.
				if (InternetChecker.State == InternetState.On && NoInternetUI.activeSelf == true) {
					NoInternetUI.SetActive (false);

					// Resumes at the step that failed; after GotMonthlyRevenue only the setup
					// batch is resent.
					if (CurrentState == SplashState.Start) {
						RegsiterDeviceOnServer ();
					} else if (CurrentState == SplashState.UserRegistered) {
						MonthlyRevenue ();
					} 

					// The whole setup batch is resent on each successful reconnect, including
					// requests that had already succeeded.
					CallInitialSetupAPIs ();
				}
			} else {
				ConnectedLabel.SetActive (false);
				TapToConnectLabel.SetActive (true);
			}
		});
	}

	// Fetches the server time if a last server date and time are saved.
	public void UpdateServerTimeIfRequired ()
	{
		if (DBManager.LastServerDate ().Length > 0 && DBManager.LastServerTime ().Length > 0) {
			APIManager.Instance.GetServerTime ();
		}
	}

	public void CheckUserStatus ()
	{
		string userId = DBManager.UserId ();

		// Nothing is sent until a user id is saved.
		if (userId.Trim ().Length > 0) {
			APIManager.Instance.CheckUserStatus ();
		}
	}

	/// <summary>
	/// Advances from Start to UserRegistered to GotMonthlyRevenue as responses arrive;
	/// TapToReconnect reads it to choose what to retry.
	/// </summary>
	private enum SplashState
	{
		Start,
		UserRegistered,
		GotMonthlyRevenue,
		GotDifficultyLevel
	}

}
