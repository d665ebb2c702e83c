/*
 * Handles the native SMS result: it shows a localized success or failure message, and on success
 * grants the reward recorded in InviteManager.Item.
 */
using UnityEngine;
using SmartLocalization;

public class SMSMessageReceiver : MonoBehaviour 
{
	public string LocalizeText(string value)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(value);
	}

	private void SMSSendStatus(string status)
	{
		// "0" does nothing, "1" reports failure and "2" reports success; any other value is
		// ignored.
		if (status == "0") {
		} else if (status == "1") {
			new MobileNativeMessage("NorvaRio", LocalizeText("InviteFail"));
		} else if (status == "2") 
		{
			new MobileNativeMessage("NorvaRio", LocalizeText("InviteSuccess"));
			if (InviteManager.Item == InviteItem.Baseball) 
			{
				DBManager.SetBaseballPurchased ();
			} 
			else if (InviteManager.Item == InviteItem.Racket) 
			{
				DBManager.SetTennisRacketPurchased ();
			} 
			else if (InviteManager.Item == InviteItem.Slingshot) 
			{
				DBManager.SetSlingshotPurchased ();
			} 
			else if (InviteManager.Item == InviteItem.GolfClub) 
			{
				DBManager.SetGolfClubPurchased ();
			} 
			else if (InviteManager.Item == InviteItem.Cannon) 
			{
				DBManager.SetCannonPurchased ();
			} 
			else if (InviteManager.Item == InviteItem.Attempts && ContactListManager.SelectedContacts >= InviteManager.NumberOfInvitesRequired) 
			{
				APIManager.Instance.UserInvite ();
				DBManager.SaveExtraDailyAttemptsUpdated (true);
			}
		}
	}
}
