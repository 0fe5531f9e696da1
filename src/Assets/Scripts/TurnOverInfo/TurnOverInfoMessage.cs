/*
 * Drives a recycling scroll list: a fixed pool of ten rows under scrolling_layer, each row storing
 * its item index in its name as "scroll_content_" plus the index. Start fills the pool, stacks the
 * rows one scroll_item_distance apart, hides rows whose index is at or beyond total_item_num, and
 * sets the localized title. When the layer scrolls, scrollViewDidScroll turns its offset into a
 * row count. It then calls UpdateScrollList, which moves the row at one end of unit_list to the
 * other end and renames it, so unit_list stays in display order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TurnOverInfoMessage : MonoBehaviour {

	private const string prefab_name = "scroll_content_";
	private const int max_display_scroll_num = 10;
	/// <summary>
	/// Gap added below each row when spacing rows.
	/// </summary>
	private const int ofs = 6;
	
	private Global gl;
	
	public Text textTitle;
	
	public GameObject prefab_scroll_list;
	public GameObject scrolling_layer;
	public GameObject scroll_bar;
	
	[HideInInspector]
	private int total_item_num = 0;	// total item number
	private List<GameObject> unit_list;
	private Vector3 begin_drag_position;
	private int start_main_idx;

	private bool is_init_complete;
	private int scroll_item_distance;
	
	private GameObject selected_button;
	
	private bool isInit;
	
	void Start () {
		
		gl = GameObject.FindWithTag("Global").GetComponent<Global>();
		unit_list = new List<GameObject>();
		begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;
		// Row pitch is the row height plus ofs, so a 60-high row gives 66.
		scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;

		// The order matters: InitScrollList must fill unit_list and set is_init_complete before
		// rows are laid out and before UpdateScrollView will do anything.
		InitScrollList();
		ResetScrollList();
		UpdateScrollView ();
		
		udpateView();
	}

	// title
	void udpateView(){
		
		Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "turnoverinfo_" + gl.Language);
		textTitle.text = lang.getString("title");
	}

	void InitScrollList(){
		// Without a prefab the pool stays empty and is_init_complete stays false, so later updates
		// are skipped.
		if(prefab_scroll_list == null) return;
		// create the units
		for(int i = 0; i < max_display_scroll_num; i ++)
		{
			GameObject obj = (GameObject)Instantiate(prefab_scroll_list);
			obj.SetActive(true);
			unit_list.Add(obj);
		}
		start_main_idx = 0;
		is_init_complete = true;
	}
	
	void ResetScrollList(){
		// calculate layer position
		RectTransform recttrans = scrolling_layer.gameObject.GetComponent<RectTransform>();
		// The content height covers every item, total_item_num times the row pitch.
		recttrans.sizeDelta = new Vector2(recttrans.rect.width, (float)total_item_num * scroll_item_distance);
		
		scrolling_layer.GetComponent<RectTransform>().localPosition = new Vector3(begin_drag_position.x, begin_drag_position.y, 0); 
		
		Vector3 pos = scrolling_layer.GetComponent<RectTransform>().position;
		
		int cnt = 0;
		foreach(GameObject cur_obj in unit_list) {
			cur_obj.transform.name = prefab_name + cnt.ToString();
			cur_obj.transform.SetParent(scrolling_layer.transform);
			
			RectTransform recttrans2 = cur_obj.GetComponent<RectTransform>();
			recttrans2.localScale = Vector3.one;
			recttrans2.position = pos;			
			// Each row is first placed at the layer's position and then shifted down cnt pitches,
			// so row 3 sits 198 below row 0 when the pitch is 66.
			recttrans2.localPosition = new Vector3(recttrans2.localPosition.x, recttrans2.localPosition.y-cnt*scroll_item_distance, 0); 
			cnt++;
		}
	}
	
	// applying the change of total item number
	public void UpdateScrollView(){
		
		if(!is_init_complete)
			return;
		
		foreach(GameObject cur_obj in unit_list) {
			
			TurnOverInfoUnit unit = cur_obj.GetComponent<TurnOverInfoUnit>();
			
			if(gl != null) {
				
				// The item index comes from the row's name, which UpdateScrollList rewrites as
				// rows are recycled.
				int item_idx = int.Parse(cur_obj.transform.name.Replace(prefab_name, string.Empty));
				
				if(item_idx < total_item_num) {
					cur_obj.SetActive(true);
				}
				else{
					cur_obj.SetActive(false);
				}
			}
			
		}
	}
	
	/// <summary>
	/// first_idx and last_idx are positions in unit_list. The row at first_idx is moved one pitch
	/// past the row at last_idx and renamed ten items further on (dir 1) or back (dir -1), so a row
	/// named 0 becomes 10. Equal indices do nothing.
	/// </summary>
	void UpdateScrollList(int first_idx, int last_idx)
	{
		int dir;
		if(first_idx < last_idx)
		{
			dir = 1;
		}
		else if(first_idx > last_idx)
		{
			dir = -1;
		}
		else
		{
			return;
		}
		
		Vector3 cur_pos = unit_list[last_idx].GetComponent<RectTransform>().localPosition;
		unit_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(cur_pos.x, cur_pos.y - dir * scroll_item_distance, 0);
		
		// update name
		string name = unit_list[first_idx].transform.name;
		
		int idx = int.Parse((name.Replace(prefab_name, string.Empty)));
		int new_idx = idx + dir * max_display_scroll_num;
		unit_list[first_idx].transform.name = prefab_name + new_idx.ToString();
		
		// update unit list
		GameObject tobj = unit_list[first_idx];
		// Moving the recycled row to the end or the front keeps unit_list ordered top to bottom,
		// which scrollViewDidScroll relies on when it reads unit_list[0].
		unit_list.RemoveAt(first_idx);
		if(first_idx < last_idx) {
			unit_list.Add(tobj);
		}
		else {
			unit_list.Insert(0, tobj);
		}
		// update item info
		UpdateScrollView();
	}
	
	// move_distance를 더해주면 일정한 인덱스값이 나오기 때문에 dID_begin_drag posY를 클릭한 순간에서의 값으로 정했다.
	// 만일, 아이템의 수에 제한을 두고 싶을 경우에는 (int)idx 에 강제 제한을 더한다.
	public void scrollViewDidScroll(){
		
		// division by zero
		if(scroll_item_distance == 0)
			return;
		
		float move_distance = scrolling_layer.GetComponent<RectTransform>().localPosition.y;
		// This gives the distance scrolled, in rows. For example, a layer moved up 200 with a
		// pitch of 66 gives 3.03.
		float idx = (move_distance - begin_drag_position.y) / scroll_item_distance;
		
		// Rows move forward only while items remain beyond the ten shown and the offset is more
		// than one row past start_main_idx.
		if(start_main_idx + max_display_scroll_num < total_item_num && idx > start_main_idx + 1) {
			// For example, idx 3.03 with start_main_idx 0 recycles three rows.
			int move_cnt = (int)idx - start_main_idx;
			for(int i = 0; i < move_cnt; ++i) {
				// 9 is the last slot of the ten-row pool, so the top row moves below the bottom
				// row.
				UpdateScrollList(0, 9);
				// The first row's name gives the new first visible index, and the loop stops once
				// the window reaches the last item.
				start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
				
				if(start_main_idx + max_display_scroll_num >= total_item_num)
					break;
			}
		}
		else if(start_main_idx > 0 && idx < start_main_idx) {
			// Scrolling back recycles the bottom row to the top until the offset is covered or
			// index 0 is reached.
			int move_cnt = start_main_idx - (int)idx;
			for(int i = 0; i < move_cnt; ++i) {
				UpdateScrollList(9, 0);
				start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
				
				if(start_main_idx <= 0)
					break;
			}
		}
	}
}
