/*
 * Starts GameDataManager initialisation and loads the preloadMain scene when the "loadPreloadMain"
 * message arrives; the listener is removed on destroy.
 */
using UnityEngine.SceneManagement;
using Core.Data;
using Core.Economics;
using Core.FSM;
using Core.Maps;
using Core.Managers;
using UnityEngine;

public class FirstDataLoader : MonoBehaviour {
	
	GameDataManager _gameDataManager;

	void Start()
	{
		// The listener is added before Initialise, so a completion message sent during that call
		// is still received.
		Messenger.AddListener("loadPreloadMain", LoadCompleted);
		GameDataManager.GetInstance().Initialise();
	}

	void Update()
	{

	}

	void OnDestroy()
	{
		Messenger.RemoveListener("loadPreloadMain", LoadCompleted);
	}

	public void LoadCompleted()
	{
		SceneManager.LoadScene("preloadMain");
	}
}
