/*
 * Runs a three-stage menu (choose an account, choose a challenge, confirm it) from a per-frame
 * Update that reads keyboard and controller input, slides a wrap-around carousel of challenge
 * boxes, picks medal materials from the selected account's stored scores and fills the detail
 * texts. Start loads the accounts, restores the previous account and box when returning from a
 * challenge, and hides the menu when there are no accounts. Confirming calls LoadChallenge, which
 * writes the match setup into static fields of other managers and loads the arena scene. The
 * static comingFromChallenge flag carries over to the next Start of this menu, so the return trip
 * saves data and reopens on challenge selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ChallengeMenu_Manager.cs
/// Created 5/9/2016.
/// This handles all logic for the challenge menu.
/// </summary>

public class ChallengeMenu_Manager : MonoBehaviour
{
	/// <summary>
	/// Current stage of the menu; A or Space moves it forward a stage, B moves it back one.
	/// </summary>
	public MenuState currentState;
	/// <summary>
	/// Index into AccountManager.accounts whose scores, medals and name are shown; the left and
	/// right inputs wrap it around the list during account selection.
	/// </summary>
	public int currentlySelectedAccount;
	public GameObject challengeBoxRoot;
	/// <summary>
	/// Parallel to miniMedals and to each account's challengeScores: box i uses medal i and score
	/// i, so both must have at least as many entries as this array.
	/// </summary>
	public GameObject[] challengeBoxes;
	/// <summary>
	/// Index of the focused box; it wraps from the last box to the first and back, and also picks
	/// the medal that is enlarged and the texts that are shown.
	/// </summary>
	public int currentlySelectedBox;
	public GameObject[] miniMedals;
	public GameObject accountNameText;
	public GameObject fader1, fader2;
	public PlayerBox_ScrollArrow leftArrow, rightArrow;
	/// <summary>
	/// Index 0 is shown for a score of -2, 1 for no medal, and 2 to 4 for reaching medalScores[0],
	/// [1] and [2] in turn.
	/// </summary>
	public Material[] medalMaterials;
	public GameObject blade;
	/// <summary>
	/// Units per second for bladeTimer, so a full move from 0 to 1 takes about a third of a second.
	/// </summary>
	private float bladeTimerSpeed = 3f;
	public TextMesh objectiveText;
	public TextMesh challengeTitleText;
	public TextMesh[] goalTexts;
	public TextMesh rewardText, rewardTitleText;
	public AnimationCurve bladeCurve;
	/// <summary>
	/// Runs from 0 to 1 and is fed through bladeCurve to place the blade between bladePosition1 and
	/// bladePosition2.
	/// </summary>
	private float bladeTimer;
	public Vector3 bladePosition1, bladePosition2;
	public AnimationCurve slideCurve;
	/// <summary>
	/// Set to -1 or 1 when the box selection moves and eased back to 0 at slideTimerSpeed, which
	/// takes 0.25 s; all menu input waits until it is exactly 0.
	/// </summary>
	private float slideTimer;
	private float slideTimerTarget;
	private float slideTimerSpeed = 4f;
	private bool leftPressed;
	/// <summary>
	/// Hold-to-repeat countdown for the stick: the first push fires at once, then a new press fires
	/// every 0.4 s while it is held.
	/// </summary>
	private float leftPressedTimer;
	private bool rightPressed;
	private float rightPressedTimer;
	/// <summary>
	/// Static, so it keeps its value across scene loads: LoadChallenge sets it and the next Start
	/// of this menu reads it.
	/// </summary>
	public static bool comingFromChallenge;
	public GameObject noAccountsExistObject;
	/// <summary>
	/// Set by Start when the account list is empty; Update then returns at once, because it indexes
	/// accounts[currentlySelectedAccount] on every frame.
	/// </summary>
	public bool noAccountsExist;
	public GameObject chooseAccountTitle;
	public AnimationCurve accountSelectorMotionCurve;
	/// <summary>
	/// Eases toward 1 during account selection and toward 0 otherwise, moving the account name and
	/// title and fading the title.
	/// </summary>
	private float accountSelectorMotionTimer;
	public GameObject transparentOverlay;
	
	public enum MenuState
	{
		ACCOUNTSELECTION,
		CHALLENGESELECTION,
		CHALLENGECONFIRMATION
	}
	
	/// <summary>
	/// Its steps run in order: save when returning, load the accounts, clear the challenge-match
	/// flag, then either hide the menu or restore the earlier selection.
	/// </summary>
	void Start ()
	{
		if (comingFromChallenge == true)
		{
			// Runs only on the return from a challenge scene, before the accounts are reloaded
			// below.
			DataManager.Instance.Save();
		}
		
		AccountManager.LoadAccounts();
		// LoadChallenge sets this flag only for team challenges, so clearing it here makes every
		// visit to the menu start with it off.
		ChallengeMatch_Manager.challengeMatch = false;
		
		if (AccountManager.accounts.Count == 0)
		{
			noAccountsExistObject.SetActive(true);
			
			// With no accounts, every box and medal is hidden, along with the arrows and titles,
			// and only the no-accounts object stays visible.
			for (int i = 0; i < challengeBoxes.Length; i++){
				challengeBoxes[i].SetActive(false);
				miniMedals[i].SetActive(false);
			}
			
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(false);
			accountNameText.SetActive(false);
			chooseAccountTitle.SetActive(false);
			noAccountsExist = true;
		}
		else
		{
			// Takes ChallengeManager.accountNumber only when it is a valid index; with 2 accounts
			// and an accountNumber of 3, the loop never matches and the selection keeps its
			// earlier value.
			for (int i = 0; i < AccountManager.accounts.Count; i++)
			{
				if (ChallengeManager.accountNumber == i)
				{
					currentlySelectedAccount = i;
				}
			}

			if (comingFromChallenge == true)
			{
				currentState = MenuState.CHALLENGESELECTION;
				// Casts the challenge type to a box index, so the boxes must be ordered the same
				// way as the ChallengeType values for the menu to reopen on the challenge just
				// played.
				currentlySelectedBox = (int)ChallengeManager.currentChallenge.challengeType;
			}
		}
	}
	
	/// <summary>
	/// Zero means no controller; input reads use the number minus one, so controller 1 is read as
	/// index 0.
	/// </summary>
	public static int currentControllerNumber = 0;
	
	/// <summary>
	/// Rewrites every score of every account: index 0 becomes -1 and the rest become -2. Update
	/// never locks box 0, so the first challenge stays playable with no score and every other
	/// challenge goes back to locked.
	/// </summary>
	public void ResetChallengeStats()
	{
		for (int i = 0; i < AccountManager.accounts.Count; i++)
		{
			for (int j = 0; j < AccountManager.accounts[i].challengeScores.Length; j++)
			{
				if (j == 0)
				{
					AccountManager.accounts[i].challengeScores[j] = -1;
				}
				else
				{
					AccountManager.accounts[i].challengeScores[j] = -2;
				}
			}
		}
		
		// The scores are written out before the five stored keys below are deleted.
		AccountManager.SaveAccounts();
		
		DataManager.Instance.DeleteKey("color_glitter");
		DataManager.Instance.DeleteKey("color_toxic");
		DataManager.Instance.DeleteKey("color_strobe");
		DataManager.Instance.DeleteKey("color_gold");
		DataManager.Instance.DeleteKey("color_fire");
	}

	/// <summary>
	/// Each frame it places the boxes, reads input (only once the slide has settled), updates the
	/// medals and texts, and then animates the blade and the account selector for the current
	/// stage.
	/// </summary>
	void Update ()
	{
		if (noAccountsExist == true)
		{
			return;
		}
		
		slideTimer = Mathf.MoveTowards(slideTimer, 0, Time.deltaTime * slideTimerSpeed);
		
		// Offsets the whole carousel by the slide curve mapped from the range -1..1 to -5.5..5.5,
		// which is one box spacing; the boxes jump to their new slots at once and this offset
		// eases them back to -0.5 on the x axis.
		challengeBoxRoot.transform.localPosition = new Vector3(-0.5f + Map.map(slideCurve.Evaluate(slideTimer), -1f, 1f, -5.5f, 5.5f), 0f, 0f);
		
		for (int i = 0; i < challengeBoxes.Length; i++)
		{
			// Box 0 is never locked, whatever its score; any other box with a score of -2 is
			// locked and keeps its previous currentScore.
			if (i > 0 && AccountManager.accounts[currentlySelectedAccount].challengeScores[i] == -2)
			{
				challengeBoxes[i].GetComponent<ChallengeMenu_Box>().currentState = ChallengeMenu_Box.BoxState.LOCKED;
				
				// Only the focused locked box shows its lock text; unfocused locked boxes show
				// question marks.
				if (currentlySelectedBox == i)
				{
					challengeBoxes[i].GetComponent<ChallengeMenu_Box>().lockText.SetActive(true);
					challengeBoxes[i].GetComponent<ChallengeMenu_Box>().lockQuestionMarks.SetActive(false);
				}
				else
				{
					challengeBoxes[i].GetComponent<ChallengeMenu_Box>().lockText.SetActive(false);
					challengeBoxes[i].GetComponent<ChallengeMenu_Box>().lockQuestionMarks.SetActive(true);
				}
			}
			else
			{
				// A box shows as selected only during challenge selection or confirmation; while
				// an account is being chosen, every unlocked box shows as unselected.
				if (i == currentlySelectedBox && (currentState == MenuState.CHALLENGESELECTION || currentState == MenuState.CHALLENGECONFIRMATION))
				{
					challengeBoxes[i].GetComponent<ChallengeMenu_Box>().currentState = ChallengeMenu_Box.BoxState.SELECTED;
				}
				else
				{
					challengeBoxes[i].GetComponent<ChallengeMenu_Box>().currentState = ChallengeMenu_Box.BoxState.UNSELECTED;
				}
				
				challengeBoxes[i].GetComponent<ChallengeMenu_Box>().currentScore = AccountManager.accounts[currentlySelectedAccount].challengeScores[i];
			}
			
			// Wraps each box's slot so the carousel loops. With 8 boxes and box 0 selected, box 7
			// has an offset of 7, which is more than 8-4=4, so it becomes -1 and sits left of the
			// selection; box 4 stays at 4 and box 5 becomes -3.
			int offset = i-currentlySelectedBox;
			
			if (offset < -4)
			{
				offset += challengeBoxes.Length;
			}
			else if (offset > challengeBoxes.Length-4)
			{
				offset -= challengeBoxes.Length;
			}
			
			// Slots are 5.5 units apart, the same distance as the slide offset range used above.
			challengeBoxes[i].transform.localPosition = new Vector3(offset*5.5f, 0f, 0f);
		}
		
		//Read Controller Input
		if (currentControllerNumber > 0)
		{
			// Cleared on every frame so that a stick press acts on just one frame.
			leftPressed = false;
			
			if (InputSurrogate.Instance.GetAxis(currentControllerNumber - 1, ControlAxes.LeftHorizontal) < -0.5f)
			{
				leftPressedTimer -= Time.deltaTime;
				
				if (leftPressedTimer <= 0f)
				{
					leftPressed = true;
					leftPressedTimer = 0.4f;
				}
			}
			else
			{
				// Letting go of the stick resets the countdown, so the next push fires on its
				// first frame.
				leftPressedTimer = 0f;
			}
			
			rightPressed = false;
			
			if (InputSurrogate.Instance.GetAxis(currentControllerNumber - 1, ControlAxes.LeftHorizontal) > 0.5f)
			{
				rightPressedTimer -= Time.deltaTime;
				
				if (rightPressedTimer <= 0f)
				{
					rightPressed = true;
					rightPressedTimer = 0.4f;
				}
			}
			else
			{
				rightPressedTimer = 0f;
			}
		}
		
		// The account switch, the box switch, the A and B buttons and the vertical stick are all
		// ignored until the slide animation has come to rest.
		if (slideTimer == 0f)
		{
			// These branches are else-if, so left wins when left and right come on the same frame,
			// and a move blocks the buttons on that frame.
			if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow) || leftPressed == true)
			{
				if (currentState == MenuState.CHALLENGESELECTION)
				{
					currentlySelectedBox--;
					
					if (currentlySelectedBox < 0)
					{
						currentlySelectedBox = challengeBoxes.Length-1;
					}

					// A slide value of -1 starts the carousel one spacing to the left of its rest
					// point, and it eases back from there.
					slideTimer = -1f;
				}
				else if (currentState == MenuState.ACCOUNTSELECTION)
				{
					currentlySelectedAccount--;
					
					if (currentlySelectedAccount < 0)
					{
						currentlySelectedAccount = AccountManager.accounts.Count-1;
					}
					
					// Pulses the arrow by setting its size; the arrow's own code handles the rest.
					leftArrow.currentSize = 0.2f;
				}
			}
			else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) || rightPressed == true)
			{
				if (currentState == MenuState.CHALLENGESELECTION)
				{
					currentlySelectedBox++;
					
					if (currentlySelectedBox >= challengeBoxes.Length)
					{
						currentlySelectedBox = 0;
					}

					slideTimer = 1f;
				}
				else if (currentState == MenuState.ACCOUNTSELECTION)
				{
					currentlySelectedAccount++;
					
					if (currentlySelectedAccount >= AccountManager.accounts.Count)
					{
						currentlySelectedAccount = 0;
					}
					
					rightArrow.currentSize = 0.2f;
				}
			}
			else if (InputSurrogate.Instance.GetButtonDown(currentControllerNumber - 1, ControlButtons.A) || Input.GetKeyDown(KeyCode.Space))
			{
				if (currentState == MenuState.ACCOUNTSELECTION)
				{
					currentState = MenuState.CHALLENGESELECTION;
				}
				else if (currentState == MenuState.CHALLENGESELECTION)
				{
					// The box state was set earlier this frame, so a locked box can be focused but
					// never confirmed.
					if (challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().currentState == ChallengeMenu_Box.BoxState.SELECTED)
					{
						currentState = MenuState.CHALLENGECONFIRMATION;
					}
				}
				else if (currentState == MenuState.CHALLENGECONFIRMATION)
				{
					// Confirming a second time starts the challenge named by the focused box.
					LoadChallenge(challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().challengeType);
				}
			}
			else if (InputSurrogate.Instance.GetButtonDown(currentControllerNumber - 1, ControlButtons.B))
			{
				if (currentState == MenuState.CHALLENGESELECTION)
				{
					currentState = MenuState.ACCOUNTSELECTION;
				}
				else if (currentState == MenuState.CHALLENGECONFIRMATION)
				{
					currentState = MenuState.CHALLENGESELECTION;
				}
			}
			
			// Pushing the stick up moves from account selection to challenge selection, and
			// pulling it down moves back.
			if (InputSurrogate.Instance.GetAxis(currentControllerNumber - 1, ControlAxes.LeftVertical) > 0.5f && currentState == MenuState.ACCOUNTSELECTION)
			{
				currentState = MenuState.CHALLENGESELECTION;
			}
			
			if (InputSurrogate.Instance.GetAxis(currentControllerNumber - 1, ControlAxes.LeftVertical) < -0.5f && currentState == MenuState.CHALLENGESELECTION)
			{
				currentState = MenuState.ACCOUNTSELECTION;
			}
		}
		
		accountNameText.GetComponent<TextMesh>().text = AccountManager.accounts[currentlySelectedAccount].name;
		
		for (int i = 0; i < challengeBoxes.Length; i++)
		{
			// Medal tier from best score: higher is better for HIGHSCORE and lower for LOWSCORE.
			// medalScores[2] is the top tier; scores below 0 never earn a medal, and a locked
			// score (-2) shows its own material.
			var bestScore = AccountManager.accounts[currentlySelectedAccount].challengeScores[i];
			
			// Tiers are tested from the top down and the first match wins. For a HIGHSCORE box
			// with medalScores {10, 20, 30}, a best of 25 fails 30 and passes 20, so it gets
			// medalMaterials[3]; a best of -1 fails every test and gets medalMaterials[1].
			if (bestScore == -2)
			{
				miniMedals[i].GetComponent<Renderer>().material = medalMaterials[0];
			}
			else if ((bestScore >= challengeBoxes[i].GetComponent<ChallengeMenu_Box>().medalScores[2] && challengeBoxes[i].GetComponent<ChallengeMenu_Box>().scoreType == Challenge.ScoreType.HIGHSCORE || bestScore <= challengeBoxes[i].GetComponent<ChallengeMenu_Box>().medalScores[2] && challengeBoxes[i].GetComponent<ChallengeMenu_Box>().scoreType == Challenge.ScoreType.LOWSCORE) && bestScore >= 0)
			{
				miniMedals[i].GetComponent<Renderer>().material = medalMaterials[4];
			}
			else if ((bestScore >= challengeBoxes[i].GetComponent<ChallengeMenu_Box>().medalScores[1] && challengeBoxes[i].GetComponent<ChallengeMenu_Box>().scoreType == Challenge.ScoreType.HIGHSCORE || bestScore <= challengeBoxes[i].GetComponent<ChallengeMenu_Box>().medalScores[1] && challengeBoxes[i].GetComponent<ChallengeMenu_Box>().scoreType == Challenge.ScoreType.LOWSCORE) && bestScore >= 0)
			{
				miniMedals[i].GetComponent<Renderer>().material = medalMaterials[3];
			}
			else if ((bestScore >= challengeBoxes[i].GetComponent<ChallengeMenu_Box>().medalScores[0] && challengeBoxes[i].GetComponent<ChallengeMenu_Box>().scoreType == Challenge.ScoreType.HIGHSCORE || bestScore <= challengeBoxes[i].GetComponent<ChallengeMenu_Box>().medalScores[0] && challengeBoxes[i].GetComponent<ChallengeMenu_Box>().scoreType == Challenge.ScoreType.LOWSCORE) && bestScore >= 0)
			{
				miniMedals[i].GetComponent<Renderer>().material = medalMaterials[2];
			}
			else
			{
				miniMedals[i].GetComponent<Renderer>().material = medalMaterials[1];
			}

			if (currentlySelectedBox == i)
			{
				// The focused medal grows toward 1.025 and the others shrink toward 0.75, at 2
				// units per second.
				miniMedals[i].transform.localScale = Vector3.MoveTowards(miniMedals[i].transform.localScale, Vector3.one * 1.025f, Time.deltaTime * 2f);
			}
			else
			{
				miniMedals[i].transform.localScale = Vector3.MoveTowards(miniMedals[i].transform.localScale, Vector3.one * 0.75f, Time.deltaTime * 2f);
			}
		}
		
		//Link Texts
		challengeTitleText.text = (string)LocalizationManager.gameTextHashTable["menu_details"];
		// Builds the key as "menu_" + title + "desc"; a Hashtable returns null for a missing key,
		// so the Replace call would throw a NullReferenceException.
		objectiveText.text = ((string)LocalizationManager.gameTextHashTable["menu_" + challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().title + "desc"]).Replace("<br>", "\n");
		
		for (int i = 0; i < goalTexts.Length; i++)
		{
			// Goal line i reads medalScores[i], so goalTexts must not have more entries than
			// medalScores.
			goalTexts[i].text = challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().medalScores[i].ToString() + " " + challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().bestScoreUnit;
		}
		
      	// An empty rewardText shows "---"; otherwise the "menu_unlock" string has its "<c>" filled
      	// with the localized text stored under the box's rewardKey.
      	if (challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().rewardText == string.Empty)
		{
			rewardText.text = "---";
		}
		else
		{
			rewardText.text = ((string)LocalizationManager.gameTextHashTable["menu_unlock"]).Replace("<c>", (string)LocalizationManager.gameTextHashTable[challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().rewardKey]);
		}

		rewardTitleText.text = (string)LocalizationManager.gameTextHashTable["menu_goldmedalreward"];
		
		//UI Animation
		if (currentState == MenuState.ACCOUNTSELECTION)
		{
			// Pulses the account name between a scale of 0.1 and 0.12 while an account is being
			// chosen.
			accountNameText.transform.localScale = Vector3.one * Map.map(Mathf.Sin(Time.time*5f), -1f, 1f, 0.1f, 0.12f);
			fader1.SetActive(false);
			leftArrow.gameObject.SetActive(true);
			rightArrow.gameObject.SetActive(true);
			bladeTimer = Mathf.MoveTowards(bladeTimer, 0f, Time.deltaTime * bladeTimerSpeed);
			accountSelectorMotionTimer = Mathf.MoveTowards(accountSelectorMotionTimer, 1, Time.deltaTime*4f);
			transparentOverlay.SetActive(true);
		}
		else if (currentState == MenuState.CHALLENGESELECTION)
		{
			accountNameText.transform.localScale = Vector3.one*0.1f;
			fader1.SetActive(false);
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(false);
			bladeTimer = Mathf.MoveTowards(bladeTimer, 0f, Time.deltaTime * bladeTimerSpeed);
			accountSelectorMotionTimer = Mathf.MoveTowards(accountSelectorMotionTimer, 0f, Time.deltaTime*4f);
			transparentOverlay.SetActive(false);
		}
		else if (currentState == MenuState.CHALLENGECONFIRMATION)
		{
			accountNameText.transform.localScale = Vector3.one*0.1f;
			fader1.SetActive(true);
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(false);
			// The blade moves toward bladePosition2 only during confirmation, and goes back toward
			// bladePosition1 at every other stage.
			bladeTimer = Mathf.MoveTowards(bladeTimer, 1f, Time.deltaTime * bladeTimerSpeed);
			// Set straight to 0 rather than eased, so the selector jumps to its resting pose on
			// confirmation.
			accountSelectorMotionTimer = 0f;
			transparentOverlay.SetActive(false);
		}
		
		blade.transform.localPosition = Vector3.Lerp(bladePosition1, bladePosition2, bladeCurve.Evaluate(bladeTimer));
		// Both y positions come from the same curve value; the title's alpha equals that value
		// too, so the title fades out as the account stage is left.
		accountNameText.transform.localPosition = new Vector3(-2.413f, Map.map(accountSelectorMotionCurve.Evaluate(accountSelectorMotionTimer), 1f, 0f, 4.6f, 4.91f), 0f);
		chooseAccountTitle.transform.localPosition = new Vector3(-2.41f, Map.map(accountSelectorMotionCurve.Evaluate(accountSelectorMotionTimer), 1f, 0f, 5.4f, 5.05f), 0f);
		chooseAccountTitle.GetComponent<TextMesh>().color = new Color(1,1,1,accountSelectorMotionCurve.Evaluate(accountSelectorMotionTimer));
	}
	
	/// <summary>
	/// Writes the whole match setup into static fields of other managers and then loads the arena.
	/// The human player always comes first in a new player list; each challenge type then sets the
	/// game mode, the arena and any AI players. A type that no branch matches leaves the earlier
	/// mode and arena values unchanged.
	/// </summary>
	public void LoadChallenge(Challenge.ChallengeType challengeType)
	{
		fader2.SetActive(true);
		// Team colours are reset on every call; the team challenges then replace team 2's colour
		// with their own.
		ColorManager.team1Color = TeamColor.RED;
		ColorManager.team2Color = TeamColor.BLUE;
		
		PlayerSelectionManager_V2.players = new List<PlayerData>();
		
		PlayerData pd1 = new PlayerData(false, 0, currentControllerNumber, 0);
		pd1.teamColor = ColorManager.team1Color;
		pd1.account = AccountManager.accounts[currentlySelectedAccount];
		PlayerSelectionManager_V2.players.Add(pd1);
		
		// Score and bonus start at zero for every challenge; the team branches clear the score
		// again.
		ChallengeManager.challengeBonus = 0;
		ChallengeManager.challengeScore = 0;
		
		if (challengeType == Challenge.ChallengeType.TARGETPRACTICE)
		{
			GameModeManager.gameMode = GameModeManager.GameMode.TIMED;
			GameTimerManager.gameLength = 60f;
			ArenaManager.arenaName = "0024_TargetArena";
		}
		else if (challengeType == Challenge.ChallengeType.OBSTACLECOURSE)
		{
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			NumGoalsToWinManager.numGoalsToWin = 99;
			ArenaManager.arenaName = "0025_ObstacleCourse";
		}
		else if (challengeType == Challenge.ChallengeType.SHOOTOUT)
		{
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			NumGoalsToWinManager.numGoalsToWin = 99;
			ArenaManager.arenaName = "0026_ShootoutArena";
			
			// Shootout adds one AI player on team 2 with a blank account and sets every skill to
			// 2.
			PlayerData pd2 = new PlayerData(true, 2, -1, 1);
			pd2.teamColor = ColorManager.team2Color;
			pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
			PlayerSelectionManager_V2.players.Add(pd2);
			
			// The skill arrays are created again with two entries; the team challenges below fill
			// [0] and [1] separately.
			AIDifficultyManager.skill_aggression = new int[2];
			AIDifficultyManager.skill_agility = new int[2];
			AIDifficultyManager.skill_goaltending = new int[2];
			AIDifficultyManager.skill_shooting = new int[2];
			
			for (int i = 0; i < AIDifficultyManager.skill_aggression.Length; i++)
			{
				AIDifficultyManager.skill_aggression[i] = 2;
				AIDifficultyManager.skill_agility[i] = 2;
				AIDifficultyManager.skill_goaltending[i] = 2;
				AIDifficultyManager.skill_shooting[i] = 2;
			}
		}
		else if (challengeType == Challenge.ChallengeType.GOALIEPRACTICE)
		{
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			NumGoalsToWinManager.numGoalsToWin = 99;
			ArenaManager.arenaName = "0027_GoalieArena";
			
			PlayerData pd2 = new PlayerData(true, 2, -1, 1);
			pd2.teamColor = ColorManager.team2Color;
			pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
			PlayerSelectionManager_V2.players.Add(pd2);
			
			AIDifficultyManager.skill_aggression = new int[2];
			AIDifficultyManager.skill_agility = new int[2];
			AIDifficultyManager.skill_goaltending = new int[2];
			AIDifficultyManager.skill_shooting = new int[2];
			
			for (int i = 0; i < AIDifficultyManager.skill_aggression.Length; i++)
			{
				AIDifficultyManager.skill_aggression[i] = 2;
				AIDifficultyManager.skill_agility[i] = 2;
				// The same setup as Shootout, except that goaltending is set to 0.
				AIDifficultyManager.skill_goaltending[i] = 0;
				AIDifficultyManager.skill_shooting[i] = 2;
			}
		}
		else if (challengeType == Challenge.ChallengeType.SPARKLETEAM)
		{
			ArenaManager.arenaName = "0013_Super Footy";
			
			ColorManager.team2Color = TeamColor.GLITTER;
			
			// The human and one AI player on team 1 face two glitter-coloured AI players on team
			// 2, first to 3 goals.
			for (int i = 0; i < 1; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 0);
				pd2.teamColor = ColorManager.team1Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			for (int i = 0; i < 2; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 1);
				pd2.teamColor = ColorManager.team2Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			AIDifficultyManager.skill_aggression = new int[2];
			AIDifficultyManager.skill_agility = new int[2];
			AIDifficultyManager.skill_goaltending = new int[2];
			AIDifficultyManager.skill_shooting = new int[2];
			
			// The body writes fixed indices, so running it twice gives the same result as running
			// it once.
			for (int i = 0; i < AIDifficultyManager.skill_aggression.Length; i++)
			{
				AIDifficultyManager.skill_aggression[0] = 0;
				AIDifficultyManager.skill_agility[0] = 0;
				AIDifficultyManager.skill_goaltending[0] = 0;
				AIDifficultyManager.skill_shooting[0] = 0;
				
				AIDifficultyManager.skill_aggression[1] = 0;
				AIDifficultyManager.skill_agility[1] = 0;
				AIDifficultyManager.skill_goaltending[1] = 0;
				AIDifficultyManager.skill_shooting[1] = 1;
			}
			
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			
			NumGoalsToWinManager.numGoalsToWin = 3;
			
			ChallengeManager.challengeScore = 0;
			// Only the team challenges turn this flag on; Start turns it off again on the way
			// back.
			ChallengeMatch_Manager.challengeMatch = true;
		}
		else if (challengeType == Challenge.ChallengeType.TOXICTEAM)
		{
			ArenaManager.arenaName = "0020_The Triangle";
			
			ColorManager.team2Color = TeamColor.TOXIC;

			// The human and two AI players face three toxic-coloured AI players, first to 3 goals.
			for (int i = 0; i < 2; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 0);
				pd2.teamColor = ColorManager.team1Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			for (int i = 0; i < 3; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 1);
				pd2.teamColor = ColorManager.team2Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			AIDifficultyManager.skill_aggression = new int[2];
			AIDifficultyManager.skill_agility = new int[2];
			AIDifficultyManager.skill_goaltending = new int[2];
			AIDifficultyManager.skill_shooting = new int[2];
			
			for (int i = 0; i < AIDifficultyManager.skill_aggression.Length; i++)
			{
				AIDifficultyManager.skill_aggression[0] = 1;
				AIDifficultyManager.skill_agility[0] = 1;
				AIDifficultyManager.skill_goaltending[0] = 1;
				AIDifficultyManager.skill_shooting[0] = 0;
				
				AIDifficultyManager.skill_aggression[1] = 2;
				AIDifficultyManager.skill_agility[1] = 0;
				AIDifficultyManager.skill_goaltending[1] = 1;
				AIDifficultyManager.skill_shooting[1] = 0;
			}
			
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			
			NumGoalsToWinManager.numGoalsToWin = 3;
			
			ChallengeManager.challengeScore = 0;
			ChallengeMatch_Manager.challengeMatch = true;
		}
		else if (challengeType == Challenge.ChallengeType.NEONTEAM)
		{
			ArenaManager.arenaName = "0006_Barbell";
			
			ColorManager.team2Color = TeamColor.STROBE;

			// The human and one AI player face two strobe-coloured AI players, first to 3 goals.
			for (int i = 0; i < 1; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 0);
				pd2.teamColor = ColorManager.team1Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			for (int i = 0; i < 2; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 1);
				pd2.teamColor = ColorManager.team2Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			AIDifficultyManager.skill_aggression = new int[2];
			AIDifficultyManager.skill_agility = new int[2];
			AIDifficultyManager.skill_goaltending = new int[2];
			AIDifficultyManager.skill_shooting = new int[2];
			
			for (int i = 0; i < AIDifficultyManager.skill_aggression.Length; i++)
			{
				AIDifficultyManager.skill_aggression[0] = 1;
				AIDifficultyManager.skill_agility[0] = 1;
				AIDifficultyManager.skill_goaltending[0] = 1;
				AIDifficultyManager.skill_shooting[0] = 1;
				
				AIDifficultyManager.skill_aggression[1] = 0;
				AIDifficultyManager.skill_agility[1] = 1;
				AIDifficultyManager.skill_goaltending[1] = 2;
				AIDifficultyManager.skill_shooting[1] = 1;
			}
			
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			
			NumGoalsToWinManager.numGoalsToWin = 3;
			
			ChallengeManager.challengeScore = 0;
			ChallengeMatch_Manager.challengeMatch = true;
		}
		else if (challengeType == Challenge.ChallengeType.GOLDTEAM)
		{
			ArenaManager.arenaName = "0002_Turn Around";
			
			ColorManager.team2Color = TeamColor.GOLD;

			// The human and two AI players face three gold-coloured AI players, first to 3 goals.
			for (int i = 0; i < 2; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 0);
				pd2.teamColor = ColorManager.team1Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			for (int i = 0; i < 3; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 1);
				pd2.teamColor = ColorManager.team2Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			AIDifficultyManager.skill_aggression = new int[2];
			AIDifficultyManager.skill_agility = new int[2];
			AIDifficultyManager.skill_goaltending = new int[2];
			AIDifficultyManager.skill_shooting = new int[2];
			
			for (int i = 0; i < AIDifficultyManager.skill_aggression.Length; i++)
			{
				AIDifficultyManager.skill_aggression[0] = 2;
				AIDifficultyManager.skill_agility[0] = 1;
				AIDifficultyManager.skill_goaltending[0] = 1;
				AIDifficultyManager.skill_shooting[0] = 1;
				
				AIDifficultyManager.skill_aggression[1] = 2;
				AIDifficultyManager.skill_agility[1] = 1;
				AIDifficultyManager.skill_goaltending[1] = 2;
				AIDifficultyManager.skill_shooting[1] = 1;
			}
			
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			
			NumGoalsToWinManager.numGoalsToWin = 3;
			
			ChallengeManager.challengeScore = 0;
			ChallengeMatch_Manager.challengeMatch = true;
		}
		else if (challengeType == Challenge.ChallengeType.FIRETEAM)
		{
			ArenaManager.arenaName = "0001_Boring";
			
			ColorManager.team2Color = TeamColor.FIRE;

			// The human and two AI players face three fire-coloured AI players; team 2 has every
			// skill at 2.
			for (int i = 0; i < 2; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 0);
				pd2.teamColor = ColorManager.team1Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			for (int i = 0; i < 3; i++)
			{
				PlayerData pd2 = new PlayerData(true, 1, -1, 1);
				pd2.teamColor = ColorManager.team2Color;
				pd2.account = new Account(string.Empty, false, 0, 0, 0, 0, 0, 0, 0, 0f);
				PlayerSelectionManager_V2.players.Add(pd2);
			}
			
			AIDifficultyManager.skill_aggression = new int[2];
			AIDifficultyManager.skill_agility = new int[2];
			AIDifficultyManager.skill_goaltending = new int[2];
			AIDifficultyManager.skill_shooting = new int[2];
			
			for (int i = 0; i < AIDifficultyManager.skill_aggression.Length; i++)
			{
				AIDifficultyManager.skill_aggression[0] = 2;
				AIDifficultyManager.skill_agility[0] = 1;
				AIDifficultyManager.skill_goaltending[0] = 1;
				AIDifficultyManager.skill_shooting[0] = 1;
				
				AIDifficultyManager.skill_aggression[1] = 2;
				AIDifficultyManager.skill_agility[1] = 2;
				AIDifficultyManager.skill_goaltending[1] = 2;
				AIDifficultyManager.skill_shooting[1] = 2;
			}
			
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			
			NumGoalsToWinManager.numGoalsToWin = 3;
			
			ChallengeManager.challengeScore = 0;
			ChallengeMatch_Manager.challengeMatch = true;
		}
		
		// Start reads these values on the return trip: accountNumber restores the account and
		// currentChallenge.challengeType restores the box.
		ChallengeManager.accountNumber = currentlySelectedAccount;
		comingFromChallenge = true;
		ChallengeManager.currentChallenge = challengeBoxes[currentlySelectedBox].GetComponent<ChallengeMenu_Box>().challenge;
		ChallengeManager.isInChallenge = true;

		// Brings the loading fader in at once, then loads the arena scene synchronously.
		ProfileManager.Instance.loadingFader.ImmediateIn();
		Application.LoadLevel("Arena3D");
	}
	
	/// <summary>
	/// Waits 1.75 seconds, starts an asynchronous load of the arena scene and yields each frame
	/// until it finishes; it runs only when started as a coroutine.
	/// </summary>
	private IEnumerator LoadSceneAsync()
	{
		yield return new WaitForSeconds(1.75f);
		AsyncOperation async = Application.LoadLevelAsync("Arena3D");
		
		while (!async.isDone) {
			yield return null;
		}
	}
}
