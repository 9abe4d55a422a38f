/*
 * Draws a mouse cursor for the player on joystick number 0 and turns it to point away from that
 * player.
 */
using UnityEngine;

public class GUI_Cursor : MonoBehaviour
{
	public Camera guiCamera;
	public Camera gameCamera;
	public GameObject player;

	void Start()
	{
		player = null;
		// If several members have joystickNum 0, the last one found is kept; if there is none, the
		// cursor object is deactivated.
		for(int i = 0; i < Globals.gameManager.teams.Count; i++)
		{
			for(int j = 0; j < Globals.gameManager.teams[i].members.Count; j++)
			{
				if (Globals.gameManager.teams[i].members[j].playerData.joystickNum == 0)
				{
					player = Globals.gameManager.teams[i].members[j].gameObject;
				}
			}
		}
		if (player == null)
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (player != null)
		{
			// Hides the cursor and its first child while the pause menu is open.
			if (Globals.gameManager.pauseMenuManager.paused)
			{
				GetComponent<Renderer>().enabled = false;
				transform.GetChild(0).gameObject.GetComponent<Renderer>().enabled = false;
			}
			else
			{
				GetComponent<Renderer>().enabled = true;
				transform.GetChild(0).gameObject.GetComponent<Renderer>().enabled = true;
			}
			// A depth of 10 places the cursor 10 units from the GUI camera, and the child follows
			// it at a small fixed offset.
			transform.position = guiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
			transform.GetChild(0).transform.position = transform.position + new Vector3(0.01f, -0.02f, 0.1f);

			Vector3 guiSpace = guiCamera.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y, 0));
			Vector3 gameSpace = gameCamera.WorldToScreenPoint(new Vector3(player.transform.position.x, player.transform.position.y, 0));

			// Both points are compared in screen space because the cursor and the player are seen
			// by different cameras. Atan2 gives the angle from the player to the cursor, and
			// subtracting 90 turns local up to face that way, so a cursor straight right of the
			// player gives -90 degrees.
			transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(guiSpace.y - gameSpace.y, guiSpace.x - gameSpace.x) * Mathf.Rad2Deg - 90);
		}
	}
}
