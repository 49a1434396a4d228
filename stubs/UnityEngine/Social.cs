// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms as a local platform (the device's player, best scores and achievement progress kept in <persistentDataPath>/social.json)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope
    {
        /// <summary>
        /// Only AllTime is defined here, with Unity's value 2; Unity also has Today and Week.
        /// </summary>
        AllTime = 2
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; set; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }

    // The game only counts what it loads.
    public interface IAchievement
    {
    }

    /// <summary>
    /// Empty here, whereas Unity's IAchievementDescription carries the id, title, descriptions,
    /// image and points.
    /// </summary>
    public interface IAchievementDescription
    {
    }

    internal sealed class LocalUser : ILocalUser
    {
        public string userName { get { return Environment.UserName; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.Out.WriteLine("Social: signed in as " + userName);
            callback?.Invoke(authenticated);
        }
    }

    internal sealed class Score : IScore
    {
        public string leaderboardID { get; set; }
        public long value { get; set; }
        public int rank { get; internal set; }
    }

    internal sealed class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public IScore localUserScore { get; private set; }

        // The only player here is the local one: rank 1 with a kept score, -1 without.
        public void LoadScores(Action<bool> callback)
        {
            LocalPlatform.Scores.TryGetValue(id ?? string.Empty, out Score kept);
            bool ok = Social.localUser.authenticated;
            localUserScore = ok && kept != null ? kept : new Score { leaderboardID = id, rank = -1 };
            callback?.Invoke(ok);
        }
    }

    internal sealed class Achievement : IAchievement, IAchievementDescription
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
    }

    internal static class LocalPlatform
    {
        private static Dictionary<string, Score> scores;
        private static Dictionary<string, Achievement> achievements;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "social.json"); } }

        internal static Dictionary<string, Score> Scores { get { Load(); return scores; } }
        internal static Dictionary<string, Achievement> Achievements { get { Load(); return achievements; } }

        internal static void Reload()
        {
            scores = null;
            achievements = null;
        }

        private class FileData
        {
            public Dictionary<string, long> scores { get; set; } = new Dictionary<string, long>();
            public Dictionary<string, double> achievements { get; set; } = new Dictionary<string, double>();
        }

        private static void Load()
        {
            if (scores != null)
            {
                return;
            }
            FileData data = File.Exists(FilePath) ? JsonSerializer.Deserialize<FileData>(File.ReadAllText(FilePath)) : new FileData();
            scores = data.scores.ToDictionary(kv => kv.Key, kv => new Score { leaderboardID = kv.Key, value = kv.Value, rank = 1 });
            achievements = data.achievements.ToDictionary(kv => kv.Key, kv => new Achievement { id = kv.Key, percentCompleted = kv.Value });
        }

        internal static void Save()
        {
            var data = new FileData
            {
                scores = Scores.ToDictionary(kv => kv.Key, kv => kv.Value.value),
                achievements = Achievements.ToDictionary(kv => kv.Key, kv => kv.Value.percentCompleted)
            };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        /// <summary>
        /// Prints the kept score to the console instead of showing Game Center's board; the time
        /// scope only appears in the printed text.
        /// </summary>
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
        {
            LocalPlatform.Scores.TryGetValue(leaderboardID, out Score kept);
            Console.Out.WriteLine("Leaderboard " + leaderboardID + " (" + timeScope + "): " + (kept != null ? "1. " + Environment.UserName + " " + kept.value : "no scores"));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        // As a fresh start: signed out, kept state read again from its file.
        internal static void Reload()
        {
            user = new LocalUser();
            LocalPlatform.Reload();
        }

        // The best score per leaderboard is kept.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                if (!LocalPlatform.Scores.TryGetValue(board, out Score kept) || score > kept.value)
                {
                    LocalPlatform.Scores[board] = new Score { leaderboardID = board, value = score, rank = 1 };
                    LocalPlatform.Save();
                }
            }
            callback?.Invoke(ok);
        }

        // Progress (0..100) is kept per achievement and never goes back.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                if (!LocalPlatform.Achievements.TryGetValue(achievementID, out Achievement kept))
                {
                    kept = new Achievement { id = achievementID };
                    LocalPlatform.Achievements[achievementID] = kept;
                }
                kept.percentCompleted = Math.Max(kept.percentCompleted, Math.Min(progress, 100.0));
                LocalPlatform.Save();
            }
            callback?.Invoke(ok);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(user.authenticated ? LocalPlatform.Achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);
        }

        /// <summary>
        /// Descriptions here are only the achievements that already have kept progress, so one
        /// never reported is missing, whereas a real platform lists every defined achievement.
        /// </summary>
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback?.Invoke(user.authenticated ? LocalPlatform.Achievements.Values.ToArray<IAchievementDescription>() : new IAchievementDescription[0]);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        /// <summary>
        /// Prints each kept achievement and its percentage to the console instead of opening a
        /// platform UI.
        /// </summary>
        public static void ShowAchievementsUI()
        {
            Console.Out.WriteLine("Achievements: " + (LocalPlatform.Achievements.Count == 0 ? "none" : string.Join(", ", LocalPlatform.Achievements.Values.Select(a => a.id + " " + a.percentCompleted.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "%"))));
        }

        public static void ShowLeaderboardUI()
        {
            Console.Out.WriteLine("Leaderboards: " + (LocalPlatform.Scores.Count == 0 ? "none" : string.Join(", ", LocalPlatform.Scores.Values.Select(s => s.leaderboardID + " " + s.value))));
        }
    }
}
