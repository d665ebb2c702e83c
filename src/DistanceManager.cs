/*
 * Tracks the distance covered in yards and drives a fill bar and a remaining-distance label toward
 * a 10000-yard goal. Update starts a self-repeating UpdateYards loop once play begins. Each step
 * adds a per-tool amount every 0.01 seconds in the Hit state, or a per-level amount every second
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceManager :MonoBehaviour  
{
	public static DistanceManager Instance;
	public Image DistanceFilledBar;
	public float Yards;
	public Text YardsCoveredLabel;
	private bool IsYardsUpdating;

	private float StickHitConstant;
	private float TennisRacketHitConstant;
	private float BaseballBatHitConstant;
	private float SlingshotHitConstant;
	private float GolfClubHitConstant;
	private float CannonHitConstant;

	void Start()
	{
		Instance = this;
		ResetDistance ();
		SetToolHitConstant ();
	}

	void ResetDistance()
	{
		Yards = 0f;
		IsYardsUpdating = false;
		DistanceFilledBar.fillAmount = 0f;
	}

	void SetToolHitConstant()
	{
		// Each tool's step is its Yards times 10, divided by a number specific to that tool; e.g.
		// a Stick with 160 yards gives 10 yards per 0.01-second step.
		foreach (Tool tool in ToolCollection.List) {
			if (tool.Name == "Stick") {
				StickHitConstant = (tool.Yards)*10f / 160f;
			} else if (tool.Name == "Tennis Racket") {
				TennisRacketHitConstant = tool.Yards*10f / 158f;
			} else if (tool.Name == "Baseball") {
				BaseballBatHitConstant = (tool.Yards)*10f / 170f;
			} else if (tool.Name == "Slingshot") {
				SlingshotHitConstant = tool.Yards*10f / 175f;
			} else if (tool.Name == "Golf Club") {
				GolfClubHitConstant = tool.Yards*10f / 230f;
			} else if (tool.Name == "Cannon") {
				CannonHitConstant = tool.Yards*10f / 280f;
			}
		}
	}

	void Update()
	{
		if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Hit) {
			// The flag makes Update start the loop only once; after that UpdateYards keeps itself
			// going through Invoke.
			if (IsYardsUpdating == false) {
				IsYardsUpdating = true;
				StartUpdateYards ();
			}
		} 
	}

	public void StartUpdateYards()
	{
		UpdateYards ();
	}

	void UpdateYards()
	{
		// Once IsYardsUpdating is false, the pending call returns without rescheduling, which ends
		// the loop.
		if (IsYardsUpdating) {
			float updatingYard = 0f;

			if (GameStateManager.GameState == GameState.Hit) {
				updatingYard = YardsForToolHit ();
				Invoke ("UpdateYards", 0.01f);
			} else {
				// Any state other than Hit, not only Playing, adds the level rate. An unmatched
				// level adds 0 but keeps the loop running.
				if (LevelManager.CurrentLevel == GameLevel.Easy) {
					updatingYard = 83.33f;
				} else if (LevelManager.CurrentLevel == GameLevel.Medium) {
					updatingYard = 47.61f;
				} else if (LevelManager.CurrentLevel == GameLevel.Difficult) {
					updatingYard = 5f;
				}
				Invoke ("UpdateYards", 1f);
			}

			Yards = Yards + updatingYard;
			UpdateDistanceBar ();
			UpdateYardsConveredLabel ();
		}
	}

	void UpdateDistanceBar()
	{
		if (Yards >= 10000f) {
			DistanceFilledBar.fillAmount = 1f;
		} else {
			DistanceFilledBar.fillAmount = Yards / 10000.0f;
		}
	}

	void UpdateYardsConveredLabel()
	{
		// Remaining yards are shown divided by ten in four digits; e.g. 2500 yards covered leaves
		// 7500, shown as "0750 Yds".
		int remainingYards = 10000 - (int)Yards;
		if (remainingYards <= 0) {
			YardsCoveredLabel.text = "0000 Yds";
		} else {
			YardsCoveredLabel.text = (remainingYards / 10).ToString ("0000") + " Yds";
		}
	}

	float YardsForToolHit()
	{
		if (DBManager.CurrentTool () == "Stick") {
			return StickHitConstant;
		} else if (DBManager.CurrentTool () == "Tennis Racket") {
			return TennisRacketHitConstant;
		} else if (DBManager.CurrentTool () == "Baseball Bat") {
			return BaseballBatHitConstant;
		} else if (DBManager.CurrentTool () == "Slingshot") {
			return SlingshotHitConstant;
		} else if (DBManager.CurrentTool () == "Golf Club") {
			return GolfClubHitConstant;
		} else if (DBManager.CurrentTool () == "Cannon") {
			return CannonHitConstant;
		}
		// A tool name with no matching constant advances 1 yard per step.
		return 1f;
	}
}
