/*
 * Family button that swaps its normal and selected images and shows the given label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPlaneFamilyUnit : MonoBehaviour {

	public Image[] imageFamily;
	public Text textFamily;

	public void setSeleted(bool selected) {
		imageFamily[0].gameObject.SetActive(!selected);
		imageFamily[1].gameObject.SetActive(selected);
	}

	public void setText(string _text) {
		textFamily.text = _text;
	}
}
