// Stands in for the iOS billing plug-in (StoreKit): SA.Common.Pattern.Singleton, SA.Common.Models.Result and Error,
// IOSInAppPurchaseManager, IOSStoreKitResult, InAppPurchaseState, IOSStoreKitRestoreResult, IOSStoreKitVerificationResponse.
// The store connects and lists no products; every purchase and restore answers unpaid.
using System;
using System.Collections.Generic;

namespace SA.Common.Pattern
{
	public class Singleton<T> where T : class, new()
	{
		static T _instance;

		public static T Instance {
			get {
				if (_instance == null)
					_instance = new T ();
				return _instance;
			}
		}

		public static T instance {
			get { return Instance; }
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public int Code;
		public string Message;

		public Error (int code, string message)
		{
			Code = code;
			Message = message;
		}
	}

	public class Result
	{
		public Error Error;

		public bool IsSucceeded {
			get { return Error == null; }
		}
	}
}

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Deferred,
	Failed
}

public class IOSStoreKitResult : SA.Common.Models.Result
{
	public InAppPurchaseState State;
	public string ProductIdentifier;
}

public class IOSStoreKitRestoreResult : SA.Common.Models.Result
{
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string originalJSON;
}

// A product the store lists (it lists none).
public class IOSProductTemplate
{
}

public class IOSInAppPurchaseManager : SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>
{
	const int DeclinedCode = 6;
	const string DeclinedMessage = "Payment declined: the store stand-in takes no payment";

#pragma warning disable CS0067 // never raised: nothing is verified
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;
#pragma warning restore CS0067
	public static event Action<SA.Common.Models.Result> OnStoreKitInitComplete;
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;

	public List<IOSProductTemplate> Products = new List<IOSProductTemplate> ();

	// Test hook: the next BuyProduct of that id, or the next RestorePurchases, answers it paid (once, then unpaid again).
	HashSet<string> paid = new HashSet<string> ();

	public void TestAnswerPaid (string id)
	{
		paid.Add (id);
	}

	public void LoadStore (bool forceReload)
	{
		if (OnStoreKitInitComplete != null)
			OnStoreKitInitComplete (new SA.Common.Models.Result ());
	}

	public void BuyProduct (string id)
	{
		IOSStoreKitResult result = new IOSStoreKitResult ();
		result.ProductIdentifier = id;
		if (paid.Remove (id)) {
			result.State = InAppPurchaseState.Purchased;
		} else {
			result.State = InAppPurchaseState.Failed;
			result.Error = new SA.Common.Models.Error (DeclinedCode, DeclinedMessage);
		}
		if (OnTransactionComplete != null)
			OnTransactionComplete (result);
	}

	// Restores the items a test made paid (each a Restored transaction), else fails.
	public void RestorePurchases ()
	{
		IOSStoreKitRestoreResult restore = new IOSStoreKitRestoreResult ();
		if (paid.Count == 0)
			restore.Error = new SA.Common.Models.Error (DeclinedCode, "Nothing to restore: the store stand-in takes no payment");
		foreach (string id in new List<string> (paid)) {
			IOSStoreKitResult result = new IOSStoreKitResult ();
			result.ProductIdentifier = id;
			result.State = InAppPurchaseState.Restored;
			if (OnTransactionComplete != null)
				OnTransactionComplete (result);
		}
		paid.Clear ();
		if (OnRestoreComplete != null)
			OnRestoreComplete (restore);
	}
}
