/*
 * Holds one list entry's background image, check-mark image and model label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPlanesUnit : MonoBehaviour {

	public Image imageBg;
    public Image buttonCheck;
    public Text textModel;

}
