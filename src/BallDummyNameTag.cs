using UnityEngine;

/// <summary>
/// Keeps the name tag upright and scaled with camera zoom.
/// </summary>
public class BallDummyNameTag : MonoBehaviour {

    public TextMesh nameTag;                 //Reference to the name tag above the ball

	void LateUpdate () {

        // Camera size 7 gives height 0.45 and scale 0.1; size 12 gives 0.65 and 0.17, so the tag
        // stays readable when zoomed out.
        float camSize = Globals.gameManager.gameCam.GetComponent<Camera>().orthographicSize;

        //Increase height based off camzoom
        //Only used in game, so gameManager stuff is up here.
        nameTag.gameObject.transform.position = transform.position + Vector3.up * Map.map(
                            camSize, 7, 12, 0.45f, 0.65f) - Vector3.forward;

        //Set rotation to identity to prevent rotation
        nameTag.gameObject.transform.rotation = Quaternion.identity;

        //Size
        nameTag.gameObject.transform.localScale = Vector3.one * Map.map(
                            camSize, 7, 12, 0.1f, 0.17f);
        
	}

}
