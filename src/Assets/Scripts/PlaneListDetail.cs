/*
 * Shows a scrollable, sortable list of the current company's planes (all passenger planes, all
 * cargo planes, or only one model), opens a plane's detail screen on tap, and renovates
 * low-satisfaction planes in bulk. Awake restores the saved sort, ranks the matching planes into
 * gl.ItemOrder and styles the header. A delayed Init then builds a pool of sixteen row objects
 * that scrollViewDidScroll recycles, and each row's name carries the display rank it shows.
 * UpdateScrollView maps that rank back to a plane through gl.ItemOrder, so GetOrder must run
 * before it after every sort change. Renovation goes through message boxes handled in
 * closeMessageYes: OKFromSetRenovation totals the costs, and Response writes new satisfaction and
 * value into the planes and charges that total.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Etc.Classes.Lang;
using Models;

public class PlaneListDetail : NetworkObject
{
	private Lang lang_mgr;
	/// <summary>
	/// Size of the row pool. Only this many row objects ever exist, however many planes match, and
	/// recycling renames a row by this amount when it jumps from one end of the window to the
	/// other.
	/// </summary>
	private const int max_display_scroll_num = 16;
	public GameObject buttonRenovationAll;
	public GameObject buttonBack;
	public GameObject[] imageTooltip = new GameObject[7];
	public GameObject groupTooltip;
	public Text textTitle;
	public Text textPayload;
	public Text[] textTooltip = new Text[6];
	public Button[] buttonSort = new Button[6];
	public Sprite[] spriteTab = new Sprite[2];
	public Sprite[] spriteBar = new Sprite[2];
	public Sprite[] spritePayload = new Sprite[2];
	public Button buttonPayload;
	private List<GameObject> unit_list;
	/// <summary>
	/// Prefix of every row's name. The digits after it are the display rank the row shows, and the
	/// code parses them back with int.Parse wherever a row must be matched to a rank.
	/// </summary>
	private string prefab_name = "scroll_content_";
	public GameObject prefab_scroll_list;
	public GameObject scrolling_layer;
	private bool is_init_complete = false;
	private int total_item_num;
	private int start_main_idx = 0;
	/// <summary>
	/// Vertical step between rows: the row prefab's height plus ofs. It stays zero until Init runs,
	/// and scrollViewDidScroll returns early while it is zero.
	/// </summary>
	private int scroll_item_distance = 0;
	private const int ofs = 6;
	/// <summary>
	/// Local position of the scrolling layer at rest, read in Init. Scroll distance is measured
	/// from here.
	/// </summary>
	private Vector3 begin_drag_position;
	private const int ASCII_FONT_SIZE = 30;
	private const int UNICODE_FONT_SIZE = 25;
	private int font_size;
	/// <summary>
	/// Row currently showing the highlighted bar sprite, or null when none is highlighted.
	/// </summary>
	private GameObject selected_button = null;
	/// <summary>
	/// Outputs of CalcPlanePriceSatisfaction, left in fields for the caller to read right after
	/// each call.
	/// </summary>
	private int renovation_cost;
	/// <summary>
	/// Sum of renovation_cost over all qualifying planes, set in OKFromSetRenovation and charged
	/// later in Response.
	/// </summary>
	private int total_renovation_price;
	private float plane_satisfaction;
	private bool tooltip = false;
	private REQUEST request_idx;
	private bool is_set_view = false;
	/// <summary>
	/// Display rank of a row waiting to be highlighted by Update. Values above -1 mean a restore is
	/// pending, and TouchBegan clears it once the player picks a row.
	/// </summary>
	private int touched_idx = -1;
	/// <summary>
	/// Frame in which TabList last ran. A tap can reach TabList both through the button's onClick
	/// and through TouchEnded, and this guard lets only one of them act in a given frame.
	/// </summary>
	private int tab_list_frame = -1;

	//Detect Tap
	Vector2 touch_pos = Vector2.zero;
	Vector2 past_touch_pos = Vector2.zero;
	Vector2 touch_vec = Vector2.zero;
	/// <summary>
	/// Largest drag, in screen units on each axis, that still counts as a tap in TouchEnded.
	/// </summary>
	float touch_offset = 12;

	/// <summary>
	/// Names the pending server-style request that Response dispatches on. Only bulk renovation
	/// exists.
	/// </summary>
	private enum REQUEST
	{
		RENOVATE_PLANE_MULTI
	}

	/// <summary>
	/// Sets up texts and fonts, restores the saved sort and ranks the planes, then decides whether
	/// the bulk renovation button may show. InitData must come before GetOrder, because it restores
	/// gl.PlaneListSortBy/SortUp and counts total_item_num, which GetOrder's reverse step needs.
	/// Scroll rows are built later in Init.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// String table name depends on gl.Language, so each language reads its own planelist
		// table.
		lang_mgr = new Lang("language", "planelist_" + gl.Language);

		font_size = UNICODE_FONT_SIZE;
		// Languages 0, 2 and 3 get the larger ASCII font size, and every other language keeps the
		// Unicode size.
		if(	gl.Language == 0 ||
			gl.Language == 2 ||
			gl.Language == 3)	{ font_size = ASCII_FONT_SIZE; }

		textTitle.text = lang_mgr.getString ("airplane_detail_list");
		textPayload.text = lang_mgr.getString ("payload");
		buttonRenovationAll.transform.Find ("Text").GetComponent<Text> ().fontSize = font_size;
		for(int i = 0; i < 6; i ++)
		{
			textTooltip [i].text = lang_mgr.getString ("button_sort_"+ i);
		}		

		InitData ();
		GetOrder (gl.PlaneListSortBy);
		UpdateView ();		
		groupTooltip.gameObject.SetActive (false);

		if(gl.IsPlaneListDetailFromAlarm)
		{
			buttonBack.SetActive(false);
		}

		// In single-model mode the button renovates that model only. It is hidden for cargo models
		// (classnum 0), after the turn has ended, when no plane matches, or when viewing another
		// company than index 0.
		if(gl.SelectedModelIndex != -1)
		{
			buttonRenovationAll.transform.Find ("Text").GetComponent<Text> ().text = lang_mgr.getString ("renovation_by_model");

			if(
				gl.PlaneInfo[gl.SelectedModelIndex].classnum == 0 ||
				gl.IsEndTurn ||
				total_item_num == 0 ||
				gl.CompanyIndex > 0)
			{
				buttonRenovationAll.gameObject.SetActive(false);
			}
		}
		else
		{
			// In all-planes mode the button is hidden in the same cases, and also in cargo mode.
			buttonRenovationAll.transform.Find ("Text").GetComponent<Text> ().text = lang_mgr.getString ("renovation_all");

			if(
				gl.IsEndTurn ||
				total_item_num == 0 ||
				gl.CompanyIndex > 0 ||
				gl.IsCargo == 1)
			{
				buttonRenovationAll.gameObject.SetActive(false);
			}
		}

		StartCoroutine (Init ());
	}

	/// <summary>
	/// Reads layout sizes only after a short delay, then builds the row pool. If SetView arrived
	/// before the delay ended, the saved scroll offset is restored before the first fill.
	/// UpdateScrollView does nothing until ResetScrollList has set is_init_complete.
	/// </summary>
	private IEnumerator Init()
	{
		yield return new WaitForSeconds (0.01f);

		begin_drag_position = scrolling_layer.GetComponent<RectTransform> ().localPosition;
		// Example: a 100-unit-tall prefab gives a step of 106 units.
		scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;

		InitScrollList ();
		if(is_set_view) SetScrollViewPos ();
		UpdateScrollView ();

	}

	/// <summary>
	/// Only sets a flag. A call that arrives right after instantiation is honoured because Init
	/// reads the flag after its delay.
	/// </summary>
	public void SetView()
	{
		is_set_view = true;
	}

	/// <summary>
	/// Puts the layer back at the offset that TabList saved, and queues the row whose rank equals
	/// gl.SaveRouteListScrollStartIndex for highlighting by Update.
	/// </summary>
	private void SetScrollViewPos()
	{
		scrolling_layer.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(gl.SavePlaneListDetailScrollOffSet.x, gl.SavePlaneListDetailScrollOffSet.y, 0);
		touched_idx = gl.SaveRouteListScrollStartIndex;
	}

	/// <summary>
	/// Each frame, feeds the single-touch tracker and then retries any pending highlight restore.
	/// If no row in the pool currently carries touched_idx, the search simply repeats next frame
	/// until scrolling brings that rank into the window.
	/// </summary>
	void Update()
	{
		TouchBegan ();
		TouchMoved ();
		TouchEnded ();

		if (touched_idx > -1 && selected_button == null) 
		{
			foreach(GameObject unit in unit_list)
			{
				if( int.Parse(unit.transform.name.Replace(prefab_name, string.Empty)) == touched_idx)
				{
					selected_button = unit.gameObject;
					selected_button.GetComponent<Image>().sprite = spriteBar[define.ON];
					break;
				}
			}
		}
	}

	/// <summary>
	/// Handles only the start of a single-finger touch. If the pressed UI object is one of the
	/// rows, it moves the highlight to it, and setting touched_idx to define.None - define.ON
	/// cancels any pending restore in Update. The drag accumulator is reset so TouchEnded measures
	/// this touch alone.
	/// </summary>
	private void TouchBegan()
	{
		if(Input.touchCount != define.ON) { return; }
		if(Input.GetTouch(define.None).phase != TouchPhase.Began) { return; }
		
		touch_pos = Input.GetTouch(define.None).position;
		
		if(Input.GetButtonDown("Fire1"))
		{
			foreach(GameObject unit in unit_list)
			{
				if(unit.gameObject == EventSystem.current.currentSelectedGameObject)
				{
					if(selected_button != null)
					{
						selected_button.GetComponent<Image>().sprite = spriteBar[define.OFF];
					}		
					
					selected_button = EventSystem.current.currentSelectedGameObject;
					selected_button.GetComponent<Image>().sprite = spriteBar[define.ON];
					touched_idx = define.None - define.ON;		
				}
			}
		}
		
		touch_vec = Vector2.zero;
		past_touch_pos = touch_pos;
	}

	/// <summary>
	/// Adds each move of the single finger to touch_vec, so TouchEnded can tell a tap from a scroll
	/// drag.
	/// </summary>
	private void TouchMoved()
	{
		if(Input.touchCount != define.ON) { return; }
		if(Input.GetTouch(define.None).phase != TouchPhase.Moved) { return; }
		
		touch_pos = Input.GetTouch(define.None).position;
		touch_vec += touch_pos - past_touch_pos;
		if(touch_vec.magnitude == define.None) { return; }
		
		past_touch_pos = touch_pos;
	}

	/// <summary>
	/// Treats the release as a tap only when the total drag stays under touch_offset on both axes
	/// and the selected UI object is a row. Example: a 5-unit jitter opens the plane, while a
	/// 40-unit scroll does not.
	/// </summary>
	private void TouchEnded()
	{
		if(Input.GetButtonUp("Fire1"))
		{
			if(	Mathf.Abs(touch_vec.x) < touch_offset && Mathf.Abs(touch_vec.y) < touch_offset &&
				unit_list != null && 
				EventSystem.current.currentSelectedGameObject != null)
			{
				foreach(GameObject unit in unit_list)
				{
					if(unit.gameObject == EventSystem.current.currentSelectedGameObject)
					{
						TabList();
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts the planes this screen lists into total_item_num and restores the saved sort
	/// settings. In all-planes mode a plane counts when its model has classes and the list is in
	/// passenger mode, or when it has none and the list is in cargo mode. In model mode it counts
	/// when it has the selected model.
	/// </summary>
	private void InitData()
	{
		total_item_num = define.None;
		unit_list = new List<GameObject>();

		if(gl.IsAllPlaneDetail)
		{
			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
			{
				if((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) || (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))
				{
						total_item_num++;
				}	
			}
		}
		else
		{
			total_item_num = define.None;
			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
			{
				if(gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex)
				{
					total_item_num++;
				}						 
			}
		}

		gl.PlaneListSortBy = gl.SavePlaneListSortBy;
		gl.PlaneListSortUp = gl.SavePlaneListSortUp;
	}

	// interface
	public void SortItem(int tag)
	{
		gl.PlaySound_SortingButton ();

		if(gl.PlaneListSortBy == tag)
			gl.PlaneListSortUp = ! gl.PlaneListSortUp;

		gl.PlaneListSortBy = tag;
		GetOrder (gl.PlaneListSortBy);
		UpdateView ();
		UpdateScrollView ();
	}

	/// <summary>
	/// Creates the pool rows once and wires each to TabList, then lays them out. Nothing happens if
	/// no prefab is assigned.
	/// </summary>
	private void InitScrollList()
	{
		if (prefab_scroll_list == null) { return; }

		for(int i = 0; i < max_display_scroll_num; i ++)
		{
			GameObject unit = (GameObject)GameObject.Instantiate (prefab_scroll_list);
			unit.GetComponent<Button> ().onClick.AddListener (TabList);
			unit.SetActive(true);
			unit_list.Add (unit);
		}

		ResetScrollList ();
	}

	/// <summary>
	/// Sizes the layer to hold every matching plane, rewinds it, and stacks the pool rows downward
	/// one step apart, named by rank from 0. Example: 40 planes at 106 units give a 4240-unit
	/// content height. Rows 0 to 15 sit at 0, -106, -212 and so on.
	/// </summary>
	private void ResetScrollList()	
	{
		RectTransform rt = scrolling_layer.gameObject.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.rect.width, total_item_num *  scroll_item_distance);
		rt.GetComponent<RectTransform> ().localPosition = new Vector3 (begin_drag_position.x, begin_drag_position.y, 0);

		Vector3 target_pos = scrolling_layer.GetComponent<RectTransform> ().position;
		int index = 0;
		foreach(GameObject unit in unit_list)
		{
			unit.transform.name = prefab_name + index.ToString();			
			unit.transform.SetParent (scrolling_layer.transform);
			RectTransform unit_rt = unit.GetComponent<RectTransform>();
			unit_rt.localScale = Vector3.one;
			// Starts each row at the layer's world position, then offsets it locally by its index
			// times the step.
			unit_rt.position = target_pos;
			unit_rt.localPosition = new Vector3(unit_rt.localPosition.x, unit_rt.localPosition.y - (index * scroll_item_distance), 0);
			index ++;
		}
		start_main_idx = 0;
		is_init_complete = true;
	}

	/// <summary>
	/// Opens the detail screen for the tapped row. The row's rank becomes gl.ItemOrderIndex, and
	/// the rank count becomes gl.OrderMaxNum, so the detail screen works in the same sorted order.
	/// The start index and scroll offset are saved so the list can be restored on return. After the
	/// turn has ended, or for another company, only the sound plays.
	/// </summary>
	private void TabList()
	{
		if(tab_list_frame == Time.frameCount) { return; }
		tab_list_frame = Time.frameCount;

        gl.PlaySound_OpeningPage();

        GameObject unit = EventSystem.current.currentSelectedGameObject;
		int idx = int.Parse(unit.gameObject.name.Replace(prefab_name, string.Empty));
		
		if(gl.IsEndTurn || gl.CompanyIndex != 0) { return; }

		gl.IsPlaneDetailFromSelectPlanes = false;
		gl.SavePlaneListDetailStartIndex = idx;
		gl.SavePlaneListDetailScrollOffSet = scrolling_layer.GetComponent<RectTransform>().localPosition;
		gl.ItemOrderIndex = idx;
		gl.OrderMaxNum = total_item_num;
		Instantiate (Resources.Load<GameObject>("SubView/PlaneList/PlaneDetailVC"));			
		// Destroys the parent so the whole list screen goes away once the detail screen exists.
		Destroy(gameObject.transform.parent.gameObject);
	}

	/// <summary>
	/// Recycles one row: the row at list position first_idx jumps to one step beyond the row at
	/// last_idx, and takes the rank that is max_display_scroll_num further along in that direction.
	/// It is then moved to the matching end of unit_list, which keeps the list ordered by rank.
	/// Example: with ranks 0 to 15 shown and direction moving forward, the row named 0 goes below
	/// row 15 and becomes rank 16. Equal positions do nothing.
	/// </summary>
	private void UpdateScrollList(int first_idx, int last_idx)
	{
		int direction;

		if(first_idx < last_idx)	{	direction = define.ON;		}
		else if(first_idx > last_idx)	{	direction = define.None - define.ON;		}
		else	{	return;	}

		Vector3 target_pos = unit_list [last_idx].GetComponent<RectTransform> ().localPosition;
		unit_list [first_idx].GetComponent<RectTransform> ().localPosition = new Vector3 (target_pos.x, target_pos.y - (direction * scroll_item_distance), 0);

		string text = unit_list [first_idx].transform.name;

		int str_replace = int.Parse(text.Replace(prefab_name, string.Empty));	
		int replace_str = str_replace + direction * max_display_scroll_num;
		unit_list[first_idx].transform.name = prefab_name + replace_str.ToString();			
		// Clears the highlight sprite, because the row now shows a different plane.
		unit_list[first_idx].GetComponent<Image>().sprite = spriteBar[define.OFF];

		GameObject unit = unit_list [first_idx];

		unit_list.RemoveAt (first_idx);

		if(first_idx < last_idx) {		unit_list.Add (unit);		}
		else	{	unit_list.Insert(define.None, unit);	}
		UpdateScrollView ();
	}

	// Called By Pre-Defiend Interface
	public void scrollViewDidScroll()
	{
		if (scroll_item_distance == 0) { return; }

		Vector3 scroll_pos = scrolling_layer.GetComponent<RectTransform> ().localPosition;
		float scroll_distance = (scroll_pos.y - begin_drag_position.y) / scroll_item_distance; //match scroll data
		
		// Moves forward only while planes remain beyond the window, and only after more than one
		// row past the current start, which leaves one row of slack.
		if(start_main_idx + max_display_scroll_num < total_item_num &&
		   scroll_distance > start_main_idx + 1)
		{
			int size = (int)scroll_distance - start_main_idx;
			
			for(int i = 0; i < size; i++)
			{
				UpdateScrollList(define.None, (max_display_scroll_num - define.ON));
				// The new start is read back from the first row's name rather than counted, so it
				// always matches the pool.
				start_main_idx = int.Parse(unit_list[define.None].transform.name.Replace(prefab_name, string.Empty));

				// Stops once the window reaches the last plane, so no rank past total_item_num - 1
				// plus the pool's hidden rows is created.
				if(start_main_idx + max_display_scroll_num >= total_item_num) { break; }
			}
		}
		else if(start_main_idx > define.None && scroll_distance < start_main_idx)
		{
			int size = start_main_idx - (int)scroll_distance;

			for(int i = 0; i < size; i++)
			{
				UpdateScrollList(max_display_scroll_num - define.ON, define.None);
				start_main_idx = int.Parse(unit_list[define.None].transform.name.Replace(prefab_name, string.Empty));

				if(start_main_idx <= define.None) { break; }
			}
		}
	}

	/// <summary>
	/// Stores in gl.SelectedPlaneIndex the fleet index of the first plane this screen lists.
	/// </summary>
	private void GetPlaneIndex()
	{
		for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
		{
			if((gl.IsAllPlaneDetail && 
			   ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
 			    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
 				(gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
			{
				gl.SelectedPlaneIndex = i;

				break;
			}
		}
	}

	/// <summary>
	/// Ranks every listed plane into gl.ItemOrder, indexed by fleet position, with ranks starting
	/// at define.None. Most sorts are pairwise counting sorts: for each qualifying pair, the plane
	/// that should come later gets one more. A plane's rank is therefore the count of planes placed
	/// ahead of it, and ties go to the later fleet index. Planes not listed keep the reset value,
	/// so UpdateScrollView must check the list filter again when matching ranks.
	/// </summary>
	private void GetOrder(int sort_by)
	{
		for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
		{
			gl.ItemOrder[i] = define.None;
		}

		// Sort 0 is fleet order among listed planes. In model mode the outer loop over models
		// matches only when p equals the selected model, so it also yields fleet order.
		if(sort_by == define.None)
		{
			int order = define.None;

			if(!gl.IsAllPlaneDetail)
			{
				for(int p = define.None; p < Global.PlaneModelNum; p++)
				{
					for(int i = define.None; i < gl.PlaneNum[gl.CompanyIndex]; i++)
					{
						if(gl.Plane[gl.CompanyIndex][i].model == p && gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex)
						{
							gl.ItemOrder[i] = order;
							order++;
						}
					}
				}
			}
			else
			{
				for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
				{
					if((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
					   (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))
					{
						gl.ItemOrder[i] = order;
						order++;
					}
				}
			}
		}
		else if(sort_by == 1)
		{
            // Sort 1 in model mode falls back to fleet order, since every listed plane shares one
            // model name.
            if (!gl.IsAllPlaneDetail)
            {
                int order = define.None;

                for (int p = define.None; p < Global.PlaneModelNum; p++)
                {
                    for (int i = define.None; i < gl.PlaneNum[gl.CompanyIndex]; i++)
                    {
                        if (gl.Plane[gl.CompanyIndex][i].model == p && gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex)
                        {
                            gl.ItemOrder[i] = order;
                            order++;
                        }
                    }
                }
            }
            else
            {
                // Ascending by model name: the plane whose name compares greater ordinally gets
                // the extra count. Example: names B, A, C give ranks 1, 0, 2.
                for (int i = 0; i < gl.PlaneNum[gl.CompanyIndex] - 1; i++)
                {
                    for (int j = i + 1; j < gl.PlaneNum[gl.CompanyIndex]; j++)
                    {
                        int first = gl.Plane[gl.CompanyIndex][i].model;
                        int second = gl.Plane[gl.CompanyIndex][j].model;

                        if ((gl.PlaneInfo[first].classnum > define.None && gl.PlaneInfo[second].classnum > define.None && gl.IsCargo == define.None) ||
                           (gl.PlaneInfo[first].classnum == define.None && gl.PlaneInfo[second].classnum == define.None && gl.IsCargo == define.ON))
                        {
                            if (string.CompareOrdinal(gl.PlaneInfo[first].name, gl.PlaneInfo[second].name) > define.None)
                            {
                                gl.ItemOrder[i]++;
                            }
                            else
                            {
                                gl.ItemOrder[j]++;
                            }
                        }
                    }
                }
            }
        }
		else if(sort_by == 2)
		{
			// Sort 2 groups by status. Ordered planes take ranks first, then planes on sale, then
			// unassigned planes, each group in fleet order. Every routed plane starts at the same
			// next rank and is spread out below by pairwise route comparison.
			int order = define.None;

			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
			{
				if(gl.Plane[gl.CompanyIndex][i].order_status > define.None)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
					 	    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
					{
						gl.ItemOrder[i] = order;
						order++;
					}
				}
			}

			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
			{
				if(gl.Plane[gl.CompanyIndex][i].order_status < define.None)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
					{
						gl.ItemOrder[i] = order;
						order++;
					}
				}
			}

			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
			{
				if(gl.Plane[gl.CompanyIndex][i].route_idx == define.None - define.ON && gl.Plane[gl.CompanyIndex][i].order_status == define.None)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
					{
						gl.ItemOrder[i] = order;
						order++;
					}
				}
			}

			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
			{
				if(gl.Plane[gl.CompanyIndex][i].route_idx > define.None)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
					{
						gl.ItemOrder[i] = order;
					}
				}
			}

			// Caches the route array index of each later plane so it is looked up only during the
			// first outer pass that reaches the inner loop. temp marks that the cache has been
			// filled.
			int[] router_array_idx = new int[4000];
			int temp = define.None;

			for(int i = define.None; i < gl.PlaneNum[gl.CompanyIndex] - 1; i++)
			{
				int idx1 = gl.getRouteArrayIndex(gl.CompanyIndex, gl.Plane[gl.CompanyIndex][i].route_idx);
				// Planes whose route cannot be found in the company's route array are skipped as
				// the first plane of a pair.
				if(idx1 < define.None) { continue; }

				int first_go = gl.Route[gl.CompanyIndex][idx1].city[define.None];
				int first_back = gl.Route[gl.CompanyIndex][idx1].city[define.ON];

				if(gl.Plane[gl.CompanyIndex][i].route_idx > define.None)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
					{
						for(int j = i + 1; j < gl.PlaneNum[gl.CompanyIndex]; j++)
						{
							if(gl.Plane[gl.CompanyIndex][j].route_idx > define.None)
							{
								if((gl.IsAllPlaneDetail && 
								    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum > define.None && gl.IsCargo == define.None) ||
									    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum == define.None && gl.IsCargo == define.ON))) ||
								    (gl.Plane[gl.CompanyIndex][j].model == gl.SelectedModelIndex))
								{
									if(temp == define.None)						//first, second routed between, need second route index search
									{
										router_array_idx[j] = gl.getRouteArrayIndex(gl.CompanyIndex, gl.Plane[gl.CompanyIndex][j].route_idx);
									}

									int idx2 = router_array_idx[j];

									int second_go = gl.Route[gl.CompanyIndex][idx2].city[define.None];
									int second_back = gl.Route[gl.CompanyIndex][idx2].city[define.ON];

									// Orders routes by departure city name, then by arrival city
									// name. Fully equal routes give the extra count to the later
									// plane.
									if(string.CompareOrdinal(gl.City[first_go].name, gl.City[second_go].name) > define.None)
									{
											gl.ItemOrder[i] += 1;
									}
									else if(string.CompareOrdinal(gl.City[first_go].name, gl.City[second_go].name) < define.None)
									{
											gl.ItemOrder[j] += 1;
									}
									else if(string.CompareOrdinal(gl.City[first_back].name, gl.City[second_back].name) > define.None)
									{
											gl.ItemOrder[i] += 1;
									}
									else
									{
											gl.ItemOrder[j] += 1;
									}
								}
							}
						}

						temp = define.ON;
					}
				}
			}
		}
		else if(sort_by == 3)
		{
			// Sorts 3 to 6 rank larger values first: when the earlier plane's value is smaller it
			// gets the extra count. Example: ranges 500, 800, 300 give ranks 1, 0, 2. Both planes
			// of a pair must pass the filter.
			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex] - 1; i++)
			{
				for(int j = i + 1; j < gl.PlaneNum[gl.CompanyIndex]; j++)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex && gl.Plane[gl.CompanyIndex][j].model == gl.SelectedModelIndex))
					{
							   // Flight range, larger first.
							   if(gl.Plane[gl.CompanyIndex][i].flight_range < gl.Plane[gl.CompanyIndex][j].flight_range)	{	gl.ItemOrder[i] ++;	}
						else												{	gl.ItemOrder[j] ++;	}
					}
				}
			}
		}
		else if(sort_by == 4)
		{
			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex] - 1; i++)
			{
				for(int j = i + 1; j < gl.PlaneNum[gl.CompanyIndex]; j++)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex && gl.Plane[gl.CompanyIndex][j].model == gl.SelectedModelIndex))
					{
							   // Remaining lifetime, larger first.
							   if(gl.Plane[gl.CompanyIndex][i].lifetime_left < gl.Plane[gl.CompanyIndex][j].lifetime_left)	{	gl.ItemOrder[i] ++;	}
						else												{	gl.ItemOrder[j] ++;	}
					}
				}
			}
		}
		else if(sort_by == 5)
		{
			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex] - 1; i++)
			{
				for(int j = i + 1; j < gl.PlaneNum[gl.CompanyIndex]; j++)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex && gl.Plane[gl.CompanyIndex][j].model == gl.SelectedModelIndex))
					{
								// Value, larger first.
								if(gl.Plane[gl.CompanyIndex][i].value < gl.Plane[gl.CompanyIndex][j].value)		{	gl.ItemOrder[i] ++;	}
							else												{	gl.ItemOrder[j] ++;	}
					}
				}
			}
		}
		else if(sort_by == 6)
		{
			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex] - 1; i++)
			{
				for(int j = i + 1; j < gl.PlaneNum[gl.CompanyIndex]; j++)
				{
					if((gl.IsAllPlaneDetail && 
					    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum > define.None && gl.IsCargo == define.None) ||
						    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum == define.None && gl.IsCargo == define.ON))) ||
					    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex && gl.Plane[gl.CompanyIndex][j].model == gl.SelectedModelIndex))

					{
							 // Satisfaction, larger first.
							 if(gl.Plane[gl.CompanyIndex][i].satisfaction < gl.Plane[gl.CompanyIndex][j].satisfaction)	{	gl.ItemOrder[i] ++;	}
						else												{	gl.ItemOrder[j] ++;	}
					}
				}
			}
		}

		// For the reversed direction, mirrors each listed plane's rank within total_item_num, so
		// the first of five becomes the last.
		if(gl.PlaneListSortUp)
		{
			for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
			{
				if((gl.IsAllPlaneDetail && 
				    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
					    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
				    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
				{
					gl.ItemOrder[i] = total_item_num - gl.ItemOrder[i] - define.ON;
				}
			}
		}

		// Saves the sort so InitData restores it the next time this screen opens.
		gl.SavePlaneListSortBy = gl.PlaneListSortBy;
		gl.SavePlaneListSortUp = gl.PlaneListSortUp;
	}

	/// <summary>
	/// Computes what renovating one plane of the current company would cost, and the satisfaction
	/// it would reach with its present seat layout. Results are left in renovation_cost and
	/// plane_satisfaction for the caller. The cost is a tenth of the model price minus its max
	/// payload, plus seat prices scaled by seat class, plus per-option extras.
	/// </summary>
	private void CalcPlanePriceSatisfaction(int plane_idx)
	{
		renovation_cost = 0;
		plane_satisfaction = 0;
		int seat_price = 0;

		// friendly, group, couple, reservation
		float[,] seat_classify_rate = new float[3, 4]{{1.0f, 0.3f, 1.6f, 2.4f},{1.4f, 0.3f, 2.4f, 2.4f},{1.8f, 0.3f, 3.6f, 2.4f}};		// economy, business, first

		int[] seat_num = new int[3];
		int[] seat_pitch  = new int[3];
		int[] seat_class = new int[3];															// database option value;
		// Each flag is unpacked from the packed seat_classify value. Example: 73 gives type 73 % 8
		// = 1, reservation 73 / 64 = 1, couple (9 / 32) = 0, group (9 / 16) = 0 and friendly (9 /
		// 8) = 1.
		int[,] seat_classify = new int[3, 4];													// extra seat options count value
		float[] ratio = new float[3];															// slot ratio to max payload

		for(int i = 0; i < 3; i++)
		{
			seat_num[i] = gl.Plane[gl.CompanyIndex][plane_idx].seat_num[i];
			seat_pitch[i] = gl.Plane[gl.CompanyIndex][plane_idx].seat_pitch[i];
		}

		for(int i = 0; i < 3; i++)
		{
			seat_class[i] = gl.Plane[gl.CompanyIndex][plane_idx].seat_classify[i] % 8;							// type ( 0 = Economy, 1 = Business, 2 Fast
			seat_classify[i, 3] = gl.Plane[gl.CompanyIndex][plane_idx].seat_classify[i] / 64;					// option 7 reservation
			seat_classify[i, 2] = (gl.Plane[gl.CompanyIndex][plane_idx].seat_classify[i] % 64) / 32;			// option 6 couple
			seat_classify[i, 1] = ((gl.Plane[gl.CompanyIndex][plane_idx].seat_classify[i] % 64) % 32) / 16;		// option 5 group
			seat_classify[i, 0] = (((gl.Plane[gl.CompanyIndex][plane_idx].seat_classify[i] % 64) % 32) % 16) / 8;	// option 4 friendly
		}

		for(int i = 0; i < 3; i++)
		{
			// Share of the model's max payload taken by each class, weighted by the class seat
			// ratio and by how far its pitch exceeds the minimum.
			ratio[i] = (float)seat_num[i] * gl.SeatRatio[i] * ((float)seat_pitch[i] / (float)gl.MinSeatPitch[i]) / (float)gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].max_payload;
		}

		// Single-class models count only economy, at a full share. Two-class models ignore the
		// third class.
		if(gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].classnum == 1)
		{
			ratio[0] = 1.0f;
			ratio[1] = ratio[2] = 0.0f;
		}
		else if(gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].classnum == 2)
		{
			ratio[2] = 0.0f;
		}

		// Example: a price of 10000 and a max payload of 200 start the cost at 1000 - 200 = 800.
		// Then 100 seats at a seat price of 5 in class type 1 add 100 * 5 * 1.3 = 650.
		renovation_cost = (int)(gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].price * 0.1f) - gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].max_payload;

		for(int i = 0; i < 3; i++)
		{
			renovation_cost += (int)((float)seat_num[i] * (float)gl.SeatPrice[i] * ((float)seat_class[i] *0.3f + 1.0f));
			seat_price += (int)((float)seat_num[i] * (float)gl.SeatPrice[i] * ((float)seat_class[i] *0.3f + 1.0f));
		}

		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < 4; j++)
			{
				// Each enabled option adds seats times its per-class rate. The same amount also
				// goes into seat_price, which feeds satisfaction.
				renovation_cost += (int)((float)gl.Plane[gl.CompanyIndex][plane_idx].seat_num[i] * (float)seat_classify[i, j] * seat_classify_rate[i, j]);
				seat_price += (int)((float)gl.Plane[gl.CompanyIndex][plane_idx].seat_num[i] * (float)seat_classify[i, j] * seat_classify_rate[i, j]); 
			}
		}

		// Model preference weighs less as turns pass. Example: a preference of 3 gives 3000 / 40 =
		// 75 at turn 0, and 3000 / 50 = 60 at turn 120.
		plane_satisfaction = (float)gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].preference * 1000.0f / (float)(gl.TurnNum / 12.0f + 40.0f);
		// Each class adds or loses satisfaction as its pitch-to-minimum ratio sits above or below
		// 1.2, scaled by that class's payload share.
		plane_satisfaction += (((float)seat_pitch[0] / (float)gl.MinSeatPitch[0] - 1.2f) * 1000.0f * ratio[0]) + (((float)seat_pitch[1] / (float)gl.MinSeatPitch[1] - 1.2f) * 1000.0f * ratio[1]) + (((float)seat_pitch[2] / (float)gl.MinSeatPitch[2] - 1.2f) * 1000.0f * ratio[2]) + 1.0f;
		plane_satisfaction += (float)seat_price / (float)gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].price * 5000.0f;
		// Lifetime factor, clamped to the range 0.85 to 1. Example: 120 left gives 144 / 240 =
		// 0.6, which rises to 0.85. 216 or more left gives 1.
		float lifetime = (gl.Plane[0][plane_idx].lifetime_left + 24) / 240.0f;
		if(lifetime > 1) { lifetime = 1; }
		else if(lifetime < 0.85f ) { lifetime = 0.85f; }
		plane_satisfaction = plane_satisfaction * lifetime;
		// Planes with more than 180 lifetime left pay only 40 percent of the cost.
		if(gl.Plane[0][plane_idx].lifetime_left > 180) { renovation_cost = (int)(renovation_cost * 0.4f); }
	}

	/// <summary>
	/// Asks for confirmation. A yes answer arrives in closeMessageYes, which opens the renovation
	/// threshold screen.
	/// </summary>
	public void RenovationAll()
	{
		showMessageBox(3, 119);
	}

	/// <summary>
	/// Returns to the plane list. The new screen's animator is disabled and SetView is sent to it
	/// before this screen is destroyed.
	/// </summary>
	public void Back()
	{
		gl.PlaySound_BackButton ();

		GameObject list = (GameObject)Instantiate (Resources.Load("SubView/PlaneListVC"));
		GameObject plane_list = list.transform.Find ("PlaneList").gameObject;
		plane_list.GetComponent<Animator>().enabled = false;
		plane_list.SendMessage ("SetView", SendMessageOptions.DontRequireReceiver);

		Destroy(gameObject.transform.parent.gameObject);
	}

	/// <summary>
	/// Toggles the help labels and spreads them left to right so each one starts at least 20 units
	/// past the end of the previous label's text. Example: label 0 at x 0 with a width of 90 pushes
	/// label 1, if it sits at 100, to 110. Each check uses the already shifted previous label.
	/// </summary>
	public void Help()
	{
		gl.PlaySound_HelpButton ();

		tooltip = tooltip ? false : true;
		groupTooltip.SetActive(tooltip);

		for(int i = 1; i < 7; i ++)
		{
			if(imageTooltip[i].GetComponent<RectTransform>().localPosition.x < 
			   imageTooltip[i - 1].GetComponent<RectTransform>().localPosition.x +
			   imageTooltip[i - 1].GetComponent<Text>().preferredWidth + 20)
			{
				imageTooltip[i].GetComponent<RectTransform>().localPosition = new Vector3(
					imageTooltip[i - 1].GetComponent<RectTransform>().localPosition.x +
					imageTooltip[i - 1].GetComponent<Text>().preferredWidth + 20,
					imageTooltip[i].GetComponent<RectTransform>().localPosition.y,
					imageTooltip[i].GetComponent<RectTransform>().localPosition.z);
			}
		}
	}

	/// <summary>
	/// Clears the opened-from-alarm flag so a later opening of this screen shows the back button
	/// again.
	/// </summary>
	public void Close()
	{
        gl.PlaySound_ClosingPage();

		gl.IsPlaneListDetailFromAlarm = false;
		
		Destroy(gameObject.transform.parent.gameObject);
	}

	/// <summary>
	/// Looks for planes to renovate: not ordered or on sale, lifetime and value above zero,
	/// satisfaction at or under the threshold, and a passenger model. The model filter applies in
	/// single-model mode. Satisfaction is stored at ten times the shown percentage, so a threshold
	/// of 60 selects planes at or below a stored 600. With none found, a notice is shown instead.
	/// </summary>
	public void OKFromSetRenovation()
	{
		bool flag = false;
		total_renovation_price = define.None;

		for(int i = define.None; i < gl.PlaneNum[define.None]; i++)
		{
			if(gl.SelectedModelIndex == -1)
			{
				if(gl.Plane[gl.CompanyIndex][i].order_status == define.None && gl.Plane[gl.CompanyIndex][i].lifetime_left > define.None &&
				   gl.Plane[gl.CompanyIndex][i].value > define.None && gl.Plane[gl.CompanyIndex][i].satisfaction <= gl.SetRenovationPercent * 10 && 
				   gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum != define.None)
				{
					flag = true;
					break;
				}
			}
			else
			{
				if(gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex &&
				   gl.Plane[gl.CompanyIndex][i].order_status == define.None && gl.Plane[gl.CompanyIndex][i].lifetime_left > define.None && 
				   gl.Plane[gl.CompanyIndex][i].value > define.None && gl.Plane[gl.CompanyIndex][i].satisfaction <= gl.SetRenovationPercent * 10 &&
				   gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum != define.None)
				{
					flag = true;
					break;
				}
			}
		}			

		if(flag)
		{
			// Second pass with the same filter: sums every candidate's cost into
			// total_renovation_price, which Response later deducts.
			for(int i = define.None; i < gl.PlaneNum[define.None]; i++)
			{
				if(gl.SelectedModelIndex == -1)
				{
					if(gl.Plane[gl.CompanyIndex][i].order_status == define.None && gl.Plane[gl.CompanyIndex][i].lifetime_left > define.None && 
					   gl.Plane[gl.CompanyIndex][i].value > define.None && gl.Plane[gl.CompanyIndex][i].satisfaction <= gl.SetRenovationPercent * 10 &&
					   gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum != define.None)
					{
						CalcPlanePriceSatisfaction(i);
 						total_renovation_price += renovation_cost;
					}
				}
				else
				{
					if(gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex &&
					   gl.Plane[gl.CompanyIndex][i].order_status == define.None && gl.Plane[gl.CompanyIndex][i].lifetime_left > define.None &&
					   gl.Plane[gl.CompanyIndex][i].value > define.None && gl.Plane[gl.CompanyIndex][i].satisfaction <= gl.SetRenovationPercent * 10 &&
					   gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum != define.None)
					{
						CalcPlanePriceSatisfaction(i);
						total_renovation_price += renovation_cost;
					}
				}
			}				

			// All-planes mode shows the total and waits for a yes answer, which reaches Response.
			// Model mode instead opens seat configuration, seeded with the first listed plane's
			// layout.
			if(gl.SelectedModelIndex == -1)
			{
				gl.MessageAdd = "Total Cost: " + total_renovation_price;
				showMessageBox(3, 121);
			}
			else
			{
				gl.OrderMaxNum = total_item_num;
				GetPlaneIndex();

				gl.IsRenovation = true;
				gl.BuyPlaneIdx = 	gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model;

				for(int i=0; i < 3; i++)
				{
					gl.BuyPlaneSeatNum[i] = 	gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_num[i];
					gl.BuyPlanePitch[i] =	gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_pitch[i];
					gl.BuyPlaneSeat[i] = gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_classify[i];
				}

				for(int i = 0; i < 3; i++)
				{
					// Unpacks the packed seat value the same way as CalcPlanePriceSatisfaction,
					// but into flags.
					gl.BuyPlaneSeatType[i] = gl.BuyPlaneSeat[i] % 8;						// type ( 0 = Economy, 1 = Business, 2 Fast
					gl.BuyPlaneSeatOption[i, 3] = gl.BuyPlaneSeat[i] / 64 == 0 ? false : true;			// option 7 reservation
					gl.BuyPlaneSeatOption[i, 2] = (gl.BuyPlaneSeat[i] % 64) / 32 == 0 ? false : true;				// option 6 couple
					gl.BuyPlaneSeatOption[i, 1] = ((gl.BuyPlaneSeat[i] % 64) % 32) / 16 == 0 ? false : true;			// option 5 group
					gl.BuyPlaneSeatOption[i, 0] = (((gl.BuyPlaneSeat[i] % 64) % 32) % 16) / 8 == 0 ? false : true;		// option 4 friendly
				}

				gl.PlaySound_OpeningPage();
				GameObject obj = (GameObject)Resources.Load ("SubView/BuyPlane/SeatConfigurationVC");
				Instantiate (obj);
				// Destroys the parent only after the seat configuration screen exists, so the
				// player never sees a gap between screens.
				Destroy(gameObject.transform.parent.gameObject);
			}
		}
		else
		{
			showMessageBox(2, 120);
		}
	}

	// Called By Pre-Defined Interface
	public void UpdateScrollView()
	{
		if (is_init_complete == false) { return; }

		foreach(GameObject unit in unit_list)
		{
			PlaneListDetailUnit comp = unit.GetComponent<PlaneListDetailUnit>();

			if (gl != null)
			{
				int idx = int.Parse(unit.transform.name.Replace(prefab_name, string.Empty));
				// Falls back to fleet index define.None when no listed plane holds this rank. This
				// only matters for rows that are then hidden.
				int plane_idx = define.None;
				
				for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
				{
					if(gl.ItemOrder[i] == idx)
					{
						if((gl.IsAllPlaneDetail && 
						    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > define.None && gl.IsCargo == define.None) ||
							    (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == define.None && gl.IsCargo == define.ON))) ||
						    (gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex))
						{
							plane_idx = i;
							break;
						}
					}
				}
				
				if(idx < total_item_num)
				{
					unit.SetActive(true);

					comp.textRoute.fontSize = font_size;

					comp.textModel.text = gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].name;

					// The stop-over icon starts invisible, through zero alpha, and is shown only
					// for routes that have a stop-over.
					comp.imageStopOver.color = new Color(255f, 255f, 255f, 0f);

					// Ordered planes show only the ordered label, with life and satisfaction
					// blanked. Other planes show on sale, unused, or their route's two city names.
					if(gl.Plane[gl.CompanyIndex][plane_idx].order_status > define.None)					{	comp.textRoute.color = gl.Gray;		comp.textRoute.text = lang_mgr.getString("ordered");
						comp.textLife.text = "";
						comp.textSatisfaction.text = "";

					}
					else
					{
						if(gl.Plane[gl.CompanyIndex][plane_idx].order_status < define.None)				{	comp.textRoute.color = gl.Cyan;		comp.textRoute.text = lang_mgr.getString("on_sale");	}
							else if(gl.Plane[gl.CompanyIndex][plane_idx].route_idx == define.None - define.ON) 	{	comp.textRoute.color = gl.Red;		comp.textRoute.text = lang_mgr.getString("unused_plane");	}	
						else 																		{	comp.textRoute.color = gl.Gray;		comp.textRoute.text = gl.City[gl.Route[gl.CompanyIndex][gl.getRouteArrayIndex(gl.CompanyIndex, gl.Plane[gl.CompanyIndex][plane_idx].route_idx)].city[define.None]].name + " - "
								+ gl.City[gl.Route[gl.CompanyIndex][gl.getRouteArrayIndex(gl.CompanyIndex, gl.Plane[gl.CompanyIndex][plane_idx].route_idx)].city[define.ON]].name;
						// Requires the route lookup to succeed before reading stop_over.
						if(gl.getRouteArrayIndex(gl.CompanyIndex, gl.Plane[gl.CompanyIndex][plane_idx].route_idx) > define.None - define.ON && gl.Route[gl.CompanyIndex][gl.getRouteArrayIndex(gl.CompanyIndex, gl.Plane[gl.CompanyIndex][plane_idx].route_idx)].stop_over > define.None)
						{
							comp.imageStopOver.color = new Color(255f, 255f, 255f, 255f);
						}
					}

						// Lifetime at or below zero is shown in red.
						if(gl.Plane[gl.CompanyIndex][plane_idx].lifetime_left <= define.None)	{	comp.textLife.text = gl.Plane[gl.CompanyIndex][plane_idx].lifetime_left + "m";	comp.textLife.color = gl.Red;		}	
						else									{	comp.textLife.text = gl.Plane[gl.CompanyIndex][plane_idx].lifetime_left + "m";	comp.textLife.color = gl.Gray;		}					

						// Stored satisfaction divided by ten. Example: 734 shows as 73%.
						comp.textSatisfaction.text = (gl.Plane[gl.CompanyIndex][plane_idx].satisfaction / 10) + "%";	
					}

					if(gl.DistanceUnits == define.None)		{	comp.textRange.text = gl.Plane[gl.CompanyIndex][plane_idx].flight_range.ToString() + "km";		}
					else									{	comp.textRange.text = gl.Kilometers2Miles(gl.Plane[gl.CompanyIndex][plane_idx].flight_range).ToString() + "mi";		}

					// Passenger models show three class seat counts. Other models show the first
					// count as tons.
					if(gl.PlaneInfo[gl.Plane[gl.CompanyIndex][plane_idx].model].classnum > define.None)		comp.textPayload.text = gl.Plane[gl.CompanyIndex][plane_idx].seat_num[define.None] + "/" + gl.Plane[gl.CompanyIndex][plane_idx].seat_num[define.ON] + "/" + gl.Plane[gl.CompanyIndex][plane_idx].seat_num[2];
					else										comp.textPayload.text = gl.Plane[gl.CompanyIndex][plane_idx].seat_num[define.None] + " ton";

					// A value of zero marks a leased plane.
					if(gl.Plane[gl.CompanyIndex][plane_idx].value == 0)	{	comp.textValue.text = lang_mgr.getString("leased");	}
					else								{	comp.textValue.text = "$ " + Currency.currency(gl.Plane[gl.CompanyIndex][plane_idx].value) + "K";	}

				}
				else
				{
					unit.SetActive(false);
				}
			}
		}
	}

	// interface
	public void UpdateView()
	{
		for(int i = 0; i < 6; i ++)
		{
			buttonSort[i].image.sprite = spriteTab[0];
			buttonSort[i].transform.Find("Text").GetComponent<Text>().color = Color.white;
		}

		if(gl.PlaneListSortBy > define.None)
		{
			buttonSort[gl.PlaneListSortBy - define.ON].image.sprite = spriteTab[1];
			buttonSort[gl.PlaneListSortBy - define.ON].transform.Find("Text").GetComponent<Text>().color = gl.Gray;
		}

		buttonPayload.transform.Find ("Image").GetComponent<Image> ().sprite = spritePayload [gl.IsCargo];
	}

	/// <summary>
	/// Routes yes answers by message index. The first opens the renovation threshold screen and
	/// passes this object to it through SetView. The second applies the bulk renovation.
	/// </summary>
	protected override void closeMessageYes()
	{
		base.closeMessageYes();

		if(gl.MessageIndex == 119)
		{
			gl.IsRenovation = true;
			GameObject detail = (GameObject)Instantiate (Resources.Load("SubView/PlaneList/SetRenovationVC"));
			GameObject set_renovation = detail.transform.Find("SetRenovation").gameObject;
			set_renovation.SendMessage ("SetView", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else if(gl.MessageIndex == 121)
		{
			request_idx = REQUEST.RENOVATE_PLANE_MULTI;
			Response();
		}
	}

	/// <summary>
	/// Applies bulk renovation using the same filter as OKFromSetRenovation, over company 0's
	/// planes. Each one gets the new satisfaction, half the cost added to its value (801 adds 400
	/// by integer division), and the current turn as its renovation turn.
	/// </summary>
	private void Response()
	{
		if(request_idx == REQUEST.RENOVATE_PLANE_MULTI)
		{
			if(gl.SelectedModelIndex == -1)
			{
				for(int i = 0; i < gl.PlaneNum[define.None]; i++)
				{
					if(gl.Plane[define.None][i].order_status == define.None && gl.Plane[define.None][i].lifetime_left > define.None && 
					   gl.Plane[define.None][i].value > define.None && gl.Plane[define.None][i].satisfaction <= gl.SetRenovationPercent * 10 &&
					   gl.PlaneInfo[gl.Plane[define.None][i].model].classnum != define.None)
					{
						CalcPlanePriceSatisfaction(i);

						Debug.Log ("plane_satisfaction = " + plane_satisfaction);
						gl.Plane[define.None][i].satisfaction = (int)plane_satisfaction;
						gl.Plane[define.None][i].value += renovation_cost / 2;
						gl.Plane[define.None][i].renovated_turn = gl.TurnNum;
					}
				}
			}
			else
			{
				for(int i = 0; i < gl.PlaneNum[define.None]; i++)
				{
					if(gl.Plane[define.None][i].model == gl.SelectedModelIndex && gl.Plane[define.None][i].order_status == define.None && gl.Plane[define.None][i].lifetime_left > define.None &&
					   gl.Plane[define.None][i].value > define.None && gl.Plane[define.None][i].satisfaction <= gl.SetRenovationPercent * 10 &&
					   gl.PlaneInfo[gl.Plane[define.None][i].model].classnum != define.None)
					{
						CalcPlanePriceSatisfaction(i);

						gl.Plane[define.None][i].satisfaction = (int)plane_satisfaction;
						gl.Plane[define.None][i].value += renovation_cost / 2;
						gl.Plane[define.None][i].renovated_turn = gl.TurnNum;
					}
				}
			}	
			
			// Charges the total summed earlier in OKFromSetRenovation rather than the costs just
			// recomputed, so that method must have run first.
			gl.CompanyCash[define.None] -= total_renovation_price;

			showDelayMessageBox (1, 163);
			UpdateView();
			// Redraws rows so the new satisfaction and value appear, and refreshes the cash
			// display.
			UpdateScrollView();
			UpdateMoneyView();
		}
	}
}
