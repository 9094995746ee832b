/*
 * Keeps a label reference and a text field for a loading label; Start does nothing with them.
 */
using UnityEngine;

public class loaderLabel : MonoBehaviour
{
    private const string LOADING_LABEL_KEY = "";
    public UILabel _label;
    private string labelText = string.Empty;


    // Use this for initialization
    private void Start()
    {


    }

}
