/*
 * Only empty Start and Update, so it does nothing.
 */
using UnityEngine;

public class MatchBarController : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	void Update () {
	
	}
}
