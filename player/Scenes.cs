/*
 * Builds each scene's objects in code, as a scene file would, so the game's scripts find the same
 * objects, names and wired fields. RegisterAll maps each scene name to a builder, and
 * Application.LoadLevel with that name then runs it. A builder makes a root Canvas and the manager
 * components, then fills their public fields with objects from the small helpers at the end (Obj,
 * UI, Label, Btn, Prefab). Buttons get onClick listeners that call the manager's methods, which is
 * what Commands.Click invokes by button name. Panels and overlays that scripts show later are
 * built inactive.
 */
using System;
using Tacticsoft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

// The scenes as the Unity scene files would make them: the objects the scripts find or hold, with
// blank placeholders for the art. Services come first in each scene, since their Start sets Instance.
public static class Scenes
{
	/// <summary>
	/// Must run before the first LoadLevel; Program calls it before loading Splash. These names are
	/// the strings the `scene` command and the scripts pass to Application.LoadLevel.
	/// </summary>
	public static void RegisterAll ()
	{
		SceneManager.Register ("Splash", Splash);
		SceneManager.Register ("Help", Help);
		SceneManager.Register ("Email", Email);
		SceneManager.Register ("Home", Home);
		SceneManager.Register ("Menu", Menu);
		SceneManager.Register ("Tools", Tools);
		SceneManager.Register ("Contacts", Contacts);
		SceneManager.Register ("GamePlay", GamePlay);
		SceneManager.Register ("UserBlock", UserBlock);
	}

	static void Splash ()
	{
		// No purchase manager here; only Menu, Tools and GamePlay pass true.
		Services (false);
		GameObject canvas = Canvas ("Canvas");
		GameObject revenue = UI ("RevenueDetailsView", canvas);
		SplashManager m = Obj ("SplashManager").AddComponent<SplashManager> ();
		m.MainCanvas = canvas;
		m.RevenueDetailsView = revenue;
		m.TotalMoneyText = Label ("TotalMoneyText", revenue);
		m.RewardedMoneyText = Label ("RewardedMoneyText", revenue);
		m.DonatedMoneyText = Label ("DonatedMoneyText", revenue);
		// The lambdas capture m, which is already assigned, so a click reaches this SplashManager.
		m.HomeButton = Btn ("HomeButton", canvas, () => m.HomeButtonClicked ());
		m.PlayButton = Btn ("PlayButton", canvas, () => m.PlayButtonClicked ());
		// Built inactive. Its name is in Commands.Overlays, so while a script shows it, `click`
		// only finds buttons under it.
		m.LoadingGUI = UI ("LoadingGUI", canvas, false);
		// NoInternet returns the hidden NoInternetUI overlay, whose name is also in
		// Commands.Overlays.
		m.NoInternetUI = NoInternet (canvas, () => m.TapToReconnect ());
	}

	static void Help ()
	{
		Services (false);
		GameObject canvas = Canvas ("Help Canvas");
		GameObject pager = UI ("HelpPager", canvas);
		pager.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1080, 1920);
		ScrollRect scroll = pager.AddComponent<ScrollRect> ();
		// Content adds a stretched "Content" child holding Page1 then Page2, in that child order.
		scroll.content = Content (pager, "Page1", "Page2");
		HorizontalScrollSnap snap = pager.AddComponent<HorizontalScrollSnap> ();
		// Opens on the first page (StartingScreen is zero-based).
		snap.StartingScreen = 0;
		// AviteBulletSprite is used as it stands.
		snap.AviteBulletSprite = Art ("ActiveBullet");
		snap.InactiveBulletSprite = Art ("InactiveBullet");
		// The bullet indexes 0 and 1 follow the page order given to Content above.
		snap.BulletPoint1 = Btn ("BulletPoint1", canvas, () => snap.GoToScreen (0));
		snap.BulletPoint2 = Btn ("BulletPoint2", canvas, () => snap.GoToScreen (1));
		Obj ("HelpManager").AddComponent<HelpManager> ();
	}

	static void Email ()
	{
		// This scene has no Services call: only the checker here, and APIManager goes on the
		// EmailManager object below.
		Obj ("InternetChecker").AddComponent<InternetChecker> ();
		GameObject canvas = Canvas ("Canvas");
		// EmailManager asks its own object for the APIManager.
		GameObject manager = Obj ("EmailManager");
		manager.AddComponent<APIManager> ();
		EmailManager m = manager.AddComponent<EmailManager> ();
		m.RadioCheckedSprite = Art ("RadioChecked");
		m.RadioSprite = Art ("Radio");
		m.CancelSprite = Art ("Cancel");
		m.PayPalRadioButton = Btn ("PayPal", canvas, () => m.PayPalSelected ());
		m.VenmoRadioButton = Btn ("Venmo", canvas, () => m.VenmoSelected ());
		GameObject input = UI ("EmailInput", canvas);
		// The InputField sits on the EmailInput object, and its Placeholder label is a child of
		// that object.
		input.AddComponent<Image> ();
		m.EmailInput = input.AddComponent<InputField> ();
		Label ("Placeholder", input);
		// withText adds a "Text" child. The fields hold GameObjects, hence .gameObject.
		m.PrivatePolicy = Btn ("PrivatePolicy", canvas, () => m.OpenPrivacyPolicyURL (), true).gameObject;
		m.TermsOfUse = Btn ("TermsOfUse", canvas, () => m.OpenTermsofUse (), true).gameObject;
		m.PleaseWaitUI = UI ("PleaseWaitUI", canvas, false);
		m.NoInternetUI = NoInternet (canvas, () => m.TapToReconnect ());
	}

	static void Home ()
	{
		Services (false);
		GameObject canvas = Canvas ("Canvas");
		HomeManager m = Obj ("HomeManager").AddComponent<HomeManager> ();
		m.RemainingAttempts = Label ("RemainingAttempts", canvas);
		m.RefillTimeLabel = Label ("RefillTimeLabel", canvas);
		m.RemainingTime = Label ("RemainingTime", canvas);
		m.DifficultyLevelDropdown = UI ("DifficultyLevelDropdown", canvas).AddComponent<Dropdown> ();
		// Play and Menu are kept in no field; they are reached only through their click listeners.
		Btn ("Play", canvas, () => m.Play ());
		Btn ("Menu", canvas, () => m.Menu ());
		// Hidden at first; LoadingUI is another overlay name in Commands.Overlays.
		m.LoadingUI = UI ("LoadingUI", canvas, false);
		m.NoInternetUI = NoInternet (canvas, () => m.TapToReconnect ());
	}

	static void Menu ()
	{
		// true adds InAppPurchaseManager, since this screen sells the no-ads subscription.
		Services (true);
		GameObject canvas = Canvas ("Canvas");
		MenuManager m = Obj ("MenuManager").AddComponent<MenuManager> ();
		m.MainMenuUI = UI ("MainMenuUI", canvas);
		// MenuUI is nested in MainMenuUI, so hiding MainMenuUI also makes MenuUI inactive in
		// hierarchy.
		m.MenuUI = UI ("MenuUI", m.MainMenuUI);
		m.NoAdsEnableSprite = Art ("NoAdsEnable");
		m.NoAdsDisableSprite = Art ("NoAdsDisable");
		m.NoAdsButton = Btn ("NoAdsButton", m.MainMenuUI, () => m.NoAdsClick ());
		m.PrivatePolicy = Btn ("PrivatePolicy", m.MainMenuUI, () => m.OpenPrivacyPolicyURL (), true).gameObject;
		m.TermsOfUse = Btn ("TermsOfUse", m.MainMenuUI, () => m.OpenTermsofUse (), true).gameObject;
		Btn ("BackButton", m.MainMenuUI, () => m.BackButtonAction ());
		m.SoundButton = Btn ("SoundButton", canvas, () => m.SoundButtonAction ()).gameObject;
		m.SoundBlockButton = Btn ("SoundBlockButton", canvas, () => m.SoundBlockButtonAction ()).gameObject;
		// Hidden at first. While it is shown, its name in Commands.Overlays limits `click` to
		// PurchaseButton and CancelButton.
		m.NoAdsSubscriptionUI = UI ("NoAdsSubscriptionUI", canvas, false);
		m.SubscriptionInfo = Label ("SubscriptionInfo", m.NoAdsSubscriptionUI);
		m.SubscriptionInfo2 = Label ("SubscriptionInfo2", m.NoAdsSubscriptionUI);
		m.PurchaseButton = Btn ("PurchaseButton", m.NoAdsSubscriptionUI, () => m.NoAdsSubscriptionPurchaseClick (), true).gameObject;
		Btn ("CancelButton", m.NoAdsSubscriptionUI, () => m.NoAdsSubscriptionCancelButtonClick ());
		m.NoInternetUI = NoInternet (canvas, () => m.TapToReconnect ());
	}

	/// <summary>
	/// Index i here matches ToolPanels, ToolImages, ToolRects and the select actions in Tools. The
	/// arrays there are sized with a literal 6, so a change here must change those too.
	/// </summary>
	static readonly string[] ToolNames = { "Stick", "TennisRacket", "Baseball", "Slingshot", "GolfClub", "Cannon" };

	static void Tools ()
	{
		Services (true);
		GameObject canvas = Canvas ("Canvas");
		GameObject pager = UI ("ToolsPager", canvas);
		pager.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1080, 800);
		ScrollRect scroll = pager.AddComponent<ScrollRect> ();
		// Panels are named from ToolNames, e.g. "Stick" gives StickPanel.
		scroll.content = Content (pager, Array.ConvertAll (ToolNames, n => n + "Panel"));
		ToolsScrollSnap m = pager.AddComponent<ToolsScrollSnap> ();
		m.StartingScreen = 0;
		m.ToolPanels = new GameObject[6];
		m.ToolImages = new GameObject[6];
		m.ToolRects = new Image[6];
		UnityAction[] select = { () => m.StickSelected (), () => m.TennisSelected (), () => m.BaseballSelected (),
			() => m.SlingshotSelected (), () => m.GolfClubSelected (), () => m.CannonSelected () };
		for (int i = 0; i < 6; i++) {
			// GetChild(i) relies on Content adding the pages in ToolNames order, so child 0 is
			// StickPanel.
			m.ToolPanels [i] = scroll.content.GetChild (i).gameObject;
			m.ToolImages [i] = UI (ToolNames [i] + "Image", m.ToolPanels [i]);
			// The thumbnails along the bottom; their frame shows the selected one.
			m.ToolRects [i] = Btn (ToolNames [i], canvas, select [i]).image;
		}
		m.ToolNameLabel = Label ("ToolNameLabel", canvas);
		m.ToolNameLabelEng = Label ("ToolNameLabelEng", canvas);
		// The English name label starts hidden.
		m.ToolNameLabelEng.gameObject.SetActive (false);
		m.HittingRangeLabel = Label ("HittingRangeLabel", canvas);
		m.OwnItLabel = Label ("OwnItLabel", canvas);
		// The only label built with text ("or"); the rest start empty.
		m.OrLabel = Label ("OrLabel", canvas, "or");
		m.AmountButton = Btn ("AmountButton", canvas, () => m.PurchaseButtonAction (), true);
		m.CreditButton = Btn ("CreditButton", canvas, () => m.InviteButtonClicked (), true);
		// SeletectButtonAction is named as it stands.
		m.SelectButton = Btn ("SelectButton", canvas, () => m.SeletectButtonAction (), true);
		m.EnableSelectSprite = Art ("SelectEnabled");
		m.DisableSelectSprite = Art ("SelectDisabled");
		m.NonSelectedToolBroderSprite = Art ("ToolBorder");
		m.SelectedToolBroderSprite = Art ("ToolBorderSelected");
		// Back loads Menu directly, not through the ToolsScrollSnap.
		Btn ("BackButton", canvas, () => Application.LoadLevel ("Menu"));
	}

	static void Contacts ()
	{
		Services (false);
		GameObject canvas = Canvas ("Canvas");
		ContactListManager m = Obj ("ContactListManager").AddComponent<ContactListManager> ();
		m.TableView = UI ("ContactList", canvas).AddComponent<TableView> ();
		// A row: name and number labels, a toggle for picked, a button on the row.
		GameObject cell = new GameObject ("ContactCell");
		// The row is built with no parent and then given to Resources.MakePrefab, and each row
		// ContactListManager makes is a copy of what MakePrefab returns.
		cell.AddComponent<TableViewCell> ();
		cell.AddComponent<Image> ();
		cell.AddComponent<Button> ();
		// Name is added before Number, so GetComponentsInChildren<Text> returns them as labels[0]
		// and labels[1], the order ContactListManager reads.
		Label ("Name", cell);
		Label ("Number", cell);
		// The only Toggle in the row, which GetComponentInChildren<Toggle> returns as the row's
		// picked mark.
		UI ("Picked", cell).AddComponent<Toggle> ();
		m.ContactCell = Resources.MakePrefab (cell);
		Btn ("SendButton", canvas, () => m.SendInvite ());
		Btn ("BackButton", canvas, () => m.BackButtonAction ());
	}

	static void GamePlay ()
	{
		// The canvas and the ad overlay are built before the services and before the
		// GamePlayBackground exists.
		GameObject canvas = Canvas ("Canvas");
		// The two ad buttons' lambdas capture the variable g, not its current null, so once g is
		// assigned below, their clicks reach the component.
		GamePlayBackground g = null;
		GameObject adGui = UI ("CustomAdViewerGUI", canvas);
		Button adImage = Btn ("AdImage", adGui, () => g.OpenAdRedirectURL ());
		Btn ("CloseAdButton", adGui, () => g.RemoveCustomAdViewer ());
		// Hidden only after its buttons are added; CustomAdViewerGUI is an overlay name in
		// Commands.Overlays.
		adGui.SetActive (false);

		Services (true);
		Obj ("UnityAdManager").AddComponent<UnityAdManager> ();
		// The ad viewer's AdImage is the AdImage button's own Image, so the shown picture is also
		// the click target.
		Obj ("CustomAdViewer").AddComponent<CustomAdViewer> ().AdImage = adImage.image;

		GameObject cameraObject = Obj ("Main Camera");
		// z of -10 puts the camera in front of the scenery, which is built with z from -0.3 to 1.
		cameraObject.transform.position = new Vector3 (0, 0, -10);
		// CloudManager reads the camera position through GamePlayCamera.Instance.MainCamera, which
		// is set here.
		cameraObject.AddComponent<GamePlayCamera> ().MainCamera = cameraObject.AddComponent<Camera> ();

		// The distance bar and label fields are filled further down, once GamePlayGUI exists.
		DistanceManager distance = Obj ("DistanceManager").AddComponent<DistanceManager> ();

		GameObject background = Obj ("GamePlayBackground");
		background.AddComponent<AudioSource> ();
		g = background.AddComponent<GamePlayBackground> ();
		g.CustomAdViewerGUI = adGui;
		// IntroGUI is the only one of the GamePlay panels built active; the other panels start
		// hidden.
		g.IntroGUI = UI ("IntroGUI", canvas);
		g.GamePlayGUI = UI ("GamePlayGUI", canvas, false);
		// ButtonPasue is used as it stands.
		g.ButtonPasue = Btn ("PauseButton", g.GamePlayGUI, () => g.PauseButton ()).gameObject;
		distance.DistanceFilledBar = UI ("DistanceFilledBar", g.GamePlayGUI).AddComponent<Image> ();
		distance.YardsCoveredLabel = Label ("YardsCoveredLabel", g.GamePlayGUI);
		g.PausedGUI = UI ("PausedGUI", canvas, false);
		Btn ("ResumeButton", g.PausedGUI, () => g.ResumeButton ());
		Btn ("PausedHomeButton", g.PausedGUI, () => g.HomeButton ());
		g.AfterHitPauseUI = UI ("AfterHitPauseUI", canvas, false);
		Btn ("TapToStart", g.AfterHitPauseUI, () => g.TapToStart ());
		g.LoseGUI = UI ("LoseGUI", canvas, false);
		g.YouMissedYardsLabel = Label ("YouMissedYardsLabel", g.LoseGUI);
		g.RemainingAttempts = Label ("RemainingAttempts", g.LoseGUI);
		g.RefillTimeLabel = Label ("RefillTimeLabel", g.LoseGUI);
		g.RemainingTime = Label ("RemainingTime", g.LoseGUI);
		g.iOSReplayButton = Btn ("ReplayButton", g.LoseGUI, () => g.ReplayButtonAction (), true);
		Btn ("LoseHomeButton", g.LoseGUI, () => g.HomeButton ());
		g.WonGUI = UI ("WonGUI", canvas, false);
		g.EarnedDollarImage = UI ("EarnedDollarImage", g.WonGUI).AddComponent<Image> ();
		g.ReplayWinScreenButton = Btn ("ReplayWinScreenButton", g.WonGUI, () => g.ReplayWinScreenButtonAction ());
		// The win-screen replay button starts hidden inside WonGUI.
		g.ReplayWinScreenButton.gameObject.SetActive (false);
		g.KeepOrDonateSuccessUI = UI ("KeepDonateSuccessGUI", canvas, false);
		Btn ("SuccessHomeButton", g.KeepOrDonateSuccessUI, () => g.KeepSuccessHomeButton ());
		g.NoAdsSubscriptionUI = UI ("NoAdsSubscriptionUI", canvas, false);
		g.SubscriptionInfo = Label ("SubscriptionInfo", g.NoAdsSubscriptionUI);
		g.SubscriptionInfo2 = Label ("SubscriptionInfo2", g.NoAdsSubscriptionUI);
		g.PurchaseButton = Btn ("PurchaseButton", g.NoAdsSubscriptionUI, () => g.NoAdsSubscriptionPurchaseClick (), true).gameObject;
		Btn ("CancelButton", g.NoAdsSubscriptionUI, () => g.NoAdsSubscriptionCancelButtonClick ());
		// A null click makes Btn skip AddListener, so these two buttons have no listener.
		g.PrivatePolicy = Btn ("PrivatePolicy", g.NoAdsSubscriptionUI, null, true).gameObject;
		g.TermsOfUse = Btn ("TermsOfUse", g.NoAdsSubscriptionUI, null, true).gameObject;
		g.NoInternetUI = NoInternet (canvas, () => g.TapToReconnect ());
		g.SoundButton = Btn ("SoundButton", canvas, () => g.SoundButtonAction ()).gameObject;
		g.SoundBlockButton = Btn ("SoundBlockButton", canvas, () => g.SoundBlockButtonAction ()).gameObject;
		g.BackgroundMusic = Clip ("BackgroundMusic");
		g.StickHitAudioClip = Clip ("StickHit");

		// Scenery: the layers in the scene, the pieces as prefabs.
		g.MoutainLayer = Obj ("MountainLayer");
		// Prefab(name, tag) tags the root; all four tree sizes share the tag "Mountain".
		g.MountainTreesXXL = Prefab ("MountainTreesXXL", "Mountain");
		g.MountainTreesXL = Prefab ("MountainTreesXL", "Mountain");
		g.MountainTreesL = Prefab ("MountainTreesL", "Mountain");
		g.MountainTreesM = Prefab ("MountainTreesM", "Mountain");
		g.BuildingTrees = Prefab ("BuildingTrees", "Building");
		g.WindMill = Prefab ("WindMill", "Windmill");
		g.Floor = Obj ("Floor");
		g.GroundWithGrass = Prefab ("GroundWithGrass", "Floor");
		g.GroundWithShiningGrass = Prefab ("GroundWithShiningGrass", "Floor");
		// The pit ground is tagged PitFloor and has a child PitDeathCollider with a tag of the
		// same name.
		g.GroundWithPit = Prefab ("GroundWithPit", "PitFloor", Part ("PitDeathCollider", "PitDeathCollider"));
		g.GroundWithWaterPit = Prefab ("GroundWithWaterPit", "WaterPitFloor", Part ("WaterPit", "WaterPit"), Part ("WaterPitDeathCollider", "WaterPitDeathCollider"));
		g.ToolSuperView = Obj ("ToolSuperView");
		g.MonkeyDanceView = Obj ("MonkeyDanceView");
		g.CoinRainView = Obj ("CoinRainView");
		g.CoinRainView.SetActive (false);

		// The ball waits, hidden, until the tool hits it.
		GameObject ball = Obj ("Ball");
		ball.transform.position = new Vector3 (-2.66f, 1.16f, -0.3f);
		ball.AddComponent<Rigidbody2D> ();
		ball.AddComponent<AudioSource> ();
		BallScript b = ball.AddComponent<BallScript> ();
		b.BounceAudioClip = Clip ("Bounce");
		b.DeathAudioClip = Clip ("Death");
		b.MonkeyHitAudioClip = Clip ("MonkeyHit");
		b.BallFloorTipAudioClip = Clip ("BallFloorTip");
		b.BeehiveHitPrefab = Prefab ("BeehiveHit", "Untagged");
		b.Cactus1HitPrefab = Prefab ("Cactus1Hit", "Untagged");
		b.Cactus2HitPrefab = Prefab ("Cactus2Hit", "Untagged");
		b.Cactus3HitPrefab = Prefab ("Cactus3Hit", "Untagged");
		b.SnailHitPrefab = Prefab ("SnailHit", "Untagged");
		b.MonkeyHitPrefab = Prefab ("MonkeyHit", "Untagged");
		b.WaterPitHitPrefab = Prefab ("WaterPitHit", "Untagged");
		b.MoneyTreeHitPrefab = Prefab ("MoneyTreeHit", "Untagged");
		// The same object as g.AfterHitPauseUI, so the ball and the background show and hide one
		// panel.
		b.AfterHitPauseUI = g.AfterHitPauseUI;
		// Hidden until play, and GameObject.Find only returns active objects, so `touch Ball TAG`
		// reports nothing while the ball is hidden.
		ball.SetActive (false);
		g.Ball = ball;

		// The obstacles, indexed as in ObstacleManager.
		ObstacleManager o = Obj ("ObstacleManager").AddComponent<ObstacleManager> ();
		// Thirteen prefabs, where the array index is the obstacle index. Combined ones are
		// Untagged with tagged children, e.g. Beehive2AndSnail3 holds two Beehive and three Snail
		// parts. Commands.Touch therefore meets a tagged child, not the combined root.
		o.SpawnObjects = new GameObject[] {
			Prefab ("Cactus1", "Cactus1"),
			Prefab ("Cactus2", "Cactus2"),
			Prefab ("Cactus3", "Cactus3"),
			Prefab ("Beehive", "Beehive"),
			Prefab ("BeehiveAndCactus1", "Untagged", Part ("Beehive", "Beehive"), Part ("Cactus1", "Cactus1")),
			Prefab ("BeehiveAndCactus2", "Untagged", Part ("Beehive", "Beehive"), Part ("Cactus2", "Cactus2")),
			Prefab ("BeehiveAndCactus3", "Untagged", Part ("Beehive", "Beehive"), Part ("Cactus3", "Cactus3")),
			Prefab ("Monkey", "MonkeySwing"),
			Prefab ("Snail", "Snail"),
			Prefab ("MonkeyAndSnail", "Untagged", Part ("Monkey", "MonkeySwing"), Part ("Snail", "Snail")),
			Prefab ("BeehiveAndSnail", "Untagged", Part ("Beehive", "Beehive"), Part ("Snail", "Snail")),
			Prefab ("Beehive2AndSnail3", "Untagged", Part ("Beehive", "Beehive"), Part ("Beehive", "Beehive"),
				Part ("Snail", "Snail"), Part ("Snail", "Snail"), Part ("Snail", "Snail")),
			Prefab ("Monkey2AndSnail3", "Untagged", Part ("Monkey", "MonkeySwing"), Part ("Monkey", "MonkeySwing"),
				Part ("Snail", "Snail"), Part ("Snail", "Snail"), Part ("Snail", "Snail")),
		};
		o.MoneyTree = Prefab ("MoneyTree", "MoneyTree");

		CloudManager c = Obj ("CloudManager").AddComponent<CloudManager> ();
		// Tagged "Cloud" and "HotAirBalloon", and the copies CloudManager makes keep those tags.
		c.Cloud = Prefab ("Cloud", "Cloud");
		c.HotAirBalloon = Prefab ("HotAirBalloon", "HotAirBalloon");

		WinManager w = Obj ("WinManager").AddComponent<WinManager> ();
		// Hidden at first; PleaseWaitGUI is in Commands.Overlays.
		w.PleaseWaitGUI = UI ("PleaseWaitGUI", canvas, false);
		// The same object as g.KeepOrDonateSuccessUI, named KeepDonateSuccessGUI in the scene.
		w.KeepDonateSuccessGUI = g.KeepOrDonateSuccessUI;

		// The screen's left edge, where scenery that has gone by is removed.
		Obj ("Destroyer").AddComponent<Destroyer> ();
	}

	// Loaded over the current scene when the server reports the user blocked.
	static void UserBlock ()
	{
		// UserBlockCanvas is in Commands.Overlays and holds only labels, so while it is active
		// `click` finds no button at all.
		GameObject canvas = Canvas ("UserBlockCanvas");
		UserBlock m = Obj ("UserBlock").AddComponent<UserBlock> ();
		m.BlockMsg = Label ("BlockMsg", canvas);
		m.ContactMsg = Label ("ContactMsg", canvas);
	}

	// The server and connection services; the purchases where the screen sells.
	static void Services (bool purchases)
	{
		// APIManager and InternetChecker each get their own object in the scenes that call this.
		Obj ("APIManager").AddComponent<APIManager> ();
		Obj ("InternetChecker").AddComponent<InternetChecker> ();
		// True for Menu, Tools and GamePlay.
		if (purchases)
			Obj ("InAppPurchaseManager").AddComponent<InAppPurchaseManager> ();
	}

	// The hidden no-internet overlay; tapping it reconnects.
	static GameObject NoInternet (GameObject canvas, UnityAction reconnect)
	{
		// Built active and hidden only after its button is added; the caller stores it in its
		// NoInternetUI field.
		GameObject overlay = UI ("NoInternetUI", canvas);
		Btn ("TapToReconnect", overlay, reconnect);
		overlay.SetActive (false);
		return overlay;
	}

	// A pager's content, stretched over the view, with its pages.
	static RectTransform Content (GameObject view, params string[] pages)
	{
		RectTransform content = UI ("Content", view).GetComponent<RectTransform> ();
		// Anchors 0 to 1 with a zero sizeDelta make the content exactly the view's size; the pivot
		// puts its origin at the top-left.
		content.anchorMin = new Vector2 (0, 0);
		content.anchorMax = new Vector2 (1, 1);
		content.sizeDelta = new Vector2 (0, 0);
		content.pivot = new Vector2 (0, 1);
		foreach (string page in pages)
			UI (page, content.gameObject);
		return content;
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the child's local position at zero under its
	/// parent.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent.transform, false);
		return go;
	}

	static GameObject UI (string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<RectTransform> ();
		// With false the object and all its children are inactive in hierarchy, so Commands'
		// Active() and SceneComponent skip them until a script shows them.
		go.SetActive (active);
		return go;
	}

	static GameObject Canvas (string name)
	{
		GameObject canvas = UI (name, null);
		// The root canvas takes the current screen size.
		canvas.GetComponent<RectTransform> ().sizeDelta = new Vector2 (Screen.width, Screen.height);
		return canvas;
	}

	static Text Label (string name, GameObject parent, string text = "")
	{
		// The text defaults to empty, which `show` prints as "NAME: " with nothing after it.
		Text label = UI (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	// A button with its image; withText gives it a label child, for scripts that set its text.
	static Button Btn (string name, GameObject parent, UnityAction click, bool withText = false)
	{
		GameObject go = UI (name, parent);
		go.AddComponent<Image> ();
		Button button = go.AddComponent<Button> ();
		if (click != null)
			button.onClick.AddListener (click);
		if (withText)
			Label ("Text", go);
		return button;
	}

	// A tagged piece of a prefab.
	static GameObject Part (string name, string tag)
	{
		GameObject go = new GameObject (name);
		// A tag set here is what Commands.Touch and the scripts' tag checks match.
		go.tag = tag;
		return go;
	}

	static GameObject Prefab (string name, string tag, params GameObject[] parts)
	{
		// The parts are reparented under the root with worldPositionStays false, keeping their
		// local positions at zero.
		GameObject go = Part (name, tag);
		foreach (GameObject part in parts)
			part.transform.SetParent (go.transform, false);
		// Returns what MakePrefab gives back, not the object built here.
		return Resources.MakePrefab (go);
	}

	static Sprite Art (string name)
	{
		// A blank sprite named after the art. `show` prints an Image's overrideSprite name in
		// angle brackets, e.g. <RadioChecked>.
		return new Sprite { name = name };
	}

	static AudioClip Clip (string name)
	{
		// A blank clip carrying only its name.
		return new AudioClip { name = name };
	}
}
