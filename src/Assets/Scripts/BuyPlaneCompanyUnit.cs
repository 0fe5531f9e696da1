/*
 * Swaps a company row between its normal image and its selected image.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPlaneCompanyUnit : MonoBehaviour {

	public Image[] imageCompany;

	public void setSeleted(bool selected) {
		imageCompany[0].gameObject.SetActive(!selected);
		imageCompany[1].gameObject.SetActive(selected);
	}
}
