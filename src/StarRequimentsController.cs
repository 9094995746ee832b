/*
 * Shows the score needed for one of a level's three stars. On Start it looks up the current
 * level's star data and writes the threshold chosen by NumberOfStar into its UILabel once.
 */
using Core.Managers;
using UnityEngine;

public class StarRequimentsController : MonoBehaviour
{
    public enum StarNumber
    {
        First = 1,
        Second = 2,
        Third = 3
    }

    private UILabel _label;

    private DataForLevelStars _levelDataForLevelStars;
    public StarNumber NumberOfStar;

    // Use this for initialization
    private void Start ()
	{
		_label = GetComponent<UILabel> ();
	    SetData();
	}

    private void SetData()
    {
        // markerId is 1-based against the LevelsStarsData list, so marker 1 reads index 0; a
        // markerId of 0 or less leaves the label text unchanged.
        if (ObjectsManager.MainController.ActualLevelData.markerId > 0)
        {
            _levelDataForLevelStars = GameDataManager.GetInstance().LevelsStarsData[ObjectsManager.MainController.ActualLevelData.markerId - 1];

            switch (NumberOfStar)
            {
                case StarNumber.First:
                    _label.text = _levelDataForLevelStars.ScoreForFirstStar.ToString();
                    break;
                case StarNumber.Second:
                    _label.text = _levelDataForLevelStars.ScoreForSecondStar.ToString();
                    break;
                case StarNumber.Third:
                    _label.text = _levelDataForLevelStars.ScoreForThirdStar.ToString();
                    break;
            }
        }
    }

    // Update is called once per frame
    private void Update ()
	{
	}
}
