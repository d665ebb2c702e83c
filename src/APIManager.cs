using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class APIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start and null before that; callers go through it to start requests.
	/// </summary>
	public static APIManager Instance;

	/// <summary>
	/// Prefix for every API endpoint; each request appends a "Controller/action" path to it.
	/// </summary>
	string HostURL = "http://admin.gameserver.example/API/";
	/// <summary>
	/// Prefix for the relative file paths that custom advert replies return.
	/// </summary>
	string AdHostURL = "http://admin.gameserver.example/";
	string SecretKey = "YOUR_SECRET_KEY";
	string CipherKey = "YOUR_CIPHER_KEY";
	/// <summary>
	/// Sent as api_version when a device registers, and also hashed into that request's Cipher
	/// header.
	/// </summary>
	string ApplicationVersion = "1.0.5";


	void Start ()
	{
		Debug.Log ("API Manager Initized");
		Instance = this;
	}

	/// <summary>
	/// Registers this device, then leaves the reply to SplashManager.WaitForDeviceRegistration.
	/// </summary>
	public void RegisterDeviceIdentifier()
	{
		string URL = HostURL + "User/add_user";

		WWWForm Form = new WWWForm ();
		Form.AddField ("device_unique_identifier",DeviceUniqueIdentifier());
		Form.AddField ("api_version",ApplicationVersion);

		// The server can only recompute this digest if the order matches; for example, with
		// identifier "abc" and a key "K", this gives "androidKabcK1.0.5K".
		string CipherString = DeviceType () + CipherKey + DeviceUniqueIdentifier() + CipherKey + ApplicationVersion + CipherKey;

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		// Passing form data makes this a POST; methods that pass null instead send a GET with the
		// same headers.
		WWW deviceRegisterID = new WWW (URL,Form.data,headers);
		StartCoroutine (SplashManager.Instance.WaitForDeviceRegistration(deviceRegisterID));
	}

	public void GetMonthlyRevenue()
	{
		string URL = HostURL + "Monthly_revenue/getCurrentMonthTotalRevenue";

		string CipherString = DeviceType () + CipherKey;

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW RevenueAmount = new WWW (URL,null,headers);
		StartCoroutine (SplashManager.Instance.WaitForMonthlyRevenue(RevenueAmount));
	}

	/// <summary>
	/// Saves a payment email for the current user; the cipher covers the user id and the email in
	/// the same order as the form fields, and EmailManager handles the reply.
	/// </summary>
	public void AddEmailAccount(string Email,string Type)
	{
		string URL = HostURL + "Payment/add_user_payment_email";

		string CipherString = DeviceType () + CipherKey + DBManager.UserId() + CipherKey + Email + CipherKey;

		WWWForm EmailForm = new WWWForm ();
		EmailForm.AddField ("user_id",DBManager.UserId());
		EmailForm.AddField ("payment_email",Email);

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW EmailResponse = new WWW (URL,EmailForm.data,headers);
		StartCoroutine (EmailManager.Instance.WaitForSaveEmail(EmailResponse));

	}

	public void GetDifficultyLevel()
	{
		string URL = HostURL + "Difficulty_level/getDifficultyLevel";

		// Only the device type and user id are hashed, matching the single form field.
		string CipherString = DeviceType () + CipherKey + DBManager.UserId ()  + CipherKey;

		WWWForm Form = new WWWForm ();
		Form.AddField ("user_id",DBManager.UserId());

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,Form.data,headers);
		StartCoroutine (WaitForDifficultyLevel(Response));

	}

	/// <summary>
	/// Saves the raw level code first, then maps it: "E" gives Easy, "M" gives Medium, "D" gives
	/// Difficult. Any other value is still saved, but LevelManager.CurrentLevel keeps its previous
	/// setting.
	/// </summary>
	public IEnumerator WaitForDifficultyLevel(WWW www)
	{
		yield return www;

		if(www.error ==null)
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			string Level = JSON["level"];
			DBManager.SaveDifficultyLevel(Level);
			if(Level=="E")
			{
				LevelManager.CurrentLevel = GameLevel.Easy;
			}
			else if(Level=="M")
			{
				LevelManager.CurrentLevel = GameLevel.Medium;
			}
			else if(Level=="D")
			{
				LevelManager.CurrentLevel = GameLevel.Difficult;
			}

		}
		else
		{
			Debug.Log("Difficulty Level Update Error "+www.error);
		}
	}

	/// <summary>
	/// Records what the player chose to do with a one-dollar win;
	/// WinManager.WaitForKeepDonateResponse handles the reply.
	/// </summary>
	public void KeepOrDonateDollar(bool isKeep)
	{
		string URL = HostURL + "Payment/payment_process";

		// Keeping sends payment_action 0 and donating sends 1; the same number is also hashed into
		// the cipher.
		int Keep = isKeep ? 0 : 1;

		int Price = 1;


		// Ints are concatenated as decimal text, so keeping gives "...K0K1K" after the user id.
		string CipherString = DeviceType () + CipherKey + DBManager.UserId () + CipherKey + Keep + CipherKey + Price + CipherKey;

		WWWForm Form = new WWWForm ();
		Form.AddField ("user_id",DBManager.UserId());
		Form.AddField ("payment_action",Keep);
		Form.AddField ("price",Price);
		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,Form.data,headers);
		StartCoroutine (WinManager.Instance.WaitForKeepDonateResponse(Response));
	}

	/// <summary>
	/// A GET with no user field; the reply holds global attempt and invite settings.
	/// </summary>
	public void GetAtteptsAndInvites()
	{
		string URL = HostURL + "Credit/get_credit";

		string CipherString = DeviceType () + CipherKey;

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,null,headers);
		StartCoroutine (WaitForGetAtteptsAndInvites(Response));
	}

	/// <summary>
	/// All three values go through int.Parse before anything is saved, so a non-integer in any of
	/// them throws and nothing is stored.
	/// </summary>
	public IEnumerator WaitForGetAtteptsAndInvites(WWW www)
	{
		yield return www;

		if(www.error ==null)
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			string DailyAttempts = JSON["daily_attempts"];
			string ExtraAttempts = JSON["earn_credit_by_inviting"];
			string InvitesForExtraAttempts = JSON["inviting_for_earn_credit"];
			DBManager.SaveDailyAttemptsAndInvites(int.Parse(DailyAttempts),int.Parse(ExtraAttempts),int.Parse(InvitesForExtraAttempts));
		}
		else
		{
			Debug.Log("Get Credits and Invites Error "+www.error);
		}
	}

	public void CheckUserStatus()
	{
		string URL = HostURL + "User/check_user_status";

		string CipherString = DeviceType () + CipherKey + DBManager.UserId () + CipherKey;

		WWWForm Form = new WWWForm ();
		Form.AddField ("user_id",DBManager.UserId());

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,Form.data,headers);
		StartCoroutine (WaitForCheckUserStatus(Response));

	}

	/// <summary>
	/// A status of "0" loads the UserBlock scene additively over the current one; any other status
	/// leaves the game as it is.
	/// </summary>
	public IEnumerator WaitForCheckUserStatus(WWW www)
	{
		yield return www;

		if(www.error ==null)
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			string Status = JSON["status"];
			if(Status =="0")
			{
				Application.LoadLevelAdditive("UserBlock");
			}
		}
		else
		{
			Debug.Log("User Status Check Error "+www.error);
		}
	}


	public void GetServerTime()
	{
		string URL = HostURL + "Settings/get_server_time";

		string CipherString = DeviceType () + CipherKey;

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,null,headers);
		StartCoroutine (WaitForServerTime(Response));
	}

	/// <summary>
	/// Stores the server's date string unchanged; any parsing of it happens in the code that reads
	/// it from DBManager.
	/// </summary>
	public IEnumerator WaitForServerTime(WWW www)
	{
		yield return www;

		if(www.error ==null)
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			string ServerDateTimeString = JSON["date"];
			DBManager.SaveServerDateTime(ServerDateTimeString);
		}
		else
		{
			Debug.Log("Get Server Time Error "+www.error);
		}
	}

	public void GetTools()
	{
		string URL = HostURL + "Tool/get_tools";

		string CipherString = DeviceType () + CipherKey;

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,null,headers);
		StartCoroutine (WaitForTools(Response));
	}

	/// <summary>
	/// Passes the whole reply body to ToolCollection, which does its own parsing.
	/// </summary>
	public IEnumerator WaitForTools(WWW www)
	{
		yield return www;

		if(www.error ==null)
		{
			string ResponseString = www.text;
			ToolCollection.LoadToolList(ResponseString);
		}
		else
		{
			Debug.Log("Get Tools Error "+www.error);
		}
	}

	public void GetAdOrders()
	{
		string URL = HostURL + "Advertisement/get_order";

		string CipherString = DeviceType () + CipherKey;

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,null,headers);
		StartCoroutine (WaitForAdOrders(Response));
	}

	/// <summary>
	/// AdManager.LoadAdvertList replaces the whole advert list with this reply.
	/// </summary>
	public IEnumerator WaitForAdOrders(WWW www)
	{
		yield return www;
		
		if(www.error ==null)
		{
			string ResponseString = www.text;
			AdManager.LoadAdvertList(ResponseString);
		}
		else
		{
			Debug.Log("Get Advert Orders Error "+www.error);
		}
	}

	public void GetCustomAdDetail(int CustomAdId)
	{
		string URL = HostURL + "Advertisement/custom_advertisement_detail";
		// The advert id is hashed and posted as well, so both carry the same number.
		string CipherString = DeviceType () + CipherKey + CustomAdId + CipherKey;

		WWWForm Form = new WWWForm ();
		Form.AddField ("custom_advertisement_id",CustomAdId);

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);

		WWW Response = new WWW (URL,Form.data,headers);
		StartCoroutine (WaitForCustomAdDetail(Response));
	}

	/// <summary>
	/// Builds a CustomAd from the reply and gives it to GamePlayBackground to show.
	/// </summary>
	public IEnumerator WaitForCustomAdDetail(WWW www)
	{
		yield return www;
		
		if(www.error ==null)
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			CustomAd ad = new CustomAd();
			ad.Id = int.Parse(JSON["custom_advertisement_id"]);
			// Category code 1 becomes "IMAGE" and every other integer becomes "VIDEO".
			ad.Category = int.Parse(JSON["custom_advertisement_category"]) == 1 ? "IMAGE" : "VIDEO";
			// The cast takes the node's string value before joining; for example, a path
			// "files/a.png" becomes AdHostURL followed by "files/a.png".
			ad.FilePathURL = AdHostURL + (string)JSON["custom_advertisement_file_path"];
			ad.RedirectURL = JSON["custom_advertisement_link"];
			GamePlayBackground.Instance.LoadCustomDetails(ad);
		}
		else
		{
			Debug.Log("Get Custom Advert Detail Error "+www.error);
		}
	}


	public void GetUserLife()
	{
		string URL = HostURL + "User/get_user_life";

		WWWForm Form = new WWWForm ();
		Form.AddField ("user_id",DBManager.UserId ());

		string CipherString = DeviceType () + CipherKey + DBManager.UserId () + CipherKey;

		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);
		
		WWW MyLife = new WWW (URL,Form.data,headers);
		StartCoroutine (WaitForGetUserLife(MyLife));

	}

	/// <summary>
	/// The reply's life becomes the remaining attempts. life_start_time is stored three times, as
	/// life start time, last server date and last server time, and AttemptTimer later reads the
	/// last server time as its refresh time of day.
	/// </summary>
	public IEnumerator WaitForGetUserLife(WWW www)
	{
		yield return www;
		
		if(www.error ==null)
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			string Life = JSON["life"];
			string LifeStartTimeServer= JSON["life_start_time"];
			string DifferenceTimeServer= JSON["difference_time"];
			DBManager.UpdateRemainingAttempts (int.Parse(Life));
			DBManager.LifeStartTime(LifeStartTimeServer);
			DBManager.SetLastServerDate(LifeStartTimeServer);
			DBManager.SetLastServerTime(LifeStartTimeServer);

			DBManager.DifferenceTime(DifferenceTimeServer);
		}
		else
		{
			Debug.Log("Get user life Error "+www.error);
		}
	}

	/// <summary>
	/// Pushes the local remaining attempts to the server; the server answers with a new life start
	/// time.
	/// </summary>
	public void UpdateLife()
	{
		string URL = HostURL + "User/update_life";
		
		WWWForm Form = new WWWForm ();
		Form.AddField ("user_id",DBManager.UserId());
		Form.AddField ("life",DBManager.RemainingAttempts());

		// RemainingAttempts is read again here, so the header matches the form only if the value
		// has not changed between the two calls.
		string CipherString = DeviceType () + CipherKey + DBManager.UserId () + CipherKey + DBManager.RemainingAttempts () + CipherKey ;
		
		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);
		
		WWW UserLife = new WWW (URL,Form.data,headers);
		StartCoroutine (WaitForUpdateLife(UserLife));
	}

	public IEnumerator WaitForUpdateLife(WWW www)
	{
		yield return www;

		if (www.error == null) 
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			string LifeStartTimeServer= JSON["life_start_time"];
			DBManager.LifeStartTime(LifeStartTimeServer);
		} 
		else 
		{
			Debug.Log("Update Life Error "+www.error);
		}
	}

	public void UserInvite()
	{
		string URL = HostURL + "User/user_invite";
		
		WWWForm Form = new WWWForm ();
		Form.AddField ("user_id",DBManager.UserId());

		string CipherString = DeviceType () + CipherKey + DBManager.UserId () + CipherKey ;
		
		Dictionary<string, string> headers = new Dictionary<string,string> ();
		headers ["Devicetype"] = DeviceType();
		headers ["Cipher"] = Md5Sum(CipherString);
		
		WWW Response = new WWW (URL,Form.data,headers);
		StartCoroutine (WaitForUserInvite(Response));
	}


	/// <summary>
	/// The life count in the reply replaces the locally stored remaining attempts.
	/// </summary>
	public IEnumerator WaitForUserInvite(WWW www)
	{
		yield return www;
		
		if(www.error ==null)
		{
			string ResponseString = www.text;
			var JSON = JSONNode.Parse (ResponseString);
			string Life = JSON["life"];
			DBManager.UpdateRemainingAttempts (int.Parse (Life));
		}
		else
		{
			Debug.Log("User invete API Error "+www.error);
		}
	}

	string DeviceUniqueIdentifier()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// This value is sent as the Devicetype header and is also the first item in every cipher
	/// string.
	/// </summary>
	string DeviceType()
	{
		return "android";
	}

	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each of the 16 digest bytes as two lowercase hex
	/// digits, giving 32 characters.
	/// </summary>
	string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// PadLeft keeps each byte at two digits: byte 10 becomes "a" and is then padded to
			// "0a", so byte boundaries stay fixed.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
}
