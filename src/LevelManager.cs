/*
 * Holds the shared difficulty level, which starts as Easy.
 */
using UnityEngine;

public static class LevelManager 
{
	public static GameLevel CurrentLevel { get; set; }
	static LevelManager()
	{
		CurrentLevel = GameLevel.Easy;
	}
}
