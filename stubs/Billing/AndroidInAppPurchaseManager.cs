// Stands in for the Android billing plug-in (Google Play in-app billing): AndroidInAppPurchaseManager, BillingResult,
// GoogleProductTemplate. The store connects and lists no products; every purchase answers unpaid.
using System;
using System.Collections.Generic;

public class AndroidInAppPurchaseManager
{
	public static AndroidInAppPurchaseManager Instance = new AndroidInAppPurchaseManager ();
	public static AndroidBillingClient Client = new AndroidBillingClient ();

	public static event Action<BillingResult> ActionProductPurchased;
#pragma warning disable CS0067 // never raised: nothing is consumed
	public static event Action<BillingResult> ActionProductConsumed;
#pragma warning restore CS0067
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	// Test hooks: the next Purchase of that sku answers paid / "Item Already Owned" (one purchase each, then unpaid again).
	HashSet<string> paid = new HashSet<string> ();
	HashSet<string> owned = new HashSet<string> ();

	public void TestAnswerPaid (string sku)
	{
		paid.Add (sku);
	}

	public void TestAnswerOwned (string sku)
	{
		owned.Add (sku);
	}

	public void LoadStore ()
	{
		if (ActionBillingSetupFinished != null)
			ActionBillingSetupFinished (new BillingResult (true, 0, "Billing connected", null));
	}

	public void RetrieveProducDetails ()
	{
		if (ActionRetrieveProducsFinished != null)
			ActionRetrieveProducsFinished (new BillingResult (true, 0, "Products retrieved", null));
	}

	public void Purchase (string sku)
	{
		BillingResult result;
		if (paid.Remove (sku))
			result = new BillingResult (true, 0, "Purchased", sku);
		else if (owned.Remove (sku))
			result = new BillingResult (false, 7, "Item Already Owned", sku);
		else
			result = new BillingResult (false, 6, "Payment declined: the store stand-in takes no payment", sku);
		// Each answer reaches the game as a native message does: a handler's exception is logged, not thrown back.
		if (ActionProductPurchased != null) {
			try {
				ActionProductPurchased (result);
			} catch (Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}
}

public class AndroidBillingClient
{
	public AndroidInventory Inventory = new AndroidInventory ();
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate> ();
}

// A product the store lists (it lists none).
public class GoogleProductTemplate
{
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate Purchase;

	public BillingResult (bool success, int response, string message, string sku)
	{
		isSuccess = success;
		this.response = response;
		this.message = message;
		if (sku != null) {
			Purchase = new GooglePurchaseTemplate ();
			Purchase.SKU = sku;
		}
	}
}
