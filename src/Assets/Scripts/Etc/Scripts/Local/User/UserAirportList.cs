/*
 * Shows the current company's airports in a sortable, scrolling list that reuses a fixed pool of
 * row objects. GetOrder writes a rank for each owned city into gl.ItemOrder and -1 for every other
 * city. ResetScrollList stacks the pooled rows and names each one after the rank it shows.
 * UpdateScrollView then fills each row from the city whose rank matches that name. While the
 * content scrolls, scrollViewDidScroll moves rows from one end to the other through
 * UpdateScrollList and renames them, so the same lookup refills them; a short touch on a row opens
 * that airport through SelectUnit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
#pragma warning disable 168

public class UserAirportList : MonoBehaviour {
    /// <summary>
    /// Shared Global component found by tag. It holds the airport data, the rank array and the
    /// saved sort and scroll settings that this view reads and writes.
    /// </summary>
    private Global gl;
    public Text textTitle;
    public Text textAirportNameText;
    public Text textTotalSlotText;
    public Text textUsedSlotText;
    public GameObject HelpFrame;
    public Sprite spriteListUnit;
    public Sprite spriteListUnitDn;
    public Sprite spriteListTab;
    public Sprite spriteListTabDn;

    /// <summary>
    /// Size of the row pool. Only this many row objects ever exist, however many airports are
    /// owned; scrolling recycles them.
    /// </summary>
    private const int max_display_scroll_num = 14;
    /// <summary>
    /// Gap in local units added to the prefab height to give the spacing between rows.
    /// </summary>
    private const int ofs = 6;
    public GameObject prefab_scroll_list;
    public GameObject scrolling_layer;
    public GameObject scroll_bar;
    /// <summary>
    /// The three sort tabs, indexed by sort key minus one; textSorts holds the six column header
    /// labels filled by updateText.
    /// </summary>
    public Button[] buttonSorts = new Button[3];
    public Text[] textSorts = new Text[6];
    [HideInInspector]
    private int total_item_num;
    /// <summary>
    /// Rows are named with this prefix plus the rank they display, for example "scroll_content_3";
    /// several methods parse that number back out, so names must keep this form.
    /// </summary>
    string prefab_name = "scroll_content_";

    List<GameObject> unit_list;
    Vector3 begin_drag_position;
    /// <summary>
    /// Rank shown by the first row in unit_list; it changes as rows are recycled during scrolling.
    /// </summary>
    int start_main_idx = 0;
    Vector2 touch_pos = Vector2.zero;
    Vector2 past_touch_pos = Vector2.zero;
    Vector2 touch_vec = Vector2.zero;
    /// <summary>
    /// Largest drag per axis, in screen pixels, that still counts as a tap in TouchEnded.
    /// </summary>
    float touch_offset = 12.0f;
    /// <summary>
    /// Set once the row pool exists; UpdateScrollView does nothing before that.
    /// </summary>
    bool is_init_complete;
    int scroll_item_distance = 0;
    /// <summary>
    /// Row currently drawn with the pressed sprite, so the previous highlight can be undone when
    /// another row is touched.
    /// </summary>
    GameObject selected_button;
    /// <summary>
    /// Set at the end of Init; OnEnable only refreshes after this.
    /// </summary>
    bool isInit;

    void Awake()
    {
        // Global must be found here, before the delayed Init and any button handler run, because
        // every other method reads gl.
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
        StartCoroutine(Init());
        HelpFrame.SetActive(false);
    }

    IEnumerator Init()
    {
        // Everything below runs only after this short delay, so until Init finishes, isInit and
        // is_init_complete stay false.
        yield return new WaitForSeconds(0.01f);

        unit_list = new List<GameObject>();
        begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;
        // Row spacing is the prefab height plus ofs; for example, a 60-unit-high prefab gives 66
        // units between rows.
        scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs ;

        InitScrollList();

        // A saved key of 0 means no choice has been stored yet. updateView indexes the tabs with
        // SortBy - 1, so 0 would be out of range; it falls back to 1, sorting by city name.
        if(gl.SaveUserAirportListSortBy == 0) {
            gl.SaveUserAirportListSortBy = 1;
        }

        start_main_idx = gl.SaveUserAirportListScrollStartIndex;
        gl.UserAirportListSortBy = gl.SaveUserAirportListSortBy;
        gl.UserAirportListSortUp = gl.SaveUserAirportListSortUp;

        // GetOrder must come before ResetScrollList and UpdateScrollView, because it sets
        // total_item_num and the ranks both of them read.
        GetOrder(gl.UserAirportListSortBy);
        ResetScrollList();
        updateView();
        updateText();
        UpdateScrollView();
        // Sets the frame's anchored position to (0, -30) once setup is done.
        transform.FindChild("ImageFrame").GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -30.0f);
        isInit = true;
    }

    /// <summary>
    /// Refreshes tabs, labels and rows each time the list is shown again, but not before Init has
    /// built the pool and the ranks.
    /// </summary>
    private void OnEnable()
    {
        if(isInit) { 
            updateView();
            updateText();
            UpdateScrollView();
        }
    }

    /// <summary>
    /// Polls the single-touch phases every frame to tell a tap on a row from a scrolling drag.
    /// </summary>
    void Update()
    {
        TouchBegan();
        TouchMoved();
        TouchEnded();
    }

    /// <summary>
    /// On a one-finger touch start, if the EventSystem's selected object is one of the pooled rows,
    /// the old highlighted row gets its normal sprite back and this row gets the pressed sprite.
    /// The accumulated drag is then cleared.
    /// </summary>
    void TouchBegan()
    {
        if (Input.touchCount != 1) return;
        if (Input.GetTouch(0).phase != TouchPhase.Began) return;
        touch_pos = Input.GetTouch(0).position;

        foreach (GameObject each in unit_list)
        {
            if(each.gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject) {
                if (selected_button != null) {
                    selected_button.GetComponent<Image>().sprite = spriteListUnit;
                }
                selected_button = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                selected_button.GetComponent<Image>().sprite = spriteListUnitDn;
            }
        }
        
     
        touch_vec = Vector2.zero;
        past_touch_pos = touch_pos;
    }

    /// <summary>
    /// Adds each one-finger move to touch_vec, so TouchEnded can judge the whole drag from the
    /// start of the touch.
    /// </summary>
    void TouchMoved()
    {
        if (Input.touchCount != 1) return;
        if (Input.GetTouch(0).phase != TouchPhase.Moved) return;

        touch_pos = Input.GetTouch(0).position;
        touch_vec += (touch_pos - past_touch_pos);
        if (touch_vec.magnitude == 0) return;

        past_touch_pos = touch_pos;
    }

    /// <summary>
    /// Counts a release as a tap only when the total drag stays under touch_offset on both axes and
    /// the selected object is a pooled row. For example, a 5-pixel wobble selects the row, while a
    /// 30-pixel scroll does not.
    /// </summary>
    void TouchEnded()
    {
        if (Input.GetButtonUp("Fire1") &&
           Mathf.Abs(touch_vec.x) < touch_offset && 
           Mathf.Abs(touch_vec.y) < touch_offset &&
           unit_list != null &&
           UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
        {
            foreach (GameObject each in unit_list)
            {
                if(each.gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject) {
                    SelectUnit();
                }
            }
        }
    }

    /// <summary>
    /// Resets all three tabs to the normal sprite and white text, then marks the active key's tab
    /// with the pressed sprite and dark grey text. UserAirportListSortBy must be 1 to 3.
    /// </summary>
    void updateView()
    {
        for(int i = 0 ; i < 3 ; i++) {
            buttonSorts[i].image.sprite = spriteListTab;
            buttonSorts[i].transform.FindChild("Text").GetComponent<Text>().color = new Color(1.0f, 1.0f, 1.0f);
        }

        Debug.Log("idx : " + gl.UserAirportListSortBy.ToString());
        buttonSorts[gl.UserAirportListSortBy - 1].image.sprite = spriteListTabDn;
        buttonSorts[gl.UserAirportListSortBy - 1].transform.FindChild("Text").GetComponent<Text>().color = new Color(65.0f/255.0f, 65.0f / 255.0f, 65.0f/255.0f);

    }

    public void updateText()
    {
        if (gl == null) return;
        // Loads the string table named "userairportlist_" plus the current language code and fills
        // the title and the six column headers from it.
        Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "userairportlist_" + gl.Language);
        textTitle.text = lang.getString("title");
        textSorts[0].text = lang.getString("city") ;
        textSorts[1].text = lang.getString("airportname") ;
        textSorts[2].text = lang.getString("level") ;
        textSorts[3].text = lang.getString("total") ;
        textSorts[4].text = lang.getString("used") ;
        textSorts[5].text = lang.getString("profit") ;
    }

    /// <summary>
    /// Sort tab handler. The pressed button's tag is parsed as the sort key, and the direction
    /// flips on every press, including when switching to another column. The list is then re-ranked
    /// and rebuilt from the top.
    /// </summary>
    public void SortUnit()
    {
        gl.PlaySound_SortingButton();

        // The tab's tag must be an integer string from 1 to 3, matching the keys GetOrder handles
        // and the tab index used by updateView.
        int idx = int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.tag);

        gl.UserAirportListSortBy = idx;
        gl.UserAirportListSortUp = !gl.UserAirportListSortUp;

        GetOrder(idx);
        ResetScrollList();
        UpdateScrollView();
    }

    /// <summary>
    /// Ranks airports without moving data. Each owned city starts at 0, and in every pair of owned
    /// cities the one that should come later gains 1, so the ranks become 0 to total_item_num - 1.
    /// Cities not owned stay at -1 and are never shown. The chosen key and direction are then saved
    /// back to Global.
    /// </summary>
    void GetOrder(int sort_by)
    {
        total_item_num = 0;
            for(int i = 0 ; i < Global.MaxUserPlaneNum ; i++) {
            gl.ItemOrder[i] = -1;
        }

        for (int i = 0; i < Global.CityNum; i++)
        {
            if(gl.AirportInfo[i].own == gl.CompanyIndex + 1)
            {
                total_item_num++;
                gl.ItemOrder[i] = 0;
            }
        }

        Debug.Log("Total : " + total_item_num.ToString());

        // Key 1 sorts by city name in ascending order. For example, owned cities B, A, C in index
        // order: B beats A so B=1, then C beats B so C=1, then C beats A so C=2, giving A=0, B=1,
        // C=2. On equal names the later index gets the higher rank.
        if(sort_by == 1)
        {
            for(int i = 0 ; i < Global.CityNum - 1 ; i++)
            {
                for(int j = i + 1 ; j < Global.CityNum ; j++)
                {
                    if(gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        if(gl.City[i].name.CompareTo(gl.City[j].name)== 1)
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
        else if (sort_by == 2)
        {
            // Key 2 sorts by level in ascending order, with the same counting; on equal levels the
            // later city index ranks higher.
            for (int i = 0; i < Global.CityNum - 1; i++)
            {
                for (int j = i + 1; j < Global.CityNum; j++)
                {
                    if (gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                    {
                        if ((gl.AirportInfo[i].level + 1) > (gl.AirportInfo[j].level + 1))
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
        else if(sort_by == 3)
        {
            // Key 3 sorts by income in descending order. The lower-income city of each pair gains
            // 1, so the richest airport gets rank 0. For company 0 income is the sum of the eight
            // per-facility incomes; for any other company the stored total_income is used instead.
            for (int i = 0; i < Global.CityNum - 1; i++)
            {
                if(gl.AirportInfo[i].own == gl.CompanyIndex + 1) { 
                    int total_income = gl.AirportInfo[i].slot_income + gl.AirportInfo[i].counter_income + gl.AirportInfo[i].office_income + gl.AirportInfo[i].lounge_income + gl.AirportInfo[i].fueltank_income + gl.AirportInfo[i].maintenance_income + gl.AirportInfo[i].storage_income + gl.AirportInfo[i].tax_income;
                    for (int j = i + 1; j < Global.CityNum; j++)
                    {
                        if (gl.AirportInfo[j].own == gl.CompanyIndex + 1) { 
                            int total_income2 = gl.AirportInfo[j].slot_income + gl.AirportInfo[j].counter_income + gl.AirportInfo[j].office_income + gl.AirportInfo[j].lounge_income + gl.AirportInfo[j].fueltank_income + gl.AirportInfo[j].maintenance_income + gl.AirportInfo[j].storage_income + gl.AirportInfo[j].tax_income;
                            if (gl.CompanyIndex > 0) { 
                                total_income  = gl.AirportInfo[i].total_income;
                                total_income2 = gl.AirportInfo[j].total_income;
                            }
                            if (gl.ItemOrder[i] != -1 && gl.ItemOrder[j] != -1)
                            {
                                if (total_income < total_income2)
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
        }

        // desc
        if (gl.UserAirportListSortUp)
        {
            // When the direction flag is set, each rank r becomes total_item_num - r - 1. For
            // example, with 3 airports the ranks 0, 1, 2 become 2, 1, 0. The copy keeps the
            // original ranks while the array is rewritten.
            int[] temp_itemOrder = new int[Global.CityNum];
            for (int i = 0; i < Global.CityNum; i++)
            {
                temp_itemOrder[i] = gl.ItemOrder[i];
            }
            for (int i = 0; i < Global.CityNum; i++)
            {
                if(gl.ItemOrder[i] != -1)
                {
                   gl.ItemOrder[i] = total_item_num - temp_itemOrder[i] - 1 ;
                }
            }
        }

        gl.SaveUserAirportListSortBy = gl.UserAirportListSortBy;
        gl.SaveUserAirportListSortUp = gl.UserAirportListSortUp;
        updateView();
    }

    /// <summary>
    /// Creates the fixed pool of max_display_scroll_num rows. unit_list must already exist, and
    /// positions and names are assigned later by ResetScrollList.
    /// </summary>
    void InitScrollList()
    {
        if(prefab_scroll_list == null)
        {
            return;
        }

        for(int i = 0 ; i < max_display_scroll_num ; i++)
        {
            GameObject scroll_item = Instantiate(prefab_scroll_list) as GameObject;
            scroll_item.SetActive(true);
            unit_list.Add(scroll_item);
        }

        start_main_idx = 0;
        is_init_complete = true;
    }
    /// <summary>
    /// Opens the airport shown by the tapped row. This happens only when the company index is 0 and
    /// the turn has not ended.
    /// </summary>
    public void SelectUnit()
    {
        if (gl.CompanyIndex != 0 || gl.IsEndTurn) return;

        gl.PlaySound_SortingButton();
        GameObject item = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // The tapped row's name suffix is the rank it displays; the loop finds the city holding
        // that rank, or falls back to city 0 if none matches.
        int user_order = int.Parse(item.gameObject.name.Replace(prefab_name, string.Empty));
        int nPossibleIdx = 0;

        for (int i = 0; i < Global.CityNum; i++)
        {
            if(gl.ItemOrder[i] == user_order) {
                nPossibleIdx = i;
                break;
            }
        }

        gl.SelectedCityforAirport = nPossibleIdx;
        // Opens the airport view only when the city's level is 0 or more. Before switching, it
        // stops the frame's Animator and resets its scale to 1.
        if (gl.AirportInfo[gl.SelectedCityforAirport].level >= 0) {
            gl.IsAirportView = true;
            SceneLoader.GameMainScene.SetGameMainObject( transform.parent.gameObject );
            SceneLoader.AirportScene.SetAirportObject( true );
            transform.FindChild("ImageFrame").GetComponent<Animator>().enabled = false;
            transform.FindChild("ImageFrame").GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Rebuilds the list at the top. The content height becomes total_item_num rows, the scroll
    /// layer returns to its starting position, and the pooled rows are stacked one spacing apart,
    /// named with ranks 0 to 13.
    /// </summary>
    void ResetScrollList()
    {
        RectTransform rs = scrolling_layer.gameObject.GetComponent<RectTransform>();
        // For example, 20 owned airports with a 66-unit spacing give a content height of 1320.
        rs.sizeDelta = new Vector2(rs.rect.width, (float)(total_item_num * scroll_item_distance));
        rs.GetComponent<RectTransform>().localPosition = new Vector3(begin_drag_position.x, begin_drag_position.y, 0.0f);
        start_main_idx = 0;

        Vector3 begin_pos = scrolling_layer.GetComponent<RectTransform>().position;

        int i = 0;
        foreach (GameObject each in unit_list)
        {
            each.transform.name = prefab_name + i.ToString();
            each.transform.SetParent(scrolling_layer.transform);

            RectTransform unit_rect = each.GetComponent<RectTransform>();
            unit_rect.localScale = Vector3.one;
            // Each row is first placed at the layer's world position, then moved down i row
            // spacings in local space, so row i sits i * scroll_item_distance below the first.
            unit_rect.position = begin_pos;
            unit_rect.localPosition = new Vector3(unit_rect.localPosition.x, unit_rect.localPosition.y - i * scroll_item_distance, 0.0f);
            i++;
        }
    }

    /// <summary>
    /// Refills every pooled row from the city whose rank equals the number in the row's name. Rows
    /// whose rank is total_item_num or more are hidden, which covers lists shorter than the pool
    /// and the end of a longer list.
    /// </summary>
    public void UpdateScrollView()
    {
        if (!is_init_complete)
        {
            return;
        }

        foreach (GameObject item in unit_list)
        {
            UserAirportListUnit uu = item.GetComponent<UserAirportListUnit>();

            if (gl != null)
            {
                int user_order = int.Parse(item.transform.name.Replace(prefab_name, string.Empty));

                if (user_order < total_item_num)
                {
                    item.SetActive(true);

                    int nPossibleIdx = 0;

                    // If no city holds this rank, the row shows city 0's data.
                    for (int i = 0; i < Global.CityNum; i++)
                    {
                        if(gl.ItemOrder[i] == user_order) {
                            nPossibleIdx = i;
                            break;
                        }
                    }

                    uu.textCity.text = gl.City[nPossibleIdx].name;
                    uu.textAirport.text = gl.AirportInfo[nPossibleIdx].name;
                    if (gl.UserAirport[gl.CompanyIndex, nPossibleIdx].owned_slot == 0)
                    {
                        uu.textTotalSlot.text = "-";
                    }
                    else {
                        uu.textTotalSlot.text = gl.UserAirport[gl.CompanyIndex, nPossibleIdx].owned_slot.ToString();
                    }
                    if (gl.UserAirport[gl.CompanyIndex, nPossibleIdx].owned_slot - gl.UserAirport[gl.CompanyIndex, nPossibleIdx].used_slot == 0)
                    {
                        uu.textUsedSlot.text = "-";
                    }
                    else
                    {
                        uu.textUsedSlot.text = (gl.UserAirport[gl.CompanyIndex, nPossibleIdx].owned_slot - gl.UserAirport[gl.CompanyIndex, nPossibleIdx].used_slot).ToString();
                    }
                    if (gl.UserAirport[gl.CompanyIndex, nPossibleIdx].request_slot == 0)
                    {
                        uu.textProfit.text = "-";
                    }
                    else
                    {
                        uu.textProfit.text = gl.UserAirport[gl.CompanyIndex, nPossibleIdx].request_slot.ToString();
                    }

                    // 레벨업 하면, 공항 레벨업할때, 체크하는 것을 여기에 적용한다.
                    if (gl.AirportInfo[nPossibleIdx].upgrade_turn > gl.TurnNum)
                    {
                        // Level is stored zero-based and shown plus one. The "(UP)" suffix and
                        // green colour mark an upgrade whose upgrade_turn is later than the
                        // current turn.
                        uu.textLevel.text = (gl.AirportInfo[nPossibleIdx].level + 1).ToString() + " (UP)";
                        uu.textLevel.color = new Color(0.0f, 114.0f / 255.0f, 54.0f / 255.0f);
                    }
                    else
                    {
                        uu.textLevel.text = (gl.AirportInfo[nPossibleIdx].level + 1).ToString();
                        uu.textLevel.color = new Color(65.0f/255.0f, 65.0f / 255.0f, 65.0f/255.0f);
                    }

                    uu.textTotalSlot.text = gl.AirportInfo[nPossibleIdx].total_slot.ToString();
                    if (gl.AirportInfo[nPossibleIdx].used_slot == 0)
                    {
                        uu.textUsedSlot.color = new Color(65.0f / 255.0f, 65.0f / 255.0f, 65.0f / 255.0f);
                        uu.textUsedSlot.text = "-";
                    }
                    else
                    {
                        // The used/total ratio picks the colour: 0.9 or more is red, 0.7 or more
                        // is yellow, anything lower is grey. For example, 18 of 20 is red, 15 of
                        // 20 is yellow and 10 of 20 is grey.
                        if ((gl.AirportInfo[nPossibleIdx].used_slot * 1.0f) / (gl.AirportInfo[nPossibleIdx].total_slot * 1.0f) >= 0.9f)
                        {
                            uu.textUsedSlot.color = gl.Red;
                        }
                        else if ((gl.AirportInfo[nPossibleIdx].used_slot * 1.0f) / (gl.AirportInfo[nPossibleIdx].total_slot * 1.0f) >= 0.7f)
                        {
                            uu.textUsedSlot.color = new Color(0.78f, 0.66f, 0.04f);
                        }
                        else
                        {
                            uu.textUsedSlot.color = new Color(65.0f / 255.0f, 65.0f / 255.0f, 65.0f / 255.0f);
                        }
                        uu.textUsedSlot.text = gl.AirportInfo[nPossibleIdx].used_slot.ToString();
                    }

                    // Income uses the same rule as sort key 3: the sum of the facility incomes for
                    // company 0, and the stored total for any other company. This keeps the
                    // displayed value consistent with the sort order.
                    int total_income = gl.AirportInfo[nPossibleIdx].slot_income + gl.AirportInfo[nPossibleIdx].counter_income + gl.AirportInfo[nPossibleIdx].office_income + gl.AirportInfo[nPossibleIdx].lounge_income + gl.AirportInfo[nPossibleIdx].fueltank_income + gl.AirportInfo[nPossibleIdx].maintenance_income + gl.AirportInfo[nPossibleIdx].storage_income + gl.AirportInfo[nPossibleIdx].tax_income;
                    if (gl.CompanyIndex > 0) { 
                        total_income  = gl.AirportInfo[nPossibleIdx].total_income;
                    }
                    if (total_income == 0)
                    {
                        uu.textProfit.color = new Color(65.0f / 255.0f, 65.0f / 255.0f, 65.0f / 255.0f);
                        uu.textProfit.text = "-";
                    }
                    else
                    {
                        uu.textProfit.color = new Color(65.0f/255.0f, 65.0f / 255.0f, 65.0f/255.0f);
                        // The amount is formatted by Currency.currency, then wrapped with a
                        // leading "$" and a trailing "K".
                        uu.textProfit.text = "$" + Currency.currency((int)total_income) + "K";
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
    /// Moves one pooled row from one end of the list to the other. Forward (first &lt; last) takes
    /// the top row, places it one spacing below the bottom row and appends it. Backward takes the
    /// bottom row, places it one spacing above the top row and inserts it at the front. Equal
    /// indices do nothing.
    /// </summary>
    void UpdateScrollList(int first_idx, int last_idx)
    {
        int method;

        if (first_idx < last_idx)
        {
            method = 1;
        }
        else if (first_idx > last_idx)
        {
            method = -1;
        }
        else
        {
            return;
        }


        Vector3 last_pos = unit_list[last_idx].GetComponent<RectTransform>().localPosition;
        unit_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(last_pos.x, last_pos.y - method * scroll_item_distance, 0.0f);

        string first_name = unit_list[first_idx].transform.name;
        int first_idx_num = int.Parse(first_name.Replace(prefab_name, string.Empty));
        // The row's rank moves by a whole pool length. For example, going forward,
        // "scroll_content_0" becomes "scroll_content_14"; going backward, 14 becomes 0.
        int name_idx = first_idx_num + method * max_display_scroll_num;

        unit_list[first_idx].transform.name = prefab_name + name_idx.ToString();
        // A recycled row now shows a different airport, so its pressed highlight is cleared.
        unit_list[first_idx].GetComponent<Image>().sprite = spriteListUnit;
        GameObject buf_obj = unit_list[first_idx];
        unit_list.RemoveAt(first_idx);

        if (first_idx < last_idx)
        {
            unit_list.Add(buf_obj);
        }
        else
        {
            unit_list.Insert(0, buf_obj);
        }

        // Every visible row is refilled after each single move, because the renamed row now maps
        // to a different city.
        UpdateScrollView();
    }

    /// <summary>
    /// Scroll callback. It converts the layer's offset into a row index and recycles rows until the
    /// pool covers that index, stopping at either end of the list.
    /// </summary>
    public void scrollViewDidScroll()
    {
        if (scroll_item_distance == 0)
            return;

        Vector3 temp = scrolling_layer.GetComponent<RectTransform>().localPosition;
        // For example, the layer raised 200 units from its start with a 66-unit spacing gives
        // distance_idx 3.03.
        float distance_idx = (temp.y - begin_drag_position.y) / scroll_item_distance;

        // Moves forward only while rows below remain and the view has passed start_main_idx + 1.
        // From start 0, a distance_idx of 3.03 recycles three rows, unless the pool reaches the
        // last rank first.
        if ((start_main_idx + max_display_scroll_num) < total_item_num && (distance_idx > (start_main_idx + 1)))
        {
            int scroll_num = (int)distance_idx - start_main_idx;

            for (int i = 0; i < scroll_num; i++)
            {
                UpdateScrollList(0, max_display_scroll_num - 1);
                // After each move, the new first row's name gives the updated start index.
                start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));

                if ((start_main_idx + max_display_scroll_num) >= total_item_num)
                {
                    break;
                }
            }
        }
        else if (start_main_idx > 0 && (distance_idx < start_main_idx))
        {
            // Moves backward when the view has risen above the first pooled rank, recycling bottom
            // rows to the top until the start index reaches 0.
            int scroll_num = start_main_idx - (int)distance_idx;

            for (int i = 0; i < scroll_num; i++)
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
    /// Stores the current first pooled rank in Global's saved scroll index.
    /// </summary>
    public void SaveScrollOffset() {
        gl.SaveUserAirportListScrollStartIndex = start_main_idx;
    }

    /// <summary>
    /// Shows or hides the help frame on each press.
    /// </summary>
    public void OnHelp()
    {
        gl.PlaySound_HelpButton();
        if(HelpFrame.gameObject.activeSelf) {
            HelpFrame.SetActive(false);
        } else {
            HelpFrame.SetActive(true);
        }
    }

     public void CloseUserAirportList()
    {
        StopCoroutine("Init");
        gl.PlaySound_ClosingPage();
        GameObject parent = this.transform.parent.gameObject;
        // Destroys the parent object, which removes this list together with the container that
        // holds it.
        Destroy(parent);
    }
}
