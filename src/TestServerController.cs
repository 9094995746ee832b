/*
 * Holds server connection settings and session fields (base URL, game key, tokens, status strings,
 * cookies) and has no methods.
 */
using UnityEngine;

public class TestServerController : MonoBehaviour
{
    private bool isInit;       
    private string _lastResponse;
    private string _accesToken;
    private string _accesTokenToServerStatus;
    private string _FBstatus;
    public string BaseUrl = "https://game-server.example";
    public string GameKey = "fairytiles_mob";
    private string _cookies = string.Empty;
}
