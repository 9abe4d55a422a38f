/*
 * Fades a set of renderers and text meshes in white, with alpha read from fadeCurve at a shared
 * timer, then loads the localization selection scene when the timer ends or a skip input arrives.
 */
using UnityEngine;

public class ControllerScreen : MonoBehaviour {
	public AnimationCurve fadeCurve;
	public float fadeTimer = 0;

	public GameObject[] fadeObjects;
	public TextMesh[] fadeTexts;

	public void EndScene(){
		Application.LoadLevel("LocalizationSelection");
	}

	// Update is called once per frame
	void Update () {
		for(int i = 0; i < fadeObjects.Length; i++){
			fadeObjects[i].GetComponent<Renderer>().material.color		= new Color(1, 1, 1, fadeCurve.Evaluate(fadeTimer));
		}

		for(int i = 0; i < fadeTexts.Length; i++){
			fadeTexts[i].color											= new Color(1, 1, 1, fadeCurve.Evaluate(fadeTimer));
		}

		// Dividing by 4 makes fadeTimer go from 0 to 1 in four seconds, so fadeCurve is sampled
		// over 0 to 1 and the scene ends at 1.
		fadeTimer														+= Time.deltaTime/4f;
	
		if(fadeTimer >= 1){
			EndScene();
		}

		if(InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A)){
			EndScene();
		}

		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape)){
			EndScene();
		}

	}
}
