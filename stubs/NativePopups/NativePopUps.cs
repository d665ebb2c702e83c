// Stands in for the phone's native popups (the native-dialogs plug-in): MobileNativeMessage, MobileNativeDialog,
// MNDialogResult, AndroidMessage, IOSNativePopUpManager. Each popup prints and stays open until the player answers it.
using System;
using System.Collections.Generic;

// The open popups, oldest first; the player's `answer` and `show` use it.
public static class NativePopUps
{
	class Popup
	{
		public string Text;
		public bool Question;
		public Action<bool> Close;
	}

	static List<Popup> popups = new List<Popup> ();

	// The open popups' texts ("Title: Message"), oldest first.
	public static List<string> Open {
		get { return popups.ConvertAll (p => p.Text); }
	}

	// A question (a dialog) is answered yes or no; a message is just closed
	public static void Add (string title, string message, bool question, Action<bool> close)
	{
		Popup p = new Popup ();
		p.Text = title + ": " + message + (question ? " [yes/no]" : "");
		p.Question = question;
		p.Close = close;
		popups.Add (p);
		Console.WriteLine ("[Popup] " + p.Text);
	}

	// Closes the oldest open popup with the player's answer; false when none is open.
	public static bool Answer (bool yes)
	{
		if (popups.Count == 0)
			return false;
		Popup p = popups [0];
		popups.RemoveAt (0);
		Console.WriteLine ("[Popup closed] " + p.Text + (p.Question ? (yes ? " (yes)" : " (no)") : ""));
		if (p.Close != null)
			p.Close (yes);
		return true;
	}

	// For tests: forget the open popups without answering them.
	public static void Clear ()
	{
		popups.Clear ();
	}
}

public enum MNDialogResult
{
	YES,
	NO
}

// A message with an OK button.
public class MobileNativeMessage
{
	public event Action OnComplete;

	public MobileNativeMessage (string title, string message)
	{
		NativePopUps.Add (title, message, false, yes => {
			if (OnComplete != null)
				OnComplete ();
		});
	}
}

// A yes / no question.
public class MobileNativeDialog
{
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog (string title, string message)
	{
		NativePopUps.Add (title, message, true, yes => {
			if (OnComplete != null)
				OnComplete (yes ? MNDialogResult.YES : MNDialogResult.NO);
		});
	}
}

// Android's message popup.
public class AndroidMessage
{
	public static AndroidMessage Create (string title, string message)
	{
		NativePopUps.Add (title, message, false, null);
		return new AndroidMessage ();
	}
}

// iOS's message popup.
public static class IOSNativePopUpManager
{
	public static void showMessage (string title, string message)
	{
		NativePopUps.Add (title, message, false, null);
	}
}
