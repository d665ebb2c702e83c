/*
 * Keeps a shared connectivity flag current by requesting a fixed web address and treating any
 * request error as offline. IsInternet runs one check and schedules itself again every five
 * seconds, so polling repeats while the object lives. Reconnect runs a single check, updates the
 * same flag, then reports the result to its caller.
 */
using UnityEngine;
using System.Collections;
using System.Net.NetworkInformation;
using System;

public class InternetChecker : MonoBehaviour {

	public static InternetChecker Instance;
	public static InternetState State;
	// Use this for initialization
	void Start () {
		Instance = this;
		IsInternet ();
	}

	public void IsInternet()
	{
		StartCoroutine (CheckInternetConnection (delegate(bool isConnected) {
			if(isConnected)
			{
				State = InternetState.On;
			}
			else
			{
				State = InternetState.Off;
			}
		}));
		Invoke ("IsInternet", 5.0f);
	}

	IEnumerator CheckInternetConnection(Action<bool> action){
		WWW www = new WWW("http://api.sosimple.example/API/Monthly_revenue/getCurrentMonthTotalRevenue");
		yield return www;
		if (www.error != null) {
			action(false);
		} else {
			action (true);
		}
	}

	public void Reconnect(Action<bool> Status)
	{
		StartCoroutine (CheckInternetConnection (delegate(bool isConnected) {
			if(isConnected)
			{
				State = InternetState.On;
			}
			else
			{
				State = InternetState.Off;
			}
			Status(isConnected);

		}));
	}
}
