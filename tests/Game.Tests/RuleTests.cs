// The stored rules under the screens: the day roll-over and refill count-down, the attempts, the
// easy-attempt cap, the ad order, and RijndaelExample's encryption.
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// These tests call the stored-rule code directly, without loading scenes.
	/// </summary>
	public class RuleTests : GameTest
	{
		public RuleTests (ServerFixture server) : base (server)
		{
		}

		static void Near (TimeSpan expected)
		{
			// The count-down only falls, so the window is the expected value and up to two seconds
			// below it.
			Assert.InRange (Left (), expected - TimeSpan.FromSeconds (2), expected);
		}

		[Fact]
		public void ServerDateRollsOverAfter24Hours ()
		{
			// Set first so the roll-over's clearing of it can be seen.
			DBManager.SaveExtraDailyAttemptsUpdated (true);
			DBManager.SaveServerDateTime ("01-03-2020 10:00:00");
			Assert.Equal ("01-03-2020", DBManager.LastServerDate ());
			Assert.Equal ("10:00:00", DBManager.LastServerTime ());
			Near (TimeSpan.FromHours (24));
			// One second short of 24 hours keeps the stored date; exactly 24 hours replaces it and
			// clears the flag.
			DBManager.SaveServerDateTime ("02-03-2020 09:59:59");
			Assert.Equal ("01-03-2020", DBManager.LastServerDate ());
			Assert.True (DBManager.ExtraDailyAttemptsUpdated ());
			DBManager.SaveServerDateTime ("02-03-2020 10:00:00");
			Assert.Equal ("02-03-2020", DBManager.LastServerDate ());
			Assert.Equal ("10:00:00", DBManager.LastServerTime ());
			Assert.False (DBManager.ExtraDailyAttemptsUpdated ());
		}

		[Fact]
		public void RefillCountsDownToTheStoredTimeOfDay ()
		{
			PlayerPrefs.SetString ("LastServerDate", "01-03-2020");
			PlayerPrefs.SetString ("LastServerTime", "10:00:00");
			// Past the time of day: tomorrow's.
			DBManager.SaveServerDateTime ("01-03-2020 16:30:00");
			// From 16:30 the next 10:00 is 17 h 30 min away.
			Near (new TimeSpan (17, 30, 0));
			Thread.Sleep (1500);
			// 1.5 s later, one second has ticked off.
			Near (new TimeSpan (17, 29, 59));
			// Before it: today's.
			AttemptTimer.timer.Stop ();
			// The timer is cleared so the next save starts a new one from 08:00, two hours before
			// 10:00.
			AttemptTimer.timer = null;
			DBManager.SaveServerDateTime ("01-03-2020 08:00:00");
			Near (TimeSpan.FromHours (2));
		}

		[Fact]
		public void RemainingAttemptsSeededOnceAndNeverNegative ()
		{
			DBManager.SaveDailyAttemptsAndInvites (5, 3, 3);
			// The key is absent until the first read, which fills it from the daily count of 5;
			// the later daily 9 leaves it unchanged.
			Assert.False (PlayerPrefs.HasKey ("RemainingAttempts"));
			Assert.Equal (5, DBManager.RemainingAttempts ());
			DBManager.SaveDailyAttemptsAndInvites (9, 3, 3);
			Assert.Equal (5, DBManager.RemainingAttempts ());
			// A negative count is ignored; zero is stored.
			DBManager.UpdateRemainingAttempts (-1);
			Assert.Equal (5, DBManager.RemainingAttempts ());
			DBManager.UpdateRemainingAttempts (0);
			Assert.Equal (0, DBManager.RemainingAttempts ());
		}

		[Fact]
		public void EasyAttemptsStopAtTen ()
		{
			// Nine updates leave easy attempts open, the tenth closes them, and an eleventh leaves
			// the index at 10.
			for (int i = 0; i < 9; i++)
				EasyAttemptsHandler.UpdateEasyAttemptIndex ();
			Assert.False (EasyAttemptsHandler.IsEasyAttemptOver ());
			EasyAttemptsHandler.UpdateEasyAttemptIndex ();
			Assert.True (EasyAttemptsHandler.IsEasyAttemptOver ());
			EasyAttemptsHandler.UpdateEasyAttemptIndex ();
			Assert.Equal (10, DBManager.CurrentIndexOfEasyAttempt ());
		}

		[Fact]
		public void AdIndexWrapsRoundTheOrder ()
		{
			AdManager.LoadAdvertList ("[{\"advertisement_order\":\"1\",\"advertisement_id\":\"4\",\"advertisement_type\":\"CUSTOM\",\"advertisement_category\":\"1\"},"
				+ "{\"advertisement_order\":\"2\",\"advertisement_id\":\"9\",\"advertisement_type\":\"NETWORK\",\"advertisement_category\":\"2\"}]");
			// Ids arrive as strings and are parsed to integers.
			Assert.Equal (9, AdManager.AdvertList [1].Id);
			// Moving past the last of the two entries wraps to 0.
			AdManager.MoveToNextAdIndex ();
			Assert.Equal (1, AdManager.CurrentAdIndex);
			AdManager.MoveToNextAdIndex ();
			Assert.Equal (0, AdManager.CurrentAdIndex);
			// A shorter order than the index left from before.
			AdManager.CurrentAdIndex = 5;
			AdManager.ResetAdIndexIfRequired ();
			Assert.Equal (0, AdManager.CurrentAdIndex);
		}

		[Fact]
		public void RijndaelEncryptsAndDecrypts ()
		{
			Type example = typeof (DBManager).Assembly.GetType ("RijndaelManaged_Example.RijndaelExample");
			// Unwraps TargetInvocationException so Assert.Throws sees the method's own exception
			// type.
			Func<string, object[], object> call = (name, args) => {
				try {
					return example.GetMethod (name).Invoke (null, args);
				} catch (TargetInvocationException e) {
					throw e.InnerException;
				}
			};
			// A 32-byte key and a 16-byte IV; the 7-character text comes out as one 16-byte block.
			byte[] key = Encoding.ASCII.GetBytes ("0123456789abcdef0123456789abcdef");
			byte[] iv = Encoding.ASCII.GetBytes ("fedcba9876543210");
			byte[] secret = (byte[])call ("EncryptStringToBytes", new object[] { "Keep $1", key, iv });
			Assert.Equal (16, secret.Length);
			Assert.DoesNotContain ("Keep", Encoding.ASCII.GetString (secret));
			Assert.Equal ("Keep $1", call ("DecryptStringFromBytes", new object[] { secret, key, iv }));
			// Empty text and a null IV are rejected with ArgumentNullException.
			Assert.Throws<ArgumentNullException> (() => call ("EncryptStringToBytes", new object[] { "", key, iv }));
			Assert.Throws<ArgumentNullException> (() => call ("DecryptStringFromBytes", new object[] { secret, key, null }));
			Assert.Equal ("S2VlcCAkMQ==", call ("StringToBase64", new object[] { "Keep $1" }));
		}
	}
}
