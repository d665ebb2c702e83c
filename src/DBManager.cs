/*
 * Wraps PlayerPrefs as the persistent store for first launch, user, revenue, settings, tool
 * purchases, daily attempt counts and the server clock. Most setters call PlayerPrefs.Save right
 * after writing. Getters return the PlayerPrefs defaults (0 or an empty string) for missing keys
 * unless they check HasKey first. Several flags are stored inverted, with 0 meaning enabled.
 * SaveServerDateTime links the stored server clock to the daily reset of extra attempts and to
 * AttemptTimer.
 */
using System;
using UnityEngine;

public static class DBManager
{
	public static void SaveFirstLaunchDone()
	{
		PlayerPrefs.SetInt ("FirstLaunchCompleted", 1);
		PlayerPrefs.Save ();
	}

	public static bool IsFirstLaunch()
	{
		// A missing key reads as 0, so a fresh install reports a first launch until
		// SaveFirstLaunchDone writes 1.
		int Completed = PlayerPrefs.GetInt ("FirstLaunchCompleted");
		if (Completed == 1) {
			return false;
		} else {
			return true;
		}
	}

	public static void SaveUserId(string UserId)
	{
		PlayerPrefs.SetString ("UserId", UserId);
		PlayerPrefs.Save ();
	}

	public static string UserId()
	{
		return PlayerPrefs.GetString ("UserId");
	}

	/// <summary>
	/// Amounts are kept as the strings passed in, with no parsing or formatting.
	/// </summary>
	public static void SaveRevenueDetails(string TotalAmount,string RewardedAmount,string DonatedAmount)
	{
		PlayerPrefs.SetString ("TotalAmount", TotalAmount);
		PlayerPrefs.SetString ("RewardedAmount", RewardedAmount);
		PlayerPrefs.SetString ("DonatedAmount", DonatedAmount);
		PlayerPrefs.Save ();
	}

	public static string TotalAmount()
	{
		return PlayerPrefs.GetString ("TotalAmount");
	}

	public static string TotalRewardedAmount()
	{
		return PlayerPrefs.GetString ("RewardedAmount");
	}

	public static string TotalDonatedAmount()
	{
		return PlayerPrefs.GetString ("DonatedAmount");
	}

	/// <summary>
	/// The account type is kept under the generic key "Type".
	/// </summary>
	public static void SaveEmailAccount(string EmailId,string Type)
	{
		PlayerPrefs.SetString ("EmailId", EmailId);
		PlayerPrefs.SetString ("Type",Type);
		PlayerPrefs.Save ();
	}

	public static string EmailId()
	{
		return PlayerPrefs.GetString ("EmailId");
	}

	public static string EmailType()
	{
		return PlayerPrefs.GetString ("Type");
	}

	public static void SaveDifficultyLevel(string Level)
	{
		PlayerPrefs.SetString ("DifficultyLevel", Level);
		PlayerPrefs.Save ();
	}

	public static string DifficultyLevel()
	{
		return PlayerPrefs.GetString ("DifficultyLevel");
	}

	/// <summary>
	/// Stored inverted: sound on is saved as 0 and off as 1, so a missing key reads as sound on.
	/// </summary>
	public static void SaveSoundStatus(bool Status)
	{
		int param = 0;
		if (Status) {
			param = 0;
		} else {
			param = 1;
		}
		PlayerPrefs.SetInt ("SoundStatus", param);
		PlayerPrefs.Save ();
	}

	public static bool SoundStatus()
	{
		int param = PlayerPrefs.GetInt ("SoundStatus");
		if(param==0)
		{
			return true;
		}
		return false;
	}

	public static void SaveCurrentTool(string ToolName)
	{
		PlayerPrefs.SetString ("CurrentToolName", ToolName);
		PlayerPrefs.Save ();
	}

	public static string CurrentTool()
	{
		// An empty or missing name falls back to "Stick".
		string ToolName = PlayerPrefs.GetString ("CurrentToolName");
		if (ToolName.Length > 0) {
			return ToolName;
		}
		return "Stick";
	}

	public static void SetBaseballPurchased()
	{
		PlayerPrefs.SetInt ("BaseballPurchased", 1);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Each purchase flag becomes 1 once set, and nothing here clears it. Any other value,
	/// including a missing key, reads as not purchased.
	/// </summary>
	public static bool BaseballBatPurchased()
	{
		int status = PlayerPrefs.GetInt ("BaseballPurchased");
		if (status == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetTennisRacketPurchased()
	{
		PlayerPrefs.SetInt ("TennisRacketPurchased", 1);
		PlayerPrefs.Save ();

	}

	public static bool TennisRacketPurchased()
	{
		int status = PlayerPrefs.GetInt ("TennisRacketPurchased");
		if (status == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetSlingshotPurchased()
	{
		PlayerPrefs.SetInt ("SlingshotPurchased", 1);
		PlayerPrefs.Save ();
	}

	public static bool SlingshotPurchased()
	{
		int status = PlayerPrefs.GetInt ("SlingshotPurchased");
		if (status == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetGolfClubPurchased()
	{
		PlayerPrefs.SetInt ("GolfClubPurchased", 1);
		PlayerPrefs.Save ();
	}

	public static bool GolfClubPurchased()
	{
		int status = PlayerPrefs.GetInt ("GolfClubPurchased");
		if (status == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetCannonPurchased()
	{
		PlayerPrefs.SetInt ("CannonPurchased", 1);
		PlayerPrefs.Save ();
	}

	public static bool CannonPurchased()
	{
		int status = PlayerPrefs.GetInt ("CannonPurchased");
		if (status == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetMonthlySupscriptionPurchased()
	{
		PlayerPrefs.SetInt ("MonthlySupscriptionPurchased", 1);
		PlayerPrefs.Save ();
	}

	public static bool MonthlySupscriptionPurchased()
	{
		int status = PlayerPrefs.GetInt ("MonthlySupscriptionPurchased");
		if (status == 1) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Stores the three daily limits together. RemainingAttempts takes DailyAttempts as its initial
	/// value.
	/// </summary>
	public static void SaveDailyAttemptsAndInvites(int DailyAttempts,int DailyExtraAttempts,int InvitesForExtraAttempts)
	{
		PlayerPrefs.SetInt ("DailyAttempts", DailyAttempts);
		PlayerPrefs.SetInt ("DailyExtraAttempts", DailyExtraAttempts);
		PlayerPrefs.SetInt ("InvitesForExtraAttempts", InvitesForExtraAttempts);
		PlayerPrefs.Save ();
	}

	public static int DailyAttempts()
	{
		return PlayerPrefs.GetInt ("DailyAttempts");
	}

	public static int DailyExtraAttempts()
	{
		return PlayerPrefs.GetInt ("DailyExtraAttempts");
	}

	public static int InvitesForExtraAttempts()
	{
		return PlayerPrefs.GetInt ("InvitesForExtraAttempts");
	}
		
	public static void UpdateRemainingAttempts(int RemainingAttempts)
	{
		// Negative counts are ignored and the stored value is left unchanged, so this method never
		// saves a count below zero.
		if (RemainingAttempts < 0)
			return;
		
		PlayerPrefs.SetInt ("RemainingAttempts", RemainingAttempts);
		PlayerPrefs.Save ();
	}

	public static int RemainingAttempts()
	{
		// On the first read the counter is seeded from DailyAttempts, which is itself 0 if never
		// saved, and that seed is persisted.
		if (PlayerPrefs.HasKey ("RemainingAttempts")) {
			return PlayerPrefs.GetInt ("RemainingAttempts");
		} else {
			UpdateRemainingAttempts (DailyAttempts ());
			return DailyAttempts ();
		}
	}

	public static void SaveServerDateTime(string ServerDateTimeString)
	{
		string DateKey = "LastServerDate";
		string TimeKey="LastServerTime";
		// Expects "dd-MM-yyyy HH:mm:ss". ParseExact throws FormatException on any other shape,
		// before anything is stored.
		DateTime ServerDate=DateTime.ParseExact(ServerDateTimeString, "dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		string currentDate = ServerDate.ToString("dd-MM-yyyy");
		string currentTime = ServerDate.ToString("HH:mm:ss");

		//first time
		if(LastServerDate().Length == 0 && LastServerTime().Length == 0)
		{
			PlayerPrefs.SetString(DateKey,currentDate);
			PlayerPrefs.SetString (TimeKey, currentTime);
		}
		else {

			string LastServerDateTimeString = DBManager.LastServerDate () + " " + DBManager.LastServerTime ();
			DateTime LastServerDateTime = DateTime.ParseExact (LastServerDateTimeString, "dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			// Once 24 hours have passed only the date moves forward; the stored time stays, so
			// each window keeps the same start time. E.g. with a stored time of 10:00:00, a server
			// value 23 hours later changes nothing. One 24 hours later stores the new date and
			// clears the extra-attempts flag, and the next window again ends at 10:00:00.
			TimeSpan ts = ServerDate - LastServerDateTime;
			double differenceInHours = ts.TotalHours;
			if (differenceInHours >= 24) {
				//new date..save
				PlayerPrefs.SetString (DateKey, currentDate);
				SaveExtraDailyAttemptsUpdated (false);
			}
		}
		PlayerPrefs.Save ();

		// The reset timer starts only when none exists, so repeated server syncs do not create a
		// second timer.
		if (AttemptTimer.timer == null) {
			AttemptTimer.StartAttemptResetTimer (ServerDate);
		}
	}

	public static string LastServerDate()
	{
		return PlayerPrefs.GetString("LastServerDate");
	}

	public static string LastServerTime()
	{
		return PlayerPrefs.GetString("LastServerTime");
	}

	public static void SetLastServerDate(string ServerDateTime)
	{
		// Parses the same format as SaveServerDateTime but writes only the date part, without
		// calling PlayerPrefs.Save.
		DateTime ServerDate=DateTime.ParseExact(ServerDateTime, "dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		string currentDate = ServerDate.ToString("dd-MM-yyyy");
		PlayerPrefs.SetString("LastServerDate",currentDate);
	}

	public static void SetLastServerTime(string ServerDateTime)
	{
		DateTime ServerDate=DateTime.ParseExact(ServerDateTime, "dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		string currentTime=ServerDate.ToString("HH:mm:ss");
		PlayerPrefs.SetString("LastServerTime",currentTime);
	}

	public static bool CanPlayerWinMoney()
	{
		// Stored inverted like sound: 0 or a missing key means the player can win money, and any
		// other value means not.
		if (!PlayerPrefs.HasKey ("CanPlayerWinMoney")) {
			return true;
		}

		int CanWin=PlayerPrefs.GetInt("CanPlayerWinMoney");
		if (CanWin == 0) {
			return true;
		} else {
			return false;
		}
	}

	public static void SaveUserCanWinMoneyOrNot(bool status)
	{
		if (status == true) {
			PlayerPrefs.SetInt ("CanPlayerWinMoney", 0);
		} else {
			PlayerPrefs.SetInt ("CanPlayerWinMoney", 1);
		}
		PlayerPrefs.Save ();
	}

	public static int CurrentIndexOfEasyAttempt()
	{
		// The index is 0 until first saved; EasyAttemptsHandler stops raising it at 10.
		if (!PlayerPrefs.HasKey ("CurrentIndexOfEasyAttempt")) {
			return 0;
		}
		return PlayerPrefs.GetInt ("CurrentIndexOfEasyAttempt");
	}

	public static void UpdateIndexOfEasyAttempt(int index)
	{
		PlayerPrefs.SetInt ("CurrentIndexOfEasyAttempt", index);
		PlayerPrefs.Save ();
	}

	public static void SaveExtraDailyAttemptsUpdated(bool status)
	{
		if (status == true) {
			PlayerPrefs.SetInt ("ExtraDailyAttemptsUpdated", 1);
		} else {
			PlayerPrefs.SetInt ("ExtraDailyAttemptsUpdated", 0);
		}
		PlayerPrefs.Save ();
	}

	public static bool ExtraDailyAttemptsUpdated()
	{
		// A missing key and 0 both mean the extra attempts for the current window have not been
		// updated. SaveServerDateTime resets this flag to false at each new 24-hour window.
		if (!PlayerPrefs.HasKey ("ExtraDailyAttemptsUpdated")) {
			return false;
		}
		int status=PlayerPrefs.GetInt ("ExtraDailyAttemptsUpdated");
		if (status == 0) {
			return false;
		} else {
			return true;
		}
	}

	public static void SaveLanguage(string language)
	{
		// These language and time setters skip PlayerPrefs.Save, so persistence waits for a later
		// Save call or Unity's save on quit.
		PlayerPrefs.SetString ("SystemLanguage", language);
	}
	public static string GetLanguage()
	{
		return PlayerPrefs.GetString ("SystemLanguage");
	}

	public static void LifeStartTime(string lifestarttime)
	{
		PlayerPrefs.SetString ("LifeStartTime", lifestarttime);
	}

	public static string GetLifeStartTime()
	{
		return PlayerPrefs.GetString ("LifeStartTime");
	}

	public static void DifferenceTime(string differencetime)
	{
		PlayerPrefs.SetString ("DifferenceTime", differencetime);
	}

	public static string GetDifferenceTime()
	{
		return PlayerPrefs.GetString ("DifferenceTime");
	}
}
