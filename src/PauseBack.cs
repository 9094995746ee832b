/*
 * Resume control for the pause screen. When enabled it hides an element found by its clone name,
 * and resuming by click or Escape shows it again and sets ParamsManager.NeedTimers back to true.
 * Only a click broadcasts "PauseBack".
 */
using UnityEngine;

public class PauseBack : MonoBehaviour
{
    public GameObject fueElement;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // The first name found wins; if neither exists, the field keeps its earlier value.
        if (GameObject.Find("fueInGamePrefab(Clone)") != null)
        {
            fueElement = GameObject.Find("fueInGamePrefab(Clone)");
        }
        else if (GameObject.Find("FUEElement(Clone)") != null)
        {
            fueElement = GameObject.Find("FUEElement(Clone)");
        }


        if (fueElement != null)
        {
            fueElement.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BuyingAdsBlock buyingAdsBlock = GameObject.FindObjectOfType<BuyingAdsBlock>();
            // Escape resumes nothing while any BuyingAdsBlock is in the scene.
            if (buyingAdsBlock != null)
            {
                return;
            }
            if (fueElement != null)
            {
                fueElement.SetActive(true);
            }
            ParamsManager.NeedTimers = true;
        }
    }

    void OnClick()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        if (fueElement != null)
        {
            fueElement.SetActive(true);
        }
        ParamsManager.NeedTimers = true;
        Messenger.Broadcast("PauseBack");
    }
}
