// Stands in for Unity's engine: Input (a tap from the player is mouse button 0 going down for one frame; no keyboard or touch screen).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool tapPending;
		static bool mouseDown;

		// Driver API: mouse button 0 goes down during the next frame only
		public static void Tap ()
		{
			tapPending = true;
		}

		internal static void BeginFrame ()
		{
			mouseDown = tapPending;
			tapPending = false;
		}

		internal static void EndFrame ()
		{
			mouseDown = false;
		}

		internal static void Clear ()
		{
			tapPending = false;
			mouseDown = false;
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetButtonUp (string buttonName)
		{
			return false;
		}

		public static int touchCount {
			get { return 0; }
		}

		public static Touch[] touches {
			get { return new Touch[0]; }
		}
	}
}
