using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Tacticsoft;

/// <summary>
/// Contacts screen: lists the phone's contacts in a TableView, lets the player pick some and sends
/// them the invite SMS. SuperScene is the scene that opened it and the one Back returns to.
/// </summary>
public class ContactListManager : MonoBehaviour, ITableViewDataSource
{
	public static string SuperScene;
	// How many contacts the last invite went to; SMSMessageReceiver compares it with the invites
	// required.
	public static int SelectedContacts;

	public TableView TableView;
	// A row's prefab: a TableViewCell and a Button on it (picks or unpicks the contact), name and
	// number in its first two Text children, and a Toggle showing whether it is picked.
	public GameObject ContactCell;

	private ContactsLoader Loader = new ContactsLoader ();
	private Toggle[] Picked;

	void Start ()
	{
		string language = DBManager.GetLanguage ();
		LanguageManager.Instance.ChangeLanguage (language);

		Loader.ToLoad = PhoneContacts.Load ();
		Picked = new Toggle [Loader.ToLoad.Count];
		TableView.dataSource = this;
		TableView.ReloadData ();
	}

	public int GetNumberOfRowsForTableView (TableView tableView)
	{
		return Loader.ToLoad.Count;
	}

	public float GetHeightForRowInTableView (TableView tableView, int row)
	{
		return 100f;
	}

	public TableViewCell GetCellForRowInTableView (TableView tableView, int row)
	{
		Contact contact = Loader.ToLoad [row];
		TableViewCell cell = Instantiate (ContactCell).GetComponent<TableViewCell> ();
		// Named by row so each row's button can be told apart.
		cell.gameObject.name = "Contact " + row + " " + contact.Name;
		cell.gameObject.SetActive (true);
		Text[] labels = cell.GetComponentsInChildren<Text> ();
		labels [0].text = contact.Name;
		labels [1].text = contact.Number;
		Picked [row] = cell.GetComponentInChildren<Toggle> ();
		Picked [row].isOn = false;
		cell.GetComponent<Button> ().onClick.AddListener (() => { ToggleContact (row); });
		return cell;
	}

	public void ToggleContact (int row)
	{
		Picked [row].isOn = !Picked [row].isOn;
	}

	public void SendInvite ()
	{
		List<string> numbers = new List<string> ();
		for (int row = 0; row < Picked.Length; row++) {
			if (Picked [row].isOn) {
				numbers.Add (Loader.ToLoad [row].Number);
			}
		}
		SelectedContacts = numbers.Count;
		SMSComposer.DisplaySMSComposer (string.Join (",", numbers), LanguageManager.Instance.GetTextValue ("InviteSMS"));
	}

	public void BackButtonAction ()
	{
		Application.LoadLevel (SuperScene);
	}
}
