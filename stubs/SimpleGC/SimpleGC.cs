// Stand-in for the SimpleGC Game Center plugin: sign-in as the setting "gc.user" (default "player1"; empty: fails);
// achievements and leaderboard scores kept per player in gamecenter.json.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using SdkStandIns;
using UnityEngine;

public class SimpleGC
{
    private const string File = "gamecenter.json";
    private static readonly SimpleGC Shared = new SimpleGC();
    private string _user;

    public class GCAchievement
    {
        public string id;
    }

    public static SimpleGC Instance
    {
        get { return Shared; }
    }

    // The list LoadAchievementInfo last loaded.
    public GCAchievement[] Achievements = new GCAchievement[0];

    public event Action AchievementLoaded;

    public void AuthenticateUser()
    {
        string user = Engine.Setting("gc.user", "player1");
        _user = string.IsNullOrEmpty(user) ? null : user;
        Debug.Log("[GameCenter] AuthenticateUser: " + (_user ?? "failed"));
    }

    private JsonObject Player(JsonObject root)
    {
        return SdkStore.Child(SdkStore.Child(root, "players"), _user);
    }

    public void LoadAchievementInfo()
    {
        Debug.Log("[GameCenter] LoadAchievementInfo");
        if (_user == null)
        {
            return;
        }
        var list = new List<GCAchievement>();
        foreach (var pair in SdkStore.Child(Player(SdkStore.Load(File)), "achievements"))
        {
            list.Add(new GCAchievement { id = pair.Key });
        }
        SdkRunner.Later(() =>
        {
            Achievements = list.ToArray();
            if (AchievementLoaded != null)
            {
                AchievementLoaded();
            }
        });
    }

    public double GetAchievementPercentComplete(string id)
    {
        if (_user == null || string.IsNullOrEmpty(id))
        {
            return 0.0;
        }
        var value = SdkStore.Child(Player(SdkStore.Load(File)), "achievements")[id];
        return value == null ? 0.0 : value.GetValue<double>();
    }

    public void AchievementCompleted(string id)
    {
        Debug.Log("[GameCenter] AchievementCompleted " + id);
        if (_user == null || string.IsNullOrEmpty(id))
        {
            return;
        }
        var root = SdkStore.Load(File);
        SdkStore.Child(Player(root), "achievements")[id] = 100.0;
        SdkStore.Save(File, root);
    }

    public void LeaderboardSubmission(string leaderboardId, int score)
    {
        Debug.Log("[GameCenter] LeaderboardSubmission " + leaderboardId + " " + score);
        if (_user == null || string.IsNullOrEmpty(leaderboardId))
        {
            return;
        }
        var root = SdkStore.Load(File);
        var scores = SdkStore.Child(Player(root), "scores");
        scores[leaderboardId] = Math.Max(score, scores[leaderboardId] == null ? int.MinValue : scores[leaderboardId].GetValue<int>());
        SdkStore.Save(File, root);
    }
}
