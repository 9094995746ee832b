/*
 * At Start, fills the UILabel on the same GameObject once. Terms buttons get the fixed ToS, EULA
 * or privacy strings; the none type gets Language.Get(Key).
 */
using UnityEngine;

public class SimpleLabelLocalization : MonoBehaviour {


	public string Key;
	UILabel label;

	public enum TermsButtonType{
		none,tos,eula,policy
	}

	public TermsButtonType TermsType; 
	// Use this for initialization
	void Start () {
		label=this.GetComponent<UILabel>();
		// The text is set only here, so the label keeps whatever was chosen at Start.
		switch (TermsType)
		{
			case TermsButtonType.tos:
			{
				label.text=LocalizationController.TosString;
				break;
			}
			case TermsButtonType.eula:
			{
				label.text=LocalizationController.EulaString;
				break;
			}
			case TermsButtonType.policy:
			{
				label.text=LocalizationController.PrivatePolicyString;
				break;
			}
			case TermsButtonType.none:
			{
				label.text=Language.Get(Key);
				break;
			}
			default:break; 
		}
	}
}
