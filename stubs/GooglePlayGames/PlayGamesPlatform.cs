// Stand-in for Google Play Games for Unity (GooglePlayGames): sign-in as the setting "gp.user" (empty: fails);
// saved games, achievements and scores kept per player in googleplay.json.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using SdkStandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : LocalSocialPlatform
    {
        internal const string Prefix = "[GPG]";
        private static PlayGamesPlatform _instance;
        private readonly StoredSavedGameClient _savedGames;

        private PlayGamesPlatform() : base(Prefix)
        {
            _savedGames = new StoredSavedGameClient(_user);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log(Prefix + " InitializeInstance");
            if (_instance == null)
            {
                _instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log(Prefix + " Activate");
            Social.Active = Instance;
            return Instance;
        }

        public ISavedGameClient SavedGame
        {
            get { return _savedGames; }
        }

        public void SignOut()
        {
            Debug.Log(Prefix + " SignOut");
            _user.SignOut();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public Builder RequireGooglePlus()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
