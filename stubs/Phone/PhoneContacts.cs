// Stands in for the phone's address book: the contacts come from the file that the CONTACTS_FILE
// setting names, "name,number" a line; none when it is unset or missing.
using System;
using System.Collections.Generic;
using System.IO;

public static class PhoneContacts
{
	public static List<Contact> Load ()
	{
		List<Contact> contacts = new List<Contact> ();
		string path = Environment.GetEnvironmentVariable ("CONTACTS_FILE");
		if (string.IsNullOrEmpty (path) || !File.Exists (path)) {
			return contacts;
		}
		foreach (string line in File.ReadAllLines (path)) {
			// The number is after the last comma, so a name may hold commas.
			int comma = line.LastIndexOf (',');
			if (comma < 0) {
				continue;
			}
			Contact contact = new Contact ();
			contact.Name = line.Substring (0, comma).Trim ();
			contact.Number = line.Substring (comma + 1).Trim ();
			contacts.Add (contact);
		}
		return contacts;
	}
}
