/*
 * Shows a grid of logo buttons, 15 per row, that can be scrolled and selected. A pool of 10 rows,
 * 150 buttons in all, is reused as the view scrolls. Each button's name holds its 1-based logo
 * number, and that name drives both its position and the index stored on selection. Row number r
 * always lives in pool slot r % 10. scrollViewDidScroll reassigns slots as rows leave or enter the
 * view, and drawScrollList repositions the pool afterwards. Selecting or going back notifies the
 * parent view with "UpdateLogo" and destroys the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Etc.Classes.Lang;
using UnityEngine.SceneManagement;

public class SelectCompanyLogo : BaseObject {

	private const int unit_num = 10;
	private const int column_num = 15;

	public RectTransform rectTrScrollLayer;
	public GameObject prefabScrollUnit;
	public Text textTitle;

	Button[] buttonLogo;
	RectTransform[] rectTrLogo;

	private GameObject parent_vc;
	private int total_item_num = 0;
	private int unit_height = 0;
	private int start_main_idx = 0;
	private float scroll_view_height = 0;

	void Start() {
		buttonLogo = new Button[unit_num*column_num];
		rectTrLogo = new RectTransform[unit_num*column_num];
		// 200 / 15 + 1 = 14 rows, enough to hold logos 1 to 199.
		total_item_num = (200 / column_num) +1 ;
		scroll_view_height = rectTrScrollLayer.sizeDelta.y;

		StartCoroutine(DelayInit());
	}

	private IEnumerator DelayInit() {
		yield return new WaitForSeconds (0.01f);
		
		initScrollList ();
		updateScrollList ();
		drawScrollList ();
	}

	public void SetParentVC(GameObject parent_vc) {
		this.parent_vc = parent_vc;
	}

	public void SetTitle(string title) {
		textTitle.text = title;
	}

	public void OnSelectLogo() {
		GameObject btn = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

		if (gl != null) {
			// Button names are 1-based, so the button named "17" stores index 16.
			gl.CompanyLogoIndex[0] = int.Parse (btn.name)-1;
		}

		Close ();
	}

	public void OnBack() {
		Close ();
	}

	private void Close() {
		if (parent_vc != null) {
			parent_vc.SendMessage ("UpdateLogo", SendMessageOptions.DontRequireReceiver);
		}
		
		gl.PlaySound_BackButton ();
		Destroy (this.gameObject);
	}

	void initScrollList() {
		start_main_idx = 0;
		// Cells are square, and this value is both their size and their row and column spacing.
		unit_height = (int)prefabScrollUnit.GetComponent<RectTransform>().rect.height+8;

		for( int m=0; m<unit_num; m++ )
		{
			for( int c=0; c<column_num; c++ )
			{
				GameObject newObj = (GameObject)Instantiate (prefabScrollUnit);
				buttonLogo[m*column_num+c] = newObj.GetComponent<Button> ();
				buttonLogo[m*column_num+c].onClick.AddListener (() => OnSelectLogo ());

				rectTrLogo[m*column_num+c] = newObj.GetComponent<RectTransform> ();
				newObj.transform.SetParent (rectTrScrollLayer.transform);
				rectTrLogo[m*column_num+c].sizeDelta = new Vector2(unit_height,unit_height);
				rectTrLogo[m*column_num+c].localScale = Vector3.one;
			}
		}
	}

	void updateScrollListUnit(int idx, int main_idx) {
		if (main_idx < total_item_num) {
			for (int c = 0; c < column_num; c++) {

				// Only logo numbers below 200 are shown, so the last row holds logos 196 to 199
				// and its remaining buttons are hidden. Logo number n loads the sprite with index
				// n - 1.
				if (((main_idx * column_num) + c + 1) < 200) {
					buttonLogo [(idx * column_num) + c].gameObject.SetActive (true);
					buttonLogo [(idx * column_num) + c].transform.FindChild ("Image").GetComponent<Image> ().sprite = Resources.Load<Sprite>("Sprite/Logo/logo_" + ((main_idx * column_num) + c).ToString());
					buttonLogo [(idx * column_num) + c].gameObject.name = "" + ((main_idx * column_num) + c+1);
				} else {
					buttonLogo [(idx * column_num) + c].gameObject.SetActive (false);
				}
			}

		} else {
			for( int i=0; i<column_num; i++ )
			{
				buttonLogo[(idx*column_num)+i].gameObject.SetActive(false);
			}
		}
	}

	void updateScrollList() {
		for( int i=0; i<unit_num; i++ )
		{
			int main_item_idx = i + start_main_idx;
			int idx = (main_item_idx % unit_num);

			updateScrollListUnit (idx, main_item_idx);
		}

		Vector2 size = rectTrScrollLayer.sizeDelta;
		// The content height is 15 rows. The layer is then moved by half its height increase,
		// which keeps the top edge in place when its pivot is centred.
		rectTrScrollLayer.sizeDelta = new Vector2 (rectTrScrollLayer.sizeDelta.x, (total_item_num+1)*unit_height);
		rectTrScrollLayer.anchoredPosition = new Vector2(0, -(rectTrScrollLayer.sizeDelta.y-size.y)/2);
	}

	void drawScrollList() {
		int num = 0;
		foreach(RectTransform rt in rectTrLogo) {
			num = int.Parse (rt.gameObject.name);
			// The logo number alone sets the position; for the name "17", (17 - 1) % 15 = 1 gives
			// column 1 and (17 - 1) / 15 = 1 gives row 1.
			rt.anchoredPosition = new Vector2(((num-1)%column_num)*unit_height, -((num-1)/column_num)*unit_height);
		}
	}

	public void scrollViewDidScroll()
	{
		// _y is measured in pixels from the top of the content, so dividing by unit_height gives a
		// row position.
		float _y = rectTrScrollLayer.anchoredPosition.y + scroll_view_height/2;

		// When the view's lower edge passes halfway into the last pooled row, the top slot is
		// reused for the next row down. The loop stops once start_main_idx reaches the final row
		// index.
		if( (start_main_idx + unit_num < total_item_num) && ((_y + scroll_view_height)/unit_height > start_main_idx+unit_num-0.5f) )
		{
			int num = (int)((_y + scroll_view_height)/unit_height - (start_main_idx+unit_num-0.5f)) + 1;
			int i = 0;
			while( i < num ) {
				updateScrollListUnit ((start_main_idx % unit_num), (start_main_idx + unit_num));
				start_main_idx += 1;
				i++;
				if(start_main_idx == (total_item_num-1))
				{
					break;
				}
			}
			drawScrollList();

		} else if( (start_main_idx > 0) && (_y/unit_height < start_main_idx+0.5f) )
		{
			int num = (int)(start_main_idx+0.5f - _y/unit_height) + 1;
			int i = 0;
			while( i < num ) {
				start_main_idx -= 1;
				updateScrollListUnit ((start_main_idx % unit_num), start_main_idx);
				i++;
				if( start_main_idx == 0 )
				{
					break;
				}
			}
			drawScrollList();
		}
	}
}
