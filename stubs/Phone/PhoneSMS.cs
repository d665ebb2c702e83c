// Stands in for the phone's SMS composer that SMSComposer hands the message to: prints the SMS and
// reports back to the "SMSUnityManager" object, "2" (sent) when there is a number, "1" (failed)
// when there is none.
using System;
using UnityEngine;

public static class PhoneSMS
{
	public static void Send (string numbers, string message)
	{
		Console.WriteLine ("[SMS] to " + numbers + ": " + message);
		string status = string.IsNullOrEmpty (numbers) ? "1" : "2";
		GameObject.Find ("SMSUnityManager").SendMessage ("SMSSendStatus", status);
	}
}
