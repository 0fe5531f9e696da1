/*
 * Shows search results in a vertical list by reusing a fixed pool of buttons instead of making one
 * per result. Each pooled button's name is the prefab name plus a result index, and that suffix is
 * the only link from a button to its entry in search_index_list. ResetScrollList lays out the pool
 * and numbers it from zero. The drag handlers measure how far the content has moved and call
 * UpdateScrollList to move buttons from one end to the other and renumber them, and UpdateView
 * rewrites the labels from the names. OnTouchButton reads the tapped button's name, starts the
 * camera move and hides this view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

public class CitySearchScrollView : BaseObject, IEventSystemHandler, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
	private const float SCROLL_VIEW_WIDTH = 200.0F;
    public enum SEARCH_CATEGORY
    {
        SEARCH_AIRPORT_NAME = 0,
        SEARCH_AIRPORT_CODE = 1,
    }

    public RectTransform _rectTransform;
	public GameObject scrolling_layer;
	/// <summary>
	/// Kept in on-screen order: UpdateScrollList moves a button to the end or the front of this
	/// list as it moves it on screen, so item_list[0] holds the lowest result index.
	/// </summary>
	public List<GameObject> item_list;
    [HideInInspector]
    public List<int> search_index_list;

	private string prefab_name = "ButtonCity";

	private Vector2 begin_scroll_view_rect;
	private Vector3 begin_drag_position;

	/// <summary>
	/// The step by which a recycled button's index changes; indices stay contiguous only when
	/// item_list holds exactly this many buttons.
	/// </summary>
	private int max_display_scroll_num = 17;
	private int total_item_num;
	private int ofs;
	/// <summary>
	/// Row height in pixels; the content height is total_item_num times this, so 40 results give
	/// 1360.
	/// </summary>
	private int scroll_item_distance = 34;
	private int start_main_idx;
    private int search_category = 0;

    public int SearchCategory
    {
        get { return search_category; }
        set { search_category = value; }
    }

	protected override void Awake()
	{
		base.Awake();
	
		// The content's starting local position is the zero point for drag offsets in OnDrag, and
		// the place ResetScrollList returns the content to.
		begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;		
		begin_scroll_view_rect = new Vector2(SCROLL_VIEW_WIDTH, 500.0f);
	}
	
	public void ResetScrollList(int item_num, List<int> idx_list)
	{
		total_item_num = item_num;
        search_index_list = idx_list;

        // Reset totally scrolling view item list
		RectTransform scrolling_rect = scrolling_layer.GetComponent<RectTransform>();
		scrolling_rect.sizeDelta = new Vector2(SCROLL_VIEW_WIDTH, (float)(total_item_num * scroll_item_distance));
		scrolling_rect.localPosition = new Vector3(this.begin_drag_position.x, this.begin_drag_position.y, 0.0f);
		scrolling_rect.anchoredPosition = new Vector2(100.0f, scrolling_rect.anchoredPosition.y);
	
        // Reset child item list
		Vector3 begin_postion = scrolling_layer.GetComponent<RectTransform>().position;
		int child_idx = 0;
		foreach (GameObject element in item_list) {
			element.transform.name = this.prefab_name + child_idx.ToString();
			element.transform.SetParent(scrolling_layer.transform);
			RectTransform rect = element.GetComponent<RectTransform>();
			rect.localScale = Vector3.one;
			
			// Each button is first placed at the content's origin and then moved down by its local
			// y, so button 2 ends up 68 pixels below button 0.
			rect.position = begin_postion;
			rect.localPosition = new Vector3(scrolling_rect.localPosition.x, rect.localPosition.y - this.ofs - (child_idx) * scroll_item_distance, 0);
			rect.anchoredPosition = new Vector2(100.0f, rect.anchoredPosition.y);
			child_idx++;
		}

		start_main_idx = 0;
        for (int i = 0; i < item_list.Count; i++)
            item_list[i].SetActive(true);

		// Up to 14 results fit without scrolling, so the viewport shrinks to the content height.
		// The drag handlers rotate buttons only above max_display_scroll_num results, so 15 to 17
		// results scroll but are never recycled.
		if (total_item_num <= 14) {
			// Disalbe scroll rect
			this.GetComponent<ScrollRect>().enabled = false;

            for (int i = total_item_num; i < item_list.Count; i++)
                item_list[i].SetActive(false);

			_rectTransform.sizeDelta = new Vector2(begin_scroll_view_rect.x, scrolling_rect.rect.height);
		} else {
			// Enable scroll rect
			this.GetComponent<ScrollRect>().enabled = true;
			_rectTransform.sizeDelta = begin_scroll_view_rect;
		}

        UpdateView();
	}
	
	private void UpdateView()
	{		
		int i = 0;
		foreach (GameObject element in this.item_list) {
			if (gl == null)
				break;
			if (!element.activeSelf)
				break;
			if (i >= total_item_num)
				break;
			// The name suffix must be an integer, as ResetScrollList and UpdateScrollList set it.
			int idx = int.Parse(element.name.Replace(this.prefab_name, string.Empty));
            if (search_category == 0)
                element.GetComponent<CitySearchContentPointer>().nation_name.text = "  " + gl.City[search_index_list[idx]].name;
            else if (search_category == 1)
                element.GetComponent<CitySearchContentPointer>().nation_name.text = "  " + gl.AirportInfo[search_index_list[idx] / 10].code;
            i++;
		}
	}

	/// <summary>
	/// Moves the button at first_idx one row past the one at last_idx, down when first_idx is
	/// smaller, and shifts its index by max_display_scroll_num. For example, button 0 goes under
	/// button 16 and becomes 17.
	/// </summary>
	private void UpdateScrollList(int first_idx, int last_idx)
	{
		int update_dir_gap;
	
		if (first_idx < last_idx)
			update_dir_gap = 1;
		else if (first_idx > last_idx)
			update_dir_gap = -1;
		else
			return;
		
		Vector3 ref_pos = item_list[last_idx].GetComponent<RectTransform>().localPosition;
		item_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(ref_pos.x, ref_pos.y - update_dir_gap * this.scroll_item_distance, 0.0f);
		
		string org_name = item_list[first_idx].transform.name;
		int old_idx = int.Parse(org_name.Replace(this.prefab_name, string.Empty));
		int new_idx = old_idx + update_dir_gap * max_display_scroll_num;
		item_list[first_idx].transform.name = this.prefab_name + (new_idx).ToString();
		
		GameObject ptr = item_list[first_idx];
		item_list.RemoveAt(first_idx);

		if (first_idx < last_idx)
			item_list.Add(ptr);
		else
			item_list.Insert(0, ptr);
		
		this.UpdateView();
	}

	public void OnBeginDrag(PointerEventData ev) 
	{
		if (total_item_num <= max_display_scroll_num)
			return;
		
		start_main_idx = int.Parse(item_list[0].transform.name.Replace(prefab_name, string.Empty));	
	}

	public void OnDrag(PointerEventData ev) 
	{
		if (scroll_item_distance == 0)
			return;
		if (total_item_num <= max_display_scroll_num)
			return;

		Vector3 after_pos = scrolling_layer.GetComponent<RectTransform>().localPosition;
		// Rows scrolled since the reset: 110 pixels above the start gives 110 / 34, about 3.2.
		float num_scroll_item = (after_pos.y - this.begin_drag_position.y) / scroll_item_distance;

		// Recycling down waits until the scroll passes start_main_idx + 1, which leaves a spare
		// row above, and it stops at the last result. From start 0 at 3.2 rows, three buttons move
		// to the bottom.
		if ((start_main_idx + max_display_scroll_num < total_item_num) && (num_scroll_item > start_main_idx + 1)) {
			int rotate_num = (int) num_scroll_item - start_main_idx;
			for (int i = 0; i < rotate_num; i++) {
				UpdateScrollList(0, max_display_scroll_num - 1);
				start_main_idx = int.Parse(item_list[0].transform.name.Replace(prefab_name, string.Empty));
				if (start_main_idx + max_display_scroll_num >= total_item_num)
					break;
			}
		} else if ((start_main_idx > 0) && (num_scroll_item < start_main_idx)) {
			int rotate_num = start_main_idx - (int) num_scroll_item;
			for (int i = 0; i < rotate_num; i++) {
				UpdateScrollList(max_display_scroll_num - 1, 0);
				start_main_idx = int.Parse(item_list[0].transform.name.Replace(prefab_name, string.Empty));
				if (start_main_idx <= 0)
					break;
			}
		}
	}

	public void OnEndDrag(PointerEventData ev) 
	{
		if (total_item_num <= max_display_scroll_num)
			return;
		// Runs one more pass with the position at release.
		OnDrag(ev);
	}

	public void OnTouchButton()
	{
		int idx = int.Parse(EventSystem.current.currentSelectedGameObject.name.Replace(prefab_name, string.Empty));	
        int city_index = 0;
        if (search_category == 0)
            city_index = search_index_list[idx];
        else if (search_category == 1)
            city_index = search_index_list[idx] / 10;

        if (gl.SelectedCity != city_index)
        {
            gl.PlaySound_SelectCity();
            Vector3 selected_pos = SceneLoader.Pmgr.GetCityPostion(city_index);
            float degree = Vector3.Angle(Quaternion.LookRotation(-selected_pos).eulerAngles, SceneLoader.Cmgr.transform.eulerAngles);
            // An angle of 30 gives 6, which is clamped to 2, so the field-of-view call gets 6 / 2
            // = 3.
            float speed = Mathf.Clamp(degree / 5.0f, 0.8f, 2.0f);
            SceneLoader.Cmgr.SetRotateAnimation(city_index, speed);
            // Alternates between 5 and 6; the cast truncates, so 5.9 counts as 5.
            if ((int)Camera.main.fieldOfView == 5)
                SceneLoader.Cmgr.SetFieldOfViewAnimation(6, 6 / speed);
            else
                SceneLoader.Cmgr.SetFieldOfViewAnimation(5, 6 / speed);

            if (gl.CompanyIndex == 0)
            {
                SceneLoader.Pmgr.TouchCitySymbol(city_index);
                if (search_category == 1)
                {
                    SceneLoader.Pmgr.OnTouchAirportInfoPanel(search_index_list[idx] % 10);
                }
            }
        }
        
		this.gameObject.SetActive(false);
    }
}
