/*
 * Shows a scrollable list of the airports where the current company holds owned or requested
 * slots, counters or offices, and lets the player sort it by column and switch between two sets of
 * business asset icons. Init builds a pool of 14 row objects, GetOrder ranks airports into the
 * shared gl.ItemOrder array, ResetScrollList lays the pool out, and UpdateScrollView fills each
 * row. As the layer scrolls, scrollViewDidScroll and UpdateScrollList move rows from one end of
 * the pool to the other. Each row's name carries its rank after prefab_name, and UpdateScrollView
 * and SelectUnit turn that rank back into a city index by searching gl.ItemOrder. The sort column,
 * sort direction, asset tab and scroll start are kept on the Global object, so they carry over
 * between openings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;

using UnityEngine.UI;
using UnityEngine.Events; 
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using TGlib;
using Etc;
using Etc.Classes;
using Etc.Classes.Lang;
using System.Xml.XPath;
using Vectrosity;

using DG.Tweening;


public class AirportList : MonoBehaviour {
	
    // Scroll info
    private const int max_display_scroll_num = 14;               // 스크롤 유닛 최대 표시 갯수(상하좌우 하나씩 남겨두어야 자연스럽다.)
    /// <summary>
    /// Extra gap added to the prefab's height to get the spacing between rows.
    /// </summary>
    private const int ofs = 6;       // 스크롤 유닛 오프셋
    
    // Global info
    private Global gl;
	
    public Text textTitle;                    // 등록공항 Title
    public Text textAirportNameText;                 // 공항명 Title

    public Button[] buttonSorts = new Button[7];
    public Text[] textSorts = new Text[7];


    // frame       
    public GameObject HelpFrame;                    // 도움말 Frame
    
    // list sprite
    public Sprite spriteListUnit;
    public Sprite spriteListUnitDn;
    public Sprite spriteListTab;
    public Sprite spriteListTabDn;
    public Sprite spriteBusinessTab1;
    public Sprite spriteBusinessTab2;

    public Sprite[] spriteBusinessTab1Icons = new Sprite[3]; // 정비시설, 급유시설, 라운지
    public Sprite[] spriteBusinessTab2Icons = new Sprite[3]; // 사무실, 호텔, 차량서비스
    
	// Scroll info
    
    public GameObject prefab_scroll_list = null;
    public GameObject scrolling_layer = null;
    public GameObject scroll_bar = null;
    /// <summary>
    /// Each pooled row is named this plus the rank it currently shows, and parsing the suffix gives
    /// the rank back.
    /// </summary>
    private string prefab_name = "scroll_content_";
    [HideInInspector]
    private int total_item_num = 0;
    private List<GameObject> unit_list;
    /// <summary>
    /// Resting local position of the scrolling layer, taken in Init; scroll offsets are measured
    /// from it.
    /// </summary>
    private Vector3 begin_drag_position;
    /// <summary>
    /// Rank shown by the first row in unit_list, kept in step by scrollViewDidScroll.
    /// </summary>
    private int start_main_idx;
    /// <summary>
    /// Stays false until the pool exists, so UpdateScrollView does nothing before that.
    /// </summary>
    private bool is_init_complete = false;
    /// <summary>
    /// Row height plus ofs in layer units; a 60-high prefab gives 66.
    /// </summary>
    private int scroll_item_distance = 0;
    /// <summary>
    /// Row currently drawn with the pressed sprite, so it can be set back when another row is
    /// touched.
    /// </summary>
    private GameObject selected_button = null;

	// Touch
	private Vector2 touch_pos = Vector2.zero;
	private Vector2 past_touch_pos = Vector2.zero;
	private Vector2 touch_vec = Vector2.zero;
	/// <summary>
	/// A release counts as a tap only if the total drag stays under this in both axes.
	/// </summary>
	private float touch_offset = 12f;

     
    /* Awake */
    void Awake ()
    {
		// Global is found by tag; all sort and scroll state for this list lives there.
		gl = GameObject.FindWithTag("Global").GetComponent<Global>();

        // The setup runs in a coroutine so it can wait before reading other objects.
        StartCoroutine(Init());

		HelpFrame.SetActive(false);
    }
    
    IEnumerator Init ()
    {
        yield return new WaitForSeconds(0.01f);        // wait to Awakening all gameObject.
        
        unit_list = new List<GameObject>();
        begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;

        scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;                
        InitScrollList();
        
        // A stored sort code of 0 means none was chosen yet and becomes 1 (city), because
        // updateView indexes buttonSorts with code minus 1.
        if (gl.SaveAirportListSortBy == 0) { gl.SaveAirportListSortBy = 1; }
        start_main_idx = gl.SaveAirportListScrollStartIndex;
        
        // The saved sort is restored before GetOrder so that ItemOrder and total_item_num exist
        // before rows are laid out and filled.
        gl.AirportListSortBy = gl.SaveAirportListSortBy;
        gl.AirportListSortUp = gl.SaveAirportListSortUp;
        GetOrder(gl.AirportListSortBy);

        // ResetScrollList names the rows 0 to 13 from the top and sets start_main_idx to 0.
        ResetScrollList();
        
        updateView();
        updateText();
        UpdateScrollView();

        transform.FindChild("ImageFrame").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -30);

		// Lets OnEnable know Init has run, so it never redraws before the pool and ranks exist.
		isInit = true;
    }

	private bool isInit;

    /// <summary>
    /// Redraws from the ItemOrder and total_item_num already held, without calling GetOrder.
    /// </summary>
    void OnEnable () // AirportList 창 다시 열릴 때마다 갱신(등록부에서 공항을 삭제하거나 추가하는 경우도 있으니깐)
    {
		if (isInit) {
			updateView ();
			updateText ();
			UpdateScrollView ();
		}
    }
    
    /* Update */
    void Update ()
    {
		// All three run every frame, and each returns early unless its own phase applies.
		TouchBegan ();

		TouchMoved ();

		TouchEnded ();
    }

	void TouchBegan()
	{
		// Only single-finger touches are handled.
		if (Input.touchCount != 1) {
			return;
		}

		if (Input.GetTouch (0).phase != TouchPhase.Began) {
			return;
		}

		touch_pos = Input.GetTouch (0).position;

		// 버튼 Sprite 처리
		foreach (GameObject _unit in unit_list) {
			if (_unit.gameObject == EventSystem.current.currentSelectedGameObject) {
				if (selected_button != null) {
					selected_button.GetComponent<Image> ().sprite = spriteListUnit;
				}

				selected_button = EventSystem.current.currentSelectedGameObject;
				selected_button.GetComponent<Image> ().sprite = spriteListUnitDn;
			}
		}

		// Starts a fresh drag total for this touch.
		touch_vec = Vector2.zero;
		past_touch_pos = touch_pos;
	}

	void TouchMoved()
	{
		if (Input.touchCount != 1) {
			return;
		}

		if (Input.GetTouch (0).phase != TouchPhase.Moved) {
			return;
		}

		touch_pos = Input.GetTouch (0).position;
		// touch_vec sums all movement since the touch began, which TouchEnded uses to tell a tap
		// from a drag.
		touch_vec += touch_pos - past_touch_pos;

		if (touch_vec.magnitude == 0) {
			return;
		}

		past_touch_pos = touch_pos;
	}

	void TouchEnded()
	{
		// A drag totalling (5, -8) counts as a tap, but (0, 15) does not. SelectUnit is also wired
		// to each row's onClick in InitScrollList.
		if (Input.GetButtonUp ("Fire1") && Mathf.Abs (touch_vec.x) < touch_offset && Mathf.Abs (touch_vec.y) < touch_offset) {
			if (unit_list != null && EventSystem.current.currentSelectedGameObject != null) {
				foreach (GameObject _unit in unit_list) {
					if (_unit.gameObject == EventSystem.current.currentSelectedGameObject) {
						SelectUnit ();
					}
				}
			}
		}
	}

    /* View */
    private void updateView()
    {
        // Only the six sort tabs are reset; the seventh button is the asset tab toggle, handled
        // below.
        for(int i=0; i<6; i++)
        {
            buttonSorts[i].image.sprite = spriteListTab;
            buttonSorts[i].transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1);
        }

        // Sort codes 1 to 6 map to tabs 0 to 5, and the active tab gets the pressed sprite and
        // dark grey text.
        buttonSorts[gl.AirportListSortBy - 1].image.sprite = spriteListTabDn;
		buttonSorts[gl.AirportListSortBy - 1].transform.FindChild("Text").GetComponent<Text>().color = new Color(0.25490196078f, 0.25490196078f, 0.25490196078f);

        // The seventh button's image shows which asset tab, 0 or 1, is chosen.
        if(gl.SaveAirportListSubBizType == 0) buttonSorts[6].transform.FindChild("Image").GetComponent<Image>().sprite = spriteBusinessTab1;
        else buttonSorts[6].transform.FindChild("Image").GetComponent<Image>().sprite = spriteBusinessTab2;
    }
    
    public void updateText()
    {
        if (gl == null) return;

        // The string table is chosen from the current language value.
        Lang _lang = new Lang("language", "airportlist_" + gl.Language.ToString());

        textTitle.text = _lang.getString("airportlist");
        
        // text for sorting information
        textSorts[0].text = _lang.getString("city");
        textSorts[1].text = _lang.getString("airportname");
        textSorts[2].text = _lang.getString("owned");
        textSorts[3].text = _lang.getString("unused");
        textSorts[4].text = _lang.getString("request");
        textSorts[5].text = _lang.getString("counter");
        textSorts[6].text = _lang.getString("office");
    }
     
    /* Sorting */
    public void SortUnit()
    {
        gl.PlaySound_SortingButton();
        
        // The sort code comes from the clicked button's tag, which must parse as an integer from 1
        // to 6. The direction flips on every click, even when the column changes.
        int _sortby = Int32.Parse(EventSystem.current.currentSelectedGameObject.tag);
        
        gl.AirportListSortBy = _sortby;
        gl.AirportListSortUp = !gl.AirportListSortUp;
        
        GetOrder(_sortby);

        // Resetting first renames the rows from 0 and returns the layer to the top before they are
        // filled with the new order.
        ResetScrollList ();
        UpdateScrollView ();
    }
    
    /// <summary>
    /// Gives each listed city a distinct rank from 0 in gl.ItemOrder, with -1 for unlisted cities.
    /// For each pair of listed cities, the one that compares greater gets +1. With owned slots 5, 2
    /// and 9 for cities a, b and c, a beats b, c beats a and c beats b, so a=1, b=0, c=2 in
    /// ascending order. On a tie, the later index is counted as greater.
    /// </summary>
    private void GetOrder(int sort_by)
    {
        total_item_num = 0;
        
        // Clears old ranks so that cities no longer listed read as -1.
        for (int i=0; i<4000; i++)
        {
            gl.ItemOrder[i] = -1;
        }

        for (int i=0; i<Global.CityNum; i++)
        {
			// A city is listed if any of these four holdings is above zero; it starts with a count
			// of 0.
			if (gl.UserAirport[gl.CompanyIndex,i].owned_slot > 0
				|| gl.UserAirport[gl.CompanyIndex,i].request_slot > 0
				|| gl.UserAirport[gl.CompanyIndex,i].counter > 0
				|| gl.UserAirport[gl.CompanyIndex,i].office > 0)
            {
                total_item_num++;
                
                gl.ItemOrder[i] = 0;
            }
        }

		// Times the ranking and writes the result to the log.
		System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

        if (sort_by == 1) // City
        {
            for(int i=0; i<486; i++)
            {
                for(int j=(i+1); j<Global.CityNum; j++)
                {
                    if(gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        // Compares city names, so sort 1 is alphabetical.
                        if(gl.City[i].name.CompareTo(gl.City[j].name) == 1) gl.ItemOrder[i]++;
                        else gl.ItemOrder[j]++;
                    }
                }
            }
        }
        else if (sort_by == 2) // Owned
        {  
            for(int i=0; i<486; i++)
            {
                for(int j=(i+1); j<Global.CityNum; j++)
                {
                    if(gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        if(gl.UserAirport[gl.CompanyIndex, i].owned_slot > gl.UserAirport[gl.CompanyIndex, j].owned_slot) gl.ItemOrder[i]++;
                        else gl.ItemOrder[j]++;
                    }
                }
            }
        }
        else if (sort_by == 3) // Unused
        {  
            for(int i=0; i<486; i++)
            {
                for(int j=(i+1); j<Global.CityNum; j++)
                {
                    if(gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        // Sorts by unused slots, which is owned minus used.
                        if ((gl.UserAirport[gl.CompanyIndex, i].owned_slot-gl.UserAirport[gl.CompanyIndex, i].used_slot)
                             > (gl.UserAirport[gl.CompanyIndex, j].owned_slot-gl.UserAirport[gl.CompanyIndex, j].used_slot)) gl.ItemOrder[i]++;
                        else gl.ItemOrder[j]++;
                    } 
                }
            }
        }
        else if (sort_by == 4) // Request
        {  
            for(int i=0; i<486; i++)
            {
                for(int j=(i+1); j<Global.CityNum; j++)
                {
                    if(gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        if(gl.UserAirport[gl.CompanyIndex, i].request_slot > gl.UserAirport[gl.CompanyIndex, j].request_slot) gl.ItemOrder[i]++;
                        else gl.ItemOrder[j]++;
                    }
                }
            }
        }
        else if (sort_by == 5) // Counters
        {  
            for(int i=0; i<486; i++)
            {
                for(int j=(i+1); j<Global.CityNum; j++)
                {
                    if(gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        // Sorts by the usage percentage, not by the number of counters.
                        if(gl.UserAirport[gl.CompanyIndex, i].counter_usage > gl.UserAirport[gl.CompanyIndex, j].counter_usage) gl.ItemOrder[i]++;
                        else gl.ItemOrder[j]++;
                    }
                }
            }
        }
        else if (sort_by == 6) // Offices
        {  
            for(int i=0; i<486; i++)
            {
                for(int j=(i+1); j<Global.CityNum; j++)
                {
                    if(gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        if(gl.UserAirport[gl.CompanyIndex, i].office_usage > gl.UserAirport[gl.CompanyIndex, j].office_usage) gl.ItemOrder[i]++;
                        else gl.ItemOrder[j]++;
                    }
                }
            }
        }

		string str = "Sorting Time : ";
		UnityEngine.Debug.Log (str + stopWatch.Elapsed.ToString ());

        // Reverses the ranks so the largest comes first. With 3 items, ranks 1 and 2 become 1 and
        // 0.
        if (gl.AirportListSortUp == true)
        {
            int[] _ItemOrder = new int[Global.CityNum];
            
            for (int i = 0; i <Global.CityNum; i++) { _ItemOrder[i] = gl.ItemOrder[i]; }
            
            for (int i = 0; i < Global.CityNum; i++) 
            { 
                if(gl.ItemOrder[i] != -1) gl.ItemOrder[i] = total_item_num - _ItemOrder[i] - 1; 
            } 
        }
        
        // Stores the choice so the next opening restores it in Init.
        gl.SaveAirportListSortBy = gl.AirportListSortBy;
        gl.SaveAirportListSortUp = gl.AirportListSortUp;        
        updateView();
    }


    /// <summary>
    /// Toggles the asset tab between 0 and 1 by adding one and taking the remainder mod 2. The
    /// order does not change, so only the rows are redrawn.
    /// </summary>
    public void SortBusinessType()
    {
        gl.SaveAirportListSubBizType += 1;
        gl.SaveAirportListSubBizType = gl.SaveAirportListSubBizType % 2;
        updateView();
        UpdateScrollView();
    }

    /* Scroll List */
    private void InitScrollList()
    {
        // Without a prefab no rows are made, and is_init_complete stays false.
        if(prefab_scroll_list == null) return;
        
        for(int i=0; i<max_display_scroll_num; i++)
        {
            GameObject scroll_unit = Instantiate(prefab_scroll_list) as GameObject;

            
            
            // event
            scroll_unit.GetComponent<Button>().onClick.AddListener(SelectUnit);
            
            scroll_unit.SetActive(true);
            unit_list.Add(scroll_unit);
        }
        
        start_main_idx = 0;
        
        is_init_complete = true;
		        
    }

    public void SelectUnit()
    {
        // Only company index 0 can open an airport, and only while the turn is not ending.
        if(gl.CompanyIndex == 0 && !gl.IsEndTurn)       // Human company only
        {
            GameObject _selobj = EventSystem.current.currentSelectedGameObject;
            // The row's rank comes from its name suffix, and the search finds the city holding
            // that rank. If none matches, _index stays 0.
            int _id = int.Parse(_selobj.gameObject.name.Replace(prefab_name, string.Empty));

            int _index = 0;
            for(int i=0; i<Global.CityNum; i++)
            {
                if(gl.ItemOrder[i] == _id) 
                {
                    _index = i;
                    break;
                }
            }
            
            
            // Passes the chosen city to the airport view and switches to it.
            gl.SelectedCityforAirport = _index;
            gl.IsAirportView = true;
            SceneLoader.GameMainScene.SetGameMainObject(transform.parent.gameObject);
            SceneLoader.AirportScene.SetAirportObject(true);
                        
            // Stops the frame's Animator and fixes its scale at 1.
            transform.FindChild("ImageFrame").GetComponent<Animator>().enabled = false;
            transform.FindChild("ImageFrame").GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void ResetScrollList()
    {
        RectTransform scrolling_layer_RectTransform = scrolling_layer.gameObject.GetComponent<RectTransform>();
        // The content height covers every listed airport, so 20 airports at 66 each give 1320.
        scrolling_layer_RectTransform.sizeDelta = new Vector2(scrolling_layer_RectTransform.rect.width, total_item_num * scroll_item_distance);
        scrolling_layer.GetComponent<RectTransform>().localPosition = new Vector3(begin_drag_position.x, begin_drag_position.y, 0);
        
        Vector3 World_layer_absolute = scrolling_layer.GetComponent<RectTransform>().position;
        start_main_idx = 0;
        int i = 0;
        foreach(GameObject unit in unit_list)
        {
            unit.transform.name = prefab_name + i.ToString();          
            unit.transform.SetParent(scrolling_layer.transform);
            
            RectTransform unit_RectTransform = unit.GetComponent<RectTransform>();
            
            unit_RectTransform.localScale = Vector3.one;
            // Each row is placed at the layer's origin, then moved down by its slot: row 3 sits 3
            // × 66 = 198 below the first.
            unit_RectTransform.position = World_layer_absolute;
            unit_RectTransform.localPosition = new Vector3(unit_RectTransform.localPosition.x, unit_RectTransform.localPosition.y - ((i) * scroll_item_distance), 0);
            
            i++;
        }
    }
    
    
    public void UpdateScrollView()        
    {
        if(!is_init_complete) return;
        
        foreach(GameObject unit in unit_list)
        {
			AirportListUnit _airportunit = unit.GetComponent<AirportListUnit>();

			if (gl != null) {
				// Turns the row's name back into the rank it shows.
				int _idx = int.Parse (unit.transform.name.Replace (prefab_name, string.Empty));
				
				// Rows past the end of the list are hidden, which happens when fewer than 14
				// airports are listed.
				if (_idx < total_item_num) {
					unit.SetActive (true);

					int _index = 0;
					// Finds the city whose rank equals this row's rank.
					for (int j = 0; j < Global.CityNum; j++) {
						if (gl.ItemOrder [j] == _idx) {
							_index = j;
							break;
						}
					}

					// City
					_airportunit.textCity.text = gl.City [_index].name;

					// Airport
					_airportunit.textAirport.text = gl.AirportInfo [_index].name;

					// Owned
					if (gl.UserAirport [gl.CompanyIndex, _index].owned_slot == 0) {
						_airportunit.textOwned.text = "-";
					} else {
						_airportunit.textOwned.text = gl.UserAirport [gl.CompanyIndex, _index].owned_slot.ToString ();
					}

					// Unused
					if (gl.UserAirport [gl.CompanyIndex, _index].owned_slot - gl.UserAirport [gl.CompanyIndex, _index].used_slot == 0) {
						_airportunit.textUnused.text = "-";
					} else {
						_airportunit.textUnused.text = (gl.UserAirport [gl.CompanyIndex, _index].owned_slot - gl.UserAirport [gl.CompanyIndex, _index].used_slot).ToString ();
					}

					// Request
					if (gl.UserAirport [gl.CompanyIndex, _index].request_slot == 0) {
						_airportunit.textRequest.text = "-";            
					} else {
						_airportunit.textRequest.text = gl.UserAirport [gl.CompanyIndex, _index].request_slot.ToString ();
					}

					// Counter usage
					if (gl.UserAirport [gl.CompanyIndex, _index].counter_usage > gl.EmployeeRate [0] * 5 + 80) {
						_airportunit.textCounter.color = gl.Red;
					} else {
						_airportunit.textCounter.color = new Color (0.25490196078f, 0.25490196078f, 0.25490196078f);
					}
					// The usage is cut to an integer and followed by the count, so 87.6 with 3
					// counters shows "87% (3)".
					_airportunit.textCounter.text = ((int)gl.UserAirport [gl.CompanyIndex, _index].counter_usage).ToString () + "% (" +
						gl.UserAirport [gl.CompanyIndex, _index].counter.ToString () + ")";

					// Office usage
					if (gl.UserAirport [gl.CompanyIndex, _index].office_usage > gl.EmployeeRate [0] * 5 + 80) {
						_airportunit.textOffice.color = gl.Red;
					} else {
						_airportunit.textOffice.color = new Color (0.25490196078f, 0.25490196078f, 0.25490196078f);
					}
					_airportunit.textOffice.text = ((int)gl.UserAirport [gl.CompanyIndex, _index].office_usage).ToString () + "% (" +
						gl.UserAirport [gl.CompanyIndex, _index].office.ToString () + ")";

					// Business Asset
					if (gl.SaveAirportListSubBizType == 0) {
						if (gl.UserAirport [gl.CompanyIndex, _index].fuel_tank > 0) {
							_airportunit.imageIcons [0].sprite = spriteBusinessTab1Icons [0];
							_airportunit.imageIcons [0].gameObject.SetActive (true);
						} else {
							_airportunit.imageIcons [0].gameObject.SetActive (false);
						}

						if (gl.UserAirport [gl.CompanyIndex, _index].mnt_depot == 1) {
							_airportunit.imageIcons [1].sprite = spriteBusinessTab1Icons [1];
							_airportunit.imageIcons [1].gameObject.SetActive (true);
						} else {
							_airportunit.imageIcons [1].gameObject.SetActive (false);
						}

						if (gl.UserAirport [gl.CompanyIndex, _index].lounge == 1) {
							_airportunit.imageIcons [2].sprite = spriteBusinessTab1Icons [2];
							_airportunit.imageIcons [2].gameObject.SetActive (true);
						} else {
							_airportunit.imageIcons [2].gameObject.SetActive (false);
						}
					} else {
						if (gl.UserAirport [gl.CompanyIndex, _index].hotel > 0) {
							_airportunit.imageIcons [0].sprite = spriteBusinessTab2Icons [0];
							_airportunit.imageIcons [0].gameObject.SetActive (true);
						} else {
							_airportunit.imageIcons [0].gameObject.SetActive (false);
						}

						if (gl.UserAirport [gl.CompanyIndex, _index].limousine == 1) {
							_airportunit.imageIcons [1].sprite = spriteBusinessTab2Icons [1];
							_airportunit.imageIcons [1].gameObject.SetActive (true);
						} else {
							_airportunit.imageIcons [1].gameObject.SetActive (false);
						}

						if (gl.UserAirport [gl.CompanyIndex, _index].travel_agency == 1) {
							_airportunit.imageIcons [2].sprite = spriteBusinessTab2Icons [2];
							_airportunit.imageIcons [2].gameObject.SetActive (true);
						} else {
							_airportunit.imageIcons [2].gameObject.SetActive (false);
						}
					}
				} else {
					unit.SetActive (false);
				}
			}
        }
    }
    
    /// <summary>
    /// Moves one row from one end of the pool to the other. With (0, 13), the top row goes below
    /// the bottom row, its rank rises by 14 and it is moved to the end of unit_list. With (13, 0),
    /// the bottom row goes above the top one, its rank drops by 14 and it is moved to the front.
    /// Equal indexes do nothing. Ranks 0 to 13 with row 0 moved give rank 14, placed one step below
    /// row 13.
    /// </summary>
    private void UpdateScrollList(int first_idx, int last_idx)
    {
        int _op = 0;

        if (first_idx < last_idx)       // mod + (top)
        { _op = 1; }
        else if (first_idx > last_idx)  // mod - (bottom)
        { _op = -1; }
        else    { return; }
            
        Vector3 temp_pos = unit_list[last_idx].GetComponent<RectTransform>().localPosition;
        // The new position is one row step beyond the row at the other end.
        unit_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(temp_pos.x, temp_pos.y - (_op * scroll_item_distance), 0);
        string name = unit_list[first_idx].transform.name;
        int idx = int.Parse(name.Replace(prefab_name, string.Empty));
        
        int mod_main_idx = idx + (_op * max_display_scroll_num);
        unit_list[first_idx].transform.name = prefab_name + mod_main_idx.ToString(); 
        
        // 버튼 스프라이트 처리
        unit_list[first_idx].GetComponent<Image>().sprite = spriteListUnit;
        
        // Reordering unit_list keeps index 0 as the top row, which scrollViewDidScroll reads for
        // start_main_idx.
        GameObject temp = unit_list[first_idx];         
        unit_list.RemoveAt(first_idx); 
        
        if (first_idx < last_idx) 
        { unit_list.Add(temp); }
        else        
        { unit_list.Insert(0, temp); }
        
        // Every row is redrawn, and the moved row now shows the city for its new rank.
        UpdateScrollView();
    }
    
    
    /// <summary>
    /// temp is the scroll offset counted in rows. With a step of 66 and an offset of 330, temp is
    /// 5. From a start of 0, 5 &gt; 1, so five top rows are recycled and start_main_idx becomes 5,
    /// unless the end of the list stops it first.
    /// </summary>
    public void scrollViewDidScroll()
    {
        // Skips the work until Init has set the row step, which also avoids dividing by zero.
        if (scroll_item_distance == 0) return;
        
        Vector3 scrolling_layer_pos = scrolling_layer.GetComponent<RectTransform>().localPosition;
        float temp = (scrolling_layer_pos.y - begin_drag_position.y)/scroll_item_distance;
        
        if ((start_main_idx + max_display_scroll_num) < total_item_num && temp > (start_main_idx + 1)) // Bottom
        {
            int mod_factor = (int)temp - start_main_idx;
            
            for (int i=0; i<mod_factor; i++)
            {
                UpdateScrollList(0, max_display_scroll_num - 1);
                start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
                
                if ((start_main_idx + max_display_scroll_num) >= total_item_num)
                {
                    break;
                }
            }
        }
        else if (start_main_idx > 0 && temp < start_main_idx) // Top
        {
            // do - update
            int mod_factor = start_main_idx - (int)temp;
            
            for (int i=0; i<mod_factor; i++)
            {
                UpdateScrollList(max_display_scroll_num - 1, 0);
                start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));

                if (start_main_idx <= 0)
                {
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Stores the first visible rank in Global, where Init reads it on the next opening.
    /// </summary>
    public void SaveScrollOffset()
    {
        gl.SaveAirportListScrollStartIndex = start_main_idx;
    }
    
    
    /* Help */ 
    public void OnHelp() 
    {
        gl.PlaySound_HelpButton();
        
        HelpFrame.SetActive(!HelpFrame.gameObject.activeSelf);
    }
    
    /* Close game list */
    public void CloseAirportList()
    {
        gl.PlaySound_ClosingPage();
        
        // Destroying the parent also removes this list with it.
        GameObject GameMainObj = transform.parent.gameObject;
        
        Destroy(GameMainObj);
    }
}
