// A round: the hit, the bounce, play by difficulty, losing, winning, the ads between rounds and
// the dollar kept or donated, with the obstacle and distance rules a round rests on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Tests register through Splash, load GamePlay and drive it with taps, simulated contacts and
	/// stepped engine time, checking game state, scene objects, stored prefs and the server's
	/// records.
	/// </summary>
	public class GamePlayTests : GameTest
	{
		public GamePlayTests (ServerFixture server) : base (server)
		{
		}

		/// <summary>
		/// Read on every use, so after a scene reload it returns the new scene's instance.
		/// </summary>
		GamePlayBackground Game {
			get { return GamePlayBackground.Instance; }
		}

		void StartRound ()
		{
			Register ();
			DBManager.SaveFirstLaunchDone ();
			Load ("GamePlay");
		}

		/// <summary>
		/// Starts the round, reports a contact between the ball and a new object with the given
		/// tag, then runs a frame for the game to react; in these tests "Cactus1" loses and
		/// "MoneyTree" wins.
		/// </summary>
		void Hit (string tag)
		{
			Game.TapToStart ();
			Physics2D.Touch (Game.Ball, Tagged (tag));
			EngineLoop.Frame ();
		}

		/// <summary>
		/// The name must match exactly, so spawned copies are looked up with their "(Clone)"
		/// suffix.
		/// </summary>
		static bool Active (string name)
		{
			return UnityEngine.Object.FindObjectsOfType<GameObject> ().Any (g => g.name == name && g.activeSelf);
		}

		/// <summary>
		/// Runs the Button's onClick listeners directly, as a click would, without simulating
		/// input.
		/// </summary>
		static void Press (GameObject button)
		{
			button.GetComponent<Button> ().onClick.Invoke ();
		}

		[Fact]
		public void RoundGoesFromHitToBounceThenPlays ()
		{
			Register ();
			// Stored before loading so the tap plays the golf club's hit animation, seen as the
			// active GolfClubHit clone.
			DBManager.SaveCurrentTool ("Golf Club");
			Load ("GamePlay");
			GameObject ball = Game.Ball;
			Assert.Equal (-1.39f, ball.transform.position.x);
			Tap ();
			Assert.Equal (GameState.ToolAnimation, GameStateManager.GameState);
			Assert.True (Active ("GolfClubHit(Clone)"));
			// The Hit state and the stick sound come only once the 0.6 s tool animation has run.
			Run (0.6f);
			Assert.Equal (GameState.Hit, GameStateManager.GameState);
			Assert.True (ball.activeSelf);
			Assert.Contains (Game.StickHitAudioClip.name, Game.GetComponent<AudioSource> ().PlayedClips);
			float x = ball.transform.position.x;
			Run (0.2f);
			Assert.True (ball.transform.position.x > x);
			Assert.True (DistanceManager.Instance.Yards > 0);
			// Landing on a Floor-tagged object ends the flight; 0.6 s later the round pauses with
			// time frozen.
			Physics2D.Touch (ball, Tagged ("Floor"));
			Run (0.6f);
			Assert.Equal (GameState.Pause, GameStateManager.GameState);
			Assert.True (Game.AfterHitPauseUI.activeSelf);
			Assert.Equal (0f, Time.timeScale);
			Game.TapToStart ();
			Assert.Equal (GameState.Playing, GameStateManager.GameState);
			x = ball.transform.position.x;
			// Half a second of play moves the ball more than one unit right while it is not
			// rising, since no tap has lifted it yet.
			Run (0.5f);
			Assert.True (ball.transform.position.x > x + 1);
			Assert.True (ball.GetComponent<Rigidbody2D> ().velocity.y <= 0);
			Tap ();
			// A tap sets the vertical velocity to exactly VelocityPerJump instead of adding to the
			// fall.
			Assert.Equal (ball.GetComponent<BallScript> ().VelocityPerJump, ball.GetComponent<Rigidbody2D> ().velocity.y);
		}

		[Theory]
		[InlineData (GameLevel.Easy, 0.065f, 83.33f, 1.3f)]
		[InlineData (GameLevel.Medium, 0.075f, 47.61f, 1f)]
		[InlineData (GameLevel.Difficult, 0.085f, 5f, 0.6f)]
		public void PlayingMovesAndSpawnsByDifficulty (GameLevel level, float shift, float yardsPerSecond, float gap)
		{
			Register ();
			LevelManager.CurrentLevel = level;
			Load ("GamePlay");
			Game.TapToStart ();
			Assert.Equal (shift, Game.BallMovingX);
			Assert.Equal (gap, Private<float> (ObstacleManager.Instance, "timeMin"));
			// Counts are taken before the run so growth can be compared; clouds sum the normal and
			// slow-speed lists.
			int floors = Private<List<GameObject>> (Game, "FloorObjects").Count;
			int mountains = Private<List<GameObject>> (Game, "MountainTreesObjects").Count;
			System.Func<int> clouds = () => CloudManager.Instance.GeneratedClouds.Count + CloudManager.Instance.SlowSpeedGeneratedClouds.Count;
			int sky = clouds ();
			// 4.5 s holds the count at five steps, the one at start and those at 1 to 4 s, clear
			// of a sixth at 5 s; on Easy that is 5 × 83.33 = 416.65, within ±0.1.
			Run (4.5f);
			// A step of distance at once, then one a second.
			Assert.InRange (DistanceManager.Instance.Yards, 5 * yardsPerSecond - 0.1f, 5 * yardsPerSecond + 0.1f);
			Assert.True (Private<List<GameObject>> (Game, "FloorObjects").Count > floors);
			Assert.True (Private<List<GameObject>> (Game, "MountainTreesObjects").Count > mountains);
			// Spawned copies carry the prefab name plus "(Clone)", so the prefab names are turned
			// into the names to search for.
			string[] obstacles = ObstacleManager.Instance.SpawnObjects.Select (o => o.name + "(Clone)").ToArray ();
			Assert.Contains (UnityEngine.Object.FindObjectsOfType<GameObject> (), g => obstacles.Contains (g.name));
			Assert.True (clouds () > sky);
		}

		[Fact]
		public void LoseScreenShowsYardsMissedAndAttemptsLeft ()
		{
			StartRound ();
			Game.TapToStart ();
			// The contact alone sets Lose, before any frame runs.
			Physics2D.Touch (Game.Ball, Tagged ("Cactus1"));
			Assert.Equal (GameState.Lose, GameStateManager.GameState);
			// Stopping yards updates keeps the forced 4000 from being overwritten before the lose
			// screen reads it.
			SetPrivate (DistanceManager.Instance, "IsYardsUpdating", false);
			DistanceManager.Instance.Yards = 4000;
			Run (0.1f);
			Assert.True (Game.LoseGUI.activeSelf);
			Assert.False (Game.GamePlayGUI.activeSelf);
			Assert.Equal (L ("ToughLuck") + "600" + L ("Yards"), Game.YouMissedYardsLabel.text);
			// The round used an attempt, here and on the server.
			Assert.Equal ("4", Game.RemainingAttempts.text);
			Assert.Equal (4, User.Life);
			// The 23.9 to 24 hour range leaves room for the time the test itself takes.
			Assert.InRange (System.TimeSpan.Parse (Game.RemainingTime.text).TotalHours, 23.9, 24);
		}

		[Theory]
		[InlineData (true)]
		[InlineData (false)]
		public void MoneyTreeWinsWithMonkeys (bool canWin)
		{
			StartRound ();
			// Saved between load and hit; the keep, donate and earned controls follow its value in
			// both rows.
			DBManager.SaveUserCanWinMoneyOrNot (canWin);
			Hit ("MoneyTree");
			Assert.Equal (GameState.Won, GameStateManager.GameState);
			Assert.True (Game.WonGUI.activeSelf);
			Assert.True (Game.CoinRainView.activeSelf);
			// Only a round played with attempts left wins the dollar.
			Assert.Equal (canWin, Game.Keep.activeSelf);
			Assert.Equal (canWin, Game.Donate.activeSelf);
			Assert.Equal (canWin, Game.Earned.activeSelf);
			// The dance timeline: none at the win, dances 1 and 5 after 2.5 s, and by 4.7 s dance
			// 1 has ended and dance 2 shows.
			Assert.False (Active ("MonkeyDance1(Clone)"));
			Run (2.5f);
			Assert.True (Active ("MonkeyDance1(Clone)"));
			Assert.True (Active ("MonkeyDance5(Clone)"));
			Run (2.2f);
			Assert.False (Active ("MonkeyDance1(Clone)"));
			Assert.True (Active ("MonkeyDance2(Clone)"));
		}

		[Fact]
		public void PauseResumeSoundAndHome ()
		{
			StartRound ();
			Assert.Contains (Game.BackgroundMusic.name, Game.GetComponent<AudioSource> ().PlayedClips);
			Game.TapToStart ();
			Run (1.1f);
			Game.PauseButton ();
			Assert.Equal (GameState.Pause, GameStateManager.GameState);
			Assert.True (Game.PausedGUI.activeSelf);
			// Paused for two seconds, yards stay put; a second after resuming they have grown.
			float yards = DistanceManager.Instance.Yards;
			Run (2f);
			Assert.Equal (yards, DistanceManager.Instance.Yards);
			Game.ResumeButton ();
			Assert.Equal (GameState.Playing, GameStateManager.GameState);
			Assert.False (Game.PausedGUI.activeSelf);
			Run (1f);
			Assert.True (DistanceManager.Instance.Yards > yards);
			// Muting pauses the global AudioListener and stores the sound status as off; the block
			// button turns both back on.
			Game.SoundButtonAction ();
			Assert.True (AudioListener.pause);
			Assert.True (Game.SoundBlockButton.activeSelf);
			Assert.False (DBManager.SoundStatus ());
			Game.SoundBlockButtonAction ();
			Assert.False (AudioListener.pause);
			Assert.True (DBManager.SoundStatus ());
			Game.HomeButton ();
			// The scene changes on the next frame, and Home starts with timeScale back at 1.
			EngineLoop.Frame ();
			Assert.Equal ("Home", Scene);
			Assert.Equal (1f, Time.timeScale);
		}

		[Fact]
		public void NoInternetPausesTheRound ()
		{
			StartRound ();
			Game.TapToStart ();
			// Offline only redirects the proxy; the overlay and pause follow the IsInternet call.
			Offline ();
			InternetChecker.Instance.IsInternet ();
			Run (0.1f);
			Assert.True (Game.NoInternetUI.activeSelf);
			Assert.Equal (GameState.Pause, GameStateManager.GameState);
			Assert.Equal (0f, Time.timeScale);
			Online ();
			Game.TapToReconnect ();
			Run (0.1f);
			Assert.False (Game.NoInternetUI.activeSelf);
			Assert.Equal (GameState.Playing, GameStateManager.GameState);
			Assert.Equal (1f, Time.timeScale);
		}

		[Fact]
		public void CustomAdBeforeReplayAndNoAdsOffer ()
		{
			StartRound ();
			Run (0.5f);
			Hit ("Cactus1");
			GamePlayBackground round = Game;
			// After a loss, Replay first shows the custom ad and advances the ad index from 0 to 1
			// instead of restarting.
			round.ReplayButtonAction ();
			Assert.True (round.CustomAdViewerGUI.activeSelf);
			Assert.NotNull (CustomAdViewer.Instance.AdImage.overrideSprite);
			Assert.Equal (1, AdManager.CurrentAdIndex);
			round.OpenAdRedirectURL ();
			Assert.Contains ("http://www.example.com/", Take ());
			round.NoAdsClick ();
			Assert.True (round.NoAdsSubscriptionUI.activeSelf);
			Assert.Equal (L ("SubscriptionInfo"), round.SubscriptionInfo.text);
			round.NoAdsSubscriptionCancelButtonClick ();
			// With the viewer removed, Replay reloads the scene, so Game now returns a different
			// instance.
			round.RemoveCustomAdViewer ();
			Assert.False (round.CustomAdViewerGUI.activeSelf);
			round.ReplayButtonAction ();
			EngineLoop.Frame ();
			Assert.NotSame (round, Game);
			Assert.Equal (3, DBManager.RemainingAttempts ());
		}

		[Fact]
		public void NetworkAdOrNoneForSubscribers ()
		{
			Register ();
			// Set before loading: index 1 is the NETWORK entry of the order stored at
			// registration.
			AdManager.CurrentAdIndex = 1;
			Load ("GamePlay");
			Hit ("Cactus1");
			Take ();
			// The first call plays the network ad, wraps the index to 0 and stays in GamePlay;
			// only the second goes to Menu.
			Game.LoadMenuScreen ();
			Assert.Contains ("network ad played", Take ());
			Assert.Equal (0, AdManager.CurrentAdIndex);
			Assert.Equal ("GamePlay", Scene);
			Game.LoadMenuScreen ();
			EngineLoop.Frame ();
			Assert.Equal ("Menu", Scene);
			// With the monthly subscription stored, a single call goes to Menu and the index stays
			// 0.
			DBManager.SetMonthlySupscriptionPurchased ();
			Load ("GamePlay");
			Hit ("Cactus1");
			Game.LoadMenuScreen ();
			EngineLoop.Frame ();
			Assert.Equal ("Menu", Scene);
			Assert.Equal (0, AdManager.CurrentAdIndex);
		}

		[Fact]
		public void KeepOrDonateTheDollar ()
		{
			StartRound ();
			// The address is set both on the server's user and locally, so Keep pays out without
			// the Email detour.
			User.Email = "pat@pay.example";
			DBManager.SaveEmailAccount ("pat@pay.example", "1");
			Hit ("MoneyTree");
			Press (Game.Keep);
			Run (0.1f);
			WinManager win = WinManager.Instance;
			Assert.True (win.KeepDonateSuccessGUI.activeSelf);
			Assert.True (win.TransferSuccess.activeSelf);
			Assert.False (win.DonateSuccess.activeSelf);
			// Donate after Keep switches the success panel; the server then holds one kept and
			// then one donated payment.
			Press (Game.Donate);
			Run (0.1f);
			Assert.True (win.DonateSuccess.activeSelf);
			Assert.False (win.TransferSuccess.activeSelf);
			Assert.Equal (new[] { true, false }, Server.Data.Payments.Select (p => p.Keep));
		}

		[Fact]
		public void KeepAsksForAnEmailFirst ()
		{
			StartRound ();
			Hit ("MoneyTree");
			// With no stored address, Keep leads to the Email scene first.
			Press (Game.Keep);
			EngineLoop.Frame ();
			Assert.Equal ("Email", Scene);
			EmailManager.Instance.EmailInput.text = "pat@pay.example";
			EmailManager.Instance.SaveEmailAction ();
			Run (0.1f);
			NativePopUps.Answer (true);
			EngineLoop.Frame ();
			Assert.Contains (L ("DollerSubmit"), Take ());
			Assert.Equal ("Home", Scene);
			Assert.True (Server.Data.Payments.Single ().Keep);
		}

		[Fact]
		public void KeepAnswersRefusalAndError ()
		{
			// Saved here but not on the server: the server refuses.
			StartRound ();
			DBManager.SaveEmailAccount ("pat@pay.example", "1");
			Hit ("MoneyTree");
			Press (Game.Keep);
			Run (0.1f);
			// The refusal prints the Paypal400 message and leaves the success screen hidden.
			Assert.Contains (L ("Paypal400"), Take ());
			Assert.False (WinManager.Instance.KeepDonateSuccessGUI.activeSelf);
			NativePopUps.Answer (true);
			EngineLoop.Frame ();
			Assert.Equal ("Home", Scene);
			Load ("GamePlay");
			Hit ("MoneyTree");
			// Going offline before Donate makes the request fail, and neither attempt in this test
			// records a payment.
			Offline ();
			Press (Game.Donate);
			Run (0.1f);
			Assert.Contains ("Keep Donate Transfer API Error", Take ());
			Assert.False (WinManager.Instance.PleaseWaitGUI.activeSelf);
			Assert.False (WinManager.Instance.KeepDonateSuccessGUI.activeSelf);
			Assert.Empty (Server.Data.Payments);
		}

		[Fact]
		public void ObstaclePoolsGrowWithDistanceAndNeverRepeat ()
		{
			StartRound ();
			ObstacleManager obstacles = ObstacleManager.Instance;
			// Sets the yards, then 400 times resets CurrentObstacle to the given previous index
			// and calls SelectObstacle, so every draw follows the same previous obstacle; the
			// distinct results come back sorted.
			System.Func<float, int, int[]> draws = (yards, previous) => {
				HashSet<int> seen = new HashSet<int> ();
				DistanceManager.Instance.Yards = yards;
				for (int i = 0; i < 400; i++) {
					SetPrivate (obstacles, "CurrentObstacle", previous);
					seen.Add ((int)Call (obstacles, "SelectObstacle"));
				}
				return seen.OrderBy (n => n).ToArray ();
			};
			// Under 500 yards: cacti and beehives, never the same twice nor two cacti in a row.
			Assert.Equal (new[] { 3, 4, 5, 6 }, draws (100, 0));
			// Up to 2000: snails join.
			Assert.Equal (new[] { 3, 4, 5, 6, 8, 10, 11 }, draws (1000, 2));
			// Past 2000: monkeys join, never two monkeys in a row.
			Assert.Equal (new[] { 0, 1, 2, 3, 4, 5, 6, 8, 10, 11 }, draws (3000, 7));
			// The previous index removes a group: after 7 the draws lack 7, 9 and 12, after 1 they
			// lack 0, 1 and 2.
			Assert.Equal (new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, draws (3000, 1));
			// Exactly 500 and 2000 start the next pool.
			Assert.Equal (new[] { 0, 1, 2, 3, 4, 6, 8, 10, 11 }, draws (500, 5));
			Assert.Equal (new[] { 0, 1, 2, 3, 4, 5, 6, 8, 10, 11 }, draws (2000, 9));
		}

		[Fact]
		public void YardsLabelAndBarAtAndPast10000 ()
		{
			StartRound ();
			DistanceManager distance = DistanceManager.Instance;
			// Calls both private updaters right after setting Yards, so no frame can move it in
			// between.
			System.Action<float> at = yards => {
				distance.Yards = yards;
				Call (distance, "UpdateDistanceBar");
				Call (distance, "UpdateYardsConveredLabel");
			};
			// At 2500 the bar is 2500 / 10000 = 0.25 full, and the label is zero-padded to four
			// digits.
			at (2500);
			Assert.Equal ("0750 Yds", distance.YardsCoveredLabel.text);
			Assert.Equal (0.25f, distance.DistanceFilledBar.fillAmount);
			at (10000);
			Assert.Equal ("0000 Yds", distance.YardsCoveredLabel.text);
			Assert.Equal (1f, distance.DistanceFilledBar.fillAmount);
			// Past 10000 both hold their 10000 values: label 0000 and bar 1.
			at (12000);
			Assert.Equal ("0000 Yds", distance.YardsCoveredLabel.text);
			Assert.Equal (1f, distance.DistanceFilledBar.fillAmount);
		}
	}
}
