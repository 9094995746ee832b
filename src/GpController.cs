/*
 * Wraps Google Play Games sign-in and a single cloud saved game. InitAndConnect activates the
 * platform and reports sign-in through a callback. ReadAndUpdateSaves opens the snapshot, keeps
 * its metadata in _currentGameMetadata and hands the stored bytes back as JSON. SaveGame then
 * commits JSON into that same snapshot through WriteSavedGame. SaveGame does nothing until a
 * successful open has stored metadata and Connected is true, so the expected order is connect,
 * read, then save.
 */
using GooglePlayGames;
using UnityEngine;
using System;
using Core;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;



    public static class GpController
    {
        /// <summary>
        /// Snapshot name that each read in this class opens.
        /// </summary>
        private const string SAVE_GAME_FILE_NAME = "mahjongfairytiles_user_saves_228";

		/// <summary>
		/// Kept so that OnPlayerConnected can report success. A newer InitAndConnect call replaces
		/// it, while failures answer the callback captured by each call.
		/// </summary>
		private static Action<bool> _connectedCallBack;

		/// <summary>
		/// Metadata of the last successfully opened snapshot. Every commit goes to this one, not to
		/// the game argument of WriteSavedGame.
		/// </summary>
		private static ISavedGameMetadata _currentGameMetadata;

		public static bool Connected = false;

			private static Action<SavedGameRequestStatus, ISavedGameMetadata> sr;
			private static Action<SavedGameRequestStatus, ISavedGameMetadata> _onSavedGameRead;
			
        public static void InitAndConnect(Action<bool> callBack = null)
        {
			_connectedCallBack = callBack;

			// When the criteria are not met, the callback gets false and the platform is not
			// activated.
			if(!ParamsManager.CriteriaMet)
			{
				if(callBack != null)
					callBack(false);
                return;
			}
			
			try
			{
			   PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()
				.RequireGooglePlus()
				.Build();

			   GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
					
			   GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

			   GooglePlayGames.PlayGamesPlatform.Activate();

               GooglePlayGames.PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
               {
                   if (success)
                   {
                       Mlog.Log("connection to gps succes");
					   
					   OnPlayerConnected();
                   }
                   else
                   {
                       Mlog.Log("connection to gps failed");
					   
					   if(callBack != null)
						callBack(false);
                   }
               });
			   

			}
			catch(Exception)
			{
				// Any exception while configuring or starting sign-in is reported as a failed
				// connection.
				if(callBack != null)
					callBack(false);
			}

            
        }

		private static void OnPlayerDisconnected()
		{
			Connected = false;
		}


        public static void ReadSavedGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
            // ReadCacheOrNetwork lets a cached copy answer, and on a conflict the version with the
            // longest played time wins automatically.
            savedGameClient.OpenWithAutomaticConflictResolution(filename, GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
                           ConflictResolutionStrategy.UseLongestPlaytime, callback);
							
							
        }

        public static void WriteSavedGame(ISavedGameMetadata game, byte[] savedData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback, TimeSpan time)
        {
            // Rebuilt on every write; it only records the reopened snapshot's metadata and logs,
            // and does not answer the caller.
            _onSavedGameRead = (status, gameMetadata) =>
            {
                Mlog.Log("Saved Game Read: " + status);
                if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                {
                    _currentGameMetadata = gameMetadata;
                }
                else
                {
                    Mlog.Log("save game failed");
                }

            };

            // A commit closes the snapshot and its answer reopens it for the next save (_onSavedGameRead keeps
            // the reopened one); a save that finds it still closed reopens it and is committed once that
            // reopen succeeds.
            if(!_currentGameMetadata.IsOpen)
            {
                ReadSavedGame(SAVE_GAME_FILE_NAME, (status, gameMetadata) =>
                {
                    _onSavedGameRead(status, gameMetadata);
                    // If the reopen fails, the write is dropped and the caller's callback is not
                    // called.
                    if (_currentGameMetadata.IsOpen)
                        WriteSavedGame(game, savedData, callback, time);
                });
                return;
            }

            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            SavedGameMetadataUpdate metadataUpdate = builder
                .WithUpdatedPlayedTime(time)
                .WithUpdatedDescription("Saved at: " + System.DateTime.Now)
                .Build();




            ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.CommitUpdate(_currentGameMetadata, metadataUpdate, savedData, (status, gameMetadata) =>
            {
                // The caller hears the commit result before the snapshot is reopened for the next
                // save.
                callback(status, gameMetadata);
                ReadSavedGame(SAVE_GAME_FILE_NAME, _onSavedGameRead);
            });
        }
		
		public static void SaveGame(string jsonForSave, TimeSpan time)
		{
			// Metadata is only present after a successful open, such as one made by
			// ReadAndUpdateSaves.
			if (_currentGameMetadata == null)
			{
				return;
			}

            if(!Connected)
                return;

			Action<SavedGameRequestStatus, ISavedGameMetadata> callback = (status, game) =>
			{
				Mlog.Log("Saved Game Write: " + status);
			};


			Mlog.Log("file name:" + _currentGameMetadata.Filename + " is open: " + _currentGameMetadata.IsOpen + " time val: " + time);



			// The JSON text is stored as UTF-8 bytes, matching the decoding in ReadAndUpdateSaves.
			WriteSavedGame(_currentGameMetadata, System.Text.Encoding.UTF8.GetBytes(jsonForSave), callback, time);
		}

        public static void ReadAndUpdateSaves(Action<JSONObject> succesCallBack, Action errorCallBack)
        {
			Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (status, data) =>
			{
				Mlog.Log("Saved Game Binary Read: " + status);
				
				
				// If the binary read itself fails, neither callback is called.
				if(status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
				{
					// An exception thrown by succesCallBack is also caught here and turns into
					// errorCallBack.
					try
					{
						string dataString = System.Text.Encoding.UTF8.GetString(data);
						JSONObject jo = new JSONObject(dataString);
						
						succesCallBack(jo);
					}
					catch(Exception)
					{
						Mlog.Log("Saved Game Write: convert exception");
						errorCallBack();
					}
				}
			};
		
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback = (status, game) =>
            {
                Mlog.Log("Saved Game Read: " + status);
                if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                {
					
                    _currentGameMetadata = game;
					
					GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, readBinaryCallback);
                }
                else
                    errorCallBack();
			};

			// Without a signed-in user, the error callback fires at once and nothing is opened.
			if(!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
			{
				errorCallBack();
			}
			else 
				ReadSavedGame(SAVE_GAME_FILE_NAME, callback);
        }

        private static void OnPlayerConnected()
		{
			Mlog.Log("connected");
			
			Connected = true;
			if(_connectedCallBack != null)
			_connectedCallBack(true);
		}

		public static void Disconnect()
		{
				// Signing out clears Connected, which stops SaveGame, but _currentGameMetadata is
				// kept.
				GooglePlayGames.PlayGamesPlatform.Instance.SignOut();

				Connected = false;
		}
    }
