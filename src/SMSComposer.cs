using UnityEngine;

/// <summary>
/// Creates a persistent, named receiver object once (native callbacks find it by name), then hands the
/// numbers and message to the phone's SMS composer.
/// </summary>
public class SMSComposer
{
    public static void DisplaySMSComposer(string numbers, string message)
    {
		if (GameObject.Find ("SMSUnityManager") == null)
		{
			GameObject receiver = new GameObject();
			GameObject.DontDestroyOnLoad(receiver);
			receiver.name = "SMSUnityManager";

			receiver.AddComponent<SMSMessageReceiver>();
		}
		PhoneSMS.Send (numbers, message);
    }
}
