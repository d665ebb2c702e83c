/*
 * Holds static invite requirements; ResetInviteManager sets them to None and zero.
 */
using UnityEngine;

public static class InviteManager 
{
	public static InviteItem Item;
	public static int NumberOfInvitesRequired;

	public static void ResetInviteManager()
	{
		Item = InviteItem.None;
		NumberOfInvitesRequired = 0;
	}
}
