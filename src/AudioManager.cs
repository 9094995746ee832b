/*
 * Plays sound effects and one music track from a single object that survives scene loads and
 * registers itself in ObjectsManager. Prefabs carrying OneSound are loaded from Resources folders
 * into a table keyed by type. LoadMapSounds, LoadGameSounds and LoadLevelCompletedSounds swap the
 * area sets, and no shown method unloads SoundArea.All. InstanceSound either replays a tracked
 * clone or clones the prefab under this object. The on/off flags read from PlayerPrefs are applied
 * as volume: 1 or 0 for effects, StartVolumeMusik or 0 for music.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AudioManager : MonoBehaviour{
    private const string PATH_ALL = "SoundPrefabs/SoundAll";
    private const string PATH_MAP_SOUNDS = "SoundPrefabs/SoundsOnMap";
    private const string PATH_GAME_SOUNDS = "SoundPrefabs/SoundsInGame";
    private const string PATH_LEVEL_WIN_SOUNDS = "SoundPrefabs/SoundsOnLevelComleted";
    
    public enum SoundsType {
        Match = 0,
        ClickTile = 1,
        ClickBoost = 2,
        SpawnHelper = 3,
        BoostLightning = 4,
        BoostWaveX1 = 5,
        BoostWaveX21 = 6,
        BoostWaveX22 = 7,
        TaskCompleted = 8,
        TasksCompletedAll = 9,
        TilesAway = 10,
        PopUpOpen = 11,
        ScoreLoop = 12,
        StarSound = 13,
        ButtonStandart = 14,
        UnlockBoost = 15,
        ButtonSpirit = 16,
        SpawnSpirit = 17,
        OpenShop = 18,
        ShopCoins = 19,
        ClosePopUp = 20,
        SpawnTiles = 21,
        BoostTime = 22,
        BoostMMandSM = 23,
        BoostMetamorphose = 24,
        SecondStarsAnim = 25,
        TimeEnd = 26,
        StepsEnd = 27
    };

    public enum SoundArea {
        All,
        Map,
        Game,
        LevelCompleted
    }
    
    public AudioSource Musik;
    public float StartVolumeMusik;
    
    private GameObject needPrefabForInstance;
    /// <summary>
    /// Holds one prefab per sound type, so AddSounds throws if two loaded prefabs share a
    /// SountType.
    /// </summary>
    private Dictionary<SoundsType, GameObject> _sounds = new Dictionary<SoundsType, GameObject>();
    /// <summary>
    /// Holds the clones made by SpawnSound; only DestroyInstance removes entries, which is why the
    /// loops below skip null ones.
    /// </summary>
    private List<OneSound> _instantiatedSounds = new List<OneSound>();
    private bool soundIsEnable;
    private SettingMenu _settingMenu;
    /// <summary>
    /// Static so other code can read the pause state without a reference; StopAllSounds sets it and
    /// ReestablishAllSounds clears it.
    /// </summary>
    public static bool SoundsPaused;

    private void Awake() {
        ObjectsManager.AudioManager = this;
    }

    private void OnDestroy() {
        ObjectsManager.AudioManager = null;
    }

    private void Start() {
        AddSounds(Resources.LoadAll<GameObject>(PATH_ALL));
        DontDestroyOnLoad(gameObject);
        // This default is overwritten at once by LoadSelectedSoundParams.
        soundIsEnable = true;
        LoadSelectedSoundParams();
    }

    /// <summary>
    /// When a stored value is missing or does not parse as a bool, that setting defaults to true; a
    /// saved "False", in any letter case, turns it off.
    /// </summary>
    private void LoadSelectedSoundParams() {
        bool newMusikIsEnable = true;
        
        string savedSound = PlayerPrefs.GetString("SoundEnabledUserSet228");
        string savedMusik = PlayerPrefs.GetString("MusikEnabledUserSet228");

        bool newSoundIsEnable = false;
        bool newMusikIsEnabled = false;

        if (bool.TryParse(savedSound, out newSoundIsEnable))
            soundIsEnable = bool.Parse(savedSound);
        else
            soundIsEnable = true;
        
        if (bool.TryParse(savedMusik, out newMusikIsEnabled))
            newMusikIsEnable = bool.Parse(savedMusik);
        else
            newMusikIsEnable = true;
        
        ApplySoundSetting(soundIsEnable);
        ApplyEnabledMusik(newMusikIsEnable);
    }

    /// <summary>
    /// Registers each prefab under the SountType of its OneSound. A prefab without OneSound, or a
    /// type already present, makes the call throw and leaves the rest of the array unadded.
    /// </summary>
    private void AddSounds(GameObject[] soundsPrefabs) {
        foreach (GameObject soundPrefab in soundsPrefabs) 
            _sounds.Add(soundPrefab.GetComponent<OneSound>().SountType, soundPrefab);
    }

    /// <summary>
    /// Clearing all three areas first keeps repeated calls clear of duplicate keys.
    /// </summary>
    public void LoadMapSounds() {
        UnloadSoundsByArea(SoundArea.Game);
        UnloadSoundsByArea(SoundArea.LevelCompleted);
        UnloadSoundsByArea(SoundArea.Map);
        AddSounds(Resources.LoadAll<GameObject>(PATH_MAP_SOUNDS));
    }

    /// <summary>
    /// Adds without unloading, so a second call before the next map or game load repeats types and
    /// AddSounds throws.
    /// </summary>
    public void LoadLevelCompletedSounds() {
        AddSounds(Resources.LoadAll<GameObject>(PATH_LEVEL_WIN_SOUNDS));
    }

    public void LoadGameSounds() {
        UnloadSoundsByArea(SoundArea.Game);
        UnloadSoundsByArea(SoundArea.LevelCompleted);
        UnloadSoundsByArea(SoundArea.Map);
        AddSounds(Resources.LoadAll<GameObject>(PATH_GAME_SOUNDS));
    }

    /// <summary>
    /// Destroys the live clones of one area, then drops that area's prefabs. Both steps select by
    /// the SoundArea on each OneSound, not by the folder the prefab came from.
    /// </summary>
    private void UnloadSoundsByArea(SoundArea area) {
        
        var instantiatedSoundsToDestroy = _instantiatedSounds.Where(o => o.SoundArea == area);
        foreach (OneSound sound in instantiatedSoundsToDestroy) 
            Destroy(sound.gameObject);

        // Keys are gathered first because removing from _sounds while the lazy Where query still
        // enumerates it would throw InvalidOperationException.
        List<SoundsType> _typesToRemove = new List<SoundsType>();
        var soundsToRemove = _sounds.Where(o => o.Value.GetComponent<OneSound>().SoundArea == area);
        foreach (var sound in soundsToRemove)
            _typesToRemove.Add(sound.Key);
        
        foreach (var type in _typesToRemove) 
            _sounds.Remove(type);
    }

    private IEnumerator UnloadAssets() {
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Acts on the first tracked clone of the type in list order and does nothing when there is
    /// none; the helpers below use the same lookup.
    /// </summary>
    public void StopTimeEndSound() {
        SoundsType type = SoundsType.TimeEnd;
        
        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            sound.Audio.Stop();
        }
    }
    
    public void PauseTimeEndSound() {
        SoundsType type = SoundsType.TimeEnd;
        
        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            sound.Audio.Pause();
        }
    }
    
    public void UnPauseTimeEndSound() {
        SoundsType type = SoundsType.TimeEnd;
        
        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            sound.Audio.UnPause();
        }
    }

    public void StopScoreLoopSound() {
        SoundsType type = SoundsType.ScoreLoop;
        
        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            sound.Audio.Stop();
        }
    }

    public void StopTimeBoostSound() {
        SoundsType type = SoundsType.BoostTime;
        
        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            sound.Audio.Stop();
        }
    }
    
    public void StopMultBoostSound() {
        SoundsType type = SoundsType.BoostMMandSM;
        
        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            sound.Audio.Stop();
        }
    }

    /// <summary>
    /// Pausing keeps the position, so UnPauseBoostWindowSound resumes from it.
    /// </summary>
    public void PauseBoostWindowSound() {
        SoundsType type = SoundsType.UnlockBoost;

        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            if(sound != null)
                sound.Audio.Pause();
        }
    }
    public void UnPauseBoostWindowSound() {
        SoundsType type = SoundsType.UnlockBoost;

        if (_instantiatedSounds.Any(o => o.SountType == type)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
            if(sound != null)
                sound.Audio.UnPause();
        }
    }

    /// <summary>
    /// Returns silently when the type's folder is not loaded. Muting sets volume, so a clone is
    /// still created while sounds are off.
    /// </summary>
    private void SpawnSound(SoundsType type) {
        if (!_sounds.ContainsKey(type)) return;
        
        var instantiatedSoundPrefab = Instantiate(_sounds[type]) as GameObject;
        OneSound sound = instantiatedSoundPrefab.GetComponent<OneSound>();
        sound.parent = this;

        if (soundIsEnable) 
            sound.Audio.volume = 1;
        else 
            sound.Audio.volume = 0;
        
        _instantiatedSounds.Add(sound);
        // As a child of this persistent object, the clone also survives scene loads and sits at
        // the manager's position.
        instantiatedSoundPrefab.transform.parent = transform;
        
        instantiatedSoundPrefab.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// These four types keep one clone, which is replayed whether or not it is playing. Other types
    /// reuse only an idle clone, so if the only Match clone is still playing, a second Match call
    /// spawns another.
    /// </summary>
    public void InstanceSound(SoundsType type) {
        if (type == SoundsType.BoostTime 
            || type == SoundsType.BoostMMandSM 
            || type == SoundsType.ScoreLoop
            || type == SoundsType.TimeEnd)
        {
            if (_instantiatedSounds.Any(sound => sound.SountType == type)) {
                var sound = _instantiatedSounds.Where(VAR => VAR.SountType == type).ToList()[0];
                sound.PlaySound();
            } else
                SpawnSound(type);
        } else {
            if (_instantiatedSounds.Any(sound => sound.SountType == type && !sound.Audio.isPlaying)) {
                var sound = _instantiatedSounds.Where(VAR => !VAR.Audio.isPlaying && VAR.SountType == type).ToList()[0];
                sound.PlaySound();
            } else
                SpawnSound(type);
        }
    }

    /// <summary>
    /// Stores the flag for later spawns and sets volume 1 or 0 on each tracked clone.
    /// </summary>
    public void ApplySoundSetting(bool isEnable) {
        soundIsEnable = isEnable;
        foreach (OneSound sound in _instantiatedSounds) {
            if (sound != null) {
                if (isEnable) 
                    sound.Audio.volume = 1.0f;
                else
                    sound.Audio.volume = 0.0f;
            }
        }
    }

    /// <summary>
    /// Stops tracking a clone without destroying its GameObject.
    /// </summary>
    public void DestroyInstance(OneSound _sound) {
        _instantiatedSounds.Remove(_sound);
    }

    /// <summary>
    /// Repeat calls leave a playing track alone instead of restarting it.
    /// </summary>
    public void PlayMusik() {
        if (!Musik.isPlaying)
            Musik.Play();
    }

    /// <summary>
    /// Muting by volume lets the track keep playing silently.
    /// </summary>
    public void ApplyEnabledMusik(bool isEnable) {
        if (isEnable)
            Musik.volume = StartVolumeMusik;
        else
            Musik.volume = 0.0f;
    }

    /// <summary>
    /// Pausing rather than stopping lets ReestablishAllSounds resume every clone and the music from
    /// where they were.
    /// </summary>
    public void StopAllSounds() {
        foreach (OneSound sound in _instantiatedSounds) {
            if (sound != null && sound.Audio != null)
                sound.Audio.Pause();
        }

        if (Musik != null)
            Musik.Pause();

        SoundsPaused = true;
    }

    public void ReestablishAllSounds() {
        if (Musik != null)
            Musik.UnPause();
        
        foreach (OneSound sound in _instantiatedSounds) {
            if (sound != null && sound.Audio != null)
                sound.Audio.UnPause();
        }

        SoundsPaused = false;
    }

    /// <summary>
    /// Only the first tracked clone of each type is paused; any other clones of those types keep
    /// playing.
    /// </summary>
    public void StopCoinsOnMapSounds() {
        SoundsType type1 = SoundsType.TasksCompletedAll;
        SoundsType type2 = SoundsType.StarSound;
        
        if (_instantiatedSounds.Any(o => o.SountType == type1)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type1).ToList()[0];
            if(sound != null)
                sound.Audio.Pause();
        }
        
        if (_instantiatedSounds.Any(o => o.SountType == type2)) {
            OneSound sound = _instantiatedSounds.Where(VAR => VAR.SountType == type2).ToList()[0];
            if(sound != null)
                sound.Audio.Pause();
        }
    }
}
