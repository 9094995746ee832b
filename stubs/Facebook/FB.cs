// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in as the user the setting "fb.user" names,
// Graph answers for "/me", app requests, shares and Graph posts (with their form fields) recorded in facebook.json.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using SdkStandIns;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    /// <summary>
    /// Every callback receives this empty object. Unlike the SDK's results, it has no error, cancel
    /// flag or response data, so a cancelled login shows only in AccessToken.CurrentAccessToken
    /// being left as it was.
    /// </summary>
    internal sealed class FbResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
    }

    /// <summary>
    /// This class holds only the user id and token string, while the SDK's token also carries
    /// permissions and an expiry.
    /// </summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        private const string File = "facebook.json";
        private static int _nextId = 1000;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            Debug.Log("[FB] Init");
            SdkRunner.Later(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        /// <summary>
        /// ActivateApp only logs here, whereas the SDK reports the app launch to Facebook.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp");
        }

        // An empty "fb.user" stands for a player who cancels the login dialog.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Debug.Log("[FB] LogInWithReadPermissions " + string.Join(",", permissions ?? new string[0]));
            if (!IsInitialized)
            {
                Debug.LogError("[FB] LogInWithReadPermissions before FB.Init completed");
                return;
            }
            SdkRunner.Later(() =>
            {
                string user = Engine.Setting("fb.user", "player1");
                bool cancelled = string.IsNullOrEmpty(user);
                if (!cancelled)
                {
                    AccessToken.CurrentAccessToken = new AccessToken { UserId = user, TokenString = "fbtoken-" + user };
                }
                Debug.Log("[FB] login " + (cancelled ? "cancelled" : "as " + user));
                if (callback != null)
                {
                    callback(new FbResult());
                }
            });
        }

        public static void LogOut()
        {
            Debug.Log("[FB] LogOut");
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Debug.Log("[FB] API " + method + " " + query);
            string user = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null;
            if (method == HttpMethod.POST)
            {
                var form = new JsonObject();
                foreach (var field in formData == null ? new KeyValuePair<string, string>[0] : formData.Fields)
                {
                    form[field.Key] = field.Value;
                }
                SdkStore.Append(File, "posts", new JsonObject { ["from"] = user, ["path"] = query, ["id"] = NextId(), ["form"] = form });
            }
            // Any query, GET or POST, gets the same empty result on a later frame with no Graph
            // data, whereas the SDK passes back the server's answer.
            Answer(callback);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log("[FB] AppRequest " + message);
            var filterNames = new List<string>();
            if (filters != null)
            {
                foreach (var f in filters)
                {
                    filterNames.Add(Convert.ToString(f));
                }
            }
            string id = NextId();
            SdkStore.Append(File, "requests", new JsonObject
            {
                ["id"] = id,
                ["from"] = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null,
                ["message"] = message,
                ["to"] = SdkStore.Strings(to),
                ["filters"] = SdkStore.Strings(filterNames),
                ["data"] = data,
                ["title"] = title
            });
            Answer(callback);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("[FB] FeedShare " + linkName);
            string id = NextId();
            SdkStore.Append(File, "shares", new JsonObject
            {
                ["id"] = id,
                ["from"] = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null,
                ["to"] = toId,
                ["link"] = link == null ? null : link.ToString(),
                ["name"] = linkName,
                ["caption"] = linkCaption,
                ["description"] = linkDescription,
                ["picture"] = picture == null ? null : picture.ToString(),
                ["source"] = mediaSource
            });
            Answer(callback);
        }

        private static string NextId()
        {
            return (_nextId++).ToString();
        }

        private static void Answer<T>(FacebookDelegate<T> callback) where T : IResult
        {
            if (callback == null)
            {
                return;
            }
            var result = (T)(IResult)new FbResult();
            SdkRunner.Later(() => callback(result));
        }
    }
}
