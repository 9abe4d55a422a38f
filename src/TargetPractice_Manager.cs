/*
 * Registers itself on the game manager at Start and ends target practice only once. The first
 * EndTargetPractice call sets the flag, and four seconds later the challenge info overlay is
 * shown. Later calls return immediately.
 */
using UnityEngine;

public class TargetPractice_Manager : MonoBehaviour {


    public TargetPractice_PuckSpawner puckSpawner;
    public TargetPractice_Generator generator;

    public bool targetPracticeOver = false;

    public GameObject finishText;


    // Use this for initialization
    void Start() {
        Globals.gameManager.targetPracticeManager = this;
        targetPracticeOver = false;
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetButtonDown("A_ALL")) {
            if (generator.targets.Count > 0) {
            }
        }
    }

    public void EndTargetPractice() {
        if (targetPracticeOver) {
            return;
        }
        targetPracticeOver = true;

        // Invoke finds the method by its string name, so renaming SwitchToEndGameScene would leave
        // this call doing nothing.
        Invoke("SwitchToEndGameScene", 4);
    }


    public void SwitchToEndGameScene() {
        Globals.gameManager.challengeOverInfo.ShowChallengeInfoOverlay();
    }


}
