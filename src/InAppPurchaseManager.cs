/*
 * Starts store purchases by product id through a shared AndroidPurchase that Start creates, so
 * every purchase call depends on Start having run. Each Purchase method logs and requests one
 * product. RestorePurchases walks the same seven ids with the restore flag set.
 */
using UnityEngine;

public class InAppPurchaseManager : MonoBehaviour {
	public static InAppPurchaseManager Instance;
	public static AndroidPurchase AndroidPurchase;
	// Use this for initialization
	void Start () {
		Instance = this;
		AndroidPurchase = new AndroidPurchase();
	}

	public void PurchaseOneMonthSubscription()
	{
		Debug.Log ("Purchase monthly subscription");
		// The id string is the only thing telling products apart; purchases pass false, restores true.
		AndroidPurchase.makePurchase("one_month_subscription",false);
	}

	public void PurchaseStick()
	{
		Debug.Log ("Purchase Stick");
		AndroidPurchase.makePurchase ("tool_stick", false);
	}

	public void PurchaseRacket()
	{
		Debug.Log ("Purchase Tennis Racket");
		AndroidPurchase.makePurchase ("tool_tennis_racket", false);
	}

	public void PurchaseBat()
	{
		Debug.Log ("Purchase Bat");
		AndroidPurchase.makePurchase ("tool_bat", false);
	}

	public void PurchaseSlingshot()
	{
		Debug.Log ("Purchase Sling Shot");
		AndroidPurchase.makePurchase ("tool_sling_shot", false);
	}

	public void PurchaseGolfClub()
	{
		Debug.Log ("Purchase Golf Club");
		AndroidPurchase.makePurchase ("tool_golf_club", false);
	}

	public void PurchaseCannon()
	{
		Debug.Log ("Purchase Cannon");
		AndroidPurchase.makePurchase ("tool_cannon", false);
	}

	public void RestorePurchases()
	{
		// This list must stay in step with the ids used by the purchase methods above, or a
		// product will not be restored.
		foreach (string id in new string[] {"one_month_subscription", "tool_stick", "tool_tennis_racket", "tool_bat", "tool_sling_shot", "tool_golf_club", "tool_cannon"})
			AndroidPurchase.makePurchase (id, true);
	}
}
