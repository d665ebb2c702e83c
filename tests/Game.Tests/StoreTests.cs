// Tools, Contacts and the stores: browsing and picking tools, buying and restoring them, and
// unlocking them or attempts by inviting friends.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
	public class StoreTests : GameTest
	{
		public StoreTests (ServerFixture server) : base (server)
		{
		}

		// Who owns what, by Tools page (the stick is everyone's).
		static readonly Func<bool>[] Owned = {
			() => true, DBManager.TennisRacketPurchased, DBManager.BaseballBatPurchased,
			DBManager.SlingshotPurchased, DBManager.GolfClubPurchased, DBManager.CannonPurchased
		};

		/// <summary>
		/// Tests pages 1 to 5 against their purchase flags and skips page 0, so an empty array
		/// means no bought tool; with only the slingshot flag set it returns { 3 }.
		/// </summary>
		static int[] OwnedPages ()
		{
			return Enumerable.Range (1, 5).Where (page => Owned [page] ()).ToArray ();
		}

		static ToolsScrollSnap OpenTools (int page)
		{
			Load ("Tools");
			ToolsScrollSnap tools = ToolsScrollSnap.Instance;
			tools.GoToScreen (page);
			// The 1.5 seconds let the snap scroll settle, so the page check that follows reads
			// where the scroll ended rather than a page mid-scroll.
			Run (1.5f);
			Assert.Equal (page, tools.CurrentPage);
			return tools;
		}

		[Fact]
		public void ToolsBrowseSelectAndInvite ()
		{
			Register ();
			// The flag is set before the scene loads, so the slingshot page opens as owned.
			DBManager.SetSlingshotPurchased ();
			Load ("Tools");
			ToolsScrollSnap tools = ToolsScrollSnap.Instance;
			Assert.Equal (0, tools.CurrentPage);
			Assert.Equal (0f, tools.GetComponent<ScrollRect> ().content.localPosition.x);
			Assert.Equal ("Stick", tools.ToolNameLabelEng.text);
			// On the stick's page the select button starts disabled.
			Assert.False (tools.SelectButton.enabled);
			tools.TennisSelected ();
			Run (1.5f);
			Assert.Equal ("Tennis Racket", tools.ToolNameLabelEng.text);
			Assert.Contains ("2000", tools.HittingRangeLabel.text);
			Assert.True (tools.CreditButton.gameObject.activeSelf);
			// The racket is not owned, so its page offers the credit button and hides select.
			Assert.False (tools.SelectButton.gameObject.activeSelf);
			// An owned tool can be picked for the next round.
			tools.SlingshotSelected ();
			Run (1.5f);
			Assert.Equal ("Slingshot", tools.ToolNameLabelEng.text);
			Assert.True (tools.SelectButton.enabled);
			// Picking stores the tool's name as the current tool, and the button then disables
			// itself.
			tools.SeletectButtonAction ();
			Assert.Equal ("Slingshot", DBManager.CurrentTool ());
			Assert.False (tools.SelectButton.enabled);
			// One not owned can be unlocked by inviting friends.
			tools.CannonSelected ();
			Run (1.5f);
			Assert.True (tools.AmountButton.gameObject.activeSelf);
			tools.InviteButtonClicked ();
			// One frame lets the scene switch to Contacts take effect.
			EngineLoop.Frame ();
			Assert.Equal ("Contacts", Scene);
			Assert.Equal (InviteItem.Cannon, InviteManager.Item);
			Assert.Equal (15, InviteManager.NumberOfInvitesRequired);
			Assert.Equal ("Tools", ContactListManager.SuperScene);
		}

		[Theory]
		[InlineData (1)]
		[InlineData (4)]
		public void ToolBoughtOnItsPageIsOwned (int page)
		{
			Register ();
			ToolsScrollSnap tools = OpenTools (page);
			// Only entries 1 and 4 are read, matching the theory's pages.
			string product = new[] { "", "tool_tennis_racket", "", "", "tool_golf_club" } [page];
			// Primes the fake store so the next request for this product comes back paid.
			AndroidInAppPurchaseManager.Instance.TestAnswerPaid (product);
			tools.PurchaseButtonAction ();
			// Exactly one page turns owned, so the purchase set no other tool's flag.
			Assert.Equal (new[] { page }, OwnedPages ());
			Assert.True (tools.SelectButton.gameObject.activeSelf);
			Assert.Contains ("Purchase Success!", Take ());
		}

		[Fact]
		public void RestoreRecordsOwnedSubscription ()
		{
			Register ();
			Load ("Menu");
			// The restore records the owned subscription and turns off No Ads, yet it unlocks no
			// tool.
			AndroidInAppPurchaseManager.Instance.TestAnswerOwned ("one_month_subscription");
			Do ("click RestorePurchase");
			Assert.True (DBManager.MonthlySupscriptionPurchased ());
			Assert.False (MenuManager.Instance.NoAdsButton.enabled);
			Assert.Empty (OwnedPages ());
		}

		[Fact]
		public void AndroidStoreAnswers ()
		{
			Register ();
			OpenTools (5);
			InAppPurchaseManager store = InAppPurchaseManager.Instance;
			// Unpaid: the store's code and message.
			store.PurchaseCannon ();
			Assert.Contains ("Purchase Error: 6 Payment declined", Take ());
			// Owned, when buying: a hint to restore, nothing recorded.
			AndroidInAppPurchaseManager.Instance.TestAnswerOwned ("tool_cannon");
			store.PurchaseCannon ();
			Assert.Contains ("Already Purchased", Take ());
			Assert.Empty (OwnedPages ());
			// Owned, when restoring: recorded.
			AndroidInAppPurchaseManager.Instance.TestAnswerOwned ("tool_cannon");
			// Passing true marks the request as a restore, and this time the same owned answer is
			// recorded as page 5.
			InAppPurchaseManager.AndroidPurchase.makePurchase ("tool_cannon", true);
			Assert.Equal (new[] { 5 }, OwnedPages ());
			Assert.True (ToolsScrollSnap.Instance.SelectButton.gameObject.activeSelf);
		}

		[Fact]
		public void IOSAdapterUnlocksPaidAndReportsFailures ()
		{
			Register ();
			OpenTools (2);
			iOSPurchase ios = new iOSPurchase ();
			// With no primed answer the iOS purchase fails and records nothing.
			ios.makePurchase ("tool_bat");
			Assert.Contains ("Purchase Failed", Take ());
			Assert.Empty (OwnedPages ());
			IOSInAppPurchaseManager.Instance.TestAnswerPaid ("tool_bat");
			ios.makePurchase ("tool_bat");
			Assert.Equal (new[] { 2 }, OwnedPages ());
			Assert.True (ToolsScrollSnap.Instance.SelectButton.gameObject.activeSelf);
			Load ("Menu");
			IOSInAppPurchaseManager.Instance.TestAnswerPaid ("one_month_subscription");
			ios.restorePurchases ();
			Assert.True (DBManager.MonthlySupscriptionPurchased ());
			Assert.False (MenuManager.Instance.NoAdsButton.enabled);
			Assert.Contains ("Restore completed successfully.", Take ());
			// The primed answer was used up by the first restore, so a second restore reports
			// error 6.
			ios.restorePurchases ();
			Assert.Contains ("Error: 6", Take ());
		}

		[Fact]
		public void ContactsInviteIsSentAndRewarded ()
		{
			// The four contacts reach the game through the CONTACTS_FILE variable.
			string contacts = Path.GetTempFileName ();
			File.WriteAllLines (contacts, new[] { "Ann,555-0101", "Bob,555-0102", "Cy,555-0103", "Di,555-0104" });
			Environment.SetEnvironmentVariable ("CONTACTS_FILE", contacts);
			Register ();
			Load ("Menu");
			MenuManager.Instance.InviteFriendsAction ();
			EngineLoop.Frame ();
			ContactListManager list = Get<ContactListManager> ();
			string[] names = { "Ann", "Bob", "Cy", "Di" };
			// Rows 0, 2 and 3 are clicked on; toggling 3 off and 1 on leaves rows 0, 1 and 2,
			// which gives the three numbers the SMS is sent to.
			foreach (int row in new[] { 0, 2, 3 })
				GameObject.Find ("Contact " + row + " " + names [row]).GetComponent<Button> ().onClick.Invoke ();
			list.ToggleContact (3);
			list.ToggleContact (1);
			list.SendInvite ();
			Run (0.1f);
			string printed = Take ();
			Assert.Contains ("[SMS] to 555-0101,555-0102,555-0103: " + L ("InviteSMS"), printed);
			Assert.Contains (L ("InviteSuccess"), printed);
			// Three invites earn three more attempts, once a day.
			Assert.Equal (8, DBManager.RemainingAttempts ());
			Assert.Equal (8, User.Life);
			Assert.True (DBManager.ExtraDailyAttemptsUpdated ());
			list.BackButtonAction ();
			EngineLoop.Frame ();
			Assert.Equal ("Menu", Scene);
			// The phone's answer object outlives a round.
			Load ("GamePlay");
			Load ("Home");
			Assert.True (GameObject.Find ("SMSUnityManager"));
			File.Delete (contacts);
		}

		[Theory]
		[InlineData (InviteItem.Racket, 1)]
		[InlineData (InviteItem.Baseball, 2)]
		[InlineData (InviteItem.Slingshot, 3)]
		[InlineData (InviteItem.GolfClub, 4)]
		[InlineData (InviteItem.Cannon, 5)]
		public void InviteUnlocksItsTool (InviteItem item, int page)
		{
			// The item alone decides which tool a completed SMS unlocks, and this test registers
			// no user first.
			InviteManager.Item = item;
			SMSComposer.DisplaySMSComposer ("555-0101", "Play");
			Assert.Equal (new[] { page }, OwnedPages ());
		}

		[Fact]
		public void InviteForAttemptsNeedsEnoughContactsAndANumber ()
		{
			Register ();
			InviteManager.Item = InviteItem.Attempts;
			InviteManager.NumberOfInvitesRequired = 3;
			ContactListManager.SelectedContacts = 2;
			// Two selected contacts fall short of the three required, so attempts stay at 5 and
			// the daily flag stays unset.
			SMSComposer.DisplaySMSComposer ("555-0101,555-0102", "Play");
			Run (0.1f);
			Assert.Equal (5, DBManager.RemainingAttempts ());
			Assert.False (DBManager.ExtraDailyAttemptsUpdated ());
			ContactListManager.SelectedContacts = 0;
			// With zero contacts and an empty number, the invite fails and Life stays at 5.
			SMSComposer.DisplaySMSComposer ("", "Play");
			Run (0.1f);
			Assert.Contains (L ("InviteFail"), Take ());
			Assert.Equal (5, User.Life);
		}
	}
}
