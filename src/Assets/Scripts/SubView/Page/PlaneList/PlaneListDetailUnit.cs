/*
 * Holds the UI image and text references for one plane detail row; no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneListDetailUnit : MonoBehaviour {
	public Image  imageStopOver;
	public Text   textModel;
	public Text   textRoute;
	public Text   textPayload;
	public Text   textRange;
	public Text   textLife;
	public Text   textValue;
	public Text   textSatisfaction;
}
