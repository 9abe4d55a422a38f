using UnityEngine;

public class BallNameTag : MonoBehaviour {
	public TextMesh nameTag;

	/// <summary>
	/// Places the name tag above the ball, scaled to the camera zoom.
	/// </summary>
	void LateUpdate () {
		// Player might be AI if we're replaying, so bye bye, no name tag!
		if (GetComponent<BallData>().playerData.AI) {
			// Disabling the component stops this running again; the tag is never shown for AI
			// players.
			enabled = false;
		} else {
			float currentOrthoSize = Globals.gameManager.gameCam.GetComponent<Camera>().orthographicSize;

			// Zoom from 7 to 12 maps the offset from 0.45 to 0.65 and the scale from 0.1 to 0.17,
			// so the tag looks the same size.
			nameTag.GetComponent<Transform> ().position = transform.position + Vector3.up * Map.map(currentOrthoSize, 7.0f, 12.0f, 0.45f, 0.65f) - Vector3.forward;
			nameTag.GetComponent<Transform> ().rotation = Quaternion.identity;
			nameTag.GetComponent<Transform> ().localScale = Vector3.one * Map.map(currentOrthoSize, 7.0f, 12.0f, 0.1f, 0.17f);

			// Show our name from the name thing we bound to our playerdata
			if (GetComponent<BallData>().alive && !GetComponent<BallData>().fallen) {
				nameTag.text = GetComponent<BallData>().playerData.account.name;
			} else {
                nameTag.text = string.Empty;
			}
		}
	}
}
