/*
 * Turns a horizontal ScrollRect into a paged carousel. Start scales PageStep by the control's
 * width and lays every content child out as a full-size page, PageStep apart. It then records the
 * content position for each page by stepping the normalized scroll position, and Update eases the
 * content toward one of those recorded positions. When a drag ends, a short fast drag moves one
 * page in its direction and any other drag snaps to the nearest page. The current index,
 * pagination toggles and two bullet buttons are refreshed as the content settles.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Start reads the ScrollRect's content and normalized position, so that component must be
    /// present.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    [AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
    public class HorizontalScrollSnap : MonoBehaviour,
                                        IBeginDragHandler,
                                        IEndDragHandler,
                                        IDragHandler
    {
        /// <summary>
        /// Zero-based page index; OnValidate clamps it to the content's child range.
        /// </summary>
        [Tooltip("The screen / page to start the control on")]
        [SerializeField]
        public int StartingScreen = 1;

        /// <summary>
        /// Entered as a multiple of the control width and converted by Start to a distance. For
        /// example, a width of 400 with a step of 3 gives 1200.
        /// </summary>
        [SerializeField]
        [Range(0, 8)]
        [Tooltip("The distance between two pages, by default 3 times the width of the control")]
        public float PageStep = 3;

        [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
        public GameObject Pagination;

        [Tooltip("Button to go to the next page. (optional)")]
        public GameObject NextButton;

        [Tooltip("Button to go to the previous page. (optional)")]
        public GameObject PrevButton;

        /// <summary>
        /// Used as the Lerp factor multiplied by deltaTime. For example, 7.5 at 60 fps moves the
        /// content 12.5% of the remaining distance on each frame.
        /// </summary>
        [Tooltip("Transition speed between pages. (optional)")]
        public float transitionSpeed = 7.5f;

        /// <summary>
        /// NextScreen and PreviousScreen update this index at once. The other moves update it only
        /// when Update finds the content within 10 units of its target.
        /// </summary>
        [Tooltip("The currently active page")]

        private int _currentScreen;

        private Transform _screensContainer;

        /// <summary>
        /// Reset to the content child count each time DistributePages runs.
        /// </summary>
        private int _screens = 1;


        public bool UseFastSwipe = true;

        /// <summary>
        /// The minimum horizontal travel, in content local units, that a drag needs to count as a
        /// fast swipe.
        /// </summary>
        public int FastSwipeThreshold = 100;

        /// <summary>
        /// Lets OnDrag run the begin-drag steps once per gesture; OnEndDrag sets it again.
        /// </summary>
        private bool _startDrag = true;

        private Vector3 _startPosition = new Vector3();

        private bool fastSwipe = false;

        /// <summary>
        /// While this is true, Update counts frames in _fastSwipeCounter.
        /// </summary>
        private bool _fastSwipeTimer = false;

        private int _fastSwipeCounter = 0;

        /// <summary>
        /// A drag that lasts more than this many frames is never a fast swipe.
        /// </summary>
        private int _fastSwipeTarget = 30;

        /// <summary>
        /// Content local positions, one per page, where the list index equals the page index.
        /// </summary>
        private List<Vector3> _positions;

        private ScrollRect _scroll_rect;

        private Vector3 _lerp_target;

        /// <summary>
        /// True while Update is easing the content toward _lerp_target; any drag event clears it.
        /// </summary>
        private bool _lerp;

		public int CurrentPage { get { return _currentScreen; } }


        private void Start()
        {
            _scroll_rect = gameObject.GetComponent<ScrollRect>();
            if (_scroll_rect.horizontalScrollbar || _scroll_rect.verticalScrollbar)
            {
                Debug.LogWarning("Warning, using scrollbors with the Scroll Snap controls is not advised as it causes unpredictable results");
            }

            _screensContainer = _scroll_rect.content;

			// The width is cast to int before scaling; for example, a width of 400.6 with a step
			// of 3 gives 1200.
			PageStep = (int)_scroll_rect.GetComponent<RectTransform>().rect.width * PageStep;
            // DistributePages leaves the scroll at the last page, so the position is set from
            // StartingScreen straight afterwards.
            DistributePages();
            _lerp = false;
            _currentScreen = StartingScreen;
			// For example, 3 pages with StartingScreen 1 gives 1 / 2 = 0.5, the middle page.
			_scroll_rect.horizontalNormalizedPosition = (float)(_currentScreen) / (float) (_screens - 1);
			ChangeBulletsInfo (_currentScreen);
            if (NextButton)
            {
                NextButton.GetComponent<Button>().onClick.AddListener(() => { NextScreen(); });
            }

            if (PrevButton)
            {
                PrevButton.GetComponent<Button>().onClick.AddListener(() => { PreviousScreen(); });
            }
        }

		public Button BulletPoint1;
		public Button BulletPoint2;
		public Sprite AviteBulletSprite;
		public Sprite InactiveBulletSprite;
        private void Update()
        {
			//Change bullet points
            if (_lerp)
            {
                // Each frame covers a fraction of the remaining distance, so the content
                // approaches the target without landing on it exactly. The 0.005 threshold ends
                // the easing.
                _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);
                if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.005f)
                {
                    _lerp = false;
                }

				// Within 10 units the page is settled, so the index, toggles and bullet sprites
				// are refreshed on each frame of the final stretch. Only pages 0 and 1 have bullet
				// buttons.
				if(Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 10f) 
				{
					ChangeBulletsInfo(CurrentScreen());

					if (_currentScreen == 0)
					{
						ActiveBulletPoint1();
					}
					else if(_currentScreen == 1)
					{
						ActiveBulletPoint2();
					}
				}
            }

            // Counts frames during a drag so that OnEndDrag can judge whether it was a fast swipe.
            if (_fastSwipeTimer)
            {
                _fastSwipeCounter++;
            }
        }

        #region "Scrolling Help Code"
        /// <summary>
        /// Advances the index at once and eases to the next page; does nothing on the last page.
        /// </summary>
        public void NextScreen()
        {
            if (_currentScreen < _screens - 1) {
                _currentScreen++;
                _lerp = true;
                _lerp_target = _positions[_currentScreen];
                ChangeBulletsInfo(_currentScreen);
            }
        }

        public void PreviousScreen()
        {
            if (_currentScreen > 0) {
                _currentScreen--;
                _lerp = true;
                _lerp_target = _positions[_currentScreen];
                ChangeBulletsInfo(_currentScreen);
            }
        }

        /// <summary>
        /// Leaves _currentScreen unchanged until Update updates it near the target; out-of-range
        /// indices are ignored.
        /// </summary>
        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < _screens && screenIndex >= 0)
            {
                _lerp = true;
                _lerp_target = _positions[screenIndex];
                ChangeBulletsInfo(screenIndex);
            } 
        }



        /// <summary>
        /// Unlike NextScreen, it leaves _currentScreen for Update to recompute from the content
        /// position as the move finishes.
        /// </summary>
        private void NextScreenCommand()
        {
            if (_currentScreen < _screens - 1)
            {
                _lerp = true;
                _lerp_target = _positions[_currentScreen + 1];
                ChangeBulletsInfo(_currentScreen + 1);
            }
        }

        private void PrevScreenCommand()
        {
            if (_currentScreen > 0)
            {
                _lerp = true;
                _lerp_target = _positions[_currentScreen - 1];
				ChangeBulletsInfo(_currentScreen - 1);
			}
        }

        /// <summary>
        /// Returns the stored page position nearest to start. Ties keep the earlier page because
        /// the comparison is strict, and an empty list returns Vector3.zero.
        /// </summary>
        private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
        {
            Vector3 closest = Vector3.zero;
            float distance = Mathf.Infinity;
            foreach (Vector3 position in _positions)
            {

                if (Vector3.Distance(start, position) < distance)
                {
                    distance = Vector3.Distance(start, position);
                    closest = position;
                }

            }
            return closest;
        }

        /// <summary>
        /// Also writes its result into _currentScreen, so calling it changes state.
        /// </summary>
        public int CurrentScreen()
        {
            Vector3 pos = FindClosestFrom(_screensContainer.localPosition, _positions);
            return _currentScreen = GetPageforPosition(pos);
        }

        /// <summary>
        /// Each Pagination child must carry a Toggle; child i is switched on only when i equals the
        /// page.
        /// </summary>
        private void ChangeBulletsInfo(int currentScreen)
        {
            if (Pagination)
            {
                for (int i = 0; i < Pagination.transform.childCount; i++)
                {
					Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = (currentScreen == i) ? true : false;
                }
            }
        }
        #endregion

        #region "Help Methods"
        /// <summary>
        /// For example, with PageStep 1200 and three children, the pages are anchored at x 0, 1200
        /// and 2400, and the content's right offset becomes 2400.
        /// </summary>
        private void DistributePages()
        {
            int offset = 0;
            int currentPosition = 0;

            //screens
            Rect rect = gameObject.GetComponent<RectTransform>().rect;
            int itemcount = 0;
          
            for (int i = 0; i < _screensContainer.transform.childCount; i++)
            {
                var rt = _screensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
                itemcount = offset + (int)(i * PageStep);
                rt.sizeDelta = new Vector2(rect.width, rect.height);
                rt.anchoredPosition = new Vector2(itemcount, 0);
                // Zero anchors and pivot on x make anchoredPosition.x the left edge of each page.
                rt.anchorMin = new Vector2(0, rt.anchorMin.y);
                rt.anchorMax = new Vector2(0, rt.anchorMax.y);
                rt.pivot = new Vector2(0, rt.pivot.y);
            }



            currentPosition = itemcount + offset * -1;

            _screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(currentPosition, 0);

            _screens = _screensContainer.childCount;

            _positions = new List<Vector3>();
            if (_screens > 0)
            {
                // The float loop variable keeps i / (_screens - 1) a float division, so 3 pages
                // give 0, 0.5 and 1. Reading localPosition straight after each set records where
                // the ScrollRect places the content for that page.
                for (float i = 0; i < _screens; i++)
                {
                    _scroll_rect.horizontalNormalizedPosition = i / (_screens - 1);
                    _positions.Add(_screensContainer.localPosition);
                }

            }
        }

        /// <summary>
        /// Matches by exact Vector3 equality, which holds because targets are taken from
        /// _positions; when nothing matches it returns 0.
        /// </summary>
        private int GetPageforPosition(Vector3 pos)
        {
            for (int i = 0; i < _positions.Count; i++)
            {
                if (_positions[i] == pos)
                {
                    return i;
                }
            }
            return 0;
        }
        #endregion

        #region "Validation"
        void OnValidate()
        {
            // This local count hides the field. With no children, the first check sets -1 and the
            // second raises it to 0.
            int _screens = gameObject.GetComponent<ScrollRect>().content.childCount;

            if (StartingScreen > _screens - 1)
            {
                StartingScreen = _screens - 1;
            }

            if (StartingScreen < 0)
            {
                StartingScreen = 0;
            }
        }
        #endregion

        #region Public Methods for dynamic adding/removing
        /// <summary>
        /// Add a child to the scroller
        /// </summary>
        /// <param name="GO"></param>
        public void AddChild(GameObject GO)
        {
            _scroll_rect.horizontalNormalizedPosition = 0;
            GO.transform.SetParent(_screensContainer);

            DistributePages();

            // Returns to the current page after the layout changes; for example, page 1 of 4 gives
            // 1 / 3.
            _scroll_rect.horizontalNormalizedPosition = ((float)_currentScreen) / ((float)_screens - 1);

        }

        /// <summary>
        /// Remove a specific child from the scroller
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ChildRemoved"></param>
        public void RemoveChild(int index, out GameObject ChildRemoved)
        {
            ChildRemoved = null;
            // For an out-of-range index it returns with ChildRemoved null and the layout
            // unchanged.
            if (index < 0 || index >= _screensContainer.childCount) {
                return;
            }

            _scroll_rect.horizontalNormalizedPosition = 0;
            var i = 0;
            foreach (Transform child in _screensContainer.transform)
            {
                if (i == index) {

                    // The child is only detached, not destroyed; the caller receives it through
                    // ChildRemoved.
                    child.SetParent(null);
                    ChildRemoved = child.gameObject;
                    break;
                }

                i++;
            }

            DistributePages();
            // Clamps the index when the current page was the last one and has been removed.
            if (_currentScreen > _screens - 1)
                _currentScreen = _screens - 1;

            _scroll_rect.horizontalNormalizedPosition = ((float)_currentScreen) / ((float)_screens - 1);
        }

        #endregion


        #region IBeginDragHandler implementation

        public void OnBeginDrag(PointerEventData eventData)
        {
            _startPosition = _screensContainer.localPosition;
            _fastSwipeCounter = 0;
            _fastSwipeTimer = true;


            // Sets the index from where the content actually is when the drag begins.
            _currentScreen = CurrentScreen();
        }
        #endregion

        #region IEndDragHandler implementation

        public void OnEndDrag(PointerEventData eventData)
        {
            _startDrag = true;

            // In a scroll rect without horizontal scrolling, the content stays where the drag
            // ended.
            if (_scroll_rect.horizontal)
            {
                if (UseFastSwipe)
                {
                    fastSwipe = false;
                    _fastSwipeTimer = false;
                    // A fast swipe needs at most _fastSwipeTarget frames and more than
                    // FastSwipeThreshold units of travel. For example, 150 units in 20 frames
                    // qualifies, while 150 units in 40 frames does not.
                    if (_fastSwipeCounter <= _fastSwipeTarget)
                    {
                        if (Math.Abs(_startPosition.x - _screensContainer.localPosition.x) > FastSwipeThreshold)
                        {
                            fastSwipe = true;
                        }
                    }
                    if (fastSwipe)
                    {
                        // A positive difference means the content moved left, so the next page is
                        // shown.
                        if (_startPosition.x - _screensContainer.localPosition.x > 0)
                        {
                            NextScreenCommand();
                        }
                        else
                        {
                            PrevScreenCommand();
                        }
                    }
                    else
                    {
                        // Otherwise the content eases to the nearest page and the index is taken
                        // from that page.
                        _lerp = true;
                        _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                        _currentScreen = GetPageforPosition(_lerp_target);
                    }
                }
                else
                {
                    _lerp = true;
                    _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                    _currentScreen = GetPageforPosition(_lerp_target);
                }
            }
        }

        #endregion
        #region IDragHandler implementation

        public void OnDrag(PointerEventData eventData)
        {
            // Stops any easing so that Update does not pull against the drag.
            _lerp = false;
            // The begin-drag steps run again on the first drag event of each gesture and record
            // the start position afresh.
            if (_startDrag)
            {
                OnBeginDrag(eventData);
                _startDrag = false;
            }
        }
		#endregion

		/// <summary>
		/// Shows page 0's bullet as active and page 1's as inactive.
		/// </summary>
		private void ActiveBulletPoint1()
		{
			BulletPoint1.image.overrideSprite = AviteBulletSprite;
			BulletPoint2.image.overrideSprite = InactiveBulletSprite;
		}
		
		private void ActiveBulletPoint2()
		{
			BulletPoint2.image.overrideSprite = AviteBulletSprite;
			BulletPoint1.image.overrideSprite = InactiveBulletSprite;
		}

    }
}
