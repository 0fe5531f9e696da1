/*
 * Holds the text fields for one plane-list row, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneListUnit : MonoBehaviour {
	public Text textModel;
	public Text textCargo;
	public Text textTotal;
	public Text textUsed;
	public Text textUnused;
	public Text textOrder;
	public Text textLease;
}
