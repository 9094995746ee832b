/// <summary>
/// Carries one level's number and the score needed for each of its three stars.
/// </summary>
public struct DataForLevelStars
{
    public int Level;
    public int ScoreForFirstStar;
    public int ScoreForSecondStar;
    public int ScoreForThirdStar;
}
