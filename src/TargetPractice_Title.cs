/*
 * Clears this object's TextMesh text three seconds after Start.
 */
using UnityEngine;

public class TargetPractice_Title : MonoBehaviour {


	// Use this for initialization
	void Start () {
        Invoke("MakeBlank", 3f);
	}


    public void MakeBlank() {
        GetComponent<TextMesh>().text = string.Empty;
    }
}
