/*
 * On Start, sets itself as the static instance and initializes the advertisement service if the
 * platform supports it; ShowAd plays an ad only when one is ready and otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdManager : MonoBehaviour {

    string GameId;
    public bool EnableTestMode;
    public static UnityAdManager Instance;

	// Use this for initialization
	void Start () {
        Instance = this;
        GameId = "YOUR_UNITY_ADS_GAME_ID";


        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(GameId, EnableTestMode);
       }
   
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowAd() 
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
}
