using UnityEngine;

public class PitchAdjust : MonoBehaviour {

    /// <summary>
    /// Base pitch recorded at start, so that slow motion lowers the sound in proportion.
    /// </summary>
    float normalPitch;

	// Use this for initialization
	void Start () {
        normalPitch = GetComponent<AudioSource>().pitch;
	}
	
	// Update is called once per frame
	void Update () {
        // Pitch scales with game speed. A time scale of 0.5 halves the pitch, and 0 gives a pitch
        // of 0.
        GetComponent<AudioSource>().pitch = normalPitch * Time.timeScale;
	}
}
