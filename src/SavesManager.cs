/*
 * Keeps the game's save data as an in-memory string dictionary and reconciles it with cloud
 * storage at startup. Init picks a source by platform: Android connects through GpController,
 * iPhone authenticates with Game Center and then asks IcloudController, and other platforms go
 * straight to the local copy. SaveLoadedFromCloud and SaveLoadedError each replace _saves, set
 * _isInit and fire SaveLoadingCb. Reads fall back to PlayerPrefs for keys missing from the
 * dictionary. SaveGame writes the JSON to PlayerPrefs and, on mobile, pushes it to that platform's
 * cloud store.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;
using ParseGames;

public static class SavesManager
{
	private enum ConnectionState
	{
		NoConnected,
		ConnectedToGp,
		ConnectedToICloud
	}

	private const string ALL_SAVES_TITLES_KEY = "AllSavesTitle";
	private const string TickKeyOfSaveGameKey = "TickKeyOfSaveGameKey";

	public delegate void SaveLoadingCompleted();
	/// <summary>
	/// Fired after either load path finishes; on non-mobile platforms it fires inside Init itself,
	/// so a handler assigned later misses it.
	/// </summary>
	public static SaveLoadingCompleted SaveLoadingCb;

	private static Dictionary<string, string> _saves = new Dictionary<string, string>();

	private static bool _isInit;
	private static ConnectionState _connectionState = ConnectionState.NoConnected;

	private static GpSaveManager _gpSaveManager;
	public static IcloudController IcloudController;

	public static void Init()
	{	
		Mlog.Log ("start init saves manager");

		// Cleared before any loader runs, so until a callback fills it, each read goes to
		// PlayerPrefs per key.
		_saves = new Dictionary<string, string>();

		if (Application.platform!=RuntimePlatform.Android && Application.platform!=RuntimePlatform.IPhonePlayer)
		{
			// Non-mobile platforms load the local JSON copy at once, synchronously within Init.
			SaveLoadedError();
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			GpController.InitAndConnect(GpConnectionCb);
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The iCloud preload runs whether authentication returns normally or throws.
			try
			{
				SimpleGC.Instance.AuthenticateUser();
				PreloadIosSaves();
			}
			catch
			{
				Mlog.Log("exeption when try login to game center");
				PreloadIosSaves();
			}
		}
	}

	private static void PreloadIosSaves()
	{
		IcloudController.CheckAndLoadSaves(SaveLoadedFromCloud, SaveLoadedError);
	}

	/// <summary>
	/// Receives the Android connection result; on failure the local saves are used instead.
	/// </summary>
	public static void GpConnectionCb(bool succes)
	{
		if (succes)
		{
			GpController.ReadAndUpdateSaves(SaveLoadedFromCloud, SaveLoadedError);
		}
		else
		{
			SaveLoadedError();
		}
	}
	
	/// <summary>
	/// Stores the value's ToString form, adding or overwriting. Nothing is persisted until
	/// SaveAllToLocal or SaveGame runs.
	/// </summary>
	public static void SaveParameter(string key, object val)
	{
		if (_saves.ContainsKey(key))
		{
			_saves[key] = val.ToString();
		}
		else
		{
			_saves.Add(key, val.ToString());
		}
	}

	/// <summary>
	/// The dictionary wins; for a missing key, the individual PlayerPrefs string is returned, which
	/// is empty when that key is absent too.
	/// </summary>
	public static string SelectParameter(string key)
	{
		if (_saves.ContainsKey(key))
		{
			return _saves[key];
		}
		else
		{
			return PlayerPrefs.GetString(key);
		}
	}

	/// <summary>
	/// Empty or unparseable text yields 0, because TryParse sets the out value to 0 on failure.
	/// </summary>
	public static int LoadValueAsInt(string key)
	{
		string stringVal = SelectParameter(key);

		int value = 0;
		int.TryParse(stringVal, out value);

		return value;
	}

	public static uint LoadValueAsUint(string key)
	{
		string stringVal = SelectParameter(key);

		uint value = 0;
		uint.TryParse(stringVal, out value);

		return value;
	}

	public static float LoadValueAsFloat(string key)
	{
		string stringVal = SelectParameter(key);

		Mlog.Log("float val: " + stringVal);

        float value = 0f;
        float.TryParse(stringVal, out value);

		return value;
	}

	/// <summary>
	/// The whole dictionary is serialized as one JSON string under a single PlayerPrefs key, which
	/// LoadAllLocalSaves reads back.
	/// </summary>
	public static void SaveAllToLocal()
	{
		JSONObject savesOnJsonFormat = new JSONObject(_saves);

		PlayerPrefs.SetString(ALL_SAVES_TITLES_KEY, savesOnJsonFormat.ToString());
	}

	/// <summary>
	/// Removes the key only from the dictionary; a PlayerPrefs entry with the same key still
	/// answers SelectParameter afterwards.
	/// </summary>
	public static void RemoveParametr(string key)
	{
		if (_saves.ContainsKey(key))
		{
			_saves.Remove(key);
		}
	}
	
	public static void SaveGame()
	{
		// Saving happens only once the zero FUE level flag is positive in both the save data and
		// PlayerPrefs.
		if (LoadValueAsInt (MainController.ZeroFueLevelIsCompleted) > 0
			&& PlayerPrefs.GetInt(MainController.ZeroFueLevelIsCompleted) > 0)
        {
			SaveAllToLocal();

			if (Application.platform == RuntimePlatform.Android)
			{
					// This counter is bumped on each Android save and stored before the snapshot,
					// so the new value travels with the upload.
					uint tickInGame = LoadValueAsUint(TickKeyOfSaveGameKey);
					tickInGame++;
					SaveParameter(TickKeyOfSaveGameKey, tickInGame);

					// Progress value sent with the cloud save: each last-new-level unit counts as
					// an hour, each star as a minute and each tick as a second. E.g. level 12, 40
					// stars and tick 5 give 43200 + 2400 + 5 = 45605 seconds.
					TimeSpan progressOnSeconds = TimeSpan.FromSeconds(LoadValueAsInt("KEY_FOR_LAST_NEW_LEVEL") * 3600 + LoadValueAsInt("userStars") * 60 + tickInGame);

					JSONObject savesOnJsonFormat = new JSONObject(_saves);
            
					GpController.SaveGame(savesOnJsonFormat.ToString(), progressOnSeconds);
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				JSONObject savesOnJsonFormat = new JSONObject(_saves);
				IcloudController.WriteSaves(savesOnJsonFormat.ToString());
			}
		}
	}

	/// <summary>
	/// Returns an empty dictionary when the key is absent or its JSON fails to parse.
	/// </summary>
	private static Dictionary<string, string> LoadAllLocalSaves()
	{
		string json = PlayerPrefs.GetString(ALL_SAVES_TITLES_KEY);
		
		if (json == String.Empty)
		{
			return new Dictionary<string, string>();
		}

		try
		{
			JSONObject loadedJsonData = new JSONObject(json);
			return loadedJsonData.ToDictionary();
		}
		catch
		{
			return new Dictionary<string, string>();
		}
	}

	public static void SaveLoadedFromCloud(JSONObject json)
	{

		Debug.Log("saves loaded from cloud");
		Dictionary<string, string> dicFromCloud = json.ToDictionary();

		// Cloud data is passed first, so it wins only with a higher last-new-level value or, on a
		// tie, more stars; any other case keeps the local copy.
		_saves = SelectBestSaveInConflict(dicFromCloud, LoadAllLocalSaves());

		Debug.Log("selected saves: "+_saves);

		_isInit = true;
		if (SaveLoadingCb != null)
		{
			SaveLoadingCb();
		}
	}

	public static void SaveLoadedError()
	{	
		Debug.Log("Error Action");

		_saves = LoadAllLocalSaves();

		_isInit = true;
		if (SaveLoadingCb != null)
		{
			SaveLoadingCb();
		}
	}

	/// <summary>
	/// Compares KEY_FOR_LAST_NEW_LEVEL first, then userStars; missing or non-numeric values count
	/// as 0, and a tie on both returns the second dictionary. E.g. first 10/200 against second
	/// 10/180 returns the first, while 9/300 against 10/0 returns the second.
	/// </summary>
	private static Dictionary<string, string> SelectBestSaveInConflict(Dictionary<string, string> firstSavesDictionary, Dictionary<string, string> secondSavesDictionary)
	{
		try
		{

			int firstLastMap = 0;
			int secondLastMap = 0;


			if (firstSavesDictionary.ContainsKey("KEY_FOR_LAST_NEW_LEVEL"))
			{
				if (int.TryParse(firstSavesDictionary["KEY_FOR_LAST_NEW_LEVEL"], out firstLastMap))
				{
						firstLastMap = int.Parse(firstSavesDictionary["KEY_FOR_LAST_NEW_LEVEL"]);
				}
			}

			if (secondSavesDictionary.ContainsKey ("KEY_FOR_LAST_NEW_LEVEL"))
			{
				if (int.TryParse (secondSavesDictionary ["KEY_FOR_LAST_NEW_LEVEL"], out secondLastMap))
				{
					secondLastMap = int.Parse (secondSavesDictionary ["KEY_FOR_LAST_NEW_LEVEL"]);
				}
			}

			if (firstLastMap>secondLastMap)
			{
				return firstSavesDictionary;
			}
			else
			{
				if (firstLastMap==secondLastMap)
				{
					string key = "userStars";
					int firstTime = 0;
					int secondTime = 0;

					if (firstSavesDictionary.ContainsKey(key))
					{
						if (int.TryParse(firstSavesDictionary[key], out firstTime))
						{
							firstTime = int.Parse(firstSavesDictionary[key]);
						}
					}

					if (secondSavesDictionary.ContainsKey(key))
					{
						if (int.TryParse(secondSavesDictionary[key], out secondTime))
						{
							secondTime = int.Parse(secondSavesDictionary[key]);
						}
					}
					if (firstTime > secondTime)
					{
						return firstSavesDictionary;
					}
					else
					{
						return secondSavesDictionary;
					}
				}
				else
				{
					return secondSavesDictionary;
				}
			}
		}
		catch
		{
			// Any exception during the comparison falls back to a fresh read of the local copy
			// rather than either argument.
			return LoadAllLocalSaves();
		}
	}
}
