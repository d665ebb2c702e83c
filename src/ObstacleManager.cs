/*
 * Spawns obstacles ahead of the camera on a randomized timer. The timer restarts itself through
 * Invoke every time it fires. Each tick picks an obstacle type from a pool that widens with the
 * distance travelled, and places its prefab at a fixed height 12 units right of the camera. If
 * that spot lies over a pit, the spawn is skipped. Spawning only happens while playing and up to
 * 9600 yards. Past 9880 yards a single money tree is placed instead. The difficulty level sets the
 * spawn interval; after the two triple combos, the next gap is longer.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour 
{
	public static ObstacleManager Instance;
	private GameObject SpawnObject;
	public GameObject[] SpawnObjects;
	public GameObject MoneyTree;
	/// <summary>
	/// Spawn-gap range in seconds for Random.Range. It stays unchanged if the level matches none of
	/// the three branches.
	/// </summary>
	private float timeMin, timeMax;

	/// <summary>
	/// Starts at 0 (Cactus1), so on the first pick PreviousObstacle counts as Cactus1. The first
	/// obstacle is then never a single cactus.
	/// </summary>
	private int CurrentObstacle;
	private int PreviousObstacle;

	/// <summary>
	/// Indices into SpawnObjects; the prefab array must follow this order.
	/// </summary>
	private int Cactus1 = 0;
	private int Cactus2 = 1;
	private int Cactus3 = 2;
	private int Beehive = 3;
	private int BeehiveAndCactus1 = 4;
	private int BeehiveAndCactus2 = 5;
	private int BeehiveAndCactus3 = 6;
	private int Monkey = 7;
	private int Snail = 8;
	private int MonkeyAndSnail = 9;
	private int BeehiveAndSnail = 10;
	private int Beehive2AndSnail3 = 11;
	private int Monkey2AndSnail3 = 12;

	public bool MoneyTreeAppeared;

	private void Start () 
	{
		Instance = this;
		SetObstacleGenerationTime ();
		CreateObstacle ();
	}

	private void OnDestroy()
	{
		GameObject[] gameObjects = FindObjectsOfType<GameObject> ();
		foreach (GameObject mGameObject in gameObjects)
		{
			if (mGameObject.scene == gameObject.scene)
			{
				Destroy(mGameObject);
			}
		}
	}

	private void SetObstacleGenerationTime()
	{
		if (LevelManager.CurrentLevel == GameLevel.Easy) 
		{
			timeMin = 1.3f; 
			timeMax = 1.6f;	
		}
		else if (LevelManager.CurrentLevel == GameLevel.Medium) 
		{
			timeMin = 1f; 
			timeMax = 1.1f;	
		}
		else if (LevelManager.CurrentLevel == GameLevel.Difficult) 
		{
			timeMin = 0.6f; 
			timeMax = 0.7f;	
		}
	}


	private void CreateObstacle () 
	{
		// Between 9600 and 9880 yards, or while not playing, nothing spawns, but the timer below
		// still reschedules.
		if (GameStateManager.GameState == GameState.Playing && DistanceManager.Instance.Yards <= 9600) 
		{
			int objectNum = SelectObstacle ();

			SpawnObject = SpawnObjects [objectNum];

			float YIndex = YIndexOfObstacle (objectNum);		

			foreach (GameObject pit in GamePlayBackground.Instance.PitObjectsForObstacles) 
			{
				// The spawn x is camera x + 12. Example: a pit at x=100 and camera at x=90 give
				// 102, which lies inside (95, 106). The spawn is skipped and retried after a fresh
				// delay.
				float cameraDistance = GamePlayCamera.Instance.MainCamera.transform.position.x + 12;
				if (cameraDistance > pit.transform.position.x - 5 && cameraDistance < pit.transform.position.x + 6) 
				{
					Invoke ("CreateObstacle", Random.Range (timeMin, timeMax));
					return;
				}
			}
				
			Instantiate(SpawnObject, new Vector3(GamePlayCamera.Instance.MainCamera.transform.position.x + 12, YIndex, 0.1f), Quaternion.identity);
			// The longer gap set here applies only to the Invoke below. SetObstacleGenerationTime
			// then restores the level's normal range for later spawns.
			if (CurrentObstacle == Beehive2AndSnail3 || CurrentObstacle == Monkey2AndSnail3) 
			{
				if (LevelManager.CurrentLevel == GameLevel.Easy) 
				{
					timeMin = 1.8f; 
					timeMax = 2f;	
				}
				else if (LevelManager.CurrentLevel == GameLevel.Medium) 
				{
					timeMin = 1.6f; 
					timeMax = 1.8f;	
				}
				else if (LevelManager.CurrentLevel == GameLevel.Difficult) 
				{
					timeMin = 1.4f; 
					timeMax = 1.6f;	
				}
			}
		}
		else if (DistanceManager.Instance.Yards > 9880 && MoneyTreeAppeared == false) 
		{
			// MoneyTreeAppeared limits the tree to one per run.
			Instantiate(MoneyTree, new Vector3(GamePlayCamera.Instance.MainCamera.transform.position.x + 12, 1.17f, 0.1f), Quaternion.identity);
			MoneyTreeAppeared = true;
		}
			
		Invoke ("CreateObstacle", Random.Range (timeMin, timeMax));

		SetObstacleGenerationTime ();
	}
		
	/// <summary>
	/// Heights are y positions for the spawn. MonkeyAndSnail and BeehiveAndSnail use 0, and any
	/// index not matched here also gets 0.
	/// </summary>
	private float YIndexOfObstacle(int Obstacle)
	{
		float result = 0;
		if (Obstacle == Cactus1) 
		{
			result = -1.85f;
		}
		else if (Obstacle == Cactus2) 
		{
			result = -1.61f;
		}
		else if (Obstacle == Cactus3) 
		{
			result = -1.61f;
		}
		else if (Obstacle == Beehive) 
		{
			result = 4.35f;
		}
		else if (Obstacle == BeehiveAndCactus1) 
		{
			result = 4.32f;
		}
		else if (Obstacle == BeehiveAndCactus2) 
		{
			result = 4.5f;
		}
		else if (Obstacle == BeehiveAndCactus3) 
		{
			result = 4.5f;
		}
		else if (Obstacle == Monkey) 
		{
			result = 3.08f;
		}
		else if (Obstacle == Snail) 
		{
			result = -3.05f;
		}
		else if (Obstacle == MonkeyAndSnail) 
		{
			result = 0;
		}
		else if (Obstacle == BeehiveAndSnail) 
		{
			result = 0;
		}
		else if (Obstacle == BeehiveAndSnail) 
		{
			result = 0;
		}
		
		return result;
	}

	private int SelectObstacle()
	{
		PreviousObstacle = CurrentObstacle;

		float distance = DistanceManager.Instance.Yards;
		// Phases by yards: under 500 uses the first pool, 500 to under 2000 the second, and 2000
		// and above the third, which adds the monkey types.
		if (distance < 500)
		{
			CurrentObstacle = ObstacleFromFirstPhase ();
		} else if (distance >= 500 && distance < 2000) 
		{
			CurrentObstacle = ObstacleFromSecondPhase ();
		}
		else if (distance >= 2000) 
		{
			CurrentObstacle = ObstacleFromThirdPhase ();
		}

		return CurrentObstacle;
	}

	private int ObstacleFromFirstPhase()
	{
		int[] ObstacleArray = {Beehive, Cactus1, Cactus2, Cactus3, BeehiveAndCactus1, BeehiveAndCactus2, BeehiveAndCactus3};
		int generatedCactus;

		// When the outermost loop exits, every condition holds at once: the pick differs from the
		// previous obstacle, and a single cactus never follows a different single cactus. Any
		// failed check restarts all inner loops.
		do {
			do {
				do {
					do {
						generatedCactus = ObstacleArray [Random.Range (0, ObstacleArray.Length)];
					} while (generatedCactus == PreviousObstacle);
				} while (generatedCactus == Cactus1 && (PreviousObstacle == Cactus2 || PreviousObstacle  == Cactus3));	
			} while (generatedCactus == Cactus2 && (PreviousObstacle == Cactus1 || PreviousObstacle  == Cactus3));
		} while (generatedCactus == Cactus3 && (PreviousObstacle  == Cactus1 || PreviousObstacle == Cactus2));

		return generatedCactus;
	}

	private int ObstacleFromSecondPhase()
	{
		int[] ObstacleArray = {Cactus1, Cactus2, Cactus3, Beehive, Snail, BeehiveAndSnail, Beehive2AndSnail3, BeehiveAndCactus1, BeehiveAndCactus2, BeehiveAndCactus3};
		int generatedObstacle;

		do {
			do {
				do {
					do {
						generatedObstacle = ObstacleArray [Random.Range (0, ObstacleArray.Length)];
					} while (generatedObstacle == PreviousObstacle);
				} while (generatedObstacle == Cactus1 && (PreviousObstacle == Cactus2 || PreviousObstacle  == Cactus3));	
			} while (generatedObstacle == Cactus2 && (PreviousObstacle == Cactus1 || PreviousObstacle  == Cactus3));
		} while (generatedObstacle == Cactus3 && (PreviousObstacle  == Cactus1 || PreviousObstacle == Cactus2));

		return generatedObstacle;
	}

	private int ObstacleFromThirdPhase()
	{
		int[] ObstacleArray = {Cactus1, Cactus2, Cactus3, Beehive, Snail, BeehiveAndSnail, Beehive2AndSnail3, BeehiveAndCactus1, BeehiveAndCactus2, BeehiveAndCactus3, Monkey, MonkeyAndSnail, Monkey2AndSnail3 };
		int generatedObstacle;

		// Same rules as the other phases, plus none of the three monkey types may follow a
		// different monkey type.
		do {
			do {
				do {
					do {
						do {
							do {
								do {
									generatedObstacle = ObstacleArray [Random.Range (0, ObstacleArray.Length)];
								} while (generatedObstacle == PreviousObstacle);
							} while (generatedObstacle == Cactus1 && (PreviousObstacle == Cactus2 || PreviousObstacle == Cactus3));	
						} while (generatedObstacle == Cactus2 && (PreviousObstacle == Cactus1 || PreviousObstacle == Cactus3));
					} while (generatedObstacle == Cactus3 && (PreviousObstacle == Cactus1 || PreviousObstacle == Cactus2));
				} while (generatedObstacle == Monkey && (PreviousObstacle == MonkeyAndSnail || PreviousObstacle == Monkey2AndSnail3));	
			} while (generatedObstacle == MonkeyAndSnail && (PreviousObstacle == Monkey || PreviousObstacle == Monkey2AndSnail3));
		} while (generatedObstacle == Monkey2AndSnail3 && (PreviousObstacle == Monkey || PreviousObstacle == MonkeyAndSnail));

		return generatedObstacle;
	}
}
