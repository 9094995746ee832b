// Stand-in for Unity's UnityEngine.Social: forwards to Social.Active, which is the Play Games platform once
// PlayGamesPlatform.Activate() ran, else a local platform; both keep achievements and scores in googleplay.json,
// whose "achievements" list names the game's achievements (LoadAchievements answers each, as the service does);
// else the game's own list, shipped next to the build in Social/defaults.json (its Play Games ids).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using SdkStandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        public static ISocialPlatform Active
        {
            // Unity's built-in local platform keeps achievements and scores only in memory for the
            // session, but the platform created here writes them to googleplay.json, so they
            // outlast a restart.
            get { return _active ?? (_active = new LocalSocialPlatform()); }
            set { _active = value; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

namespace SdkStandIns
{
    internal sealed class StoredAchievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }

        public bool completed
        {
            get { return percentCompleted >= 100.0; }
        }
    }

    // A signed-in user whose sign-in follows the setting "gp.user" (empty: sign-in fails).
    internal sealed class StoredLocalUser : ILocalUser
    {
        private readonly string _prefix;

        public StoredLocalUser(string prefix)
        {
            _prefix = prefix;
        }

        public string Id { get; private set; }

        public bool authenticated
        {
            get { return Id != null; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log(_prefix + " Authenticate");
            SdkRunner.Later(() =>
            {
                string user = Engine.Setting("gp.user", "player1");
                Id = string.IsNullOrEmpty(user) ? null : user;
                Debug.Log(_prefix + (authenticated ? " signed in as " + Id : " sign-in failed"));
                if (callback != null)
                {
                    callback(authenticated);
                }
            });
        }

        public void SignOut()
        {
            Id = null;
        }
    }

    // Achievements, scores and saved games per player in googleplay.json.
    internal static class SocialStore
    {
        public const string File = "googleplay.json";
        private static readonly JsonArray Defaults = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Social", "defaults.json"))).AsArray();

        public static JsonObject Player(JsonObject root, string user)
        {
            return SdkStore.Child(SdkStore.Child(root, "players"), user);
        }

        public static void ReportProgress(string prefix, StoredLocalUser user, string id, double progress, Action<bool> callback)
        {
            Debug.Log(prefix + " ReportProgress " + id + " " + progress);
            bool ok = user.authenticated && !string.IsNullOrEmpty(id);
            if (ok)
            {
                var root = SdkStore.Load(File);
                var achievements = SdkStore.Child(Player(root, user.Id), "achievements");
                double old = achievements[id] == null ? 0 : achievements[id].GetValue<double>();
                achievements[id] = Math.Max(old, Math.Min(100.0, progress));
                SdkStore.Save(File, root);
            }
            Answer(callback, ok);
        }

        public static void ReportScore(string prefix, StoredLocalUser user, long score, string board, Action<bool> callback)
        {
            Debug.Log(prefix + " ReportScore " + board + " " + score);
            bool ok = user.authenticated && !string.IsNullOrEmpty(board);
            if (ok)
            {
                var root = SdkStore.Load(File);
                var scores = SdkStore.Child(Player(root, user.Id), "scores");
                long old = scores[board] == null ? long.MinValue : scores[board].GetValue<long>();
                scores[board] = Math.Max(old, score);
                SdkStore.Save(File, root);
            }
            Answer(callback, ok);
        }

        public static void LoadAchievements(string prefix, StoredLocalUser user, Action<IAchievement[]> callback)
        {
            Debug.Log(prefix + " LoadAchievements");
            var list = new List<IAchievement>();
            if (user.authenticated)
            {
                // The game's achievements (the store's "achievements" list, as set up on the console, else the
                // shipped one), each with the player's progress, then any other the player has.
                var root = SdkStore.Load(File);
                var achievements = SdkStore.Child(Player(root, user.Id), "achievements");
                foreach (var id in root["achievements"] as JsonArray ?? Defaults)
                {
                    string key = id.GetValue<string>();
                    double progress = achievements[key] == null ? 0 : achievements[key].GetValue<double>();
                    list.Add(new StoredAchievement { id = key, percentCompleted = progress });
                }
                foreach (var pair in achievements)
                {
                    if (!list.Exists(a => a.id == pair.Key))
                    {
                        list.Add(new StoredAchievement { id = pair.Key, percentCompleted = pair.Value.GetValue<double>() });
                    }
                }
            }
            if (callback != null)
            {
                SdkRunner.Later(() => callback(list.ToArray()));
            }
        }

        private static void Answer(Action<bool> callback, bool ok)
        {
            if (callback != null)
            {
                SdkRunner.Later(() => callback(ok));
            }
        }
    }

    // What Social.Active is before Play Games is activated, and what Play Games builds on: the same store, its own sign-in.
    public class LocalSocialPlatform : ISocialPlatform
    {
        private readonly string _prefix;
        internal readonly StoredLocalUser _user;

        internal LocalSocialPlatform(string prefix = "[Social]")
        {
            _prefix = prefix;
            _user = new StoredLocalUser(prefix);
        }

        public ILocalUser localUser
        {
            get { return _user; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            SocialStore.ReportProgress(_prefix, _user, achievementID, progress, callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            SocialStore.ReportScore(_prefix, _user, score, board, callback);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            SocialStore.LoadAchievements(_prefix, _user, callback);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log(_prefix + " ShowAchievementsUI");
        }
    }
}
