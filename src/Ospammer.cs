/*
 * Each press lengthens a word on the text mesh by inserting a letter after its first "G", or a "u"
 * after the first "B" for French. It stops after 50 letters and waits at least 0.05 s between
 * inserts.
 */
using UnityEngine;

public class Ospammer : MonoBehaviour {
	public TextMesh mesh;
	private int addedOs = 0;
	private float timer = 0f;

	void Update () {
		// The keyboard button is checked while held, so holding it adds a letter every 0.05 s; the
		// pad needs a fresh press each time.
		if (InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A) || Input.GetButton("ShootKeyboard")) {
			if (addedOs < 50 && timer > 0.05f) {
				if (LocalizationManager.language.Equals("French")) {
					// If the letter is absent, IndexOf returns -1 and the insert lands at position
					// 0.
					mesh.text = mesh.text.Insert(mesh.text.IndexOf("B") + 1, "u");
				} else {
					mesh.text = mesh.text.Insert(mesh.text.IndexOf("G") + 1, "o");
				}
				addedOs++;
				timer = 0f;
			}
		}
		timer += Time.deltaTime;
	}
}
