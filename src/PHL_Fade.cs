/*
 * Drives this object's material alpha through a fixed timeline measured from its first Update:
 * hidden, fade in, fully shown, fade out, hidden again, then the main menu loader scene is loaded.
 */
using UnityEngine;

public class PHL_Fade : MonoBehaviour {
	private float timer								= 0;
	private float fadeInTime						= 2f/4f;
	private float fadeOutTime						= 7.5f;
	private float fadeLength						= 0.333f;
	private float sceneChangeDelay					= 1f/2f;
	
	void Update(){
		timer										+= Time.deltaTime;
		
		// With these values the object is hidden until 0.5 s, fades in until 0.833 s, is opaque
		// until 7.5 s, fades out until 7.833 s, stays hidden until 8.333 s, and then the load
		// starts.
		if(timer < fadeInTime){
			GetComponent<Renderer>().material.color	= new Color(1, 1, 1, 0);
		}else if(timer < fadeInTime + fadeLength){
			GetComponent<Renderer>().material.color	= new Color(1, 1, 1, Map.map(timer, fadeInTime, fadeInTime + fadeLength, 0, 1));
		}else if(timer < fadeOutTime){
			GetComponent<Renderer>().material.color	= new Color(1, 1, 1, 1f);
		}else if(timer < fadeOutTime + fadeLength){
			GetComponent<Renderer>().material.color	= new Color(1, 1, 1, Map.map(timer, fadeOutTime, fadeOutTime + fadeLength, 1, 0));
		}else if(timer < fadeOutTime + fadeLength + sceneChangeDelay){
			GetComponent<Renderer>().material.color	= new Color(1, 1, 1, 0);
		}else{
			Application.LoadLevel("LoadMainMenu");
		}
	}
}
