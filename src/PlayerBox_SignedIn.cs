/*
 * Drives the signed-in state. On Initialize it loads the box's account into the display and places
 * it below its resting spot. Each frame it slides the display up, signs the player out on cancel
 * and flashes a pulse box on confirm. The input source is chosen by the box's controller number:
 * keyboard, gamepad or smartphone.
 */
using UnityEngine;

public class PlayerBox_SignedIn : MonoBehaviour {
    public PlayerBox_V2 playerBox;

    float animationSpeed = 4f;
    float animationTimer = 0f;

    public AnimationCurve movementCurve;

    public PlayerBox_AccountDisplay accountDisplay;

    float pulseSpeed = 4f;
    float pulseTimer = 1f;
    public AnimationCurve pulseCurve;
    public GameObject pulseBox;

    public void Initialize(PlayerBox_V2 playerBox_) {
        playerBox = playerBox_;
        accountDisplay.SetVisibility(false);
        // Starts at the same y the slide-in begins from, so the first frame does not jump.
        accountDisplay.transform.localPosition = new Vector3(0f, -0.666f, 0f);

        animationTimer = 0f;
        pulseTimer = 1f;

        accountDisplay.SetAccount(playerBox.playerAccount);
    }

    void Update() {
        accountDisplay.targetOpacity = 1f;
        accountDisplay.transform.localPosition = new Vector3(0f, Map.map(movementCurve.Evaluate(animationTimer), 0f, 1f, -0.666f, 0f), 0f);
        animationTimer = Mathf.MoveTowards(animationTimer, 1f, Time.deltaTime * animationSpeed);

        bool cancelButtonDown = false;
        if (playerBox.controllerNumber == 0) {
            cancelButtonDown = Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape);
        } else if (playerBox.controllerNumber <= 8) {
            cancelButtonDown = InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.B);
        } else {
            cancelButtonDown = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonB;
        }
        bool startButtonDown = false;
        if (playerBox.controllerNumber == 0) {
            startButtonDown = Input.GetKeyDown(KeyCode.Space);
        } else if (playerBox.controllerNumber <= 8) {
            // On gamepads only A counts as confirm here; Start is not read.
            startButtonDown = InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.A);
        } else {
            startButtonDown = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonA;
        }
        
        // Sign-out is blocked while the player-selection options are open.
        if (cancelButtonDown && !MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened) {
            playerBox.SignOut();
        }

        if (startButtonDown) {
            // Confirm restarts the pulse: the box alpha follows pulseCurve, mapped onto 0–0.333,
            // over 0.25 s. After that the colour is no longer updated and the last value stays.
            pulseTimer = 0f;
        }

        if (pulseTimer < 1f) {
            pulseTimer = Mathf.MoveTowards(pulseTimer, 1f, Time.deltaTime * pulseSpeed);

            pulseBox.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, Map.map(pulseCurve.Evaluate(pulseTimer), 0f, 1f, 0f, 0.333f));
        }
    }
}
