using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

// What the Arena3D scene and its prefabs would hold, built with the project's own components.
public static class MatchScene
{
    // Sets the statics earlier scenes leave for a plain score match: 10 goals, 300 s, red vs blue, no challenge, English texts, skill 2.
    public static void Defaults()
    {
        GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
        NumGoalsToWinManager.numGoalsToWin = 10;
        GameTimerManager.gameLength = 300;
        ColorManager.team1Color = TeamColor.RED;
        ColorManager.team2Color = TeamColor.BLUE;
        ChallengeMatch_Manager.challengeMatch = false;
        ChallengeManager.currentChallenge = new Challenge(Challenge.ChallengeType.SPARKLETEAM, "", "", "", "", "", Challenge.ScoreType.HIGHSCORE, new int[3], Challenge.ChallengeType.TARGETPRACTICE);
        LocalizationManager.language = "English";
        if (LocalizationHashMaps.hashTable_English == null)
        {
            GameObject menu = new GameObject("MenuManager");
            menu.SetActive(false);
            MenuGlobals.menuManager = menu.AddComponent<MenuManager>();
            MenuGlobals.menuManager.localizationManager = new GameObject("Localization").AddComponent<LocalizationManager>();
            MenuGlobals.menuManager.localizationManager.gameObject.AddComponent<LocalizationHashMaps>();
            Host.Frame();
        }
        LocalizationManager.gameTextHashTable = LocalizationHashMaps.hashTable_English;
        AIDifficultyManager.skill_shooting = AIDifficultyManager.skill_aggression = AIDifficultyManager.skill_agility = AIDifficultyManager.skill_goaltending = new[] { 2, 2 };
        VolumeManager.musicVolume = VolumeManager.effectsVolume = 1;
        ArenaManager.arenaName = "Test";
        PlayerSelectionManager_V2.players = new List<PlayerData>();
    }

    // Adds a human on pad/phone slot joystickNum (1-8) to the roster, with the loaded account of that name (else a new one).
    public static PlayerData Human(string name, int team, int joystickNum)
    {
        return Add(new PlayerData(false, 0, joystickNum, team), name);
    }

    // Adds a computer player to the roster.
    public static PlayerData AI(string name, int team)
    {
        return Add(new PlayerData(true, 0, -1, team), name);
    }

    static PlayerData Add(PlayerData p, string name)
    {
        p.account = AccountManager.accounts.Find(a => a.name == name && !p.AI) ?? new Account(name, p.AI);
        p.teamColor = p.team == 0 ? ColorManager.team1Color : ColorManager.team2Color;
        PlayerSelectionManager_V2.players.Add(p);
        return p;
    }

    // Registers "Arenas/<name>": 26x14 Ground, team 0's net (goals0Parent) at x=-11.5 with its goal node at -11 facing right, team 1's mirrored, 3 spawn points at x=-6 / 6, a node grid 3 apart; add children to the returned prefab before Build.
    public static Arena Arena(string name)
    {
        GameObject root = Host.CreatePrefab(name);
        Arena arena = root.AddComponent<Arena>();
        arena.arenaName = name;
        Child(root, "Ground", 0, 0, "Ground").AddComponent<BoxCollider2D>().size = new Vector2(26, 14);
        arena.goalNodes = new GameObject[2];
        arena.goalieNodes = new GameObject[2];
        arena.spawnPoints = new GameObject[2];
        for (int t = 0; t < 2; t++)
        {
            float side = t == 0 ? -1 : 1;
            GameObject goals = Child(root, "Goals" + t, 0, 0);
            GameObject goal = Child(goals, "Goal", side * 11.5f, 0);
            goal.AddComponent<MeshRenderer>();
            goal.AddComponent<Goal>();
            BoxCollider2D box = goal.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1, 3);
            box.isTrigger = true;
            if (t == 0) arena.goals0Parent = goals; else arena.goals1Parent = goals;
            arena.goalNodes[t] = Child(root, "GoalNode" + t, side * 11, 0);
            arena.goalNodes[t].transform.rotation = Quaternion.Euler(0, 0, t == 0 ? 0 : 180);
            arena.goalieNodes[t] = Child(root, "GoalieNodes" + t, side * 9, 0);
            arena.spawnPoints[t] = Child(root, "Spawn" + t, 0, 0);
            for (int i = 0; i < 3; i++)
                Child(arena.spawnPoints[t], "Point", side * 6, (i - 1) * 3);
        }
        GameObject nodes = Child(root, "Pathfinding", 0, 0);
        arena.pathfindingManager = nodes.AddComponent<PathfindingManager>();
        arena.pathfindingManager.maxDistance = 4.5f;
        for (int x = -3; x <= 3; x++)
            for (int y = -1; y <= 1; y++)
                Child(nodes, "Node", x * 3, y * 3).AddComponent<PathfindingNode>();
        Host.RegisterResource("Arenas/" + name, root);
        return arena;
    }

    // Builds the scene for the roster in PlayerSelectionManager_V2.players and ArenaManager.arenaName (a default arena if none is registered), runs NewGame through Globals.Awake and returns the GameManager.
    public static GameManager Build()
    {
        if (InputSurrogate.Instance == null)
            Boot.CreatePersistentObjects();
        if (Resources.Load("Arenas/" + ArenaManager.arenaName) == null)
            Arena(ArenaManager.arenaName);
        new GameObject("ControllerSwitcher").AddComponent<AirConsoleControllerSwitcher>();

        GameObject root = new GameObject("GameManager");
        root.SetActive(false);
        GameManager gm = root.AddComponent<GameManager>();
        gm.ballPrefab = Ball();
        gm.puck = Puck();
        gm.gameCam = new GameObject("GameCamera");
        gm.gameCam.AddComponent<Camera>().orthographicSize = 10;
        gm.countdownText = new GameObject("CountdownText").AddComponent<TextMesh>();
        gm.suddenDeathText = new GameObject("SuddenDeathText");
        gm.disrespectText = new GameObject("DisrespectText");
        gm.teams = new List<TeamData>();
        for (int t = 0; t < 2; t++)
        {
            TeamData team = new GameObject("Team" + t).AddComponent<TeamData>();
            team.members = new List<BallData>();
            team.goalText = new GameObject("GoalText" + t);
            team.goalText.AddComponent<TextMesh>();
            gm.teams.Add(team);
            GameObject score = new GameObject("Score" + t);
            score.SetActive(false);
            score.AddComponent<TextMesh>();
            score.AddComponent<GUI_Score>().team = team;
            score.SetActive(true);
        }

        Material[] materials = new Material[13];
        for (int i = 0; i < 13; i++)
            materials[i] = new Material(Shader.Find("Diffuse"));
        gm.ballMaterialManager = Manager<BallMaterialManager>(root);
        gm.ballMaterialManager.ballMaterials = materials;
        gm.goalMaterialManager = Manager<GoalMaterialManager>(root);
        gm.goalMaterialManager.goalMaterials = materials;
        gm.particleManager = Manager<ParticleManager>(root);
        GameObject particles = Prefab("Particles");
        particles.AddComponent<ParticleSystem>();
        ParticleManager pm = gm.particleManager;
        pm.shootParticlesPrefab = pm.activateBoostParticlePrefab = particles;
        pm.fireworksParticlesPrefabs = pm.checkParticlesPrefabs = pm.respawnParticlesPrefabs = Repeat(particles, 13);
        pm.thrustParticlePrefab = Prefab("Thrust");
        pm.thrustParticlePrefab.AddComponent<ThrustParticles>();

        gm.soundManager = Manager<SoundManager>(root);
        for (int i = 0; i < 24; i++)
            Child(gm.soundManager.gameObject, "Source", 0, 0).AddComponent<AudioSource>();
        SoundManager s = gm.soundManager;
        s.bumperSound = Clip("bumper"); s.shootSound = Clip("shoot"); s.wallBounceSound = Clip("bounce"); s.chargeSound = Clip("charge");
        s.boostSound = Clip("boost"); s.thrustSound = Clip("thrust"); s.thrustHitSound = Clip("thrustHit"); s.splatSound = Clip("splat");
        s.beepCountdown = Clip("beep"); s.cheeringGoalSound = Clip("goal"); s.cheeringGoalSound2 = Clip("goal2"); s.cheeringOoohSounds = new[] { Clip("oooh") };
        s.cheeringBooSound = Clip("boo"); s.cheeringAwwSound = Clip("aww"); s.whistleSound = Clip("whistle"); s.fireworkSound = Clip("firework"); s.buzzerSound = Clip("buzzer");

        gm.musicManager = Manager<MusicManager>(root);
        gm.musicManager.gameObject.AddComponent<AudioSource>();
        gm.musicManager.songs = new[] { Clip("song0"), Clip("song1") };
        gm.musicManager.hatDance = Clip("hatDance");
        gm.cheeringManager = Manager<CheeringManager>(root);
        gm.cheeringManager.gameObject.AddComponent<AudioSource>();
        gm.pauseMenuManager = Manager<PauseMenu>(root);
        gm.pauseMenuManager.enabled = false;
        gm.medalManager = Manager<MedalManager>(root);
        gm.challengeOverInfo = Manager<ChallengeOver_Info>(root);
        gm.shootoutManager = Manager<Shootout_Manager>(root);
        gm.shootoutManager.shotsRemainingText = gm.shootoutManager.gameObject.AddComponent<TextMesh>();
        gm.goaliePracticeManager = Manager<GoaliePractice_Manager>(root);
        gm.goaliePracticeManager.shotsRemainingText = gm.goaliePracticeManager.gameObject.AddComponent<TextMesh>();
        gm.bloodSplatterManager = Manager<BloodSplatterManager>(root);
        gm.ballFallDummyManager = Manager<BallFallDummyManager>(root);
        gm.ballFallDummyManager.dummies = new List<BallFallDummy>();
        gm.ballFallDummyManager.dummyPrefab = Dummy();
        gm.replayManager = Manager<ReplayManager>(root);
        gm.replayManager.musicManager = gm.musicManager;
        gm.replayManager.instantReplayText = new GameObject("InstantReplayText");
        gm.replayManager.faderObject = new GameObject("Fader");
        gm.replayManager.faderObject.AddComponent<MeshRenderer>();

        SlideInMessageManager m = gm.slideInMessageManager = Manager<SlideInMessageManager>(root);
        m.goalMessage = Message("GoalMessage"); m.oopsieMessage = Message("OopsieMessage"); m.slamDunkMessage = Message("SlamDunkMessage");
        m.threeMessage = Message("3"); m.twoMessage = Message("2"); m.oneMessage = Message("1"); m.startMessage = Message("StartMessage");
        m.matchOverMessage = Message("MatchOverMessage"); m.suddenDeathMessage = Message("SuddenDeathMessage"); m.finishMessage = Message("FinishMessage");
        m.startFastMessage = Message("StartFastMessage"); m.disrespectedMessage = Message("DisrespectedMessage");
        m.disrespectedMessage.AddComponent<DisrespectMessageAdjuster>();

        gm.guiTimer = Manager<GUI_Timer>(root);
        gm.guiTimer.gameObject.AddComponent<TextMesh>();
        gm.guiTimer.gameOverText = new GameObject("GameOverText");
        gm.guiTimer.beepSound = Clip("timerBeep");
        gm.guiTimer.scalingEffectCurve = new AnimationCurve();
        root.SetActive(true);

        GameObject globals = new GameObject("Globals");
        globals.SetActive(false);
        globals.AddComponent<Globals>().gameManagerAssigner = gm;
        globals.SetActive(true);
        return gm;
    }

    // The ball prefab as Arena3D's GameManager.ballPrefab holds it.
    static GameObject Ball()
    {
        GameObject ball = Prefab("Ball");
        ball.layer = LayerMask.NameToLayer("Player");
        Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
        body.drag = 2;
        body.gravityScale = 0;
        ball.AddComponent<CircleCollider2D>().radius = 0.5f;
        BallData data = ball.AddComponent<BallData>();
        data.ballMesh = Child(ball, "Mesh", 0, 0);
        data.ballMesh.AddComponent<MeshRenderer>();
        data.robotIndicator = Child(ball, "Robot", 0, 0);
        data.obstructionCollider = Child(ball, "Obstruction", 0, 0);
        data.mass = 1;
        data.strength = 1000;
        data.additionalSpeed = new List<SpeedAddition>();
        data.additionalSpeedsToRemove = new List<SpeedAddition>();
        ball.AddComponent<BallInput>();
        ball.AddComponent<BallMovement>();
        ball.AddComponent<BallAI_v2>().enabled = false;
        ball.AddComponent<BallHandling>().ping = Child(ball, "Ping", 0, 0).AddComponent<ParticleSystem>();
        ball.AddComponent<BallShove>();
        ball.AddComponent<BallSprint>();
        GameObject blood = Prefab("BloodSplatter");
        BloodSplatter splatter = blood.AddComponent<BloodSplatter>();
        splatter.splatterPrefab = Prefab("Splat");
        splatter.splatterPrefab.AddComponent<MeshRenderer>();
        splatter.splatterTextures = new[] { new Texture2D(2, 2) };
        splatter.splatterSpeeds = new List<float>();
        ball.AddComponent<BallDeathRespawn>().bloodSplatterPrefab = blood;
        ball.AddComponent<BallFall>();
        ball.AddComponent<BallVibrator>();
        ball.AddComponent<ReplayStorage>();
        BallSymbol symbol = ball.AddComponent<BallSymbol>();
        symbol.symbols = new GameObject[42];
        for (int i = 0; i < 42; i++)
        {
            symbol.symbols[i] = Child(ball, "Symbol" + i, 0, 0);
            symbol.symbols[i].AddComponent<MeshRenderer>();
            symbol.symbols[i].SetActive(false);
        }
        symbol.robotSymbol = Child(ball, "RobotSymbol", 0, 0);
        symbol.robotSymbol.AddComponent<MeshRenderer>();
        symbol.robotSymbol.SetActive(false);
        BallSpecialColors colors = ball.AddComponent<BallSpecialColors>();
        colors.sparkles = Child(ball, "Sparkles", 0, 0); colors.toxic = Child(ball, "Toxic", 0, 0); colors.goldShine = Child(ball, "Gold", 0, 0);
        colors.neonPulse = Child(ball, "Neon", 0, 0); colors.fire = Child(ball, "Fire", 0, 0); colors.trail = Child(ball, "Trail", 0, 0);
        ball.AddComponent<BallNameTag>().nameTag = Child(ball, "NameTag", 0, 0).AddComponent<TextMesh>();
        ball.AddComponent<BallFire>();
        BallParticles particles = ball.AddComponent<BallParticles>();
        particles.particlesParentObject = Child(ball, "Particles", 0, 0);
        GameObject check = Prefab("CheckParticles");
        check.AddComponent<ParticleSystem>();
        particles.checkParticlePrefabs = Repeat(check, 13);
        return ball;
    }

    static GameObject Dummy()
    {
        GameObject go = Prefab("FallDummy");
        go.AddComponent<Rigidbody2D>();
        BallFallDummy dummy = go.AddComponent<BallFallDummy>();
        dummy.coloredParts = Child(go, "Colored", 0, 0);
        dummy.coloredParts.AddComponent<MeshRenderer>();
        dummy.nameTag = Child(go, "NameTag", 0, 0).AddComponent<TextMesh>();
        dummy.robotHead = Child(go, "RobotHead", 0, 0);
        dummy.robotHead.AddComponent<MeshRenderer>();
        dummy.symbols = new GameObject[42];
        for (int i = 0; i < 42; i++)
            (dummy.symbols[i] = Child(go, "Symbol" + i, 0, 0)).AddComponent<MeshRenderer>();
        dummy.sparkleEffects = Child(go, "Sparkles", 0, 0); dummy.toxicEffects = Child(go, "Toxic", 0, 0); dummy.neonEffects = Child(go, "Neon", 0, 0);
        dummy.goldEffects = Child(go, "Gold", 0, 0); dummy.fireEffects = Child(go, "Fire", 0, 0);
        return go;
    }

    static GameObject Puck()
    {
        GameObject go = new GameObject("Puck");
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Puck");
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.drag = 1;
        body.gravityScale = 0;
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<ReplayStorage>();
        Puck puck = go.AddComponent<Puck>();
        puck.mass = 0.1f;
        puck.trail = go.AddComponent<TrailRenderer>();
        puck.puckGraphic = Child(go, "Graphic", 0, 0);
        puck.puckGraphic.AddComponent<PuckGraphic>();
        puck.disrespectFire = Child(go, "DisrespectFire", 0, 0);
        puck.forcefieldParticles = Child(go, "ForcefieldParticles", 0, 0).AddComponent<ParticleSystem>();
        go.SetActive(true);
        return go;
    }

    static GameObject Message(string name)
    {
        GameObject go = Prefab(name);
        SlideInMessage message = go.AddComponent<SlideInMessage>();
        message.stripeObject = Child(go, "Stripe", 0, 0);
        message.stripeObject.AddComponent<MeshRenderer>();
        message.textObject = Child(go, "Text", 0, 0);
        message.textObject.AddComponent<TextMesh>();
        message.duration = 2;
        message.slideCurve = new AnimationCurve();
        message.fadeCurve = new AnimationCurve();
        return go;
    }

    static T Manager<T>(GameObject root) where T : Component => Child(root, typeof(T).Name, 0, 0).AddComponent<T>();

    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    static GameObject Prefab(string name) => Host.CreatePrefab(name);

    static GameObject[] Repeat(GameObject go, int n)
    {
        GameObject[] all = new GameObject[n];
        for (int i = 0; i < n; i++)
            all[i] = go;
        return all;
    }

    static GameObject Child(GameObject parent, string name, float x, float y, string layer = null)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y, 0);
        if (layer != null)
            child.layer = LayerMask.NameToLayer(layer);
        return child;
    }
}
