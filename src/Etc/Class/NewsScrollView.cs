/*
 * Shows the news list as a horizontal recycling scroller. At most five item objects exist, and the
 * name of each one ends in the index of the news entry it displays. When the content layer moves
 * past an item width, scrollViewDidScroll calls UpdateScrollList, which carries the item at one
 * end to the other end and shifts its name index by five. UpdateScrollView then refills every item
 * from SceneLoader.gl.News by parsing those indexes. OnBeginDrag records the first item's index,
 * and scrollViewDidScroll compares that index with the drag distance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class NewsScrollView : MonoBehaviour, IBeginDragHandler
{
	public GameObject		prefab_scroll_list;
	public RectTransform	scrolling_layer;
	public Text				textNoNews;

	/// <summary>
	/// Items are kept in left-to-right order, so the name index of position 0 is the first news
	/// entry on screen.
	/// </summary>
	private List<GameObject>		unit_list;
	/// <summary>
	/// This is the layer's local position at Start: drag distance is measured from its x, and
	/// ResetScrollList moves the layer back here.
	/// </summary>
	private Vector3					begin_drag_position;
	private int						start_main_idx;
	private bool					is_init_complete = false;
	private int						total_item_num;
	private const int				max_display_scroll_num = 5;
	/// <summary>
	/// This is the index of the last slot in a full five-item list, used as the far end when
	/// recycling.
	/// </summary>
	private const int				ofs = 4;

	#region PrivateVar

	private string	prefab_name = "scroll_content_";
	private int		scroll_item_distance = 300;

	#endregion PrivateVar

	#region UnityFuntion

	void Start (){
		unit_list = new List<GameObject>();
		begin_drag_position = scrolling_layer.localPosition;
		if (SceneLoader.gl == null) {
			total_item_num = 0;
		} else {
			total_item_num = SceneLoader.gl.NewsNum;
		}
		StartCoroutine (InitScrollList ());
	}

	IEnumerator InitScrollList(){
		yield return new WaitForSeconds (0.01f);
		for (int i = 0; i < max_display_scroll_num; i++) {
			// Creates at most five items, one per entry: three news entries give three objects,
			// and with no news the list stays empty.
			if (i >= total_item_num) break;
			GameObject obj = Instantiate (prefab_scroll_list) as GameObject;
			unit_list.Add (obj);
		}
		ResetScrollList();
	}

	private void ResetScrollList() {
		if( total_item_num == 0 ) textNoNews.enabled = true;
		else textNoNews.enabled = false;

		// The width covers every entry, not just the pooled items: 12 entries at 300 each give a
		// 3600-wide layer.
		scrolling_layer.sizeDelta = new Vector2(total_item_num * scroll_item_distance, 420);
		scrolling_layer.localPosition = new Vector3(begin_drag_position.x, begin_drag_position.y, 0);

		Vector3 pos = scrolling_layer.position;
		int idx = 0;

		foreach (GameObject obj in unit_list) {
			obj.transform.name = string.Format("{0}{1}", prefab_name, idx);
			obj.transform.SetParent(scrolling_layer.transform);
			RectTransform rtm = obj.GetComponent<RectTransform>();
			rtm.localScale = Vector3.one;
			rtm.position = pos;
			// Each item starts at the layer's origin and is pushed right by its index, so the
			// items sit at 0, 300, 600, 900 and 1200.
			rtm.localPosition = new Vector3(rtm.localPosition.x + (idx * scroll_item_distance), rtm.localPosition.y, 0);
			idx++;
		}

		start_main_idx = 0;
		is_init_complete = true;
		UpdateScrollView();
	}

	private void UpdateScrollView() {
		if( is_init_complete != true ) return;
		foreach (GameObject icon in unit_list) {
			NewsUnit newsUnit = icon.GetComponent<NewsUnit>();

			// Get index.
			int targetIndex = int.Parse(icon.name.Replace(prefab_name, string.Empty));
			int msgIndex = SceneLoader.gl.News[targetIndex].msg_index;

            // Set New Mark.
            if (SceneLoader.gl.News[targetIndex].turn >= SceneLoader.gl.TurnNum) newsUnit.newMark.enabled = true;
            else newsUnit.newMark.enabled = false;

            // Set Turn Text.
            newsUnit.textNewsDate.text = string.Format("{0}.{1:00}", 1960 + SceneLoader.gl.News[targetIndex].turn / 12, SceneLoader.gl.News[targetIndex].turn % 12 + 1);
			newsUnit.textNewsTitle.text = SceneLoader.gl.NewsTitle[msgIndex];

            // The message index picks the text arguments and the images. An index that matches no
            // branch leaves the item's earlier text and sprites as they were.
            if (msgIndex == 0 || msgIndex == 1 || msgIndex == 2) {
				newsUnit.textNewsText.text = string.Format (SceneLoader.gl.NewsContent [msgIndex], SceneLoader.gl.PlaneInfo [SceneLoader.gl.News [targetIndex].arg [0]].name);
				if( msgIndex == 2 ) newsUnit.imageAirplane.enabled = false;
				else {
					newsUnit.imageAirplane.enabled = true;
					newsUnit.imageAirplane.sprite = Resources.Load<Sprite>( string.Format("Sprite/Airplane/{0}", SceneLoader.gl.PlaneInfo [SceneLoader.gl.News [targetIndex].arg [0]].name) );
				}
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}",msgIndex) );
			}
            else if (msgIndex == 4 || msgIndex == 5 || msgIndex == 6 || msgIndex == 7) {
                // arg[0] is a city, and its country picks the country name; arg[1] % 12 selects
                // the month name.
                newsUnit.textNewsText.text = string.Format(SceneLoader.gl.NewsContent[msgIndex], SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].name, SceneLoader.gl.CountryName[SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].country], SceneLoader.gl.MonthName[SceneLoader.gl.News[targetIndex].arg[1] % 12]);
                newsUnit.imageAirplane.enabled = false;
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}",msgIndex) );
            }
            else if (msgIndex == 8 || msgIndex == 9 || msgIndex == 10 || msgIndex == 11) {
                newsUnit.textNewsText.text = SceneLoader.gl.NewsContent[msgIndex];
                newsUnit.imageAirplane.enabled = false;
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}",msgIndex) );
            }
			else if (msgIndex == 12) {
				newsUnit.textNewsText.text = string.Format(SceneLoader.gl.NewsContent[msgIndex], SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].name, SceneLoader.gl.CountryName[SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].country]);
				newsUnit.imageAirplane.enabled = false;
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}",msgIndex) );
			}
			else if (msgIndex == 13) {
				newsUnit.textNewsText.text = string.Format(SceneLoader.gl.NewsContent[msgIndex], SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].name,SceneLoader.gl.CountryName[SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].country]);
				newsUnit.imageAirplane.enabled = false;
				// The picture depends on the airport's level: message 13 at level 2 loads
				// Sprite/News/news13_2.
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}_{1}",msgIndex,SceneLoader.gl.AirportInfo[SceneLoader.gl.News[targetIndex].arg[0]].level) );
			}
			else if (msgIndex == 14) {
				newsUnit.textNewsText.text = string.Format(SceneLoader.gl.NewsContent[msgIndex], SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].name, SceneLoader.gl.AirportInfo[SceneLoader.gl.News[targetIndex].arg[0]].name);
				newsUnit.imageAirplane.enabled = false;
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}_{1}",msgIndex,SceneLoader.gl.AirportInfo[SceneLoader.gl.News[targetIndex].arg[0]].level) );
			}
			else if (msgIndex == 16 || msgIndex == 17) {
				// arg[2] selects the company, and arg[0] and arg[1] select two cities.
				newsUnit.textNewsText.text = string.Format(SceneLoader.gl.NewsContent[msgIndex], SceneLoader.gl.CompanyName[SceneLoader.gl.News[targetIndex].arg[2]] ,SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].name,SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[1]].name);
				newsUnit.imageAirplane.enabled = false;
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}",msgIndex) );
			}
            else if (msgIndex == 18 || msgIndex == 19 || msgIndex == 20) {
				newsUnit.textNewsText.text = string.Format(SceneLoader.gl.NewsContent[msgIndex], SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[0]].name, SceneLoader.gl.City[SceneLoader.gl.News[targetIndex].arg[1]].name);
                newsUnit.imageAirplane.enabled = false;
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}",msgIndex) );
            }
            else if (msgIndex == 21 || msgIndex == 22) {
				newsUnit.textNewsText.text = string.Format(SceneLoader.gl.NewsContent[msgIndex], SceneLoader.gl.CompanyName[SceneLoader.gl.News[targetIndex].arg[0]]);
                newsUnit.imageAirplane.enabled = false;
				newsUnit.imageNews.sprite = Resources.Load<Sprite>( string.Format("Sprite/News/news{0}",msgIndex) );
            }
        }
	}

	/// <summary>
	/// Moves the item at first_idx next to the one at last_idx, renames it five entries ahead or
	/// behind, and moves it to the matching end of unit_list. For example, with names 0..4 a call
	/// of (0, 4) puts item 0 300 to the right of item 4 and renames it scroll_content_5, so the
	/// list then reads 1..5.
	/// </summary>
	void UpdateScrollList(int first_idx, int last_idx){
		int move_dir; // 1은 -왼쪽으로, -1은 +오른쪽으로
		if (first_idx < last_idx)
			move_dir = 1;
		else if (first_idx > last_idx)
			move_dir = -1;
		else
			return;

		Vector3 targetPos = unit_list [last_idx].GetComponent<RectTransform> ().localPosition;
		unit_list [first_idx].GetComponent<RectTransform> ().localPosition = new Vector3 (targetPos.x + (move_dir * scroll_item_distance), targetPos.y, 0);

		string old_name = unit_list [first_idx].transform.name;
		int old_num = int.Parse (old_name.Replace (prefab_name, string.Empty));
		int new_num = old_num + (move_dir * max_display_scroll_num);
		unit_list [first_idx].transform.name = string.Format ("{0}{1}", prefab_name, new_num);

		GameObject tempObj = unit_list [first_idx];
		unit_list.RemoveAt (first_idx);
		if (first_idx < last_idx)
			unit_list.Add (tempObj);
		else 
			unit_list.Insert (0, tempObj);

		UpdateScrollView ();
	}
	#endregion UnityFunction

	#region Event

	public void OnBeginDrag (PointerEventData ev) {
		// With five or fewer entries, every entry already has its own item, so no recycling index
		// is tracked.
		if (total_item_num <= max_display_scroll_num) return;
		start_main_idx = int.Parse (unit_list[0].transform.name.Replace (prefab_name, string.Empty));
	}

	public void scrollViewDidScroll () {
		if (scroll_item_distance == 0)
			return;
		Vector3 pos = scrolling_layer.localPosition;
		// Gives the distance dragged left, in item widths: a layer that moved from x 0 to -750
		// gives 2.5.
		float moveDist = (begin_drag_position.x - pos.x) / scroll_item_distance;
		// Forward case: with 12 entries, start 0 and moveDist 2.5, the test 2.5 > 1 holds, so
		// (int)2.5 - 0 = 2 items are recycled and start_main_idx becomes 2. A total above five
		// also means unit_list holds the five items that index ofs needs.
		if (start_main_idx + max_display_scroll_num< total_item_num && moveDist > start_main_idx + 1) {
			int repeatNo = (int)moveDist - start_main_idx;
			for(int count = 0 ; count < repeatNo ; count++) {
				UpdateScrollList (0, ofs); //nextIndex
				start_main_idx = int.Parse (unit_list [0].transform.name.Replace (prefab_name, string.Empty));
				// Stops once the last item shows the final entry, so no name index reaches
				// total_item_num.
				if (start_main_idx + max_display_scroll_num >= total_item_num) 
					break;
			}
		}
		else if (start_main_idx > 0 && moveDist < start_main_idx) {
			// Backward case: with start 2 and moveDist 0.5, 2 - 0 = 2 items move from the right
			// end to the left.
			int repeatNo = start_main_idx - (int)moveDist;
			for (int count = 0; count < repeatNo; count++) {
				UpdateScrollList (ofs, 0);
				start_main_idx = int.Parse (unit_list [0].transform.name.Replace (prefab_name, string.Empty));
				if (start_main_idx <= 0)
					break;
			}
		}
	}
	#endregion Event
}
