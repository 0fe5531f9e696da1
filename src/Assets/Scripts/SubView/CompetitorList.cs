/*
 * Shows every company's route on the same city pair as the route being viewed or built, in a
 * scrolling list that reuses a fixed set of row objects. Start launches Init, which builds a pool
 * of twelve rows and lays them out, then calls Response to fill row gl.MakeRouteIdx of the shared
 * gl.CompetitorRoute table and its counter gl.CompetitorRouteNum. UpdateScrollView copies that
 * table into each active row, using the number in the row object's name as the data index. As the
 * content scrolls, scrollViewDidScroll moves rows from one end of the pool to the other and
 * renames them, so UpdateScrollView shows the right entries. Back and the message-close handler
 * open the next view or just leave, and in both cases destroy this popup's parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CompetitorList : NetworkObject
{
    /// <summary>
    /// Number of pooled row objects; rows are reused instead of creating one object per entry.
    /// </summary>
    private const int max_display_scroll_num = 12;
    /// <summary>
    /// Gap in pixels added to the row prefab height to get the spacing between rows.
    /// </summary>
    private const int ofs = 4;
    private enum REQUEST
    {
        GET_COMPETITOR,
        GET_OTHER_COMPANY_DATA,
        REQUEST_CODE_SHARE
    }

    public Text[] textTabs = new Text[9];
    public Text textTitle;
    public Text textCompanyText;
    public Text textPlaneText;
    public Text textScheduleText;
    public Text textFareText;
    public Text textSatisfactionText;
    public Text textOccupancyText;
    public Text textPassengerText;
    public Text textProfitText;
    public Image imageClass;

    public Sprite spritePassenger;
    public Sprite spriteCargo;

    public GameObject HelpFrame;

    public GameObject prefab_scroll_list;
    public GameObject scrolling_layer;
    public GameObject scroll_bar;

    [HideInInspector]
    private int total_item_num;

    /// <summary>
    /// Pooled rows, kept in top-to-bottom order by UpdateScrollList, which moves rows only between
    /// the two ends.
    /// </summary>
    private List<GameObject> unit_list;
    /// <summary>
    /// Local position of the content layer captured in Init; it is the zero point for scroll
    /// offsets and the position ResetScrollList restores.
    /// </summary>
    private Vector3 begin_drag_position;

    /// <summary>
    /// Data index of the row at unit_list[0], parsed back from its name after each recycle step.
    /// </summary>
    private int start_main_idx;
    /// <summary>
    /// Set once the pool exists; UpdateScrollView does nothing before that.
    /// </summary>
    private bool is_init_complete;

    /// <summary>
    /// Row height plus ofs, computed in Init. It stays 0 until then, which scrollViewDidScroll uses
    /// as its not-ready check.
    /// </summary>
    private int scroll_item_distance;

    /// <summary>
    /// Each pooled row is named this prefix plus its data index, e.g. "scroll_content_13". The
    /// index is parsed back with int.Parse, so names must keep exactly this form.
    /// </summary>
    private string prefab_name = "scroll_content_";

    public Sprite spriteStopOver1;
    public Sprite spriteStopOver2;

    /// <summary>
    /// 0 shows raw fares and 1 shows each fare as a ratio to the base fare; Fare toggles it.
    /// </summary>
    private int fare_type;

    private REQUEST request_idx;

    /// <summary>
    /// Chooses the class icon from the cargo flag, then hands the rest of setup to the Init
    /// coroutine.
    /// </summary>
    void Start()
    {
		if(gl.IsCargo == 0)
		{
			imageClass.sprite = spritePassenger;
		}
		else
		{
			imageClass.sprite = spriteCargo;
		}
        fare_type = 0;
        StartCoroutine(Init());
        HelpFrame.SetActive(false);
    }
    /// <summary>
    /// Order matters here. unit_list must exist before InitScrollList fills it, and
    /// scroll_item_distance must be set before ResetScrollList spaces the rows. The pool must be
    /// laid out before requestCompanyData fills and shows it. The short wait comes before any
    /// RectTransform size is read.
    /// </summary>
    private IEnumerator Init()
    {
        yield return new WaitForSeconds(0.01f);
        unit_list = new List<GameObject>();
        begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;
        // Example: a prefab 100 pixels high gives a row spacing of 104.
        scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;
        InitScrollList();
        ResetScrollList();
        requestCompanyData();
        transform.FindChild("ImageFrame").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -31.0f);
        updateText();
    }
    /// <summary>
    /// Loads the "competitor_" table for gl.Language and sets the title and tab captions. Tab 6
    /// reads "passenger" or "cargo" depending on the cargo flag, and textTabs[8] is not touched
    /// here.
    /// </summary>
    public void updateText()
    {
        if (gl == null)
        {
            return;
        }
        Etc.Classes.Lang.Lang lang_mgr = new Etc.Classes.Lang.Lang("language", "competitor_" + gl.Language);

        this.textTitle.text = lang_mgr.getString("title");
        this.textTabs[0].text = lang_mgr.getString("company");
        this.textTabs[1].text = lang_mgr.getString("plane");
        this.textTabs[2].text = lang_mgr.getString("schedule");
        this.textTabs[3].text = lang_mgr.getString("fare");
        this.textTabs[4].text = lang_mgr.getString("satisfaction");
        this.textTabs[5].text = lang_mgr.getString("occupancy");
        if (gl.IsCargo == 0)
        {
            this.textTabs[6].text = lang_mgr.getString("passenger");
        }
        else
        {
            this.textTabs[6].text = lang_mgr.getString("cargo");
        }
        this.textTabs[7].text = lang_mgr.getString("profit");
    }
    private void requestCompanyData()
    {
        request_idx = REQUEST.GET_COMPETITOR;
        Response();
    }

    /// <summary>
    /// Creates the twelve inactive rows; parenting, naming and placement happen later in
    /// ResetScrollList. If no prefab is set it returns with an empty pool and leaves
    /// is_init_complete false.
    /// </summary>
    private void InitScrollList()
    {
        if (prefab_scroll_list == null)
        {
            return;
        }
        for (int i = 0; i < max_display_scroll_num; i++)
        {
            GameObject scroll = (GameObject)Instantiate(prefab_scroll_list);
            scroll.SetActive(false);
            unit_list.Add(scroll);
        }
        start_main_idx = 0;
        is_init_complete = true;
    }

    /// <summary>
    /// Cycles fare_type 0 → 1 → 0 and redraws every row with the new fare display.
    /// </summary>
    public void Fare()
    {
        gl.PlaySound_SortingButton();
        fare_type++;
        fare_type = fare_type % 2;
        UpdateScrollView();
    }

    /// <summary>
    /// Sizes the content to hold total_item_num rows and moves it back to its start. It then
    /// parents each pooled row to the content and stacks the rows downward, row k placed k spacings
    /// below the first and named with index k. Because names return to 0 through 11, the data shown
    /// starts again from the top.
    /// </summary>
    private void ResetScrollList()
    {
        RectTransform size_transform = scrolling_layer.gameObject.GetComponent<RectTransform>();
        size_transform.sizeDelta = new Vector2(size_transform.rect.width, total_item_num * scroll_item_distance);
        size_transform.GetComponent<RectTransform>().localPosition = new Vector3(begin_drag_position.x, begin_drag_position.y, 0f);
        Vector3 scrolling_position = scrolling_layer.GetComponent<RectTransform>().position;
        int index = 0;
        foreach (GameObject scroll in unit_list)
        {
            scroll.transform.name = prefab_name + index;
            scroll.transform.SetParent(scrolling_layer.transform);
            RectTransform scroll_item_transform = scroll.GetComponent<RectTransform>();
            scroll_item_transform.localScale = Vector3.one;
            // Setting the world position first puts every row at the layer's origin, so the local
            // offset below is measured from the same point for each row.
            scroll_item_transform.position = scrolling_position;
            scroll_item_transform.localPosition = new Vector3(scroll_item_transform.localPosition.x, (scroll_item_transform.localPosition.y - index * scroll_item_distance), 0);
            index++;
        }
    }


    /// <summary>
    /// Fills each pooled row from gl.CompetitorRoute[gl.MakeRouteIdx, idx], where idx comes from
    /// the row's name. Rows whose idx is at or past gl.CompetitorRouteNum for this leg are hidden.
    /// </summary>
    public void UpdateScrollView()
    {
        if (!is_init_complete)
        {
            return;
        }
        foreach (GameObject scroll in unit_list)
        {
            CompetitorListUnit unit = scroll.GetComponent<CompetitorListUnit>();
            if (gl != null)
            {
                int idx = int.Parse(scroll.transform.name.Replace(prefab_name, string.Empty));
                if (idx < gl.CompetitorRouteNum[gl.MakeRouteIdx])
                {
                    scroll.SetActive(true);

                    unit.textCompany.text = gl.CompetitorRoute[gl.MakeRouteIdx, idx].company_name;
                    // stop_over 0 hides the icon, 1 uses spriteStopOver1, and any larger value
                    // uses spriteStopOver2.
                    if (gl.CompetitorRoute[gl.MakeRouteIdx, idx].stop_over > 0)
                    {
                        if (gl.CompetitorRoute[gl.MakeRouteIdx, idx].stop_over == 1)
                        {
                            unit.imageCodeShare.sprite = spriteStopOver1;
                        }
                        else
                        {
                            unit.imageCodeShare.sprite = spriteStopOver2;
                        }
                        unit.imageCodeShare.gameObject.SetActive(true);
                    }
                    else
                    {
                        unit.imageCodeShare.gameObject.SetActive(false);
                    }
                    // A model[0] below 0 means no plane in the first slot. Otherwise the first
                    // model's name is shown, and if slot 1 holds a plane, the count of used slots
                    // 1 to 4 is appended. Example: models {3, 5, 7, -1, -1} show the name of model
                    // 3 followed by " + 2".
                    if (gl.CompetitorRoute[gl.MakeRouteIdx, idx].model[0] >= 0)
                    {
                        unit.textPlane.text = gl.PlaneInfo[gl.CompetitorRoute[gl.MakeRouteIdx, idx].model[0]].name;
                        int plane_num = 0;
                        for (int i = 1; i < 5; i++)
                        {
                            if (gl.CompetitorRoute[gl.MakeRouteIdx, idx].model[i] >= 0)
                            {
                                plane_num++;
                            }
                        }
                        if (gl.CompetitorRoute[gl.MakeRouteIdx, idx].model[1] >= 0)
                        {
                            unit.textPlane.text += " + " + plane_num;
                        }
                    }
                    else
                    {
                        unit.textPlane.text = "No plane";
                    }
                    unit.textSchedule.text = gl.CompetitorRoute[gl.MakeRouteIdx, idx].schedule.ToString();

                    // Base fare for the city pair. For an existing route it comes from the
                    // selected route; for a new route it comes from the current leg's cities,
                    // gl.CityForRoute[gl.MakeRouteIdx] and the one after it.
                    int basic_fare = 0;
                    if (!gl.IsNewRoute)
                    {
                        basic_fare = gl.GetBasicFare(gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0], gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1], gl.IsCargo);
                    }
                    else
                    {
                        basic_fare = gl.GetBasicFare(gl.CityForRoute[gl.MakeRouteIdx], gl.CityForRoute[gl.MakeRouteIdx + 1], gl.IsCargo);
                    }

                    // For this one model id, the base fare is tripled before the ratios are taken.
                    if (gl.CompetitorRoute[gl.MakeRouteIdx, idx].model[0] > 0 && gl.CompetitorRoute[gl.MakeRouteIdx, idx].model[0] == 94)
                    {
                        basic_fare = basic_fare * 3;
                    }

                    // Ratios divide by the base fare for economy, 2.5 times it for business and 5
                    // times it for first. Example: base 100 and fares 150/500/1000 give
                    // "1.50/2.00/2.00" when fare_type is 1. A zero fare shows as " - ".
                    float economy_fare = (float)gl.CompetitorRoute[gl.MakeRouteIdx, idx].fare[0] / basic_fare;
                    float business_fare = (float)(gl.CompetitorRoute[gl.MakeRouteIdx, idx].fare[1]) / (basic_fare * 2.5f);
                    float firstClass_fare = (float)(gl.CompetitorRoute[gl.MakeRouteIdx, idx].fare[2] / (basic_fare * 5.0f));
                    if (fare_type == 1)
                    {
                        string economy_fare_text = economy_fare == 0 ? " - " : string.Format("{0:0.00}", economy_fare);
                        string business_fare_text = business_fare == 0 ? "/ - " : string.Format("/{0:0.00}", business_fare);
                        string firstClass_fare_text = firstClass_fare == 0 ? "/ - " : string.Format("/{0:0.00}", firstClass_fare);

                        unit.textFare.text = economy_fare_text + business_fare_text + firstClass_fare_text;
                    }
                    else
                    {
                        unit.textFare.text = gl.CompetitorRoute[gl.MakeRouteIdx, idx].fare[0] + "/" + gl.CompetitorRoute[gl.MakeRouteIdx, idx].fare[1] + "/" + gl.CompetitorRoute[gl.MakeRouteIdx, idx].fare[2];
                    }

                    unit.textSatisfaction.text = gl.CompetitorRoute[gl.MakeRouteIdx, idx].satisfaction.ToString();
                    unit.textOccupancy.text = gl.CompetitorRoute[gl.MakeRouteIdx, idx].occupancy.ToString();
                    unit.textPassenger.text = gl.CompetitorRoute[gl.MakeRouteIdx, idx].passenger.ToString();
                    unit.textProfit.text = "$" + Currency.currency(gl.CompetitorRoute[gl.MakeRouteIdx, idx].profit);
                    // For an existing route, row 0 holds the player's own route, which Response
                    // puts first. If gl.Route[0][gl.SelectedRoute].start_turn differs from
                    // gl.TurnNum, the company name gets one color. Otherwise it gets another
                    // color, the satisfaction column shows "New", and occupancy, passenger and
                    // profit are blanked.
                    if (idx == 0 && !gl.IsNewRoute)
                    {
                        if (gl.Route[0][gl.SelectedRoute].start_turn != gl.TurnNum)
                        {
                            unit.textCompany.color = new Color32(0xf2, 0x65, 0x22, 0xff);
                        }
                        else
                        {
                            unit.textCompany.color = new Color32(0x00, 0x72, 0x36, 0xFF);

                            unit.textSatisfaction.text = "New";
                            unit.textOccupancy.text = string.Empty;
                            unit.textPassenger.text = string.Empty;
                            unit.textProfit.text = string.Empty;
                        }
                    }
                }
                else
                {
                    scroll.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Moves one pooled row from one end of the list to the other. When first_idx is below last_idx
    /// (scrolling down), that row is placed one spacing below the row at last_idx, its name index
    /// grows by 12, and it moves to the end of unit_list. The opposite direction places it above,
    /// subtracts 12 and inserts it at the front; equal indexes do nothing. Example: with rows named
    /// 0 to 11, UpdateScrollList(0, 11) turns row 0 into row 12 under row 11, and the list then
    /// starts with row 1.
    /// </summary>
    private void UpdateScrollList(int first_idx, int last_idx)
    {
        int ofs_idx;
        if (first_idx < last_idx)
            ofs_idx = 1;
        else if (first_idx > last_idx)
            ofs_idx = -1;
        else
            return;
        Vector3 first_last_position = unit_list[last_idx].GetComponent<RectTransform>().localPosition;
        unit_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(first_last_position.x, first_last_position.y - ofs_idx * scroll_item_distance, 0);
        string name = unit_list[first_idx].transform.name;
        int num = int.Parse(name.Replace(prefab_name, string.Empty));
        int idx = num + ofs_idx * (max_display_scroll_num);
        unit_list[first_idx].transform.name = prefab_name + idx;
        GameObject target = unit_list[first_idx];
        unit_list.RemoveAt(first_idx);
        if (first_idx < last_idx)
            unit_list.Add(target);
        else
            unit_list.Insert(0, target);
        UpdateScrollView();
    }
    /// <summary>
    /// Called as the content scrolls. main_idx_num is how many row spacings the content has moved
    /// up from its start. Example: with spacing 104, start_main_idx 0 and an offset of 250, it is
    /// 2.4, so two rows are recycled downward and start_main_idx becomes 2. Moving back below
    /// start_main_idx recycles rows upward the same way. The loops stop early once the pool reaches
    /// the end of total_item_num or index 0.
    /// </summary>
    public void scrollViewDidScroll()
    {
        if (scroll_item_distance == 0)
        {
            return;
        }
        Vector3 position = scrolling_layer.GetComponent<RectTransform>().localPosition;
        float main_idx_num = (float)(position.y - begin_drag_position.y) / scroll_item_distance;
        // Moving down waits until the offset passes start_main_idx + 1, one row of slack. Moving
        // up triggers as soon as the offset drops below start_main_idx.
        if (start_main_idx + max_display_scroll_num < total_item_num && main_idx_num > (start_main_idx + 1))
        {
            int count = (int)main_idx_num - start_main_idx;
            for (int i = 0; i < count; i++)
            {
                UpdateScrollList(0, (max_display_scroll_num - 1));
                start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
                if (start_main_idx + max_display_scroll_num >= total_item_num)
                    break;
            }
        }
        else if (start_main_idx > 0 && main_idx_num < start_main_idx)
        {
            int count = start_main_idx - (int)main_idx_num;
            for (int i = 0; i < count; i++)
            {
                UpdateScrollList((max_display_scroll_num - 1), 0);
                start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));

                if (start_main_idx <= 0)
                    break;
            }
        }
    }

    /// <summary>
    /// Opens the view this list was reached from. When coming from route building, that is
    /// MakeRouteVC if gl.CityForRoute[2] is -1 and MakeRouteStopOverVC otherwise; in all other
    /// cases it is RouteManagementVC. The new view goes under the object tagged "GameMain", the
    /// flag is cleared for the next visit, and this popup's parent is destroyed.
    /// </summary>
    public void Back()
    {
		gl.PlaySound_ClosingPage();

        if (gl.IsViewCompetitorFromMakeRoute)
        {
			if(gl.CityForRoute[2] == -1)
			{
	            GameObject popup = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/MakeRoute/MakeRouteVC"));
	            popup.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>());
			}
			else
			{
				GameObject popup = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/MakeRoute/MakeRouteStopOverVC"));
				popup.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>());
			}            
        }
		else
		{
			GameObject popup = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/MakeRoute/RouteManagementVC"));
			popup.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>());
		}
        gl.IsViewCompetitorFromMakeRoute = false;
        StopCoroutine("Init");
        Destroy(gameObject.transform.parent.gameObject);
    }
    /// <summary>
    /// Closes the popup without opening another view, and only when the closed message has index
    /// 144.
    /// </summary>
    protected override void ChangeViewByMessageClose()
    {
		if (gl.MessageIndex == 144)
		{
			gl.IsViewCompetitorFromMakeRoute = false;
			StopCoroutine("Init");
			Destroy(gameObject.transform.parent.gameObject);
		}
    }

    /// <summary>
    /// For GET_COMPETITOR, rebuilds row gl.MakeRouteIdx of gl.CompetitorRoute from scratch by first
    /// resetting its count to 0. For an existing route, the player's own route is added first. For
    /// a new route, the city pair comes from leg 0 (cities 0 and 1) or from the later leg (cities 1
    /// and 2). The list is then redrawn.
    /// </summary>
    private void Response()
    {
        if (request_idx == REQUEST.GET_COMPETITOR)
        {
            int[] city_num = new int[2];
            gl.CompetitorRouteNum[gl.MakeRouteIdx] = 0;
            if (gl.IsNewRoute)
            {
                if (gl.MakeRouteIdx == 0)
                {
                    city_num[0] = gl.CityForRoute[0];
                    city_num[1] = gl.CityForRoute[1];
                }
                else
                {
                    city_num[0] = gl.CityForRoute[1];
                    city_num[1] = gl.CityForRoute[2];
                }
            }
            else
            {
                city_num[0] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0];
                city_num[1] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1];
                gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].company_name = gl.CompanyName[gl.CompanyIndex];
                for (int j = 0; j < 5; j++)
                {
                    // Plane slots whose plane_idx is above 0 are looked up in the owning company's
                    // plane array to get the model. Empty slots store -1, which UpdateScrollView
                    // reads as no plane.
                    if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[j] > 0)
                    {
                        gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[j] = gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[j])].model;
                    }
                    else
                    {
                        gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[j] = -1;
                    }
                }
                gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].schedule = gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule;

                for (int j = 0; j < 3; j++)
                {
                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].fare[j] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[j];
                }
                gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].satisfaction = gl.Route[gl.CompanyIndex][gl.SelectedRoute].satisfaction;
                gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].occupancy = Function.GetRoutePassenger(true, gl.Route[gl.CompanyIndex][gl.SelectedRoute].passenger[0]);
                gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].passenger = Function.GetRoutePassenger(false, gl.Route[gl.CompanyIndex][gl.SelectedRoute].passenger[0]);
                gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].profit = gl.Route[gl.CompanyIndex][gl.SelectedRoute].profit[0];
                gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].stop_over = gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over;
                gl.CompetitorRouteNum[gl.MakeRouteIdx]++;
            }
            // Adds at most one route per other running company, thanks to the break after copying.
            // It takes the first route of matching class that links the same two cities in either
            // direction and has a non-zero schedule. The player's own company is skipped here,
            // since it was added above.
            for (int i = 0; i < gl.TotalPlayerNum; i++)
            {
                if (gl.User[i].running == 0) continue;
                for (int j = 0; j < gl.RouteNum[i]; j++)
                {
                    if (gl.Route[i][j].classify != gl.IsCargo)
                        continue;
                    if ((gl.Route[i][j].city[0] != city_num[0] || gl.Route[i][j].city[1] != city_num[1]) &&
                        (gl.Route[i][j].city[0] != city_num[1] || gl.Route[i][j].city[1] != city_num[0]))
                        continue;
                    if (i == gl.CompanyIndex)
                        continue;
                    if (gl.Route[i][j].schedule == 0)
                        continue;
                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].company_name = gl.CompanyName[i];
                    for (int k = 0; k < 5; k++)
                    {
                        if (gl.Route[i][j].plane_idx[k] > 0)
                        {
                            gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[k] = gl.Plane[i][gl.getPlaneArrayIndex(i, gl.Route[i][j].plane_idx[k])].model;
                        }
                        else
                        {
                            gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[k] = -1;
                        }
                    }

                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].schedule = gl.Route[i][j].schedule;

                    for (int k = 0; k < 3; k++)
                    {
                        gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].fare[k] = gl.Route[i][j].fare[k];
                    }
                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].satisfaction = gl.Route[i][j].satisfaction;
                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].occupancy = Function.GetRoutePassenger(true, gl.Route[i][j].passenger[0]);
                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].passenger = Function.GetRoutePassenger(false, gl.Route[i][j].passenger[0]);
                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].profit = gl.Route[i][j].profit[0];
                    gl.CompetitorRoute[gl.MakeRouteIdx, gl.CompetitorRouteNum[gl.MakeRouteIdx]].stop_over = gl.Route[i][j].stop_over;
                    gl.CompetitorRouteNum[gl.MakeRouteIdx]++;
                    break;
                }
            }

            // Rows are re-laid out and renamed from index 0 before redrawing, so the new data
            // shows from the top.
            ResetScrollList();
            UpdateScrollView();
        }
    }

    public void OnHelp()
    {
        gl.PlaySound_HelpButton();
        HelpFrame.SetActive(!HelpFrame.gameObject.activeSelf);
    }

    /// <summary>
    /// Shows the main change-company button again and calls its handler when gl.CompanyIndex is
    /// above 0. It then shows message box (1, 70) and destroys this popup's parent.
    /// </summary>
    private void CloseCompetitorListWithCompanyChange()
    {
        SceneLoader.MainButtonMgr.button_change_company.gameObject.SetActive(true);
        if (gl != null)
        {
            if (gl.CompanyIndex > 0)
            {
                SceneLoader.MainButtonMgr.OnTouchChangeCompany();
            }
            showMessageBox(1, 70);
        }
        StopCoroutine("Init");
        Destroy(gameObject.transform.parent.gameObject);
    }
}
