/*
 * Keeps one shared game mode that toggles between score and timed play and makes the menu match
 * it. UpdateGameMode shows the option field for the current mode and hides the other. It also
 * rewires navigation so that moving down from the mode selector and up from the start button both
 * land on the visible field. The mode is static, so it outlives this component, and
 * QuickMatchCreator sets it directly.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour {
	public MenuControllerNavigationField gameModeSelectionField;
	public MenuControllerNavigationField startButtonField;
	public GameObject scoreField;
	public GameObject lengthField;
	public TextMesh gameModeText;

	public enum GameMode {
		SCORE,
		TIMED
	};

	/// <summary>
	/// Static, so the choice survives scene loads; Start reapplies it to the menu.
	/// </summary>
	public static GameMode gameMode = GameMode.SCORE;

	void Start () {
		UpdateGameMode();
	}

	/// <summary>
	/// Flips between the two modes, then refreshes the menu so the visible field and its navigation
	/// links stay in step.
	/// </summary>
	public void ChangeGameMode () {
		if (gameMode == GameMode.SCORE) {
			gameMode = GameMode.TIMED;
		} else if (gameMode == GameMode.TIMED) {
			gameMode = GameMode.SCORE;
		}

		UpdateGameMode();
	}

	public void UpdateGameMode () {
		if (gameMode == GameMode.SCORE) {
			scoreField.SetActive(true);
			// Relinking here keeps vertical movement from landing on the hidden length field.
			gameModeSelectionField.connectedDown = scoreField.GetComponent<MenuControllerNavigationField>();
			startButtonField.connectedUp = scoreField.GetComponent<MenuControllerNavigationField>();
			gameModeText.text = "Score";
			lengthField.SetActive(false);
		} else if (gameMode == GameMode.TIMED) {
			lengthField.SetActive(true);
			gameModeSelectionField.connectedDown = lengthField.GetComponent<MenuControllerNavigationField>();
			startButtonField.connectedUp = lengthField.GetComponent<MenuControllerNavigationField>();
			gameModeText.text = "Timed";
			scoreField.SetActive(false);
		}

	}
}
