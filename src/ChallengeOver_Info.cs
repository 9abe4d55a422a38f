/*
 * Runs the results overlay shown when a challenge ends. ShowChallengeInfoOverlay must be called
 * first: it freezes time, decides the medal, reward and best-score outcome, writes them into the
 * matching account, and hides or resets every visual. Update then steps through InfoState once
 * overlayOpen is set, each state advancing stateTimer from 0 to 1, then resetting it and moving
 * on: slide in, move the title, fade in labels, show score, bonus and best score, reveal each
 * earned medal, show the reward, and wait for confirm. EndChallenge restores time and loads the
 * challenge menu scene.
 */
using UnityEngine;

public class ChallengeOver_Info : MonoBehaviour
{
    /// <summary>
    /// Frame step used in place of Time.deltaTime, which is zero while Time.timeScale is 0; it is
    /// sampled once when the overlay opens and kept for the whole run.
    /// </summary>
    public float approximateDeltaTime;

    /// <summary>
    /// Update does nothing until ShowChallengeInfoOverlay sets this; no code here clears it, and
    /// the scene is left through EndChallenge instead.
    /// </summary>
    public bool overlayOpen;
    public enum InfoState
    {
        SLIDINGIN,
        CHALLENGETITLE,
        ELEMENTSAPPEAR,
        SCORE,
        BONUS,
        HIGHSCORE,
        BRONZEAPPEAR,
        SILVERAPPEAR,
        GOLDAPPEAR,
        REWARD,
        CONTROLS,
    }
    public enum InfoState2
    {
        SLIDINGIN,
        CHALLENGETITLE,
        SCORETITLE,
        SCORE,
        HIGHSCORETITLE,
        HIGHSCORE,
        MEDALSAPPEAR,
        BRONZEAPPEAR,
        SILVERAPPEAR,
        GOLDAPPEAR,
        REWARDTITLE,
        REWARD,
        CONTROLS,
    }

    public AnimationCurve slideInCurve;
    public AnimationCurve titleMoveCurve;
    
    public GameObject background;
    public TextMesh scoreTitleText;
    public TextMesh scoreValueText;
    public TextMesh bonusValueText;
    public GameObject newHighScoreText;

    public GameObject challengeTitle;

    public GameObject medalsTitle;
    /// <summary>
    /// emptyMedals, filledMedals and medalValues are parallel arrays indexed like medalScores: 0
    /// bronze, 1 silver, 2 gold. Loops run to emptyMedals.Length, so the other two need at least as
    /// many entries, and the medal states index 0 to 2 directly.
    /// </summary>
    public GameObject[] emptyMedals;
    public GameObject[] filledMedals;
    public TextMesh[] medalValues;
    public AnimationCurve medalAppearCurve;

    public TextMesh rewardTitleText;
    public TextMesh rewardText;

    public GameObject controls;

    public GrayscaleEffect grayscaleEffect;

    /// <summary>
    /// Set at open and read when REWARD finishes to decide whether dlsClue is activated.
    /// </summary>
    public bool gotAMedal;
    /// <summary>
    /// Written only during GOLDAPPEAR, from the gold threshold medalScores[2].
    /// </summary>
    public bool gotGold;

    public InfoState currentState;
    /// <summary>
    /// Progress through the current state, 0 to 1. Each frame it rises by approximateDeltaTime *
    /// stateSpeed, so a state lasts about 1 / stateSpeed overlay seconds, e.g. speed 1.5 gives
    /// about 0.67 s.
    /// </summary>
    float stateTimer;
    /// <summary>
    /// Set inside each state's branch after the timer step, so a state's first frame advances at
    /// the previous state's speed; the very first frame uses 0 and does not move.
    /// </summary>
    float stateSpeed;

    /// <summary>
    /// Computed at open, before the account score is overwritten, and read by the HIGHSCORE state
    /// to choose which best score to print.
    /// </summary>
    bool newHighScore;

    public DLS_Clue dlsClue;

    /// <summary>
    /// Must run once before the overlay animates. All account writes happen here, before any
    /// animation, so the best score and the -2 to -1 change are saved even if the player never
    /// reaches CONTROLS.
    /// </summary>
    public void ShowChallengeInfoOverlay()
    {
        // With challengeMatch set the sampled value is divided by 0.3, e.g. 0.005 s becomes about
        // 0.0167 s.
        approximateDeltaTime = Time.smoothDeltaTime;

        if (ChallengeMatch_Manager.challengeMatch)
        {
            approximateDeltaTime = approximateDeltaTime / 0.3f;
        }

        // Pauses game simulation while Update keeps running each frame, which is why the animation
        // steps by approximateDeltaTime.
        Time.timeScale = 0;
        overlayOpen = true;

        // Everything starts as fully transparent white so ELEMENTSAPPEAR and the medal states can
        // fade alpha up from 0.
        Color transparent = new Color(1, 1, 1, 0);

        for (int i = 0; i < emptyMedals.Length; i++)
        {
            emptyMedals[i].GetComponent<Renderer>().material.color = transparent;
            emptyMedals[i].transform.GetChild(0).GetComponent<Renderer>().material.color = transparent;
            filledMedals[i].GetComponent<Renderer>().material.color = transparent;
            filledMedals[i].transform.GetChild(0).GetComponent<Renderer>().material.color = transparent;
            medalValues[i].color = transparent;
            // Each label shows its threshold and unit, e.g. threshold 500 with unit "points" gives
            // "500 points".
            medalValues[i].text = ChallengeManager.currentChallenge.medalScores[i] + " " + ChallengeManager.currentChallenge.bestScoreUnit;
        }

        if (ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE)
        {
			scoreTitleText.text = ChallengeManager.currentChallenge.bestScoreUnit + ":\n" + LocalizationManager.gameTextHashTable["menu_bestscore"];
        }
        else
        {
			scoreTitleText.text = ChallengeManager.currentChallenge.bestScoreUnit + ":\n" + LocalizationManager.gameTextHashTable["menu_bestscore"];
        }

        // No reward is shown when none is configured, when the gold threshold is missed (below it
        // for high score, above it for low score), when the obstacle course was not completed, or
        // when the reward key is already stored as "1".
        if (ChallengeManager.currentChallenge.rewardText == string.Empty || 
            (((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) < ChallengeManager.currentChallenge.medalScores[2] && ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE) ||
            (((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) > ChallengeManager.currentChallenge.medalScores[2] && ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.LOWSCORE)) || 
            (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.OBSTACLECOURSE && !Globals.gameManager.obstacleCourseManager.courseCompleted) ||
            DataManager.Instance.GetString(ChallengeManager.currentChallenge.rewardKey, "0") == "1"))
        {
            rewardText.text = "---";
        }
        else
        {
			// The unlock phrase has its "<c>" marker replaced by the localized text stored under
			// rewardKey.
			rewardText.text = ((string)LocalizationManager.gameTextHashTable["inGame_unlock"]).Replace("<c>", (string)LocalizationManager.gameTextHashTable[ChallengeManager.currentChallenge.rewardKey]);
            // Marks the reward as granted, so on any later run the stored "1" routes to the "---"
            // branch above.
            DataManager.Instance.SetString(ChallengeManager.currentChallenge.rewardKey, "1");
        }

        // Every account whose name equals player 0's account name is updated; with no match
        // nothing is saved.
        for (int i = 0; i < AccountManager.accounts.Count; i++)
        {
            if (AccountManager.accounts[i].name == PlayerSelectionManager_V2.players[0].account.name)
            {
                bool medalObtained = false;

                if (ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE)
                {
                    // Bronze test on score plus bonus, inclusive: bronze at 100 with score 90 and
                    // bonus 10 gives 100 and earns it.
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) >= ChallengeManager.currentChallenge.medalScores[0])
                    {
                        medalObtained = true;
                    }
                }
                else
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) <= ChallengeManager.currentChallenge.medalScores[0])
                    {
                        medalObtained = true;
                    }
                }

                // An unfinished obstacle course earns no medal whatever the score.
                if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.OBSTACLECOURSE && !Globals.gameManager.obstacleCourseManager.courseCompleted)
                {
                    medalObtained = false;
                }

                if (medalObtained)
                {
                    // The challenge type's enum value is its index into challengeScores. On a
                    // medal, for types ordered before FIRETEAM, the next type's slot changes from
                    // -2 to -1 and is saved; any other value there is left alone.
                    if (ChallengeManager.currentChallenge.challengeType < Challenge.ChallengeType.FIRETEAM &&
                        AccountManager.accounts[i].challengeScores[((int)ChallengeManager.currentChallenge.challengeType) + 1] == -2)
                    {
                        AccountManager.accounts[i].challengeScores[((int)ChallengeManager.currentChallenge.challengeType) + 1] = -1;
                        AccountManager.SaveAccounts();
                    }
                }

                newHighScore = false;
                // A negative stored score means none was recorded yet, so any finish counts as
                // new.
                if (AccountManager.accounts[i].challengeScores[((int)ChallengeManager.currentChallenge.challengeType)] < 0)
                {
                    newHighScore = true;
                }

                // High-score challenges keep the larger total; low-score ones keep the smaller one.
                if (ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE)
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) > AccountManager.accounts[i].challengeScores[((int)ChallengeManager.currentChallenge.challengeType)])
                    {
                        newHighScore = true;
                    }
                }
                else
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) < AccountManager.accounts[i].challengeScores[((int)ChallengeManager.currentChallenge.challengeType)])
                    {
                        newHighScore = true;
                    }
                }

                if (newHighScore)
                {
                    // Stores score plus bonus; e.g. a low-score challenge with stored 45 and total
                    // 40 stores 40.
                    AccountManager.accounts[i].challengeScores[((int)ChallengeManager.currentChallenge.challengeType)] = ChallengeManager.challengeScore + ChallengeManager.challengeBonus;
                    AccountManager.SaveAccounts();
                }
            }
        }

        // Labels stay hidden until ELEMENTSAPPEAR fades them in.
        scoreTitleText.color = transparent;
        medalsTitle.GetComponent<TextMesh>().color = transparent;
        rewardTitleText.color = transparent;
        rewardText.color = transparent;

        // These start values equal the from values of the CHALLENGETITLE lerps, so the title and
        // the thin 12 by 2 background grow from there without a jump.
        challengeTitle.transform.localPosition = Vector3.zero;
        challengeTitle.transform.localScale = Vector3.one * 0.1f;

        background.transform.localScale = new Vector3(12, 2, 1);

        // Controls and value texts stay hidden or blank until their states fill them.
        controls.SetActive(false);

        scoreValueText.text = string.Empty;
        bonusValueText.text = string.Empty;

        grayscaleEffect.enabled = true;

        gotAMedal = false;
        
        // Same bronze test as the save step above, where an unfinished obstacle course also
        // counts as failure.
        if (ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE)
        {
            if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) >= ChallengeManager.currentChallenge.medalScores[0])
			{
                gotAMedal = true;
            }
        }
        else
        {
            if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) <= ChallengeManager.currentChallenge.medalScores[0])
            {
                gotAMedal = true;
            }
        }

        if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.OBSTACLECOURSE)
        {
            if (!Globals.gameManager.obstacleCourseManager.courseCompleted)
            {
                gotAMedal = false;
            }
        }

        // The title reflects gotAMedal, that is, at least bronze.
        if (!gotAMedal)
        {
			challengeTitle.GetComponent<TextMesh>().text = (string)LocalizationManager.gameTextHashTable["menu_challengefailed"];
        }
        else
        {
			challengeTitle.GetComponent<TextMesh>().text = (string)LocalizationManager.gameTextHashTable["inGame_challengecomplete"];
        }
    }

    /// <summary>
    /// Runs only while overlayOpen. Each branch sets its speed, draws from stateTimer, and on
    /// reaching 1 resets the timer to 0 and moves on; states with nothing to show jump ahead in the
    /// same frame with the timer at 0.
    /// </summary>
    void Update()
    {
        if (overlayOpen)
        {
            // MoveTowards caps at 1, so each state's >= 1 test fires once; e.g. speed 0.8 with a
            // 0.0167 step needs about 75 frames.
            stateTimer = Mathf.MoveTowards(stateTimer, 1, approximateDeltaTime * stateSpeed);

            if (currentState == InfoState.SLIDINGIN)
            {
                stateSpeed = 0.8f;
                // Map.map gets the curve value with ranges 0 to 1 and -20 to 0; its result is the
                // panel's x, bringing it in from the left.
                transform.position = new Vector3(Map.map(slideInCurve.Evaluate(stateTimer), 0, 1, -20, 0), 0, 0);
                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.CHALLENGETITLE;
                }
            }
            else if (currentState == InfoState.CHALLENGETITLE)
            {
                stateSpeed = 1.75f;

                // All three lerps share one curve value, so the title's rise to y 2.25, its shrink
                // to 0.075 and the background's growth from height 2 to 7 finish together.
                challengeTitle.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0, 2.25f, 0), titleMoveCurve.Evaluate(stateTimer));
                challengeTitle.transform.localScale = Vector3.Lerp(Vector3.one * 0.1f, Vector3.one * 0.075f, titleMoveCurve.Evaluate(stateTimer));
                background.transform.localScale = Vector3.Lerp(new Vector3(12, 2, 1), new Vector3(12, 7, 1), titleMoveCurve.Evaluate(stateTimer));

                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.ELEMENTSAPPEAR;
                }
            }
            else if (currentState == InfoState.ELEMENTSAPPEAR)
            {
                stateSpeed = 1.5f;

                // The alpha range ends at timer 0.8 while the state ends at 1, so the labels reach
                // full opacity before moving on.
                Color c = new Color(1, 1, 1, Map.map(stateTimer, 0, 0.8f, 0, 1));

                scoreTitleText.color = c;
                rewardTitleText.color = c;
                medalsTitle.GetComponent<TextMesh>().color = c;
                
                // Only the empty medal outlines and threshold labels appear here; filled medals
                // stay hidden until their own states.
                for (int i = 0; i < emptyMedals.Length; i++)
                {
                    emptyMedals[i].GetComponent<Renderer>().material.color = c;
                    emptyMedals[i].transform.GetChild(0).GetComponent<Renderer>().material.color = c;
                    medalValues[i].color = c;
                }

                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.SCORE;
                }
            }
            else if (currentState == InfoState.SCORE)
            {
                stateSpeed = 1.5f;
                // The raw score alone; the bonus is shown by the next state.
                scoreValueText.text = ChallengeManager.challengeScore.ToString();
                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.BONUS;
                }
            }
            else if (currentState == InfoState.BONUS)
            {
                stateSpeed = 1.5f;
                // With no positive bonus the state is skipped in the same frame, without waiting.
                if (ChallengeManager.challengeBonus <= 0)
                {
                    stateTimer = 0;
                    currentState = InfoState.HIGHSCORE;
                }
                else
                {
                    bonusValueText.text = "+" + ChallengeManager.challengeBonus.ToString() + " " + LocalizationManager.gameTextHashTable["inGame_bonus"];
                    if (stateTimer >= 1)
                    {
                        stateTimer = 0;
                        currentState = InfoState.HIGHSCORE;
                    }
                }
            }
            else if (currentState == InfoState.HIGHSCORE)
            {
                stateSpeed = 1.5f;

                // Read from player 0's account; on a new best the branch below prints this run's
                // total instead of this value.
                int savedHighScore = PlayerSelectionManager_V2.players[0].account.challengeScores[((int)ChallengeManager.currentChallenge.challengeType)];

                if (newHighScore)
                    {
                        newHighScoreText.SetActive(true);
                        // Two lines: this run's score, then the best, which is now score plus
                        // bonus.
                        scoreValueText.text = ChallengeManager.challengeScore.ToString() + "\n" +
                                             (ChallengeManager.challengeScore + ChallengeManager.challengeBonus).ToString();
                    }
                    else
                    {
                        if (savedHighScore < 0)
                        {
                            // No stored best yet.
                            scoreValueText.text = ChallengeManager.challengeScore.ToString() + "\nNone";
                        }
						else
						{
                            scoreValueText.text = ChallengeManager.challengeScore.ToString() + "\n" + savedHighScore.ToString();
						}
                    }

                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.BRONZEAPPEAR;
                }
            }
            else if (currentState == InfoState.BRONZEAPPEAR)
            {
                stateSpeed = 1.5f;

                // Same bronze test as at open; a miss jumps straight to REWARD.
                bool gotBronze = false;

                if (ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE)
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) >= ChallengeManager.currentChallenge.medalScores[0])
                    {
                        gotBronze = true;
                    }
                }
                else
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) <= ChallengeManager.currentChallenge.medalScores[0])
                    {
                        gotBronze = true;
                    }
                }

                if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.OBSTACLECOURSE)
                {
                    if (!Globals.gameManager.obstacleCourseManager.courseCompleted)
                    {
                        gotBronze = false;
                    }
                }

                // After the jump the drawing below still runs once with stateTimer 0, leaving the
                // filled medal at alpha 0.
                if (!gotBronze)
                {
                    stateTimer = 0;
                    currentState = InfoState.REWARD;
                }

                Color c = new Color(1,1,1, stateTimer);

                // The medal shrinks from 1.5 toward 0.666 along medalAppearCurve while its alpha
                // follows the timer linearly.
                filledMedals[0].transform.localScale = Vector3.one * Map.map(medalAppearCurve.Evaluate(stateTimer), 0, 1, 1.5f, 0.666f);
                filledMedals[0].GetComponent<Renderer>().material.color = c;
                filledMedals[0].transform.GetChild(0).GetComponent<Renderer>().material.color = c;

                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.SILVERAPPEAR;
                }
            }
            else if (currentState == InfoState.SILVERAPPEAR)
            {
                stateSpeed = 1.5f;

                // No obstacle-course check is needed here: this state is reached only after the
                // bronze test passed.
                bool gotSilver = false;

                if (ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE)
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) >= ChallengeManager.currentChallenge.medalScores[1])
                    {
                        gotSilver = true;
                    }
                }
                else
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) <= ChallengeManager.currentChallenge.medalScores[1])
                    {
                        gotSilver = true;
                    }
                }

                if (!gotSilver)
                {
                    stateTimer = 0;
                    currentState = InfoState.REWARD;
                }

                Color c = new Color(1, 1, 1, stateTimer);

                filledMedals[1].transform.localScale = Vector3.one * Map.map(medalAppearCurve.Evaluate(stateTimer), 0, 1, 1.5f, 0.666f);
                filledMedals[1].GetComponent<Renderer>().material.color = c;
                filledMedals[1].transform.GetChild(0).GetComponent<Renderer>().material.color = c;

                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.GOLDAPPEAR;
                }
            }
            else if (currentState == InfoState.GOLDAPPEAR)
            {
                stateSpeed = 1.5f;

                // Gold uses medalScores[2], the same threshold the reward condition checks.
                gotGold = false;

                if (ChallengeManager.currentChallenge.scoreType == Challenge.ScoreType.HIGHSCORE)
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) >= ChallengeManager.currentChallenge.medalScores[2])
                    {
                        gotGold = true;
                    }
                }
                else
                {
                    if ((ChallengeManager.challengeScore + ChallengeManager.challengeBonus) <= ChallengeManager.currentChallenge.medalScores[2])
                    {
                        gotGold = true;
                    }
                }

                if (!gotGold)
                {
                    stateTimer = 0;
                    currentState = InfoState.REWARD;
                }

                Color c = new Color(1, 1, 1, stateTimer);

                filledMedals[2].transform.localScale = Vector3.one * Map.map(medalAppearCurve.Evaluate(stateTimer), 0, 1, 1.5f, 0.666f);
                filledMedals[2].GetComponent<Renderer>().material.color = c;
                filledMedals[2].transform.GetChild(0).GetComponent<Renderer>().material.color = c;

                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.REWARD;
                }
            }
            else if (currentState == InfoState.REWARD)
            {
                stateSpeed = 1.5f;

                // Reached after gold, or early from any missed medal; the reward text fades in and
                // shrinks from 0.2 toward 0.075.
                Color c = new Color(1, 1, 1, stateTimer);

                rewardText.color = c;

                rewardText.transform.localScale = Vector3.one * Map.map(medalAppearCurve.Evaluate(stateTimer), 0, 1, 0.2f, 0.075f);

                if (stateTimer >= 1)
                {
                    stateTimer = 0;
                    currentState = InfoState.CONTROLS;

                    // The state changes in this same block, so Activate is called at most once per
                    // run.
                    if (gotAMedal)
                    {
                        dlsClue.Activate();
                    }
                }
            }
            else if (currentState == InfoState.CONTROLS)
			{
				controls.SetActive(true);

				// Height over width: 0.5625 is 16:9 and 0.8 is 5:4, which Map.map pairs with x 8.5
				// and 6.25, moving the controls inward on squarer screens.
				float screenRatio = (float)Screen.height / (float)Screen.width;

				controls.transform.localPosition = new Vector3(Map.map(screenRatio, 0.5625f, 0.8f, 8.5f, 6.25f), -7.1f, 0);

                // Either the A button through InputSurrogate or the space key ends the challenge.
                if (InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A))
                {
                    EndChallenge();
                }
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    EndChallenge();
                }
            }
            
		}
    }

    public void EndChallenge()
    {
        // Time.timeScale persists across scene loads, so it is restored before loading or the next
        // scene would start paused.
        Time.timeScale = 1;

        Application.LoadLevel("LoadChallengeMenu");
    }
}
