/// <summary>
/// One entry of the phone's address book.
/// </summary>
public class Contact
{
	public string Name;
	public string Number;
}
