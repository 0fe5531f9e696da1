/*
 * Holds one company tile's logo and text fields, which TrunOverInfoAllRoute fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnOverInfoCompanyUnit : MonoBehaviour {

	public Image imageLogo;
	public Text textCompanyName;
	public Text textNewRoute;
	public Text textTotalRoute;

}
