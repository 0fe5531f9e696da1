/*
 * Holds the image and text slots that NewsScrollView fills for one news entry.
 */
using UnityEngine;
using UnityEngine.UI;


public class NewsUnit : MonoBehaviour {

	public Image imageNews;
	public Image newMark;
	public Image imageAirplane;
	public Text textNewsTitle;
	public Text textNewsText;
	public Text textNewsDate;

}
