/*
 * Pools and plays the visual feedback for matched tiles: cube destruction effects, floating score
 * labels and trails that fly to on-screen counters. Awake registers the instance in
 * ObjectsManager, and Start places the trail targets once by projecting UI counter positions into
 * the effects camera's space. Destruction effects are taken with GetCubeDestructionEffect and
 * returned with CubeDestructionEffectSetFree, which share per-type lists. StartAddScoreAnimation
 * starts one free score label, and StartTrailEffect, which it hands to that label as its callback,
 * launches a free trail from a tile position toward the speed-match or multi-match target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class flyingEffectsController : MonoBehaviour
{
    /// <summary>
    /// Selects which Inspector-assigned label pool StartAddScoreAnimation draws from.
    /// </summary>
    public enum ScoresEffectType
    {
        MMatch,
        SMatch,
        Normal,
        SandMMatch,
        FromBoost,
        UnlockTile,
        UnlockTiles
    }
    /// <summary>
    /// Selects both the trail pool and the target object in StartTrailEffect.
    /// </summary>
    public enum TrailTilesType
    {
        ToMultyMatch,
        ToSpeedMatch
    }
    /// <summary>
    /// Resource paths instantiated by GetCubeDestructionEffect when the pool for the requested type
    /// is empty.
    /// </summary>
    private const string DESTRUCTIVE_EFFECT_MM_PATH = "FX_Prefabs/CubeGreenDestroyEffect";
    private const string DESTRUCTIVE_EFFECT_SM_PATH = "FX_Prefabs/CubeBlueDestroyEffect";
    private const string DEFAULT_DESTRUCTION_EFFECT_PATH = "FX_Prefabs/CubeStandartDestroyEffect";
    private const string VIOLET_DESTRUCTIVE_EFFECT_PATH = "FX_Prefabs/CubeVioletDestroyEffect";

    public Camera UiCamera;
    public Camera GameCamera, EffectsCamera;
    public GameObject speedMatchCounter, multyMatchCounter, ScoreTrailController, TargerScore;
    public Transform smTarger, mmTarget, TargetForTrailsScore, ParentForScores, ParentForTilesEffects;

    /// <summary>
    /// Free destruction effects by type: GetCubeDestructionEffect takes from these lists and
    /// CubeDestructionEffectSetFree adds to them.
    /// </summary>
    private List<CubeBoostDestructionEffect> _defaultTileDestructionEffects = new List<CubeBoostDestructionEffect>();
    private List<CubeBoostDestructionEffect> _mmTileDestructionEffects = new List<CubeBoostDestructionEffect>();
    private List<CubeBoostDestructionEffect> _smTileDestructionEffects = new List<CubeBoostDestructionEffect>();
    private List<CubeBoostDestructionEffect> _chainTileDestructionEffects = new List<CubeBoostDestructionEffect>();
    
    /// <summary>
    /// Fixed label pools set in the Inspector; a label counts as free while its AnimationIsPlay is
    /// false, and each pool never grows.
    /// </summary>
    [SerializeField]
    private AddScoreController[] _addScoreLabelsMmPool; 
    [SerializeField]
    private AddScoreController[]_addScoreLabelsSmPool;
    [SerializeField]
    private AddScoreController[] _addScoreLabelsNormalPool;
    [SerializeField]
    private AddScoreController[] _addScoreLabelsSandMPool;
    [SerializeField]
    private AddScoreController[] _addScoreLabelFromBoostPool;
    [SerializeField]
    private AddScoreController[] _unlockTileScoreLabel;
    [SerializeField]
    private AddScoreController[] _unlockTilesScoreLabel; 
   
    
    /// <summary>
    /// Trail pools searched for the first entry whose isFree is true; if none is free,
    /// StartTrailEffect drops the request.
    /// </summary>
    public TrailFXController[] SpeedMatchTrailsPool;
    public TrailFXController[] MultyMatchTrailsPool;

	// Use this for initialization
	void Start () {
	    // Targets are placed once, so later moves of the UI counters or camera resizes are not
	    // reflected unless this is called again.
	    ApplyTargetsOnCamera();
	}


    void Awake()
    {
        // Publishes this instance so other code can reach it without a scene lookup; a second
        // instance would overwrite the reference.
        ObjectsManager.FlyingEffectsController = this;
    }

    void OnDestroy ()
    {
        // Clears the shared reference, even if another instance registered after this one.
        ObjectsManager.FlyingEffectsController = null;
    }

    /// <summary>
    /// Hands out a pooled effect of the requested type, or instantiates a new one from Resources
    /// when none is pooled. Only Default, SpeedMatch and MultyMatch are served.
    /// </summary>
    public CubeBoostDestructionEffect GetCubeDestructionEffect(CubeBoostDestructionEffect.EffectType effectType)
    {
        GameObject go = null;
        switch (effectType)
        {
            case CubeBoostDestructionEffect.EffectType.Default:
                if (_defaultTileDestructionEffects.Count > 0)
                {
                    var effect = _defaultTileDestructionEffects[0];
                    // Remove finds the first match, which is index 0 here, so the list behaves as
                    // a queue taken from the front.
                    _defaultTileDestructionEffects.Remove(effect);
                    return effect;
                }
                else
                {
                    // A newly made effect is not tracked anywhere; it joins a pool only once it is
                    // passed to CubeDestructionEffectSetFree.
                    go = (GameObject)Instantiate(Resources.Load(DEFAULT_DESTRUCTION_EFFECT_PATH));
                    return go.GetComponent<CubeBoostDestructionEffect>();
                }
            case CubeBoostDestructionEffect.EffectType.SpeedMatch:
                if (_smTileDestructionEffects.Count > 0)
                {
                    var effect = _smTileDestructionEffects[0];
                    _smTileDestructionEffects.Remove(effect);
                    return effect;
                }
                else
                {
                    go = (GameObject)Instantiate(Resources.Load(DESTRUCTIVE_EFFECT_SM_PATH));
                    return go.GetComponent<CubeBoostDestructionEffect>();
                }
            case CubeBoostDestructionEffect.EffectType.MultyMatch:
                if (_mmTileDestructionEffects.Count > 0)
                {
                    var effect = _mmTileDestructionEffects[0];
                    _mmTileDestructionEffects.Remove(effect);
                    return effect;
                }

                else
                {
                    go = (GameObject)Instantiate(Resources.Load(DESTRUCTIVE_EFFECT_MM_PATH));
                    return go.GetComponent<CubeBoostDestructionEffect>();
                }
            // Any other effect type yields null, so callers get no effect for it.
            default:
                return null;
        }
    }

    public void CubeDestructionEffectSetFree(CubeBoostDestructionEffect effect)
    {
       // Reparents the effect under the shared container before it is pooled, so it no longer
       // follows whatever it was attached to.
       effect.transform.parent = ParentForTilesEffects;
        // Pooling goes by the effect's own Type, not by how it was obtained. Types other than the
        // three listed are not stored. No check is made for an effect already in a list, so
        // freeing it twice lists it twice.
        switch (effect.Type)
        {
                case CubeBoostDestructionEffect.EffectType.Default:
                _defaultTileDestructionEffects.Add(effect);
                break;
                case CubeBoostDestructionEffect.EffectType.SpeedMatch:
                    _smTileDestructionEffects.Add(effect);
                break;
                case CubeBoostDestructionEffect.EffectType.MultyMatch:
                    _mmTileDestructionEffects.Add(effect);
                break;
        }
    }

    /// <summary>
    /// Converts tile world positions into UI-camera space and starts the first free label of the
    /// pool chosen by EffectType. If that pool has no free label, nothing is shown.
    /// </summary>
    public void StartAddScoreAnimation(int score, Vector3[] tilesPoss, ScoresEffectType EffectType)
    {
        List<Vector3> screenPoss = new List<Vector3>();
        foreach (var tilesPos in tilesPoss)
        {
            var screenPos = GameCamera.WorldToScreenPoint(tilesPos);
            // Projects each tile through the game camera onto the screen and back out through the
            // UI camera. The result keeps the x and y and sets z to 2 less than the score parent's
            // z.
            var uiCamPos = new Vector3(UiCamera.ScreenToWorldPoint(screenPos).x, UiCamera.ScreenToWorldPoint(screenPos).y, ParentForScores.position.z - 2);
          
            screenPoss.Add(uiCamPos);
        }
        var middlePos = new Vector3();
            // The label goes on the second converted position when there is more than one. For
            // three tiles it sits at the second tile, and for one tile at the first. An empty
            // tilesPoss array makes screenPoss[0] throw.
            if (screenPoss.Count > 1)
            {
                middlePos = screenPoss[1];
            }
            else
            {
                middlePos = screenPoss[0];
            }
        switch (EffectType)
        {
            case ScoresEffectType.MMatch:


                // The Where filter is lazy and the break stops after the first free label, so
                // exactly one label starts or none does. The same pattern repeats in every case
                // below.
                foreach (
                var addScoreLabelMm in _addScoreLabelsMmPool.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabelMm.transform.position = middlePos;
                    // StartTrailEffect becomes the label's callback, so the label decides when and
                    // from where a trail is launched.
                    addScoreLabelMm.CallBackAnimation = StartTrailEffect;
                    addScoreLabelMm.StartAnimation(score);
                    break;
                }
                break;
                case ScoresEffectType.Normal:
                foreach (
               var addScoreLabel in _addScoreLabelsNormalPool.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabel.transform.position = middlePos;
                    addScoreLabel.CallBackAnimation = StartTrailEffect;
                    addScoreLabel.StartAnimation(score);
                    break;
                }
                break;

            case ScoresEffectType.SMatch:

                foreach (
                     var addScoreLabelSm in _addScoreLabelsSmPool.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabelSm.transform.position = middlePos;
                    addScoreLabelSm.CallBackAnimation = StartTrailEffect;
                    addScoreLabelSm.StartAnimation(score);
                    break;
                }

                break;
                case ScoresEffectType.SandMMatch:

                foreach (
                     var addScoreLabelSandM in _addScoreLabelsSandMPool.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabelSandM.transform.position = middlePos;
                    addScoreLabelSandM.CallBackAnimation = StartTrailEffect;
                    addScoreLabelSandM.StartAnimation(score);
                    break;
                }

                break;
                case ScoresEffectType.FromBoost:

                foreach (
                     var addScoreLabelSandM in _addScoreLabelFromBoostPool.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabelSandM.transform.position = middlePos;
                    addScoreLabelSandM.CallBackAnimation = StartTrailEffect;
                    addScoreLabelSandM.StartAnimation(score);
                    break;
                }

                break;
                case ScoresEffectType.UnlockTile:
                foreach (
                     var addScoreLabelSandM in _unlockTileScoreLabel.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabelSandM.transform.position = middlePos;
                    addScoreLabelSandM.CallBackAnimation = StartTrailEffect;
                    // The unlock labels are started without the score value.
                    addScoreLabelSandM.StartAnimation();
                    break;
                }
                break;
                case ScoresEffectType.UnlockTiles:
                foreach (
                     var addScoreLabelSandM in _unlockTilesScoreLabel.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabelSandM.transform.position = middlePos;
                    addScoreLabelSandM.CallBackAnimation = StartTrailEffect;
                    addScoreLabelSandM.StartAnimation();
                    break;
                }
                break;
            // Every declared ScoresEffectType has its own case, so this branch is reached only for
            // values cast from outside the enum. It uses the normal pool.
            default:
                foreach (
                var addScoreLabel in _addScoreLabelsNormalPool.Where(o => !o.AnimationIsPlay))
                {
                    addScoreLabel.transform.position = middlePos;
                    addScoreLabel.CallBackAnimation = StartTrailEffect;
                    addScoreLabel.StartAnimation(score);
                    break;
                }
                break;
        }
    }

    /// <summary>
    /// Maps each UI counter onto the effects camera: UI world position to screen pixels, then back
    /// to world at a depth of nearClipPlane + 3. The trail targets therefore sit where the counters
    /// appear on screen.
    /// </summary>
    private void ApplyTargetsOnCamera()
    {
        var speedMatchCounterScreenPos = (Vector2)UiCamera.WorldToScreenPoint(speedMatchCounter.transform.position);
        var multyMatchCounterScreenPos = (Vector2)UiCamera.WorldToScreenPoint(multyMatchCounter.transform.position);
        var scoreCounterScreenPos = (Vector2)UiCamera.WorldToScreenPoint(TargerScore.transform.position);
        Vector3 smScreenPos = new Vector3(speedMatchCounterScreenPos.x, speedMatchCounterScreenPos.y,
            EffectsCamera.nearClipPlane + 3);
        Vector3 mmScreenPos = new Vector3(multyMatchCounterScreenPos.x, multyMatchCounterScreenPos.y,
            EffectsCamera.nearClipPlane + 3);
        // The score target is lowered by 12 screen pixels from the score counter's projected
        // position.
        Vector3 scoreTargetPos = new Vector3(scoreCounterScreenPos.x, scoreCounterScreenPos.y - 12,
            EffectsCamera.nearClipPlane + 3);
        smTarger.position = EffectsCamera.ScreenToWorldPoint(smScreenPos);
        mmTarget.position = EffectsCamera.ScreenToWorldPoint(mmScreenPos);
        // Parenting to the effects camera keeps the targets at the same on-screen spot when that
        // camera is moved or rotated, as StartTrailEffect does.
        smTarger.transform.parent = EffectsCamera.transform;
        mmTarget.transform.parent = EffectsCamera.transform;
        TargetForTrailsScore.position = EffectsCamera.ScreenToWorldPoint(scoreTargetPos);
        TargetForTrailsScore.parent = EffectsCamera.transform;
    }

    /// <summary>
    /// Takes the first free trail from the pool for the trail type. If none is free, no trail is
    /// started.
    /// </summary>
    public void StartTrailEffect(Vector3 from, TrailTilesType trailType)
    {
        TrailFXController freeTrail;
        switch (trailType)
        {
            case TrailTilesType.ToSpeedMatch:
                freeTrail =
                    SpeedMatchTrailsPool.FirstOrDefault(trailFxController => trailFxController.isFree);
                if (freeTrail == null) return;
                freeTrail.targetObj = smTarger.gameObject;
                break;
            case TrailTilesType.ToMultyMatch:
                freeTrail =
                    MultyMatchTrailsPool.FirstOrDefault(trailFxController => trailFxController.isFree);
                if (freeTrail == null) return;
                freeTrail.targetObj = mmTarget.gameObject;
                break;
            default:
                freeTrail =
                    SpeedMatchTrailsPool.FirstOrDefault(trailFxController => trailFxController.isFree);
                if (freeTrail == null) return;
                freeTrail.targetObj = smTarger.gameObject;
                break;
        }
        // The trail is placed at the same offset from the effects camera as the tile has from the
        // game camera. Example: game camera (0,10,-10) and tile (2,0,0) give distance (-2,10,-10).
        // With the effects camera at (100,10,-10), way is (102,0,0).
        var way = new Vector3();
        var distance = GameCamera.transform.position - from;
        way = EffectsCamera.transform.position - distance ;
        // The effects camera's rotation is matched to the game camera's. The offset above is a
        // plain translation and is not rotated.
        EffectsCamera.transform.eulerAngles = GameCamera.transform.eulerAngles;
        freeTrail.transform.position = way;

        freeTrail.StartPath(string.Empty);
    }
}
