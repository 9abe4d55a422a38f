/*
 * Builds the challenge menu, the end-of-challenge overlay and several challenge arenas by hand,
 * then drives them with key presses, phone messages and engine frames. The tests check how each
 * challenge type scores, which medals and rewards it gives, which box it unlocks next and what
 * best score it stores. Stored scores are read back from the account string. As these tests
 * assert, -1 marks an open challenge with no score yet and -2 a locked one. The constructor resets
 * the static state that menu and match code share. Play, ScoreIn, Advance and UntilOverlay chain a
 * menu pick into a built match and then on to the open overlay.
 */
using System.Collections.Generic;
using System.Linq;
using NDream.AirConsole;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class ChallengeTests : EngineTest
{
	/// <summary>
	/// Parallel tables indexed by box, whose index BuildMenu also casts to Challenge.ChallengeType.
	/// Each medals entry holds three thresholds, rising for the high-score boxes flagged in high
	/// and falling for the low-score ones. An empty reward key is a box whose overlay, as tested,
	/// shows ---.
	/// </summary>
	static readonly string[] titles = { "glittergang", "targetpractice", "toxictroop", "obstaclecourse", "strobesquad", "shootout", "lavishlads", "goaliepractice" };
	static readonly string[] rewards = { "color_glitter", "", "color_toxic", "", "color_strobe", "", "color_gold", "" };
	static readonly int[][] medals = { new[] { 2, 1, 0 }, new[] { 10, 15, 20 }, new[] { 2, 1, 0 }, new[] { 6, 3, 0 }, new[] { 2, 1, 0 }, new[] { 4, 6, 8 }, new[] { 2, 1, 0 }, new[] { 6, 4, 2 } };
	static readonly bool[] high = { false, true, false, false, false, true, false, false };
	/// <summary>
	/// Five named materials handed to the menu so tests can check by reference which one a mini
	/// medal shows. Index 0 is asserted for a box with no score and index 4 after a gold.
	/// </summary>
	readonly Material[] medalMaterials = Enumerable.Range(0, 5).Select(i => new Material((Shader)null) { name = "medal" + i }).ToArray();

	/// <summary>
	/// Resets the statics that menu, challenge and match code keep across scenes, so no test starts
	/// from values a previous test left behind.
	/// </summary>
	public ChallengeTests()
	{
		Boot.CreatePersistentObjects();
		MatchScene.Defaults();
		ChallengeMenu_Manager.comingFromChallenge = false;
		ChallengeMenu_Manager.currentControllerNumber = 0;
		ChallengeManager.accountNumber = 0;
		ChallengeManager.challengeBonus = 0;
		AccountManager.accounts = new List<Account>();
	}

	static TextMesh Text(string name, GameObject parent) => Make(name, parent).AddComponent<TextMesh>();

	/// <summary>
	/// Adds a MeshRenderer so Alpha and the material checks have a renderer to read.
	/// </summary>
	static GameObject Shown(string name, GameObject parent)
	{
		GameObject made = Make(name, parent);
		made.AddComponent<MeshRenderer>();
		return made;
	}

	/// <summary>
	/// Wires every reference the menu manager and its boxes use. The root stays inactive while
	/// fields are set and is activated only at the end, followed by one frame, so the manager first
	/// runs against a complete menu.
	/// </summary>
	ChallengeMenu_Manager BuildMenu()
	{
		new GameObject("AccountManager").AddComponent<AccountManager>();
		GameObject root = Make("ChallengeMenu");
		root.SetActive(false);
		ChallengeMenu_Manager m = root.AddComponent<ChallengeMenu_Manager>();
		m.challengeBoxRoot = Make("Boxes", root);
		m.challengeBoxes = new GameObject[titles.Length];
		m.miniMedals = new GameObject[titles.Length];
		for (int i = 0; i < titles.Length; i++)
		{
			GameObject go = m.challengeBoxes[i] = Make("Box" + i, m.challengeBoxRoot);
			ChallengeMenu_Box b = go.AddComponent<ChallengeMenu_Box>();
			b.challengeType = (Challenge.ChallengeType)i;
			b.nextChallenge = (Challenge.ChallengeType)(i + 1);
			b.title = titles[i];
			// The first box has no predecessor, so it repeats its own title.
			b.previousChallengeTitle = titles[i == 0 ? 0 : i - 1];
			b.description = "";
			b.bestScoreUnit = high[i] ? "Points" : "Goals";
			b.rewardKey = rewards[i];
			b.rewardText = rewards[i];
			b.medalScores = medals[i];
			b.scoreType = high[i] ? Challenge.ScoreType.HIGHSCORE : Challenge.ScoreType.LOWSCORE;
			b.openCloseCurve = new AnimationCurve();
			foreach (string part in new[] { "lockObject", "topHalf", "bottomHalf", "lockQuestionMarks" })
				typeof(ChallengeMenu_Box).GetField(part).SetValue(b, Make(part, go));
			b.descriptionText = Text("Description", go).gameObject;
			b.titleText = Text("Title", go).gameObject;
			b.bestScoreNumber = Text("BestScore", go).gameObject;
			b.bestScoreTitle = Text("BestScoreTitle", go).gameObject;
			b.lockText = Text("LockText", go).gameObject;
			b.screenshotObject = Shown("Screenshot", go);
			b.screenshotMaterialColor = new Material((Shader)null) { name = "screenshot" + i };
			b.screenshotMaterialGreyscale = new Material((Shader)null) { name = "screenshotGrey" + i };
			// Four medal objects per box. Tests expect index 0 shown for a box with no score and
			// index 3 after a gold.
			b.bestScoreMedals = Enumerable.Range(0, 4).Select(k => Shown("Medal" + k, go)).ToArray();
			m.miniMedals[i] = Shown("MiniMedal" + i, root);
		}
		m.medalMaterials = medalMaterials;
		m.accountNameText = Text("AccountName", root).gameObject;
		m.chooseAccountTitle = Text("ChooseAccount", root).gameObject;
		m.fader1 = Make("Fader1", root);
		m.fader2 = Make("Fader2", root);
		m.fader2.SetActive(false);
		m.leftArrow = Make("Left", root).AddComponent<PlayerBox_ScrollArrow>();
		m.rightArrow = Make("Right", root).AddComponent<PlayerBox_ScrollArrow>();
		m.blade = Make("Blade", root);
		m.objectiveText = Text("Objective", root);
		m.challengeTitleText = Text("ChallengeTitle", root);
		m.goalTexts = Enumerable.Range(0, 3).Select(k => Text("Goal" + k, root)).ToArray();
		m.rewardText = Text("Reward", root);
		m.rewardTitleText = Text("RewardTitle", root);
		// One empty curve object serves all three motion fields.
		m.bladeCurve = m.slideCurve = m.accountSelectorMotionCurve = new AnimationCurve();
		m.noAccountsExistObject = Make("NoAccounts", root);
		m.noAccountsExistObject.SetActive(false);
		m.transparentOverlay = Make("Overlay", root);
		root.SetActive(true);
		Host.Frame();
		return m;
	}

	/// <summary>
	/// Fills every field the overlay reads onto an existing ChallengeOver_Info, so the same setup
	/// serves a standalone overlay and the one a built match owns. The clue's root starts inactive
	/// so tests can see whether a result turns it on.
	/// </summary>
	static ChallengeOver_Info Overlay(ChallengeOver_Info o)
	{
		GameObject root = o.gameObject;
		o.slideInCurve = o.titleMoveCurve = o.medalAppearCurve = new AnimationCurve();
		o.background = Make("Background", root);
		o.scoreTitleText = Text("ScoreTitle", root);
		o.scoreValueText = Text("ScoreValue", root);
		o.bonusValueText = Text("Bonus", root);
		o.newHighScoreText = Make("NewHighScore", root);
		o.challengeTitle = Text("Title", root).gameObject;
		o.medalsTitle = Text("MedalsTitle", root).gameObject;
		// Each empty and filled medal gets a Rim child with its own renderer.
		o.emptyMedals = Enumerable.Range(0, 3).Select(k => { GameObject g = Shown("Empty" + k, root); Shown("Rim", g); return g; }).ToArray();
		o.filledMedals = Enumerable.Range(0, 3).Select(k => { GameObject g = Shown("Filled" + k, root); Shown("Rim", g); return g; }).ToArray();
		o.medalValues = Enumerable.Range(0, 3).Select(k => Text("MedalValue" + k, root)).ToArray();
		o.rewardTitleText = Text("RewardTitle", root);
		o.rewardText = Text("Reward", root);
		o.controls = Make("Controls", root);
		o.grayscaleEffect = root.AddComponent<GrayscaleEffect>();
		GameObject clue = Make("Clue", root);
		o.dlsClue = clue.AddComponent<DLS_Clue>();
		o.dlsClue.allObjects = Make("All", clue);
		o.dlsClue.allObjects.SetActive(false);
		o.dlsClue.spinningStar = Make("Star", clue).AddComponent<Image>();
		o.dlsClue.inputIcon = Make("Icon", clue).AddComponent<Image>();
		o.dlsClue.colors = new Color[5];
		o.dlsClue.sprites = new Sprite[5];
		return o;
	}

	/// <summary>
	/// Shows a standalone overlay for whatever challenge and score ChallengeManager already holds,
	/// then runs frames until the overlay reaches CONTROLS.
	/// </summary>
	static ChallengeOver_Info RunOverlay()
	{
		ChallengeOver_Info o = Overlay(Make("ChallengeOverInfo").AddComponent<ChallengeOver_Info>());
		o.ShowChallengeInfoOverlay();
		UntilControls(o);
		return o;
	}

	static void UntilControls(ChallengeOver_Info o)
	{
		// Capped at 2000 frames so a stuck overlay fails the assertion below instead of hanging
		// the test.
		for (int i = 0; i < 2000 && o.currentState != ChallengeOver_Info.InfoState.CONTROLS; i++)
			Host.Frame();
		Assert.Equal(ChallengeOver_Info.InfoState.CONTROLS, o.currentState);
	}

	static float Alpha(GameObject g) => g.GetComponent<Renderer>().material.color.a;

	/// <summary>
	/// Finds the account entry in the semicolon-separated UserAccounts string by its name followed
	/// by a comma, then parses fields 9 to 18 as the ten challenge scores. First throws if no entry
	/// matches.
	/// </summary>
	static int[] Scores(string account) => DataManager.Instance.GetString("UserAccounts", "").Split(';').First(a => a.StartsWith(account + ",")).Split(',').Skip(9).Take(10).Select(int.Parse).ToArray();

	static ChallengeMenu_Box Box(ChallengeMenu_Manager m, int i) => m.challengeBoxes[i].GetComponent<ChallengeMenu_Box>();

	/// <summary>
	/// Half a second after a menu move, used before a test reads a box's state or screenshot.
	/// </summary>
	static void Wait() => Host.RunSeconds(0.5f);

	[Fact]
	public void PickChallengeThenGoldUnlocksNextAndSavesBest()
	{
		AccountManager.CreateNewAccount("Ann", 1);
		AccountManager.CreateNewAccount("Bob", 2);
		DataManager.Instance.Save();
		ChallengeMenu_Manager m = BuildMenu();
		Assert.Equal("Ann", m.accountNameText.GetComponent<TextMesh>().text);
		Press(KeyCode.D);
		Assert.Equal("Bob", m.accountNameText.GetComponent<TextMesh>().text);
		Press(KeyCode.Space);
		Assert.Equal(ChallengeMenu_Manager.MenuState.CHALLENGESELECTION, m.currentState);
		Assert.Equal("N/A", Box(m, 0).bestScoreNumber.GetComponent<TextMesh>().text);
		Assert.True(Box(m, 0).bestScoreMedals[0].activeSelf);
		// Box 1 has no score yet, so its mini medal shows material 0.
		Assert.Same(medalMaterials[0], m.miniMedals[1].GetComponent<Renderer>().sharedMaterial);
		// The open box shows its own colour screenshot, fully opaque, with no copy made each frame.
		Wait();
		Assert.Same(Box(m, 0).screenshotMaterialColor, Box(m, 0).screenshotObject.GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(1f, Box(m, 0).screenshotMaterialColor.color.a);
		Press(KeyCode.D);
		Wait();
		// Moving right reaches box 1, which is still locked. Space on it leaves the menu in
		// selection.
		Assert.Equal(ChallengeMenu_Box.BoxState.LOCKED, Box(m, 1).currentState);
		Assert.True(Box(m, 1).lockText.activeSelf);
		Press(KeyCode.Space);
		Assert.Equal(ChallengeMenu_Manager.MenuState.CHALLENGESELECTION, m.currentState);
		Press(KeyCode.A);
		Wait();
		Press(KeyCode.Space);
		Assert.Equal(ChallengeMenu_Manager.MenuState.CHALLENGECONFIRMATION, m.currentState);
		Assert.Equal("Unlock the Glitter color", m.rewardText.text);
		Press(KeyCode.Space);
		// The second Space confirms the glitter challenge and loads the match scene with Bob as
		// player 0 on team 0.
		Assert.Equal("Arena3D", scenes.Last());
		Assert.Equal("0013_Super Footy", ArenaManager.arenaName);
		Assert.True(ChallengeMatch_Manager.challengeMatch);
		Assert.Equal(Challenge.ChallengeType.SPARKLETEAM, ChallengeManager.currentChallenge.challengeType);
		Assert.Equal("Bob", PlayerSelectionManager_V2.players[0].account.name);
		Assert.Equal(new[] { 0, 0, 1, 1 }, PlayerSelectionManager_V2.players.Select(p => p.team));

		// A score of 0 against the low-score thresholds 2, 1, 0 meets all three. That gives gold,
		// the third filled medal and the stored glitter unlock. Bob's box 0 becomes 0 and box 1
		// opens as -1, while Ann's scores are untouched.
		ChallengeManager.challengeScore = 0;
		ChallengeOver_Info o = RunOverlay();
		Assert.Equal("Challenge Complete", o.challengeTitle.GetComponent<TextMesh>().text);
		Assert.Equal("Unlocked the Glitter color", o.rewardText.text);
		Assert.True(o.gotGold);
		Assert.Equal(1f, Alpha(o.filledMedals[2]));
		Assert.Equal("1", DataManager.Instance.GetString("color_glitter", "0"));
		Assert.Equal(new[] { 0, -1, -2 }, Scores("Bob").Take(3));
		Assert.Equal(new[] { -1, -2 }, Scores("Ann").Take(2));
		Assert.True(o.dlsClue.allObjects.activeSelf);
		// Leaving the overlay returns to the challenge menu scene and restores normal time scale.
		Press(KeyCode.Space);
		Assert.Equal("LoadChallengeMenu", scenes.Last());
		Assert.Equal(1f, Time.timeScale);

		// Rebuilding the menu after a challenge goes straight to selection for Bob, without asking
		// for an account, and clears the challenge-match flag.
		m = BuildMenu();
		Assert.False(ChallengeMatch_Manager.challengeMatch);
		Assert.Equal(ChallengeMenu_Manager.MenuState.CHALLENGESELECTION, m.currentState);
		Assert.Equal("Bob", m.accountNameText.GetComponent<TextMesh>().text);
		Assert.Equal("0 Goals", Box(m, 0).bestScoreNumber.GetComponent<TextMesh>().text);
		Assert.True(Box(m, 0).bestScoreMedals[3].activeSelf);
		Assert.Same(medalMaterials[4], m.miniMedals[0].GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(ChallengeMenu_Box.BoxState.UNSELECTED, Box(m, 1).currentState);
		Assert.Equal(ChallengeMenu_Box.BoxState.LOCKED, Box(m, 2).currentState);
		// After Restart, recreating the persistent objects still reads the unlock and Bob's
		// scores, so both were saved and not only held in memory.
		Restart();
		Boot.CreatePersistentObjects();
		Assert.Equal("1", DataManager.Instance.GetString("color_glitter", "0"));
		Assert.Equal(new[] { 0, -1, -2 }, Scores("Bob").Take(3));
	}

	/// <summary>
	/// The overlay from the previous Finish call. It is ended and given a frame before the next one
	/// is shown.
	/// </summary>
	ChallengeOver_Info last;

	/// <summary>
	/// Sets the current challenge and score directly, bypassing the menu. The challenge type is
	/// passed as its own next challenge.
	/// </summary>
	ChallengeOver_Info Finish(Challenge.ChallengeType type, int score, Challenge.ScoreType scoreType, int[] medalScores, string reward = "")
	{
		if (last != null)
		{
			last.EndChallenge();
			Host.Frame();
		}
		ChallengeManager.currentChallenge = new Challenge(type, "", "", "Points", reward, reward, scoreType, medalScores, type);
		ChallengeManager.challengeScore = score;
		return last = RunOverlay();
	}

	[Fact]
	public void MedalRulesByScoreType()
	{
		ChallengeMenu_Manager m = BuildMenu();
		// With no accounts, the no-accounts object shows, the boxes stay hidden and two Space
		// presses load no scene.
		Assert.True(m.noAccountsExistObject.activeSelf);
		Assert.False(m.challengeBoxes[0].activeSelf);
		Press(KeyCode.Space);
		Press(KeyCode.Space);
		Assert.Empty(scenes);

		AccountManager.CreateNewAccount("Ann");
		// A single player holding Ann's account, so the overlay saves its results to Ann.
		PlayerSelectionManager_V2.players = new List<PlayerData> { new PlayerData(false, 0, 0, 0) { account = AccountManager.accounts[0] } };
		ChallengeMatch_Manager.challengeMatch = false;
		// High-score thresholds 10, 15, 20 with a score of 12 meet only the first, so one medal is
		// filled. Box 1 stores 12 and box 2 opens as -1.
		ChallengeOver_Info o = Finish(Challenge.ChallengeType.TARGETPRACTICE, 12, Challenge.ScoreType.HIGHSCORE, medals[1]);
		Assert.Equal("Challenge Complete", o.challengeTitle.GetComponent<TextMesh>().text);
		Assert.Equal(new[] { 1f, 0f, 0f }, o.filledMedals.Select(Alpha));
		Assert.Equal("---", o.rewardText.text);
		Assert.Equal(new[] { -1, 12, -1, -2 }, Scores("Ann").Take(4));

		// 9 is below the lowest threshold, so the challenge fails with no medals. The score text
		// lists this score over the kept best of 12, and the clue stays hidden.
		o = Finish(Challenge.ChallengeType.TARGETPRACTICE, 9, Challenge.ScoreType.HIGHSCORE, medals[1]);
		Assert.Equal("Challenge Failed", o.challengeTitle.GetComponent<TextMesh>().text);
		Assert.Equal("9\n12", o.scoreValueText.text);
		Assert.Equal(new[] { 0f, 0f, 0f }, o.filledMedals.Select(Alpha));
		Assert.False(o.dlsClue.allObjects.activeSelf);

		// Low-score thresholds 6, 4, 2 with a score of 3 meet 6 and 4 but not 2, giving two
		// medals. Box 7 stores 3 and box 8 opens.
		o = Finish(Challenge.ChallengeType.GOALIEPRACTICE, 3, Challenge.ScoreType.LOWSCORE, medals[7]);
		Assert.Equal(new[] { 1f, 1f, 0f }, o.filledMedals.Select(Alpha));
		Assert.Equal(new[] { 3, -1, -2 }, Scores("Ann").Skip(7));

		DataManager.Instance.SetString("color_fire", "1");
		// The fire reward key is already set, so gold still shows --- for the reward. Because
		// Finish makes the challenge its own next, index 9 stays locked at -2.
		o = Finish(Challenge.ChallengeType.FIRETEAM, 0, Challenge.ScoreType.LOWSCORE, medals[0], "color_fire");
		Assert.True(o.gotGold);
		Assert.Equal("---", o.rewardText.text);
		Assert.Equal(new[] { 0, -2 }, Scores("Ann").Skip(8));
	}

	/// <summary>
	/// Connection id of Ann's phone from Play, used by TapA.
	/// </summary>
	int phone;

	// Ann, with challenges up to box open, picks box in the menu; Arena3D is built with what scene adds.
	GameManager Play(int box, System.Action<GameManager> scene = null)
	{
		// Opens boxes 0 through box and locks the rest; for example, box 3 gives four -1 entries
		// followed by six -2 entries.
		AccountManager.CreateNewAccount("Ann").challengeScores = Enumerable.Range(0, 10).Select(k => k <= box ? -1 : -2).ToArray();
		AccountManager.SaveAccounts();
		BuildMenu();
		phone = AirConsole.instance.Connect("Ann");
		// The first Space chooses Ann, the only account. Each D press then moves one box right,
		// with a wait after each move.
		Press(KeyCode.Space);
		for (int i = 0; i < box; i++)
		{
			Press(KeyCode.D);
			Wait();
		}
		Press(KeyCode.Space);
		Press(KeyCode.Space);
		Assert.Equal("Arena3D", scenes.Last());
		// The scene callback runs on the built match before the overlay is wired and before the
		// first frame.
		GameManager gm = MatchScene.Build();
		scene?.Invoke(gm);
		Overlay(gm.challengeOverInfo);
		Host.Frame();
		return gm;
	}

	// Runs on (skipping replays) until play resumes, then the puck comes to rest in the net.
	static void ScoreIn(GameManager gm, int net)
	{
		// Capped at 2000 steps. Net 0 is goals0Parent and net 1 is goals1Parent, and the goal
		// trigger is sent directly rather than waiting for physics.
		for (int i = 0; i < 2000 && (gm.startCountdown > 0 || gm.roundOver); i++)
			Advance(gm);
		Goal goal = (net == 0 ? gm.currentArena.goals0Parent : gm.currentArena.goals1Parent).GetComponentInChildren<Goal>();
		gm.puck.transform.position = goal.transform.position;
		goal.SendMessage("OnTriggerStay2D", gm.puck.GetComponent<Collider2D>());
	}

	static void Advance(GameManager gm)
	{
		// Presses Escape only while no EndReplay call is pending, so a replay already scheduled to
		// end is left to finish frame by frame.
		if (gm.replayManager.replaying && !gm.replayManager.IsInvoking("EndReplay"))
			Press(KeyCode.Escape);
		else
			Host.Frame();
	}

	static void UntilOverlay(GameManager gm)
	{
		// Capped at 3000 steps, then waits for the overlay's controls as well.
		for (int i = 0; i < 3000 && !gm.challengeOverInfo.overlayOpen; i++)
			Advance(gm);
		Assert.True(gm.challengeOverInfo.overlayOpen);
		UntilControls(gm.challengeOverInfo);
	}

	/// <summary>
	/// A team-colour match with two per side, all AI on the glitter team.
	/// </summary>
	[Fact]
	public void TeamColourChallengeCountsGoalsLetIn()
	{
		GameManager gm = Play(0);
		Assert.True(gm.shootoutManager == null && gm.goaliePracticeManager == null);
		Assert.True(gm.puck.GetComponent<Puck>().carryer == null);
		Assert.Equal(TeamColor.GLITTER, gm.teams[1].teamColor);
		Assert.Equal(new[] { 2, 2 }, gm.teams.Select(t => t.members.Count));
		Assert.True(gm.teams[1].members.All(b => b.AI));
		// A goal into net 0 raises the challenge score to 1. Three into net 1 win the match
		// without changing that score.
		ScoreIn(gm, 0);
		Assert.Equal(1, ChallengeManager.challengeScore);
		for (int i = 0; i < 3; i++)
			ScoreIn(gm, 1);
		Assert.True(gm.matchOver && gm.teams[0].wonMatch);
		Assert.Equal(1, ChallengeManager.challengeScore);
		UntilOverlay(gm);
		// A score of 1 against 2, 1, 0 gives two medals but no gold, so no reward. The match does
		// not load the MatchOver scene.
		Assert.Equal(new[] { 1f, 1f, 0f }, gm.challengeOverInfo.filledMedals.Select(Alpha));
		Assert.Equal("---", gm.challengeOverInfo.rewardText.text);
		Assert.Equal(1, Scores("Ann")[0]);
		Assert.DoesNotContain("MatchOver", scenes);
		Press(KeyCode.Space);
		Assert.Equal("LoadChallengeMenu", scenes.Last());
	}

	static GameObject Part(string name, GameObject parent, float x, float y, string layer = null)
	{
		// A null parent makes a new prefab root; otherwise a child. The layer is set only when one
		// is named.
		GameObject made = parent == null ? Host.CreatePrefab(name) : Make(name, parent);
		made.transform.localPosition = new Vector3(x, y, 0);
		if (layer != null)
			made.layer = LayerMask.NameToLayer(layer);
		return made;
	}

	static TargetPractice_Target Target(GameObject go)
	{
		// The target's trigger collider. Its broken prefab holds a Shard with a Rigidbody2D.
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		TargetPractice_Target t = go.AddComponent<TargetPractice_Target>();
		t.brokenTargetPrefab = Part("Broken", null, 0, 0);
		Part("Shard", t.brokenTargetPrefab, 0.2f, 0).AddComponent<Rigidbody2D>();
		return t;
	}

	// The player line at x=3 (y 0-20), three special elements each with a wall on the player's side
	// and a target, the target prefabs.
	static TargetPractice_Generator Generator(GameObject root, GameObject holder)
	{
		// The player line is centred at (3, 10) with height 20, which spans y 0 to 20.
		TargetPractice_Generator g = holder.AddComponent<TargetPractice_Generator>();
		g.arenaElements = new List<TargetPractice_ArenaElement>();
		g.pucks = new List<TargetPractice_Puck>();
		g.playerLine = Part("PlayerLine", root, 3, 10, "TargetPracticeObstruction");
		g.playerLine.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 20);
		g.playerLineStart = Part("Start", root, 3, 0);
		g.playerLineEnd = Part("End", root, 3, 20);
		g.arenaElementPrefabs = Enumerable.Range(0, 3).Select(i =>
		{
			GameObject e = Part("Element" + i, null, 0, 0);
			// Each element's wall sits 2 units below its origin and its target 1 unit above, so
			// the wall lies between the target and the lower side.
			Part("Wall", e, 0, -2, "TargetPracticeObstruction").AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
			e.AddComponent<TargetPractice_ArenaElement>().target = Target(Part("Target", e, 0, 1));
			return e;
		}).ToArray();
		g.targetPrefab = Target(Part("Target", null, 0, 0)).gameObject;
		g.movingTargetPrefab = Part("MovingTarget", null, 0, 0);
		Target(g.movingTargetPrefab);
		// The moving target's curve runs from -1 to 1 over one unit of time.
		g.movingTargetPrefab.AddComponent<TargetPractice_MovingTarget>().movementCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));
		return g;
	}

	static void TargetArena()
	{
		// Adds the target manager and its generator under the target arena's root.
		GameObject root = MatchScene.Arena("0024_TargetArena").gameObject;
		TargetPractice_Manager m = Make("TargetManager", root).AddComponent<TargetPractice_Manager>();
		m.generator = Generator(root, Make("Generator", root));
		m.finishText = Make("Finish", root);
	}

	/// <summary>
	/// Casts a line from the target to each of 11 points on the player line, at x 3 and y 0, 2, up
	/// to 20, hitting only the obstruction layer. The target counts as reachable if any line's
	/// first hit is the player line itself and not a wall.
	/// </summary>
	static bool Reachable(GameObject target, TargetPractice_Generator g) => Enumerable.Range(0, 11).Any(r =>
		Physics2D.Linecast(target.transform.position, new Vector2(3, r * 2), 1 << LayerMask.NameToLayer("TargetPracticeObstruction")).collider == g.playerLine.GetComponent<Collider2D>());

	[Fact]
	public void TargetPracticeBreaksTargetsUntilTimeRunsOut()
	{
		TargetArena();
		GameManager gm = Play(1);
		// Target practice runs timed, with the match puck inactive. The first level has two
		// elements and five targets, one of them moving.
		Assert.Equal(GameModeManager.GameMode.TIMED, GameModeManager.gameMode);
		TargetPractice_Generator g = gm.targetPracticeGenerator;
		Assert.True(gm.targetPractice);
		Assert.False(gm.puck.activeSelf);
		Assert.Equal(2, g.arenaElements.Count);
		Assert.Equal(5, g.targets.Count);
		Assert.Equal(1, g.targets.Count(t => t.GetComponent<TargetPractice_MovingTarget>()));
		Host.RunSeconds(3.1f);
		Assert.True(gm.guiTimer.timeLeft < 60);

		// A cloned, active puck carrying TargetPractice_Puck breaks each target through its
		// trigger message, one frame apart.
		GameObject puck = Object.Instantiate(gm.puck);
		puck.SetActive(true);
		puck.AddComponent<TargetPractice_Puck>();
		puck.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
		var first = g.targets.ToList();
		var elements = g.arenaElements.ToList();
		foreach (TargetPractice_Target t in first)
		{
			t.SendMessage("OnTriggerEnter2D", puck.GetComponent<Collider2D>());
			Host.Frame();
		}
		// Breaking all five scores 5. It moves the timer from under 60 to between 89 and 90 and
		// builds a fresh level of five targets. The old targets and elements are destroyed and
		// compare equal to null.
		Assert.Equal(5, ChallengeManager.challengeScore);
		Assert.InRange(gm.guiTimer.timeLeft, 89, 90);
		Assert.Equal(5, g.targets.Count);
		Assert.Empty(g.targets.Intersect(first));
		Assert.All(first.Concat<Component>(elements), c => Assert.True(c == null));
		g.targets[0].SendMessage("OnTriggerEnter2D", puck.GetComponent<Collider2D>());
		Assert.Equal(4, g.targets.Count);

		// Setting one second left and running past it ends the round. A score of 6 is below the
		// first threshold of 10, so the challenge fails but 6 is still stored for box 1.
		gm.guiTimer.timeLeft = 1; // the minute and a half passes
		Host.RunSeconds(1.1f);
		Assert.True(gm.roundOver);
		UntilOverlay(gm);
		Assert.Equal("Challenge Failed", gm.challengeOverInfo.challengeTitle.GetComponent<TextMesh>().text);
		Assert.Equal(6, Scores("Ann")[1]);
	}

	[Fact]
	public void TargetLevelsAreReachableElseTheSceneReloads()
	{
		// The holder stays inactive so that only the explicit GenerateLevel calls build levels.
		GameObject holder = Make("Generator");
		holder.SetActive(false);
		TargetPractice_Generator g = Generator(Make("Range"), holder);
		for (int i = 0; i < 3; i++)
		{
			g.GenerateLevel();
			Host.Frame();
			Assert.Equal(5, g.targets.Count);
			Assert.Equal(2, Object.FindObjectsOfType<TargetPractice_ArenaElement>().Length);
			// Only targets without a parent are linecast checked; targets placed inside elements
			// are skipped.
			Assert.All(g.targets.Where(t => t.transform.parent == null), t => Assert.True(Reachable(t.gameObject, g)));
		}
		Assert.Empty(scenes);
		// With the player line's collider off, no linecast can hit it and no level is reachable,
		// so the generator reloads the match scene.
		g.playerLine.GetComponent<Collider2D>().enabled = false;
		g.GenerateLevel();
		Host.Frame();
		Assert.Equal(new[] { "Arena3D" }, scenes);
	}

	static GameObject Piece(string name, float length, bool checkpoint)
	{
		// The floor spans the piece's length, centred halfway, and the link sits at its far end.
		// Checkpoint pieces make the link a trigger with ObstacleCourse_Checkpoint.
		GameObject p = Part(name, null, 0, 0);
		ObstacleCourse_Element e = p.AddComponent<ObstacleCourse_Element>();
		Part("Floor", p, 0, length / 2, "Ground").AddComponent<BoxCollider2D>().size = new Vector2(4, length);
		e.linkObject = Part("Link", p, 0, length);
		e.linkObject.AddComponent<MeshRenderer>();
		if (checkpoint)
		{
			e.linkObject.AddComponent<BoxCollider2D>().isTrigger = true;
			e.linkObject.AddComponent<ObstacleCourse_Checkpoint>();
		}
		return p;
	}

	// The course arena has one spawn point a side; the Arena3D scene holds the course manager and
	// its generator with the pieces.
	static void Course(GameManager gm)
	{
		// The root stays inactive until the manager and generator are wired, then is activated.
		GameObject go = Make("ObstacleCourse");
		go.SetActive(false);
		ObstacleCourse_Manager m = gm.obstacleCourseManager = go.AddComponent<ObstacleCourse_Manager>();
		ObstacleCourse_Generator g = m.generator = go.AddComponent<ObstacleCourse_Generator>();
		g.startElementPrefab = Piece("Start", 4, true);
		g.spacerElementPrefab = Piece("Spacer", 1, false);
		g.endElementPrefab = Piece("Finish", 4, false);
		// The end zone sits 2 units into the finish piece.
		GameObject zone = Part("EndZone", g.endElementPrefab, 0, 2);
		zone.AddComponent<BoxCollider2D>().isTrigger = true;
		zone.AddComponent<ObstacleCourse_EndZone>();
		g.elementPrefabsStraight = new[] { Piece("Straight0", 4, true), Piece("Straight1", 6, true) };
		GameObject corner = Piece("Corner", 4, true);
		// The corner's link moves to (2, 2) and turns by -90 degrees, so the next piece leaves at
		// a right angle.
		corner.GetComponent<ObstacleCourse_Element>().linkObject.transform.localPosition = new Vector3(2, 2, 0);
		corner.GetComponent<ObstacleCourse_Element>().linkObject.transform.localRotation = Quaternion.Euler(0, 0, -90);
		g.elementPrefabsCorner = new[] { corner };
		// Two empty spawn point slots.
		m.spawnPoints = new GameObject[2];
		m.livesRemainingText = Text("Lives", go);
		m.finishText = Make("Finish", go);
		go.SetActive(true);
	}

	static void CourseArena()
	{
		Arena arena = MatchScene.Arena("0025_ObstacleCourse");
		// Removes every child after the first from each side. DestroyImmediate is needed because
		// the while condition reads childCount, which a deferred Destroy would leave unchanged.
		foreach (GameObject side in arena.spawnPoints)
			while (side.transform.childCount > 1)
				Object.DestroyImmediate(side.transform.GetChild(1).gameObject);
	}

	static void FallOff(BallData ball)
	{
		// 500 units along x puts the ball well away from the course floor.
		ball.transform.position = new Vector3(500, 0, 0);
		Host.Frame();
	}

	[Fact]
	public void ObstacleCourseCountsDeathsToTheEndZone()
	{
		CourseArena();
		GameManager gm = Play(3, Course);
		ObstacleCourse_Manager c = gm.obstacleCourseManager;
		ObstacleCourse_Generator g = c.generator;
		Assert.True(gm.obstacleCourse);
		Assert.Equal(10, c.livesRemaining);
		// Sixteen elements numbered 0 to 15. Each element after the first starts at the link of
		// the spacer before it, within 0.01, and at least one link is rotated, from the corner.
		Assert.Equal(Enumerable.Range(0, 16), g.elementList.Select(e => e.elementNumber));
		for (int i = 1; i < 16; i++)
			Assert.True(Vector3.Distance(g.spacerList[i - 1].linkObject.transform.position, g.elementList[i].transform.position) < 0.01f);
		Assert.Contains(g.elementList, e => e.linkObject.transform.rotation != e.transform.rotation);
		Host.RunSeconds(3.1f);
		Assert.Equal("Deaths: 0/10", c.livesRemainingText.text);

		BallData ball = gm.mainPlayer;
		Collider2D body = ball.GetComponent<Collider2D>();
		// Reaching checkpoint 3 and then checkpoint 1 leaves the current element at 3, so an
		// earlier checkpoint does not move it back.
		g.elementList[3].linkObject.SendMessage("OnTriggerEnter2D", body);
		g.elementList[1].linkObject.SendMessage("OnTriggerEnter2D", body);
		Assert.Equal(3, c.currentElementNumber);
		// The expected respawn is one unit back along the checkpoint element's up direction. After
		// the fall and three seconds, the ball is alive again within 0.6 of it.
		Vector3 checkpoint = g.elementList[3].transform.position - g.elementList[3].transform.up;
		FallOff(ball);
		Assert.False(ball.alive);
		Assert.Equal(9, c.livesRemaining);
		Host.RunSeconds(3);
		Assert.True(ball.alive);
		Assert.InRange(Vector3.Distance(ball.transform.position, checkpoint), 0, 0.6f);
		Assert.Equal("Deaths: 1/10", c.livesRemainingText.text);

		// Reaching the end zone completes the course with one death as the score. A later fall
		// costs no life.
		g.elementList[15].GetComponentInChildren<ObstacleCourse_EndZone>().SendMessage("OnTriggerEnter2D", body);
		Assert.True(c.courseCompleted && c.gameEnded);
		Assert.Equal(1, ChallengeManager.challengeScore);
		FallOff(ball);
		Assert.Equal(9, c.livesRemaining);
		UntilOverlay(gm);
		Assert.Equal("Challenge Complete", gm.challengeOverInfo.challengeTitle.GetComponent<TextMesh>().text);
		// One death against 6, 3, 0 gives two medals. Box 3 stores 1 and box 4 opens.
		Assert.Equal(new[] { 1f, 1f, 0f }, gm.challengeOverInfo.filledMedals.Select(Alpha));
		Assert.Equal(new[] { 1, -1 }, Scores("Ann").Skip(3).Take(2));
	}

	[Fact]
	public void TenDeathsEndTheCourseFailed()
	{
		CourseArena();
		GameManager gm = Play(3, Course);
		ObstacleCourse_Manager c = gm.obstacleCourseManager;
		Host.RunSeconds(3.1f);
		for (int i = 0; i < 10; i++)
		{
			FallOff(gm.mainPlayer);
			// Three seconds between falls lets the ball respawn. After the tenth fall one second
			// is enough.
			Host.RunSeconds(i < 9 ? 3 : 1);
		}
		Assert.Equal(0, c.livesRemaining);
		Assert.Equal("Deaths: 10/10", c.livesRemainingText.text);
		UntilOverlay(gm);
		// Ten deaths exceed the threshold of 6, so the challenge fails. Box 4 stays locked at -2,
		// and five more seconds leave the lives at 0.
		Assert.Equal(10, ChallengeManager.challengeScore);
		Assert.Equal("Challenge Failed", gm.challengeOverInfo.challengeTitle.GetComponent<TextMesh>().text);
		Assert.Equal(new[] { 10, -2 }, Scores("Ann").Skip(3).Take(2));
		Host.RunSeconds(5);
		Assert.Equal(0, c.livesRemaining);
	}

	// The arena's two nets carry T in place of Goal.
	static void GoalArena<T>(string name) where T : Component
	{
		Arena arena = MatchScene.Arena(name);
		foreach (GameObject net in new[] { arena.goals0Parent, arena.goals1Parent })
		{
			// DestroyImmediate removes Goal at once, so nothing finds a Goal on the net when T is
			// added.
			GameObject goal = net.transform.GetChild(0).gameObject;
			Object.DestroyImmediate(goal.GetComponent<Goal>());
			goal.AddComponent<T>();
		}
	}

	void TapA()
	{
		// Sends button 0 with state 0 and then state 1, with a frame after each message.
		AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":0}");
		Host.Frame();
		AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":1}");
		Host.Frame();
	}

	[Fact]
	public void ShootoutCountsGoalsOverTenShots()
	{
		GoalArena<ShootoutGoal>("0026_ShootoutArena");
		GameManager gm = Play(5);
		Shootout_Manager s = gm.shootoutManager;
		ShootoutGoal goal = gm.currentArena.goals0Parent.GetComponentInChildren<ShootoutGoal>();
		Collider2D puck = gm.puck.GetComponent<Collider2D>();
		Assert.True(gm.shootout);
		// One player a side, with an AI opponent, and ten shots to take.
		Assert.Equal(new[] { 1, 1 }, gm.teams.Select(t => t.members.Count));
		Assert.True(gm.teams[1].members[0].AI);
		Assert.Equal("Shots Remaining: 10", s.shotsRemainingText.text);
		for (int shot = 0; shot < 10; shot++)
		{
			for (int i = 0; i < 600 && gm.startCountdown > 0; i++)
				Host.Frame();
			Assert.Same(gm.mainPlayer.gameObject, gm.puck.GetComponent<Puck>().carryer);
			TapA();
			Assert.True(s.puckReleased);
			// Shots whose index mod 5 is below 3 are sent into the net, which is 0, 1, 2, 5, 6 and
			// 7: six scored and four missed.
			if (shot % 5 < 3)
			{
				goal.SendMessage("OnTriggerStay2D", puck);
				goal.SendMessage("OnTriggerStay2D", puck);
			}
			// Waits until this shot is counted or the game ends, capped at 600 frames.
			for (int i = 0; i < 600 && s.shotsRemaining == 10 - shot && !s.gameEnded; i++)
				Host.Frame();
		}
		Assert.True(s.gameEnded);
		Assert.Equal(new[] { 6, 4 }, new[] { s.shotsScored, s.shotsMissed });
		Assert.Equal(6, ChallengeManager.challengeScore);
		UntilOverlay(gm);
		Assert.Equal("", s.shotsRemainingText.text);
		// Six goals against high-score thresholds 4, 6, 8 give two medals. Box 5 stores 6 and box
		// 6 opens.
		Assert.Equal(new[] { 1f, 1f, 0f }, gm.challengeOverInfo.filledMedals.Select(Alpha));
		Assert.Equal(new[] { 6, -1 }, Scores("Ann").Skip(5).Take(2));
	}

	[Fact]
	public void GoaliePracticeCountsGoalsLetIn()
	{
		GoalArena<GoaliePracticeGoal>("0027_GoalieArena");
		GameManager gm = Play(7);
		GoaliePractice_Manager g = gm.goaliePracticeManager;
		GoaliePracticeGoal net = gm.currentArena.goals0Parent.GetComponentInChildren<GoaliePracticeGoal>();
		Collider2D puck = gm.puck.GetComponent<Collider2D>();
		Assert.True(gm.goaliePractice);
		// The AI opponent carries the puck, and each shot waits up to 1200 frames for its release.
		Assert.Same(gm.teams[1].members[0].gameObject, gm.puck.GetComponent<Puck>().carryer);
		for (int shot = 0; shot < 10; shot++)
		{
			for (int i = 0; i < 1200 && !g.puckReleased; i++)
				Host.Frame();
			Assert.True(g.puckReleased);
			if (shot < 3)
			{
				net.SendMessage("OnTriggerStay2D", puck);
				net.SendMessage("OnTriggerStay2D", puck);
			}
			for (int i = 0; i < 600 && g.shotsRemaining == 10 - shot && !g.gameEnded; i++)
				Host.Frame();
		}
		Assert.True(g.gameEnded);
		Assert.Equal(new[] { 3, 7 }, new[] { g.shotsScored, g.shotsMissed });
		UntilOverlay(gm);
		// Three goals let in against 6, 4, 2 give two medals. Box 7 stores 3 and box 8 opens.
		Assert.Equal(new[] { 1f, 1f, 0f }, gm.challengeOverInfo.filledMedals.Select(Alpha));
		Assert.Equal(new[] { 3, -1 }, Scores("Ann").Skip(7).Take(2));
	}
}
