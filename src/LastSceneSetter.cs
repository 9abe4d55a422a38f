/*
 * When destroyed, stores the currently loaded scene's name as the profile's last scene.
 */
using UnityEngine;

public class LastSceneSetter : MonoBehaviour {
	void OnDestroy () {
		ProfileManager.Instance.lastScene = Application.loadedLevelName;
	}
}
