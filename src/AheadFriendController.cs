using UnityEngine;

/// <summary>
/// "You passed a friend" popup. The leaderboard stores who was passed with
/// CreatePassFriendsPrefab; the level-completed screen shows it with CheckAndShowPassFriendPrefab.
/// The popup prefab carries this component with its labels.
/// </summary>
public class AheadFriendController : MonoBehaviour
{
    public const string PrefabPath = "UI/PassFriendPrefab";

    public class PassFriendInfo
    {
        public string MyName;
        public string FriendName;
        public int MyScore;
        public int FriendScore;
    }

    /// <summary>
    /// The friend passed on the last level, or null; cleared when the map opens.
    /// </summary>
    public static PassFriendInfo PassFriendData;

    public UILabel MyNameLabel;
    public UILabel FriendNameLabel;
    public UILabel MyScoreLabel;
    public UILabel FriendScoreLabel;

    public static void CreatePassFriendsPrefab(string myPictureUrl, string friendPictureUrl, string myName, string friendName, int myScore, int friendScore)
    {
        PassFriendInfo info = new PassFriendInfo();
        info.MyName = myName;
        info.FriendName = friendName;
        info.MyScore = myScore;
        info.FriendScore = friendScore;
        PassFriendData = info;
    }

    public static void CheckAndShowPassFriendPrefab()
    {
        if (PassFriendData == null)
        {
            return;
        }
        GameObject prefab = Resources.Load<GameObject>(PrefabPath);
        GameObject root = GameObject.Find("UI Root");
        if (prefab == null || root == null)
        {
            Mlog.Log("pass friend popup unavailable");
            return;
        }
        GameObject popup = (GameObject)Instantiate(prefab);
        popup.transform.parent = root.transform;
        popup.transform.localPosition = Vector3.zero;
        popup.transform.localScale = Vector3.one;
        AheadFriendController controller = popup.GetComponent<AheadFriendController>();
        if (controller != null)
        {
            controller.Show(PassFriendData);
        }
        PassFriendData = null;
    }

    public void Show(PassFriendInfo info)
    {
        SetText(MyNameLabel, info.MyName);
        SetText(FriendNameLabel, info.FriendName);
        SetText(MyScoreLabel, info.MyScore.ToString());
        SetText(FriendScoreLabel, info.FriendScore.ToString());
    }

    private static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
