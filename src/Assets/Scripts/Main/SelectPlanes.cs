/*
 * Runs the screen where the player picks up to five planes for a route, either one being created
 * or one being edited, and writes the choice into gl. Start loads texts, InitData fills
 * available_plane_list with usable plane indices, and UpdatePlaneInfo and UpdateView show the
 * highlighted plane. The Init coroutine then builds a pool of 15 row objects that
 * scrollViewDidScroll recycles while scrolling. Each row's name carries its list index, which
 * TabList and CheckPlane read back on a click. For an edited route, Back works out a new schedule
 * and class fares and, when the planes differ from what the route stores, Response writes planes,
 * fares and slot counts back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Etc.Classes.Lang;
using System;

public class SelectPlanes : NetworkObject
{
	/// <summary>
	/// Text lookup built in Start from the "makeroute_" table for gl.Language; it supplies the
	/// title, the leased label and the upgrade names.
	/// </summary>
	private Lang lang_mgr;

	/// <summary>
	/// Size of the row pool: however many planes are listed, only this many row objects exist and
	/// they are moved and renamed as the list scrolls.
	/// </summary>
	const int max_display_scroll_num = 15;
	
    /// <summary>
    /// Route icon, indexed by gl.IsCargo (0 or 1) for a direct route and by 2 for a route with a
    /// stop-over city.
    /// </summary>
    public Sprite[] spriteIcon = new Sprite[3];
    public Sprite[] spriteStopOver = new Sprite[2];
    /// <summary>
    /// Checkbox sprites for a list row: index 1 when the row's plane is in gl.SelectedPlanes, index
    /// 0 otherwise.
    /// </summary>
    public Sprite[] spriteCheckbox = new Sprite[2];

    public Image imageIcon;

    public Image imageEconomy;
    public Image imageBusiness;
    public Image imageFirst;
    public Image imagePayload;

    public Text textTitle;
    public Text textRoute;

    public Text textName;
    public Text textLeased;

    public Text textLifespanValue;
    public Text textSpeedValue;
    public Text textRangeValue;
    public Text textSatisfactionValue;
    public Text textFuelEfficiencyValue;

    public Text textTotalSeatsValue;
    public Text textEconomyValue;
    public Text textBusinessValue;
    public Text textFirstValue;

    public Text textUpgradeValue0;
    public Text textUpgradeValue1;

    public Button buttonBack;
    public Button buttonNext;
    public Button buttonClose;
    public Button buttonHelp;
    public Button buttonView;

    /// <summary>
    /// Payload icons; UpdateView sets index 1 for cargo routes.
    /// </summary>
    public Sprite[] spritePayload = new Sprite[2];

	// for scroll view
	public GameObject prefab_scroll_list;
	/// <summary>
	/// Content RectTransform of the scroll view; its localPosition.y, measured against
	/// begin_drag_position, drives row recycling.
	/// </summary>
	public GameObject scrolling_layer;
    [HideInInspector]
	private int total_item_num;

	/// <summary>
	/// Pooled row objects ordered top to bottom on screen; element 0 is always the topmost row
	/// currently placed.
	/// </summary>
	List<GameObject> unit_list;
	/// <summary>
	/// Name prefix of each row; the number after it is the row's index into available_plane_list
	/// and is parsed back with int.Parse, so rows must keep this exact naming.
	/// </summary>
	string prefab_name = "scroll_content_";

	/** backup the coordinates when start drag on scroll view */
	Vector3 begin_drag_position;
	/// <summary>
	/// List index held by the topmost pooled row, updated from unit_list[0]'s name after each
	/// recycle step.
	/// </summary>
	int start_main_idx;
	/// <summary>
	/// Set by ResetScrollList; until then UpdateScrollView does nothing because the rows are not
	/// yet built or placed.
	/// </summary>
	bool is_init_complete = false;
	/// <summary>
	/// Vertical step between rows in pixels (row height plus ofs); stays 0 until Init runs, and
	/// scrollViewDidScroll returns early while it is 0 so it never divides by zero.
	/// </summary>
	int scroll_item_distance;
	/// <summary>
	/// Maps a list position to an index into gl.Plane[0]; filled in InitData, at most 500 entries,
	/// which is why the second fill loop stops at 500.
	/// </summary>
	int[] available_plane_list = new int[500];
	/// <summary>
	/// Scratch value in InitData: 0 for a model with seat classes, 1 for one without, compared
	/// against gl.IsCargo.
	/// </summary>
	int plane_type;
	/// <summary>
	/// Count of used entries in available_plane_list; UpdatePlaneInfo only shows details for
	/// indices below it.
	/// </summary>
	int available_planes;

	/// <summary>
	/// True while a model 94 plane is part of the selection; CheckPlane uses it to keep that model
	/// from being mixed with any other.
	/// </summary>
	bool selected_concorde;
	/// <summary>
	/// Whether at least one plane is selected; UpdateView enables the Next button only when this is
	/// true.
	/// </summary>
	bool check_plane;
	GameObject model_plane;

	/// <summary>
	/// List position of the highlighted row; set by TabList and CheckPlane, and restored from
	/// gl.SaveSelectPlanesScrollStartIndex when returning to a new route.
	/// </summary>
	int touched_idx;
	/// <summary>
	/// Per-class fares (economy, business, first) computed in Back and written to the route by
	/// Response.
	/// </summary>
	int[] class_fare = new int[3];
	/// <summary>
	/// Schedule computed in Back and applied by Response, which moves airport slot usage by the
	/// difference from the old schedule.
	/// </summary>
	int changed_schedule;
	/// <summary>
	/// Snapshot of gl.SelectedPlanes taken in InitData for an existing route; Back compares against
	/// it to decide whether the schedule is recalculated.
	/// </summary>
	int[] past_selected_planes = new int[5];
	bool check_change_selected_planes;
	/// <summary>
	/// Selects what Response does; CHANGE_PLANE is the only request.
	/// </summary>
	REQUEST request_idx;
	enum REQUEST {
		CHANGE_PLANE,
	}
	/// <summary>
	/// Gap in pixels added below each row's height to get scroll_item_distance.
	/// </summary>
	const int ofs = 4;


    // Use this for initialization
    void Start()
    {
        // The language table must exist before any getString call, including the ones in
        // UpdatePlaneInfo later in this method.
        lang_mgr = new Lang("language", "makeroute_" + gl.Language);
        textTitle.text = lang_mgr.getString("airplane_selection");
        textLeased.text = lang_mgr.getString("leased");
        

        unit_list = new List<GameObject>();

        // Tells the help view which page to open from this screen.
        gl.HelpNum = 3;

        // Coming back to a new route from a later screen restores the highlighted row and the
        // scroll content position that Next saved.
        if (gl.IsNewRoute)
        {
            touched_idx = gl.SaveSelectPlanesScrollStartIndex;
            scrolling_layer.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(gl.SaveSelectPlanesScrollOffset.x, gl.SaveSelectPlanesScrollOffset.y, 0);
        }

        // InitData must run before UpdatePlaneInfo and UpdateView because both index
        // available_plane_list with touched_idx.
        InitData();
        UpdatePlaneInfo(touched_idx);
		UpdateView();

        // At tutorial step 23 the tutorial is advanced and Close and View are locked, so
        // CheckPlane is the next action the tutorial allows.
        if (gl.TutorialOn && gl.TutorialIdx == 23)
		{
			SceneLoader.tutorialMgr.Next();
			buttonClose.interactable = false;
			buttonView.interactable = false;
		}

        // Row setup is deferred to the coroutine; until it finishes is_init_complete stays false
        // and scroll callbacks are ignored.
        StartCoroutine(Init());
    }

    /// <summary>
    /// Builds the row pool after a short delay, capturing the starting scroll position as the
    /// origin for scroll offsets and the row step from the prefab's height, e.g. a row 80 high
    /// gives 80 + 4 = 84.
    /// </summary>
    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.01f);

        // 초기 좌표 저장. 
        begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;
        // plane
        scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;
        // InitScrollList needs scroll_item_distance, so it runs only after the step above has been
        // measured.
        InitScrollList();
		UpdateScrollView();
	}


    /// <summary>
    /// Prepares the selection state and the list of usable planes. For an existing route it loads
    /// the route's current planes and cities; for a new route it assigns the next route id and
    /// keeps or clears the selection. The list then gets planes already tied to this route, at most
    /// 5, followed by free planes that match the route's passenger or cargo type and reach its
    /// longest leg.
    /// </summary>
    public void InitData()
    {
		selected_concorde = false;

		// Editing an existing route: its stored plane ids become gl.Plane array indices in
		// gl.SelectedPlanes, with -1 in empty slots.
		if (!gl.IsNewRoute)
		{
            gl.SelectedPlaneNum = 0;
			for (int i = 0; i < 5; i++)
			{
                // A plane_idx above 0 marks an assigned slot; getPlaneArrayIndex turns the stored
                // id into an array position.
                if (gl.Route[0][gl.SelectedRoute].plane_idx[i] > 0)
				{
					gl.SelectedPlanes[i] = gl.getPlaneArrayIndex(0, gl.Route[0][gl.SelectedRoute].plane_idx[i]);

                    // Model 94 cannot share a route with other models, so its presence is recorded
                    // for CheckPlane.
                    if (gl.Plane[0][gl.SelectedPlanes[i]].model == 94) //concorde
                        selected_concorde = true;

					gl.SelectedPlaneNum++;
                }
                else
                {
                    gl.SelectedPlanes[i] = -1;
                }

				// Kept so Back can tell whether the selection changed while this screen was open.
				past_selected_planes[i] = gl.SelectedPlanes[i];
            }

            gl.IsCargo = gl.Route[0][gl.SelectedRoute].classify;

            // A stop_over value of 0 is a direct route; 1 means this entry is the first leg and
            // the next route entry holds the second; any other value means this entry is the
            // second leg and the previous entry holds the first. In all three cases CityForRoute
            // ends up as origin, stop-over, destination.
            if (gl.Route[0][gl.SelectedRoute].stop_over == 0)
            {
                gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute].city[0];
                gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[1];
                gl.CityForRoute[2] = -1;
            }
			else if(gl.Route[0][gl.SelectedRoute].stop_over == 1)
			{
				gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute].city[0];
				gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[1];
				gl.CityForRoute[2] = gl.Route[0][gl.SelectedRoute+1].city[1];
			}
			else
			{
				// Second leg: the origin comes from the previous route entry and this entry's
				// cities become the stop-over and the destination.
				gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute-1].city[0];
				gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[0];
				gl.CityForRoute[2] = gl.Route[0][gl.SelectedRoute].city[1];
			}
		}
		else
		{
			// New route: it gets an id one above the last existing route's id, or 1 when there are
			// no routes, and it occupies slot RouteNum[0].
			if (gl.RouteNum[0] == 0)
            {
                gl.Route[0][gl.RouteNum[0]].idx = 1;
            }
            else
            {
                gl.Route[0][gl.RouteNum[0]].idx = gl.Route[0][gl.RouteNum[0] - 1].idx + 1;
            }

            gl.SelectedRoute = gl.RouteNum[0];

            // MakeRouteChanged[0] is set by Next, so returning from the following screen keeps the
            // planes already picked instead of clearing them.
            if (gl.MakeRouteChanged[0])
            {
                check_plane = true;
            }
            else
            {
                gl.SelectedPlaneNum = 0;
                check_plane = false;
                for (int i = 0; i < 5; i++)
                {
                    gl.SelectedPlanes[i] = -1;
                }
            }
        }

        // Planes already assigned to this route come first in the list, filtered to the route's
        // cargo or passenger type.
        for (int j = 0; j < gl.PlaneNum[0]; j++)
        {
            if (gl.Plane[0][j].route_idx == gl.Route[0][gl.SelectedRoute].idx)
            {
                if (gl.PlaneInfo[gl.Plane[0][j].model].classnum > 0)
                {
                    plane_type = 0; //passenger plane
                }
                else
                {
                    plane_type = 1; //cargo plane
                }

                if (plane_type == gl.IsCargo)
                {
                    available_plane_list[available_planes] = j;
                    available_planes++;

                    // At most 5 such planes are taken, the number of plane slots a route has.
                    if (available_planes == 5)
                    {
                        //until 5
                        break;
                    }
                }
            }
        }

        // Range is checked against the longest leg, e.g. legs of 3000 and 5000 km require a
        // flight_range of at least 5000.
        int dist_between_city = gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1]);
        if (gl.CityForRoute[2] > -1)
        {
            if (dist_between_city < gl.GetDistance(gl.CityForRoute[1], gl.CityForRoute[2]))
            {
                dist_between_city = gl.GetDistance(gl.CityForRoute[1], gl.CityForRoute[2]);
            }
        }

        // Free planes: not on any route, order_status 0, with lifetime left and enough range for
        // the longest leg.
        for (int j = 0; j < gl.PlaneNum[0]; j++)
        {
            if (gl.Plane[0][j].flight_range >= dist_between_city && gl.Plane[0][j].route_idx == -1 &&
                gl.Plane[0][j].order_status == 0 && gl.Plane[0][j].lifetime_left > 0)
            {
                if (gl.CityForRoute[2] > -1)
                {
                    // For a route with a stop-over, the model's catalog range must be at least
                    // 9800 as well, regardless of the plane's own flight_range.
                    if(gl.PlaneInfo[gl.Plane[0][j].model].flight_range < 9800)
                    {
                        //Not available to form stop over route
                        //*maximum range of new plane(cvf) is 9,800 km.
                        continue;
                    }
                } 

                if (gl.PlaneInfo[gl.Plane[0][j].model].classnum > 0)
                {
                    plane_type = 0; //passenger plane
                }
                else
                {
                    plane_type = 1; //cargo plane
                }

                if (plane_type == gl.IsCargo)
                {
                    available_plane_list[available_planes] = j;
                    available_planes++;

                    // available_plane_list has 500 entries, so filling stops there.
                    if (available_planes == 500)
                    {
                        //until 500
                        break;
                    }
                }
            }
        }
        

        // The scroll content height and the number of visible rows follow from this count.
        total_item_num = available_planes;
	}
    

	// plane
	void InitScrollList ()
	{
		// Creates the 15 pooled rows and wires their clicks: the row body goes to TabList and its
		// ButtonCheck child to CheckPlane. Both handlers find the row's list index from the row's
		// name, which ResetScrollList assigns.
		if (prefab_scroll_list == null)
			return;

		for (int i = 0 ; i < max_display_scroll_num ; i ++)
		{
			GameObject scroll = Instantiate (prefab_scroll_list) as GameObject;
            scroll.GetComponent<Button>().onClick.AddListener(TabList);
            scroll.transform.FindChild("ButtonCheck").GetComponent<Button>().onClick.AddListener(CheckPlane);
            scroll.SetActive(true);
            unit_list.Add(scroll);
        }

		// The rows have no parent, name or position until this call.
		ResetScrollList ();
	}
	
	// plane
	private void ResetScrollList ()
	{
		// Sizes the scroll content to hold every listed plane, names the pooled rows 0 to 14 and
		// stacks them downward from the content's top. It then marks the list ready for
		// UpdateScrollView.
		RectTransform scroll_layer = scrolling_layer.gameObject.GetComponent<RectTransform>();
		// Content height covers all planes, not just the pooled rows, e.g. 40 planes at a step of
		// 84 gives 3360 pixels.
		scroll_layer.sizeDelta = new Vector2(scroll_layer.rect.width, total_item_num * scroll_item_distance);

		// 좌표는 상위 부모 좌표와 동일해야 한다.
		Vector3 p = scrolling_layer.GetComponent<RectTransform>().position;

		int index = 0;
		foreach (var item in unit_list)
		{
			item.name = prefab_name + index;
            item.transform.SetParent(scrolling_layer.transform);

			RectTransform unit_tr = item.GetComponent<RectTransform>();
			unit_tr.localScale = Vector3.one;
			// Each row first takes the content's world position, and its local y is then shifted
			// down by index times the row step.
			unit_tr.position = p;
			// 변경된 좌표를 덮어 씌운다.
			unit_tr.localPosition = new Vector3(unit_tr.localPosition.x, unit_tr.localPosition.y - (index * scroll_item_distance), 0);

			index ++;
		}

		// From here UpdateScrollView is allowed to fill rows.
		is_init_complete = true;
	}

	// plane
	private void UpdateScrollList(int first_idx, int last_idx)
	{
		// Moves one pooled row from one end of the list to the other. The direction is set by
		// which index is larger: moving index 0 past the last row scrolls forward, the reverse
		// scrolls back, and equal indices do nothing.
		int p;
		if (first_idx < last_idx)
			p = 1;
		else if (first_idx > last_idx)
			p = -1;
		else
			return;
			
		// 처음 list에 해당하는 좌표를 마지막 list 좌표로 변경 후 업데이트
		Vector3 target_last_position = unit_list[last_idx].GetComponent<RectTransform>().localPosition;	
		// The moved row lands one step beyond the target row: below it when scrolling forward,
		// above it when scrolling back.
		unit_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(target_last_position.x, target_last_position.y - (p * scroll_item_distance), 0);

		string name = unit_list[first_idx].transform.name;
		// The row's list index rises or falls by the pool size, e.g. forward, row scroll_content_2
		// becomes scroll_content_17.
		int old_idx = int.Parse(name.Replace(prefab_name, ""));
		int new_idx = old_idx + (p * max_display_scroll_num);
		unit_list[first_idx].transform.name = prefab_name + new_idx;

		// List 조작
		GameObject o = unit_list[first_idx];
		// unit_list is reordered to match the new screen order, which keeps element 0 as the
		// topmost row that scrollViewDidScroll reads.
		unit_list.RemoveAt(first_idx);
		if (first_idx < last_idx)
			unit_list.Add(o);
		else
			unit_list.Insert(0, o);

		// Every row is refreshed after each move, so the renamed row shows its new plane.
		UpdateScrollView ();
	}

	/** scroll list 변경시 리스트 업데이트 호출 콜백 메서드 */
	public void scrollViewDidScroll ()
	{
		// Called on scroll changes; returns until Init has set a row step.
		if (scroll_item_distance == 0)
			return;

		Vector3 p = scrolling_layer.GetComponent<RectTransform>().localPosition;
		// Scroll offset in rows from the starting position, e.g. 300 pixels at a step of 84 gives
		// about 3.57.
		float current_scroll_y = (p.y - begin_drag_position.y) / scroll_item_distance;

		// Forward case: more planes remain below the pool and the view has moved more than one row
		// past the top pooled row. With the top at 0 and an offset of 3.57, range is 3, so rows 0,
		// 1 and 2 move to 15, 16 and 17 and start_main_idx becomes 3.
		if (start_main_idx + max_display_scroll_num < total_item_num && current_scroll_y > (start_main_idx+1))
		{
			int range = (int)current_scroll_y - start_main_idx;
			for (int i = 0 ; i < range ; i ++)
			{
				UpdateScrollList(0, max_display_scroll_num-1);
				start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, ""));

				// Stops once the pool's last row reaches the last plane, so no row is pushed past
				// the list end.
				if (start_main_idx + max_display_scroll_num >= total_item_num)
					break;
			}
		}
		else if(start_main_idx > 0 && current_scroll_y < start_main_idx)
		{
            // Backward case: the offset is above the top pooled row, e.g. top at 5 and offset 2.4
            // gives a range of 3, moving the bottom row to the top three times.
            int range = start_main_idx - (int)current_scroll_y;
            for (int i = 0 ; i < range ; i ++)
			{
				// Recycling stops at the first list index, so no row gets a negative index.
				UpdateScrollList(max_display_scroll_num-1, 0);
				start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, ""));

                if (start_main_idx <= 0)
                    break;
			}
		}
	}

    /// <summary>
    /// Fills every pooled row from its name: rows with an index past the list are hidden. Visible
    /// rows show the model name, a white background only for the highlighted row, and a ticked or
    /// empty checkbox for selection.
    /// </summary>
    public void UpdateScrollView()
    {
        // Rows do not exist before ResetScrollList; TabList and CheckPlane can reach this earlier.
        if (!is_init_complete)
            return;

        foreach (GameObject item in unit_list)
        {
            SelectPlanesUnit select_planes_itme = item.GetComponent<SelectPlanesUnit>();
			if (gl != null)
            {
                int array_index = int.Parse(item.transform.name.Replace(prefab_name, ""));

				if (array_index < total_item_num)
                {
					item.SetActive(true);

                    // Highlighted row gets an opaque white background; others get the same colour
                    // with zero alpha.
                    if (touched_idx == array_index)
                        select_planes_itme.imageBg.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
                    else
                        select_planes_itme.imageBg.color = new Color32(0xFF, 0XFF, 0xFF, 0x00);

                    select_planes_itme.textModel.text = gl.PlaneInfo[gl.Plane[0][available_plane_list[array_index]].model].name;

					// The ticked checkbox reflects gl.SelectedPlanes, so changes made in
					// CheckPlane appear here.
					if (CheckPlaneSelected(array_index))
					{
						select_planes_itme.buttonCheck.GetComponent<Image>().sprite = spriteCheckbox[1];
					}
					else
					{
						select_planes_itme.buttonCheck.GetComponent<Image>().sprite = spriteCheckbox[0];
					}
				}
				else
				{
					item.SetActive(false);
				}
			}
        }
    }


    /// <summary>
    /// Refreshes the panel header: plane name, route icon and city names, which of the Back, Next
    /// and Close buttons are shown, the cargo layout, and whether Next is usable.
    /// </summary>
    public void UpdateView()
    {
        textName.text = gl.PlaneInfo[gl.Plane[0][available_plane_list[touched_idx]].model].name;

        // A CityForRoute[2] of -1 means a direct route with two city names; otherwise three are
        // shown and the stop-over icon is used.
        if (gl.CityForRoute[2] == -1)
        {
            imageIcon.sprite = spriteIcon[gl.IsCargo];
            textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name;
        }
        else
        {
            imageIcon.sprite = spriteIcon[2];
            textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name + " - " + gl.City[gl.CityForRoute[2]].name;
        }
        
        // Editing an existing route only offers Back; a new route offers Next and Close.
        if (!gl.IsNewRoute)
        {
            SetGui.SetButtonDisable(buttonNext);
            buttonClose.gameObject.SetActive(false);
            buttonNext.gameObject.SetActive(false);
            buttonBack.gameObject.SetActive(true);
        }
        else
        {
            SetGui.SetButtonEnable(buttonNext);
            buttonNext.gameObject.SetActive(true);
            buttonClose.gameObject.SetActive(true);
            buttonBack.gameObject.SetActive(false);
        }

        // Cargo routes swap in the cargo payload sprite and hide all three seat-class images and
        // values.
        if (gl.IsCargo == 1)
        {
            imagePayload.sprite = spritePayload[1];
            imageEconomy.gameObject.SetActive(false);
            imageBusiness.gameObject.SetActive(false);
            imageFirst.gameObject.SetActive(false);
            textEconomyValue.gameObject.SetActive(false);
            textBusinessValue.gameObject.SetActive(false);
            textFirstValue.gameObject.SetActive(false);
        }

        // Evaluated after the enable above, so for a new route Next stays disabled until at least
        // one plane is selected.
        if (check_plane)
        {
            SetGui.SetButtonEnable(buttonNext);
        }
        else
        {
            SetGui.SetButtonDisable(buttonNext);
        }

    }

	/// <summary>
	/// Shows the stats of the plane at list position idx and does nothing for an index outside the
	/// list. It also sets gl.SelectedPlaneIndex from touched_idx and asks the ModelPlane child to
	/// load its model. When the list is empty it clears every value field.
	/// </summary>
	private void UpdatePlaneInfo(int idx)
    {
		if (idx >= 0 && idx < available_planes)
        {
            // Remaining lifetime is in months, e.g. 27 shows "2 Year 3 Mon"; zero or less is drawn
            // in red. Only planes already on the route can reach this, since free planes need
            // lifetime left.
            if (gl.Plane[0][available_plane_list[idx]].lifetime_left <= 0)
            {
                textLifespanValue.text = gl.Plane[0][available_plane_list[idx]].lifetime_left / 12 + " Year " + gl.Plane[0][available_plane_list[idx]].lifetime_left % 12 + " Mon";
                textLifespanValue.color = gl.Red;
            }
            else
            {
                textLifespanValue.text = gl.Plane[0][available_plane_list[idx]].lifetime_left / 12 + " Year " + gl.Plane[0][available_plane_list[idx]].lifetime_left % 12 + " Mon";
                textLifespanValue.color = Color.white;
            }

            // A plane with value 0 gets the leased label.
            if (gl.Plane[0][available_plane_list[idx]].value == 0)
            {
                textLeased.gameObject.SetActive(true);
            }
            else
            {
                textLeased.gameObject.SetActive(false);
            }

            textSpeedValue.text = string.Format("{0:0.00}", gl.Plane[0][available_plane_list[idx]].speed) + " mach";
            if (gl.DistanceUnits == 0)
            {
                textRangeValue.text = Currency.currency(gl.Plane[0][available_plane_list[idx]].flight_range) + "km";
            }
            else
            {
                textRangeValue.text = Currency.currency(gl.Kilometers2Miles(gl.Plane[0][available_plane_list[idx]].flight_range)) + "mi";
            }
            // Satisfaction is divided by 10 with integer division, e.g. 875 shows "87%".
            textSatisfactionValue.text = gl.Plane[0][available_plane_list[idx]].satisfaction / 10 + "%";
            textFuelEfficiencyValue.text = "" + string.Format("{0:0.0}", gl.Plane[0][available_plane_list[idx]].fuel_efficiency);

            // Passenger routes list the three class seat counts and their sum; cargo routes show
            // the model's max payload in the total field.
            if (gl.IsCargo == 0)
            {
                int total_seats = gl.Plane[0][available_plane_list[idx]].seat_num[0]
                    + gl.Plane[0][available_plane_list[idx]].seat_num[1]
                    + gl.Plane[0][available_plane_list[idx]].seat_num[2];
                textTotalSeatsValue.text = "" + total_seats;
                textEconomyValue.text = "" + gl.Plane[0][available_plane_list[idx]].seat_num[0];
                textBusinessValue.text = "" + gl.Plane[0][available_plane_list[idx]].seat_num[1];
                textFirstValue.text = "" + gl.Plane[0][available_plane_list[idx]].seat_num[2];
            }
            else
            {
                textTotalSeatsValue.text = "" + gl.PlaneInfo[gl.Plane[0][available_plane_list[idx]].model].max_payload;
            }

            // Engine levels 1 to 3 each have their own label; a coating adds a comma to the engine
            // text and shows the coating label on the second line.
            if (gl.Plane[0][available_plane_list[idx]].engine == 0 && gl.Plane[0][available_plane_list[idx]].coating == 0) //no upgrades
            {
                textUpgradeValue0.text = lang_mgr.getString("no");
                textUpgradeValue1.text = "";
            }
            else if (gl.Plane[0][available_plane_list[idx]].engine > 0)
            {
                if (gl.Plane[0][available_plane_list[idx]].engine == 1) //engine upgrade
                {
                    textUpgradeValue0.text = lang_mgr.getString("fuel_efficient");
                }
                else if (gl.Plane[0][available_plane_list[idx]].engine == 2) //engine upgrade
                {
                    textUpgradeValue0.text = lang_mgr.getString("power_up");
                }
                else if (gl.Plane[0][available_plane_list[idx]].engine == 3) //engine upgrade
                {
                    textUpgradeValue0.text = lang_mgr.getString("super");
                }

                if (gl.Plane[0][available_plane_list[idx]].coating > 0) //coating upgrade
                {
                    textUpgradeValue0.text = textUpgradeValue0.text + ",";
                    textUpgradeValue1.text = lang_mgr.getString("coating");
                }
                else
                {
                    textUpgradeValue1.text = "";
                }
            }
            else //coating upgrade
            {
                textUpgradeValue0.text = lang_mgr.getString("coating");
            }

            // Uses touched_idx rather than idx; every caller passes touched_idx, so both name the
            // same plane.
            gl.SelectedPlaneIndex = available_plane_list[touched_idx];
        }

        // The ModelPlane child receives LoadModelPlane only when there is at least one plane;
        // DontRequireReceiver lets the call go unanswered.
        if (total_item_num > 0)
        {
            transform.FindChild("ModelPlane").SendMessage("LoadModelPlane", SendMessageOptions.DontRequireReceiver);
        }
		else
		{
			// With no planes, all detail fields and the leased label are blanked.
			textLifespanValue.text = "";
			textSpeedValue.text = "";
            textRangeValue.text = "";
            textSatisfactionValue.text = "";
            textFuelEfficiencyValue.text = "";
            textTotalSeatsValue.text = "";
            textEconomyValue.text = "";
            textBusinessValue.text = "";
            textFirstValue.text = "";
            textUpgradeValue0.text = "";
            textUpgradeValue1.text = "";
            textLeased.text = "";
        }
	}

    /// <summary>
    /// True when the plane at this list position is in any of the five gl.SelectedPlanes slots,
    /// compared by gl.Plane array index.
    /// </summary>
    bool CheckPlaneSelected(int list_idx)
    {
        bool selected = false;
        for (int j = 0; j < 5; j++)
        {
            if (gl.SelectedPlanes[j] == available_plane_list[list_idx])
            {
                selected = true;
                break;
            }
        }
        return selected;
    }

    /// <summary>
    /// Removes a selected plane by moving later slots up one place and setting slot 4 to -1, so the
    /// selection stays packed at the front. Callers check CheckPlaneSelected first; the caller, not
    /// this method, decrements gl.SelectedPlaneNum.
    /// </summary>
    void RemoveSelectPlanes(int list_idx)
    {
        int idx = 0;
        for (int j = 0; j < 5; j++)
        {
            if (gl.SelectedPlanes[j] == available_plane_list[list_idx])
            {
                idx = j;
                break;
            }
        }
        // Shifting up keeps the count-based append in CheckPlane correct, since it writes to slot
        // gl.SelectedPlaneNum.
        for (int j = idx; j < 4; j++)
        {
            gl.SelectedPlanes[j] = gl.SelectedPlanes[j + 1];
        }
        gl.SelectedPlanes[4] = -1;
    }

    /// <summary>
    /// Toggles selection of the row whose checkbox was clicked and makes that row the highlighted
    /// one. Adding is allowed while fewer than 5 planes are selected. Removing a ticked plane
    /// always works.
    /// </summary>
    void CheckPlane()
    {
		// While the tutorial runs, the checkbox only responds at step 24.
		if (gl.TutorialOn && gl.TutorialIdx != 24)
			return;

        // The clicked checkbox is a child of the row, so the row's name, and with it the list
        // index, comes from its parent.
        GameObject button_check = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

		string name = button_check.transform.parent.gameObject.name;
        touched_idx = int.Parse(name.Replace(prefab_name, ""));

        // With 5 planes already selected, clicking an unticked row goes to the removal branch and
        // changes nothing, since that plane is not in the selection.
        if (!CheckPlaneSelected(touched_idx) && gl.SelectedPlaneNum < 5)
        {
            // select plane
            gl.PlaySound_ClickButton();

            // Model 94 excludes every other plane: choosing it while others are selected shows
            // message 102 and clears the selection, so it ends up alone.
            if (!selected_concorde)
            {
                //no concorde is selected
                if (gl.Plane[0][available_plane_list[touched_idx]].model == 94)
                {
                    //this one is concorde
                    if (gl.SelectedPlaneNum != 0)
                    {
                        //some planes are selected
                        //only concorde can be selected
                        showMessageBox(1, 102);
                    }

                    //unselect all planes
                    for (int i = 0; i < 5; i++)
                    {
                        gl.SelectedPlanes[i] = -1;
                    }
                    gl.SelectedPlaneNum = 0;
                    selected_concorde = true;
                }
            }
            else
            {
                // Choosing another model while model 94 is selected shows message 103 when
                // anything is selected and clears the selection first.
                if (gl.Plane[0][available_plane_list[touched_idx]].model != 94)
                {
                    //this one is not concorde
                    if (gl.SelectedPlaneNum != 0)
                    {
                        //not only concorde is selected
                        //concord can't be selected w/ other planes
                        showMessageBox(1, 103);
                    }
                    //unselect concorde
                    for (int i = 0; i < 5; i++)
                    {
                        gl.SelectedPlanes[i] = -1;
                    }
                    gl.SelectedPlaneNum = 0;
                    selected_concorde = false;
                }
            }

            // Appends at the first empty slot, which the packed layout makes equal to the count.
            gl.SelectedPlanes[gl.SelectedPlaneNum] = available_plane_list[touched_idx];
            gl.SelectedPlaneNum++;
            check_plane = true;

        }
        else
        {
            //unselect plane
            if (CheckPlaneSelected(touched_idx))
            {
                // Removing the last plane turns check_plane off, which disables Next in
                // UpdateView.
                gl.PlaySound_ClickButton();
                RemoveSelectPlanes(touched_idx);

                gl.SelectedPlaneNum--;
                if (gl.SelectedPlaneNum == 0)
                {
                    check_plane = false;
                }
            }
        }

        // Update
        UpdatePlaneInfo(touched_idx);
        // Details, header and rows are refreshed so the tick and the highlight move to this row.
        UpdateView();
        UpdateScrollView();

        // At tutorial step 24, choosing a plane advances the tutorial.
        if (gl.TutorialOn && gl.TutorialIdx == 24)
        {
            SceneLoader.tutorialMgr.Next();
        }
    }

    /// <summary>
    /// Stores the scroll content position so Start can restore it when returning to a new route.
    /// </summary>
    private void SaveScrollOffset()
    {
        gl.SaveSelectPlanesScrollOffset = scrolling_layer.GetComponent<RectTransform>().localPosition;
    }

    /// <summary>
    /// New route: returns to MakeRouteVC. Existing route: computes a schedule and class fares for
    /// the current selection. If the selection differs from the route's stored planes, Response
    /// writes everything back; otherwise it reopens RouteManagementVC without changing the route.
    /// </summary>
    public void Back()
    {
        if (gl.IsNewRoute)
        {
            gl.PlaySound_BackButton();
            GameObject new_plane = (GameObject)Resources.Load("SubView/MakeRoute/MakeRouteVC", typeof(GameObject));
            Instantiate(new_plane);

            Resources.UnloadUnusedAssets();
            Destroy(this.gameObject.transform.parent.gameObject);
        }
        else
        {
            // Selected planes are converted to their stored ids, with -1 for empty slots, to
            // compare slot by slot with the route's plane_idx.
            gl.IsSeatConfigurationFromPlaneDetail = false;

            int[] check_select_plane = new int[5];
            for (int i = 0; i < 5; i++)
            {
                if (gl.SelectedPlanes[i] >= 0)
                {
                    check_select_plane[i] = gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].idx;
                }
                else
                    check_select_plane[i] = -1;
            }

            // done_already becomes 1 when any slot differs from what the route stores.
            int done_already = 0;
            for (int i = 0; i < 5; i++)
            {
                if (check_select_plane[i] != gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i])
                {
                    done_already = 1;
                }
            }

            //maximum schedule of the selected planes and free airport slots
            int max_schedule = 0;
            // Free slots per city are owned minus used; for a direct route the lower of origin and
            // destination limits the schedule.
            int[] free_slots = new int[3];
            int available_slots = 0;
            // Slot counts are read through CityForRoute, filled by InitData, while the schedule
            // sums below use the route's own city entries.
            free_slots[0] = gl.UserAirport[0, gl.CityForRoute[0]].owned_slot - gl.UserAirport[0, gl.CityForRoute[0]].used_slot;
            free_slots[1] = gl.UserAirport[0, gl.CityForRoute[1]].owned_slot - gl.UserAirport[0, gl.CityForRoute[1]].used_slot;
            if (free_slots[0] < free_slots[1])
            {
                available_slots = free_slots[0];
            }
            else
            {
                available_slots = free_slots[1];
            }

            // Each selected plane adds its own maximum flights for the route's cities at its
            // speed.
            if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (gl.SelectedPlanes[i] >= 0)
                    {
                        max_schedule += gl.GetMaxSchedule(gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0], gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1], gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].speed);
                    }
                }
            }
            else
            {
                // With a stop-over, the destination's free slots are also a limit, and the middle
                // city needs two slots per flight. E.g. free slots of 10, 6 and 8 give min(10, 6,
                // 8) = 6, then 6 < 12, so 3.
                free_slots[2] = gl.UserAirport[0, gl.CityForRoute[2]].owned_slot - gl.UserAirport[0, gl.CityForRoute[2]].used_slot;
                if (free_slots[2] < available_slots)
                {
                    available_slots = free_slots[2];
                }

                //the stop over city is used twice
                if (free_slots[1] < available_slots * 2)
                {
                    available_slots = free_slots[1] / 2;
                }

                // For a first leg the third city comes from the next route entry; for a second leg
                // the origin comes from the previous entry.
                if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 1)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (gl.SelectedPlanes[i] >= 0)
                        {
                            max_schedule += gl.GetMaxScheduleStopOver(gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0], gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1], gl.Route[gl.CompanyIndex][gl.SelectedRoute + 1].city[1], gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].speed);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (gl.SelectedPlanes[i] >= 0)
                        {
                            max_schedule += gl.GetMaxScheduleStopOver(gl.Route[gl.CompanyIndex][gl.SelectedRoute - 1].city[0], gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0], gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1], gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].speed);
                        }
                    }
                }
            }

            // The route's current schedule is added back, because those slots are returned when
            // the schedule changes, as Response applies it.
            if (!gl.IsNewRoute)
            {
                available_slots += gl.Route[0][gl.SelectedRoute].schedule;
            }

            // past_selected_planes holds the selection as this screen opened.
            check_change_selected_planes = false;
            for (int i = 0; i < 5; i++)
            {
                if (past_selected_planes[i] != gl.SelectedPlanes[i])
                {
                    check_change_selected_planes = true;
                    break;
                }
            }

            // If the selection changed, the schedule is the lower of available slots and the
            // planes' combined maximum; otherwise the route keeps its current schedule.
            if (check_change_selected_planes)
            {
                if (available_slots < max_schedule)
                {
                    changed_schedule = available_slots;
                }
                else
                {
                    changed_schedule = max_schedule;
                }
            }
            else
            {
                changed_schedule = gl.Route[0][gl.SelectedRoute].schedule;
            }

            //fares for the classes the selected planes offer
            bool[] has_class = new bool[3];
            // Base fare for the route's two cities and type; model 94 in slot 0 triples it, which
            // works because that model is never mixed with others.
            int basic_fare = gl.GetBasicFare(gl.Route[0][gl.SelectedRoute].city[0], gl.Route[0][gl.SelectedRoute].city[1], gl.IsCargo);
            if (gl.SelectedPlanes[0] >= 0 && gl.Plane[0][gl.SelectedPlanes[0]].model == 94)
            {
                //concorde
                basic_fare *= 3;
            }

            for (int i = 0; i < 3; i++)
            {
                has_class[i] = false;
                class_fare[i] = 0;
            }

            // A class counts as offered if any selected plane has at least one seat in it.
            for (int c = 0; c < 3; c++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (has_class[c])
                        break;

                    if (gl.SelectedPlanes[j] >= 0 && gl.Plane[0][gl.SelectedPlanes[j]].seat_num[c] > 0)
                    {
                        has_class[c] = true;
                    }
                }
            }

            // For each offered class the route's own fare is kept if set, then the value in
            // RoutePre, then a default from the base fare: 1x economy, 2.5x business, 5x first.
            // E.g. a base fare of 200 gives 200, 500 and 1000. Classes nobody offers get 0.
            if (has_class[0])
            {
                if (gl.Route[0][gl.SelectedRoute].fare[0] == 0)
                {
                    if (gl.RoutePre[0, gl.SelectedRoute].fare[0] == 0)
                        class_fare[0] = basic_fare;
                    else
                        class_fare[0] = gl.RoutePre[0, gl.SelectedRoute].fare[0];
                }
                else
                {
                    class_fare[0] = gl.Route[0][gl.SelectedRoute].fare[0];
                }
            }
            else
            {
                class_fare[0] = 0;
            }

            if (has_class[1])
            {
                if (gl.Route[0][gl.SelectedRoute].fare[1] == 0)
                {
                    if (gl.RoutePre[0, gl.SelectedRoute].fare[1] == 0)
                        class_fare[1] = (int)(basic_fare * 2.5f);
                    else
                        class_fare[1] = gl.RoutePre[0, gl.SelectedRoute].fare[1];
                }
                else
                {
                    class_fare[1] = gl.Route[0][gl.SelectedRoute].fare[1];
                }
            }
            else
            {
                class_fare[1] = 0;
            }

            if (has_class[2])
            {
                if (gl.Route[0][gl.SelectedRoute].fare[2] == 0)
                {
                    if (gl.RoutePre[0, gl.SelectedRoute].fare[2] == 0)
                        class_fare[2] = basic_fare * 5;
                    else
                        class_fare[2] = gl.RoutePre[0, gl.SelectedRoute].fare[2];
                }
                else
                {
                    class_fare[2] = gl.Route[0][gl.SelectedRoute].fare[2];
                }
            }
            else
            {
                class_fare[2] = 0;
            }

            // Only a changed plane assignment goes through Response; otherwise the computed
            // schedule and fares are dropped.
            if (done_already == 1)
            {
                request_idx = REQUEST.CHANGE_PLANE;
                Response();
            }
            else
            {
                // The route management view is placed under the GameMain-tagged object, and this
                // screen's parent is destroyed.
                gl.PlaySound_BackButton();
                GameObject routeman = (GameObject)Resources.Load("SubView/MakeRoute/RouteManagementVC", typeof(GameObject));
                GameObject obj = (GameObject)Instantiate(routeman);
                obj.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>());

                obj = null;

                Destroy(this.gameObject.transform.parent.gameObject);
            }
        }
    }

    /// <summary>
    /// Moves on to ScheduleFareVC for a new route. It first records the highlighted row and scroll
    /// offset, and sets MakeRouteChanged[0] so the selection survives a return to this screen.
    /// </summary>
    public void Next()
    {
        gl.PlaySound_OpeningPage();
        gl.IsSeatConfigurationFromPlaneDetail = false;

        // InitData checks this flag to keep gl.SelectedPlanes instead of clearing them.
        gl.MakeRouteChanged[0] = true; //flag for loading before view

        gl.SaveSelectPlanesScrollStartIndex = touched_idx;
        SaveScrollOffset();

        GameObject scheduleFare = (GameObject)Resources.Load("SubView/MakeRoute/ScheduleFareVC", typeof(GameObject));
        Instantiate(scheduleFare);

        Destroy(this.gameObject.transform.parent.gameObject);

    }

    /// <summary>
    /// Close is ignored during the tutorial; otherwise it shows message 191 with buttons of type 3,
    /// and closeMessageYes does the closing.
    /// </summary>
    public void Close()
    {
        if (gl.TutorialOn)
            return;

        showMessageBox(3, 191);
    }

    /// <summary>
    /// Opens the help view, which gets its page from gl.HelpNum set in Start.
    /// </summary>
    public void Help()
    {
        gl.PlaySound_HelpButton();

        GameObject help = (GameObject)Resources.Load("SubView/HelpVC", typeof(GameObject));
        Instantiate(help);
    }

    /// <summary>
    /// Opens the plane detail view, with a flag telling it that it came from this screen, and
    /// removes this screen.
    /// </summary>
    public void PlaneDetail()
    {
        //goto PlaneDetail
        gl.PlaySound_OpeningPage();
        gl.IsPlaneDetailFromSelectPlanes = true;

        GameObject plane = (GameObject)Resources.Load("SubView/PlaneList/PlaneDetailVC", typeof(GameObject));
        Instantiate(plane);

        Destroy(this.gameObject.transform.parent.gameObject);
    }

    /// <summary>
    /// Row body click: makes the clicked row the highlighted one, using the index in its name, and
    /// refreshes details and rows without changing the selection.
    /// </summary>
    void TabList()
    {
        gl.PlaySound_ClickButton();
        GameObject plane_name = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
		string name = plane_name.gameObject.name;
        touched_idx = int.Parse(name.Replace(prefab_name, ""));
        
        UpdatePlaneInfo(touched_idx);
        UpdateView();
        UpdateScrollView();
    }

    /// <summary>
    /// Confirmed close: clears all five MakeRouteChanged flags and IsNewRoute so a later visit
    /// starts fresh, then removes this screen.
    /// </summary>
    protected override void closeMessageYes()
    {
        base.closeMessageYes(); //NetworkObject

        //reset flag for loading before view
        for (int i = 0; i < 5; i++)
        {
            gl.MakeRouteChanged[i] = false;
        }
        gl.IsNewRoute = false;
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    /// <summary>
    /// Applies a CHANGE_PLANE request from Back. Planes currently on the route are released, the
    /// new selection is assigned and the fares are stored. When the schedule changed, airport slot
    /// usage is adjusted by the difference. A first leg of a stop-over route also updates its
    /// second-leg entry.
    /// </summary>
    void Response()
    {
        if (request_idx == REQUEST.CHANGE_PLANE)
        {
            // Only a first leg (stop_over 1) updates a partner entry, the next route.
            int stop_over_selected_route = 0;
            if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 1)
            {
				stop_over_selected_route = gl.SelectedRoute + 1;
            }

            //firstly cancel existing assigned planes
            for (int i = 0; i < 5; i++)
            {
                // Releasing first means a plane kept in the new selection is simply reassigned
                // below.
                if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i] > 0)
                {
                    gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i])].route_idx = -1;
                }
            }

            //and reassign new plane
            for (int i = 0; i < 5; i++)
            {
                if (gl.SelectedPlanes[i] >= 0)
                {
                    gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i] = gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].idx;
                    gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].route_idx = gl.Route[gl.CompanyIndex][gl.SelectedRoute].idx;

					// The second leg of a stop-over route gets the same plane ids in the same
					// slots.
					if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 1)
                    {
                        gl.Route[gl.CompanyIndex][stop_over_selected_route].plane_idx[i] = gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].idx;
                    }
                }
                else
                {
                    gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i] = -1;

                    if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 1)
                    {
                        gl.Route[gl.CompanyIndex][stop_over_selected_route].plane_idx[i] = -1;
                    }
                }
            }

            // Fares from Back, including 0 for classes no selected plane offers, replace the
            // route's fares.
            for(int i = 0; i < 3; i++)
            {
                gl.Route[0][gl.SelectedRoute].fare[i] = class_fare[i];
            }

            if(changed_schedule != gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule){
                // Used slots drop by old minus new schedule at both cities, e.g. going from 6 to 4
                // frees 2 at each. A higher schedule makes the difference negative and raises
                // usage.
                gl.UserAirport[0,gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0]].used_slot -= gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule - changed_schedule;
                gl.UserAirport[0,gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1]].used_slot -= gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule - changed_schedule;
                gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule = changed_schedule;      
                // The second leg's slots are adjusted against its own old schedule, then set to
                // the same new value.
                if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 1)
                {
                    gl.UserAirport[0,gl.Route[gl.CompanyIndex][stop_over_selected_route].city[0]].used_slot -= gl.Route[gl.CompanyIndex][stop_over_selected_route].schedule - changed_schedule;
                    gl.UserAirport[0,gl.Route[gl.CompanyIndex][stop_over_selected_route].city[1]].used_slot -= gl.Route[gl.CompanyIndex][stop_over_selected_route].schedule - changed_schedule;
                    gl.Route[gl.CompanyIndex][stop_over_selected_route].schedule = changed_schedule;
                }
            }

            // After applying, it returns to the route management view the same way Back does for
            // an unchanged selection.
            gl.PlaySound_BackButton();
            GameObject routeman = (GameObject)Resources.Load("SubView/MakeRoute/RouteManagementVC", typeof(GameObject));
            GameObject obj = (GameObject)Instantiate(routeman);
            obj.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>());

            obj = null;
            
            Destroy(this.gameObject.transform.parent.gameObject);
        }

    }
}
