// Shared set-up: one server stand-in for all tests, and per test a fresh engine, PlayerPrefs file,
// popups, game statics and captured output; the scenes are the player's.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game server once on port 0, so the system picks a free port; Data reads its store
	/// through the host, and Dispose blocks until the server has stopped.
	/// </summary>
	public class ServerFixture : IDisposable
	{
		public WebApplication App = GameServer.GameServerHost.Start (0);

		public GameServer.ServerData Data {
			get { return GameServer.GameServerHost.Data (App); }
		}

		public void Dispose ()
		{
			App.StopAsync ().GetAwaiter ().GetResult ();
		}
	}

	/// <summary>
	/// Every class marked [Collection("Game")] shares one ServerFixture instance, and their tests
	/// run one at a time.
	/// </summary>
	[CollectionDefinition ("Game")]
	public class GameCollection : ICollectionFixture<ServerFixture>
	{
	}

	/// <summary>
	/// The constructor resets the server store, network routing, prefs file, culture, engine and
	/// game statics before each test; Dispose restores the console and removes the prefs file.
	/// </summary>
	[Collection ("Game")]
	public abstract class GameTest : IDisposable
	{
		protected ServerFixture Server;
		StringWriter output = new StringWriter ();
		TextWriter console = Console.Out;
		/// <summary>
		/// Path.GetTempFileName creates a new empty file for each test instance.
		/// </summary>
		string prefs = Path.GetTempFileName ();

		protected GameTest (ServerFixture server)
		{
			Server = server;
			Server.Data.Settings = new GameServer.Settings ();
			Server.Data.Users.Clear ();
			Server.Data.Payments.Clear ();
			Server.Data.ClockShift = TimeSpan.Zero;
			Online ();
			Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", prefs);
			Environment.SetEnvironmentVariable ("CONTACTS_FILE", null);
			// Invariant culture keeps number formatting and TimeSpan parsing the same on every
			// machine.
			CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
			StopTimer ();
			EngineLoop.Reset ();
			NativePopUps.Clear ();
			AndroidInAppPurchaseManager.Instance = new AndroidInAppPurchaseManager ();
			Constant.STORE_FLAG = false;
			AttemptTimer.IsAttemptOverPopupDisplayed = false;
			InternetChecker.State = InternetState.On;
			GameStateManager.GameState = GameState.Intro;
			LevelManager.CurrentLevel = GameLevel.Easy;
			AdManager.AdvertList = null;
			AdManager.CurrentAdIndex = 0;
			InviteManager.ResetInviteManager ();
			ToolCollection.List.Clear ();
			ContactListManager.SelectedContacts = 0;
			// Console output is captured from here on; Take reads it.
			Console.SetOut (output);
			Scenes.RegisterAll ();
		}

		public void Dispose ()
		{
			Console.SetOut (console);
			StopTimer ();
			EngineLoop.Reset ();
			File.Delete (prefs);
		}

		/// <summary>
		/// The attempt timer is static and keeps running across tests, so it is stopped and
		/// cleared; the Splash test expects null on a first launch.
		/// </summary>
		static void StopTimer ()
		{
			if (AttemptTimer.timer != null)
				AttemptTimer.timer.Stop ();
			AttemptTimer.timer = null;
		}

		// What the game printed since the last Take.
		protected string Take ()
		{
			string text = output.ToString ();
			output.GetStringBuilder ().Clear ();
			return text;
		}

		protected static string Scene {
			get { return Application.loadedLevelName; }
		}

		protected static string L (string key)
		{
			return SmartLocalization.LanguageManager.Instance.GetTextValue (key);
		}

		// Loads a scene and runs its first frame (Start).
		protected static void Load (string scene)
		{
			Application.LoadLevel (scene);
			EngineLoop.Frame ();
		}

		protected static void Run (float seconds)
		{
			EngineLoop.Run (seconds);
		}

		protected static void Tap ()
		{
			// The frame lets the game read the tap.
			Input.Tap ();
			EngineLoop.Frame ();
		}

		protected static void Do (string line)
		{
			// Lines take the forms "click Name" and "call Type.Method" in these tests.
			Commands.Execute (line);
		}

		// The Splash scene registers the device and loads the set-up from the server.
		protected static void Register ()
		{
			Load ("Splash");
			// Half a second lets the registration and set-up requests finish.
			Run (0.5f);
		}

		protected void Online ()
		{
			// The proxy variable routes the game's HTTP requests to the server's address.
			Environment.SetEnvironmentVariable ("http_proxy", GameServer.GameServerHost.Address (Server.App));
		}

		// Points the game at a closed loopback port.
		protected static void Offline ()
		{
			// Port 0 yields a free port; stopping the listener leaves nothing on it, so
			// connections there are refused.
			TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop ();
			Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + port);
		}

		protected static T Get<T> () where T : UnityEngine.Object
		{
			// Null when no object of T is found.
			return UnityEngine.Object.FindObjectsOfType<T> ().FirstOrDefault ();
		}

		protected static MonoBehaviour Get (string type)
		{
			// First throws when no behaviour of that type name is loaded.
			return UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ().First (b => b.GetType ().Name == type);
		}

		protected static GameObject Tagged (string tag)
		{
			// A fresh named and tagged object, used as the other party in simulated contacts.
			GameObject thing = new GameObject (tag);
			thing.tag = tag;
			return thing;
		}

		static FieldInfo Field (object owner, string name)
		{
			// A private field declared on a base class is not found, and a missing field makes the
			// callers throw.
			return owner.GetType ().GetField (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		}

		protected static T Private<T> (object owner, string name)
		{
			return (T)Field (owner, name).GetValue (owner);
		}

		protected static void SetPrivate (object owner, string name, object value)
		{
			Field (owner, name).SetValue (owner, value);
		}

		protected static object Call (object owner, string name)
		{
			// Only non-public instance methods are found, and they are called with no arguments; a
			// public method is not found.
			return owner.GetType ().GetMethod (name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke (owner, null);
		}

		// The refill count-down.
		protected static TimeSpan Left ()
		{
			return TimeSpan.Parse (AttemptTimer.RemainingTimeToRefresh (), CultureInfo.InvariantCulture);
		}

		protected GameServer.User User {
			// Single throws unless exactly one user is registered.
			get { return Server.Data.Users.Single (); }
		}
	}
}
