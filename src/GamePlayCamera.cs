/*
 * Moves the main camera according to the shared game state on every frame. During Hit it is placed
 * 2.65 units right of the ball, at y 0 and z -10. During Playing the background's BallMovingX is
 * added to the camera's x on each frame.
 */
using UnityEngine;

public class GamePlayCamera : MonoBehaviour {

	public static GamePlayCamera Instance;
	public Camera MainCamera;
	public float CameraRightShiftX;

	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {

		if (GameStateManager.GameState == GameState.Hit) {
				MainCamera.transform.position = new Vector3 (GamePlayBackground.Instance.Ball.transform.position.x + 2.65f , 0.0f, -10);
		}

		if (GameStateManager.GameState == GameState.Playing) {
			CameraRightShiftX = GamePlayBackground.Instance.BallMovingX;
				MoveCameraRight ();
		}
	}

	void SetRightShiftXForHit()
	{
		CameraRightShiftX = 0.2f;
	}

	void MoveCameraRight()
	{
		Vector3 shift = new Vector3 (CameraRightShiftX, 0f, 0f);
		MainCamera.transform.position += shift;
	}
}
