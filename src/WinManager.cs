/*
 * Drives the win screen's keep-or-donate choice. Start applies the stored language and adds a
 * localized please-wait label. Keep sends the request only when an email is stored and otherwise
 * opens the Email scene, while Donate always sends it. APIManager makes the request, and the
 * WaitForKeepDonateResponse coroutine waits on a WWW and reads its JSON reply. It then shows the
 * success panel, or shows a popup that returns to Home. KeepClicked carries the chosen option from
 * the button handler to the success display.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using SmartLocalization;

public class WinManager : MonoBehaviour {

    public GameObject PleaseWaitGUI;
    public GameObject KeepDonateSuccessGUI;
    public Image TransferSuccessLabel;
    public Image DonateSuccessLabel;
    public GameObject TransferSuccess;
    public GameObject DonateSuccess;
    public GameObject ShareLable;
    public GameObject PleaseWaitLable;

    public static WinManager Instance;
    /// <summary>
    /// Set by the button handlers and read later by DisplaySuccessUI to choose which success label
    /// to show; true means keep.
    /// </summary>
    bool KeepClicked;

    // Use this for initialization
    void Start() {
        Instance = this;
        string LanguageCode = DBManager.GetLanguage();
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(LanguageCode);


       LocalizeImage();
    }

    public string LocalizeText(string value)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(value);
    }

    public void LocalizeImage()
    {
        // Each call creates a new copy of the localized prefab and parents it under the wait
        // panel, keeping its local layout.
        PleaseWaitLable = Instantiate (SmartLocalization.LanguageManager.Instance.GetPrefab ("PleaseWaitLable"));
        PleaseWaitLable.transform.SetParent (PleaseWaitGUI.transform, false);

        

    }
    /// <summary>
    /// Instantiates the three success prefabs under the success panel; calling it again adds more
    /// copies instead of reusing the earlier ones.
    /// </summary>
    public void LocalizeImageKeepOrDonateSuccess()
    {
        TransferSuccess = Instantiate (SmartLocalization.LanguageManager.Instance.GetPrefab ("TransferSuccessful"));
        TransferSuccess.transform.SetParent (KeepDonateSuccessGUI.transform, false);

        DonateSuccess = Instantiate (SmartLocalization.LanguageManager.Instance.GetPrefab ("DonateSuccessful"));
        DonateSuccess.transform.SetParent (KeepDonateSuccessGUI.transform, false);


        ShareLable = Instantiate (SmartLocalization.LanguageManager.Instance.GetPrefab ("ShareLable"));
        ShareLable.transform.SetParent (KeepDonateSuccessGUI.transform, false);

       

    }
	
    public void KeepButtonClicked() {
        KeepClicked = true;
        bool isPayPalAccountAdded = IsPayPalAccountAdded();
        if(isPayPalAccountAdded) {
            PleaseWaitGUI.SetActive(true);
            APIManager.Instance.KeepOrDonateDollar(KeepClicked);
        }
        else {
            // Records that the Email scene was reached from here, then loads it.
            PlayerPrefs.SetString("FromWinScreen", "FromWinScreen");
            Application.LoadLevel("Email");
        }
    }

    public void DonateButtonClicked() {
        KeepClicked = false;
        PleaseWaitGUI.SetActive(true);
        APIManager.Instance.KeepOrDonateDollar(KeepClicked);
   }

    /// <summary>
    /// An email of any nonzero length counts as an added account; an empty string means there is
    /// none.
    /// </summary>
    public bool IsPayPalAccountAdded() {
        if (DBManager.EmailId().Length > 0) {
            return true;
        }
        else {
            return false;
        }

    }

    void DisplaySuccessUI() {
        // The prefabs are created here, only on success, so TransferSuccess and DonateSuccess
        // exist before the toggles below.
        LocalizeImageKeepOrDonateSuccess();
        KeepDonateSuccessGUI.SetActive(true);
        if (KeepClicked) {
           DonateSuccess.gameObject.SetActive (false);
            TransferSuccess.gameObject.SetActive (true);
        }
        else {
           TransferSuccess.gameObject.SetActive (false);
            DonateSuccess.gameObject.SetActive (true);
        }
    }

    public IEnumerator WaitForKeepDonateResponse(WWW www) {
        yield return www;
        PleaseWaitGUI.SetActive(false);
        // On a transport error the wait panel is still hidden, but nothing else is shown and the
        // scene does not change.
        if (www.error == null) {
            string ResponseString = www.text;
            JSONNode JSON = JSONNode.Parse(ResponseString);
            Debug.Log(ResponseString);
            // If responseCode is missing or not numeric, int.Parse throws and the coroutine stops.
            // Code 200 shows success; 400 and every other code show different localized popups.
            int ResponseCode = int.Parse(JSON["responseCode"]);
            string ResponseMessage = JSON["responseMessage"];

            if (ResponseCode == 200) {
                DisplaySuccessUI();
            }
            else if (ResponseCode == 400) {
                MobileNativeMessage PopUp = new MobileNativeMessage("NorvaRio", LocalizeText ("Paypal400"));
                // Dismissing either popup loads Home.
                PopUp.OnComplete += LoadNextScreen;
            }
            else {
                MobileNativeMessage PopUp = new MobileNativeMessage("NorvaRio",LocalizeText ("PaypalError"));
                PopUp.OnComplete += LoadNextScreen;
            }
        }
        else {
            Debug.Log("Keep Donate Transfer API Error - " + www.error);
        }

    }

    public void LoadNextScreen()
    {
        Application.LoadLevel("Home");
   }

}
