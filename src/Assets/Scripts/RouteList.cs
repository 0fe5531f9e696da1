/*
 * Shows one company's routes as a list that can be sorted and filtered, using a fixed pool of rows
 * that are reused as the list scrolls. Awake filters gl.Route into route[] (SetRouteArray), ranks
 * those entries into gl.ItemOrder (GetOrder) and fills the header (UpdateView). The Init coroutine
 * then builds the row pool, and UpdateScrollView fills each row from the route whose rank equals
 * that row's display index. Rows are named by display index, and scrolling, selection and the jump
 * to route management all parse that index back out of the name. Sort, type, cargo and fare
 * buttons rerun the filter, rank and redraw chain, and gl fields keep the sort and scroll state
 * between openings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Etc.Classes.Lang;

/// <summary>
/// Any change to the filters or the ranking must run SetRouteArray, then GetOrder, then UpdateView
/// and UpdateScrollView in that order, because each step reads what the step before it produced.
/// </summary>
public class RouteList : NetworkObject
{
	/// <summary>
	/// Size of the row pool. The 16 row objects are created once and then moved around, so the rows
	/// on screen always cover 16 display indices starting at start_main_idx.
	/// </summary>
	private const int max_display_scroll_num = 16;				// 스크롤에 표시되는 최대 라인 수

	/// <summary>
	/// Help lays these labels out from left to right. Each entry needs a Text component as well as
	/// a RectTransform, because Help reads its preferredWidth.
	/// </summary>
	public GameObject[] imageTooltip = new GameObject[9];
	/// <summary>
	/// Awake fills entries 0 to 6 from the sort tooltips; UpdateView also rewrites the entry at
	/// SORT_BY.CLASSIFY.
	/// </summary>
	public Text[] textTooltip = new Text[7];

	public GameObject groupTooltip;
	public Text textTitle;
	public Text textRouteListType;
	public Text textRouteType;
	public Text textRouteNum;
	public Text textSchedule;
	public Text textFare;
	public Button buttonAllRouteSet;
	public Button buttonPassenger;
	public Button buttonCargo;
	public Button buttonFare;
	public Button buttonSchedule;
	/// <summary>
	/// Tab k stands for sort key k+1. UpdateView therefore highlights buttonSort[RouteListSortBy -
	/// 1], and sort key 0 highlights no tab.
	/// </summary>
	public Button[] buttonSort = new Button[7];
	/// <summary>
	/// Trend arrows, indexed by the result of a comparison: 0 when the current value is lower than
	/// the earlier one, 1 when higher, 2 when equal.
	/// </summary>
	public Sprite[] spriteUpDown;
	public Sprite[] spriteTab = new Sprite[2];
	public Sprite[] spritePassenger;
	public Sprite[] spriteCargo;
	/// <summary>
	/// Indexed directly by a route's stop_over value. Only entries 1 and 2 are read, for the first
	/// and the second leg of a stopover.
	/// </summary>
	public Sprite[] spriteStopOver = new Sprite[3];
	/// <summary>
	/// Row background: entry 0 for a normal row, entry 1 for the highlighted row.
	/// </summary>
	public Sprite[] spriteBar = new Sprite[2];
	public Sprite[] spriteClassify = new Sprite[2];

	/// <summary>
	/// Spacing added to the prefab height to give scroll_item_distance. That stride is the gap
	/// between rows and the unit in which scrolling is measured.
	/// </summary>
	private const int ofs = 6;								// Distance between scroll

	/// <summary>
	/// Indices into gl.Route[gl.CompanyIndex] for the routes that pass the current filters, packed
	/// from 0 to total_item_num - 1. gl.ItemOrder[i] holds the rank of filtered position i.
	/// </summary>
	private int[] route = new int[3000];

	private Lang lang_mgr;
	/// <summary>
	/// Each row is named with this prefix plus its display index, e.g. scroll_content_15. Several
	/// methods parse the number back out, so the prefix and the naming must stay in step.
	/// </summary>
	private string prefab_name = "scroll_content_";		// Scroll prefab name

	const int ASCII_FONT_SIZE	= 25;
	const int UNICODE_FONT_SIZE = 22;
	
	/// <summary>
	/// The row pool in on-screen order. Element 0 is the top row, and its name holds
	/// start_main_idx.
	/// </summary>
	private List<GameObject> unit_list;					// Retains game prefab
	public GameObject prefab_scroll_list;				// Game prefab
	public GameObject scrolling_layer;					// ScrollView

	/// <summary>
	/// Set by ResetScrollList; until then UpdateScrollView returns without drawing.
	/// </summary>
	bool is_init_complete = false;							// Initial loading complete
	int  total_item_num = 0;								// 전체 셀 개수
	int  start_main_idx = 0;								// 현재 스크롤의 시작 인덱스
	int  scroll_item_distance = 0;							// 한개의 셀 높이
	/// <summary>
	/// Position of the content right after the Init wait. Scroll offsets are measured from here,
	/// and ResetScrollList moves the content back to it.
	/// </summary>
	Vector3 begin_drag_position;							// 상대 좌표 맞춤
	int font_size = UNICODE_FONT_SIZE;
	/// <summary>
	/// Display index to highlight again after returning to this list; -1 means none.
	/// SetScrollViewPos restores it, and choosing a new row clears it.
	/// </summary>
	int touched_idx = -1;									// 눌러진 셀
	GameObject selected_button;								// 처음 로딩된 이후 눌러진 셀

	Vector2 touch_pos = Vector2.zero;						// 터치의 시작 위치
	Vector2 past_touch_pos = Vector2.zero;					// 지나간 위치
	/// <summary>
	/// Total finger movement since the touch began. TouchEnded treats the release as a tap only
	/// when both axes stay under touch_offset.
	/// </summary>
	Vector2 touch_vec = Vector2.zero;						// 지나간 위치로부터의 거리
	float touch_offset = 12;								// 터치 오프셋. 가짜 터치를 막기 위한 방편

	bool tooltip = false;
	/// <summary>
	/// 0 shows raw fares and 1 shows fares as ratios of the basic fare. The value is stored under
	/// the FARE_TYPE preference.
	/// </summary>
	int fare_type = 0;
	/// <summary>
	/// UpdateView compares this with total_item_num to decide whether to disable the all-route
	/// button. SetRouteArray resets it to zero and no line in this class raises it, so the check
	/// matches an empty list.
	/// </summary>
	int codeshare_slave_num = 0;
	/// <summary>
	/// Set by SetView. Init reads it once to decide whether to restore the saved scroll offset.
	/// </summary>
	bool is_set_view = false;

	/// <summary>
	/// Prepares the data first: localized labels, the filter, the ranking and the header all exist
	/// before the row pool does. UpdateScrollView is therefore left to Init.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		lang_mgr = new Lang("language", "routelist_" + gl.Language.ToString ());

		// English, Spanish and Japanese use the larger city font (25); every other language uses
		// 22.
		font_size = UNICODE_FONT_SIZE;
		if (gl.Language == (int)LANG.ENG ||
            gl.Language == (int)LANG.ES ||
            gl.Language == (int)LANG.JA)
		{
			font_size = ASCII_FONT_SIZE;
		}

		textTitle.text = lang_mgr.getString ("route_list");
		textSchedule.text = lang_mgr.getString ("schedule");
		textFare.text = lang_mgr.getString ("fare");

		for (int i=0; i<7; i++)
		{
			textTooltip [i].text = lang_mgr.getString ("button_sort_"+i);
		}

		buttonPassenger.transform.FindChild ("Text").GetComponent<Text> ().text = lang_mgr.getString ("cargo_type_0");
		buttonCargo.transform.FindChild ("Text").GetComponent<Text> ().text = lang_mgr.getString ("cargo_type_1");



		// Set var
		InitData ();
		SetRouteArray ();
		// Must run after SetRouteArray, because the ranking covers only the first total_item_num
		// filtered entries.
		GetOrder (gl.RouteListSortBy);

		UpdateView ();
		groupTooltip.gameObject.SetActive (false);

		// When opened from an airport view, the list is limited to that airport and the all-route
		// button is hidden.
		if (gl.IsRouteListFromAirport)
		{
			buttonAllRouteSet.gameObject.SetActive (false);
		}
		Route.FindCompetitorRoute ();

      
		// Init builds the row pool a moment later; no row can be drawn before that.
		StartCoroutine (Init ());
	}

	/// <summary>
	/// Reads the row height and the starting content position only after a short wait.
	/// InitScrollList needs scroll_item_distance, and SetView must be called before this point for
	/// the saved offset to be restored.
	/// </summary>
	IEnumerator Init()
	{
		yield return new WaitForSeconds(0.01f);

		begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;

		// Initiate the scroll
		scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;
		// Creates the 16 rows and lays them out starting from display index 0.
		InitScrollList ();

		if (is_set_view)
		{
			// Replaces the top position that ResetScrollList just set with the saved offset.
			SetScrollViewPos();
		}
        
        
        // Update View with Data
		UpdateScrollView ();

        
	}


	// View 에서 불릴 메소드
	public void SetView()
	{
		// Has an effect only if called before the Init coroutine resumes, since Init checks the
		// flag once.
		is_set_view = true;
	}

	void SetScrollViewPos()
	{
		// Restores where the list was left. touched_idx makes Update highlight the tapped row
		// again once a row with that display index is in the pool.
		scrolling_layer.gameObject.GetComponent<RectTransform>().localPosition = new Vector3 (gl.SaveRouteListScrollOffSet.x, gl.SaveRouteListScrollOffSet.y, 0);
		touched_idx = gl.SaveRouteListScrollStartIndex;
	}

	/// <summary>
	/// The touch steps run each frame in the order began, moved, ended, so a tap's total movement
	/// is complete before TouchEnded checks it.
	/// </summary>
	void Update()
	{
        TouchBegan();
        TouchMoved();
        TouchEnded();

        // 셀을 눌러 다른 씬으로 갔다가 돌아왔을 경우
        if (touched_idx > -1 && selected_button == null)
        {
            // Looks for the pooled row whose name holds touched_idx. If no row in the window has
            // it, the search repeats every frame until one appears or touched_idx is cleared.
            foreach (GameObject obj in unit_list)
            {
                if (int.Parse(obj.transform.name.Replace(prefab_name, string.Empty)) == touched_idx)
                {
                    selected_button = obj.gameObject;
                    selected_button.GetComponent<Image>().sprite = spriteBar[1];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Only single-finger touches in their Began phase count. If Fire1 is pressed this frame on a
    /// pooled row, that row becomes the highlighted selection and the previous one goes back to
    /// normal.
    /// </summary>
    void TouchBegan()
    {
        if (Input.touchCount != 1) { return; }
        if (Input.GetTouch(0).phase != TouchPhase.Began) { return; }

        touch_pos = Input.GetTouch(0).position;

        // 새로운 항목을 선택
        if (Input.GetButtonDown("Fire1"))
        {
            foreach (GameObject obj in unit_list)
            {
               
                if (obj.gameObject == EventSystem.current.currentSelectedGameObject)
                {
                    // 이전에 선택된 항목을 원래대로
                    if (selected_button != null)
                    {
                        selected_button.GetComponent<Image>().sprite = spriteBar[0];
                    }

                    // 새로 선택한 것으로 변경
                    selected_button = EventSystem.current.currentSelectedGameObject;
                    selected_button.GetComponent<Image>().sprite = spriteBar[1];

					// 직전에 눌렀던 정보를 리셋 (중요. 필수. ScrollView 와의 연동성을 보장하기 위해.)
					touched_idx = -1;
                }
            }
        }

        // Starts a new movement total, so the tap threshold in TouchEnded measures only this
        // touch.
        touch_vec = Vector2.zero;
        past_touch_pos = touch_pos;
    }

    /// <summary>
    /// Adds each frame's finger movement to touch_vec. The total keeps its direction, so moving
    /// away and then back can add up to nearly zero.
    /// </summary>
    void TouchMoved()
    {
        if (Input.touchCount != 1) { return; }
        if (Input.GetTouch(0).phase != TouchPhase.Moved) { return; }

        touch_pos = Input.GetTouch(0).position;
        touch_vec += (touch_pos - past_touch_pos);

        if (touch_vec.magnitude == 0) { return; }

        past_touch_pos = touch_pos;
    }

    /// <summary>
    /// A release counts as a tap only when net movement is under 12 units on each axis; a drag of
    /// (5, 15), for example, is a scroll, not a tap. Only a tap on a pooled row opens the route.
    /// </summary>
    void TouchEnded()
    {
        if (Input.GetButtonUp("Fire1") && 
			Mathf.Abs (touch_vec.x) < touch_offset &&
            Mathf.Abs (touch_vec.y) < touch_offset &&
            unit_list != null &&
            EventSystem.current.currentSelectedGameObject != null )
        {
            foreach (GameObject obj in unit_list)
            {
                if (obj.gameObject == EventSystem.current.currentSelectedGameObject)
                {
                    TabList ();
                }
            }
        }
    }
    
	/// <summary>
	/// Copies the saved sort key and direction into the live settings and reads the fare display
	/// mode. PlayerPrefs.GetInt returns 0 for a key never stored, so raw fares are the default.
	/// </summary>
	void InitData()
	{
		unit_list = new List<GameObject>();

		gl.RouteListSortBy = gl.SaveRouteListSortBy;
		gl.RouteListSortUp = gl.SaveRouteListSortUp;

		fare_type		= PlayerPrefs.GetInt ("FARE_TYPE");


	}

	/// <summary>
	/// Rebuilds route[] for the current company. A route is kept only if its classify equals
	/// gl.IsCargo and it matches gl.RouteListType (0 all, 1 competed, 2 monopoly, 3 stopover legs).
	/// gl.Route order is kept, and gl.ItemOrder is out of date until GetOrder runs.
	/// </summary>
	void SetRouteArray()
	{
		total_item_num = 0;
		codeshare_slave_num = 0;	// 재계산

		// Compute rows with given options
		for(int i = 0 ; i < gl.RouteNum [gl.CompanyIndex] ; i ++)
		{
			int city0 = gl.Route[gl.CompanyIndex][i].city[0];
			int city1 = gl.Route[gl.CompanyIndex][i].city[1];

			int airport0 = gl.Route[gl.CompanyIndex][i].airport[0];
			int airport1 = gl.Route[gl.CompanyIndex][i].airport[1];

			int num = 0;
			int num_stop = 0;

			if(gl.Route[gl.CompanyIndex][i].classify == gl.IsCargo)
			{
				// Number of companies on this city pair for the current cargo type; more than one
				// means the pair is competed.
				num = gl.RouteSum [city0, city1].company_num [gl.IsCargo];

				// A leg that is alone on its own pair still counts as competed when its partner
				// leg is. The partner is looked up at i+1 or i-1, so a first leg (stop_over 1)
				// must be stored directly before its second leg (stop_over 2).
				if(num <= 1){
					if(gl.Route[gl.CompanyIndex][i].stop_over == 1){
						num_stop = gl.RouteSum[gl.Route[gl.CompanyIndex][i + 1].city[0], gl.Route[gl.CompanyIndex][i + 1].city[1]].company_num[gl.IsCargo];
					}else if(gl.Route[gl.CompanyIndex][i].stop_over == 2){
						num_stop = gl.RouteSum[gl.Route[gl.CompanyIndex][i - 1].city[0], gl.Route[gl.CompanyIndex][i - 1].city[1]].company_num[gl.IsCargo];
					}
				}

				if(!gl.IsRouteListFromAirport)
				{
					// Type 1 keeps routes competed on their own pair or through their partner leg.
					// Type 2 keeps routes where both counts are at most one, and type 3 keeps
					// every stopover leg. For example, a first leg with num 1 whose second leg has
					// num 3 appears under type 1, not type 2.
					if(gl.RouteListType == 0 ||
						(gl.RouteListType == 1 &&  num > 1) ||
						(gl.RouteListType == 1 && num <= 1 && num_stop > 1) ||
						(gl.RouteListType == 2 && num <= 1 && num_stop <= 1) || 
						(gl.RouteListType == 3 && gl.Route[gl.CompanyIndex][i].stop_over > 0) 
					)
					{
						route [total_item_num] = i;
						total_item_num ++;
					}
				} else
				{
					// Airport mode keeps a route only when one of its two ends matches the
					// selected city and airport, then applies the same type rules.
					if((city0 == gl.SelectedCityforAirport && airport0 == gl.SelectedAirportforAirport) ||
						(city1 == gl.SelectedCityforAirport && airport1 == gl.SelectedAirportforAirport)){
						if(gl.RouteListType == 0 ||
							(gl.RouteListType == 1 && num > 1) ||
							(gl.RouteListType == 1 && num <= 1 && num_stop > 1) ||
							(gl.RouteListType == 2 && num <= 1 && num_stop <= 1) || 
							(gl.RouteListType == 3 && gl.Route[gl.CompanyIndex][i].stop_over > 0))
						{
							route [total_item_num] = i;
							total_item_num ++;
						}
					}
				}
			
			}

		}
	}

	/// <summary>
	/// Full refresh after a filter change: filter again, rank again, scroll back to the top, then
	/// redraw the header and rows. Only the highlight sprite is reset; selected_button still refers
	/// to the row object.
	/// </summary>
	public void ReInit()
	{
		SetRouteArray ();

		GetOrder (gl.RouteListSortBy);
		ResetScrollList ();
		UpdateView ();
		UpdateScrollView ();

		if(selected_button != null){
			selected_button.GetComponent<Image>().sprite = spriteBar[0];
		}
	}

	// Init
	void InitScrollList()
	{
		// Without a prefab no rows exist and is_init_complete stays false, so UpdateScrollView
		// never draws.
		if(!prefab_scroll_list)
		{
			return;
		}

		// Make game objects
		for(int i = 0; i < max_display_scroll_num ; i ++)
		{
			GameObject obj = Instantiate(prefab_scroll_list) as GameObject;
			obj.SetActive(true);

			unit_list.Add(obj);
		}		

		ResetScrollList ();
	}

	/// <summary>
	/// Returns the pool to display indices 0 to 15, starting from the top.
	/// </summary>
	void ResetScrollList()
	{
		start_main_idx = 0;
		RectTransform base_pos = scrolling_layer.gameObject.GetComponent<RectTransform> ();
		// Content height is one stride per filtered route, which limits how far the view can
		// scroll; for example, 40 routes with a stride of 100 give 4000.
		base_pos.sizeDelta = new Vector2 (base_pos.rect.width, total_item_num * scroll_item_distance);
		base_pos.localPosition = new Vector3 (begin_drag_position.x, begin_drag_position.y, 0);

		Vector3 pos = scrolling_layer.GetComponent<RectTransform> ().position;

		int i = 0;
		// And we show it!
		foreach (GameObject obj in unit_list)
		{
			obj.transform.name = prefab_name + i;

			obj.transform.SetParent(scrolling_layer.transform);

			obj.GetComponent<RouteListUnit>().textCity0.fontSize = font_size;
			obj.GetComponent<RouteListUnit>().textCity1.fontSize = font_size;

			// 초기화 후에도 목표에 보임
			RectTransform rt = obj.GetComponent<RectTransform>();
			rt.localScale = Vector3.one;
			// Each row starts at the content's position and is then moved down by its index times
			// the stride, so row 3 sits three strides below row 0.
			rt.position = pos;
			rt.localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y - (i * scroll_item_distance), 0);

			i ++;
		}

		is_init_complete = true;
	}

	/// <summary>
	/// Moves one row from one end of the window to the other. With (0, 15), the top row goes one
	/// stride below the bottom row and is renamed index + 16. With (15, 0), the bottom row goes one
	/// stride above the top row and is renamed index - 16. With rows 0 to 15, a forward call turns
	/// scroll_content_0 into scroll_content_16 at the end of unit_list, keeping on-screen order.
	/// Equal arguments do nothing.
	/// </summary>
	void UpdateScrollList(int first_idx, int last_idx)
	{
		int order = 0;
		if(first_idx < last_idx) {
			order = 1;
		} else if(first_idx > last_idx)
		{
			order = -1;
		} else {
			return;
		}

		// Set first cell to bottom
		Vector3 pos = unit_list[last_idx].GetComponent<RectTransform>().localPosition;
		unit_list [first_idx].GetComponent<RectTransform> ().localPosition = new Vector3 (pos.x, pos.y - (order * scroll_item_distance), 0);


		string str = unit_list[first_idx].transform.name;

		//
		// ex) scroll_content_15   -- 15
		//

		int start_idx = int.Parse (str.Replace (prefab_name, string.Empty));
		int last_idx2 = start_idx + order * max_display_scroll_num;

		unit_list [first_idx].transform.name = prefab_name + last_idx2;
		// The moved row now shows a different route, so any highlight on it is cleared.
		unit_list [first_idx].GetComponent<Image> ().sprite = spriteBar [0];

		// Sorting
		GameObject temp = unit_list[first_idx];
		unit_list.RemoveAt (first_idx);
		if(first_idx < last_idx)
		{
			unit_list.Add (temp);
		} else 
		{
			unit_list.Insert (0, temp);
		}
        
		// Update the scroll list
		UpdateScrollView ();
	}



	// Event Listener에 달려서 호출됨
	public void scrollViewDidScroll()
	{

		// Until Init has measured the row stride there is nothing to move, and this check also
		// keeps the division below from using zero.
		if(scroll_item_distance == 0) { return; }

		Vector3 cur_pos = scrolling_layer.GetComponent<RectTransform> ().localPosition;

		// Scroll offset in rows from the starting position; for example, with a stride of 100,
		// content moved up by 350 gives 3.5.
		float val = (cur_pos.y - begin_drag_position.y) / scroll_item_distance;

		// 앞으로 스크롤 (하늘 → 땅)
		if (start_main_idx + max_display_scroll_num < total_item_num && val > start_main_idx + 1)
		{
			// One move per row passed. Continuing the example, start 0 and val 3.5 meet val >
			// start + 1 and give 3 moves, so the window starts at 3. The loop stops once the
			// window's last row reaches the final route. Every move redraws all rows.
			int loop_cnt = (int)val - start_main_idx;

			for(int i = 0; i < loop_cnt ; i ++)
			{
				// 맨 위에 있는걸 하단으로 이동
				UpdateScrollList (0, (max_display_scroll_num -1));

				// 현재 시작 인덱스를 갱신
				start_main_idx = int.Parse (unit_list [0].transform.name.Replace (prefab_name, string.Empty));

				if(start_main_idx + max_display_scroll_num >= total_item_num){ break; }
			}

		}  // 뒤로 스크롤 (땅 → 하늘)
		else if (start_main_idx > 0 && val < start_main_idx)
		{
			// Backward scrolling mirrors this: start 3 and val 0.5 give 3 - 0 = 3 moves, and the
			// loop stops early once index 0 is at the top.
			int loop_cnt = start_main_idx - (int)val;

			for(int i = 0; i < loop_cnt ; i ++)
			{
				// 맨 아래에 있는 걸 상단으로
				UpdateScrollList ((max_display_scroll_num -1), 0);

				// 갱신
				start_main_idx = int.Parse (unit_list [0].transform.name.Replace (prefab_name, string.Empty));

				// 0에 도달시 종료
				if(start_main_idx <= 0){ break; }
			}
		} 
	}



	/// <summary>
	/// Writes the content position to the same gl field that TabList writes and SetScrollViewPos
	/// reads.
	/// </summary>
	void SaveScrollOffset()
	{
		gl.SaveRouteListScrollOffSet = scrolling_layer.GetComponent<RectTransform>().localPosition;
	}

	/// <summary>
	/// Opens route management for the tapped row unless the turn is ending. gl.ItemOrderIndex
	/// receives the row's display index, parsed from its name, which is a rank and not a gl.Route
	/// index. The list length and scroll state are saved with it so the list can be restored.
	/// </summary>
	void TabList()
	{
        gl.PlaySound_OpeningPage();

        GameObject level_group = EventSystem.current.currentSelectedGameObject;

		int selected_idx = int.Parse(level_group.gameObject.name.Replace(prefab_name, string.Empty));
		
		// When is this process is end turn, should view mode
		if(!gl.IsEndTurn)
		{
			// Set order index
			gl.ItemOrderIndex  = selected_idx;
			gl.OrderMaxNum     = total_item_num;
			gl.IsRouteDetailFromPlaneDetail = false;
			gl.IsRouteDetailFromGameMain = false;
			gl.IsNewRoute	   = false;

			// 선택된 항목의 값을 저장
			gl.SaveRouteListScrollStartIndex = selected_idx;
			gl.SaveRouteListScrollOffSet = scrolling_layer.GetComponent<RectTransform>().localPosition;

			// Load route management view controller
			GameObject window_route_management = Instantiate(Resources.Load("SubView/MakeRoute/RouteManagementVC") as GameObject);
			window_route_management.transform.SetParent(SceneLoader.GameMainScene.transform);
			window_route_management = null;

			// Hide route list view controller
			Destroy(gameObject.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Ranks the filtered routes by counting. For every pair i &lt; j, the entry that should come
	/// later has its gl.ItemOrder raised by one, so each entry ends with the number of entries
	/// ahead of it, from 0 to total_item_num - 1. Ties go to the earlier filtered entry. Keys 2 to
	/// 6 put larger values or later names first, key 7 puts smaller profit first, and key 1 orders
	/// names ascending. The cost grows with the square of the route count.
	/// </summary>
	void GetOrder(int sort_by)
	{
		int iPlaneArrayIndex;
		
		for(int i = 0 ; i < total_item_num ; i ++)
		{
			gl.ItemOrder[i] = 0;
		}

            
		// 시간 계산
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		
		// Update
		if(sort_by == 0)					// Departure
		{
			// Key 0 keeps filtered order: each rank equals its filtered position.
			for(int i = 0 ; i < total_item_num ; i ++)
			{
				gl.ItemOrder[i] = i; 
			}
		}
		else if(sort_by == 1)				// Arrival	
		{
			// Orders by the ordinal name of city[0], then by the name of city[1]. When both names
			// are equal, the earlier entry stays first.
			for(int i = 0 ; i < total_item_num - 1 ; i ++)
			{
				string city1_0 = gl.City[gl.Route[gl.CompanyIndex][route[i]].city[0]].name;
				string city1_1 = gl.City[gl.Route[gl.CompanyIndex][route[i]].city[1]].name;

				for(int j = i + 1 ; j < total_item_num ; j ++)
				{
					string city2_0 = gl.City[gl.Route[gl.CompanyIndex][route[j]].city[0]].name;
					string city2_1 = gl.City[gl.Route[gl.CompanyIndex][route[j]].city[1]].name;

					if( string.CompareOrdinal(city1_0, city2_0) > 0 ) { gl.ItemOrder[i] += 1; }
					else if( string.CompareOrdinal(city1_0, city2_0) < 0 ) { gl.ItemOrder[j] += 1; }
					else {
						if( string.CompareOrdinal(city1_1, city2_1) > 0 ) { gl.ItemOrder[i] += 1; }
						else { gl.ItemOrder[j] += 1; }
					}
				}
			}

			// Stopover
			for(int i = 1 ; i < total_item_num ; i ++)
			{
				int current_order = 0;

				// A second stopover leg is moved to the rank directly after the entry before it in
				// filtered order.
				if(gl.Route[gl.CompanyIndex][route[i]].stop_over == 2)
				{
					current_order = gl.ItemOrder[i];

					// Pull
					if(gl.ItemOrder[i] < gl.ItemOrder[i-1])
					{
						// Pull case, for example first entry rank 5 and second leg rank 2. The leg
						// takes 5, entries ranked 3 and 4 drop to 2 and 3, and the entry before it
						// drops to 4, leaving the pair at 4 and 5.
						gl.ItemOrder[i] = gl.ItemOrder[i-1];

						for(int j = 0 ; j < total_item_num ; j++)
						{
							if(gl.ItemOrder[j] > current_order && gl.ItemOrder[j] < gl.ItemOrder[i])
							{
								gl.ItemOrder[j] --;
							}
						}
						gl.ItemOrder[i-1] --;
					}
					// Push
					else
					{
						// Push case, for example entry before at rank 2 and second leg at rank 5.
						// Entries ranked 3 and 4 rise to 4 and 5, and the leg takes 3, directly
						// after its partner.
						for(int j = 0 ; j < total_item_num ; j++)
						{
							if(gl.ItemOrder[j] > gl.ItemOrder[i-1] && gl.ItemOrder[j] < current_order)
							{
								gl.ItemOrder[j] ++;
							}
						}
						gl.ItemOrder[i] = gl.ItemOrder[i-1] + 1;
					}
				}
			}

		}
		else if(sort_by == 2)				// Distance
		{
			// Distances are computed once: the first outer pass (i = 0) fills temp for every j,
			// and later passes reuse those values. Larger distance ranks first, so distances 300,
			// 500 and 100 get ranks 1, 0 and 2.
			int start = 0;
			int[] temp = new int[3000];
			for(int i = 0 ; i < total_item_num - 1 ; i ++)
			{
				int iDistance1 = gl.GetDistance(gl.Route[gl.CompanyIndex][route[i]].city[0], gl.Route[gl.CompanyIndex][route[i]].city[1]);

				for(int j = i + 1 ; j < total_item_num ; j ++)
				{
					if(start == 0)
					{
						temp[j] = gl.GetDistance(gl.Route[gl.CompanyIndex][route[j]].city[0], gl.Route[gl.CompanyIndex][route[j]].city[1]);
					}

					if(iDistance1 < temp[j]) { gl.ItemOrder[i] += 1; }
					else { gl.ItemOrder[j] += 1; }
				}
				start = 1;
			}
		}
		else if(sort_by == 3)				// Aircraft
		{
			// Uses the same caching as distance, but stores plane array indices for the plane in
			// slot 0. A route without a plane (index -1) compares as an empty name, which ends up
			// last because later names rank first.
			int start = 0;
			int[] temp = new int[4000];
			for(int i = 0 ; i < total_item_num-1 ; i ++)
			{
				iPlaneArrayIndex = gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][route[i]].plane_idx[0]); 

				for(int j = i + 1 ; j < total_item_num ; j ++)
				{
					if(start == 0)
					{
						temp[j] = gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][route[j]].plane_idx[0]);
					}

					string model1 = string.Empty;
					string model2 = string.Empty;
					// 비행기가 없을 수 있으니(자본 부족) 체크
					if(iPlaneArrayIndex > -1)
					{
						model1 = gl.PlaneInfo[gl.Plane[gl.CompanyIndex][iPlaneArrayIndex].model].name;
					}
					if(temp[j] > -1)
					{
						model2 = gl.PlaneInfo[gl.Plane[gl.CompanyIndex][temp[j]].model].name;
					}

					if(string.CompareOrdinal (model1, model2) < 0) { gl.ItemOrder[i] += 1;}
					else { gl.ItemOrder[j] += 1;}
				}
				start = 1;

			}
		}
		else if(sort_by == 4)				// Satisfaction
		{
			// Higher satisfaction ranks first; equal values keep filtered order.
			for(int i = 0 ; i < total_item_num - 1 ; i ++)
			{
				for(int j = i + 1 ; j < total_item_num ; j ++)
				{
					int satisfaction1 = gl.Route[gl.CompanyIndex][route[i]].satisfaction;
					int satisfaction2 = gl.Route[gl.CompanyIndex][route[j]].satisfaction;

					if(satisfaction1 < satisfaction2) { gl.ItemOrder[i] += 1; }
					else { gl.ItemOrder[j] += 1; }
				}
			}

		}
		else if(sort_by == 5)				// Passenger
		{
			// Key 5 uses passenger counts and key 6 occupancy percentages, both from
			// Function.GetRoutePassenger on history entry 0; the larger value ranks first.
			for(int i = 0 ; i < total_item_num - 1 ; i ++)
			{
				for(int j = i + 1 ; j < total_item_num ; j ++)
				{
					int Passenger1 = Function.GetRoutePassenger(false, gl.Route[gl.CompanyIndex][route[i]].passenger[0]);
					int Passenger2 = Function.GetRoutePassenger(false, gl.Route[gl.CompanyIndex][route[j]].passenger[0]);

					if(Passenger1 < Passenger2) { gl.ItemOrder[i] += 1; }
					else { gl.ItemOrder[j] += 1; }
				}
			}

		}
		else if(sort_by == 6)				// Occupancy
		{
			for(int i = 0 ; i < total_item_num - 1 ; i ++)
			{
				for(int j = i + 1 ; j < total_item_num ; j ++)
				{
					int Occupancy1 = Function.GetRoutePassenger(true, gl.Route[gl.CompanyIndex][route[i]].passenger[0]);
					int Occupancy2 = Function.GetRoutePassenger(true, gl.Route[gl.CompanyIndex][route[j]].passenger[0]);

					if(Occupancy1 < Occupancy2) { gl.ItemOrder[i] += 1; }
					else { gl.ItemOrder[j] += 1; }
				}
			}

		}
		else if(sort_by == 7)				// Profit
		{
			for(int i = 0 ; i < total_item_num - 1 ; i ++)
			{
				for(int j = i + 1 ; j < total_item_num ; j ++)
				{
					// Profit is the one numeric key ranked ascending, because the larger profit
					// gets the later rank; profits 50 and -20 end as ranks 1 and 0.
					int Profit1 = gl.Route[gl.CompanyIndex][route[i]].profit[0];
					int Profit2 = gl.Route[gl.CompanyIndex][route[j]].profit[0];

					if(Profit1 > Profit2) { gl.ItemOrder[i] += 1; }
					else { gl.ItemOrder[j] += 1; }
				}
			}

		}

		// Logs the time taken by the stopwatch started before the key switch.
		string tag = "Sorting Time : ";
		Debug.Log(tag + watch.Elapsed);

        // Reversing maps each rank r to n - 1 - r; with 10 routes, rank 0 becomes 9.
        if (gl.RouteListSortUp)
        {
            int[] temp = new int[total_item_num];
            for(int i = 0 ; i < total_item_num ; i ++) temp[i] = gl.ItemOrder[i];
            for(int i = 0 ; i < total_item_num ; i ++) gl.ItemOrder[i] = total_item_num - temp[i] - 1;

            // Reversing also reverses the stopover pairs built by key 1, so legs at 4 and 5 become
            // 5 and 4. Moving the first leg up one and the second leg down one puts them back at 4
            // and 5.
            if (sort_by == 1) { //Arrival. Stopover recalibration
                for (int i = 0; i < total_item_num; i++)
                {
                    if (gl.Route[gl.CompanyIndex][route[i]].stop_over == 1)
                        gl.ItemOrder[i]--;
                    else if (gl.Route[gl.CompanyIndex][route[i]].stop_over == 2) gl.ItemOrder[i]++;


                }
            }
        }

		// The sort in use is saved so that InitData restores it the next time the list opens.
		gl.SaveRouteListSortBy = gl.RouteListSortBy;
		gl.SaveRouteListSortUp = gl.RouteListSortUp;
	}
	
	/// <summary>
	/// Tapping the active key flips the direction; tapping another key switches to it and keeps the
	/// current direction. Rows are redrawn in place without resetting the scroll position.
	/// </summary>
	public void SortItem(int tag)
	{
        gl.PlaySound_SortingButton();
        if (gl.RouteListSortBy == tag)
		{
			gl.RouteListSortUp = !gl.RouteListSortUp;
		}

		gl.RouteListSortBy = tag;
		
		GetOrder(gl.RouteListSortBy);
		
		UpdateView();
		UpdateScrollView();

		if(selected_button != null){
			selected_button.GetComponent<Image>().sprite = spriteBar[0];
		}
	}

	/// <summary>
	/// Switches to passenger routes and rebuilds the list from the top.
	/// </summary>
	public void Passenger()
	{
        gl.PlaySound_ClickButton();
        gl.IsCargo	   = 0;

		ReInit ();
	}

	/// <summary>
	/// Same as Passenger, for cargo routes. gl.IsCargo also decides the fare column format in
	/// UpdateScrollView and the classify icon in UpdateView.
	/// </summary>
	public void Cargo()
	{
        gl.PlaySound_ClickButton();
        gl.IsCargo	   = 1;

		ReInit ();
	}

	/// <summary>
	/// Steps the route type back by one, wrapping from below 0 to ROUTE_TYPE.LAST - 1. If the
	/// stopover type has no routes, the list moves to the direct type instead. The result is saved
	/// before ReInit filters for the final type.
	/// </summary>
	public void Previous()
	{
        gl.PlaySound_NextButton();
        gl.RouteListType --;
		if(gl.RouteListType < 0)
		{
			gl.RouteListType = (int)ROUTE_TYPE.LAST -1;
		}
		gl.RouteListType = (gl.RouteListType) % ((int)ROUTE_TYPE.LAST);
		
		SetRouteArray();
		if(gl.RouteListType == (int)ROUTE_TYPE.STOPOVER && total_item_num <= 0)
		{
			gl.RouteListType = (int)ROUTE_TYPE.DIRECT;
		}
		gl.SaveRouteListType = gl.RouteListType;

		ReInit ();
	}

	/// <summary>
	/// Steps the route type forward with wrap-around; a stopover type with no routes moves on to
	/// the all type.
	/// </summary>
	public void Next()
	{
        gl.PlaySound_NextButton();
        gl.RouteListType ++;
		gl.RouteListType = (gl.RouteListType) % ((int)ROUTE_TYPE.LAST);
		
		SetRouteArray();
		if(gl.RouteListType == (int)ROUTE_TYPE.STOPOVER && total_item_num <= 0)
		{
			gl.RouteListType = (int)ROUTE_TYPE.ALL;
		}
		gl.SaveRouteListType = gl.RouteListType;

		ReInit ();
	}

	/// <summary>
	/// Opens the all-route settings view under the main scene and destroys this list's parent
	/// object.
	/// </summary>
	public void SetAllRoute()
	{
        gl.PlaySound_OpeningSubMenu();
        GameObject window_all_route_set = Instantiate(Resources.Load("SubView/RouteList/SetAllRouteVC") as GameObject);
		window_all_route_set.transform.SetParent(SceneLoader.GameMainScene.transform);
		window_all_route_set = null;

		Destroy(gameObject.transform.parent.gameObject);
	}

	/// <summary>
	/// Shows or hides the tooltip group, then spaces the labels from left to right.
	/// </summary>
	public void Help()
	{
        gl.PlaySound_HelpButton();
        tooltip = tooltip ? false : true;
		groupTooltip.SetActive (tooltip);

		for (int i=1; i<9; i++)
		{
			// Each label must start at least 20 units past the end of the previous label's text. A
			// previous label at x 100 with width 80 pushes a label at x 150 to 200. Labels already
			// far enough right stay put, and each shift carries into the next check.
			if (imageTooltip [i].GetComponent<RectTransform> ().localPosition.x < imageTooltip [i - 1].GetComponent<RectTransform> ().localPosition.x + imageTooltip [i - 1].GetComponent<Text> ().preferredWidth + 20)
			{
				imageTooltip [i].GetComponent<RectTransform> ().localPosition = new Vector3 (imageTooltip [i - 1].GetComponent<RectTransform> ().localPosition.x + imageTooltip [i - 1].GetComponent<Text> ().preferredWidth + 20, imageTooltip [i].GetComponent<RectTransform> ().localPosition.y, imageTooltip [i].GetComponent<RectTransform> ().localPosition.z);
			}
		}
	}

	/// <summary>
	/// Clears the saved scroll offset and airport mode, then destroys the list's parent object; the
	/// saved sort is kept.
	/// </summary>
	public void Back()
	{
        gl.PlaySound_ClosingPage();
        gl.SaveRouteListScrollOffSet = Vector2.zero;
		gl.IsRouteListFromAirport = false;
        Destroy(gameObject.transform.parent.gameObject);
	}

	/// <summary>
	/// Switches between raw fares and fare ratios, stores the choice in PlayerPrefs, then ranks and
	/// redraws again.
	/// </summary>
	public void Fare()
	{
        gl.PlaySound_ClickButton();
        fare_type ++;
		fare_type = fare_type % 2;
		PlayerPrefs.SetInt("FARE_TYPE", fare_type);

		GetOrder(gl.RouteListSortBy);
		UpdateView();
		UpdateScrollView();
	}

	/// <summary>
	/// Fills each pooled row from its display index. The route for index k is the filtered entry
	/// whose gl.ItemOrder equals k, found by linear search, so a redraw costs about rows times
	/// routes. Rows whose index falls outside the list are hidden. While drawing, it also sets a
	/// class fare to 0 in gl.Route when none of the route's planes has seats in that class.
	/// </summary>
	public void UpdateScrollView()
	{
		if (!is_init_complete)
		{
			return;
		}

		foreach (GameObject obj in unit_list)
		{
			RouteListUnit script = obj.GetComponent<RouteListUnit>();

			if(gl)
			{
				int idx = int.Parse(obj.transform.name.Replace(prefab_name, string.Empty));

				if(idx < total_item_num && idx > -1)
				{
					obj.SetActive(true);

					int rt_idx = 0;
					// If no entry has this rank, rt_idx stays 0 and the row shows the first
					// filtered route.
					for(int j = 0 ; j < total_item_num; j ++)
					{
						if(gl.ItemOrder[j] == idx)
						{
							rt_idx = j;
							break;
						}
					}

					int plane_idx = gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[0];

					script.textCity0.text = gl.City[gl.Route[gl.CompanyIndex][route[rt_idx]].city[0]].name + " - ";
					script.textCity1.text = " " + gl.City [gl.Route [gl.CompanyIndex] [route [rt_idx]].city [1]].name;

					// 경쟁/독점 체크
					int num = gl.RouteSum[gl.Route[gl.CompanyIndex][route[rt_idx]].city[0], gl.Route[gl.CompanyIndex][route[rt_idx]].city[1]].company_num[gl.IsCargo];
					// Green city names mark a pair served by at most one company for this cargo
					// type; red marks a competed pair.
					if(num <= 1)
					{
						script.textCity0.color = new Color(0 / 255.0f, 114 / 255.0f, 54 / 255.0f);
						script.textCity1.color = new Color(0 / 255.0f, 114 / 255.0f, 54 / 255.0f);
					} else
					{
						script.textCity0.color = new Color(170 / 255.0f, 0 / 255.0f, 0 / 255.0f);
						script.textCity1.color = new Color(170 / 255.0f, 0 / 255.0f, 0 / 255.0f);
					}

					RectTransform textCity0_w = script.textCity0.rectTransform;
					RectTransform textCity1_w = script.textCity1.rectTransform;
					textCity0_w.sizeDelta = new Vector2 (script.textCity0.preferredWidth, 50);
					textCity1_w.sizeDelta = new Vector2 (script.textCity1.preferredWidth, 50);

					// City texts are sized to their preferred width and placed side by side from x
					// = -570, so the second name starts where the first ends.
					textCity0_w.localPosition = new Vector3 (-570, textCity0_w.localPosition.y, textCity0_w.localPosition.z);

					script.imagePromotion0.gameObject.SetActive (false);
					textCity1_w.localPosition = new Vector3 (textCity0_w.localPosition.x + script.textCity0.preferredWidth, textCity1_w.localPosition.y, textCity1_w.localPosition.z);
					script.imagePromotion1.color = new Color (255, 255, 255, 0);

					// DistanceUnits 0 shows kilometres; any other value converts to miles.
					if (gl.DistanceUnits == 0)
					{
						script.textDistance.text = Currency.currency (gl.GetDistance (gl.Route [gl.CompanyIndex] [route [rt_idx]].city [0], gl.Route [gl.CompanyIndex] [route [rt_idx]].city [1])) + "km"; 
					} else
					{
						script.textDistance.text = Currency.currency (gl.Kilometers2Miles (gl.GetDistance (gl.Route [gl.CompanyIndex] [route [rt_idx]].city [0], gl.Route [gl.CompanyIndex] [route [rt_idx]].city [1]))) + "mi"; 
					}
					script.textPlane.color = new Color (65 / 255.0f, 65 / 255.0f, 65 / 255.0f);

					// Slot 0 holds the main plane, and a value above 0 means a plane is assigned.
					// The "+N" suffix counts used slots among 1 to 4, so planes in slots 0, 1 and
					// 3 show "+2". A second stopover leg shows no plane name.
					if(plane_idx > 0)
					{
						int num_others_plane = 0;
						for(int j = 1 ; j < 5 ; j ++)
						{
							if(gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[j] > 0) { num_others_plane++; }
						}
						if(gl.Route[gl.CompanyIndex][route[rt_idx]].stop_over == 2){
							script.textPlane.text =  string.Empty;
						} else if(gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[1] > 0)
						{
							script.textPlane.text = gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, plane_idx)].model].name + " +" + num_others_plane;
						} else
						{
							script.textPlane.text = gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, plane_idx)].model].name;
						}
					} else
					{
						script.textPlane.text = "No plane";
						script.textPlane.color = new Color(170 / 255.0f, 0, 0);
					}

					script.textSchedule.text = string.Empty + gl.Route[gl.CompanyIndex][route[rt_idx]].schedule;

					// The schedule turns green when it is above zero and at or above the combined
					// maximum of all assigned planes. A direct route uses its own pair. A first
					// leg also passes the next gl.Route entry's destination, and any other leg
					// passes the previous entry's origin.
					int max_schedule = 0;
					if(gl.Route[gl.CompanyIndex][route[rt_idx]].stop_over == (int)STOPOVER.OFF)
					{
						for (int i = 0 ; i < 5 ; i ++){
							if (gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[i] > 0){
								max_schedule += gl.GetMaxSchedule(gl.Route[gl.CompanyIndex][route[rt_idx]].city[0], gl.Route[gl.CompanyIndex][route[rt_idx]].city[1], gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[i])].speed);
							}
						}
					} else if(gl.Route[gl.CompanyIndex][route[rt_idx]].stop_over == (int)STOPOVER.FIRST)
					{
						for (int i = 0 ; i < 5 ; i ++){
							if (gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[i] > 0){
								max_schedule += gl.GetMaxScheduleStopOver(gl.Route[gl.CompanyIndex][route[rt_idx]].city[0], gl.Route[gl.CompanyIndex][route[rt_idx]].city[1], gl.Route[gl.CompanyIndex][route[rt_idx] + 1].city[1], gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[i])].speed);
							}
						}
					} else
					{
						for (int i = 0 ; i < 5 ; i ++){
							if (gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[i] > 0){
								max_schedule += gl.GetMaxScheduleStopOver(gl.Route[gl.CompanyIndex][route[rt_idx] - 1].city[0], gl.Route[gl.CompanyIndex][route[rt_idx]].city[0], gl.Route[gl.CompanyIndex][route[rt_idx]].city[1], gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[i])].speed);
							}
						}
					}
					if(gl.Route[gl.CompanyIndex][route[rt_idx]].schedule >= (int)max_schedule && gl.Route[gl.CompanyIndex][route[rt_idx]].schedule > 0){
						script.textSchedule.color = new Color(0 / 255.0f, 164 / 255.0f, 54 / 255.0f);
					} else {
						script.textSchedule.color = new Color(65 / 255.0f, 65 / 255.0f, 65 / 255.0f);
					}

					// For each of the three classes, the fare is set to zero when no assigned
					// plane has seats in that class. That class then shows "-" in ratio mode and 0
					// in raw mode.
					for (int i = 0 ; i < 3 ; i ++){
						bool fClass = false;
						for (int j = 0 ; j < 5 ; j++){
							if (gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[j] > 0 && gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[j])].seat_num[i] > 0){
								fClass = true;
								break;
							}
						}
						if (!fClass){
							gl.Route[gl.CompanyIndex][route[rt_idx]].fare[i] = 0;
						}
					}

					// Ratios compare each class fare with the basic fare for the pair, scaled by
					// 1, 2.5 and 5; basic 100 with fares 120, 250 and 500 shows 1.20/1.00/1.00.
					// The basic fare is tripled when the main plane's model value is 94.
					int basic_fare = gl.GetBasicFare(gl.Route[gl.CompanyIndex][route[rt_idx]].city[0], gl.Route[gl.CompanyIndex][route[rt_idx]].city[1], gl.IsCargo);
					if(gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[0] > 0 && gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][route[rt_idx]].plane_idx[0])].model == 94){
						basic_fare *= 3;
					}
					float fFare1 = (float)gl.Route[gl.CompanyIndex][route[rt_idx]].fare[0] / (float)basic_fare;
					float fFare2 = (float)gl.Route[gl.CompanyIndex][route[rt_idx]].fare[1] / (float)(basic_fare * 2.5f);
					float fFare3 = (float)gl.Route[gl.CompanyIndex][route[rt_idx]].fare[2] / (float)(basic_fare * 5.0f);

					// Cargo rows show only the first fare; passenger rows show all three,
					// separated by slashes.
					if(fare_type == 1){
						if(gl.IsCargo == 1){
							if(fFare1 == 0) { script.textFare.text = string.Format("-", fFare1); } 
							else { script.textFare.text = string.Format("{0:0.00}", fFare1); }
						} else {
							string stFare1 = fFare1 == 0 ? " - " : string.Format("{0:0.00}", fFare1);
							string stFare2 = fFare2 == 0 ? "/ - " : string.Format("/{0:0.00}", fFare2);
							string stFare3 = fFare3 == 0 ? "/ - " : string.Format("/{0:0.00}", fFare3);
							script.textFare.text = stFare1 + stFare2 + stFare3;
						}
					} else {
						if(gl.IsCargo == 1){
							script.textFare.text = string.Empty + gl.Route[gl.CompanyIndex][route[rt_idx]].fare[0];
						} else {
							script.textFare.text = string.Empty + gl.Route[gl.CompanyIndex][route[rt_idx]].fare[0] + "/" + gl.Route[gl.CompanyIndex][route[rt_idx]].fare[1] + "/" + gl.Route[gl.CompanyIndex][route[rt_idx]].fare[2];
						}
					}

					script.textSatisfaction.text = gl.Route[gl.CompanyIndex][route[rt_idx]].satisfaction + "%";
					script.textPassenger.text = string.Empty + Currency.currency(Function.GetRoutePassenger(false, gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[0]));
					script.textOccupancy.text = Function.GetRoutePassenger(true, gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[0]) + "%";
					script.textProfit.text = "$" + Currency.currency(gl.Route[gl.CompanyIndex][route[rt_idx]].profit[0]) + "K";

					// Marks stopover legs with sprite 1 for the first leg and sprite 2 for the
					// second; an alpha of 0 hides the icon on direct routes.
					script.imageCodeshare.color = new Color(255, 255, 255, 255);
					if(gl.Route[gl.CompanyIndex][route[rt_idx]].stop_over == 1){
						script.imageCodeshare.sprite = spriteStopOver[1];
					} else if(gl.Route[gl.CompanyIndex][route[rt_idx]].stop_over == 2){
						script.imageCodeshare.sprite = spriteStopOver[2];
					} else {
						script.imageCodeshare.color = new Color(255, 255, 255, 0);
					}

					// Delta
					int Incrementperiod = 0;
					// Trend arrows compare history entry 0 with entry 1, or with entry 12 when
					// IncrementRoutes is non-zero. For example, 500 passengers now against 450
					// then gives a positive difference and spriteUpDown[1].
					if (SceneLoader.gl.IncrementRoutes == 0)
					{
						Incrementperiod = 1;
					} else
					{
						Incrementperiod = 12;
					}

					if(Function.GetRoutePassenger(false,gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[0]) - Function.GetRoutePassenger(false, gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[Incrementperiod]) < 0)
					{
						script.imagePassengerVariation.sprite = spriteUpDown[0];
					} else if(Function.GetRoutePassenger(false,gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[0]) - Function.GetRoutePassenger(false, gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[Incrementperiod]) > 0)
					{
						script.imagePassengerVariation.sprite = spriteUpDown[1];
					} else
					{
						script.imagePassengerVariation.sprite = spriteUpDown[2];
					}

					if(Function.GetRoutePassenger(true,gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[0]) - Function.GetRoutePassenger(true, gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[Incrementperiod]) < 0)
					{
						script.imageOccupancyVariation.sprite = spriteUpDown[0];
					} else if(Function.GetRoutePassenger(true,gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[0]) - Function.GetRoutePassenger(true, gl.Route[gl.CompanyIndex][route[rt_idx]].passenger[Incrementperiod]) > 0)
					{
						script.imageOccupancyVariation.sprite = spriteUpDown[1];
					} else
					{
						script.imageOccupancyVariation.sprite = spriteUpDown[2];
					}

					if(gl.Route[gl.CompanyIndex][route[rt_idx]].profit[0] - gl.Route[gl.CompanyIndex][route[rt_idx]].profit[Incrementperiod] < 0)
					{
						script.imageProfitVariation.sprite = spriteUpDown[0];
					} else if(gl.Route[gl.CompanyIndex][route[rt_idx]].profit[0] - gl.Route[gl.CompanyIndex][route[rt_idx]].profit[Incrementperiod] > 0)
					{
						script.imageProfitVariation.sprite = spriteUpDown[1];
					} else
					{
						script.imageProfitVariation.sprite = spriteUpDown[2];
					}
					// Arrows are shown here and hidden again below for routes opened this turn.
					script.imagePassengerVariation.color = new Color(255, 255, 255, 255);
					script.imageOccupancyVariation.color = new Color(255, 255, 255, 255);
					script.imageProfitVariation.color = new Color(255, 255, 255, 255);
					script.textSatisfaction.color = new Color(65 / 255.0f, 65 / 255.0f, 65 / 255.0f);

					// A route whose start_turn is the current turn has no results yet, so it shows
					// "New" with blank passenger, occupancy and profit.
					if(gl.Route[gl.CompanyIndex][route[rt_idx]].start_turn == gl.TurnNum)
					{
						script.textSatisfaction.color = new Color(0 / 255.0f, 114 / 255.0f, 54 / 255.0f);
						script.textSatisfaction.text = "New";
						script.textPassenger.text = string.Empty;
						script.textOccupancy.text = string.Empty;
						script.textProfit.text = string.Empty;
						script.imagePassengerVariation.color = new Color(255, 255, 255, 0);
						script.imageOccupancyVariation.color = new Color(255, 255, 255, 0);
						script.imageProfitVariation.color = new Color(255, 255, 255, 0);

					}
				}
				else
				{
					// Display indices outside the list, which occur when there are fewer than 16
					// routes, are hidden.
					obj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the header: the route type label, the route count, the state of the all-route
	/// button, the active sort tab and the passenger/cargo toggle.
	/// </summary>
	public void UpdateView()
	{
		// LOCALIZE
		textRouteType.text = lang_mgr.getString ("route_list_type_"+gl.RouteListType);
		textRouteNum.text = total_item_num + " Routes";

		// The all-route button works only for the player's company and not while the turn is
		// ending. It is also disabled when total_item_num equals codeshare_slave_num.
		if(codeshare_slave_num == total_item_num || gl.CompanyIndex != (int)STATUS.PLAYER || gl.IsEndTurn)
		{
			SetGui.SetButtonDisable(buttonAllRouteSet);
		} else
		{
			SetGui.SetButtonEnable(buttonAllRouteSet);
		}

		for (int i = 0 ; i < 7 ; i ++){
			buttonSort[i].image.sprite = spriteTab[0];
		}
		// Key 0 has no tab, so every tab keeps its normal sprite.
		if (gl.RouteListSortBy > 0){
			buttonSort[gl.RouteListSortBy - 1].image.sprite = spriteTab[1];
		}
		// The classify tab's icon is indexed by gl.IsCargo: 0 for passenger, 1 for cargo.
		buttonSort [(int)SORT_BY.CLASSIFY].transform.FindChild("Image").GetComponent<Image>().sprite = spriteClassify[gl.IsCargo];

		if (gl.IsCargo == 0)
		{
			buttonPassenger.image.sprite = spritePassenger [1];
			buttonCargo.image.sprite = spriteCargo [0];

			textTooltip [(int)SORT_BY.CLASSIFY].text = lang_mgr.getString ("cargo_type_0");
		} else
		{
			buttonPassenger.image.sprite = spritePassenger [0];
			buttonCargo.image.sprite = spriteCargo [1];

			textTooltip [(int)SORT_BY.CLASSIFY].text = lang_mgr.getString ("cargo_type_1");
		}

	}

}
