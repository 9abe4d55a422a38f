/*
 * Plays short matches through to the MatchOver scene and checks what a finished match leaves
 * behind: account totals in AccountManager and the saved "UserAccounts" string, the chosen medals,
 * and what the post-game stats table, team list and medal slots display. Match sets up a
 * three-ball game and fills gm and the ball fields, so it must run before the other helpers.
 * AnnaScores, Touch and TapA fake inputs and collisions, and MatchOverScene wires the post-game
 * objects by hand before switching them on. Totals are read right after the match and again from
 * saved data after Restart.
 */
using System.Linq;
using NDream.AirConsole;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class PostGameTests : EngineTest
{
    GameManager gm;
    int anna;
    BallData A, B, C;

    /// <summary>
    /// Each test starts from default match settings, the persistent objects and an AccountManager,
    /// with one frame run so their startup code has executed before the test changes anything.
    /// </summary>
    public PostGameTests()
    {
        MatchScene.Defaults();
        Boot.CreatePersistentObjects();
        Make("AccountManager").AddComponent<AccountManager>();
        Host.Frame();
    }

    // ANNA (phone, team 0) against BOB (phone) and the computer CY on team 1, past the countdown.
    void Match()
    {
        anna = AirConsole.instance.Connect("ANNA");
        AirConsole.instance.Connect("BOB");
        MatchScene.Human("ANNA", 0, 1);
        MatchScene.Human("BOB", 1, 2);
        MatchScene.AI("CY", 1);
        gm = MatchScene.Build();
        // SelectMany takes team 0's members before team 1's; the tests then treat A, B and C as
        // the balls of ANNA, BOB and CY.
        BallData[] balls = gm.teams.SelectMany(t => t.members).ToArray();
        A = balls[0];
        B = balls[1];
        C = balls[2];
        Host.RunSeconds(3.1f);
    }

    static void TapA(int phone)
    {
        // Button 0 is sent as State 0 and then State 1, with a frame after each so the game sees
        // each state on its own frame rather than only the last one.
        AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":0}");
        Host.Frame();
        AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":1}");
        Host.Frame();
    }

    /// <summary>
    /// Fakes a 2D collision by calling hit's OnCollisionEnter2D handlers directly with a
    /// Collision2D carrying by's collider, so no physics step is needed.
    /// </summary>
    static void Touch(Component hit, Component by) => hit.SendMessage("OnCollisionEnter2D", new Collision2D { collider = by.GetComponent<Collider2D>() });

    // ANNA picks the puck up, holds it half a second and shoots it into team 1's net.
    void AnnaScores()
    {
        Touch(A, gm.puck.transform);
        // The hold is counted into ANNA's hold time: the saved 12.5 plus about 0.5 gives the 12.9
        // to 13.2 range asserted later.
        Host.RunSeconds(0.5f);
        TapA(anna);
        // After the shot the puck is put on the net with its velocity cleared and the trigger
        // handler is called by hand, so the goal registers at once instead of depending on where
        // the shot travels.
        Goal net = gm.currentArena.goals1Parent.GetComponentInChildren<Goal>();
        gm.puck.transform.position = net.transform.position;
        gm.puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        net.SendMessage("OnTriggerStay2D", gm.puck.GetComponent<Collider2D>());
    }

    static T Part<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = Make(name, parent);
        // Every part gets a MeshRenderer next to its own component; when T is MeshRenderer the
        // requested component is that renderer, so no second one is added.
        if (typeof(T) != typeof(MeshRenderer))
            go.AddComponent<MeshRenderer>();
        return go.AddComponent<T>();
    }

    // What the MatchOver scene holds: the stats table, the team list and three medal slots.
    (PostGameStats, TeamList, MedalGraphic[]) MatchOverScene()
    {
        // Each group stays inactive while its fields are assigned and is switched on only at the
        // end, so Awake and OnEnable on these components run with every reference already set.
        GameObject stats = Make("PostGameStats");
        stats.SetActive(false);
        PostGameStats post = stats.AddComponent<PostGameStats>();
        GameObject row = Host.CreatePrefab("StatsRow");
        StatsRow rowPart = row.AddComponent<StatsRow>();
        rowPart.nameText = Part<TextMesh>("Name", row);
        rowPart.goalsText = Part<TextMesh>("Goals", row);
        rowPart.selfGoalsText = Part<TextMesh>("SelfGoals", row);
        rowPart.deathsText = Part<TextMesh>("Deaths", row);
        rowPart.checksText = Part<TextMesh>("Checks", row);
        rowPart.robotHead = Part<MeshRenderer>("RobotHead", row).gameObject;
        // PostGameStats is given the row prefab, and the assertions later find one StatsRow per
        // player among its children.
        post.statsRowPrefab = row;
        post.blueTeamName = Part<TextMesh>("Team0Name").gameObject;
        post.redTeamName = Part<TextMesh>("Team1Name").gameObject;
        post.titleText = Part<TextMesh>("Title");
        post.endGameStatsScroller = Make("Scroller").AddComponent<EndGameStatsScroller>();
        post.backgroundObjects = new[] { Part<MeshRenderer>("Background").gameObject };

        GameObject list = Make("TeamList");
        list.SetActive(false);
        list.AddComponent<TextMesh>();
        TeamList teams = list.AddComponent<TeamList>();
        teams.shadow = Part<TextMesh>("Shadow");
        teams.robotHeadPrefab = Host.CreatePrefab("RobotHead");

        GameObject medals = Make("EndGameMedals");
        medals.SetActive(false);
        MedalGraphic[] slots = new MedalGraphic[3];
        for (int i = 0; i < 3; i++)
        {
            slots[i] = Part<MedalGraphic>("Medal" + i, medals);
            slots[i].medalShadow = Part<MeshRenderer>("Shadow", slots[i].gameObject).gameObject;
            slots[i].medalName = Part<TextMesh>("MedalName", slots[i].gameObject);
            slots[i].playerName = Part<TextMesh>("PlayerName", slots[i].gameObject);
        }
        medals.AddComponent<EndGameMedals>().medalGraphics = slots.Select(s => s.gameObject).ToArray();

        stats.SetActive(true);
        list.SetActive(true);
        medals.SetActive(true);
        // Two frames let the newly active components run Start and a first Update before the
        // caller reads texts and positions.
        Host.RunFrames(2);
        return (post, teams, slots);
    }

    /// <summary>
    /// Single throws when the name is missing or stored twice, so each lookup also checks that the
    /// account exists exactly once.
    /// </summary>
    static Account Saved(string name) => AccountManager.accounts.Single(a => a.name == name);

    [Fact]
    public void MatchEndGivesMedalsAddsAccountTotalsAndShowsTheWinnersFirst()
    {
        // Compared with the totals asserted after the match, the fields after the name are an
        // unchanged 5, then wins 3, losses 1, goals 10, self goals 0, checks 2, deaths 4 and hold
        // time 12.5.
        DataManager.Instance.SetString("UserAccounts", "ANNA,5,3,1,10,0,2,4,12.5");
        // With one goal to win, ANNA's goal ends the match.
        NumGoalsToWinManager.numGoalsToWin = 1;
        Match();
        GameObject spikes = Make("Spikes");
        spikes.AddComponent<Spikes>();
        // BOB touching the spikes is his one death.
        Touch(spikes.transform, B);
        // CY takes the puck, and ANNA presses A and then runs into CY: this is the check that
        // takes her total from 2 to 3 and shows as "1" in her row.
        Touch(C, gm.puck.transform);
        TapA(anna);
        Touch(A, C);
        AnnaScores();
        Host.RunSeconds(13);
        Assert.Equal(new[] { "MatchOver" }, scenes);

        Account annaTotals = Saved("ANNA"), bobTotals = Saved("BOB");
        Assert.Equal(new[] { 4, 1, 11, 0, 3, 4 }, new[] { annaTotals.wins, annaTotals.losses, annaTotals.goals, annaTotals.selfGoals, annaTotals.checks, annaTotals.deaths });
        Assert.InRange(annaTotals.holdTime, 12.9f, 13.2f);
        Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { bobTotals.wins, bobTotals.losses, bobTotals.goals, bobTotals.deaths });
        // Only the two phone players get accounts; the computer player CY gets none.
        Assert.DoesNotContain(AccountManager.accounts, a => a.name == "CY");
        Medal[] chosen = MedalManager.chosenMedals;
        Assert.DoesNotContain(null, chosen);
        // The test does not fix which medals are chosen, so these checks hold either way: a medal
        // count is 1 only when that medal was among the chosen ones.
        Medal untouchable = chosen.FirstOrDefault(m => m.medalType == MedalManager.MedalType.LEASTDEATHS);
        Assert.Equal(untouchable == null ? 0 : 1, untouchable == null ? 0 : Saved(untouchable.topPlayer.account.name).untouchableMedals);
        Assert.Equal(chosen.Any(m => m.medalType == MedalManager.MedalType.MOSTCHECKS) ? 1 : 0, annaTotals.roughhouserMedals);

        var (post, teams, slots) = MatchOverScene();
        Assert.Equal("Red team wins!", post.titleText.text);
        Assert.Equal(1.2f, post.blueTeamName.transform.position.y);
        // Rows are sorted by descending y, so index 0 is the highest row on screen.
        StatsRow[] rows = post.GetComponentsInChildren<StatsRow>().OrderByDescending(r => r.transform.position.y).ToArray();
        Assert.Equal(new[] { "ANNA", "BOB", "CY" }, rows.Select(r => r.nameText.text));
        // The object held in redTeamName lies between ANNA's row and BOB's, separating the winning
        // team from the other.
        Assert.True(post.redTeamName.transform.position.y < rows[0].transform.position.y && post.redTeamName.transform.position.y > rows[1].transform.position.y);
        Assert.Equal(new[] { "1", "0", "0", "1" }, new[] { rows[0].goalsText.text, rows[0].deathsText.text, rows[1].goalsText.text, rows[1].deathsText.text });
        Assert.Equal("1", rows[0].checksText.text);
        // Only the computer player's row shows the robot head.
        Assert.False(rows[0].robotHead.activeSelf);
        Assert.True(rows[2].robotHead.activeSelf);
        // Team headers are coloured white, and CY, the computer player, is indented by four
        // spaces.
        Assert.Equal("\n<color=#FFFFFFFF>Red:</color>\nANNA\n\n<color=#FFFFFFFF>Blue:</color>\nBOB\n    CY\n", teams.GetComponent<TextMesh>().text);
        Assert.All(slots, s => Assert.True(s.gameObject.activeSelf));
        // The slots list, in order, the top player of each chosen medal.
        Assert.Equal(chosen.Select(m => m.topPlayer.account.name), slots.Select(s => s.playerName.text));

        // After Restart a fresh DataManager reads the string back from saved data, which proves
        // the totals reached it; the float hold time is left out of the prefix because it varies.
        Restart();
        new GameObject("DataManager").AddComponent<DataManager>();
        Assert.StartsWith("ANNA,5,4,1,11,0,3,4,", DataManager.Instance.GetString("UserAccounts", ""));
    }

    [Fact]
    public void WithNoDeathsThereIsNoUntouchableMedalAndTheEmptySlotIsHidden()
    {
        // A 60-second timed match with a single goal and no deaths, so the least-deaths medal has
        // no top player.
        GameModeManager.gameMode = GameModeManager.GameMode.TIMED;
        GameTimerManager.gameLength = 60;
        Match();
        AnnaScores();
        // The medal list is read while the match is still running, before the change to MatchOver.
        Medal[] medals = gm.medalManager.medals;
        // 95 seconds runs past the 60-second clock and the wait that follows until MatchOver
        // loads.
        Host.RunSeconds(95);
        Assert.Equal(new[] { "MatchOver" }, scenes);
        Assert.Null(medals.Single(m => m.medalType == MedalManager.MedalType.LEASTDEATHS).topPlayer);
        Assert.Equal(1, Saved("ANNA").wins);
        Assert.Equal(1, Saved("BOB").losses);

        var (post, _, slots) = MatchOverScene();
        // The third chosen entry is null, and its slot is turned off while the first two stay on.
        Assert.Null(MedalManager.chosenMedals[2]);
        Assert.Equal(new[] { true, true, false }, slots.Select(s => s.gameObject.activeSelf));
    }
}
