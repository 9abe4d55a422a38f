/*
 * Drives one challenge tile in a menu. Start fills the tile's text meshes from the localization
 * table, shows the greyscale screenshot and builds a Challenge from the inspector fields. Every
 * frame, Update reads currentState to switch between the lock and the two halves and to pick a
 * screenshot material. It also moves a shared timer toward 0 or 1, and that timer sets the halves'
 * offsets and the fade of the texts, screenshot and medals. Update then writes the best-score text
 * and shows one of four medal objects by comparing currentScore with medalScores; nothing in this
 * class changes currentState or currentScore.
 */
using UnityEngine;

public class ChallengeMenu_Box : MonoBehaviour
{
    /// <summary>
    /// Update gives LOCKED and UNSELECTED a timer target of 1 and SELECTED a target of 0.
    /// </summary>
    public enum BoxState{
        LOCKED,
        UNSELECTED,
        SELECTED
    }

    //==================================================
    // DECLARATIONS
    //==================================================
    //Public Overall Declarations
    public BoxState currentState = BoxState.LOCKED;
    public Challenge.ChallengeType challengeType = Challenge.ChallengeType.SPARKLETEAM;
    public Challenge.ChallengeType nextChallenge;
    public Challenge challenge;
    public GameObject lockObject;
    public GameObject topHalf;
    public GameObject bottomHalf;
    public GameObject descriptionText;
    public GameObject titleText;
    public GameObject screenshotObject;
    /// <summary>
    /// Update indexes entries 0 to 3, so there must be at least four. Entry 0 shows when no
    /// threshold is met, and entries 1 to 3 match medalScores[0] to medalScores[2].
    /// </summary>
    public GameObject[] bestScoreMedals;
    public GameObject bestScoreNumber;
    public GameObject bestScoreTitle;
    public GameObject lockText;
    public GameObject lockQuestionMarks;
    /// <summary>
    /// Needs at least three entries. For HIGHSCORE, index 2 is checked first with "&gt;=". For
    /// example, {10, 20, 30} with a score of 25 fails 30, passes 20 and shows bestScoreMedals[2].
    /// For LOWSCORE the same order is used with "&lt;=".
    /// </summary>
    public int[] medalScores;
    public string bestScoreUnit;
    public string title;
    public string description;
    public string rewardText;
    public string rewardKey;
    public string previousChallengeTitle;
    public Material screenshotMaterialColor;
    public Material screenshotMaterialGreyscale;
    public Challenge.ScoreType scoreType;

    public AnimationCurve openCloseCurve;

    /// <summary>
    /// Stays within 0 to 1 and moves openCloseSpeed units per second, so a full swing at 4.0 takes
    /// 0.25 seconds.
    /// </summary>
    private float openCloseTimer = 0.0f;
    private float openCloseTimerTarget = 0.0f;
    private float openCloseSpeed = 4.0f;

    /// <summary>
    /// -1 means no score; Update shows "N/A" and medal 0 for it.
    /// </summary>
    public int currentScore;
    
    //==================================================
    // STARTING
    //==================================================
    void Start()
    {
		description = description.Replace("<br>", "\n");
        // This key is built from the raw title, before the next line rewrites it. A key missing
        // from the Hashtable gives null, and Replace then throws.
        descriptionText.GetComponent<TextMesh>().text = ((string)LocalizationManager.gameTextHashTable["menu_" + title + "desc"]).Replace("<br>", "\n");

		// The title key on the next line uses this converted value, so the two keys differ only
		// when title contains "<br>".
		title = title.Replace("<br>", "\n");
        // The number is the enum value plus one, e.g. SPARKLETEAM at value 0 gives "1. ".
        titleText.GetComponent<TextMesh>().text = (((int) challengeType + 1).ToString() + ". " + LocalizationManager.gameTextHashTable["menu_" + title]).Replace("<br>", "\n");

        // "<br>" becomes a space here because the name is inserted inline at the "<c>" placeholder
        // of the lock text.
        string previousChallengeString = ((string) LocalizationManager.gameTextHashTable["menu_" + previousChallengeTitle]).Replace("<br>", " ");
        lockText.GetComponent<TextMesh>().text = ((string) LocalizationManager.gameTextHashTable["inGame_earnmedal"]).Replace("<c>", previousChallengeString).Replace("<br>", "\n");

        screenshotObject.GetComponent<Renderer>().material = screenshotMaterialGreyscale;

        // Runs after the "<br>" conversions, so Challenge gets the newline versions of title and
        // description.
        challenge = new Challenge(challengeType, title, description, bestScoreUnit, rewardText, rewardKey, scoreType, medalScores, nextChallenge);
    }
    
    //==================================================
    // DEFAULT LOOP
    //==================================================
    void Update()
    {
		if (currentState == BoxState.LOCKED){
			topHalf.SetActive(false);
			bottomHalf.SetActive(false);
			lockObject.SetActive(true);
            openCloseTimerTarget = 1.0f;
		}
		else if (currentState == BoxState.UNSELECTED){
			topHalf.SetActive(true);
			bottomHalf.SetActive(true);
			lockObject.SetActive(false);
            screenshotObject.GetComponent<Renderer>().sharedMaterial = screenshotMaterialGreyscale;
            openCloseTimerTarget = 1.0f;
		}
		else if (currentState == BoxState.SELECTED){
			topHalf.SetActive(true);
			bottomHalf.SetActive(true);
			lockObject.SetActive(false);
            screenshotObject.GetComponent<Renderer>().sharedMaterial = screenshotMaterialColor;
            openCloseTimerTarget = 0.0f;
		}

        // MoveTowards does not overshoot the target. At a deltaTime of 0.02 the step is 0.08, so a
        // move from 1 to 0 takes about 13 frames.
        openCloseTimer = Mathf.MoveTowards(openCloseTimer, openCloseTimerTarget, Time.deltaTime * openCloseSpeed);

        // The top and bottom halves get mirrored end values, -1.25 and +1.25, from the same curve
        // sample. At a timer of 0 both sit at y 0.
        topHalf.transform.localPosition = new Vector3(0.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 0.0f, -1.25f), 0.0f);
        bottomHalf.transform.localPosition = new Vector3(0.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 0.0f, 1.25f), 0.0f);
        // At a timer of 0 the description is fully opaque and at 1 it is invisible. The screenshot
        // fades only to 0.25, and the title, score and medals fade to 0.5.
        descriptionText.GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 1.0f, 0.0f));
        screenshotObject.GetComponent<Renderer>().sharedMaterial.color = new Color(1.0f, 1.0f, 1.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 1.0f, 0.25f));

        titleText.GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 1.0f, 0.5f));
        bestScoreNumber.GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 1.0f, 0.5f));
        bestScoreTitle.GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 1.0f, 0.5f));
        for (int k = 0; k < bestScoreMedals.Length; k++){
            bestScoreMedals[k].GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, Map.map(openCloseCurve.Evaluate(openCloseTimer), 0.0f, 1.0f, 1.0f, 0.5f));
        }


        if (currentScore == -1){
            bestScoreNumber.GetComponent<TextMesh>().text = "N/A";
        }
        else{
            // Works on a copy so that the medal checks below still see the real currentScore.
            int tempUpdatedCurrentScore = currentScore;
            if (tempUpdatedCurrentScore < 0){
                tempUpdatedCurrentScore = 0; // ie, catching negative scores in timed challenges.
            }
            // For example, a score of 42 with the unit "pts" shows "42 pts".
            bestScoreNumber.GetComponent<TextMesh>().text = tempUpdatedCurrentScore.ToString() + " " + bestScoreUnit;
        }


        //Determine medal:
        if ((currentScore >= medalScores[2] && scoreType == Challenge.ScoreType.HIGHSCORE) || (currentScore <= medalScores[2] && scoreType == Challenge.ScoreType.LOWSCORE)){
            // For LOWSCORE a negative score, including the -1 "no score" marker, passes every "<="
            // test, so this guard shows no medal instead of the top one.
            if (currentScore >= 0){
                // The top threshold was met, so only the highest medal object is shown.
                bestScoreMedals[3].SetActive(true);
                bestScoreMedals[2].SetActive(false);
                bestScoreMedals[1].SetActive(false);
                bestScoreMedals[0].SetActive(false);
            }
            else{
                bestScoreMedals[3].SetActive(false);
                bestScoreMedals[2].SetActive(false);
                bestScoreMedals[1].SetActive(false);
                bestScoreMedals[0].SetActive(true);
            }
        }
        else if ((currentScore >= medalScores[1] && scoreType == Challenge.ScoreType.HIGHSCORE) || (currentScore <= medalScores[1] && scoreType == Challenge.ScoreType.LOWSCORE)){
            // The middle threshold was met; a negative score falls to entry 0 as above.
            if (currentScore >= 0){
                bestScoreMedals[3].SetActive(false);
                bestScoreMedals[2].SetActive(true);
                bestScoreMedals[1].SetActive(false);
                bestScoreMedals[0].SetActive(false);
            }
            else{
                bestScoreMedals[3].SetActive(false);
                bestScoreMedals[2].SetActive(false);
                bestScoreMedals[1].SetActive(false);
                bestScoreMedals[0].SetActive(true);
            }
        }
        else if ((currentScore >= medalScores[0] && scoreType == Challenge.ScoreType.HIGHSCORE) || (currentScore <= medalScores[0] && scoreType == Challenge.ScoreType.LOWSCORE)){
            // Only the lowest threshold was met, so entry 1 is shown for a non-negative score.
            if (currentScore >= 0){
                bestScoreMedals[3].SetActive(false);
                bestScoreMedals[2].SetActive(false);
                bestScoreMedals[1].SetActive(true);
                bestScoreMedals[0].SetActive(false);
            }
            else{
                bestScoreMedals[3].SetActive(false);
                bestScoreMedals[2].SetActive(false);
                bestScoreMedals[1].SetActive(false);
                bestScoreMedals[0].SetActive(true);
            }
        }
        else{
            // No threshold was met, so entry 0 stands for no medal.
            bestScoreMedals[3].SetActive(false);
            bestScoreMedals[2].SetActive(false);
            bestScoreMedals[1].SetActive(false);
            bestScoreMedals[0].SetActive(true);
        }
    }
}
