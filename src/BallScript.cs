/*
 * Controls the player ball. During play, a tap, a click or a Jump release sets its upward speed,
 * and contact with triggers decides the round. Hitting a MoneyTree wins. Hitting any listed
 * obstacle or pit collider replaces the obstacle with its hit effect, plays a sound and loses,
 * unless the round is already won. The first floor bounce opens AfterHitPauseUI and freezes time
 * half a second later.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start; it stays null until this component has started.
	/// </summary>
	public static BallScript Instance;

	public float RotateUpSpeed = 1f;
	public float RotateDownSpeed = 1f;
	public float VelocityPerJump = 1f; // If we want to let it jump too high, then maybe we should increase so that the vector is greater
	public float XSpeed = 1f;
	public AudioClip BounceAudioClip;
	public AudioClip DeathAudioClip;
	public AudioClip MonkeyHitAudioClip;
	public AudioClip BallFloorTipAudioClip;

	enum BallYAxisTravelState
	{
		GoingUp,
		GoingDown
	};

	Vector3 ballRotation = Vector3.zero;
	private BallYAxisTravelState ballYAxisTravelState;

	public GameObject BeehiveHitPrefab;
	public GameObject Cactus1HitPrefab;
	public GameObject Cactus2HitPrefab;
	public GameObject Cactus3HitPrefab;
	public GameObject SnailHitPrefab;
	public GameObject MonkeyHitPrefab;
	public GameObject WaterPitHitPrefab;
	public GameObject MoneyTreeHitPrefab;
	public GameObject AfterHitPauseUI;

	void Start()
	{
		Instance = this;
	}
	// Update is called once per frame
	void Update () 
	{
		if (GameStateManager.GameState == GameState.Playing && WasTouchedOrClicked ()) 
		{
			BoostBallOnYAxis();
		}
	}

	void BoostBallOnYAxis()
	{
		// Replaces the velocity rather than adding to it, so each jump rises the same height
		// however fast the ball was falling, and any horizontal speed is cleared.
		GetComponent<Rigidbody2D>().velocity = new Vector2(0f, VelocityPerJump);
		GetComponent<AudioSource> ().PlayOneShot (BounceAudioClip);
	}

	bool WasTouchedOrClicked()
	{
		// A touch also simulates mouse button 0 going down, so the mouse counts only without touches.
		if (Input.GetButtonUp ("Jump") || Input.touchCount == 0 && Input.GetMouseButtonDown (0) || Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Ended)
			return true;
		
		return false;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// This does not return, but none of the tags below can match "MoneyTree", so a win is
		// never followed by a loss from the same contact.
		if(col.gameObject.tag=="MoneyTree")
		{
			Instantiate(MoneyTreeHitPrefab,col.gameObject.transform.position,Quaternion.identity);
			col.gameObject.SetActive(false);
			GameStateManager.GameState = GameState.Won;
		}

		if(col.gameObject.tag=="MonkeySwing" || col.gameObject.tag == "Beehive" || col.gameObject.tag == "Snail" || col.gameObject.tag == "Cactus1" || col.gameObject.tag == "Cactus2" || col.gameObject.tag == "Cactus3" || col.gameObject.tag == "PitDeathCollider" || col.gameObject.tag == "WaterPitDeathCollider")
		{
			if(col.gameObject.tag=="Beehive")
			{
				Instantiate(BeehiveHitPrefab,col.gameObject.transform.position,Quaternion.identity);
				col.gameObject.SetActive(false);
			}
			if(col.gameObject.tag == "Cactus1")
			{
				Instantiate(Cactus1HitPrefab,col.gameObject.transform.position,Quaternion.identity);
				col.gameObject.SetActive(false);
			}
			if(col.gameObject.tag == "Cactus2")
			{
				Instantiate(Cactus2HitPrefab,col.gameObject.transform.position,Quaternion.identity);
				col.gameObject.SetActive(false);
			}
			if(col.gameObject.tag == "Cactus3")
			{
				Instantiate(Cactus3HitPrefab,col.gameObject.transform.position,Quaternion.identity);
				col.gameObject.SetActive(false);
			}
			if(col.gameObject.tag == "Snail")
			{
				Instantiate(SnailHitPrefab,col.gameObject.transform.position,Quaternion.identity);
				col.gameObject.SetActive(false);
			}
			if(col.gameObject.tag=="MonkeySwing")
			{
				Instantiate(MonkeyHitPrefab,col.gameObject.transform.position,Quaternion.identity);
				col.gameObject.SetActive(false);
			}
			if(col.gameObject.tag == "WaterPitDeathCollider")
			{
				// The death collider is a child of the pit, so its siblings tagged WaterPit are
				// swapped for the hit effect.
				GameObject WaterPit = col.gameObject.transform.parent.gameObject;
				foreach (Transform child in WaterPit.transform) 
				{
					if(child.tag == "WaterPit")
					{
						Instantiate(WaterPitHitPrefab,child.position,Quaternion.identity);
						child.gameObject.SetActive(false);
					}
				}
			}

			// Only the first losing contact plays a sound; once the state is Lose, later hits are
			// silent.
			if(GameStateManager.GameState!=GameState.Lose)
			{
				if(col.gameObject.tag=="MonkeySwing")
				{
					GetComponent<AudioSource> ().PlayOneShot (MonkeyHitAudioClip);
				}
				else
				{
					GetComponent<AudioSource> ().PlayOneShot (DeathAudioClip);
				}
			}

			// A win is final: obstacles touched after the MoneyTree do not turn it into a loss.
			if(GameStateManager.GameState!=GameState.Won)
			{
				GameStateManager.GameState = GameState.Lose;
			}
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag == "Floor" || col.gameObject.tag == "PitFloor" || col.gameObject.tag == "WaterPitFloor")
		{
			GetComponent<AudioSource> ().PlayOneShot (BallFloorTipAudioClip);

			// The flag on GamePlayBackground makes the pause happen once, on the first floor
			// contact.
			if(!GamePlayBackground.Instance.BallFirstBounceCompleted)
			{
				GamePlayBackground.Instance.BallFirstBounceCompleted = true;
				// Invoke counts scaled time, which still runs because timeScale is only set to 0
				// when the call fires.
				Invoke("PauseGameAfterFirstBounce",0.5f);
			}
		}
	}

	void PauseGameAfterFirstBounce()
	{
		AfterHitPauseUI.SetActive (true);
		// Freezing time also stops physics and any pending Invoke calls; whatever resumes play has
		// to restore timeScale.
		Time.timeScale = 0f;
		GameStateManager.GameState = GameState.Pause;
	}
}
