/*
 * Drives one gameplay scene: it builds the localized UI, spawns the chosen tool and launches the
 * ball, scrolls a randomly generated mountain and floor background, and switches GUI panels as the
 * shared GameStateManager.GameState moves through Intro, ToolAnimation, Hit, Playing, Pause, Lose
 * and Won. Start sets up everything once, including taking one attempt from DBManager. Update then
 * polls the state each frame and feeds the camera's per-frame shift into the mountain and floor
 * generators. Those two generators share the pit list: the mountain side places pits and the floor
 * side reads them to leave gaps. The replay, home, invite and menu buttons share one ad gate, so
 * when an ad is due the first press shows it and a later press navigates.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;

public class GamePlayBackground : MonoBehaviour {

					// UI Items	
	public static GamePlayBackground Instance;
	public GameObject IntroGUI;
	public GameObject LoseGUI;
	public GameObject WonGUI;
	public GameObject GamePlayGUI;
	public GameObject PausedGUI;
	public GameObject AfterHitPauseUI;
	public GameObject CustomAdViewerGUI;
	public GameObject NoAdsSubscriptionUI;
	public GameObject NoInternetUI;
	public GameObject TapToConnectLabel;
	public GameObject ConnectingLabel;
	public GameObject ConnectedLabel;
	public GameObject ButtonPasue;
	public GameObject SoundButton;
	public GameObject SoundBlockButton;
	public Text YouMissedYardsLabel;
	public Text RemainingAttempts;
	public Text RefillTimeLabel;
	public Text RemainingTime;
	public Image EarnedDollarImage;
	public Button KeepButton;
	public Button DonateButton;
	public Button iOSReplayButton;
	public Button ReplayWinScreenButton;

					    // Moutains
	public GameObject MoutainLayer;
	public GameObject MountainTreesXXL;
	public GameObject MountainTreesXL;
	public GameObject MountainTreesL;
	public GameObject MountainTreesM;
	public GameObject BuildingTrees;
	public GameObject WindMill;
	
	/// <summary>
	/// X at which the next mountain-layer piece is spawned. Every Add* helper below places its
	/// object here and then advances it.
	/// </summary>
	private float CurrentMountainTreesObjX;
	private float CurrentMountainTreesObjY;
	/// <summary>
	/// Mountain pieces share this depth. Windmills use 0.5 and pits use 0 instead.
	/// </summary>
	private float CurrentMountainTreesObjZ = -5F;
	/// <summary>
	/// Camera travel needed before the next mountain-layer piece is spawned. It is set by whichever
	/// Add* helper ran last.
	/// </summary>
	private float DistanceRequiredForNextMoutain;
	/// <summary>
	/// Camera travel accumulated since the last spawn. It is reset to 0 only in the plain-mountain
	/// branch of UpdateMoutainLayer.
	/// </summary>
	private float DistanceCoveredForNextMoutain;
		
	/// <summary>
	/// Every spawned mountain, building, windmill and pit object is kept here.
	/// </summary>
	private List<GameObject> MountainTreesObjects = new List<GameObject>();

	/// <summary>
	/// Countdown of mountain spawns until the next building-trees piece. It starts at 3, so the
	/// first three updates add mountains before buildings appear.
	/// </summary>
	private int NextBuildingTreeIndex = 3;
	/// <summary>
	/// Size codes 0 to 3 (M, L, XL, XXL) of the previous and newest mountain. Their pair decides
	/// how many windmills go between them.
	/// </summary>
	private int LastGenerateMountainSize;
	private int CurrentGenerateMountainSize;
	
					    // Floors
	public GameObject Floor;
	public GameObject GroundWithGrass;
	public GameObject GroundWithShiningGrass;
	public GameObject GroundWithPit;
	public GameObject GroundWithWaterPit;
		
	/// <summary>
	/// Next floor tile position. Y and Z stay fixed, and X advances by one tile width per tile
	/// placed.
	/// </summary>
	private float CurrentFloorObjectX = -5F;
	private float CurrentFloorObjectY = -3.21F;
	private float CurrentFloorObjectZ;
	/// <summary>
	/// Tile width used both to step floor tiles and to size the slot a pit takes in the mountain
	/// layer.
	/// </summary>
	private float CurrentFloorWidth = 8.08F;
	/// <summary>
	/// Camera travel since the last floor tile was added. It is compared against 8.70 in
	/// UpdateGroundFloor.
	/// </summary>
	private float DistanceCoveredForNextTile;

		
	private List<GameObject> FloorObjects = new List<GameObject>();
	/// <summary>
	/// Pits still waiting for the floor generator to step around them. AddGroundWithGrassToFloor
	/// removes each one once it has handled it.
	/// </summary>
	public List<GameObject> PitObjectsForFloor = new List<GameObject>();
	/// <summary>
	/// Receives every pit as well. Nothing in this class reads it back.
	/// </summary>
	public List<GameObject> PitObjectsForObstacles = new List<GameObject>();

	/// <summary>
	/// Plain tiles left before the next shining-grass tile. It starts at 4 and is reset to 3 or 4
	/// after each shining tile.
	/// </summary>
	private int NextShiningGrassIndex = 4;
		
					    // Sources
	public GameObject Ball;
	public AudioClip BackgroundMusic;
	public AudioClip StickHitAudioClip;
	
	public bool BallFirstBounceCompleted;
	/// <summary>
	/// Set by TapToStart. From then on Update moves the ball right by BallMovingX every frame.
	/// </summary>
	private bool SpeedChanged;
	/// <summary>
	/// Per-frame rightward step of the ball once play resumes. It is chosen by difficulty in
	/// TapToStart.
	/// </summary>
	public float BallMovingX;
	public GameObject ToolSuperView;
	/// <summary>
	/// Idle and hit versions of the current tool. Both are created hidden in LoadToolsDynamically
	/// and parented to ToolSuperView.
	/// </summary>
	private GameObject ToolNormal;
	private GameObject ToolHit;
	public GameObject MonkeyDanceView;
	public GameObject CoinRainView;

					    // Advert Handling
	private bool IsAdDisplayed;
	/// <summary>
	/// Ad chosen in LoadCurrentAdDetails. Its Type "CUSTOM" or "NETWORK" decides which viewer the
	/// ad-gated buttons open.
	/// </summary>
	private Advert CurrentAd;
	private CustomAd CurrentCustomAd;

					    // Gui creation
	public GameObject SmsShareButton;
	public GameObject MorePlaysButton;
	public GameObject Earned;
	public GameObject YouWon;
	public GameObject Keep;
	public GameObject Donate;
	public GameObject KeepOrDonateSuccessUI;

	public GameObject TapToStartLable;
	public GameObject GetToMoneyTreeLable;
	public GameObject PauseLable;
	public GameObject NoInternetLable;
	public GameObject PleaseConnect;
	public GameObject TapToStartOnly;
	public GameObject NoAds;
	public Text SubscriptionInfo;
	public Text SubscriptionInfo2;
	public GameObject PurchaseButton;
	public GameObject PrivatePolicy;
	public GameObject TermsOfUse;

					    // Monkey Animations
	GameObject DancingMonkey1Step1;
	/// <summary>
	/// Four animation frames for each of two monkeys. All are created hidden in
	/// LoadMonkeyDanceAssets, and the Display* methods chain them with Invoke.
	/// </summary>
	GameObject DancingMonkey1Step2;
	GameObject DancingMonkey1Step3;
	GameObject DancingMonkey1Step4;
	GameObject DancingMonkey2Step1;
	GameObject DancingMonkey2Step2;
	GameObject DancingMonkey2Step3;
	GameObject DancingMonkey2Step4;

					    // Lifecycle methods
	
	private void Start () {
		// Assigned first so that other scripts can reach this scene controller through Instance
		// while the rest of Start runs.
		Instance = this;
		
		// Change language
		string Language = DBManager.GetLanguage ();
		LanguageManager.Instance.ChangeLanguage(Language);
		RefillTimeLabel.text = LocalizeText ("TimeToRefil");
		iOSReplayButton.GetComponentInChildren<Text> ().text = LocalizeText ("Replay");
		PrivatePolicy.GetComponentInChildren<Text> ().text = LocalizeText ("PrivatePolicy");
		TermsOfUse.GetComponentInChildren<Text> ().text = LocalizeText ("TermsOfUse");
		
		LocalizeImage ();

		// Asks APIManager for the server time. The reply is handled outside this class.
		UpdateServerTime ();

		// Change speed of the ball according to difficulty level
		if (LevelManager.CurrentLevel == GameLevel.Difficult) {
			// Only Difficult changes the ball's VelocityPerJump. Easy and Medium keep the
			// BallScript default.
			Ball.GetComponent<BallScript>().VelocityPerJump = 7F;
		}
		
		// Set Game States, GUI
		GameStateManager.GameState = GameState.Intro;
		// The scene opens in Intro with only the intro panel visible. Update waits there for the
		// first tap.
		IntroGUI.SetActive(true);
		LoseGUI.SetActive(false);
		WonGUI.SetActive(false);

		CustomAdViewerGUI.SetActive(false);
		
		// Display Mountain Layer and Floor
		LoadInitialMoutains ();
		// Eight mountain pieces and thirteen floor tiles are pre-spawned so the screen is filled
		// before scrolling begins.
		LoadInitialFloors ();
		
		// Load Tools and display current tool
		LoadToolsDynamically ();
		// Must run after LoadToolsDynamically, because ToolNormal is only created there.
		DisplayCurrentTool ();
		
		// Position the ball
		SetPositionOfBall();
		
		// Background music
		AudioSource Player = GetComponent<AudioSource>();
		Player.clip = BackgroundMusic;
		Player.loop = true;
		Player.Play ();
		
		// Music Controll
		if (SoundManager.Instance.IsSoundOn ()) {
			// Syncs the sound buttons and AudioListener with the saved setting. A saved "on" runs
			// the unblock action, and a saved "off" runs the mute action.
			SoundBlockButtonAction();
		}
		else {
			SoundButtonAction();	
		}
		
		BallFirstBounceCompleted = false;
		
		// Monkey Dance ANimation
		LoadMonkeyDanceAssets ();
		
		// Ad Management
		if (DBManager.MonthlySupscriptionPurchased ()) {
			// A monthly subscription marks the ad as already shown, so the ad-gated buttons
			// navigate on the first press.
			IsAdDisplayed = true;		
		}
		else {
			IsAdDisplayed = false;		
		}
		// Picks the ad now so it is ready when a lose or win button is pressed. Start then also
		// takes one attempt and reports the change through APIManager.
		LoadCurrentAdDetails ();
		
		
		// Atempt Subtraction
		DBManager.UpdateRemainingAttempts (DBManager.RemainingAttempts() - 1);
		
		// Update number of remaining attempts
		APIManager.Instance.UpdateLife ();

	}

	/// <summary>
	/// Thin wrapper that looks the key up in the active language of SmartLocalization's
	/// LanguageManager.
	/// </summary>
	public string LocalizeText(string value){
		return LanguageManager.Instance.GetTextValue(value);
	}

	public void LocalizeImage(){
       		// Localized images are prefabs, not text. Each one is instantiated and parented with
       		// worldPositionStays false so it keeps its prefab layout inside the panel.
       		TapToStartOnly = Instantiate(LanguageManager.Instance.GetPrefab("TapToStartOnly"));
		TapToStartOnly.transform.SetParent (IntroGUI.transform,false);

		NoAds = Instantiate (LanguageManager.Instance.GetPrefab ("NoAdsCustom"));
		NoAds.transform.SetParent(CustomAdViewerGUI.transform,false);
		NoAds.GetComponent<Button> ().onClick.AddListener(()=>{NoAdsClick();});

		LocalizeImageAfterHitPauseMenu ();

	}

	public void LocalizeImageLose(){
		// Runs each time DisplayLoseGUI runs, which Update limits to once per loss by checking
		// LoseGUI.activeSelf first.
		SmsShareButton = Instantiate (LanguageManager.Instance.GetPrefab("SMSShareButton"));
		SmsShareButton.transform.SetParent (LoseGUI.transform, false);
		SmsShareButton.GetComponent<Button> ().onClick.AddListener (() => {InviteButtonClicked ();});

		MorePlaysButton = Instantiate(LanguageManager.Instance.GetPrefab("MorePlays"));
		MorePlaysButton.transform.SetParent(LoseGUI.transform,false);
		MorePlaysButton.GetComponent<Button>().onClick.AddListener(()=>{LoadMenuScreen();});
		
	}
	public void LocalizeImageWin(){
		// The Keep and Donate clicks are forwarded to WinManager. DisplayWonGUI hides some of
		// these right after creation when the player cannot win money.
		Earned = Instantiate (LanguageManager.Instance.GetPrefab ("Earned"));
		Earned.transform.SetParent(WonGUI.transform,false);

		YouWon = Instantiate(LanguageManager.Instance.GetPrefab("YouWon"));
		YouWon.transform.SetParent(WonGUI.transform,false);

		Keep = Instantiate(LanguageManager.Instance.GetPrefab("Keep"));
		Keep.transform.SetParent(WonGUI.transform,false);
		Keep.GetComponent<Button> ().onClick.AddListener(()=>{WinManager.Instance.KeepButtonClicked();});

		Donate = Instantiate (LanguageManager.Instance.GetPrefab ("Donate"));
		Donate.transform.SetParent(WonGUI.transform,false);
		Donate.GetComponent<Button> ().onClick.AddListener (()=>{WinManager.Instance.DonateButtonClicked();});
	}

	public void LocalizeImageAfterHitPauseMenu(){
		// Called from LocalizeImage at Start, so these labels exist before AfterHitPauseUI is ever
		// shown.
		TapToStartLable = Instantiate(LanguageManager.Instance.GetPrefab("TapToStart"));
		TapToStartLable.transform.SetParent(AfterHitPauseUI.transform,false);

		GetToMoneyTreeLable = Instantiate(LanguageManager.Instance.GetPrefab("GetToMoneyTree"));
		GetToMoneyTreeLable.transform.SetParent(AfterHitPauseUI.transform,false);
	}

	public void LocalizeImgaePause(){
		// Creates a new Pause label on every pause. ResumeButton destroys it so the labels do not
		// stack up.
		PauseLable = Instantiate (LanguageManager.Instance.GetPrefab ("Pause"));
		PauseLable.transform.SetParent (PausedGUI.transform,false);
	}

	public void LocalizeImageNoInternet(){

		// Each outage creates a fresh set of these five labels. RemoveNoInternet destroys them
		// after a successful reconnect.
		NoInternetLable = Instantiate(LanguageManager.Instance.GetPrefab("NoInternet"));
		NoInternetLable.transform.SetParent(NoInternetUI.transform,false);

		PleaseConnect = Instantiate(LanguageManager.Instance.GetPrefab("PleaseConnect"));
		PleaseConnect.transform.SetParent(NoInternetUI.transform,false);

		TapToConnectLabel = Instantiate(LanguageManager.Instance.GetPrefab("TapToConnect"));
		TapToConnectLabel.transform.SetParent(NoInternetUI.transform,false);
	
		ConnectingLabel = Instantiate(LanguageManager.Instance.GetPrefab("Connecting"));
		ConnectingLabel.transform.SetParent(NoInternetUI.transform,false);

		ConnectedLabel = Instantiate(LanguageManager.Instance.GetPrefab("Connected"));
		ConnectedLabel.transform.SetParent (NoInternetUI.transform,false);
	}

	public void RemoveNoInternet(){
		// Destroys exactly the five objects created by LocalizeImageNoInternet.
		Destroy (NoInternetLable);
		Destroy (PleaseConnect);
		Destroy (TapToConnectLabel);
		Destroy (ConnectingLabel);
		Destroy (ConnectedLabel);
	}
	
	private void Update () {


		// Runs before the state checks, so a lost connection during Playing switches to Pause in
		// the same frame.
		CheckInternet ();
		
		// In Intro, the first tap, click or Jump release starts the tool swing and moves on to
		// ToolAnimation. ShowBall later sets Hit.
		if (GameStateManager.GameState == GameState.Intro) {

			if(WasTouchedOrClicked()){
				// Stop first tool and start the second one.
				DisplayHitToolAnimation();
				GameStateManager.GameState = GameState.ToolAnimation;
			}
		}

		// During the hit tool animation ball is free, and display the flying ball
		else if (GameStateManager.GameState == GameState.ToolAnimation || 
					GameStateManager.GameState == GameState.Hit ||
					GameStateManager.GameState == GameState.Playing) {
			
			// Hides the intro panel and shows the gameplay panel once, on the first frame of any
			// active-play state.
			if(IntroGUI.activeSelf){
				IntroGUI.SetActive(false);
			}
			if(!GamePlayGUI.activeSelf){
				GamePlayGUI.SetActive(true);
			}

			// The pause button stays hidden during the swing and reappears only in Playing. In Hit
			// it keeps whatever state it had.
			if(GameStateManager.GameState == GameState.ToolAnimation){
				ButtonPasue.SetActive(false);
			}
			else if(GameStateManager.GameState == GameState.Playing){
				ButtonPasue.SetActive(true);
			}

			// Moving the moutain backgound and floor
			UpdateMoutainLayer ();
			// Both generators use GamePlayCamera's per-frame shift, so the background only grows
			// while the camera moves.
			UpdateGroundFloor ();

			// SpeedChanged is false until TapToStart, so before that the ball moves only by
			// physics.
			if(SpeedChanged){
				ShiftBallToRight();
			}
		}
		
		// Handle lose and win
		else if (GameStateManager.GameState == GameState.Lose) {	
			// LoseGUI.activeSelf acts as a run-once guard. DisplayLoseGUI activates it, so the
			// difficulty request and GUI build happen once per loss.
			if(!LoseGUI.activeSelf){
				APIManager.Instance.GetDifficultyLevel();
				DisplayLoseGUI();
			}
		}
		else if (GameStateManager.GameState == GameState.Won) {	
			// Same run-once guard for the win panel, based on WonGUI.activeSelf.
			if(!WonGUI.activeSelf){
				APIManager.Instance.GetDifficultyLevel();
				DisplayWonGUI();
			}
		}
	}

	private void FixedUpdate(){
		// Wait for next attempts or refill
		if (LoseGUI.activeSelf)
		{
			// Refreshes the refill countdown while the lose panel is open.
			RemainingTime.text = AttemptTimer.RemainingTimeToRefresh ();
		}
	}
	
					    // Setting ball's initial position for different tools.
	
	// this method is called only on start
	private void SetPositionOfBall(){

		// Only the five named tools are positioned here. Any other tool leaves the ball where the
		// scene placed it.
		if (DBManager.CurrentTool() == "Baseball Bat") {
			Vector3 Pos = new Vector3(-2.11F, 1.99F, -0.3F);
			Ball.transform.position = Pos;
		}
		else if (DBManager.CurrentTool() == "Golf Club") {
			Vector3 Pos = new Vector3(-1.39F, -0.9F, -0.3F);
			Ball.transform.position = Pos;
		}
		else if (DBManager.CurrentTool() == "Slingshot") {
			Vector3 Pos = new Vector3(-1.33F, 1.577F, -0.3F);
			Ball.transform.position = Pos;
		}
		else if (DBManager.CurrentTool() == "Cannon") {
			Vector3 Pos = new Vector3(-2.66F, -0.84F, -0.3F);
			Ball.transform.position = Pos;
		}
		else if (DBManager.CurrentTool() == "Tennis Racket") {
			Vector3 Pos = new Vector3(-2.66F, 1.16F, -0.3F);
			Ball.transform.position = Pos;
		}
	}
	
					    // Display tool animation
	
	private void LoadToolsDynamically(){
		
		// Default spawn point for both tool objects. The slingshot, golf club and cannon override
		// it with their own positions.
		Vector3 Position = new Vector3 (-5.42f, 0.0F, 0.1F);
		
		// Baseball Bat tool
		if (DBManager.CurrentTool() == "Baseball Bat") {
			ToolNormal = (GameObject)Instantiate(Resources.Load("BaseballBatBounce"), Position, Quaternion.identity);
			ToolHit = (GameObject)Instantiate(Resources.Load("BaseballBatHit"), Position, Quaternion.identity);
		}
		
		// Tennis Racket tool
		else if (DBManager.CurrentTool() == "Tennis Racket") {
			ToolNormal = (GameObject)Instantiate(Resources.Load("TennisRacketBounce"), Position, Quaternion.identity);
			ToolHit = (GameObject)Instantiate(Resources.Load("TennisRacketHit"), Position, Quaternion.identity);
		}
		
		// Slingshot tool
		else if (DBManager.CurrentTool() == "Slingshot") {
			Position = new Vector3 (-5.42f, 0.5F, 0.1F);
			ToolNormal = (GameObject)Instantiate(Resources.Load("SlingshotNormal"), Position, Quaternion.identity);
			ToolHit = (GameObject)Instantiate(Resources.Load("SlingshotFire"), Position, Quaternion.identity);
		}
		
		// Gold club tool
		else if (DBManager.CurrentTool() == "Golf Club") {
			
			Position = new Vector3 (-5.42f, -0.89F, 0.1F);
			ToolNormal = (GameObject)Instantiate(Resources.Load("GolfClubBounce"), Position, Quaternion.identity);
			ToolHit = (GameObject)Instantiate(Resources.Load("GolfClubHit"), Position, Quaternion.identity);
		}
		
		// Cannon tool
		else if (DBManager.CurrentTool() == "Cannon") {
			
			Position = new Vector3 (-2.61f, -1.18F, 0.1F);
			ToolNormal = (GameObject)Instantiate(Resources.Load("CannonNormal"), Position, Quaternion.identity);
			ToolHit = (GameObject)Instantiate(Resources.Load("CannonFire"), Position, Quaternion.identity);
		}
		else {
			ToolNormal = (GameObject)Instantiate(Resources.Load("StickBallBounce"), Position, Quaternion.identity);
			ToolHit = (GameObject)Instantiate(Resources.Load("StickBallHit"), Position, Quaternion.identity);
		}
		
		// Both objects start hidden. DisplayCurrentTool shows the idle one at Start, and
		// DisplayHitToolAnimation swaps in the hit one.
		ToolNormal.transform.parent = ToolSuperView.transform;
		ToolNormal.SetActive (false);
		
		ToolHit.transform.parent = ToolSuperView.transform;
		ToolHit.SetActive (false);
	}
	
	private void DisplayCurrentTool(){
		// Shows the idle tool during Intro.
		ToolNormal.SetActive (true);
	}
	
	private void DisplayHitToolAnimation() {
		// The idle tool is destroyed, not just hidden, so it cannot be shown again this scene. The
		// ball is released 0.5 s into the hit animation.
		ToolNormal.SetActive (false);
		Destroy (ToolNormal);
		ToolHit.SetActive (true);		
		Invoke ("ShowBall", 0.5f);
	}
	
	public void ShowBall(){
		
		// Plays the hit sound, activates the ball and puts it into a spin (angular drag 10,
		// angular velocity 10, torque 10) before applying the tool's launch force.
		GetComponent<AudioSource>().PlayOneShot (StickHitAudioClip);
		
		Ball.SetActive (true);
		// Setting Hit here is what moves the state on from ToolAnimation.
		GameStateManager.GameState = GameState.Hit;
		Ball.GetComponent<Rigidbody2D> ().angularDrag = 10F;
		Ball.GetComponent<Rigidbody2D> ().angularVelocity = 10F;
		Ball.GetComponent <Rigidbody2D> ().AddTorque (10F);
		
		// Launch force depends on the tool. For example, the cannon pushes 1400 right and 400 up,
		// the tennis racket 750 right with no lift, and any other tool 600 right.
		if (DBManager.CurrentTool() == "Cannon") {
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.right * 1400F);
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.up * 400F);
		}
		else if (DBManager.CurrentTool() == "Golf Club") {
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.right * 1200F);
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.up * 300F);
		}
		else if (DBManager.CurrentTool() == "Slingshot") {
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.right * 1050F);
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.up * 50F);
		}
		else if (DBManager.CurrentTool() == "Baseball Bat") {
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.right * 900F);
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.up * 10F);
		}
		else if (DBManager.CurrentTool() == "Tennis Racket") {
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.right * 750F);
		}
		else {
			Ball.GetComponent<Rigidbody2D>().AddForce (Vector3.right * 600F);
		}
	}
	
	// Handling ball's change in speed
	private void ShiftBallToRight()
	{
		// Moves the ball a fixed distance on each Update call. For example, Medium moves it 0.075
		// units per frame.
		Vector3 Ballvector = new Vector3 (BallMovingX, 0, 0);
		Ball.transform.position += Ballvector;
	}
	
					    // Managing mountain and floor.
	
	
	private void LoadInitialMoutains()
	{
		// Random.Range(0,3) with ints gives 0, 1 or 2, so the opening mountains never use the XXL
		// size 3. Only the last value is kept as CurrentGenerateMountainSize.
		for (int i = 0; i < 8; i++) {

            		int RandomSizeMoutain = Random.Range(0,3);
			AddMountainTreesWithSize(RandomSizeMoutain);
			CurrentGenerateMountainSize = RandomSizeMoutain;		
		}
	}

	private void UpdateMoutainLayer(){
		// Spawns the next mountain-layer piece once the camera has travelled more than the
		// distance set by the previous piece.
		DistanceCoveredForNextMoutain += GamePlayCamera.Instance.CameraRightShiftX;
		
		if (DistanceCoveredForNextMoutain > DistanceRequiredForNextMoutain) {
			// Every few mountains a building-trees piece is placed instead. Past 2000 yards a pit
			// is placed just before it.
			if (NextBuildingTreeIndex == 0) {
				if(DistanceManager.Instance.Yards > 2000.0f) {
					AddPitObstacle();
				}
				AddBuildingTreesInMountainLayer ();
				// Random.Range(4,5) with ints excludes 5, so this always resets the countdown to
				// 4.
				NextBuildingTreeIndex = Random.Range (4, 5);
			} else {
				LastGenerateMountainSize = CurrentGenerateMountainSize;
				// Scrolling spawns can pick 0 to 3, so XXL mountains appear only after the opening
				// ones.
				int RandomSizeMoutain = Random.Range(0,4);
				CurrentGenerateMountainSize = RandomSizeMoutain;

		    // If size changs, then there is necessity of adding windmills
				if((LastGenerateMountainSize == 3 && CurrentGenerateMountainSize == 1) || (LastGenerateMountainSize == 3) && (CurrentGenerateMountainSize == 0)) {
					AddWindMillInMoutainLayer();
					AddWindMillInMoutainLayer();
					AddWindMillInMoutainLayer();
					AddWindMillInMoutainLayer();
				}
				else if((LastGenerateMountainSize == 2 && CurrentGenerateMountainSize == 1) || (LastGenerateMountainSize == 2) && (CurrentGenerateMountainSize == 0)) {
					AddWindMillInMoutainLayer();
					AddWindMillInMoutainLayer();
					AddWindMillInMoutainLayer();
				}
				else if((LastGenerateMountainSize == 1 && CurrentGenerateMountainSize == 0) ||
				        (LastGenerateMountainSize == 0 && CurrentGenerateMountainSize == 1) ||
						(LastGenerateMountainSize == CurrentGenerateMountainSize)) {
						AddWindMillInMoutainLayer();
						AddWindMillInMoutainLayer();
				}
				
		    		// Generate mountain tree with index
				AddMountainTreesWithSize(RandomSizeMoutain);
				// Only this branch resets the travel counter and decrements the building
				// countdown.
				DistanceCoveredForNextMoutain = 0;
				NextBuildingTreeIndex-=1;
			}
		}
	}
	private void AddMountainTreesWithSize(int Size)
	{
		
		GameObject SingleMountainTrees;
		// Each size has a base height that keeps the pieces bottom-aligned, its own width step and
		// a shorter travel threshold. For example, XXL advances X by 16 but asks for the next
		// spawn after 13 units of camera travel.
		if (Size == 3) {
			Vector3 Position = new Vector3 (CurrentMountainTreesObjX, -1.24F, CurrentMountainTreesObjZ);
			SingleMountainTrees = Instantiate (MountainTreesXXL, Position, Quaternion.identity);
			CurrentMountainTreesObjX += 16F;
			DistanceRequiredForNextMoutain = 13F;
		}
		else if (Size == 2) {
			Vector3 Position = new Vector3 (CurrentMountainTreesObjX, -1.74F, CurrentMountainTreesObjZ);			
			SingleMountainTrees = Instantiate (MountainTreesXL, Position, Quaternion.identity);
			CurrentMountainTreesObjX += 18F;
			DistanceRequiredForNextMoutain = 15F;
		}
		else if (Size == 1) {
			Vector3 Position = new Vector3 (CurrentMountainTreesObjX, -2F, CurrentMountainTreesObjZ);
			SingleMountainTrees = Instantiate (MountainTreesL, Position, Quaternion.identity);
			CurrentMountainTreesObjX += 10F;
			DistanceRequiredForNextMoutain = 7F;
		}
		else {
			Vector3 Position = new Vector3 (CurrentMountainTreesObjX, -2.386F, CurrentMountainTreesObjZ);
			SingleMountainTrees = Instantiate (MountainTreesM, Position, Quaternion.identity);
			CurrentMountainTreesObjX+=10F;
			DistanceRequiredForNextMoutain = 7F;
		}
		SingleMountainTrees.transform.parent = MoutainLayer.transform;
		MountainTreesObjects.Add (SingleMountainTrees);
	}
	
	private void AddBuildingTreesInMountainLayer()
	{
		// Takes the same 10-unit slot and 7-unit threshold as an L or M mountain.
		Vector3 Position = new Vector3 (CurrentMountainTreesObjX, -2.53F, CurrentMountainTreesObjZ);
		
		GameObject BuildingTreesObject = Instantiate (BuildingTrees,Position , Quaternion.identity);
		CurrentMountainTreesObjX += 10F;
		DistanceRequiredForNextMoutain = 7F;
		BuildingTreesObject.transform.parent = MoutainLayer.transform;
		
		MountainTreesObjects.Add (BuildingTreesObject);
	}
	
	private void AddWindMillInMoutainLayer()
	{
		// Steps back 5 and then forward 8, so each windmill overlaps the previous piece and
		// advances X by a net 3. Four windmills, for example, add 12.
		CurrentMountainTreesObjX -=5F;
		Vector3 Position = new Vector3 (CurrentMountainTreesObjX, -2.15F, 0.5F);
		GameObject WindMillObject = Instantiate (WindMill, Position, Quaternion.identity);
		CurrentMountainTreesObjX += 8F;
		WindMillObject.transform.parent = MoutainLayer.transform;
		
		MountainTreesObjects.Add (WindMillObject);
	}
	
	private void AddPitObstacle()
	{
		// Truncating a float in [1, 2.5) gives 1 for [1,2) and 2 for [2,2.5). A dry pit is
		// therefore picked about two times in three, and a water pit otherwise.
		int RandomIndex = (int)Random.Range(1f,2.5f);
		
		Vector3 Position = new Vector3 (CurrentMountainTreesObjX, -3.729F, 0F);
		GameObject PitObject;
		if (RandomIndex == 1) {
			PitObject = Instantiate (GroundWithPit, Position, Quaternion.identity);
		}
		else {
			PitObject = Instantiate (GroundWithWaterPit, Position, Quaternion.identity);
		}
		// A pit takes exactly one floor-tile width in the mountain layer, and the next spawn waits
		// that same distance.
		CurrentMountainTreesObjX += CurrentFloorWidth;
		DistanceRequiredForNextMoutain = CurrentFloorWidth;
		PitObject.transform.parent = MoutainLayer.transform;
		MountainTreesObjects.Add (PitObject);
		// Registering the pit here is what makes the floor generator leave a gap around it.
		PitObjectsForFloor.Add (PitObject);
		PitObjectsForObstacles.Add (PitObject);
	}
	
	private void LoadInitialFloors()
	{
		// Random.Range(1,3) gives 1 or 2, so the second or third of the thirteen opening tiles is
		// the shining one.
		int RandomFloorIndex = Random.Range (1 , 3);
		for (int i=0; i < 13; i++) {
			if(i==RandomFloorIndex){
				AddGroundWithGrassToFloor (true);
			}
			else{
				AddGroundWithGrassToFloor (false);
			}
		}
	}
	
	private void UpdateGroundFloor(){
		DistanceCoveredForNextTile += GamePlayCamera.Instance.CameraRightShiftX;
		
		// Tiles are added after 8.70 units of camera travel while each tile is 8.08 wide, so the
		// floor stays ahead of the camera.
		if (DistanceCoveredForNextTile > 8.70F) {
			if (NextShiningGrassIndex == 0) {
				AddGroundWithGrassToFloor (true);
				DistanceCoveredForNextTile = 0;
				NextShiningGrassIndex = Random.Range (3, 5);
			}
			else {
				AddGroundWithGrassToFloor (false);
				DistanceCoveredForNextTile = 0;
				NextShiningGrassIndex -= 1;
			}
		}
	}
	
	private void AddGroundWithGrassToFloor(bool Shining){
		
		bool PitIsJustAdded = false;

		// Only the first pit that matches is handled per call. The loop exits right after each
		// Remove, so the list is not walked again after it changes.
		foreach (GameObject g in PitObjectsForFloor) {
			// If the pit already lies behind the next tile position, no tile is placed on this
			// call. X jumps to just past the pit, for example from 100 to 95 + 8.08 = 103.08 for a
			// pit at 95.
			if(g.transform.position.x - CurrentFloorObjectX < 0){

				CurrentFloorObjectX = g.transform.position.x;
				CurrentFloorObjectX += CurrentFloorWidth;
				PitObjectsForFloor.Remove(g);
				return;
			}
			else if(g.transform.position.x - CurrentFloorObjectX < CurrentFloorWidth){

			  	// If the pit starts within one tile ahead, the tile is pulled back so it butts
			  	// against the pit. For example, X 100 with a pit at 103 gives a gap of 3, so the
			  	// tile goes at 100 - (7.8 - 3) = 95.2.
			  	PitIsJustAdded = true;
				CurrentFloorObjectX = CurrentFloorObjectX - (7.8F - (g.transform.position.x - CurrentFloorObjectX));
				PitObjectsForFloor.Remove(g);
				break;
			}
		}

		
		// Places either a shining or a plain tile at the current floor position.
		Vector3 Position = new Vector3 (CurrentFloorObjectX, CurrentFloorObjectY, CurrentFloorObjectZ);
		GameObject GroundFloorObject;
		if (Shining) {
			GroundFloorObject = Instantiate (GroundWithShiningGrass, Position, Quaternion.identity);
		}
		else {
			GroundFloorObject = Instantiate (GroundWithGrass, Position, Quaternion.identity);
		}
		
		GroundFloorObject.transform.parent = Floor.transform;
		FloorObjects.Add (GroundFloorObject);
		// After a pit was handled, X advances by 8.08 plus 5.2. Continuing the example, that is
		// 95.2 + 8.08 + 5.2 = 108.48.
		CurrentFloorObjectX += CurrentFloorWidth;

		if(PitIsJustAdded){
				CurrentFloorObjectX += 5.2F;
		}

	}
	
					    // Keyboard and touch input controll
	private bool WasTouchedOrClicked()
	{
		// Accepts a Jump button release, a left mouse press, or the first touch ending.
		if (Input.GetButtonUp ("Jump") || Input.GetMouseButtonDown (0) || Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Ended) {
			return true;	
		}
		return false;
	}
	
					    // GUI items
	private void DisplayLoseGUI(){
		// Shows the remaining attempts and how far short of 10000 yards the ball stopped. For
		// example, Yards 7350 shows (10000 - 7350) / 10 = 265.
		LocalizeImageLose ();
		GamePlayGUI.SetActive (false);
		LoseGUI.SetActive (true);
		RemainingAttempts.text = DBManager.RemainingAttempts().ToString ();
		YouMissedYardsLabel.text = LocalizeText ("ToughLuck")+((int)((10000F - DistanceManager.Instance.Yards)/10F)).ToString ()+LocalizeText("Yards");
	}
	
	private void DisplayWonGUI(){

		LocalizeImageWin ();
		GamePlayGUI.SetActive (false);
		WonGUI.SetActive (true);
		// The iOS replay button stays hidden on a win. Players who cannot win money also lose the
		// Earned, Keep and Donate items and get the replay button instead.
		iOSReplayButton.gameObject.SetActive (false);
		Donate.gameObject.SetActive (true);

		if (!DBManager.CanPlayerWinMoney ()) {
			Earned.gameObject.SetActive(false);
			Keep.gameObject.SetActive (false);
			Donate.gameObject.SetActive (false);
			iOSReplayButton.gameObject.SetActive (false);
			ReplayWinScreenButton.gameObject.SetActive (true);
		}

		// Coin rain starts at once, and the monkeys start dancing 2.2 s later through
		// DancingMonkies.
		CoinRainView.SetActive (true);
		
		// Dancing monkey animation
		Invoke ("DancingMonkies", 2.2F);

	}

	/// <summary>
	/// Target for the Invoke in DisplayWonGUI.
	/// </summary>
	private void DancingMonkies(){
		MonkeyDanceAnimation ();
	}
	
	public void ReplayButtonAction(){
		
		// Ad gate shared by several buttons. When no ad has been shown, the press opens the
		// current custom or network ad, marks it shown and advances AdManager's index, and a later
		// press performs the navigation.
		if (!IsAdDisplayed) {
			if (CurrentAd.Type == "CUSTOM") {
				DisplayCustomAdViewer ();
			} else if (CurrentAd.Type == "NETWORK") {
				UnityAdManager.Instance.ShowAd ();
			}
			IsAdDisplayed = true;
			AdManager.MoveToNextAdIndex ();
		} else {
			// Reloads GamePlay only while attempts remain. Otherwise it returns to Home.
			if(DBManager.RemainingAttempts() > 0){
				Application.LoadLevel ("GamePlay");
			}
			else{
				Application.LoadLevel("Home");
			}

		}
	}
	
	public void ReplayWinScreenButtonAction(){
		
		// Same ad gate as ReplayButtonAction, but it reloads GamePlay without checking attempts.
		if (!IsAdDisplayed) {
			if (CurrentAd.Type == "CUSTOM") {
				DisplayCustomAdViewer ();
			} else if (CurrentAd.Type == "NETWORK") {
				UnityAdManager.Instance.ShowAd();
			}
			IsAdDisplayed = true;
			AdManager.MoveToNextAdIndex ();
		} else {
				Application.LoadLevel ("GamePlay");
		}
	}
	
	public void PauseButton(){
		
		LocalizeImgaePause ();
		// A time scale of 0 freezes physics and Invoke timers until ResumeButton sets it back to
		// 1.
		Time.timeScale = 0F;
		GamePlayGUI.SetActive (false);
		PausedGUI.SetActive (true);
		GameStateManager.GameState = GameState.Pause;
	}
	
	public void ResumeButton(){
		
		// Removes the label created by LocalizeImgaePause in PauseButton.
		Destroy (PauseLable);

		Time.timeScale = 1F;
		PausedGUI.SetActive (false);
		GamePlayGUI.SetActive (true);
		GameStateManager.GameState = GameState.Playing;
	}
	
	public void HomeButton(){
		// The time scale is restored before leaving, because it would otherwise carry over to the
		// Home scene while still 0.
		Time.timeScale = 1F;
		GameStateManager.GameState = GameState.Intro;
		Application.LoadLevel ("Home");		
	}
	
	public void KeepSuccessHomeButton(){
		
		// Ad-gated path to Home from the keep-success screen.
		if (!IsAdDisplayed) {
			if (CurrentAd.Type == "CUSTOM") {
				DisplayCustomAdViewer ();
			} else if (CurrentAd.Type == "NETWORK") {
				UnityAdManager.Instance.ShowAd ();
			}
			IsAdDisplayed = true;
			AdManager.MoveToNextAdIndex ();
		} else {
			Time.timeScale = 1F;
			GameStateManager.GameState = GameState.Intro;
			Application.LoadLevel ("Home");		
		}
	}
	
	public void SoundButtonAction(){
		// Mutes by pausing the global AudioListener, saves "off" and shows the block button that
		// undoes it.
		AudioListener.pause = true;
		SoundManager.Instance.TurnSoundOff ();
		SoundBlockButton.SetActive (true);
	}
	
	public void SoundBlockButtonAction(){
		
		// Unmutes, saves "on" and hides the block button.
		AudioListener.pause = false;
		SoundManager.Instance.TurnSoundOn ();
		SoundBlockButton.SetActive (false);
	}
	
	public void InviteButtonClicked(){
		// Behind the ad gate, this sets up InviteManager for extra attempts and opens Contacts,
		// which returns to Home.
		if (!IsAdDisplayed) {
			if(CurrentAd.Type == "CUSTOM")
			{
				DisplayCustomAdViewer();
			} else if(CurrentAd.Type == "NETWORK")
			{
				UnityAdManager.Instance.ShowAd();
			}
			IsAdDisplayed = true;
			AdManager.MoveToNextAdIndex();
		} else {
			// The number of invites needed comes from DBManager.
			InviteManager.Item = InviteItem.Attempts;
			InviteManager.NumberOfInvitesRequired = DBManager.InvitesForExtraAttempts();
			ContactListManager.SuperScene = "Home";
			Application.LoadLevel ("Contacts");
		}
	}
	
	private void CheckInternet(){
		// Fires only while Playing. The NoInternetUI.activeSelf check keeps the labels from being
		// re-created every frame during an outage.
		if (GameStateManager.GameState == GameState.Playing && InternetChecker.State == InternetState.Off && !NoInternetUI.activeSelf) {
			
			// Freezes the game and switches to Pause, so Update stops scrolling until
			// TapToReconnect succeeds.
			Time.timeScale = 0F;
			GameStateManager.GameState = GameState.Pause;
			LocalizeImageNoInternet();	
		
			TapToConnectLabel.SetActive (true);
			ConnectingLabel.SetActive (false);
			ConnectedLabel.SetActive (false );
			NoInternetUI.SetActive (true);
		}
	}
	
	public void TapToReconnect(){
		
		TapToConnectLabel.SetActive (false);
		ConnectingLabel.SetActive (true);
		
		// Shows "Connecting" and then "Connected" when the callback runs. On success with the
		// connection confirmed on and the panel still open, it unfreezes, returns to Playing and
		// destroys the outage labels. On failure it shows the tap prompt again.
		InternetChecker.Instance.Reconnect((bool Status)=>{
			ConnectingLabel.SetActive (false);
			ConnectedLabel.SetActive (true);
			if(Status){
				if(InternetChecker.State == InternetState.On && NoInternetUI.activeSelf){
					Time.timeScale = 1F;
					GameStateManager.GameState = GameState.Playing;
					NoInternetUI.SetActive (false);
					RemoveNoInternet();
				}
			}
			else{
				ConnectedLabel.SetActive (false );
				TapToConnectLabel.SetActive (true);
			}
		});
	}
	
	public void TapToStart(){
		// Resumes from the after-hit pause. It zeroes the ball's physics motion and switches to
		// the fixed per-frame push in ShiftBallToRight.
		AfterHitPauseUI.SetActive (false);
		Time.timeScale = 1F;
		GameStateManager.GameState = GameState.Playing;
		Ball.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		Ball.GetComponent<Rigidbody2D> ().angularVelocity = 0F;
		SpeedChanged = true;
		
		// Sets the per-frame step by difficulty: Easy 0.065, Medium 0.075, Difficult 0.085.
		if (LevelManager.CurrentLevel == GameLevel.Easy) {
			BallMovingX = 0.065F;
		}
		else if (LevelManager.CurrentLevel == GameLevel.Medium) {
			BallMovingX = 0.075F;
		}
		else if (LevelManager.CurrentLevel == GameLevel.Difficult) {
			BallMovingX = 0.085F;
		}
	}
	
					    // Monkey Dance view
	private void LoadMonkeyDanceAssets(){
		// All eight monkey objects are instantiated at Start and kept hidden, so the win screen
		// only toggles them.
		Vector3 Position = new Vector3 (0.0F, 0.0F, 0.1F);
		
		// Other monkey
		DancingMonkey1Step1 = (GameObject)Instantiate(Resources.Load("MonkeyDance1"), Position, Quaternion.identity);
		DancingMonkey1Step2 = (GameObject)Instantiate(Resources.Load("MonkeyDance2"), Position, Quaternion.identity);
		DancingMonkey1Step3 = (GameObject)Instantiate(Resources.Load("MonkeyDance3"), Position, Quaternion.identity);
		DancingMonkey1Step4 = (GameObject)Instantiate(Resources.Load("MonkeyDance4"), Position, Quaternion.identity);
		
		DancingMonkey2Step1 = (GameObject)Instantiate(Resources.Load("MonkeyDance5"), Position, Quaternion.identity);
		// The second monkey has its own first frame but its own instances of the first monkey's
		// later frames.
		DancingMonkey2Step2 = (GameObject)Instantiate(Resources.Load("MonkeyDance2"), Position, Quaternion.identity);
		DancingMonkey2Step3 = (GameObject)Instantiate(Resources.Load("MonkeyDance3"), Position, Quaternion.identity);
		DancingMonkey2Step4 = (GameObject)Instantiate(Resources.Load("MonkeyDance4"), Position, Quaternion.identity);
		
		DancingMonkey1Step1.transform.parent = MonkeyDanceView.transform;
		DancingMonkey1Step2.transform.parent = MonkeyDanceView.transform;
		DancingMonkey1Step3.transform.parent = MonkeyDanceView.transform;
		DancingMonkey1Step4.transform.parent = MonkeyDanceView.transform;
		
		DancingMonkey2Step1.transform.parent = MonkeyDanceView.transform;
		DancingMonkey2Step2.transform.parent = MonkeyDanceView.transform;
		DancingMonkey2Step3.transform.parent = MonkeyDanceView.transform;
		DancingMonkey2Step4.transform.parent = MonkeyDanceView.transform;
		
		// Hidden until MonkeyDanceAnimation starts the chains.
		DancingMonkey1Step1.SetActive (false);
		DancingMonkey1Step2.SetActive (false);
		DancingMonkey1Step3.SetActive (false);
		DancingMonkey1Step4.SetActive (false);
		
		DancingMonkey2Step1.SetActive (false);
		DancingMonkey2Step2.SetActive (false);
		DancingMonkey2Step3.SetActive (false);
		DancingMonkey2Step4.SetActive (false);
	}
	
	private void MonkeyDanceAnimation(){
		// Starts two independent Invoke chains, one for each monkey.
		DisplayMonkey1DanceStep1 ();
		DisplayMonkey2DanceStep1 ();
	}
	
	private void DisplayMonkey1DanceStep1(){
		DancingMonkey1Step1.SetActive (true);
		Invoke ("DisplayMonkey1DanceStep2", 2.15f);
	}
	
	private void DisplayMonkey1DanceStep2(){
		DancingMonkey1Step2.SetActive (true);
		// Each step copies the previous frame's position before hiding it, so a moved frame stays
		// in place. This step also hides frame 4 so it can loop back from
		// DisplayMonkey1DanceStep4.
		DancingMonkey1Step2.transform.position = DancingMonkey1Step1.transform.position;
		DancingMonkey1Step1.SetActive (false);
		DancingMonkey1Step4.SetActive (false);
		
		// Random delays keep the loop from looking mechanical. The loop runs 2 through 4 and back
		// to 2 for as long as the object exists.
		Invoke ("DisplayMonkey1DanceStep3", Random.Range(4f, 6f));
	}
	
	private void DisplayMonkey1DanceStep3(){
		DancingMonkey1Step3.SetActive (true);
		DancingMonkey1Step3.transform.position = DancingMonkey1Step2.transform.position;
		DancingMonkey1Step2.SetActive (false);
		
		Invoke ("DisplayMonkey1DanceStep4", 1.04F);
	}
	
	private void DisplayMonkey1DanceStep4(){
		DancingMonkey1Step4.SetActive (true);
		DancingMonkey1Step4.transform.position = DancingMonkey1Step3.transform.position;
		DancingMonkey1Step3.SetActive (false);
		
		// Loops back to step 2 after 1.5 to 2.5 s. Step 1 is shown only once.
		Invoke ("DisplayMonkey1DanceStep2", Random.Range(1.5f, 2.5f));
	}
	
	private void DisplayMonkey2DanceStep1(){
		// Mirrors the first monkey's chain with the second monkey's frames.
		DancingMonkey2Step1.SetActive (true);
		Invoke ("DisplayMonkey2DanceStep2", 2.15f);
	}
	
	private void DisplayMonkey2DanceStep2(){
		DancingMonkey2Step2.SetActive (true);
		DancingMonkey2Step2.transform.position = DancingMonkey2Step1.transform.position;
		DancingMonkey2Step1.SetActive (false);
		DancingMonkey2Step4.SetActive (false);
		
		Invoke ("DisplayMonkey2DanceStep3", Random.Range (4f, 6f));
	}
	
	private void DisplayMonkey2DanceStep3(){
		DancingMonkey2Step3.SetActive (true);
		DancingMonkey2Step3.transform.position = DancingMonkey2Step2.transform.position;
		DancingMonkey2Step2.SetActive (false);
		
		Invoke ("DisplayMonkey2DanceStep4", 1.04F);
	}
	
	private void DisplayMonkey2DanceStep4(){
		DancingMonkey2Step4.SetActive (true);
		DancingMonkey2Step4.transform.position = DancingMonkey2Step3.transform.position;
		DancingMonkey2Step3.SetActive (false);
		
		Invoke ("DisplayMonkey2DanceStep2", Random.Range (1.5f, 2.5f));
	}
	
					    // Server Time update
	public void UpdateServerTime(){
		APIManager.Instance.GetServerTime ();
	}

					    // Load Ad data from remote server
	private void LoadCurrentAdDetails()
	{
		// The index is reset when needed before it is used to read AdvertList.
		AdManager.ResetAdIndexIfRequired ();
		CurrentAd = AdManager.AdvertList [AdManager.CurrentAdIndex];
		
		// Load Custom Ad Data from remote server
		if (CurrentAd.Type == "CUSTOM") {
			// Only custom ads need extra details from the server. Network ads go through
			// UnityAdManager when they are shown.
			APIManager.Instance.GetCustomAdDetail(CurrentAd.Id);		
		}
	}
	
	public void LoadCustomDetails (CustomAd AdDetails)
	{
			// Stores the custom-ad details and asks CustomAdViewer to download the image 0.2 s
			// later.
			CurrentCustomAd = AdDetails;
			Invoke ("LoadCustomAdWithDelay",0.2f);
	}
	
	public void LoadCustomAdWithDelay()
	{
			// Uses the details stored by LoadCustomDetails.
			CustomAdViewer.Instance.DownloadAdImage (CurrentCustomAd);	
	}
	
	public void DisplayCustomAdViewer()
	{
		// Opens the panel and then asks CustomAdViewer to set the image.
		CustomAdViewerGUI.SetActive (true);
		CustomAdViewer.Instance.SetAdImage ();
	}
	
	public void RemoveCustomAdViewer()
	{
		CustomAdViewerGUI.SetActive (false);
		Debug.Log ("Custom Ad Viewer Removed.");
	}
	
	public void OpenAdRedirectURL()
	{
		// Opens the redirect URL from the stored custom-ad details.
		Application.OpenURL (CurrentCustomAd.RedirectURL);
	}
	
	public void LoadMenuScreen()
	{
		// Ad-gated path to the Menu scene, used by the lose screen's MorePlays button.
		if (!IsAdDisplayed) {
			if(CurrentAd.Type == "CUSTOM")
			{
				DisplayCustomAdViewer();
			} else if(CurrentAd.Type == "NETWORK")
			{
				UnityAdManager.Instance.ShowAd();
			}
			IsAdDisplayed = true;
			AdManager.MoveToNextAdIndex();
		} else {
			Application.LoadLevel("Menu");
		}
	}
	
	
	public void NoAdsClick(){
		// The subscription texts are filled in on each open, in the current language.
		SubscriptionInfo.text = LocalizeText("SubscriptionInfo");
		SubscriptionInfo2.text = LocalizeText ("SubscriptionInfo2");
		PurchaseButton.GetComponentInChildren<Text>().text = LocalizeText("Purchase");
		NoAdsSubscriptionUI.SetActive (true);
	}
	
	public void NoAdsSubscriptionPurchaseClick()
	{
		// Starts the one-month purchase through InAppPurchaseManager.
		InAppPurchaseManager.Instance.PurchaseOneMonthSubscription ();
	}
	
	public void NoAdsSubscriptionCancelButtonClick()
	{
		NoAdsSubscriptionUI.SetActive (false);
	}
	

	private void OnDestroy()
	{
		// When this controller is destroyed, every GameObject in its scene is destroyed with it,
		// including the dynamically instantiated tools, tiles and monkeys.
		foreach (GameObject g in FindObjectsOfType<GameObject>()) {
			if (g.scene == gameObject.scene) {
				Destroy (g);
			}
		}
	}
}
