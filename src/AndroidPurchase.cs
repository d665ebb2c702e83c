/*
 * Connects to Android in-app billing through AndroidInAppPurchaseManager and turns store results
 * into saved unlocks and dialogs. Creating the component subscribes static handlers and starts
 * loading the store. Once billing setup reports back, product details are requested. makePurchase
 * records the item and a restore flag in static fields, raises Constant.STORE_FLAG and starts the
 * store purchase. OnProductPurchased handles a result only while that flag is raised: it saves the
 * unlock through DBManager, refreshes the tools or menu screen and shows a dialog, so makePurchase
 * must come before the result it expects.
 */
using UnityEngine;
using System;

public class AndroidPurchase : MonoBehaviour
{
    private static string itemId;
    /// <summary>
    /// Set by makePurchase and read by OnProductPurchased. When the store reports the item as
    /// already owned, true grants it as a restore, while false only tells the player to restore.
    /// </summary>
    private static bool isRestore;
    /// <summary>
    /// Runs when the component is constructed, not in Awake or Start. The handlers are static, so
    /// each constructed instance adds another subscription to the purchased and consumed events,
    /// and only OnBillingConnected removes itself. LoadStore is called after subscribing so that
    /// the setup result reaches OnBillingConnected.
    /// </summary>
    public AndroidPurchase()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed; 
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.Instance.LoadStore();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The flag must be raised before Purchase is called, because OnProductPurchased ignores any
    /// result while it is false. Example: makePurchase("tool_bat", false) stores both values, and a
    /// successful result then saves the bat and shows the select button.
    /// </summary>
    public void makePurchase(string itemId, bool isRestore)
    {
        Constant.STORE_FLAG = true;
        AndroidPurchase.itemId = itemId;
        AndroidPurchase.isRestore = isRestore;
        AndroidInAppPurchaseManager.Instance.Purchase(itemId);
    }

    //Connecting to Billing  
    private static void OnBillingConnected(BillingResult result)
    {
        // Unsubscribes first so a later setup result does not run this again. On success it
        // subscribes to the product-details event before requesting details, so that result is not
        // missed. On failure it shows the response code and message.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.isSuccess)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
        }
        else
        {
            AndroidMessage.Create("Connection Error", result.response.ToString() + " " + result.message);
        }
    }


    //Billing products upload  
    private static void OnRetrieveProductsFinised(BillingResult result)
    {
        // Removes itself, as OnBillingConnected does, so it handles a single details result.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        if (result.isSuccess)
        {
            foreach (GoogleProductTemplate template in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
            }

        }
        else
        {
            AndroidMessage.Create("Loading Error", result.response.ToString() + " " + result.message);
        }
    }

    //When the product is successfully purchased, the next step is to provide functionality to buying player
    private static void OnProductPurchased(BillingResult result)
    {
        // Within this file only makePurchase raises the flag. Clearing it before anything else
        // means each makePurchase call handles at most one result, and results with no pending
        // request are ignored.
        if (Constant.STORE_FLAG)
        {
            Constant.STORE_FLAG = false;
            if (result.isSuccess)
            {
                // Each known SKU saves its unlock through DBManager and refreshes the screen that
                // shows it: the subscription hides the no-ads button, and tools show the select
                // button. tool_stick shows a message only. Unknown SKUs do nothing and show
                // nothing.
                switch (result.Purchase.SKU)
                {
                    case "one_month_subscription":
                        DBManager.SetMonthlySupscriptionPurchased();
                        DisableNoAdsButton();
                        AndroidMessage.Create("Purchase Success!", "Monthly subscirption purchased successfully.");
                        break;
                    case "tool_stick":
                        AndroidMessage.Create("Purchase Success!", "Stick purchased successfully.");
                        break;
                    case "tool_bat":
                        DBManager.SetBaseballPurchased();
                        DisplaySelectButtonForTools();
                        AndroidMessage.Create("Purchase Success!", "Baseball bat purchased successfully.");
                        break;
                    case "tool_tennis_racket":
                        DBManager.SetTennisRacketPurchased();
                        DisplaySelectButtonForTools();
                        AndroidMessage.Create("Purchase Success!", "Tennis racket purchased successfully.");
                        break;
                    case "tool_sling_shot":
                        DBManager.SetSlingshotPurchased();
                        DisplaySelectButtonForTools();
                        AndroidMessage.Create("Purchase Success!", "Slingshot purchased successfully.");
                        break;
                    case "tool_golf_club":
                        DBManager.SetGolfClubPurchased();
                        DisplaySelectButtonForTools();
                        AndroidMessage.Create("Purchase Success!", "Golf club purchased successfully.");
                        break;
                    case "tool_cannon":
                        DBManager.SetCannonPurchased();
                        DisplaySelectButtonForTools();
                        AndroidMessage.Create("Purchase Success!", "Cannon purchased successfully.");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Failures are matched on message text. An already-owned item is granted exactly
                // as on success when the purchase was started as a restore. For example,
                // makePurchase("tool_cannon", true) returning already owned saves the cannon and
                // shows the select button.
                if (result.message.Contains("Item Already Owned"))
                {
                    if (isRestore)
                    {
                        switch (result.Purchase.SKU)
                        {
                            case "one_month_subscription":
                                DBManager.SetMonthlySupscriptionPurchased();
                                DisableNoAdsButton();
                                AndroidMessage.Create("Purchase Success!", "Monthly subscription purchased successfully.");
                                break;
                            case "tool_stick":
                                AndroidMessage.Create("Purchase Success!", "Stick purchased successfully.");
                                break;
                            case "tool_bat":
                                DBManager.SetBaseballPurchased();
                                DisplaySelectButtonForTools();
                                AndroidMessage.Create("Purchase Success!", "Baseball bat purchased successfully.");
                                break;
                            case "tool_tennis_racket":
                                DBManager.SetTennisRacketPurchased();
                                DisplaySelectButtonForTools();
                                AndroidMessage.Create("Purchase Success!", "Tennis racket purchased successfully.");
                                break;
                            case "tool_sling_shot":
                                DBManager.SetSlingshotPurchased();
                                DisplaySelectButtonForTools();
                                AndroidMessage.Create("Purchase Success!", "Slingshot purchased successfully.");
                                break;
                            case "tool_golf_club":
                                DBManager.SetGolfClubPurchased();
                                DisplaySelectButtonForTools();
                                AndroidMessage.Create("Purchase Success!", "Golf club purchased successfully.");
                                break;
                            case "tool_cannon":
                                DBManager.SetCannonPurchased();
                                DisplaySelectButtonForTools();
                                AndroidMessage.Create("Purchase Success!", "Cannon purchased successfully.");
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        AndroidMessage.Create("Already Purchased", "This items is already purchased. Please restore this item.");
                    }
                }
                else
                {
                    // Compares the response code as text. Any failure other than code -1005 shows
                    // its code and message; -1005 shows nothing.
                    if (result.response.ToString() != "-1005")
                    {
                        AndroidMessage.Create("Purchase Error", result.response.ToString() + " " + result.message);
                    }
                }
            }
        }
    }

    //When product is consumed, you shold provide player its functuinality when neccesery
    private static void OnProductConsumed(BillingResult result)
    {
        // Only shows a dialog; no item state changes here.
        if (result.isSuccess)
        {
            AndroidMessage.Create("Success", "Items consumed successfully.");
        }
        else
        {
            AndroidMessage.Create("Consume Error", result.response.ToString() + " " + result.message);
        }
    }

    /// <summary>
    /// Always uses the Connection Error title, whatever msg says.
    /// </summary>
    public void ShowMessage(string msg)
    {
        AndroidMessage.Create("Connection Error", msg);
    }

    /// <summary>
    /// Relies on ToolsScrollSnap.Instance, which is assigned only in ToolsScrollSnap.Start, so the
    /// tools screen must have started. Passing true enables the select button for whichever tool
    /// page is showing.
    /// </summary>
    private static void DisplaySelectButtonForTools()
    {
        UnityEngine.UI.Extensions.ToolsScrollSnap.Instance.DisplaySelectButton(true);
    }

    /// <summary>
    /// Forwards to the menu's singleton; it is called only after the subscription is granted.
    /// </summary>
    private static void DisableNoAdsButton()
    {
        MenuManager.Instance.DisableNoAdsButton();
    }
}
