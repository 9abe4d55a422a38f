/*
 * Drives crowd-noise volume from the puck's position. The target level is 0.5 when the puck is
 * within 5 units of either goal node and 0.05 otherwise. It is forced to 0 once the round ends,
 * and the sound is silenced while paused.
 */
using UnityEngine;

public class CheeringManager : MonoBehaviour
{
	private float baselineActionLevel;
	private float cheeringVolume;
	public float actionLevel;
	
	void Start () {
		actionLevel = 1;
	}
	
	void Update () {
		
		
		float distance0 = Vector3.Distance(Globals.gameManager.puck.transform.position, Globals.gameManager.currentArena.goalNodes[0].transform.position);
		float distance1 = Vector3.Distance(Globals.gameManager.puck.transform.position, Globals.gameManager.currentArena.goalNodes[1].transform.position);
		
		if(distance0 < 5 || distance1 < 5){
			baselineActionLevel = 0.5f;
		}else{
			baselineActionLevel = 0.05f;
		}
		
		if(actionLevel > 1){
			actionLevel = 1;
		}
		
		// Moves at 0.1333 per second, so falling from 1 to 0.05 takes about 7 seconds.
		actionLevel = Mathf.MoveTowards(actionLevel, baselineActionLevel, Time.deltaTime*0.1333f);
		
		if(Globals.gameManager.roundOver){
			actionLevel = 0;
			baselineActionLevel = 0;
		}
		
		// Lerping by deltaTime*3 closes about 5% of the gap per frame at 60 fps, smoothing sudden
		// jumps such as the drop to 0.
		cheeringVolume = Mathf.Lerp(cheeringVolume, actionLevel, Time.deltaTime*3);
		
		if(Globals.gameManager.pauseMenuManager.paused){
			GetComponent<AudioSource>().volume = 0;
		}else{		
			GetComponent<AudioSource>().volume = cheeringVolume * VolumeManager.effectsVolume;
		}		
	}
}
