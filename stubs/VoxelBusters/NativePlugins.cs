// Stand-in for Voxel Busters' native plug-in (sign-in, leaderboard, achievements, share sheet): plays the game server in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    /// <summary>
    /// Simulates the sign-in, leaderboard, achievement and share services in memory, with one
    /// GameServices instance behind NPBinding that Reset swaps for a fresh, signed-out one.
    /// Reported scores and achievement progress go into lists that keep each player's or
    /// achievement's highest value. Leaderboard calls succeed only when the local user is signed in
    /// and the ID matches the settings' one metadata entry. Achievement calls need sign-in too, and
    /// an achievement exists only after its first progress report. The service calls answer through
    /// their callbacks before returning, and the screens and share sheet print their contents
    /// through Debug.Log.
    /// </summary>
    public static class NPBinding
    {
        public static GameServices GameServices { get; private set; }
        public static NativeUI UI { get; private set; }
        public static Sharing Sharing { get; private set; }

        static NPBinding()
        {
            Reset();
        }

        /// <summary>For tests: every state back to start (a new server with no scores, signed out).</summary>
        public static void Reset()
        {
            GameServices = new GameServices();
            UI = new NativeUI();
            Sharing = new Sharing();
        }

        /// <summary>For tests: another player reports a score to the settings' leaderboard (the best one is kept).</summary>
        public static void AddScoreForTest(string playerID, long value)
        {
            GameServices.KeepBestScore(playerID, value);
        }

        /// <summary>For tests: every sign-in fails from now until Reset.</summary>
        public static void FailSignInForTest()
        {
            GameServices.LocalUser.signInFails = true;
        }
    }

    public static class NPSettings
    {
        public static readonly GameServicesSettings GameServicesSettings = new GameServicesSettings();
    }

    public class GameServicesSettings
    {
        public readonly LeaderboardMetadata[] LeaderboardMetadataCollection = { new LeaderboardMetadata("leaderboard_best_distance") };
    }

    public class LeaderboardMetadata
    {
        public readonly string GlobalID;

        public LeaderboardMetadata(string globalID)
        {
            GlobalID = globalID;
        }
    }

    public class LocalUser
    {
        internal const string ID = "local_player";
        internal bool signInFails;

        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            IsAuthenticated = !signInFails;
            onCompletion(IsAuthenticated, IsAuthenticated ? null : "Sign-in failed.");
        }

        public override string ToString()
        {
            return string.Format("LocalUser ID= {0}, Authenticated= {1}", ID, IsAuthenticated);
        }
    }

    public enum eLeaderboardTimeScope
    {
        AllTime
    }

    public class Score
    {
        public string PlayerID { get; private set; }
        public long Value { get; private set; }
        public int Rank { get; private set; }

        internal Score(string playerID, long value, int rank)
        {
            PlayerID = playerID;
            Value = value;
            Rank = rank;
        }

        public override string ToString()
        {
            return string.Format("Rank {0}: {1} = {2}", Rank, PlayerID, Value);
        }
    }

    public class Leaderboard
    {
        readonly GameServices server;
        public string GlobalIdentifier { get; private set; }
        public int MaxResults = 25;
        public eLeaderboardTimeScope TimeScope = eLeaderboardTimeScope.AllTime;

        internal Leaderboard(GameServices server, string globalID)
        {
            this.server = server;
            GlobalIdentifier = globalID;
        }

        /// <summary>Scores highest first (at most MaxResults) and the local user's entry (null without a score).</summary>
        public void LoadTopScores(Action<Score[], Score, string> onCompletion)
        {
            string error = server.CheckLeaderboard(GlobalIdentifier);
            if (error != null)
            {
                onCompletion(null, null, error);
                return;
            }
            Score[] ranked = server.RankedScores();
            Score localUserScore = ranked.FirstOrDefault(score => score.PlayerID == LocalUser.ID);
            onCompletion(ranked.Take(MaxResults).ToArray(), localUserScore, null);
        }

        public override string ToString()
        {
            return "Leaderboard GID= " + GlobalIdentifier;
        }
    }

    public class Achievement
    {
        public string GlobalIdentifier { get; private set; }
        public double PercentageCompleted { get; private set; }

        internal Achievement(string globalID, double percentageCompleted)
        {
            GlobalIdentifier = globalID;
            PercentageCompleted = percentageCompleted;
        }

        public override string ToString()
        {
            return string.Format("Achievement GID= {0}, {1}% completed", GlobalIdentifier, PercentageCompleted);
        }
    }

    public class AchievementDescription
    {
        public string GlobalIdentifier { get; private set; }

        internal AchievementDescription(string globalID)
        {
            GlobalIdentifier = globalID;
        }

        public override string ToString()
        {
            return "Achievement description GID= " + GlobalIdentifier;
        }
    }

    public class GameServices
    {
        const string NotSignedIn = "The local user is not signed in.";

        readonly List<KeyValuePair<string, long>> bestScores = new List<KeyValuePair<string, long>>();
        readonly List<Achievement> achievements = new List<Achievement>();

        public LocalUser LocalUser { get; private set; }

        internal GameServices()
        {
            LocalUser = new LocalUser();
        }

        public bool IsAvailable()
        {
            return true;
        }

        public Leaderboard CreateLeaderboardWithGlobalID(string globalID)
        {
            return new Leaderboard(this, globalID);
        }

        public void ReportScoreWithGlobalID(string globalID, long value, Action<bool, string> onCompletion)
        {
            string error = CheckLeaderboard(globalID);
            if (error == null)
            {
                KeepBestScore(LocalUser.ID, value);
            }
            onCompletion(error == null, error);
        }

        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onClosed)
        {
            string error = CheckLeaderboard(globalID);
            if (error == null)
            {
                Debug.Log(string.Format("[Leaderboard screen] {0} ({1})", globalID, timeScope));
                foreach (Score score in RankedScores())
                {
                    Debug.Log("[Leaderboard screen] " + score);
                }
            }
            onClosed(error);
        }

        public void LoadAchievements(Action<Achievement[], string> onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                onCompletion(null, NotSignedIn);
                return;
            }
            onCompletion(achievements.ToArray(), null);
        }

        /// <summary>The server learns an achievement when it is first reported.</summary>
        public void LoadAchievementDescriptions(Action<AchievementDescription[], string> onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                onCompletion(null, NotSignedIn);
                return;
            }
            onCompletion(achievements.Select(achievement => new AchievementDescription(achievement.GlobalIdentifier)).ToArray(), null);
        }

        public void ShowAchievementsUI(Action<string> onClosed)
        {
            if (!LocalUser.IsAuthenticated)
            {
                onClosed(NotSignedIn);
                return;
            }
            Debug.Log(string.Format("[Achievements screen] {0} achievement(s)", achievements.Count));
            foreach (Achievement achievement in achievements)
            {
                Debug.Log("[Achievements screen] " + achievement);
            }
            onClosed(null);
        }

        public void ReportProgressWithGlobalID(string globalID, double percentageCompleted, Action<bool, string> onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                onCompletion(false, NotSignedIn);
                return;
            }
            int index = achievements.FindIndex(achievement => achievement.GlobalIdentifier == globalID);
            if (index < 0)
            {
                achievements.Add(new Achievement(globalID, percentageCompleted));
            }
            else if (percentageCompleted > achievements[index].PercentageCompleted)
            {
                achievements[index] = new Achievement(globalID, percentageCompleted);
            }
            onCompletion(true, null);
        }

        internal string CheckLeaderboard(string globalID)
        {
            if (!LocalUser.IsAuthenticated)
            {
                return NotSignedIn;
            }
            if (globalID != NPSettings.GameServicesSettings.LeaderboardMetadataCollection[0].GlobalID)
            {
                return "No leaderboard with GID= " + globalID + ".";
            }
            return null;
        }

        internal void KeepBestScore(string playerID, long value)
        {
            int index = bestScores.FindIndex(entry => entry.Key == playerID);
            if (index < 0)
            {
                bestScores.Add(new KeyValuePair<string, long>(playerID, value));
            }
            else if (value > bestScores[index].Value)
            {
                bestScores[index] = new KeyValuePair<string, long>(playerID, value);
            }
        }

        /// <summary>Each player's best, highest first, ranks from 1 (equal scores keep the order they came in).</summary>
        internal Score[] RankedScores()
        {
            return bestScores.OrderByDescending(entry => entry.Value)
                .Select((entry, index) => new Score(entry.Key, entry.Value, index + 1)).ToArray();
        }
    }

    public class NativeUI
    {
        // Places a tablet's popover; there is no screen to place it on here.
        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }

    public enum eShareResult
    {
        Closed
    }

    public class ShareSheet
    {
        public string Text;
        internal bool isScreenShotAttached;

        public void AttachScreenShot()
        {
            isScreenShotAttached = true;
        }
    }

    public class Sharing
    {
        public void ShowView(ShareSheet shareSheet, Action<eShareResult> onCompletion)
        {
            Debug.Log("[Share sheet] " + shareSheet.Text + (shareSheet.isScreenShotAttached ? " (with a screenshot of the screen)" : ""));
            onCompletion(eShareResult.Closed);
        }
    }
}

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        /// <summary>The string, or "NULL" for none.</summary>
        public static string GetPrintableString(this string value)
        {
            return value == null ? "NULL" : value;
        }
    }
}
