/*
 * Connects the iOS in-app purchase manager to the game. The constructor subscribes four static
 * handlers and loads the store, and makePurchase and restorePurchases start a buy or a restore.
 * Results arrive through OnTransactionComplete, which sends purchased and restored products by
 * identifier to UnlockProducts. UnlockProducts records the unlock in DBManager, refreshes shop or
 * menu buttons and shows a popup. The static IsRestore flag holds whichever request ran last and
 * decides whether some of those popups are suppressed.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Common.Pattern;


public class iOSPurchase : MonoBehaviour {
    static string itemId = null;
    /// <summary>
    /// True after restorePurchases and false after makePurchase; it keeps its last value for every
    /// later transaction callback.
    /// </summary>
    private static bool IsRestore;

    private static  Dictionary<string,int> bs;
    

   /// <summary>
   /// Each constructed instance adds its own subscriptions to the static events and asks the store
   /// to load; because the handlers are static, the state they touch is shared across instances.
   /// </summary>
   public iOSPurchase(){

        IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;
        IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
        IOSInAppPurchaseManager.OnTransactionComplete +=  OnTransactionComplete;
        IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;
        Singleton<IOSInAppPurchaseManager>.Instance.LoadStore(false);
    }
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void makePurchase(string itemId){
        // Clearing IsRestore before buying lets the subscription and cannon popups appear for this
        // purchase.
        iOSPurchase.itemId = itemId;
        IsRestore = false;
        Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(itemId);
        
        
    }

    public void restorePurchases(){
        Debug.Log("Item restored clicked");
         // Set before the restore starts, so each restored transaction reaches UnlockProducts with
         // some popups suppressed.
         IsRestore = true;
        Singleton<IOSInAppPurchaseManager>.Instance.RestorePurchases ();
    }
    
    /// <summary>
    /// Identifiers not listed here do nothing. Only the subscription and cannon cases check
    /// IsRestore; the other tool cases show their popup during a restore as well.
    /// </summary>
    private static void UnlockProducts(string productIdentifier){
        
        switch (productIdentifier) {

            case "one_month_subscription":
                        DBManager.SetMonthlySupscriptionPurchased();
                        DisableNoAdsButton();
                        if(!IsRestore){
                            IOSNativePopUpManager.showMessage ("Purchase Success!", "Monthly subscirption purchased successfully.");
                        } 
                        break;

            case "tool_stick":
                        IOSNativePopUpManager.showMessage ("Purchase Success!", "Stick purchased successfully.");
                        break;
                    
                    case "tool_bat":
                        DBManager.SetBaseballPurchased();
                        // Shows the select button in the tools shop; the helper catches and logs
                        // UnityException failures.
                        DisplaySelectButtonForTools();
                        IOSNativePopUpManager.showMessage ("Purchase Success!", "Baseball bat purchased successfully.");
                        break;

            case "tool_tennis_racket":
                        DBManager.SetTennisRacketPurchased();
                        DisplaySelectButtonForTools();
                        IOSNativePopUpManager.showMessage ("Purchase Success!", "Tennis racket purchased successfully.");
                        break;
                    
                    case "tool_sling_shot":
                        DBManager.SetSlingshotPurchased();
                        DisplaySelectButtonForTools();
                        IOSNativePopUpManager.showMessage("Purchase Success!", "Slingshot purchased successfully.");
                        break;
                    
                    case "tool_golf_club":
                        DBManager.SetGolfClubPurchased();
                        DisplaySelectButtonForTools();
                        IOSNativePopUpManager.showMessage ("Purchase Success!", "Golf club purchased successfully.");
                        break;
                    
                    case "tool_cannon":
                        DBManager.SetCannonPurchased();
                        // During a restore the cannon is recorded, but the select button and the
                        // popup are skipped.
                        if(!IsRestore){
                            DisplaySelectButtonForTools();
                            IOSNativePopUpManager.showMessage ("Purchase Success!", "Cannon purchased successfully.");
                        }
                        break;
                }
   }
    
    /// <summary>
    /// Purchased and Restored share one path; any state not listed here is ignored.
    /// </summary>
    private static void OnTransactionComplete (IOSStoreKitResult result) {
        
                    switch (result.State) {
                         
            
                            case InAppPurchaseState.Purchased:
                            case InAppPurchaseState.Restored:
                                UnlockProducts(result.ProductIdentifier);
                                break;



                            case InAppPurchaseState.Deferred:
                                    IOSNativePopUpManager.showMessage ("Purchase Deferred", "Purchase deferred to parents for approval.");
                                break;


                            case InAppPurchaseState.Failed:
                                    Debug.Log("Transaction failed with error, code: " + result.Error.Code);
                                    Debug.Log("Transaction failed with error, description: " + result.Error.Message);
                                    
                                    //we can't show an alert while a user is cancelling the transaction
                                    if(result.Error.Code != 2) {
                                        // For example, code 0 shows a popup reading "Error code:
                                        // 0" with the description on the next line.
                                        IOSNativePopUpManager.showMessage("Purchase Failed", "Error code: " + result.Error.Code + "\nError description:" + result.Error.Message);
                                    }
                            break;
            }
     }
    
    
    
    private static void OnRestoreComplete(IOSStoreKitRestoreResult res) {

                    // Reports the overall restore result, separately from the per-product handling
                    // in OnTransactionComplete.
                    if(res.IsSucceeded) {
                        IOSNativePopUpManager.showMessage("Success", "Restore completed successfully.");
                    } else {
                        IOSNativePopUpManager.showMessage("Error: " + res.Error.Code, res.Error.Message);
                    }


    }
    private static void HandleOnVerificationComplete(IOSStoreKitVerificationResponse response) {
                    IOSNativePopUpManager.showMessage("Verification", "Transaction verification status: " + response.status.ToString());
                    Debug.Log ("ORIGINAL JSON: " + response.originalJSON);
    }

    private static void OnStoreKitInitComplete(SA.Common.Models.Result result) {
                    
                    if(result.IsSucceeded) {
                        // On success, only the number of loaded products is logged and no popup is
                        // shown.
                        Debug.Log("StoreKit Init Succeeded Available products count: " + Singleton<IOSInAppPurchaseManager>.instance.Products.Count);
                    } else {
                        IOSNativePopUpManager.showMessage("StoreKit Init Failed", "Error code: " + result.Error.Code + "\nError description:" + result.Error.Message);
                    }
    }

    /// <summary>
    /// Lets callers show a connection-error popup with their own message.
    /// </summary>
    public void ShowMessage(string msg){
        IOSNativePopUpManager.showMessage( "Connection Error", msg );
    }
    
    private static void DisplaySelectButtonForTools() {
        // Only UnityException is caught and logged; any other exception thrown here passes on to
        // UnlockProducts.
        try {
            UnityEngine.UI.Extensions.ToolsScrollSnap.Instance.DisplaySelectButton(true);
        }catch (UnityException exception) {
            Debug.LogException (exception);
        }
    }
    
    private static void DisableNoAdsButton() {
        // Expects MenuManager.Instance to be set in the current scene.
        MenuManager.Instance.DisableNoAdsButton();
    }

}
