// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): snapshots kept per player in
// googleplay.json; open, commit (closes the snapshot) and read answer on the next frame.
using System;
using System.Text.Json.Nodes;
using SdkStandIns;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        internal TimeSpan? PlayedTime;
        internal string Description;

        public class Builder
        {
            private SavedGameMetadataUpdate _update;

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                _update.PlayedTime = playedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string description)
            {
                _update.Description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return _update;
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace SdkStandIns
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;

    internal sealed class StoredSnapshot : ISavedGameMetadata
    {
        public bool IsOpen { get; set; }
        public string Filename { get; set; }
    }

    internal sealed class StoredSavedGameClient : ISavedGameClient
    {
        private const string Prefix = "[GPG]";
        private readonly StoredLocalUser _user;

        public StoredSavedGameClient(StoredLocalUser user)
        {
            _user = user;
        }

        private JsonObject Saves(JsonObject root)
        {
            return SdkStore.Child(SocialStore.Player(root, _user.Id), "saves");
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            Debug.Log(Prefix + " Open " + filename);
            var status = !_user.authenticated ? SavedGameRequestStatus.AuthenticationError
                : string.IsNullOrEmpty(filename) ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.Success;
            ISavedGameMetadata meta = status == SavedGameRequestStatus.Success ? new StoredSnapshot { Filename = filename, IsOpen = true } : null;
            SdkRunner.Later(() => completedCallback(status, meta));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            var snapshot = metadata as StoredSnapshot;
            SavedGameRequestStatus status;
            ISavedGameMetadata result = null;
            if (!_user.authenticated)
            {
                status = SavedGameRequestStatus.AuthenticationError;
            }
            else if (snapshot == null || !snapshot.IsOpen || updatedBinaryData == null)
            {
                status = SavedGameRequestStatus.BadInputError;
            }
            else
            {
                var root = SdkStore.Load(SocialStore.File);
                var save = SdkStore.Child(Saves(root), snapshot.Filename);
                save["data"] = Convert.ToBase64String(updatedBinaryData);
                if (updateForMetadata.PlayedTime.HasValue)
                {
                    save["playedTimeMs"] = (long)updateForMetadata.PlayedTime.Value.TotalMilliseconds;
                }
                if (updateForMetadata.Description != null)
                {
                    save["description"] = updateForMetadata.Description;
                }
                SdkStore.Save(SocialStore.File, root);
                snapshot.IsOpen = false;
                status = SavedGameRequestStatus.Success;
                result = new StoredSnapshot { Filename = snapshot.Filename, IsOpen = false };
            }
            Debug.Log(Prefix + " CommitUpdate " + (snapshot == null ? "(none)" : snapshot.Filename) + ": " + status);
            SdkRunner.Later(() => completedCallback(status, result));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var snapshot = metadata as StoredSnapshot;
            Debug.Log(Prefix + " ReadBinaryData " + (snapshot == null ? "(none)" : snapshot.Filename));
            SavedGameRequestStatus status = SavedGameRequestStatus.Success;
            byte[] data = null;
            if (!_user.authenticated)
            {
                status = SavedGameRequestStatus.AuthenticationError;
            }
            else if (snapshot == null || !snapshot.IsOpen)
            {
                status = SavedGameRequestStatus.BadInputError;
            }
            else
            {
                var save = Saves(SdkStore.Load(SocialStore.File))[snapshot.Filename] as JsonObject;
                data = save != null && save["data"] != null ? Convert.FromBase64String(save["data"].GetValue<string>()) : new byte[0];
            }
            SdkRunner.Later(() => completedCallback(status, data));
        }
    }
}
