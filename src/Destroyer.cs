/*
 * Acts as a trigger zone that destroys any object entering it with one of the listed obstacle,
 * scenery or tool tags, and ignores all others.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D col)
	{
		
		if (col.tag == "Cloud" || col.tag == "HotAirBalloon" || col.tag == "Floor" || col.tag == "Building" || col.tag == "Mountain" || col.tag == "Windmill" || col.tag == "MonkeySwing" || col.gameObject.tag=="Beehive" || col.tag == "Snail" || col.tag=="Cactus1" || col.tag=="Cactus2" || col.tag=="Cactus3" || col.tag == "PitFloor" || col.tag == "WaterPitFloor" || col.tag == "ToolNormal" || col.tag == "ToolHit") {
			// Clouds, balloons and pit floors are first removed from their manager lists, so those
			// lists are not left holding destroyed objects.
			if(col.tag=="Cloud")
			{
				CloudManager.Instance.GeneratedClouds.Remove(col.gameObject);
				CloudManager.Instance.SlowSpeedGeneratedClouds.Remove(col.gameObject);
			}

			if (col.tag == "HotAirBalloon") {
				CloudManager.Instance.GeneratedHABs.Remove (col.gameObject);
			}

			if (col.tag == "PitFloor" || col.tag == "WaterPitFloor") {
				GamePlayBackground.Instance.PitObjectsForObstacles.Remove (col.gameObject);
			}
			
			Destroy (col.gameObject);	
		}
	}
}
