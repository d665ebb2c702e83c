using UnityEngine;

/// <summary>
/// Only creates a persistent, named receiver object; the name is set so native callbacks can find
/// it by name.
/// </summary>
public class SMSComposer
{
    public static void DisplaySMSComposer(string numbers, string message)
    {
		GameObject receiver = new GameObject();
		GameObject.DontDestroyOnLoad(receiver);
		receiver.name = "SMSUnityManager";

		receiver.AddComponent<SMSMessageReceiver>();
    }
}
