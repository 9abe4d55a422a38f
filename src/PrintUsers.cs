using UnityEngine;
using Users;

public class PrintUsers : MonoBehaviour {

    public float refreshTimer = 0;

	// Update is called once per frame
	void Update () {

        // Accumulates frame time so the refresh depends on elapsed seconds, not frame count.
        refreshTimer += Time.deltaTime;
        // If 3 seconds pass, update the list of users and the apps using it.
        if (refreshTimer >= 3)
        {
            // Cleared first so names are not appended onto the previous list.
            GetComponent<TextMesh>().text = string.Empty;
            UsersManager.RefreshUsersList();
            for (int i = 0; i < UsersManager.Users.Count; i++)
            {
                GetComponent<TextMesh>().text += (i > 0 ? "\n" : "") + UsersManager.Users[i].GameDisplayName;
            }
            // Reset to zero, so any time past three seconds is dropped.
            refreshTimer = 0;
        }
	}
}
