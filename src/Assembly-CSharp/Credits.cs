/*
 * Scrolls the credits layer upward in small fixed steps until its bottom edge reaches the visible
 * area, then stops. Close plays a sound and destroys the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Credits : MonoBehaviour {

	public GameObject scrollView;
	public GameObject scrolling_layer;
	public Text textVersion;

	Vector3 begin_drag_position;
	float endingLength;
	bool isScroll;
	float screenSizeHeight;
	float scrollUpSpeed = 3f;

	// Use this for initialization
	void Start () {

		screenSizeHeight = 616f;

		// The layer's full height; scrolling stops once its anchored y reaches this height minus
		// the visible height.
		endingLength = scrolling_layer.GetComponent<RectTransform>().rect.height;

		textVersion.text = "V1.2.0 free";

		// Start Crawl
		StartScroll();
	}

	void StartScroll() {
		isScroll = true;
		scrollView.SetActive(true);
		StartCoroutine(ScrollingView());
	}

	IEnumerator ScrollingView() {
		// Every 0.02 s the layer rises 3 units, about 150 units per second, until the else branch
		// clears isScroll.
		while(isScroll) {
	        yield return new WaitForSeconds(0.02f);
	        // While Scroll destination is not marked, continue scrolling.
			if (scrolling_layer.GetComponent<RectTransform>().anchoredPosition.y < endingLength - screenSizeHeight)
				scrolling_layer.GetComponent<RectTransform>().anchoredPosition = new Vector3(scrolling_layer.GetComponent<RectTransform>().anchoredPosition.x, scrolling_layer.GetComponent<RectTransform>().anchoredPosition.y + scrollUpSpeed, 0);
			else isScroll = false;
		}
	}

	public void Close() {

		SceneLoader.gl.PlaySound_ClosingPage ();

		// 스레드 정리
		StopCoroutine("ScrollingView");

		// 창 닫기
		Destroy(gameObject);
	}
}
