// Stand-in for the game's own server (SocialNetManager's https://game-server.example/: auth, score, request, gift,
// updates, and the avatar pictures it links): users, friends, scores, gifts and requests kept in server.json in the
// data folder and answered from there. Start() hands the WWW stand-in's "inproc:" requests to it and points the
// setting "server.url" at it unless given. The caller is the Facebook stand-in's token "fbtoken-<user>"; a user the
// store does not know yet is added (no friends). Ids are numeric, as Facebook's are.
// server.json: {"users":{"player1":{"id":"1001","name":"Anna","level":3,"friends":["player2"],"scores":{"1":900}}},
//   "gifts":[{"id","from","to","gift","rang","delivered"}],"requests":[{"id","from","to","open"}]} (users by key).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;

namespace SdkStandIns
{
    public static class GameServer
    {
        private const string File = "server.json";
        private const string AvatarUrl = "https://game-server.example/avatar/";
        private static readonly TimeSpan GiftInterval = TimeSpan.FromDays(1);
        // A 1x1 PNG: the picture an avatar link answers with.
        private static readonly byte[] Picture = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        public static void Start()
        {
            if (string.IsNullOrEmpty(Engine.Setting("server.url", null)))
            {
                Engine.Settings["server.url"] = "inproc://game-server";
            }
            WWW.InProcess = Handle;
        }

        // One request: the path ("/auth", "/score" ...) and the JSON body the game posts; the HTTP status and body.
        public static (int status, byte[] body) Handle(string path, byte[] body)
        {
            path = path.Trim('/');
            JsonObject root = SdkStore.Load(File);
            if (path.StartsWith("avatar/"))
            {
                bool known = Users(root).Any(u => Id(root, u.Key) == path.Substring(7));
                return known ? (200, Picture) : (404, new byte[0]);
            }
            int status = 200;
            JsonNode data = null;
            string user = null;
            try
            {
                var request = JsonNode.Parse(body == null || body.Length == 0 ? "{}" : Encoding.UTF8.GetString(body)) as JsonObject;
                user = UserOf(root, request == null ? null : (string)request["facebook"]);
                if (user == null)
                {
                    status = 401;
                }
                else if (path == "auth")
                {
                    data = Auth(root, user);
                }
                else if (path == "score")
                {
                    data = Score(root, user, request);
                }
                else if (path == "request")
                {
                    Send(root, user, request, "requests", null, 0);
                }
                else if (path == "gift")
                {
                    if (CanGift(root, user))
                    {
                        Send(root, user, request, "gifts", (string)request["gift"], (int?)request["rang"] ?? 0);
                        Users(root)[user]["lastGift"] = DateTime.UtcNow.ToString("o");
                    }
                    else
                    {
                        status = 403;
                    }
                }
                else if (path == "updates")
                {
                    data = Updates(root, user, request);
                }
                else
                {
                    status = 404;
                }
            }
            catch (Exception e)
            {
                Debug.Log("[server] " + e.Message);
                status = 400;
            }
            if (status == 200)
            {
                SdkStore.Save(File, root);
            }
            Debug.Log("[server] " + path + " " + (user ?? "(no user)") + ": " + status);
            var answer = new JsonObject { ["status"] = status == 200 ? "ok" : "error", ["data"] = data };
            return (status, Encoding.UTF8.GetBytes(answer.ToJsonString()));
        }

        private static JsonObject Users(JsonObject root)
        {
            return SdkStore.Child(root, "users");
        }

        // The user of a token "fbtoken-<user>", added to the store when new.
        private static string UserOf(JsonObject root, string token)
        {
            if (token == null || !token.StartsWith("fbtoken-") || token.Length == 8)
            {
                return null;
            }
            string user = token.Substring(8);
            JsonObject users = Users(root);
            if (!(users[user] is JsonObject))
            {
                long next = users.Select(u => long.TryParse(Id(root, u.Key), out long id) ? id : 0).DefaultIfEmpty(0).Max();
                next = Math.Max(next, 1000) + 1;
                users[user] = new JsonObject { ["id"] = next.ToString(), ["name"] = user, ["level"] = 0, ["friends"] = new JsonArray() };
            }
            return user;
        }

        private static string Id(JsonObject root, string user)
        {
            return (string)Users(root)[user]?["id"];
        }

        private static string UserById(JsonObject root, string id)
        {
            return Users(root).Where(u => Id(root, u.Key) == id).Select(u => u.Key).FirstOrDefault();
        }

        // Friends both ways: those the user lists and those listing the user.
        private static List<string> Friends(JsonObject root, string user)
        {
            var friends = new List<string>();
            foreach (var u in Users(root))
            {
                bool listed = Strings(Users(root)[user]["friends"]).Contains(u.Key) || Strings(u.Value["friends"]).Contains(user);
                if (u.Key != user && listed)
                {
                    friends.Add(u.Key);
                }
            }
            return friends;
        }

        private static IEnumerable<string> Strings(JsonNode list)
        {
            return list is JsonArray array ? array.Select(n => n == null ? null : n.ToString()) : Enumerable.Empty<string>();
        }

        // The highest level the user reached: the stored one or the highest with a score.
        private static int Level(JsonObject root, string user)
        {
            JsonNode u = Users(root)[user];
            int level = (int?)u["level"] ?? 0;
            if (u["scores"] is JsonObject scores)
            {
                foreach (var s in scores)
                {
                    if ((int)s.Value > 0 && int.TryParse(s.Key, out int l))
                    {
                        level = Math.Max(level, l);
                    }
                }
            }
            return level;
        }

        private static JsonObject Profile(JsonObject root, string user, bool withLevel)
        {
            JsonNode u = Users(root)[user];
            var profile = new JsonObject
            {
                ["id"] = Id(root, user),
                ["name"] = (string)u["name"] ?? user,
                ["avatar"] = (string)u["avatar"] ?? AvatarUrl + Id(root, user)
            };
            if (withLevel)
            {
                profile["level"] = Level(root, user);
            }
            return profile;
        }

        private static bool CanGift(JsonObject root, string user)
        {
            string last = (string)Users(root)[user]["lastGift"];
            return last == null || DateTime.UtcNow - DateTime.Parse(last).ToUniversalTime() >= GiftInterval;
        }

        private static JsonObject Auth(JsonObject root, string user)
        {
            JsonObject me = Profile(root, user, true);
            me["isCanGift"] = CanGift(root, user);
            me["friends"] = new JsonArray(Friends(root, user).Select(f => (JsonNode)Profile(root, f, true)).ToArray());
            return me;
        }

        // Keeps each level's best score; with a "result" part, the level's board of the user and friends
        // (best first, at most limit), where only the caller's entry carries a level.
        private static JsonNode Score(JsonObject root, string user, JsonObject request)
        {
            JsonObject scores = SdkStore.Child((JsonObject)Users(root)[user], "scores");
            if (request["score"] is JsonArray posted)
            {
                foreach (JsonNode entry in posted)
                {
                    string level = entry["level"].ToString();
                    if ((int)entry["score"] > ((int?)scores[level] ?? 0))
                    {
                        scores[level] = (int)entry["score"];
                    }
                }
            }
            if (!(request["result"] is JsonObject result))
            {
                return null;
            }
            string board = result["level"].ToString();
            int limit = (int?)result["limit"] ?? 30;
            var players = new List<string> { user };
            players.AddRange(Friends(root, user));
            var entries = players
                .Select(p => new { p, score = (int?)Users(root)[p]["scores"]?[board] ?? 0 })
                .Where(e => e.score > 0)
                .OrderByDescending(e => e.score)
                .Take(limit)
                .Select(e => (JsonNode)new JsonObject { ["user"] = Profile(root, e.p, e.p == user), ["score"] = e.score });
            return new JsonArray(entries.ToArray());
        }

        private static string NextId(JsonObject root)
        {
            int id = ((int?)root["nextId"] ?? 1);
            root["nextId"] = id + 1;
            return id.ToString();
        }

        // A gift or a request from the user to each friend id in "to".
        private static void Send(JsonObject root, string user, JsonObject request, string list, string gift, int rang)
        {
            foreach (string id in Strings(request["to"]))
            {
                string to = UserById(root, id);
                if (to == null)
                {
                    continue;
                }
                var record = new JsonObject { ["id"] = NextId(root), ["from"] = user, ["to"] = to };
                if (gift != null)
                {
                    record["gift"] = gift;
                    record["rang"] = rang;
                    record["delivered"] = false;
                }
                else
                {
                    record["open"] = true;
                }
                SdkStore.List(root, list).Add(record);
            }
        }

        // With "accept": closes those requests to the user, each answered with a life for its sender (and marks
        // such gifts taken). Without: the gifts not yet delivered to the user (delivered once) and the open requests.
        private static JsonNode Updates(JsonObject root, string user, JsonObject request)
        {
            JsonArray gifts = SdkStore.List(root, "gifts");
            JsonArray requests = SdkStore.List(root, "requests");
            if (request["accept"] is JsonArray accept)
            {
                var ids = Strings(accept).ToList();
                foreach (JsonNode r in requests.Where(r => ids.Contains((string)r["id"]) && (string)r["to"] == user && (bool)r["open"]).ToList())
                {
                    r["open"] = false;
                    gifts.Add(new JsonObject
                    {
                        ["id"] = NextId(root), ["from"] = user, ["to"] = (string)r["from"], ["gift"] = "lives", ["rang"] = 0, ["delivered"] = false
                    });
                }
                foreach (JsonNode g in gifts.Where(g => ids.Contains((string)g["id"]) && (string)g["to"] == user))
                {
                    g["delivered"] = true;
                }
                return null;
            }
            var newGifts = new JsonArray();
            foreach (JsonNode g in gifts.Where(g => (string)g["to"] == user && !(bool)g["delivered"]))
            {
                g["delivered"] = true;
                newGifts.Add(new JsonObject
                {
                    ["id"] = (string)g["id"], ["gift"] = (string)g["gift"], ["rang"] = (int?)g["rang"] ?? 0,
                    ["from"] = Profile(root, (string)g["from"], false)
                });
            }
            var open = requests.Where(r => (string)r["to"] == user && (bool)r["open"])
                .Select(r => (JsonNode)new JsonObject { ["id"] = (string)r["id"], ["from"] = Profile(root, (string)r["from"], false) });
            return new JsonObject { ["gifts"] = newGifts, ["requests"] = new JsonArray(open.ToArray()) };
        }
    }
}
