using System;
using UnityEngine;

/// <summary>
/// Скрипт визуального отображения permanent бустов
/// </summary>
public class BoostIconAnimationsController : MonoBehaviour
{
    ///<summary>
    ///UIDs permanent boost
    /// </summary>
    public int[] UidsForEffect;

    // Тип буста.
    public BoostType Type;

    /// <summary>
    /// Анимации и Партиклы, которые будут активированы при получении буста.
    /// </summary>
    public GameObject[] AnimationsAndParticles;

    /// <summary>
    /// Ссылка на иконку буста.
    /// </summary>
    public UISprite Icon;

    /// <summary>
    /// Several names share a value (113, 114, 7, 8), so converting a value back to a name cannot
    /// tell them apart.
    /// </summary>
    public enum BoostType
    {
        lightning_boost = 6,
        bomb_boost = 0,
        repaint_boost = 2,
        time5_boost = 113,
        time10_boost = 3,
        time15_boost = 113,
        points1_boost = 114,
        points2_boost = 115,
        points3_boost = 116,
        multimatch_boost = 7,
        speedmatch_boost = 8,
        lightning2dim_boost = 7,
        onewave_boost = 8,
        twowave_boost = 9,
        fortuneamulet_boost = 112,
        fortunemark_boost = 113,
        luckystar_boost = 114,
        help_boost = 15,
    }

	// Use this for initialization
	void Start ()
    {
        
	}

	// Деактивировать партиклы и анимации.
    public void DeActiveAllEffects()
    {
        // Every entry in the array must be set, or SetActive throws.
        foreach (var g in AnimationsAndParticles)
        {
            g.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
