// The screens outside a round: Splash, Help, Email, Home, the blocked user, Menu, and the
// no-internet overlay that each of them shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test opens a screen scene, presses its buttons through Do or direct calls, and checks
	/// the scene reached, stored prefs and the server's records.
	/// </summary>
	public class ScreenTests : GameTest
	{
		public ScreenTests (ServerFixture server) : base (server)
		{
		}

		[Fact]
		public void SplashRegistersShowsRevenueAndLoadsSetUp ()
		{
			DateTime now = Server.Data.Now ();
			// Payments are stamped with the server clock; the kept 12 and the donated 3 give
			// totals of $15, $12 and $3.
			Server.Data.Payments.Add (new GameServer.Payment { UserId = 7, Keep = true, Price = 12, Time = now });
			Server.Data.Payments.Add (new GameServer.Payment { UserId = 8, Keep = false, Price = 3, Time = now });
			Server.Data.Settings.Level = "M";
			Register ();
			// The first registered user gets id "1".
			Assert.Equal ("1", DBManager.UserId ());
			Assert.Equal ("$15", SplashManager.Instance.TotalMoneyText.text);
			Assert.Equal ("$12", SplashManager.Instance.RewardedMoneyText.text);
			Assert.Equal ("$3", SplashManager.Instance.DonatedMoneyText.text);
			// The server's "M" level becomes Medium.
			Assert.Equal (GameLevel.Medium, LevelManager.CurrentLevel);
			// Daily attempts, extra attempts and invites for extra attempts come from the server's
			// default settings; remaining attempts start at the daily 5.
			Assert.Equal (new[] { 5, 3, 3 }, new[] { DBManager.DailyAttempts (), DBManager.DailyExtraAttempts (), DBManager.InvitesForExtraAttempts () });
			Assert.Equal (5, DBManager.RemainingAttempts ());
			Assert.Equal (6, ToolCollection.List.Count);
			Assert.Equal (new[] { "CUSTOM", "NETWORK" }, AdManager.AdvertList.Select (a => a.Type));
			Assert.Null (AttemptTimer.timer);
			// The next launch also asks the server time (the refill timer starts) and the user's status.
			Register ();
			Assert.NotNull (AttemptTimer.timer);
			// No UserBlock appears while the user is not on the block list.
			Assert.Null (Get<UserBlock> ());
			SplashManager.Instance.HomeButtonClicked ();
			Assert.Equal ("Help", Scene);
		}

		[Fact]
		public void SplashRetriesFailedRegistrationAndRevenue ()
		{
			// The server cannot be reached while the connection check says online.
			Load ("Splash");
			// Going offline after the load but before the requests run makes registration fail and
			// shows the overlay.
			Offline ();
			Run (0.5f);
			GameObject overlay = SplashManager.Instance.NoInternetUI;
			Assert.True (overlay.activeSelf);
			Online ();
			// TapToReconnect retries registration; with no payments the total reads $0.
			Do ("call SplashManager.TapToReconnect");
			Run (0.5f);
			Assert.False (overlay.activeSelf);
			Assert.Equal ("1", DBManager.UserId ());
			Assert.Equal ("$0", SplashManager.Instance.TotalMoneyText.text);
			// The next launch: the revenue request fails, then is asked again.
			Load ("Splash");
			Offline ();
			Run (0.5f);
			Assert.True (SplashManager.Instance.NoInternetUI.activeSelf);
			// The revenue text stays empty until a retry succeeds.
			Assert.Equal ("", SplashManager.Instance.TotalMoneyText.text);
			Online ();
			Do ("call SplashManager.TapToReconnect");
			Run (0.5f);
			Assert.Equal ("$0", SplashManager.Instance.TotalMoneyText.text);
		}

		[Fact]
		public void HelpPagerAndGetStarted ()
		{
			Load ("Help");
			HorizontalScrollSnap pager = Get<HorizontalScrollSnap> ();
			// It opens on the first page, where its content stands.
			Assert.Equal (0, pager.CurrentPage);
			Assert.Equal (0f, pager.GetComponent<ScrollRect> ().content.localPosition.x);
			Do ("click BulletPoint2");
			// 1.5 s lets the pager settle; the active sprite moves to that page's bullet and the
			// other bullet turns inactive.
			Run (1.5f);
			Assert.Equal (1, pager.CurrentPage);
			Assert.Equal (pager.AviteBulletSprite, pager.BulletPoint2.image.overrideSprite);
			Assert.Equal (pager.InactiveBulletSprite, pager.BulletPoint1.image.overrideSprite);
			Do ("click BulletPoint1");
			Run (1.5f);
			Assert.Equal (0, pager.CurrentPage);
			Assert.Equal (pager.AviteBulletSprite, pager.BulletPoint1.image.overrideSprite);
			Do ("click GetStarted");
			// GetStarted changes scene without a frame being run.
			Assert.Equal ("Email", Scene);
		}

		[Fact]
		public void EmailSavesVenmoAddress ()
		{
			Register ();
			Load ("Email");
			// Selecting Venmo stores email type "2"; answering yes to the success popup leads
			// Home.
			EmailManager.Instance.VenmoSelected ();
			EmailManager.Instance.EmailInput.text = "pat@pay.example";
			Do ("click Save");
			Run (0.1f);
			Assert.Contains (L ("Email200"), Take ());
			Assert.Equal ("pat@pay.example", User.Email);
			Assert.Equal ("pat@pay.example", DBManager.EmailId ());
			Assert.Equal ("2", DBManager.EmailType ());
			NativePopUps.Answer (true);
			EngineLoop.Frame ();
			Assert.Equal ("Home", Scene);
		}

		[Fact]
		public void EmailChecksAndServerAnswers ()
		{
			Register ();
			// A user on another device holds this address, so saving it answers Email405.
			Server.Data.Users.Add (new GameServer.User { Id = 50, Device = "other", Email = "held@pay.example" });
			Load ("Email");
			// Clears output and popups, saves, runs 0.1 s and checks the wait screen is hidden
			// whatever the answer, then returns what was printed.
			Func<string, string> save = address => {
				Take ();
				NativePopUps.Clear ();
				EmailManager.Instance.EmailInput.text = address;
				EmailManager.Instance.SaveEmailAction ();
				Run (0.1f);
				Assert.False (EmailManager.Instance.PleaseWaitUI.activeSelf);
				return Take ();
			};
			// Blank input and an address without @ get their own messages, as do a held address,
			// an id the server has no user for, and a failed connection; none leaves an address
			// stored.
			Assert.Contains (L ("EnterEmailId"), save ("  "));
			Assert.Contains (L ("EnterValidEmail"), save ("pat at pay"));
			Assert.Contains (L ("Email405"), save ("held@pay.example"));
			DBManager.SaveUserId ("404");
			Assert.Contains (L ("Email400"), save ("new@pay.example"));
			Offline ();
			Assert.Contains (L ("EmailError"), save ("new@pay.example"));
			Assert.Equal ("", DBManager.EmailId ());
			// PayPal is the type when none is stored.
			Online ();
			DBManager.SaveUserId ("1");
			save ("new@pay.example");
			Assert.Equal ("1", DBManager.EmailType ());
		}

		[Fact]
		public void EmailAddLaterCancelAndLinks ()
		{
			Load ("Email");
			// AddLater leads to Home and Cancel to Menu, each at once.
			Do ("click AddLater");
			Assert.Equal ("Home", Scene);
			Load ("Email");
			Do ("click CancelButton");
			Assert.Equal ("Menu", Scene);
			// Back from the win screen: asks first, and only yes leaves.
			PlayerPrefs.SetString ("FromWinScreen", "FromWinScreen");
			Load ("Email");
			EmailManager.Instance.AddLaterAction ();
			Assert.Contains (L ("LeaveYesMsg"), Take ());
			// No keeps the Email scene; yes leads Home and clears the FromWinScreen key.
			NativePopUps.Answer (false);
			EngineLoop.Frame ();
			Assert.Equal ("Email", Scene);
			EmailManager.Instance.AddLaterAction ();
			NativePopUps.Answer (true);
			EngineLoop.Frame ();
			Assert.Equal ("Home", Scene);
			Assert.Equal ("", PlayerPrefs.GetString ("FromWinScreen"));
			Load ("Email");
			EmailManager.Instance.OpenPrivacyPolicyURL ();
			EmailManager.Instance.OpenTermsofUse ();
			// Both links are printed, so Take can check them.
			string printed = Take ();
			Assert.Contains ("http://www.appsite.example/privacy-policy", printed);
			Assert.Contains ("http://www.appsite.example/terms-conditions", printed);
		}

		[Fact]
		public void HomeShowsAttemptsCountDownAndDifficulty ()
		{
			Register ();
			User.Life = 4;
			// Server and local attempts are both set to 4, and the stored level to "D".
			DBManager.UpdateRemainingAttempts (4);
			DBManager.SaveDifficultyLevel ("D");
			// Six hours after the life started, the refill is eighteen hours away.
			Server.Data.ClockShift = TimeSpan.FromHours (6);
			Load ("Home");
			Run (0.2f);
			HomeManager home = Get<HomeManager> ();
			Assert.Equal ("4", home.RemainingAttempts.text);
			Assert.True (home.RemainingTime.gameObject.activeSelf);
			// Three seconds of slack cover the time the test takes to load and run.
			Assert.InRange (TimeSpan.Parse (home.RemainingTime.text), TimeSpan.FromHours (18) - TimeSpan.FromSeconds (3), TimeSpan.FromHours (18));
			// "D" selects dropdown entry 2 and sets the level to Difficult.
			Assert.Equal (2, home.DifficultyLevelDropdown.value);
			Assert.Equal (GameLevel.Difficult, LevelManager.CurrentLevel);
			Assert.False (DBManager.IsFirstLaunch ());
			Do ("call HomeManager.Menu");
			Assert.Equal ("Menu", Scene);
			Load ("Home");
			Do ("call HomeManager.Play");
			Assert.Equal ("GamePlay", Scene);
		}

		[Fact]
		public void BlockedUserSeesBlockScreen ()
		{
			Register ();
			// Blocking the registered id on the server makes Home show the block screen with its
			// localized messages.
			Server.Data.Settings.Blocked.Add (DBManager.UserId ());
			Load ("Home");
			Run (0.2f);
			UserBlock block = Get<UserBlock> ();
			Assert.NotNull (block);
			Assert.Equal (L ("BlockMsg"), block.BlockMsg.text);
			Assert.Equal (L ("ContactMsg"), block.ContactMsg.text);
		}

		[Fact]
		public void MenuButtonsLeadOn ()
		{
			Register ();
			Load ("Menu");
			MenuManager menu = MenuManager.Instance;
			Do ("call MenuManager.NoAdsClick");
			Assert.True (menu.NoAdsSubscriptionUI.activeSelf);
			Assert.False (menu.MainMenuUI.activeSelf);
			Assert.Equal (L ("SubscriptionInfo"), menu.SubscriptionInfo.text);
			menu.NoAdsSubscriptionPurchaseClick ();
			// The purchase fails and prints Purchase Error, leaving no subscription stored.
			Assert.Contains ("Purchase Error", Take ());
			Assert.False (DBManager.MonthlySupscriptionPurchased ());
			menu.NoAdsSubscriptionCancelButtonClick ();
			Assert.True (menu.MainMenuUI.activeSelf);
			menu.SoundButtonAction ();
			Assert.True (AudioListener.pause);
			Assert.True (menu.SoundBlockButton.activeSelf);
			Assert.False (DBManager.SoundStatus ());
			menu.SoundBlockButtonAction ();
			Assert.False (AudioListener.pause);
			Assert.True (DBManager.SoundStatus ());
			menu.OpenPrivacyPolicyURL ();
			menu.OpenTermsofUse ();
			string printed = Take ();
			Assert.Contains ("http://www.game-studio.example/privacy-policy", printed);
			Assert.Contains ("http://www.game-studio.example/terms-conditions", printed);
			// Menu is reloaded before each click because the click leaves it; each pair is a
			// button and the scene it leads to.
			foreach (string[] step in new[] { new[] { "UpgradeTool", "Tools" }, new[] { "UpdateEmail", "Email" }, new[] { "InviteFriends", "Contacts" } }) {
				Load ("Menu");
				Do ("click " + step [0]);
				Assert.Equal (step [1], Scene);
			}
			// Going through InviteFriends sets the invite item to attempts, requires 3 invites and
			// records Menu as SuperScene.
			Assert.Equal (InviteItem.Attempts, InviteManager.Item);
			Assert.Equal (3, InviteManager.NumberOfInvitesRequired);
			Assert.Equal ("Menu", ContactListManager.SuperScene);
			Load ("Menu");
			Do ("call MenuManager.BackButtonAction");
			Assert.Equal ("Home", Scene);
		}

		[Theory]
		[InlineData ("Splash", "SplashManager")]
		[InlineData ("Email", "EmailManager")]
		[InlineData ("Home", "HomeManager")]
		[InlineData ("Menu", "MenuManager")]
		public void NoInternetOverlayAndReconnect (string scene, string screen)
		{
			Register ();
			Load (scene);
			// The overlay is a private field of the screen's behaviour, found by type name and
			// read by reflection.
			GameObject overlay = Private<GameObject> (Get (screen), "NoInternetUI");
			Assert.False (overlay.activeSelf);
			Offline ();
			InternetChecker.Instance.IsInternet ();
			Run (0.1f);
			Assert.True (overlay.activeSelf);
			// Reconnecting while still offline keeps the overlay up and shows the tap-to-connect
			// label.
			Do ("call " + screen + ".TapToReconnect");
			Run (0.1f);
			Assert.True (overlay.activeSelf);
			Assert.True (Private<GameObject> (Get (screen), "TapToConnectLabel").activeSelf);
			Online ();
			// Once online, reconnecting clears the overlay and sets the state back to On.
			Do ("call " + screen + ".TapToReconnect");
			Run (0.1f);
			Assert.False (overlay.activeSelf);
			Assert.Equal (InternetState.On, InternetChecker.State);
		}

		[Theory]
		[InlineData ("E", 0, GameLevel.Easy)]
		[InlineData ("M", 1, GameLevel.Medium)]
		[InlineData ("D", 2, GameLevel.Difficult)]
		public void DifficultyMapsBothWays (string level, int index, GameLevel game)
		{
			// The server's level sets the game's.
			Server.Data.Settings.Level = level;
			Register ();
			Assert.Equal (level, DBManager.DifficultyLevel ());
			Assert.Equal (game, LevelManager.CurrentLevel);
			// The stored level selects the dropdown entry.
			LevelManager.CurrentLevel = (GameLevel)((index + 1) % 3);
			Load ("Home");
			HomeManager home = Get<HomeManager> ();
			Assert.Equal (index, home.DifficultyLevelDropdown.value);
			Assert.Equal (game, LevelManager.CurrentLevel);
			// The dropdown entry is stored as the level.
			DBManager.SaveDifficultyLevel ("");
			LevelManager.CurrentLevel = (GameLevel)((index + 1) % 3);
			home.GameLevelChanged ();
			Assert.Equal (level, DBManager.DifficultyLevel ());
			Assert.Equal (game, LevelManager.CurrentLevel);
		}

		[Fact]
		public void PlayRoutesByFirstLaunchAndAttempts ()
		{
			Load ("Splash");
			// With fresh prefs Play leads to Help; after registration and the first launch marked
			// done, it leads to GamePlay with the dollar winnable.
			SplashManager.Instance.PlayButtonClicked ();
			Assert.Equal ("Help", Scene);
			Register ();
			DBManager.SaveFirstLaunchDone ();
			SplashManager.Instance.PlayButtonClicked ();
			Assert.Equal ("GamePlay", Scene);
			Assert.True (DBManager.CanPlayerWinMoney ());
			// Out of plays: the first Play only tells so; the next one plays without the dollar.
			User.Life = 0;
			Load ("Home");
			Run (0.1f);
			Do ("call HomeManager.Play");
			Assert.Equal ("Home", Scene);
			Assert.Contains (L ("OutOfPlay"), Take ());
			Assert.False (DBManager.CanPlayerWinMoney ());
			Do ("call HomeManager.Play");
			Assert.Equal ("GamePlay", Scene);
			Assert.False (DBManager.CanPlayerWinMoney ());
		}
	}
}
