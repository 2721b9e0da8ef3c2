// One test a job through the scenes of start/, driven by the start program's commands; then the branches they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// Helpers that carry a fresh Game through the steps a run takes: start, full speed, crash and
/// results. Each one asserts the state it should reach, so a broken step fails where it happens and
/// not in a later check.
/// </summary>
static class Play
{
    // A car or item from its pool, placed on the road as the spawners place them.
    public static T Place<T>(Transform pooled, float x, float z) where T : Component
    {
        // The object is moved before it is activated, so it becomes active already at its road
        // spot and not wherever the pool left it. The caller then calls OnActivate (or OnAtivate
        // for items) on the returned component to set it moving.
        pooled.position = new Vector3(x, 0f, z);
        pooled.gameObject.SetActive(true);
        return pooled.GetComponent<T>();
    }

    public static Transform Player
    {
        get { return PlayerMove.Instance.transform; }
    }

    public static PlaySceneStatus Status
    {
        get { return Mng_Scene_Playground.Instance.MyPlaySceneStatus; }
    }

    // A run, past its start's slow motion (time back to normal speed).
    public static void Begin(Game game)
    {
        // StartRun waits out the intro and clicks Start. The extra two seconds of driving let the
        // start's slow motion run out, which the timeScale check confirms before any helper places
        // traffic.
        game.StartRun();
        game.Run("drive 2");
        Assert.Equal(1f, Time.timeScale);
    }

    // A car in the player's lane ahead; the run ends and the game-over menu comes up.
    public static void Crash(Game game)
    {
        // The car goes at x 5.5, the x a forgiven curb hit puts the player back to, and 12 units
        // ahead in z. "drive 1" closes that gap, and "wait 1" gives the game-over menu time to
        // show after the status turns AfterPlay.
        Place<VehicleMove>(Mng_VehiclePool.Instance.carNormal.Select(), 5.5f, 12f).OnActivate();
        game.Run("drive 1", "wait 1");
        Assert.Equal(PlaySceneStatus.AfterPlay, Status);
        Assert.True(Mng_GameOverMenu.Instance.gameOverMenus.activeSelf);
    }

    // A crash, then the game-over menu's Restart: the results screen.
    public static void ToResults(Game game)
    {
        Begin(game);
        Crash(game);
        // Restart in the game-over menu leads to the Loading scene, which acts as the results
        // screen. 0.04 s is enough for that switch, so later checks see the results before
        // anything on them has timed out.
        game.Run("click BtnRestart", "wait 0.04");
        Assert.Equal("Loading", Host.SceneName);
    }
}

/// <summary>
/// Every test builds its own Game with its own temp save folder and disposes it when done. They
/// still run one at a time, because the assembly turns off parallel tests and they all share static
/// singletons and Time.timeScale.
/// </summary>
public class JobTests
{
    [Fact]
    public void Intro_LoadsTheSave_SyncsTheBoard_AndReachesThePlayground()
    {
        // The board scores are registered before any waiting because the intro syncs with the
        // board. The server's 12000 beats the save's 9000, so it becomes the user record. The
        // rival's 20000 becomes the world record and puts the player second.
        using (var game = new Game("{\"userRecord\":9000,\"numCoin\":42,\"isTutorialRequired\":false}"))
        {
            NPBinding.AddScoreForTest("local_player", 12000);
            NPBinding.AddScoreForTest("rival", 20000);
            // The intro is still showing at 2.5 s and has moved to the Playground by 4 s. StartRun
            // and Visit.ToSettings wait 4 s for this reason.
            game.Run("wait 2.5");
            Assert.Equal("Intro", Host.SceneName);
            string shown = game.Run("wait 1.5", "show");
            Assert.Equal("Playground", Host.SceneName);
            var user = UserProp_N_Mstone.Instance;
            Assert.Equal(42, user.NumCoin);
            Assert.Contains("txt_NumCoin: 42", shown);
            Assert.False(Mng_Game.Instance.thisUserNeedTut);
            Assert.Equal(12000, user.UserRecord);
            Assert.Equal(20000, user.WorldRecord);
            Assert.Equal(2, user.userRank);
            // 12000 reaches the Amateur licence, and the sync reports that tier's achievement
            // during the intro.
            Assert.Equal("Amateur", user.userLicense);
            Assert.Contains("achievement_amateur", Mng_NP_Android.Instance.achievementsReportedBefore);
            Assert.True(Mng_Game.Instance.GetComponent<AudioSource>().isPlaying);
            Assert.Contains("[BtnStart]", shown);
        }
    }

    [Fact]
    public void Start_BeginsARun_HoldSteersLeft_ReleaseDriftsRight_DistanceGrows()
    {
        using (var game = new Game())
        {
            // Without a save the user is treated as new, which is why the tutorial's "Hold To Turn
            // Left" instruction is shown.
            game.StartRun();
            string shown = game.Run("show");
            Assert.Contains("txt_Instruction: Hold To Turn Left", shown);
            Assert.DoesNotContain("[BtnStart]", shown);
            var body = PlayerMove.Instance.GetComponent<Rigidbody>();
            float x = Play.Player.position.x;
            // Holding must move the car left in both velocity and position. The rotation check
            // holds wherever on the road the car happens to be.
            game.Run("hold", "wait 1");
            Assert.True(body.velocity.x < 0f && Play.Player.position.x < x);
            Assert.True(body.rotation.y < 0f, "heads left, whatever the car's place on the road");
            x = Play.Player.position.x;
            game.Run("release", "wait 2");
            Assert.True(body.velocity.x > 0f && Play.Player.position.x > x);
            // The distance text is read before and after a further second of driving. It must have
            // changed and must not be the zero reading, so the HUD updates while driving.
            string distance = Mng_UI.Instance.txt_Distance.text;
            game.Run("drive 1");
            Assert.NotEqual("0.00km", Mng_UI.Instance.txt_Distance.text);
            Assert.NotEqual(distance, Mng_UI.Instance.txt_Distance.text);
            // By now the run has gone on for more than three seconds, and at least one coin from
            // the pool should be active on the road.
            Assert.Contains(Mng_Item.Instance.coinPool.GetComponent<RandomChildSelector>().arrayChild, t => t.gameObject.activeSelf);
        }
    }

    [Fact]
    public void CrashIntoTraffic_EndsTheRun_InTheGameOverMenu()
    {
        using (var game = new Game())
        {
            Play.Begin(game);
            Play.Crash(game);
            // A crash clears isFirstCrashSound and plays a clip named FirstCrash on one of the
            // effect manager's audio sources.
            Assert.False(PlayerHealth.Instance.isFirstCrashSound);
            Assert.Contains(EffectManager.Instance.GetComponents<AudioSource>(), s => s.clip != null && s.clip.name.StartsWith("FirstCrash"));
            string shown = game.Run("show");
            Assert.Contains("[BtnRestart]", shown);
            // No coins: continue is refused.
            Assert.Contains("QtyCoinForCntn: X 10", shown);
            Assert.Contains("[BtnContinue] (disabled)", shown);
            Assert.Contains("no button BtnContinue", game.Run("click BtnContinue"));
        }
    }

    [Fact]
    public void LeavingTheRoad_EndsTheRun()
    {
        // A save is present here, so the release-and-wait that the no-save tutorial test below
        // forgives ends this run instead. The game-over menu follows one second later.
        using (var game = new Game("{\"userRecord\":8000}"))
        {
            game.StartRun();
            game.Run("release", "wait 3");
            Assert.Equal(PlaySceneStatus.AfterPlay, Play.Status);
            game.Run("wait 1");
            Assert.True(Mng_GameOverMenu.Instance.gameOverMenus.activeSelf);
        }
    }

    [Fact]
    public void EarlyCurbHit_IsForgiven_WithTheTutorial_AndTutPanelResumes()
    {
        // With no save the tutorial is on, so leaving the road is forgiven. The game stops at
        // timeScale 0 in QuickRdy, the player returns to x 5.5 and the distance goes back to 0
        // until TutPanel is clicked.
        using (var game = new Game())
        {
            game.StartRun();
            string shown = game.Run("release", "wait 3", "show");
            Assert.Equal(PlaySceneStatus.QuickRdy, Play.Status);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(5.5f, Play.Player.position.x);
            Assert.Equal(0f, Mng_UI.Instance.m_curDistance);
            Assert.Contains("[TutPanel]", shown);
            game.Run("click TutPanel", "wait 1");
            Assert.False(Mng_UI.Instance.tutPanel.activeSelf);
            Assert.Equal(PlaySceneStatus.InPlay, Play.Status);
            Assert.True(Time.timeScale > 0f);
        }
    }

    [Fact]
    public void Continue_Spends10_Then20Coins_AndResumes()
    {
        // 35 coins pay for both continues: 35 − 10 = 25 after the first, then 25 − 20 = 5 after
        // the second. The cost shown in the menu is checked before each one.
        using (var game = new Game("{\"numCoin\":35}"))
        {
            Play.Begin(game);
            foreach (int cost in new[] { 10, 20 })
            {
                Play.Crash(game);
                Assert.Contains("QtyCoinForCntn: X " + cost, game.Run("show"));
                int coins = UserProp_N_Mstone.Instance.NumCoin;
                game.Run("click BtnContinue");
                Assert.Equal(coins - cost, UserProp_N_Mstone.Instance.NumCoin);
                Assert.Equal(PlaySceneStatus.InPlay, Play.Status);
                Assert.False(Mng_GameOverMenu.Instance.gameOverMenus.activeSelf);
                // The restored car blinks, and traffic passes through it.
                Play.Place<VehicleMove>(Mng_VehiclePool.Instance.carNormal.Select(), 5.5f, 12f).OnActivate();
                // Four seconds is far longer than Crash needs to hit a car 12 units ahead. If the
                // run is still InPlay afterwards, the car really passed through.
                game.Run("drive 4");
                Assert.Equal(PlaySceneStatus.InPlay, Play.Status);
            }
            // continuedTime counts both continues within the one run.
            Assert.Equal(2, UserProp_N_Mstone.Instance.continuedTime);
        }
    }

    [Fact]
    public void Restart_Saves_AndOpensTheResults_WithBestRankAndLicence()
    {
        using (var game = new Game())
        {
            // Board scores of 9000 against 15000 give a best of 9000, shown as 9 KM (9000 / 1000),
            // and second place. The Restart that opens the results also writes 9000 to the save
            // file.
            NPBinding.AddScoreForTest("local_player", 9000);
            NPBinding.AddScoreForTest("rival", 15000);
            Play.ToResults(game);
            Assert.Contains("\"userRecord\":9000", File.ReadAllText(game.SavePath));
            string shown = game.Run("show");
            Assert.Contains("txt_UserRecord: Best : 9 KM", shown);
            Assert.Contains("txt_UserRank: Ranking : 2nd", shown);
            Assert.Contains("txt_UserLicense: Amateur License", shown);
        }
    }

    [Fact]
    public void Results_Facebook_GivesCoinsOnce_AndRestart_BeginsANewRun()
    {
        using (var game = new Game())
        {
            Play.Begin(game);
            Play.Crash(game);
            // Escape in the game-over menu also leads to the results, as Restart does.
            game.Run("key escape", "wait 1");
            Assert.Equal("Loading", Host.SceneName);
            Assert.Contains("OpenURL: https://m.facebook.com/examplestudio", game.Run("click BtnFB"));
            // The user starts with no save and so with 0 coins. BtnFB adds 30 and then no longer
            // appears.
            Assert.Equal(30, UserProp_N_Mstone.Instance.NumCoin);
            Assert.DoesNotContain("[BtnFB]", game.Run("show"));
            // Restart on the results screen goes back to the Playground in 0.5 s, and the coin
            // total carries over into the new run.
            game.Run("click BtnRestart", "wait 0.5");
            Assert.Equal("Playground", Host.SceneName);
            Assert.Contains("txt_NumCoin: 30", game.Run("show"));
            game.Run("click BtnStart", "wait 1");
            Assert.Equal(PlaySceneStatus.InPlay, Play.Status);
        }
    }

    [Fact]
    public void CoinsAndRepairKits_ArePickedUp()
    {
        using (var game = new Game())
        {
            Play.Begin(game);
            PlayerHealth health = PlayerHealth.Instance;
            // Two damage steps bring up the bonnet smoke before any pickups are placed.
            health.DamageMyCar();
            health.DamageMyCar();
            Assert.True(health.bonnetSmoke.gameObject.activeSelf);
            var items = Mng_Item.Instance;
            // The coin at z 5 and the repair kit at z 9 both sit in the player's lane, so 0.4 s of
            // driving collects them both. After one kit the bonnet smoke is gone and the rear
            // smoke is 4, the same size that the single damage at 4100 m gives in the distance HUD
            // test.
            Play.Place<ItemMove>(items.coinPool.GetComponent<RandomChildSelector>().Select(), 5.5f, 5f).OnAtivate();
            Play.Place<ItemMove>(items.repairToolPool.GetComponent<RandomChildSelector>().Select(), 5.5f, 9f).OnAtivate();
            game.Run("drive 0.4");
            Assert.Equal(1, UserProp_N_Mstone.Instance.NumCoin);
            Assert.Equal("1", Mng_UI.Instance.txt_NumCoin.text);
            Assert.False(health.bonnetSmoke.gameObject.activeSelf);
            Assert.Equal(4f, health.rearSmoke.startSize);
            // The super repair brings the rear smoke down to 1 and plays its own particles.
            Play.Place<ItemMove>(items.superRepairToolPool.GetComponent<RandomChildSelector>().Select(), 5.5f, 5f).OnAtivate();
            game.Run("drive 0.3");
            Assert.Equal(1f, health.rearSmoke.startSize);
            Assert.True(health.ptcs_SuperRepair.isPlaying);
        }
    }

    [Fact]
    public void Settings_OpenAndClose_MusicToggles_EscapeQuitsWhenWaiting()
    {
        using (var game = new Game())
        {
            // Settings opens from the Playground while it waits for Start, and the status changes
            // to Setting.
            game.Run("wait 4", "click BtnSetting");
            Assert.Equal(PlaySceneStatus.Setting, Play.Status);
            Assert.True(Mng_Setting.Instance.settingMenus.activeSelf);
            game.Run("click BtnMusic");
            Assert.True(Mng_Game.Instance.GetComponent<AudioSource>().mute);
            Assert.Equal("SoundOff", Mng_Setting.Instance.img_soundBtn.sprite.name);
            game.Run("key escape");
            Assert.Equal(PlaySceneStatus.Start, Play.Status);
            Assert.False(Mng_Setting.Instance.settingMenus.activeSelf);
            Assert.False(Mng_UI.Instance.greyPanel.activeSelf);
            // Two clicks in a row close the menu again, so BtnSetting toggles it.
            game.Run("click BtnSetting", "click BtnSetting");
            Assert.False(Mng_Setting.Instance.settingMenus.activeSelf);
            // A held escape leaves the settings once and does not go on to quit.
            game.Run("click BtnSetting", "hold escape", "wait 0.2", "release escape");
            Assert.Equal(PlaySceneStatus.Start, Play.Status);
            Assert.False(Host.QuitRequested);
            // With the settings closed and the game waiting for Start, a single escape asks to
            // quit.
            game.Run("key escape");
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void Traffic_ComesByPatternForTheDistance_AtTheSpeedFactor()
    {
        using (var game = new Game())
        {
            Play.Begin(game);
            var traffic = Mng_VehiclePool.Instance;
            game.Run("drive 1");
            // One second into a run, no normal car has been spawned yet.
            Assert.DoesNotContain(traffic.carNormal.arrayChild, t => t.gameObject.activeSelf);
            // 100 s into the run the factor is 1.5; past 13000 the patterns begin with lane 0 (or 3 mirrored).
            Mng_Scene_Playground.Instance.timeEnteringInPlay = Time.time - 100f;
            Mng_UI.Instance.m_curDistance = 15000f;
            string log = game.Run("wait 0.02");
            Assert.DoesNotContain("Sapwn Easy Pattern", log);
            // Exactly one car has spawned, at x 1 or x 10, and -30 is the speed asserted for the
            // 1.5 factor.
            Transform car = Assert.Single(traffic.carNormal.arrayChild, t => t.gameObject.activeSelf);
            Assert.Contains(car.position.x, new[] { 1f, 10f });
            Assert.Equal(-30f, car.GetComponent<Rigidbody>().velocity.z, 2);
            // Below 13000 each easy pattern waits less between its cars, but never under one base delay.
            foreach (Collider collider in PlayerMove.Instance.GetComponents<Collider>()) collider.enabled = false;
            Mng_UI.Instance.m_curDistance = 2000f;
            string[] easy = game.Run("drive 60").Split('\n').Where(l => l.StartsWith("Sapwn Easy Pattern")).ToArray();
            Assert.True(easy.Length > 6);
            Assert.All(easy, l => Assert.True(float.Parse(l.Substring(l.LastIndexOf(' ')), System.Globalization.CultureInfo.InvariantCulture) >= 1f, l));
        }
    }

    [Fact]
    public void Traffic_AvengerSpeedsUp_AndBlockerChangesLane_TowardThePlayer()
    {
        using (var game = new Game())
        {
            Play.Begin(game);
            var traffic = Mng_VehiclePool.Instance;
            // The avenger comes from the normal car pool as its first child that has a Vhc_Avenger
            // component, and is placed at x 10, 16 units ahead.
            var avenger = Play.Place<Vhc_Avenger>(traffic.carNormal.arrayChild.First(t => t.GetComponent<Vhc_Avenger>() != null), 10f, 16f);
            avenger.OnActivate();
            game.Run("drive 0.1");
            // At first it runs slower than -25, and only after "Avenge!!!!" is logged does it
            // reach -30.
            Assert.True(avenger.GetComponent<Rigidbody>().velocity.z > -25f);
            Assert.Contains("Avenge!!!!", game.Run("drive 0.3"));
            Assert.Equal(-30f, avenger.GetComponent<Rigidbody>().velocity.z);
            // In lane 0, left of the player: it moves right, into lane 1.
            var blocker = Play.Place<Vhc_Blocker>(traffic.carMrsKim.Select(), 1f, 30f);
            blocker.OnActivate();
            Assert.Contains("Blocker will change lane.", game.Run("drive 1.2"));
            Assert.True(blocker.isLaneChange);
            Assert.True(blocker.transform.position.x > 1f);
        }
    }

    [Fact]
    public void DistanceHud_PassesMilestones_AndTheCarTakesDamageOverDistance()
    {
        using (var game = new Game("{\"userRecord\":500}"))
        {
            game.StartRun();
            // With a best of 500, the first goal the HUD shows is the user's own record.
            Assert.StartsWith("Hi Score", Mng_UI.Instance.staff_DistanceHUD.txtToGo.text);
            game.Run("drive 8");
            Assert.True(Mng_UI.Instance.m_curDistance > 500f);
            // After 8 s of driving the distance is past 500, so the record is broken and the HUD
            // moves on to Rookie at 3 km, with Amateur after it. No damage has happened yet.
            Assert.Equal("Rookie\n3km", Mng_UI.Instance.staff_DistanceHUD.txtToGo.text);
            Assert.Equal("Amateur", Mng_UI.Instance.staff_DistanceHUD.txtToGo_plusOne.text);
            Assert.True(UserProp_N_Mstone.Instance.isUserRecordBroken);
            Assert.False(PlayerHealth.Instance.warningMark.gameObject.activeSelf);
            // Jumping to 4100 m brings on the distance damage: the instruction text changes, the
            // rear smoke becomes 4 and the warning mark appears.
            Mng_UI.Instance.m_curDistance = 4100f;
            string shown = game.Run("wait 0.02", "show");
            Assert.Contains("txt_Instruction: Car Damaged!", shown);
            Assert.Equal(4f, PlayerHealth.Instance.rearSmoke.startSize);
            Assert.True(PlayerHealth.Instance.warningMark.gameObject.activeSelf);
        }
    }

    [Fact]
    public void DeviceConsole_OpensOnTheKeyOrALongDrag_WithTheLatestLog()
    {
        using (var game = new Game())
        {
            game.Run("wait 4");
            // The backquote key toggles the device console. Its log shows the latest intro line,
            // and with no board scores that is a world record of 0.
            string shown = game.Run("key backquote", "show");
            Assert.Contains("ConsoleLog:", shown);
            Assert.Contains("World Record : 0", shown.Substring(shown.IndexOf("ConsoleLog:")));
            Assert.DoesNotContain("ConsoleLog:", game.Run("key backquote", "show"));
            // A long drag opens the console too, without the key.
            Assert.Contains("ConsoleLog:", game.Run("drag 0 250", "show"));
        }
    }
}

public class BranchTests
{
    [Fact]
    public void GameOverMenu_RestartsByItself_After1Point6ScaledSeconds()
    {
        // Two seconds of waiting are not yet enough and four are, since the 1.6 counts scaled
        // time, not the wait's seconds.
        using (var game = new Game())
        {
            Play.Begin(game);
            Play.Crash(game);
            game.Run("wait 2");
            Assert.Equal("Playground", Host.SceneName);
            game.Run("wait 2");
            Assert.Equal("Loading", Host.SceneName);
        }
    }

    [Fact]
    public void Results_EscapeRestarts_OnlyAfterTheBoardHasPopped()
    {
        using (var game = new Game())
        {
            Play.ToResults(game);
            // An escape pressed right after the results open does nothing while the board has not
            // popped yet.
            game.Run("key escape", "wait 0.1");
            Assert.Equal("Loading", Host.SceneName);
            // Held on, it restarts once and does not quit the playground that waits for Start.
            game.Run("wait 1.5", "hold escape", "wait 1");
            Assert.Equal("Playground", Host.SceneName);
            Assert.False(Host.QuitRequested);
        }
    }

    [Fact]
    public void PassingTheRecord_ResultsShowNewRecord()
    {
        using (var game = new Game("{\"userRecord\":500}"))
        {
            game.StartRun();
            // Eight seconds of driving pass the saved 500. The results then show the new-record
            // title with confetti and keep the higher record.
            game.Run("drive 8");
            Play.Crash(game);
            game.Run("click BtnRestart", "wait 0.04");
            Assert.Contains("txt_MenuTitle: New Record!!", game.Run("show"));
            Assert.True(Mng_Scene_Loading.Instance.ptc_Confetti.isPlaying);
            Assert.True(UserProp_N_Mstone.Instance.UserRecord > 500);
        }
    }
}
