/*
 * Builds a horizontal paging control on a ScrollRect that snaps its content to one page per child,
 * together with a tool shop panel that shows the tool on the current page. Start localizes the
 * texts and lays the children out in DistributePages. It then records each page's content position
 * in _positions and jumps to StartingScreen. After that, buttons, drag callbacks and the Selected
 * methods set a target position that Update eases toward each frame. When the content nears the
 * target, Update works out the page from the nearest recorded position, and SelectObject refreshes
 * labels, borders and buttons from DBManager's purchase state and current tool. The Select,
 * Purchase and Invite actions act on the current page index.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
	[RequireComponent (typeof(ScrollRect))]
	public class ToolsScrollSnap : MonoBehaviour,IBeginDragHandler, IEndDragHandler,IDragHandler{

		/// <summary>
		/// The ScrollRect content: its children are the pages, and its localPosition is what moves.
		/// </summary>
		private Transform _screensContainer;

		/// <summary>
		/// Page count, reset to the child count by DistributePages.
		/// </summary>
		private int _screens = 1;

		/// <summary>
		/// Set on drag start; while set, Update adds one to _fastSwipeCounter per frame. A drag
		/// counts as fast when it ends within _fastSwipeTarget frames, which is 30.
		/// </summary>
		private bool _fastSwipeTimer = false;
		private int _fastSwipeCounter = 0;
		private int _fastSwipeTarget = 30;

		/// <summary>
		/// Content localPosition for each page index, filled by DistributePages; page lookups
		/// compare against these.
		/// </summary>
		private List<Vector3> _positions;
		private ScrollRect _scroll_rect;
		/// <summary>
		/// _lerp turns easing on in Update, and _lerp_target is where the content is heading.
		/// </summary>
		private Vector3 _lerp_target;
		private bool _lerp;

		[Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
		public GameObject Pagination;
		[Tooltip("Button to go to the next page. (optional)")]
		public GameObject NextButton;
		[Tooltip("Button to go to the previous page. (optional)")]
		public GameObject PrevButton;


		[Tooltip("Transition speed between pages. (optional)")]
		public float transitionSpeed = 7.5f;

		[SerializeField]
		[Tooltip("The screen / page to start the control on")]
		public int StartingScreen = 1;

		/// <summary>
		/// Before Start this is a multiplier of the control's width; Start replaces it with a
		/// distance in units.
		/// </summary>
		[SerializeField]
		[Range(0f, 8f)]
		[Tooltip("The distance between two pages, by default 3 times the width of the control")]
		public float PageStep = 3f;

		/// <summary>
		/// Page index used by Next/Previous and the button actions. Drags and Update rewrite it
		/// from the content position, so it can lag behind a target set by GoToScreen or the
		/// Command methods.
		/// </summary>
		[Tooltip("The currently active page")]
		int _currentScreen;		

		public int CurrentPage { get { return _currentScreen;} }

		//Tool Page



		public bool UseFastSwipe = true;
		/// <summary>
		/// Assigned in Start and read from outside, e.g. by the purchase code to show the select
		/// button.
		/// </summary>
		public static ToolsScrollSnap Instance;
		/// <summary>
		/// Minimum x distance the content must move for a quick drag to turn a page.
		/// </summary>
		public int FastSwipeThreshold = 100;
		bool fastSwipe = false;

		public  Text ToolNameLabel;
		public  Text HittingRangeLabel;
		public  Text OwnItLabel;
		public  Text OrLabel;
		public  Button AmountButton;
		public  Button CreditButton;
		public  Button SelectButton;
		public  Sprite EnableSelectSprite;
		public  Sprite DisableSelectSprite;

		public  Sprite NonSelectedToolBroderSprite;
		public  Sprite SelectedToolBroderSprite;

		public GameObject [] ToolPanels;
		/// <summary>
		/// True until the first OnDrag of a gesture; OnEndDrag sets it again.
		/// </summary>
		private bool _startDrag = true;
		private Vector3 _startPosition = new Vector3();


		public GameObject [] ToolImages;
		public Image [] ToolRects;


		/// <summary>
		/// English name of the shown tool. It is saved as the current tool and compared against
		/// DBManager.CurrentTool, so it must match those strings.
		/// </summary>
		public Text ToolNameLabelEng;

		public GameObject UpgradeToolLable;
		// Use this for initialization
		void Start()
		{
			
			Instance = this;

			// The language must be applied before any LocalizeText call below.
			string selectedLanguage= DBManager.GetLanguage();

			SmartLocalization.LanguageManager.Instance.ChangeLanguage(selectedLanguage);
			SelectButton.GetComponentInChildren<Text>().text = LocalizeText("SelectText");

			LocalizeImage();
			_scroll_rect = gameObject.GetComponent<ScrollRect>();

			if(_scroll_rect.horizontalScrollbar || _scroll_rect.verticalScrollbar)
			{
				Debug.LogWarning ("Warning, using scrollbors with the Scroll Snap controls is not advised as it causes unpredictable results");
			}

			_screensContainer =	_scroll_rect.content;

			// Converts the multiplier to units: width 400.6 truncates to 400, and times 3 gives
			// 1200 per page. This runs once, so PageStep must not be rescaled later.
			PageStep = (int)_scroll_rect.GetComponent<RectTransform>().rect.width * PageStep;
			// DistributePages leaves the scroll at the last page, so the position is set again
			// right after.
			DistributePages();

			//Set the active page
			_lerp = false;
			// The next step jumps straight to the page without easing. With 6 pages and
			// StartingScreen 1, the normalized position is 1/5 = 0.2.
			_currentScreen = StartingScreen;

			//Snaps to selected page immediately to prevent sliding on resume
			_scroll_rect.horizontalNormalizedPosition = (float)(_currentScreen) / (float)(_screens - 1);

			ChangeBulletsInfo (_currentScreen);

			//If we have a next button, then register the event handler
			if (NextButton) {
				NextButton.GetComponent<Button> ().onClick.AddListener (() => {
					NextScreen ();
				});
			}

			//If we have a prev button, then register the event handler
			if (PrevButton) {
				PrevButton.GetComponent<Button> ().onClick.AddListener (() =>{
					PreviousScreen();
				});
			}
			// Fills the tool details for index 0.
			SelectObject (0);
		}



		void Update(){
			//If we are in a transition, move closer to our target
			if(_lerp){
				// Moves a fraction transitionSpeed * deltaTime of the remaining gap each frame, so
				// motion slows near the end. At 7.5 and 60 fps that is about 12.5% per frame.
				// Easing stops once the content is within 0.002 units.
				_screensContainer.localPosition = Vector3.Lerp (_screensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);

				//Finish our transition if we are close enough
				if(Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.002f) {
					_lerp = false;
				}
				//Change current page befor half distance
				if (Vector3.Distance (_screensContainer.localPosition,_lerp_target) < 10) {
					// Within 10 units the page is read back from the nearest stored position,
					// which also updates _currentScreen. This repeats every frame until easing
					// stops.
					ChangeBulletsInfo (CurrentScreen ());
					SelectObject(_currentScreen);
				}
			}

			//Start the fastswipe timer if we need to
			if(_fastSwipeTimer)
			{
				// Counts frames, not time, so the fast swipe limit depends on frame rate.
				_fastSwipeCounter++;
			}
		}

		/// <summary>
		/// Go to the next screen
		/// </summary>
		public void NextScreen(){
			
			// Changes _currentScreen at once, unlike NextScreenCommand, which leaves it for Update
			// to settle.
			if(_currentScreen < _screens-1){
				_currentScreen++;
				_lerp = true;
				_lerp_target = _positions[_currentScreen];

				ChangeBulletsInfo (_currentScreen);
			}
		}

		/// <summary>
		/// Go to the prev screen
		/// </summary>
		public void PreviousScreen(){
			if (_currentScreen > 0) {
				_currentScreen--;
				_lerp = true;
				_lerp_target = _positions [_currentScreen];

				ChangeBulletsInfo (_currentScreen);
			}
		}

		/// <summary>
		/// Leaves _currentScreen unchanged; Update sets it when the content gets within 10 units of
		/// the target.
		/// </summary>
		public void GoToScreen(int screenIndex){
			if (screenIndex <= _screens && screenIndex >= 0) {
				_lerp = true;
				_lerp_target = _positions [screenIndex];

				ChangeBulletsInfo (screenIndex);
			}
		}

		/// <summary>
		/// Used by fast swipes: moves one page from _currentScreen without changing it.
		/// </summary>
		private void NextScreenCommand(){

			if(_currentScreen < _screens-1){
				_lerp = true;
				_lerp_target = _positions[_currentScreen+1];

				ChangeBulletsInfo (_currentScreen + 1);
			}
		}

		private void PrevScreenCommand(){
			if (_currentScreen > 0) {
				_lerp = true;
				_lerp_target = _positions [_currentScreen-1];
				ChangeBulletsInfo (_currentScreen - 1);
			}			
		}

		/// <summary>
		/// Linear search over _positions for the stored page position nearest to start. A tie keeps
		/// the earlier page, and an empty list gives Vector3.zero.
		/// </summary>
		private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions){

			Vector3 closest = Vector3.zero;
			float distance = float.PositiveInfinity;
			
			foreach (Vector3 position in _positions){
				if (Vector3.Distance (start, position) < distance) {
					distance = Vector3.Distance (start, position);
					closest = position;
				}
			}
			return closest;

		}

		public  int CurrentScreen(){
			// Returns the nearest page index and stores it in _currentScreen as a side effect.
			Vector3 pos = FindClosestFrom(_screensContainer.localPosition, _positions); 

			//Check which it matchs
			return _currentScreen = GetPageforPosition (pos); 
		}




		/// <summary>
		/// Expects each child of Pagination to carry a Toggle. Only the child whose index equals
		/// currentScreen is on, and any extra children stay off.
		/// </summary>
		private void ChangeBulletsInfo(int currentScreen){
			if (Pagination) {
				//Toggle the correct pagination gameobject so that it is highlighted (if you have the option set)
				for(int i =0; i < Pagination.transform.childCount; i++){
					Pagination.transform.GetChild (i).GetComponent<Toggle> ().isOn = currentScreen == i ? true : false; //maintain acurate toggle state
				}
			}
		}


		/// <summary>
		/// Places each child one PageStep to the right of the previous one, sized to the whole
		/// control and anchored and pivoted on the left. Example: PageStep 1200 and 6 children give
		/// x = 0, 1200 … 6000, and the content's right edge is pushed out by the last x, 6000. With
		/// no children the offset is 0.
		/// </summary>
		void DistributePages(){
			int offset = 0;
			int fixOffset =0;
			Rect lastRect =  gameObject.GetComponent<RectTransform>().rect;
			int pos = 0;

			for (int i = 0; i < _screensContainer.transform.childCount; i++) {
				RectTransform child = _screensContainer.transform.GetChild (i).gameObject.GetComponent<RectTransform> ();

				//Get the last used screen position
				pos = offset + (int)(i * PageStep);

				//Set width and position of current child to last defined rect
				child.sizeDelta =  new Vector2(lastRect.width, lastRect.height);
				child.anchoredPosition = new Vector2(pos, 0f);

				//Set X anchor and pivot to the left side
				child.anchorMin = new Vector2(0f,child.anchorMin.y);
				child.anchorMax = new Vector2(0f,child.anchorMax.y);
				child.pivot = new Vector2(0f,child.pivot.y);
			}

			//Calculate needed fixed offset from pages being too wide to fit the screen
			fixOffset = pos + offset * -1;



			//Set the container width
			_screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(fixOffset,0f);

			//Get number of screens based on how many children there .
			_screens = _screensContainer.childCount;

			// Records each page's content position by setting the normalized scroll to i / (pages
			// - 1) and reading localPosition back. The scroll is left at the last page.
			_positions = new List<Vector3> ();
			if (_screens > 0) {
				for (float i = 0f; i < _screens; i++) {
					_scroll_rect.horizontalNormalizedPosition = i / (_screens - 1);
					_positions.Add (_screensContainer.localPosition);
				}
			}
		}

		/// <summary>
		/// Matches with Unity's Vector3 ==, which allows a tiny tolerance. Callers pass values
		/// taken from _positions, so the page is found; any other position gives 0.
		/// </summary>
		int GetPageforPosition(Vector3 pos){

			for (int i=0; i< _positions.Count; i++) {

				if (_positions [i] == pos) {
					return i;
				}
			}
			return  0;
		}


		/// <summary>
		/// Editor-time clamp of StartingScreen to 0..childCount-1. With 4 pages, 6 becomes 3, and
		/// with no pages the value ends at 0.
		/// </summary>
		void OnValidate(){
			var childCount = gameObject.GetComponent<ScrollRect>().content.childCount;
			if (StartingScreen > childCount - 1) {
				StartingScreen = childCount - 1;
			}
			if (StartingScreen < 0) {
				StartingScreen = 0;
			}
		}

		/// <summary>
		/// Scrolls to 0 before reparenting so the content sits at its origin while pages are laid
		/// out, then restores the current page's ratio.
		/// </summary>
		public void AddChild(GameObject GO){

			_scroll_rect.horizontalNormalizedPosition = 0;
			GO.transform.SetParent ( _screensContainer);
			DistributePages();
			_scroll_rect.horizontalNormalizedPosition = (float)_currentScreen / (float)( _screens - 1);
		}

		/// <summary>
		/// ChildRemoved is null for an out-of-range index. The child is detached, not destroyed, so
		/// the caller owns it.
		/// </summary>
		public void RemoveChild(int index,out GameObject ChildRemoved){
			ChildRemoved = null;

			if (index < 0 || index >= _screensContainer.childCount) {
				return; 
			}

			_scroll_rect.horizontalNormalizedPosition = 0f;

			Transform container = _screensContainer.transform;
			int i =0;

			//get child by index (using index from outside)
			foreach(Transform child in container){
				if(i == index){
					child.SetParent(null);
					ChildRemoved = child.gameObject;
					break;
				}
				i++;
			}

			DistributePages();

			//Hard limit on the current screen var, will jump between the last couple of screens after deleting but its better than uncontrolled crashiness
			if(_currentScreen > _screens - 1){
				_currentScreen = _screens - 1;
			}

			_scroll_rect.horizontalNormalizedPosition =(float) _currentScreen / (float)(_screens - 1);
		}




		#region Interfaces
		/// <summary>
		/// Records the drag start, restarts the frame counter and syncs _currentScreen with where
		/// the content is.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData) {
			_startPosition = _screensContainer.localPosition;
			_fastSwipeCounter = 0;
			_fastSwipeTimer = true;

			_currentScreen = CurrentScreen ();
		}

		public void OnEndDrag(PointerEventData eventData) {
			_startDrag = true;

			// Only horizontal scroll rects snap; otherwise the content stays where the drag left
			// it.
			if (_scroll_rect.horizontal) {
				//If using swipe to skip
				if (UseFastSwipe) {
					//If the input was quick and large enouph then skip to next screen regardless of where on the screen it ended up
					fastSwipe = false;
					_fastSwipeTimer = false;
					// Example: start x -1200 and end x -1350 after 12 frames. Since 12 ≤ 30 and
					// |150| > 100, and -1200 - (-1350) = 150 > 0, the next page is targeted.
					if (_fastSwipeCounter <= _fastSwipeTarget) {
						if (System.Math.Abs (_startPosition.x - _screensContainer.localPosition.x) > FastSwipeThreshold) {
							fastSwipe = true;
						}
					}

					if (fastSwipe) {
						if (_startPosition.x - _screensContainer.localPosition.x > 0) {
							NextScreenCommand();
						} else {
							PrevScreenCommand();
						}
					} else {
						//Start the transition to the clossest screen
						_lerp = true;
						_lerp_target = FindClosestFrom (_screensContainer.localPosition, _positions);
						// Sets the page now, since the target is a stored position.
						_currentScreen = GetPageforPosition (_lerp_target);
					}

				} else {
					//Start the transition to the clossest screen
					_lerp = true;
					_lerp_target = FindClosestFrom (_screensContainer.localPosition, _positions);

					_currentScreen = GetPageforPosition (_lerp_target);
				}
			}
		}

		public void OnDrag(PointerEventData eventData) {
			// Cancels easing so the finger alone moves the content.
			_lerp = false;

			// Runs the begin-drag steps on the first drag event of each gesture, in addition to
			// the EventSystem's own OnBeginDrag call.
			if (_startDrag) {
				OnBeginDrag(eventData);
				_startDrag = false;
			}
		}

		#endregion

		#region


		public string LocalizeText (string value)
		{

			// Looks up the key in the language chosen in Start.
			return	SmartLocalization.LanguageManager.Instance.GetTextValue(value);
		}

		public void LocalizeImage()
		{
			// Replaces the field's value with an instance of the localized prefab, placed under
			// the object named Canvas. Passing false keeps the prefab's local layout rather than
			// its world position.
			UpgradeToolLable =	Instantiate(SmartLocalization.LanguageManager.Instance.GetPrefab ("UpgradeToolLable"));
			UpgradeToolLable.transform.SetParent ( GameObject.Find ("Canvas").transform, false);
		}

		/// <summary>
		/// SelectedToolIndex must be valid for both ToolImages and ToolRects. Cases 0–5 follow the
		/// page order used by the Selected methods and the button actions.
		/// </summary>
		private void SelectObject(int SelectedToolIndex)
		{
			foreach (var item in ToolImages) {
				item.SetActive (false);
			}
			foreach (var item in ToolRects) {
				item.overrideSprite = NonSelectedToolBroderSprite;
			}
			ToolRects [SelectedToolIndex].overrideSprite = SelectedToolBroderSprite;

			var ChoicedProp =	ToolImages [SelectedToolIndex];
			ChoicedProp.SetActive (true);

			// Each case sets the localized and English names. It then shows the select button if
			// the tool is owned (disabled when it is the current tool), or the purchase option
			// otherwise, and fills range and invite cost from ToolCollection by name.
			switch (SelectedToolIndex) {
			case 0:
				{
					ToolNameLabel.text = LocalizeText("Stick");
					ToolNameLabelEng.text = "Stick";
					foreach (var tool in ToolCollection.List) {
						if (tool.Name == "Stick") {
							// For example, Yards 50 gives the localized range text followed by "50
							// yds". If several entries share the name the last wins; if none does,
							// the labels keep their earlier text.
							HittingRangeLabel.text = LocalizeText("HittingRange") + tool.Yards + " yds";
							CreditButton.GetComponentInChildren<Text>().text = tool.Invites+LocalizeText("Invite");

						}
					}
					// The stick has no ownership check, so it always shows the select button.
					if (DBManager.CurrentTool() == "Stick") {
						DisplaySelectButton (false);
					} else {
						DisplaySelectButton (true);
					}
				}
				break;
			case 1:
				{
					ToolNameLabel.text = LocalizeText("TennisRacket");
					ToolNameLabelEng.text = "Tennis Racket";
					if (DBManager.TennisRacketPurchased ()) {
						if (DBManager.CurrentTool () == "Tennis Racket") {
							DisplaySelectButton (false);
						} else {
							DisplaySelectButton (true);
						}
					} else {
						// false offers invites only, with no paid button.
						DisplayPurchaseOption (false);
					}
					foreach (var tool in ToolCollection.List) {
						if (tool.Name == "Tennis Racket") {
							HittingRangeLabel.text = LocalizeText("HittingRange") + tool.Yards + " yds";
							CreditButton.GetComponentInChildren<Text>().text = tool.Invites+LocalizeText("Invite");

						}
					}
				}
				break;
			case 2:
				{
					ToolNameLabel.text = LocalizeText("BaseballBat");
					ToolNameLabelEng.text = "Baseball Bat";
					if (DBManager.BaseballBatPurchased ()) {
						if (DBManager.CurrentTool () == "Baseball Bat") {
							DisplaySelectButton (false);
						} else {
							DisplaySelectButton (true);
						}
					} else {
						DisplayPurchaseOption (false);
					}
					foreach (var tool in ToolCollection.List) {
						// The list entry for the bat is named Baseball, unlike the Baseball Bat
						// string used with DBManager.
						if (tool.Name == "Baseball") {
							HittingRangeLabel.text = LocalizeText("HittingRange") + tool.Yards + " yds";
							CreditButton.GetComponentInChildren<Text>().text = tool.Invites+LocalizeText("Invite");

						}
					}
				}
				break;
			case 3:
				{
					ToolNameLabel.text = LocalizeText("Slingshot");
					ToolNameLabelEng.text = "Slingshot";
					if (DBManager.SlingshotPurchased ()) {
						if (DBManager.CurrentTool () == "Slingshot") {
							DisplaySelectButton (false);
						} else {
							DisplaySelectButton (true);
						}
					} else {
						DisplayPurchaseOption (false);
					}
					foreach (var tool in ToolCollection.List) {
						if (tool.Name == "Slingshot") {
							HittingRangeLabel.text = LocalizeText("HittingRange")+tool.Yards + " yds";
							CreditButton.GetComponentInChildren<Text>().text = tool.Invites+LocalizeText("Invite");

						}
					}
				}
				break;

			case 4:
				{
					ToolNameLabel.text = LocalizeText("GolfClub");
					ToolNameLabelEng.text = "Golf Club";
					if (DBManager.GolfClubPurchased ()) {
						if (DBManager.CurrentTool () == "Golf Club") {
							DisplaySelectButton (false);
						} else {
							DisplaySelectButton (true);
						}
					} else {
						DisplayPurchaseOption (false);
					}
					foreach (var tool in ToolCollection.List) {
						if (tool.Name == "Golf Club") {
							HittingRangeLabel.text = LocalizeText("HittingRange") + tool.Yards + " yds";
							CreditButton.GetComponentInChildren<Text>().text = tool.Invites+LocalizeText("Invite");

						}
					}
				}
				break;
			case 5:
				{
					ToolNameLabel.text = LocalizeText("Cannon");
					ToolNameLabelEng.text = "Cannon";
					if (DBManager.CannonPurchased ()) {
						if (DBManager.CurrentTool () == "Cannon") {
							DisplaySelectButton (false);
						} else {
							DisplaySelectButton (true);
						}
					} else {
						// Only the cannon offers the paid button, and its price text is set here.
						DisplayPurchaseOption (true);
						AmountButton.GetComponentInChildren<Text>().text = "$1.99";

					}
					foreach (var tool in ToolCollection.List) {
						if (tool.Name == "Cannon") {
							HittingRangeLabel.text = LocalizeText("HittingRange") + tool.Yards + " yds";
							CreditButton.GetComponentInChildren<Text>().text = tool.Invites+LocalizeText("Invite");

						}
					}
				}
				break;
			default:
				break;
			}

		}

		/// <summary>
		/// Swaps the purchase controls for the select button; enabled false marks the shown tool as
		/// current.
		/// </summary>
		public void DisplaySelectButton(bool enabled)
		{
				OrLabel.gameObject.SetActive(false);
				AmountButton.gameObject.SetActive(false);
				CreditButton.gameObject.SetActive(false);
				SelectButton.gameObject.SetActive(true);
				SelectButton.enabled = enabled;
			if (enabled)
			{
				OwnItLabel.text = LocalizeText("SelectToPlay");
				SelectButton.image.overrideSprite = EnableSelectSprite;
			}
			else
			{
				OwnItLabel.text = LocalizeText("CurrentTool");
				SelectButton.image.overrideSprite = DisableSelectSprite;
			}
		}

		/// <summary>
		/// Shows the invite button, plus the price button and its Or label when DisplayAmountButton
		/// is true. The invite button moves down to y -29.3 to make room; otherwise it sits at y
		/// 12.
		/// </summary>
		public void DisplayPurchaseOption(bool DisplayAmountButton)
		{
			if (DisplayAmountButton) {
				OrLabel.gameObject.SetActive(true);
                AmountButton.gameObject.SetActive(true);
				CreditButton.GetComponent <RectTransform>().localPosition = new Vector3(252.7f, -29.3f, 0);
			} else {
				OrLabel.gameObject.SetActive(false);
				AmountButton.gameObject.SetActive(false);
				CreditButton.GetComponent <RectTransform>().localPosition = new Vector3(252.7f,  12, 0);
			}
			CreditButton.gameObject.SetActive(true);
			SelectButton.gameObject.SetActive(false);
			OwnItLabel.text = LocalizeText("OwnIt");
		}

		/// <summary>
		/// Saves the English name as the current tool and shows the current-tool state without
		/// re-running SelectObject.
		/// </summary>
		public void SeletectButtonAction()
		{
			OwnItLabel.text = LocalizeText("CurrentTool");
			SelectButton.enabled = false;
			SelectButton.image.overrideSprite = DisableSelectSprite;
			DBManager.SaveCurrentTool(ToolNameLabelEng.text);
		}

		/// <summary>
		/// CurrentPage is _currentScreen, which can lag a pending GoToScreen target; any other
		/// value does nothing.
		/// </summary>
		public void PurchaseButtonAction()
		{
			switch (CurrentPage) {
			case 0:
				InAppPurchaseManager.Instance.PurchaseStick ();	
				break;
			case 1:
				InAppPurchaseManager.Instance.PurchaseRacket();
				break;
			case 2:
				InAppPurchaseManager.Instance.PurchaseBat();
				break;
			case 3:
				InAppPurchaseManager.Instance.PurchaseSlingshot();
				break;
			case 4:
				InAppPurchaseManager.Instance.PurchaseGolfClub();
				break;
			case 5:
				InAppPurchaseManager.Instance.PurchaseCannon();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Stores the item and the required invite count (Invites truncated to int) in
		/// InviteManager. It then records Tools as the scene to return to and loads the Contacts
		/// scene.
		/// </summary>
		public void InviteButtonClicked()
		{
			//Go to invite screen
			switch (CurrentPage) {
			case 0:
				InviteManager.Item = InviteItem.Stick;
				foreach (var stick in ToolCollection.List) {
					if (stick.Name == "Stick") {
						InviteManager.NumberOfInvitesRequired = (int)stick.Invites;
					}
				}
				break;
			case 1:
				InviteManager.Item = InviteItem.Racket;
				foreach (var racket in ToolCollection.List) {
					if (racket.Name == "Tennis Racket") {
						InviteManager.NumberOfInvitesRequired = (int)racket.Invites;
					}
				}
				break;
			case 2:
				InviteManager.Item = InviteItem.Baseball;
				foreach (var baseball in ToolCollection.List) {
					if (baseball.Name == "Baseball") {
						InviteManager.NumberOfInvitesRequired = (int)baseball.Invites;
					}
				}
				break;
			case 3:
				InviteManager.Item = InviteItem.Slingshot;
				foreach (var slingshot in ToolCollection.List) {
					if (slingshot.Name == "Slingshot") {
						InviteManager.NumberOfInvitesRequired = (int)slingshot.Invites;
					}
				}
				break;
			case 4:
				InviteManager.Item = InviteItem.GolfClub;
				foreach (var golfClub in ToolCollection.List) {
					if (golfClub.Name == "Golf Club") {
						InviteManager.NumberOfInvitesRequired = (int)golfClub.Invites;
					}
				}
				break;
			case 5:
				InviteManager.Item = InviteItem.Cannon;
				foreach (var cannon in ToolCollection.List) {
					if (cannon.Name == "Cannon") {
						InviteManager.NumberOfInvitesRequired = (int)cannon.Invites;
					}
				}
				break;
			default:
				break;
			}
            ContactListManager.SuperScene = "Tools";
            Application.LoadLevel("Contacts");
		}


		/// <summary>
		/// The Selected methods ease to pages 0–5 in the order SelectObject expects.
		/// </summary>
		public  void  StickSelected()
		{
			GoToScreen (0);
		}

		public  void  TennisSelected()
		{
			GoToScreen (1);
		}

		public  void  BaseballSelected()
		{
			GoToScreen (2);
		}

		public  void  SlingshotSelected()
		{
			GoToScreen (3);
		}

		public  void  GolfClubSelected()
		{
			GoToScreen (4);
		}

		public  void  CannonSelected()
		{
			GoToScreen (5);
		}




		/// <summary>
		/// Destroys every active GameObject whose scene is this object's scene, including this one.
		/// </summary>
		void OnDestroy()
		{

			GameObject [] gameObjects = GameObject.FindObjectsOfType<GameObject>();
			foreach (var item in gameObjects) {
				if (item.scene == gameObject.scene) {
					Destroy (item);
				}
			}
		}
		#endregion
	}

}
