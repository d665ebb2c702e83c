using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GamePlay sky scenery: clouds and hot-air balloons made just ahead of the camera as it moves on,
/// while the ball is in Hit or Playing. Slow clouds are carried along with part of the camera's
/// step each frame, so they fall behind more slowly than the rest. Destroyer removes them from the
/// lists when they leave the screen.
/// </summary>
public class CloudManager : MonoBehaviour
{
	public static CloudManager Instance;

	// Prefabs, tagged "Cloud" and "HotAirBalloon" (the copies keep the tag).
	public GameObject Cloud;
	public GameObject HotAirBalloon;

	// Camera distance between two clouds and between two balloons.
	public float CloudGap = 5f;
	public float BalloonGap = 40f;
	// Part of the camera's step that a slow cloud moves along with it.
	public float SlowCloudFactor = 0.5f;

	public List<GameObject> GeneratedClouds = new List<GameObject> ();
	public List<GameObject> SlowSpeedGeneratedClouds = new List<GameObject> ();
	public List<GameObject> GeneratedHABs = new List<GameObject> ();

	private bool SkyFilled;
	private float LastCameraX;
	private float NextCloudX;
	private float NextBalloonX;

	void Start ()
	{
		Instance = this;
	}

	void Update ()
	{
		float cameraX = GamePlayCamera.Instance.MainCamera.transform.position.x;

		// The sky starts with a few clouds across the screen.
		if (!SkyFilled) {
			SkyFilled = true;
			for (float x = cameraX - 8f; x < cameraX + 12f; x += CloudGap) {
				CreateCloud (x);
			}
			LastCameraX = cameraX;
			NextCloudX = cameraX + CloudGap;
			NextBalloonX = cameraX + BalloonGap;
		}

		float step = cameraX - LastCameraX;
		LastCameraX = cameraX;
		foreach (GameObject cloud in SlowSpeedGeneratedClouds) {
			cloud.transform.position += new Vector3 (step * SlowCloudFactor, 0f, 0f);
		}

		if (GameStateManager.GameState != GameState.Hit && GameStateManager.GameState != GameState.Playing) {
			return;
		}

		// New scenery appears 12 units ahead of the camera, out of sight, as obstacles do.
		if (cameraX >= NextCloudX) {
			CreateCloud (cameraX + 12f);
			NextCloudX = cameraX + Random.Range (CloudGap * 0.5f, CloudGap * 1.5f);
		}
		if (cameraX >= NextBalloonX) {
			GameObject balloon = Instantiate (HotAirBalloon, new Vector3 (cameraX + 12f, Random.Range (1f, 3.5f), 0.5f), Quaternion.identity);
			GeneratedHABs.Add (balloon);
			NextBalloonX = cameraX + Random.Range (BalloonGap * 0.75f, BalloonGap * 1.25f);
		}
	}

	/// <summary>
	/// About half the clouds are slow ones.
	/// </summary>
	private void CreateCloud (float x)
	{
		GameObject cloud = Instantiate (Cloud, new Vector3 (x, Random.Range (2f, 4.5f), 1f), Quaternion.identity);
		if (Random.Range (0, 2) == 0) {
			SlowSpeedGeneratedClouds.Add (cloud);
		} else {
			GeneratedClouds.Add (cloud);
		}
	}
}
