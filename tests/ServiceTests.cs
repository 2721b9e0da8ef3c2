// The game services, ads, store, save, milestones, distance HUD and rate-us, through the scenes as start/ joins them.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// Builds a save in the field order and formatting that the game writes, so tests can compare it
/// with the written file as an exact string. The flags argument sets isRateUsClicked,
/// isNoAdPurchased and isFBClicked together. Here isTutorialRequired is always false and
/// isRecordable always true. For example, Save(9000) gives userRecord 9000 with worldRecord 0,
/// numCoin 0 and all three flags false.
/// </summary>
static class Visit
{
    // A save file as Save_Load writes it.
    public static string Save(long record, long world = 0, int coins = 0, bool flags = false)
    {
        string b = flags ? "true" : "false";
        return "{\"versionInfo\":\"1.0\",\"userRecord\":" + record + ",\"worldRecord\":" + world + ",\"numCoin\":" + coins
            + ",\"isTutorialRequired\":false,\"isRateUsClicked\":" + b + ",\"isRecordable\":true,\"isNoAdPurchased\":" + b
            + ",\"isFBClicked\":" + b + "}";
    }

    public static void ToSettings(Game game)
    {
        // Four seconds carry the intro into the Playground, where BtnSetting opens the menu.
        game.Run("wait 4", "click BtnSetting");
        Assert.Equal(PlaySceneStatus.Setting, Mng_Scene_Playground.Instance.MyPlaySceneStatus);
    }
}

public class GameServiceTests
{
    [Fact]
    public void SignInFailing_IntroGoesOnOffline()
    {
        using (var game = new Game(Visit.Save(9000)))
        {
            // When sign-in fails, the intro still reaches the Playground in four seconds with the
            // save's own record. The game-over menu's BtnLBoard then reports that the user is not
            // signed in.
            NPBinding.FailSignInForTest();
            string output = game.Run("wait 4");
            Assert.Contains("Sign-In Failed", output);
            Assert.Equal("Playground", Host.SceneName);
            Assert.Equal(9000, UserProp_N_Mstone.Instance.UserRecord);
            Play.Begin(game);
            Play.Crash(game);
            Assert.Contains("Error= The local user is not signed in.", game.Run("click BtnLBoard"));
        }
    }

    [Theory]
    [InlineData("BtnLBoard", "[Leaderboard screen] Rank 1: rival = 20000")]
    [InlineData("BtnAchievement", "[Achievements screen] Achievement GID= achievement_amateur")]
    [InlineData("BtnShare", "[Share sheet] I drove this far on the road. Can you beat me? (with a screenshot")]
    public void ResultsButton_ReachesItsScreen(string button, string shown)
    {
        using (var game = new Game(Visit.Save(9000)))
        {
            // The rival's 20000 is the top of the board. The save's 9000 reaches the Amateur
            // achievement, and each results button writes its own screen's line.
            NPBinding.AddScoreForTest("rival", 20000);
            Play.ToResults(game);
            Assert.Contains(shown, game.Run("click " + button));
        }
    }

    // ShowUserInfo's ordinal suffix: 11 to 13 take "th", 21 to 23 do not.
    [Theory]
    [InlineData(11, "11th")]
    [InlineData(12, "12th")]
    [InlineData(13, "13th")]
    [InlineData(21, "21st")]
    [InlineData(22, "22nd")]
    [InlineData(23, "23rd")]
    public void RankText_OrdinalSuffix(int rank, string text)
    {
        using (var game = new Game())
        {
            // rank − 1 rivals score 10001 and up, all above the player's 9000, so the player lands
            // at that rank. For rank 12, eleven rivals score 10001–10011 and the player is 12th.
            // Stripping carriage returns and expecting a newline straight after the text checks
            // the whole value.
            for (int i = 1; i < rank; i++) NPBinding.AddScoreForTest("rival" + i, 10000 + i);
            NPBinding.AddScoreForTest("local_player", 9000);
            Play.ToResults(game);
            Assert.Contains("txt_UserRank: Ranking : " + text + "\n", game.Run("show").Replace("\r", ""));
        }
    }

    // Ad counters 4 and 9 each queue an interstitial; each Restart shows one, the next loaded once the first is shown.
    [Fact]
    public void AdCounterFourAndNine_EachRestartShowsInterstitial()
    {
        using (var game = new Game(Visit.Save(9000)))
        {
            foreach (int counter in new[] { 4, 9 })
            {
                // The counter is set just before each trip to the results. In the second pass
                // StartRun's four-second wait covers the scene change that the first Restart click
                // only starts.
                Mng_Game.Instance.adCounter = counter;
                Play.ToResults(game);
                Assert.Contains("[AdMob] interstitial shown", game.Run("click BtnRestart"));
            }
        }
    }
}

public class AdAndStoreTests
{
    [Fact]
    public void Reward_AddsCoinsAndShowsNotice()
    {
        using (var game = new Game(Visit.Save(9000, coins: 5)))
        {
            Play.ToResults(game);
            int coins = UserProp_N_Mstone.Instance.NumCoin;
            // Starting from the save's 5 coins, the reward adds exactly 20 and shows its notice.
            game.Run("click BtnVideoNCoin");
            Assert.Equal(coins + 20, UserProp_N_Mstone.Instance.NumCoin);
            Assert.Contains("txt_AdReward: You got 20 coins!", game.Run("show"));
        }
    }

    [Fact]
    public void RemoveAds_UnpaidStaysUnpaidAndHidesPreloader()
    {
        using (var game = new Game(Visit.Save(9000)))
        {
            Play.ToResults(game);
            // If the purchase fails, the flag stays false and the preloader is hidden again.
            Assert.Contains("[Store] purchase of no_ads failed", game.Run("click BtnNoAd"));
            Assert.False(UserProp_N_Mstone.Instance.isNoAdPurchased);
            Assert.False(Mng_Scene_Loading.Instance.preLoader.activeSelf);
        }
    }

    [Fact]
    public void Restore_FindsNothingAndHidesPreloader()
    {
        using (var game = new Game())
        {
            Visit.ToSettings(game);
            // The restore is run from the settings and finds no purchases. The flag stays false
            // and the settings preloader is hidden.
            Assert.Contains("[Store] restore found 0", game.Run("click BtnRestore"));
            Assert.False(UserProp_N_Mstone.Instance.isNoAdPurchased);
            Assert.False(Mng_Setting.Instance.preLoader.activeSelf);
        }
    }

    [Fact]
    public void PaidRemoveAds_SavedAndNextResultsDisableBtnNoAd()
    {
        using (var game = new Game(Visit.Save(9000)))
        {
            // The product is marked as paid before the results open, so BtnNoAd's purchase
            // succeeds. The flag is saved to the file at once.
            Store.MarkPaidForTest("no_ads");
            Play.ToResults(game);
            game.Run("click BtnNoAd");
            Assert.True(UserProp_N_Mstone.Instance.isNoAdPurchased);
            Assert.False(Mng_Scene_Loading.Instance.preLoader.activeSelf);
            Assert.Contains("\"isNoAdPurchased\":true", File.ReadAllText(game.SavePath));

            // No input is given in this new run, so it ends within seven seconds and reaches the
            // results again, where BtnNoAd is now disabled.
            game.Run("click BtnRestart", "wait 1", "click BtnStart", "wait 1");
            game.Run("wait 7");
            Assert.Equal("Loading", Host.SceneName);
            Assert.Contains("[BtnNoAd] (disabled)", game.Run("show"));
        }
    }
}

public class PlayerDataTests
{
    // The save is loaded, the run's lower score leaves the best as it was, and the next save writes it back.
    [Fact]
    public void SaveRoundTrip_RunBelowTheBestKeepsIt()
    {
        // The save holds a best of 9000, a world record of 20000, 5 coins and all flags true. The
        // intro must load each of them.
        using (var game = new Game(Visit.Save(9000, 20000, 5, true)))
        {
            game.Run("wait 4");
            Assert.Equal(5, UserProp_N_Mstone.Instance.NumCoin);
            Assert.True(Mng_Game.Instance.isRateUsClicked && Mng_Game.Instance.isFBClicked);
            Play.ToResults(game);
            // The run scores somewhere between 1 and 8999, below the best, so the best stays 9000.
            // The written file must match the loaded save exactly, apart from the current coin
            // total.
            Assert.InRange(UserProp_N_Mstone.Instance.userLastScore, 1, 8999);
            Assert.Equal(9000, UserProp_N_Mstone.Instance.UserRecord);
            Assert.Contains("txt_UserRecord: Best : 9 KM", game.Run("show"));
            Assert.Equal(Visit.Save(9000, 20000, UserProp_N_Mstone.Instance.NumCoin, true), File.ReadAllText(game.SavePath));
        }
    }

    [Fact]
    public void SaveEmpty_WritesNewPlayerAndKeepsValuesInPlay()
    {
        using (var game = new Game(Visit.Save(9000, 20000, 50, true)))
        {
            Visit.ToSettings(game);
            // The blank save has a record of 0, no coins, all flags false and the tutorial
            // required. The values in play, 9000 and 50 coins, stay as they were.
            game.Run("click BtnSaveEmpty");
            Assert.Equal(Visit.Save(0).Replace("\"isTutorialRequired\":false", "\"isTutorialRequired\":true"),
                File.ReadAllText(game.SavePath));
            Assert.Equal(9000, UserProp_N_Mstone.Instance.UserRecord);
            Assert.Equal(50, UserProp_N_Mstone.Instance.NumCoin);
        }
    }

    [Fact]
    public void Milestones_InOrderOfDistance()
    {
        using (var game = new Game(Visit.Save(9000, 20000)))
        {
            game.Run("wait 4");
            // The user's 9000 and the world's 20000 fall between the fixed tiers in this order.
            // The HUD's first goal is Rookie at 3 km.
            Assert.Equal(new[] { "Rookie", "Amateur", "Hi Score", "Pro", "World Record", "Master", "Legend" },
                UserProp_N_Mstone.Instance.userMilestonesList.Select(ms => ms.name));
            Assert.Contains("txtToGo: Rookie\n3km", game.Run("show").Replace("\r", ""));
        }
    }

    // The save's best is set before sign-in (its reports fail), the server's higher best after it: each
    // reached tier is reported once, though the intro's sync checks the licence again.
    [Fact]
    public void License_AchievementsReportedOnce()
    {
        using (var game = new Game(Visit.Save(3000)))
        {
            NPBinding.AddScoreForTest("local_player", 9000);
            string output = game.Run("wait 4");
            Assert.Equal("Amateur", UserProp_N_Mstone.Instance.userLicense);
            foreach (string id in new[] { "achievement_rookie", "achievement_amateur" })
            {
                // Each tier's success line appears exactly once in the intro's output. Pro is
                // never reported, since 9000 is below it.
                Assert.Single(output.Split('\n'), line => line.Contains("GID= " + id + " finished successfully"));
            }
            Assert.DoesNotContain("achievement_pro", output);
        }
    }
}

public class DistanceHudTests
{
    [Fact]
    public void DistanceText_TwoDigitsAfterThePoint()
    {
        using (var game = new Game())
        {
            game.StartRun();
            // 12050 m is shown as 12.05 km, with two digits after the point.
            Mng_UI.Instance.m_curDistance = 12050f; // as if driven that far
            game.Run("drive 0.02");
            Assert.Equal("12.05km", Mng_UI.Instance.txt_Distance.text);
        }
    }

    // Each frame that fills the slider passes one milestone, as a long run would.
    [Fact]
    public void PastTheLastMilestone_DistanceAndDamageGoOn()
    {
        using (var game = new Game())
        {
            game.StartRun();
            Mng_UI.Instance.m_curDistance = 60000f;
            // The loop is capped at ten, so a HUD that never runs out of milestones fails the null
            // check instead of looping forever.
            for (int i = 0; i < 10 && Mng_UI.Instance.staff_DistanceHUD.nodeToGo != null; i++)
            {
                Mng_UI.Instance.slider_Distance.value = Mng_UI.Instance.slider_Distance.maxValue;
                game.Run("drive 0.02");
            }
            Assert.Null(Mng_UI.Instance.staff_DistanceHUD.nodeToGo);
            Mng_UI.Instance.m_curDistance = 64000f; // 3 km past the last damage
            // Beyond the last milestone, the distance still updates and the damage step still
            // fires, and nothing throws.
            string output = game.Run("drive 0.1");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("Damage My Car.", output);
            Assert.StartsWith("64.0", Mng_UI.Instance.txt_Distance.text);
        }
    }
}

public class RateUsTests
{
    // Seed 4: the results screen's 1-in-10 roll shows the pop-up (a best over 10000, not rated yet).
    static Game ToPopup()
    {
        // The save's 12000 is a best over 10000 with the rated flag off. ToPopup hands over a game
        // that is not yet disposed, and each caller's using block disposes it.
        var game = new Game(Visit.Save(12000), 4);
        Play.ToResults(game);
        Assert.True(Staff_RateUs.Instance.rateUsPanel.activeSelf);
        return game;
    }

    [Fact]
    public void Rate_MarksRatedOpensStoreAndHides()
    {
        using (var game = ToPopup())
        {
            // Rate opens the store link, marks the game as rated and hides the panel.
            Assert.Contains("OpenURL: market://details?id=com.example.roadgame", game.Run("click BtnRate"));
            Assert.True(Mng_Game.Instance.isRateUsClicked);
            Assert.False(Staff_RateUs.Instance.rateUsPanel.activeSelf);
        }
    }

    [Fact]
    public void Later_HidesOnly()
    {
        using (var game = ToPopup())
        {
            // Later only hides the panel and leaves the rated flag false.
            game.Run("click BtnLater");
            Assert.False(Mng_Game.Instance.isRateUsClicked);
            Assert.False(Staff_RateUs.Instance.rateUsPanel.activeSelf);
        }
    }
}
