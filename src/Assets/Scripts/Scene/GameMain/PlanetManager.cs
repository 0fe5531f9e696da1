/*
 * Places one dot object per city on the globe, draws curved route lines between cities with
 * Vectrosity, and drives the city-info and route-building panels when cities are touched. Start
 * builds the line lists and scratch array, then InitCity creates the dots and labels and, outside
 * the SelectMainHub scene, InitRoute draws the route network. Lines are parented onto several
 * canvases, and switching between the whole-network view and the selected-city view is done by
 * changing CanvasGroup alpha and rebuilding the per-city lists. Touches move a small state machine
 * held in start_route, end_route and so_route and their airport indices, where -1 means unset:
 * normal mode picks a departure and then a destination, and stop-over mode adds a third city after
 * the destination. OnTouchReadyToMakeRoute copies that state into gl.CityForRoute and
 * gl.AirportForRoute and opens a route view, while ClearCityRoute resets it.
 */
using Etc.Classes.Lang;
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;
using System;
using System.Runtime.Remoting;
using UnityEngine.UI;

public class PlanetManager : NetworkObject {
    /// <summary>
    /// DRAW_ALL_ROUTE shows the batched network canvases. DRAW_SELECTED_CITY_ROUTE hides them and
    /// shows only the lines touching one city. ReDrawCurve and SetVisibleCurve branch on this
    /// value.
    /// </summary>
    private enum DRAW_LINE_MODE { DRAW_ALL_ROUTE = 0, DRAW_SELECTED_CITY_ROUTE }
    /// <summary>
    /// InitCurve uses the category to choose the line width and the parent canvas. Only USER_ROUTE
    /// and OTHER_ROUTE advance the line counters that pick the canvas batch.
    /// </summary>
    private enum LINE_CATEGORY { USER_ROUTE = 0, OTHER_ROUTE, CITY_USER_ROUTE, CITY_OTHER_ROUTE, TEMP_MAKE_ROUTE }
    /// <summary>
    /// Changed only by OnTouchStopOver. In stop-over mode a touched city sets so_route, and the
    /// route panels write to the so_ widgets instead of route_info[flag_idx].
    /// </summary>
    private enum MAKE_ROUTE_MODE { MAKE_NORMAL_ROUTE = 0, MAKE_STOP_OVER_ROUTE }
    private enum REQUEST { CHECK_NEW_AIRPORT = 0 }
    /// <summary>
    /// GetAirportIndex returns NO_AIRPORT when the city has no built airport, NO_OWNED_SLOT when an
    /// airport exists but the company owns no slot there, and 0 otherwise. OnTouchRoute maps
    /// NO_OWNED_SLOT to 0. The -1 value also doubles as "unset" in the airport index fields.
    /// </summary>
    private enum AIRPORT_INDEX { NO_OWNED_SLOT = -2, NO_AIRPORT = -1, FIRST_AIRPORT = 0, SECOND_AIRPORT = 1, THIRD_AIRPORT = 2 }

    /// <summary>
    /// Prefix for dot object names: InitCity formats "{0}{1}", so city index 12 becomes "city12".
    /// </summary>
    private const string prefab_name = "city";
    /// <summary>
    /// USER width 2 matches the width AddUserRouteLine sets when it turns the wider TEMP preview
    /// line into a permanent user line.
    /// </summary>
    private const float USER_LINE_WIDTH = 2.0f;
    private const float OTHER_LINE_WIDTH = 1.5f;
    private const float TEMP_LINE_WIDTH = 4.0f;
    /// <summary>
    /// Point count of vectrosity_array, the one scratch array that every InitCurve call writes its
    /// two end points into.
    /// </summary>
    private const int SEGMENT_NUM = 15;
    /// <summary>
    /// Number of label objects created up front in InitCity, also exposed through LabelNum.
    /// </summary>
    private const int label_num = 80;
    /// <summary>
    /// UpdateRouteInfo and UpdateRouteInfoCityText use the ASCII size for Language 0, 2 and 3, and
    /// the Unicode size for every other language.
    /// </summary>
    private const int ASCII_FONT_SIZE = 28;
    private const int UNICODE_FONT_SIZE = 25;

    /// <summary>
    /// Null when gl is null. Most callers then fall back to built-in notice strings.
    /// </summary>
    private Etc.Classes.Lang.Lang lang_mgr;
    private Color USER_PASSENGER_COLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private Color USER_CARGO_COLOR = new Color(1.0f, 1.0f, 0.0f, 1.0f);
    /// <summary>
    /// InitRoute applies this colour only when CompanyIndex is above 0, to routes whose start_turn
    /// equals TurnNum - 1.
    /// </summary>
    private Color USER_NEW_COLOR = new Color(0.0f, 0.8235294f, 1.0f, 1.0f);
    private Color OTHER_PASSENGER_COLOR = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    private Color OTHER_CARGO_COLOR = new Color(0.5f, 0.5f, 0.0f, 1.0f);

    /// <summary>
    /// Combined cap on user plus other lines used by InitOtherRoute. InitRoute lowers it to 2000 on
    /// devices reporting under 520 MB of system memory.
    /// </summary>
    private int LINE_TOTAL_MAX = 4000;
    /// <summary>
    /// Local scale given to every city dot, and returned through CityScale.
    /// </summary>
    private Vector3 CITY_SCALE = new Vector3(0.75f, 0.75f, 1.05f);
    public Mesh[] dot_mesh;                                                                             // 0: main city 1:normal city 2:my city
    public Material[] dot_material;                                                                     // 0: main city 1:normal city 2:my city
    public Material[] earth_material;

    public RectTransform group_city_info;
    /// <summary>
    /// ShowCityInfo slides group_city_info to the world x of element 1 when the panel is shown and
    /// of element 0 when it is hidden.
    /// </summary>
    public RectTransform[] group_city_info_move_point;
    public Image city_info_background;
    /// <summary>
    /// Three touch markers: TouchCitySymbol uses 0 for the departure, 1 for the destination and 2
    /// for the stop-over city.
    /// </summary>
    public RectTransform[] city_touch_mark;
    // city info, route info
    public Text[] city_info; // 0: country 1: B.L 2: T.L
    public Text max_slot;
    public Text current_slot;
    public Text airport_level;
    public Text airport_code;
    public Sprite[] airport_info_background_sprite;
    public Image airport_info_background;
    public Image airport_info_level_symbol;
    public Image airport_info_slot_symbol;
    public Button airport_button;
    public Image[] route_info;                                                                          // 0: depature. 1: destination
    public Image so_route_info;
    public Text[] route_airport_code;                                                                   //0: departure, 1: destination
    public Text so_route_airport_code;
    public Text route_distance;
    public Text so_route_distance;
    public Image route_distance_background;
    public Image so_route_distance_background;
    public Text[] route_airport_city;                                                                   // 0: departure, 1 : destination
    public Text so_route_airport_city;
    /// <summary>
    /// Besides its text, the GameObject name holds the current notice number "1" to "4".
    /// UpdateRouteInfoCityText parses it to rebuild the text after a language change, and any
    /// non-numeric name means there is no notice.
    /// </summary>
    public Text so_notice;
    public Sprite[] so_sprite;                                                                           // 0: StopOverRoute Off 1: StopOverRoute On
    public Button so_button;

    public RectTransform make_route_group;
    public Button make_route_passenger;
    public Button make_route_cargo;
    // route
    public Canvas[] Vectrosity_canvas;
    public Canvas[] Other_Vectrosity_canvas;
    /// <summary>
    /// Hosts the selected-city user lines and the temporary preview lines. The Other_ canvas hosts
    /// the selected-city other-company lines and is shown or hidden by gl.ShowOtherRoute.
    /// </summary>
    public Canvas City_Vectrosity_Canvas;
    public Canvas Other_City_Vectrosity_Canvas;
    public Canvas label_canvas;

    /// <summary>
    /// Indexed the same as gl.City and gl.AirportInfo. Entries stay null if gl is null during
    /// InitCity.
    /// </summary>
    [HideInInspector] public GameObject[] cities;
    [HideInInspector] public GameObject[] labels;
    /// <summary>
    /// Set from outside. When it is null, TouchCitySymbolInSelectMainHubScene does nothing.
    /// </summary>
    [HideInInspector] public SelectMainHub selectMainHubVC;

    /// <summary>
    /// Shared scratch buffer of SEGMENT_NUM points. InitCurve overwrites elements 0 and 1 on every
    /// call.
    /// </summary>
    Vector3[] vectrosity_array;
    Transform tr;
    /// <summary>
    /// Each list holds the VectorLines of one category. Every clearing path destroys each line's
    /// rectTransform GameObject before clearing the list, so the list never holds destroyed lines.
    /// </summary>
    List<VectorLine> user_route;
    List<VectorLine> other_route;
    List<VectorLine> city_touch_route;
    List<VectorLine> other_city_touch_route;
    List<VectorLine> temp_make_route;

    DRAW_LINE_MODE draw_line_mode;
    MAKE_ROUTE_MODE make_route_mode;
    REQUEST request_idx;

    /// <summary>
    /// City indices of the departure, destination and stop-over city, paired with their airport
    /// indices. -1 means not chosen, and ClearCityRoute resets all six.
    /// </summary>
    int start_route = -1;
    int start_airport_idx = -1;
    int end_route = -1;
    int end_airport_idx = -1;
    int so_route = -1;
    int so_airport_idx = -1;
    /// <summary>
    /// Last city whose dot was given the selected look (dot index 3), so it can be restored later.
    /// TouchCitySymbol updates it after comparing it with the new touch.
    /// </summary>
    int past_selected_idx = -1;
    /// <summary>
    /// Airport index last marked in the airport panel. The panel handlers compare it with the new
    /// index to choose between the selected and unselected panel sprites.
    /// </summary>
    int past_selected_airport_idx = -1;
    /// <summary>
    /// These counters feed InitCurve's canvas batch index and the name tags of new lines.
    /// ReDrawCurve resets both to 0, and SetVisibleCurve resets other_line_count when it removes
    /// the other lines.
    /// </summary>
    int user_line_count;
    int other_line_count;

    public Transform TR
    {
        get { return tr; }
    }
    public Vector3 CityScale
    {
        get { return CITY_SCALE; }
    }
    public int LabelNum
    {
        get { return label_num; }
    }

    // Use this for initialization    
    void Start()
    {
        // The language file name is built from gl.Language, so Language 1 loads "gamemain_1".
        if (gl != null)
        {
            lang_mgr = new Lang("language", string.Format("gamemain_{0}", gl.Language));
        }
        else
        {
            lang_mgr = null;
        }

        // Registers this instance on SceneLoader.Pmgr before the city setup runs.
        SceneLoader.Pmgr = this;
        user_route = new List<VectorLine>();
        other_route = new List<VectorLine>();
        city_touch_route = new List<VectorLine>();
        other_city_touch_route = new List<VectorLine>();
        temp_make_route = new List<VectorLine>();

        // The scratch array and tr must exist before InitCity, because InitCity parents dots to
        // this.tr and reaches InitCurve through InitRoute.
        vectrosity_array = new Vector3[SEGMENT_NUM];

        tr = transform;

        ChangeEarthMaterial();
        InitCity();
    }

    public void ChangeEarthMaterial()
    {
        // A missing EARTH_EMISSION preference reads as 1 and selects earth_material[1]. Only a
        // stored 0 selects earth_material[0].
        if (PlayerPrefs.GetInt("EARTH_EMISSION", 1) == 0)
        {
            GetComponent<Renderer>().sharedMaterial = earth_material[0];
        }
        else
        {
            GetComponent<Renderer>().sharedMaterial = earth_material[1];
        }
    }

    private void InitCity()
    {
        GameObject go_dot = Resources.Load<GameObject>("Prefabs/GameMain/dot");
        GameObject go_city_name = Resources.Load<GameObject>("Prefabs/GameMain/Text");

        // 최저사양
        if (SystemInfo.systemMemorySize < 520)
        {
            LabelPointer label_info = go_city_name.GetComponent<LabelPointer>();

            label_info.cityName.GetComponent<Outline>().enabled = false;
            for (int i = 0; i < label_info.airportSlot.Length; i++)
            {
                label_info.airportSlot[i].GetComponent<Outline>().enabled = false;
            }
        }

        // Both arrays are allocated unconditionally. Dots are created only when gl exists, and
        // labels are created in any case.
        cities = new GameObject[Global.CityNum];
        labels = new GameObject[label_num];
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i] = Instantiate(go_city_name) as GameObject;
            labels[i].transform.SetParent(label_canvas.transform);
            labels[i].transform.localScale = new Vector3(0.0003f, 0.0003f, 0.0005f);
        }

        if (gl != null)
        {
            for (int i = 0; i < Global.CityNum; i++)
            {
                cities[i] = Instantiate(go_dot) as GameObject;
                cities[i].name = string.Format("{0}{1}", prefab_name, i);

                // The local tr shadows the field. this.tr is the globe, and tr is the new dot.
                Transform tr = cities[i].transform;
                tr.SetParent(this.tr);
                tr.localScale = CITY_SCALE;
                // MarkCitySymbol gives the position in the globe's local space, and the whole set
                // is then turned 150 degrees about world up around the world origin.
                tr.localPosition = MarkCitySymbol(i);
                tr.RotateAround(Vector3.zero, Vector3.up, 150);

                // Doubling the dot's offset from the globe centre gives a point further out on the
                // same ray when the globe sits at the origin, so LookAt aims the dot's forward
                // axis away from the centre. The dot is then nudged 0.0025 along negative world Z.
                Vector3 lookAtPos = tr.position - this.tr.position;
                lookAtPos *= 2;
                tr.LookAt(lookAtPos, Vector3.up);
                tr.Translate(0, 0, -0.0025f, Space.World);

                // Ownership looks are skipped in the SelectMainHub scene. gl.MainCity[0] gets dot
                // index 0, and own == 1 gets index 2. A full airport (for example 10 total slots
                // and 10 used) is tinted gl.Red.
                if (Application.loadedLevelName != "SelectMainHub")
                {
                    if (i == gl.MainCity[0])
                    {
                        cities[i].GetComponent<Renderer>().material = dot_material[0];
                        cities[i].GetComponent<MeshFilter>().mesh = dot_mesh[0];
                    }
                    else if (gl.AirportInfo[i].own == 1)
                    {
                        cities[i].GetComponent<Renderer>().material = dot_material[2];
                        cities[i].GetComponent<MeshFilter>().mesh = dot_mesh[2];
                    }

                    if (gl.AirportInfo[i].total_slot <= gl.AirportInfo[i].used_slot)
                    {
                        tr.GetComponent<Renderer>().material.color = gl.Red;
                    }
                }

                // Unselected cities are deactivated but stay in the array, so GetCityPostion and
                // InitCurve can still read them.
                if (gl.CitySelection[i] == 0)
                {
                    cities[i].SetActive(false);
                }
            }

            // The camera rig is rotated to look along the negative of the main city's position,
            // and SetCameraRotate is given the resulting Euler angles.
            Vector3 startPos = GetCityPostion(gl.MainCity[0]);
            SceneLoader.Cmgr.transform.rotation = Quaternion.LookRotation(-startPos);
            SceneLoader.Cmgr.SetCameraRotate(SceneLoader.Cmgr.transform.eulerAngles);
        }

        if (!Application.loadedLevelName.Equals("SelectMainHub"))
        {
            InitRoute();
        }
    }
    
    /// <summary>
    /// Converts the city's stored location into a point on a sphere whose radius is the globe's
    /// SphereCollider radius. location[1] is used as latitude and location[0] as longitude, both
    /// passed straight to Mathf.Sin/Cos, which take radians. The latitude term fills the Vector3's
    /// z slot. Example: latitude 0 and longitude 0 give (-radius, 0, 0). Returns Vector3.zero when
    /// gl is null.
    /// </summary>
    private Vector3 MarkCitySymbol(int idx) // Mark City lantitude longtitude in Globe
    {
        Vector3 result;

        if (gl != null)
        {
            float latitude = gl.City[idx].location[1];
            float longitude = gl.City[idx].location[0];
            float radius = GetComponent<SphereCollider>().radius;

            float x_value = -1 * radius * Mathf.Cos(latitude) * Mathf.Cos(longitude);
            float z_value = radius * Mathf.Cos(latitude) * Mathf.Sin(longitude);
            float y_value = radius * Mathf.Sin(latitude);

            result = new Vector3(x_value, z_value, y_value);
        }
        else
        {
            result = Vector3.zero;
        }
        return result;
    }

    private void InitRoute() // 라인을 그림
    {
        // All curves are drawn with Draw3D, so Vectrosity needs the 3D camera set before the first
        // line is made.
        VectorLine.SetCamera3D(Camera.main);

        if (SystemInfo.systemMemorySize < 520)
        {
            LINE_TOTAL_MAX = 2000;
        }

        if (gl != null)
        {
            // A ShowCargoRoute value of 2 or more draws nothing and returns before Vectrosity's
            // canvases are destroyed and before SetVisibleCurve runs.
            if (gl.ShowCargoRoute >= 2)
                return;
            // Colour follows the shown class: 0 is passenger (white), 1 is cargo (yellow), and
            // recent routes are overridden to USER_NEW_COLOR. Only routes whose classify equals
            // ShowCargoRoute are drawn, and the loop stops at 2000 user lines.
            for (int i = 0; i < gl.RouteNum[gl.CompanyIndex]; i++)
            {
                if (user_line_count >= 2000)
                    break;
                Color color = Color.black;
                if (gl.ShowCargoRoute == 0)
                {
                    color = USER_PASSENGER_COLOR;
                }
                else if (gl.ShowCargoRoute == 1)
                {
                    color = USER_CARGO_COLOR;
                }
                if (gl.CompanyIndex > 0)
                {
                    if (gl.Route[gl.CompanyIndex][i].start_turn == gl.TurnNum - 1)
                    {
                        color = USER_NEW_COLOR;
                    }
                }
                if (gl.Route[gl.CompanyIndex][i].classify == gl.ShowCargoRoute)
                {
                    InitCurve(vectrosity_array, user_route, color, gl.Route[gl.CompanyIndex][i].city[0], gl.Route[gl.CompanyIndex][i].city[1], user_line_count.ToString(), null, LINE_CATEGORY.USER_ROUTE);
                }
            }
            if (gl.ShowOtherRoute)
            {
                InitOtherRoute(vectrosity_array, LINE_TOTAL_MAX);
            }
        }
        
        // Every line has already been created and, where a batch canvas exists, reparented, so
        // Vectrosity's own canvas objects are destroyed. The same pair of Destroy calls follows
        // each method here that creates lines.
        GameObject.Destroy(VectorLine.canvas.gameObject);
        GameObject.Destroy(VectorLine.canvas3D.gameObject);
        SetVisibleCurve();
    }

    /// <summary>
    /// Walks each unordered city pair once (j starts at i + 1), so only the upper triangle
    /// RouteSum[i, j] is read. A pair is drawn when company_num for the shown class is positive.
    /// Both loops stop once user plus other lines reach line_total_max: with a cap of 4000 and 1500
    /// user lines, at most 2500 other lines are drawn. With ShowCargoRoute 2, the inner loop breaks
    /// immediately for every i.
    /// </summary>
    private void InitOtherRoute(Vector3[] a, int line_total_max)
    {
        for (int i = 0; i < 486; i++)
        {
            for (int j = i + 1; j < Global.CityNum; j++)
            {
                Color color = Color.black;
                if (gl.ShowCargoRoute == 0)
                {
                    color = OTHER_PASSENGER_COLOR;
                }
                else if (gl.ShowCargoRoute == 1)
                {
                    color = OTHER_CARGO_COLOR;
                }
                else if (gl.ShowCargoRoute == 2)
                {
                    break;
                }
                if (gl.RouteSum[i, j].company_num[gl.ShowCargoRoute] > 0)
                {
                    InitCurve(a, other_route, color, i, j, other_line_count.ToString(), null, LINE_CATEGORY.OTHER_ROUTE);
                }
                if (other_line_count + user_line_count >= line_total_max) break;
            }
            if (other_line_count + user_line_count >= line_total_max) break;
        }
    }

    /// <summary>
    /// Builds one Vectrosity curve between two city dots, appends it to the given list, colours and
    /// draws it, then parents it by category. Each end point is sampled after pushing the dot 0.01
    /// along world Z, and the dot is pushed straight back so its position is unchanged.
    /// </summary>
    private void InitCurve(Vector3[] point_vector, List<VectorLine> line, Color line_color, int index_0, int index_1, string name_tag, Material line_mat, LINE_CATEGORY line_category)
    {
        cities[index_0].transform.Translate(0, 0, 0.01f, Space.World);
        point_vector[0] = cities[index_0].transform.position; // point_vector[start_point]
        cities[index_0].transform.Translate(0, 0, -0.01f, Space.World);

        cities[index_1].transform.Translate(0, 0, 0.01f, Space.World);
        point_vector[1] = cities[index_1].transform.position; // point_vector[end_point]
        cities[index_1].transform.Translate(0, 0, -0.01f, Space.World);

        float tmp_line_width;
        if (line_category == LINE_CATEGORY.TEMP_MAKE_ROUTE)
        {
            tmp_line_width = TEMP_LINE_WIDTH;
        }
        else if (line_category == LINE_CATEGORY.CITY_USER_ROUTE || line_category == LINE_CATEGORY.USER_ROUTE)
        {
            tmp_line_width = USER_LINE_WIDTH;
        }
        else
        {
            tmp_line_width = OTHER_LINE_WIDTH;
        }

        // The new line is always the last element, which is why the steps below address
        // line[line.Count - 1].
        line.Add(new VectorLine(name_tag, point_vector, line_mat, tmp_line_width, LineType.Continuous));

        // Control-handle length grows with the angle between the end points. With R equal to three
        // times the collider radius, the height is 1.7R - 0.7R*cos(theta/2.1) in radians. At theta
        // 0 that is R. At theta 180 it is about 1.648R, because cos(pi/2.1) is about 0.075.
        float radius = 3 * GetComponent<SphereCollider>().radius;
        float theta = Vector3.Angle(point_vector[0], point_vector[1]);
        float curve_height = (1.7f * radius) - (0.7f * radius * Mathf.Cos(theta * Mathf.Deg2Rad / 2.1f));

        // d and e are the end points relative to the globe centre, and n is the normal of their
        // plane. The test below finds which rotation sign turns d toward e. d is then turned a
        // third of the way toward e and e the same amount toward d, so the normalised, scaled
        // handles lean inward and the curve bows above the surface.
        Vector3 d = point_vector[0] - tr.position;
        Vector3 e = point_vector[1] - tr.position;
        Vector3 n = Vector3.Cross(d, e);

        if (Vector3.Distance(Quaternion.AngleAxis(theta / 3, n) * d, e) < Vector3.Distance(Quaternion.AngleAxis(-theta / 3, n) * d, e))
        {
            d = Quaternion.AngleAxis(theta / 3, n) * d;
            e = Quaternion.AngleAxis(-theta / 3, n) * e;
        }
        else
        {
            d = Quaternion.AngleAxis(-theta / 3, n) * d;
            e = Quaternion.AngleAxis(theta / 3, n) * e;
        }

        d.Normalize();
        e.Normalize();

        line[line.Count - 1].SetColor(line_color);
        line[line.Count - 1].MakeCurve(point_vector[0], curve_height * d, point_vector[1], curve_height * e);
        line[line.Count - 1].Draw3D();

        int user_limit = 1000;
        int other_limit = 1080;

        switch (line_category)
        {
            case LINE_CATEGORY.USER_ROUTE:
                if (user_line_count / user_limit < Vectrosity_canvas.Length)
                {
                    line[line.Count - 1].rectTransform.SetParent(Vectrosity_canvas[user_line_count / user_limit].transform);
                }
                user_line_count++;
                break;

            case LINE_CATEGORY.OTHER_ROUTE:
                if (other_line_count / other_limit < Other_Vectrosity_canvas.Length)
                {
                    line[line.Count - 1].rectTransform.SetParent(Other_Vectrosity_canvas[other_line_count / other_limit].transform);
                }
                other_line_count++;
                break;

            case LINE_CATEGORY.CITY_USER_ROUTE:
                line[line.Count - 1].rectTransform.SetParent(City_Vectrosity_Canvas.transform);
                break;

            case LINE_CATEGORY.CITY_OTHER_ROUTE:
                line[line.Count - 1].rectTransform.SetParent(Other_City_Vectrosity_Canvas.transform);
                break;

            default:
                line[line.Count - 1].rectTransform.SetParent(City_Vectrosity_Canvas.transform);
                break;
        }
    }

    #region 라인 처리하기 (그리기, 지우기, 뷰 비주얼 변경)
    /// <summary>
    /// Rebuilds the network after route data changes. It destroys the user, other and city lines,
    /// but not the temporary preview, and zeroes both counters so batching restarts at canvas 0
    /// before InitRoute redraws. In the selected-city view it then re-shows the city in focus:
    /// gl.SelectedCity if no departure is set, the departure in normal mode, or the destination in
    /// stop-over mode.
    /// </summary>
    public void ReDrawCurve()
    {
        for (int i = 0; i < user_route.Count; i++)
        {
            GameObject.Destroy(user_route[i].rectTransform.gameObject);
        }
        user_route.Clear();

        for (int i = 0; i < other_route.Count; i++)
        {
            GameObject.Destroy(other_route[i].rectTransform.gameObject);
        }
        other_route.Clear();

        for (int i = 0; i < city_touch_route.Count; i++)
        {
            GameObject.Destroy(city_touch_route[i].rectTransform.gameObject);
        }
        city_touch_route.Clear();

        for (int i = 0; i < other_city_touch_route.Count; i++)
        {
            GameObject.Destroy(other_city_touch_route[i].rectTransform.gameObject);
        }
        other_city_touch_route.Clear();

        user_line_count = 0;
        other_line_count = 0;

        InitRoute();

        if (draw_line_mode == DRAW_LINE_MODE.DRAW_SELECTED_CITY_ROUTE)
        {
            if (start_route == -1)
            {
                ShowCityRoute(gl.SelectedCity);
            }
            else if (make_route_mode == MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE)
            {
                ShowCityRoute(start_route);
            }
            else
            {
                ShowCityRoute(end_route);
            }
        }
    }

    /// <summary>
    /// Re-applies each category's width and redraws every existing line in place, without
    /// recreating any line objects.
    /// </summary>
    public void ReDrawWidth() // Width를 다시 잡음
    {
        for (int i = 0; i < user_route.Count; i++)
        {
            user_route[i].SetWidth(USER_LINE_WIDTH);
            user_route[i].Draw3D();
        }

        for (int i = 0; i < other_route.Count; i++)
        {
            other_route[i].SetWidth(OTHER_LINE_WIDTH);
            other_route[i].Draw3D();
        }

        for (int i = 0; i < city_touch_route.Count; i++)
        {
            city_touch_route[i].SetWidth(USER_LINE_WIDTH);
            city_touch_route[i].Draw3D();
        }

        for (int i = 0; i < other_city_touch_route.Count; i++)
        {
            other_city_touch_route[i].SetWidth(OTHER_LINE_WIDTH);
            other_city_touch_route[i].Draw3D();
        }

        for (int i = 0; i < temp_make_route.Count; i++)
        {
            temp_make_route[i].SetWidth(TEMP_LINE_WIDTH);
            temp_make_route[i].Draw3D();
        }
    }

    /// <summary>
    /// In the whole-network view, turning other routes on rebuilds them lazily if the list is empty
    /// and shows their canvases. Turning them off destroys those lines, zeroes other_line_count so
    /// a later rebuild batches from canvas 0, and hides the canvases. In the selected-city view
    /// only the other-company city canvas alpha changes.
    /// </summary>
    public void SetVisibleCurve()
    {
        if (gl == null)
        {
            return;
        }

        switch (draw_line_mode)
        {
            case DRAW_LINE_MODE.DRAW_ALL_ROUTE:
                if (gl.ShowOtherRoute == true)
                {
                    if (other_route.Count == 0)
                    {
                        InitOtherRoute(vectrosity_array, LINE_TOTAL_MAX);
                    }
                    for (int i = 0; i < Other_Vectrosity_canvas.Length; i++)
                    {
                        Other_Vectrosity_canvas[i].GetComponent<CanvasGroup>().alpha = 1.0f;
                    }
                }
                else
                {
                    if (other_route.Count > 0)
                    {
                        for (int i = 0; i < other_route.Count; i++)
                        {
                            GameObject.Destroy(other_route[i].rectTransform.gameObject);
                        }
                        other_route.Clear();
                        other_line_count = 0;
                    }
                    for (int i = 0; i < Other_Vectrosity_canvas.Length; i++)
                    {
                        Other_Vectrosity_canvas[i].GetComponent<CanvasGroup>().alpha = 0.0f;
                    }
                }

                GameObject.Destroy(VectorLine.canvas.gameObject);
                GameObject.Destroy(VectorLine.canvas3D.gameObject);
                break;

            case DRAW_LINE_MODE.DRAW_SELECTED_CITY_ROUTE:
                if (gl.ShowOtherRoute == true)
                {
                    Other_City_Vectrosity_Canvas.GetComponent<CanvasGroup>().alpha = 1.0f;
                }
                else
                {
                    Other_City_Vectrosity_Canvas.GetComponent<CanvasGroup>().alpha = 0.0f;
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Returns the world position of a city dot. An index at or past cities.Length is logged before
    /// the lookup.
    /// </summary>
    public Vector3 GetCityPostion(int idx)
    {
        if (idx >= cities.Length)
        {
            Debug.LogError("Out of Bounds Index in GetCityPosition(), Planetmanger.cs");
        }

        return cities[idx].transform.position;
    }

    #region 도시 터치
    private void ShowCityInfo(bool visible)
    {
        // The flag is stored before the tween, so handlers that check gl.CityInfoOn see the new
        // state at once while the panel is still sliding for 0.2 seconds in world space.
        gl.CityInfoOn = visible;

        float posX;
        if (gl.CityInfoOn == true)
        {
            posX = group_city_info_move_point[1].position.x;
        }
        else
        {
            posX = group_city_info_move_point[0].position.x;
        }

        iTween.MoveTo(group_city_info.gameObject, iTween.Hash("x", posX, "time", 0.2f, "easetype", "Linear", "islocal", false));
    }

    public void TouchCitySymbolInSelectMainHubScene(int idx)
    {
        if (selectMainHubVC == null)
        {
            return;
        }

        selectMainHubVC.touchCity(idx);
    }

    /// <summary>
    /// Touching the same city again does nothing. The previous pick is reset to dot index 1 without
    /// any ownership check, and the new city gets the selected look, index 3.
    /// </summary>
    public void SelectCityInSelectMainHubScene(int idx)
    {
        if (past_selected_idx == idx)
        {
            return;
        }
        if (past_selected_idx >= 0)
        {
            cities[past_selected_idx].GetComponent<Renderer>().material = dot_material[1];
            cities[past_selected_idx].GetComponent<MeshFilter>().mesh = dot_mesh[1];
        }

        past_selected_idx = idx;
        cities[idx].GetComponent<Renderer>().material = dot_material[3];
        cities[idx].GetComponent<MeshFilter>().mesh = dot_mesh[3];
    }

    /// <summary>
    /// Main handler for touching a city on the globe. Touching the departure city is ignored in
    /// stop-over mode. The marker index is 2 in stop-over mode, 1 once a departure exists, and 0
    /// otherwise. The marker is placed on the dot, turned to face the opposite way from it, and
    /// pushed 0.0026 along negative world Z, slightly past the dot's own 0.0025 offset.
    /// </summary>
    public void TouchCitySymbol(int idx)
    {
        if (gl == null)
        {
            return;
        }
        if (make_route_mode == MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE && start_route == idx)
        {
            return;
        }

        gl.SelectedCity = idx;
        UpdateCityInfo(idx);

        int i;
        if (make_route_mode == MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE)
        {
            i = 2;
        }
        else if (start_route > -1)
        {
            i = 1;
        }
        else
        {
            i = 0;
        }

        city_touch_mark[i].gameObject.SetActive(true);
        city_touch_mark[i].position = cities[idx].transform.position;
        SetSpriteRotation(city_touch_mark[i], idx);
        city_touch_mark[i].Translate(0, 0, -0.0026f, Space.World);

        // Normal mode with a departure treats the touch as choosing the destination. Without a
        // departure, the touch starts a new selection: the previously highlighted dot is restored,
        // this dot is highlighted, and OnTouchRoute records it as the departure. Tutorial steps 15
        // and 16 advance only at these points.
        switch (make_route_mode)
        {
            case MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE:
                if (start_route >= 0)
                {
                    SetEndRoute(idx);
                    if (gl.TutorialOn == true)
                    {
                        if (gl.TutorialIdx == 16)
                        {
                            SceneLoader.tutorialMgr.Next();
                        }
                    }
                }
                else
                {
                    if (past_selected_idx >= 0)
                    {
                        RestoreColor(past_selected_idx);
                    }

                    cities[idx].GetComponent<Renderer>().material = dot_material[3];
                    cities[idx].GetComponent<MeshFilter>().mesh = dot_mesh[3];

                    int airport_idx = 0;
                    airport_idx = GetAirportIndex(idx);
                    OnTouchRoute(airport_idx);

                    if (gl.TutorialOn == true)
                    {
                        if (gl.TutorialIdx == 15)
                        {
                            SceneLoader.tutorialMgr.Next();
                        }
                    }
                }

                // past_selected_idx still holds the previous touch here. A second touch on the
                // same city while the info panel is open, with no destination panel and no
                // tutorial, clears the whole selection. With the panel closed it reopens the
                // panel. A different city shows its routes unless a destination is already
                // displayed.
                if (past_selected_idx == idx)
                {
                    if (gl.CityInfoOn == true)
                    {
                        if (!route_info[1].gameObject.activeSelf && !gl.TutorialOn)
                        {
                            RestoreColor(idx);
                            city_touch_mark[0].gameObject.SetActive(false);
                            ShowCityInfo(false);
                            ClearCityRoute();
                            ClearRouteInfo(0);                            
                        }
                    }
                    else
                    {
                        if (!route_info[1].gameObject.activeSelf)
                        {
                            ShowCityRoute(idx);
                        }
                        ShowCityInfo(true);
                    }
                }
                else
                {
                    if (!route_info[1].gameObject.activeSelf)
                    {
                        ShowCityRoute(idx);
                    }
                    ShowCityInfo(true);
                }

        		past_selected_idx = gl.SelectedCity;
                break;

            // Stop-over touches count only after a destination exists. SetEndRoute decides whether
            // the touch sets or clears the stop-over city.
            case MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE:
                if (end_route == -1)
                {
                    return;
                }

                SetEndRoute(idx);

        		past_selected_idx = gl.SelectedCity;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Copies the dot's rotation, then flips it 180 degrees about world Y so the sprite faces the
    /// opposite way from the dot's forward axis.
    /// </summary>
    private void SetSpriteRotation(RectTransform _spriteRect, int _idx)
    {
        _spriteRect.rotation = cities[_idx].transform.rotation;
        _spriteRect.Rotate(0, 180, 0, Space.World);
    }
    #endregion

    #region CityInfo
    /// <summary>
    /// Fills the city panel from the city and airport tables, truncating busi_level and tour_level
    /// to int. A city counts as having no airport when its level is negative or exist is 0. Levels
    /// -1 and -2 show "Under Construction", other cases show "No Airport", and the airport button
    /// is hidden.
    /// </summary>
    public void UpdateCityInfo(int idx)
    {
        city_info[0].text = gl.CountryName[gl.City[idx].country];
        city_info[1].text = ((int)gl.City[idx].busi_level).ToString();
        city_info[2].text = ((int)gl.City[idx].tour_level).ToString();
        airport_button.gameObject.SetActive(true);
        SpriteState airport_info_button_spriteState = new SpriteState();

        if (gl.AirportInfo[idx].level < 0 || gl.City[idx].exist == 0)
        {
            airport_info_background.sprite = airport_info_background_sprite[0];

            airport_info_slot_symbol.enabled = false;
            airport_info_level_symbol.enabled = false;

            if (gl.AirportInfo[idx].level == -1 || gl.AirportInfo[idx].level == -2)
                airport_code.text = "\nUnder\nConstruction";
            else
                airport_code.text = "\nNo Airport";

            airport_level.text = string.Empty;
            current_slot.text = string.Empty;
            max_slot.text = string.Empty;

            airport_button.spriteState = airport_info_button_spriteState;
            airport_button.image.sprite = Resources.Load<Sprite>("Sprite/GameMain/bt_airportnew");
            airport_button.gameObject.SetActive(false);
        }
        else
        {
            airport_info_background.sprite = airport_info_background_sprite[1];

            airport_info_slot_symbol.enabled = true;
            airport_info_level_symbol.enabled = true;

            airport_info_slot_symbol.color = Color.blue;

            airport_code.text = gl.AirportInfo[idx].code;
            // Levels are stored from 0, so level 0 is shown as "1". Slots appear as used over
            // total, for example "3" and "/ 10".
            airport_level.text = (gl.AirportInfo[idx].level + 1).ToString();
            max_slot.text = string.Format("/ {0}", gl.AirportInfo[idx].total_slot);
            current_slot.text = gl.AirportInfo[idx].used_slot.ToString();

            // After the turn has ended the button is hidden. Otherwise the highlighted and pressed
            // sprites are set, and the normal sprite is assigned in both cases.
            if (!gl.IsEndTurn)
            {
                airport_info_button_spriteState.highlightedSprite = Resources.Load<Sprite>("Sprite/GameMain/bt_airportgo");
                airport_info_button_spriteState.pressedSprite = Resources.Load<Sprite>("Sprite/GameMain/bt_airportgo_dn");
            }
            else
            {
                airport_button.gameObject.SetActive(false);
            }
            airport_button.spriteState = airport_info_button_spriteState;
            airport_button.image.sprite = Resources.Load<Sprite>("Sprite/GameMain/bt_airportgo");
        }
    }
    #endregion

    #region 경로설정 모드 레이아웃 변화 (노선 잡기 <- -> 경유 노선 잡기)
    /// <summary>
    /// Touching the airport panel confirms the airport for whichever end is being chosen. It is
    /// blocked up to tutorial step 15 and while the city panel is closed. The panel takes the
    /// selected look (sprite 2, white slot symbol), but reverts to sprite 1 with a blue symbol when
    /// a different airport index was selected before.
    /// </summary>
    public void OnTouchAirportInfoPanel(int airport_idx)
    {
        if (gl == null)
        {
            return;
        }
        if (gl.TutorialOn == true)
        {
            if (gl.TutorialIdx <= 15)
            {
                return;
            }
        }
        if (gl.CityInfoOn == false)
        {
            return;
        }

        gl.PlaySound_ClickButton();
        switch (make_route_mode)
        {
            case MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE:
                // Without a destination, the touch fixes the departure, taking gl.SelectedCity if
                // none is set yet, and fills panel 0. With a destination, it fixes the destination
                // airport, fills panel 1 (MAKE_NORMAL_ROUTE + 1) and shows the make-route buttons.
                if (end_route == -1)
                {
                    if (route_info[1].gameObject.activeSelf == true)
                    {
                        Debug.LogError("End Route is -1 but route info background is visible");
                    }

                    if (start_route == -1)
                    {
                        start_route = gl.SelectedCity;
                    }
                    if (gl.AirportInfo[start_route].level >= 0 && gl.City[start_route].exist == 1)
                    {
                        airport_info_background.sprite = airport_info_background_sprite[2];
                        airport_info_slot_symbol.color = Color.white;

                        if (past_selected_airport_idx >= 0 && past_selected_airport_idx != airport_idx)
                        {
                            airport_info_background.sprite = airport_info_background_sprite[1];
                            airport_info_slot_symbol.color = Color.blue;
                        }
                        start_airport_idx = airport_idx;
                        past_selected_airport_idx = airport_idx;
                        UpdateRouteInfo((int)MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE, start_route, start_airport_idx);
                    }
                }
                else if (end_route >= 0)
                {
                    if (start_route == -1)
                    {
                        Debug.LogError("End Route is selected but start route num is -1");
                    }
                    if (gl.AirportInfo[end_route].level >= 0 && gl.City[end_route].exist == 1)
                    {
                        airport_info_background.sprite = airport_info_background_sprite[2];
                        airport_info_slot_symbol.color = Color.white;

                        if (past_selected_airport_idx >= 0 && past_selected_airport_idx != airport_idx)
                        {
                            airport_info_background.sprite = airport_info_background_sprite[1];
                            airport_info_slot_symbol.color = Color.blue;
                        }
                        end_airport_idx = airport_idx;
                        past_selected_airport_idx = airport_idx;
                        UpdateRouteInfo((int)MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE + 1, end_route, end_airport_idx);

                        VisibleMakeRouteGroup(true, end_airport_idx);
                    }
                }
                break;

            // In stop-over mode UpdateRouteInfo ignores the flag and writes the so_ widgets, so
            // the 2 passed here only matters for ClearRouteInfo's marker.
            case MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE:
                if (so_route == -1)
                {
                    return;
                }

                if (gl.AirportInfo[so_route].level >= 0 && gl.City[so_route].exist == 1)
                {
                    airport_info_background.sprite = airport_info_background_sprite[2];
                    airport_info_slot_symbol.color = Color.white;

                    if (past_selected_airport_idx >= 0 && past_selected_airport_idx != airport_idx)
                    {
                        airport_info_background.sprite = airport_info_background_sprite[1];
                        airport_info_slot_symbol.color = Color.blue;
                    }
                    so_airport_idx = airport_idx;
                    past_selected_airport_idx = airport_idx;
                    UpdateRouteInfo(2, so_route, so_airport_idx);
                    VisibleMakeRouteGroup(true, so_airport_idx);
                }
                break;
        }
    }

    /// <summary>
    /// Records the airport for the end currently being chosen and, in stop-over mode, checks the
    /// route geometry. NO_AIRPORT shows notice 3 and disables the passenger button in stop-over
    /// mode; in normal mode it just returns. NO_OWNED_SLOT is treated as airport 0 everywhere
    /// below.
    /// </summary>
    private void OnTouchRoute(int airport_idx)
    {
        if (gl.SelectedCity == -1)
        {
            return;
        }

        if (airport_idx == (int)AIRPORT_INDEX.NO_AIRPORT)
        {
            if (make_route_mode == MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE)
            {
                if (lang_mgr != null)
                {
                    so_notice.text = lang_mgr.getString("so_notice3");
                }
                else
                {
                    so_notice.text = "올바른 경유항로가 아닙니다.";
                }

                so_notice.name = "3";
                VisibleSoRouteGroup(false);
            }
            return;
        }

        switch (make_route_mode)
        {

            // Without a destination, a city other than the current departure becomes the departure
            // and fills panel 0, while the current departure clears panel 0. With a destination,
            // only the destination airport and the make-route buttons are updated.
            case MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE:
                if (end_route == -1)
                {
                    if (start_route != gl.SelectedCity)
                    {
                        start_route = gl.SelectedCity;
                        if (airport_idx == (int)AIRPORT_INDEX.NO_OWNED_SLOT)
                        {
                            airport_idx = 0;
                        } // 슬롯이 없을 때 기본 허브로 인식하기 위한 코드
                        start_airport_idx = airport_idx;
                        past_selected_airport_idx = airport_idx;
                        airport_info_background.sprite = airport_info_background_sprite[2];
                        airport_info_slot_symbol.color = Color.white;
                        UpdateRouteInfo((int)MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE, start_route, start_airport_idx);

                    }
                    else
                    {
                        ClearRouteInfo(0);
                    }
                }
                else if (end_route >= 0)
                {
                    if (airport_idx == (int)AIRPORT_INDEX.NO_OWNED_SLOT)
                    {
                        airport_idx = 0;
                    }
                    end_airport_idx = airport_idx;
                    past_selected_airport_idx = airport_idx;
                    airport_info_background.sprite = airport_info_background_sprite[2];
                    airport_info_slot_symbol.color = Color.white;

                    VisibleMakeRouteGroup(true, end_airport_idx);
                }
                break;

            case MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE:
                if (end_route == -1)
                {
                    return;
                }

                if (airport_idx == (int)AIRPORT_INDEX.NO_OWNED_SLOT)
                {
                    airport_idx = 0;
                } // 슬롯이 없을 때 기본 허브로 인식하기 위한 코드
                so_airport_idx = airport_idx;
                past_selected_airport_idx = airport_idx;
                airport_info_background.sprite = airport_info_background_sprite[2];
                airport_info_slot_symbol.color = Color.white;

                // Legs: dist_0 is departure to destination, dist_1 is destination to stop-over,
                // and dist_so is the straight departure-to-stop-over distance. The checks run in
                // order: a leg sum of 13000 or less gives notice 2; a dist_so that does not exceed
                // each leg, or a second leg under 150, gives notice 3; a dist_so of 10000 or less
                // gives notice 4; anything else is valid. Example: legs of 8000 and 6000 with
                // dist_so 12000 pass, while dist_so 9000 gives notice 4.
                int dist_0 = GetDistance(start_route, end_route);
                int dist_1 = GetDistance(end_route, so_route);
                int dist_so = GetDistance(start_route, so_route);

                VisibleMakeRouteGroup(true, so_airport_idx);

                if (dist_0 + dist_1 <= 13000)
                {
                    string dist_limit = string.Empty;
                    // The mile labels match the km limits through the 0.6213712 factor: 13000 km
                    // is 8077.8 miles, shown as 8078, and 10000 km gives 6214.
                    if (gl.DistanceUnits == 0)
                    {
                        dist_limit = "Min : 13000km";
                    }
                    else
                    {
                        dist_limit = "Min : 8078mile";
                    }

                    if (lang_mgr != null)
                    {
                        so_notice.text = string.Format("{0} ({1})", lang_mgr.getString("so_notice2"), dist_limit);
                    }
                    else
                    {
                        so_notice.text = string.Format("비행거리의 총합이 작습니다. ({0})", dist_limit);
                    }

                    // The notice number goes into the object name so UpdateRouteInfoCityText can
                    // rebuild the same message in a new language.
                    so_notice.name = "2";
                    VisibleSoRouteGroup(false);
                }
                else if (dist_so <= dist_0 || dist_so <= dist_1 || GetDistance(end_route, so_route) < 150)
                {
                    if (lang_mgr != null)
                    {
                        so_notice.text = lang_mgr.getString("so_notice3");
                    }
                    else
                    {
                        so_notice.text = "올바른 경유항로가 아닙니다.";
                    }

                    so_notice.name = "3";
                    VisibleSoRouteGroup(false);
                }
                else if (dist_so <= 10000)
                {
                    string dist_limit = string.Empty;
                    if (gl.DistanceUnits == 0)
                    {
                        dist_limit = "Min : 10000km";
                    }
                    else
                    {
                        dist_limit = "Min : 6214mile";
                    }

                    if (lang_mgr != null)
                    {
                        so_notice.text = string.Format("{0} ({1})", lang_mgr.getString("so_notice4"), dist_limit);
                    }
                    else
                    {
                        so_notice.text = string.Format("첫 도시~끝 도시간 직선거리가 짧습니다. ({0})", dist_limit);
                    }

                    so_notice.name = "4";
                    VisibleSoRouteGroup(false);
                }
                else
                {
                    so_notice.text = string.Empty;
                    so_notice.name = "Airport StopOver Notice";
                    VisibleSoRouteGroup(true);
                }
                break;
        }
    }

    /// <summary>
    /// Opens the route screen for the chosen cities. The company-0 route count is capped at 3000,
    /// and a message is shown instead. Normal mode needs a departure, destination and both
    /// airports, and rejects a pair closer than 150. The choice is copied into gl.CityForRoute and
    /// gl.AirportForRoute, with -1 in slot 2 meaning no stop-over.
    /// </summary>
    public void OnTouchReadyToMakeRoute(int isCargo)
    {
        if (gl == null)
        {
            return;
        }
        if (gl.RouteNum[0] >= 3000)
        {
            gl.MessageAdd = 3000.ToString();
            showMessageBox(2, 74);
            return;
        }

        switch (make_route_mode)
        {
            case MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE:
                if (start_route == -1 || end_route == -1 || start_airport_idx == -1 || end_airport_idx == -1)
                {
                    return;
                }

                if (GetDistance(start_route, end_route) < 150)
                {
                    showMessageBox(2, 61);
                    return;
                }

                gl.PlaySound_OpeningPage();

                gl.CityForRoute[0] = start_route;
                gl.CityForRoute[1] = end_route;
                gl.CityForRoute[2] = -1;
                gl.AirportForRoute[0] = start_airport_idx;
                gl.AirportForRoute[1] = end_airport_idx;
                gl.AirportForRoute[2] = -1;
                gl.IsCargo = isCargo;
                // Duplicate check over company 0's routes. idx_0 gains 1 if the pair matches in
                // either direction and 1 more if the class matches, so 2 means the same pair and
                // class already exist. Example: existing cargo route 5 to 9 and a new cargo
                // request 9 to 5 give 2, and the route management view opens on it. A passenger
                // request gives 1, and the scan continues.
                int idx_0 = 0;
                for (int i = 0; i < gl.RouteNum[0]; i++)
                {
                    idx_0 = 0;
                    if (gl.CityForRoute[0] == gl.Route[0][i].city[0] && gl.CityForRoute[1] == gl.Route[0][i].city[1])
                    {
                        idx_0++;
                    }
                    if (gl.CityForRoute[1] == gl.Route[0][i].city[0] && gl.CityForRoute[0] == gl.Route[0][i].city[1])
                    {
                        idx_0++;
                    }
                    if (idx_0 > 0 && gl.IsCargo == gl.Route[0][i].classify)
                    {
                        idx_0++;
                    }
                    if (idx_0 == 2)
                    {
                        gl.SelectedRoute = i;
                        break;
                    }
                }

                if (idx_0 == 2)
                {
                    gl.IsMapView = false;
                    gl.IsRouteDetailFromPlaneDetail = false;
                    gl.IsRouteDetailFromGameMain = true;
                    GameObject go_routeManagement = Instantiate(Resources.Load<GameObject>("SubView/MakeRoute/RouteManagementVC"));
                    go_routeManagement.transform.SetParent(SceneLoader.GameMainScene.transform);
                }
                else
                {
                    gl.IsMapView = false;
                    gl.IsNewRoute = true;
                    Instantiate(Resources.Load<GameObject>("SubView/MakeRoute/MakeRouteVC"));
                    // 튜토리얼 노선설정
                    if (gl.TutorialOn == true)
                    {
                        if (gl.TutorialIdx == 17)
                        {
                            SceneLoader.tutorialMgr.Next();
                        }
                    }
                }
                break;

            case MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE:
                // Stop-over mode needs all six indices and rejects a second leg under 150. It
                // always builds a passenger route (IsCargo 0). Both legs are checked against
                // existing routes in either direction with the same counting, and a match on
                // either leg shows a message instead of opening the stop-over view.
                if (start_route == -1 || end_route == -1
                    || start_airport_idx == -1 || end_airport_idx == -1 || so_route == -1 || so_airport_idx == -1)
                {
                    return;
                }

                if (GetDistance(end_route, so_route) < 150)
                {
                    showMessageBox(2, 61);
                    return;
                }

                gl.PlaySound_OpeningPage();

                gl.CityForRoute[0] = start_route;
                gl.CityForRoute[1] = end_route;
                gl.CityForRoute[2] = so_route;
                gl.AirportForRoute[0] = start_airport_idx;
                gl.AirportForRoute[1] = end_airport_idx;
                gl.AirportForRoute[2] = so_airport_idx;
                gl.IsCargo = 0;
                gl.MakeRouteIdx = 0;

                int idx0 = 0, idx1 = 0;
                for (int i = 0; i < gl.RouteNum[0]; i++)
                {
                    idx0 = 0;
                    idx1 = 0;

                    if (gl.CityForRoute[0] == gl.Route[0][i].city[0] && gl.CityForRoute[1] == gl.Route[0][i].city[1])
                    {
                        idx0++;
                    }
                    if (gl.CityForRoute[1] == gl.Route[0][i].city[0] && gl.CityForRoute[0] == gl.Route[0][i].city[1])
                    {
                        idx0++;
                    }
                    if (idx0 > 0 && gl.IsCargo == gl.Route[0][i].classify)
                    {
                        idx0++;
                    }

                    if (gl.CityForRoute[1] == gl.Route[0][i].city[0] && gl.CityForRoute[2] == gl.Route[0][i].city[1])
                    {
                        idx1++;
                    }
                    if (gl.CityForRoute[2] == gl.Route[0][i].city[0] && gl.CityForRoute[1] == gl.Route[0][i].city[1])
                    {
                        idx1++;
                    }
                    if (idx1 > 0 && gl.IsCargo == gl.Route[0][i].classify)
                    {
                        idx1++;
                    }

                    if (idx0 >= 2 || idx1 >= 2)
                    {
                        break;
                    }
                }

                if (idx0 >= 2 || idx1 >= 2)
                {
                    gl.IsMapView = false;
                    gl.IsRouteDetailFromGameMain = true;
                    showMessageBox(2, 187);
                }
                else
                {
                    gl.IsMapView = false;
                    gl.IsNewRoute = true;
                    Instantiate(Resources.Load<GameObject>("SubView/MakeRoute/MakeRouteStopOverVC"));
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Normal mode: a city other than the departure becomes the destination, with a yellow preview
    /// line, panel 1 and its distance. Touching the departure again cancels the destination and
    /// removes the preview through ClearRouteInfo(1). Stop-over mode ignores the departure, clears
    /// the stop-over when the destination is touched, and otherwise sets the stop-over city and
    /// draws a second preview leg from the destination.
    /// </summary>
    private void SetEndRoute(int idx)
    {
        switch (make_route_mode)
        {
            case MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE:
                if (start_route != idx)
                {
                    ChangeCitySymbolColor(start_route, idx);

                    end_route = idx;
                    end_airport_idx = GetAirportIndex(end_route);

                    ShowTempRouteLine(true);
                    UpdateRouteInfo((int)MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE + 1, end_route, end_airport_idx);
                    OnTouchRoute(end_airport_idx);

                    if (end_airport_idx == (int)AIRPORT_INDEX.NO_AIRPORT)
                    {
                        VisibleMakeRouteGroup(false, end_airport_idx);
                    }
                }
                else
                {
                    end_route = -1;
                    end_airport_idx = (int)AIRPORT_INDEX.NO_AIRPORT;
                    RestoreAirportPanelColor(start_airport_idx);
                    ClearRouteInfo((int)MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE + 1);
                }
                break;

            case MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE:
                if (start_route == idx)
                {
                    return;
                }

                if (end_route == idx)
                {
                    so_route = -1;
                    so_airport_idx = (int)AIRPORT_INDEX.NO_AIRPORT;
                    VisibleMakeRouteGroup(true, end_airport_idx);
                    VisibleSoRouteGroup(false);
                    RestoreAirportPanelColor(end_airport_idx);
                    ClearRouteInfo(2);
                }
                else
                {
                    ChangeCitySymbolColor(end_route, idx);

                    so_route = idx;
                    so_airport_idx = GetAirportIndex(so_route);

                    ShowStopOverTempRouteLine(true);
                    UpdateRouteInfo(2, so_route, so_airport_idx);
                    OnTouchRoute(so_airport_idx);

                    if (so_airport_idx == (int)AIRPORT_INDEX.NO_AIRPORT)
                    {
                        VisibleMakeRouteGroup(false, 0);
                        VisibleSoRouteGroup(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The first argument is the anchor city, the departure or destination. The last highlighted
    /// dot is restored unless it is that anchor, so the anchor keeps its selected look while the
    /// new city gets dot index 3.
    /// </summary>
    private void ChangeCitySymbolColor(int current_selected_symbol, int selected_symbol)
    {
        if (past_selected_idx != current_selected_symbol && past_selected_idx >= 0)
        {
            RestoreColor(past_selected_idx);
        }

        cities[selected_symbol].GetComponent<Renderer>().material = dot_material[3];
        cities[selected_symbol].GetComponent<MeshFilter>().mesh = dot_mesh[3];
    }

    /// <summary>
    /// Checks the airport table first and the company's owned slots second, so a city without an
    /// airport returns NO_AIRPORT even when slots exist. A result of 0 means an airport with at
    /// least one owned slot.
    /// </summary>
    private int GetAirportIndex(int airport_city)
    {
        int ret = 0;
        if (gl.AirportInfo[airport_city].level < 0 || gl.City[airport_city].exist == 0)
        {
            ret = (int)AIRPORT_INDEX.NO_AIRPORT;
        }
        else if (gl.UserAirport[gl.CompanyIndex, airport_city].owned_slot <= 0)
        {
            ret = (int)AIRPORT_INDEX.NO_OWNED_SLOT;
        }
        return ret;
    }

    /// <summary>
    /// Restores the last highlighted dot. A non-negative airport index puts the panel back in its
    /// selected look and records that index, while -1 leaves the panel unchanged.
    /// </summary>
    private void RestoreAirportPanelColor(int airport_idx)
    {
        if (past_selected_idx >= 0)
        {
            RestoreColor(past_selected_idx);
        }
        if (airport_idx >= 0)
        {
            airport_info_background.sprite = airport_info_background_sprite[2];
            airport_info_slot_symbol.color = Color.white;

            past_selected_airport_idx = airport_idx;
        }
    }

    /// <summary>
    /// Destroys every preview leg, including a stop-over leg, before optionally redrawing the
    /// departure-to-destination leg as element 0.
    /// </summary>
    private void ShowTempRouteLine(bool visible)
    {
        for (int j = 0; j < temp_make_route.Count; j++)
        {
            GameObject.Destroy(temp_make_route[j].rectTransform.gameObject);
        }
        temp_make_route.Clear();
        if (visible == true)
        {
            InitCurve(vectrosity_array, temp_make_route, new Color(1.0f, 1.0f, 0.0f, 1.0f), start_route, end_route, "Temp_Route", null, LINE_CATEGORY.TEMP_MAKE_ROUTE);
        }

        GameObject.Destroy(VectorLine.canvas.gameObject);
        GameObject.Destroy(VectorLine.canvas3D.gameObject);
    }

    private void ShowStopOverTempRouteLine(bool visible)
    {
        // Touches only element 1, the destination-to-stop-over leg, so the
        // departure-to-destination preview at element 0 is kept. A new leg is appended after it.
        if (temp_make_route.Count > 1)
        {
            GameObject.Destroy(temp_make_route[1].rectTransform.gameObject);
            temp_make_route.RemoveAt(1);
        }
        if (visible == true)
        {
            InitCurve(vectrosity_array, temp_make_route, new Color(1.0f, 1.0f, 0.0f, 1.0f), end_route, so_route, "Temp_Route", null, LINE_CATEGORY.TEMP_MAKE_ROUTE);
        }

        GameObject.Destroy(VectorLine.canvas.gameObject);
        GameObject.Destroy(VectorLine.canvas3D.gameObject);
    }

    // 노선 추가 요청 버튼의 클릭 이벤트에 들어감
    public void AddUserRouteLine(int classify)
    {
        // Turns the preview line into a permanent user line after a route is added. This happens
        // only when the route's class is the class on display and a preview exists. The line goes
        // to Vectrosity_canvas[1] regardless of user_line_count, is named by that count, and the
        // count then rises.
        if (gl == null)
        {
            return;
        }

        if (classify != gl.ShowCargoRoute)
            return;

        if (temp_make_route.Count < 1)
        {
            return;
        }
        temp_make_route[0].SetWidth(2);
        if (classify == 0)
            temp_make_route[0].SetColor(USER_PASSENGER_COLOR);
        else if (classify == 1)
            temp_make_route[0].SetColor(USER_CARGO_COLOR);
        temp_make_route[0].rectTransform.SetParent(Vectrosity_canvas[1].transform);
        temp_make_route[0].rectTransform.name = user_line_count.ToString();
        user_route.Add(temp_make_route[0]);
        user_line_count++;
        temp_make_route.RemoveAt(0);
    }

    /// <summary>
    /// Switches to the selected-city view: the batch canvases are hidden and the city's lines are
    /// rebuilt from scratch. User routes with either end at idx and the shown class are drawn. For
    /// other routes, RouteSum holds only the upper triangle, so cities above idx read [idx, j] and
    /// cities below read [j, idx]. Both are drawn starting from idx, and the name tags restart at 0
    /// in each list.
    /// </summary>
    private void ShowCityRoute(int idx) // 도시 터치 시, 노선 보이고 안보이게 하기
    {
        if (gl == null)
        {
            return;
        }

        draw_line_mode = DRAW_LINE_MODE.DRAW_SELECTED_CITY_ROUTE;

        for (int i = 0; i < Other_Vectrosity_canvas.Length; i++)
        {
            Other_Vectrosity_canvas[i].GetComponent<CanvasGroup>().alpha = 0;
        }
        for (int i = 0; i < Vectrosity_canvas.Length; i++)
        {
            Vectrosity_canvas[i].GetComponent<CanvasGroup>().alpha = 0;
        }
        if (gl.ShowOtherRoute == true)
        {
            Other_City_Vectrosity_Canvas.GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            Other_City_Vectrosity_Canvas.GetComponent<CanvasGroup>().alpha = 0;
        }

        for (int i = 0; i < city_touch_route.Count; i++)
        {
            GameObject.Destroy(city_touch_route[i].rectTransform.gameObject);
        }
        city_touch_route.Clear();
        for (int i = 0; i < other_city_touch_route.Count; i++)
        {
            GameObject.Destroy(other_city_touch_route[i].rectTransform.gameObject);
        }
        other_city_touch_route.Clear();
        // Class 2 or more clears the old city lines and draws none.
        if (gl.ShowCargoRoute >= 2)
            return;
        Color color = Color.black;
        if (gl.ShowCargoRoute == 0)
            color = USER_PASSENGER_COLOR;
        else if (gl.ShowCargoRoute == 1)
            color = USER_CARGO_COLOR;

        int route_count = 0;
        for (int i = 0; i < gl.RouteNum[gl.CompanyIndex]; i++)
        {
            if (gl.Route[gl.CompanyIndex][i].city[0] == idx || gl.Route[gl.CompanyIndex][i].city[1] == idx) // 하나의 도시가 선택됨
            {
                if (gl.Route[gl.CompanyIndex][i].classify == gl.ShowCargoRoute)
                {
                    InitCurve(vectrosity_array, city_touch_route, color, gl.Route[gl.CompanyIndex][i].city[0], gl.Route[gl.CompanyIndex][i].city[1], route_count.ToString(), null, LINE_CATEGORY.CITY_USER_ROUTE);
                    route_count++;
                }
            }
        }

        color = Color.black;
        if (gl.ShowCargoRoute == 0)
            color = OTHER_PASSENGER_COLOR;
        else if (gl.ShowCargoRoute == 1)
            color = OTHER_CARGO_COLOR;

        route_count = 0;
        for (int i = idx + 1; i < Global.CityNum; i++)
        {
            if (gl.RouteSum[idx, i].company_num[gl.ShowCargoRoute] > 0)
            {
                InitCurve(vectrosity_array, other_city_touch_route, color, idx, i, route_count.ToString(), null, LINE_CATEGORY.CITY_OTHER_ROUTE);
                route_count++;
            }
        }

        for (int i = idx - 1; i >= 0; i--)
        {
            if (gl.RouteSum[i, idx].company_num[gl.ShowCargoRoute] > 0)
            {
                InitCurve(vectrosity_array, other_city_touch_route, color, idx, i, route_count.ToString(), null, LINE_CATEGORY.CITY_OTHER_ROUTE);
                route_count++;
            }
        }

        GameObject.Destroy(VectorLine.canvas.gameObject);
        GameObject.Destroy(VectorLine.canvas3D.gameObject);
    }

    /// <summary>
    /// Leaves the selected-city view: destroys the city and preview lines, hides all markers, lets
    /// SetVisibleCurve restore or rebuild the other-company network, shows the user canvases, and
    /// sets the selection and all six route indices to -1. make_route_mode and past_selected_idx
    /// are not reset here.
    /// </summary>
    private void ClearCityRoute()
    {
        if (gl == null)
        {
            return;
        }
        draw_line_mode = DRAW_LINE_MODE.DRAW_ALL_ROUTE;

        for (int i = 0; i < city_touch_route.Count; i++)
        {
            GameObject.Destroy(city_touch_route[i].rectTransform.gameObject);
        }
        city_touch_route.Clear();
        for (int i = 0; i < other_city_touch_route.Count; i++)
        {
            GameObject.Destroy(other_city_touch_route[i].rectTransform.gameObject);
        }
        other_city_touch_route.Clear();
        for (int i = 0; i < temp_make_route.Count; i++)
        {
            GameObject.Destroy(temp_make_route[i].rectTransform.gameObject);
        }
        temp_make_route.Clear();

        for (int i = 0; i < city_touch_mark.Length; i++)
        {
            city_touch_mark[i].gameObject.SetActive(false);
        }

        SetVisibleCurve();
        for (int i = 0; i < Vectrosity_canvas.Length; i++)
        {
            Vectrosity_canvas[i].GetComponent<CanvasGroup>().alpha = 1;
        }
        gl.SelectedCity = -1;
        start_route = -1;
        start_airport_idx = -1;
        end_route = -1;
        end_airport_idx = -1;
        so_route = -1;
        so_airport_idx = -1;
    }

    #region RouteInfo
    /// <summary>
    /// In normal mode flag_idx picks the panel, 0 for departure and 1 for destination, and only
    /// panel 1 shows a distance. Miles are km times 0.6213712 rounded, so 1000 km shows "621mile".
    /// Stop-over mode ignores flag_idx and always shows the destination-to-stop-over distance.
    /// </summary>
    private void UpdateRouteInfo(int flag_idx, int city_idx, int airport_idx)
    {
        if (gl == null)
        {
            return;
        }

        if (make_route_mode == MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE)
        {
            if (gl.Language == 0 || gl.Language == 2 || gl.Language == 3)
            {
                route_airport_city[flag_idx].fontSize = ASCII_FONT_SIZE;
            }
            else
            {
                route_airport_city[flag_idx].fontSize = UNICODE_FONT_SIZE;
            }
            
            route_info[flag_idx].gameObject.SetActive(true);
            route_airport_city[flag_idx].gameObject.SetActive(true);
            route_airport_code[flag_idx].gameObject.SetActive(true);
            if (airport_idx != (int)AIRPORT_INDEX.NO_AIRPORT
                && airport_idx != (int)AIRPORT_INDEX.NO_OWNED_SLOT)
            {
                route_airport_code[flag_idx].text = gl.AirportInfo[city_idx].code;
            }
            else
            {
                route_airport_code[flag_idx].text = gl.AirportInfo[city_idx].code;
            }
            route_airport_city[flag_idx].text = gl.City[city_idx].name;

            if (flag_idx == 1)
            {
                route_distance_background.gameObject.SetActive(true);
                route_distance.gameObject.SetActive(true);
                if (gl.DistanceUnits == 0)
                {
                    route_distance.text = string.Format("{0}km", GetDistance(start_route, end_route));
                }
                else
                {
                    route_distance.text = string.Format("{0}mile", Mathf.RoundToInt(GetDistance(start_route, end_route) * 0.6213712f));
                }
            }
        }
        else if (make_route_mode == MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE)
        {
            if (gl.Language == 0 || gl.Language == 2 || gl.Language == 3)
            {
                so_route_airport_city.fontSize = ASCII_FONT_SIZE;
            }
            else
            {
                so_route_airport_city.fontSize = UNICODE_FONT_SIZE;
            }

            so_route_airport_code.text = gl.AirportInfo[city_idx].code;
            so_route_airport_city.text = gl.City[city_idx].name;
            if (gl.DistanceUnits == 0)
            {
                so_route_distance.text = string.Format("{0}km", GetDistance(end_route, so_route));
            }
            else
            {
                so_route_distance.text = string.Format("{0}mile", Mathf.RoundToInt(GetDistance(end_route, so_route) * 0.6213712f));
            }
        }
    }

    /// <summary>
    /// Normal mode hides panel flag_idx with the shared distance and make-route group. Flag 0
    /// forgets the departure, and flag 1 forgets the destination and its preview line. Stop-over
    /// mode blanks the so_ panel and removes only the second preview leg. The touch marker of the
    /// same index is hidden in every case.
    /// </summary>
    private void ClearRouteInfo(int flag_idx)
    {
        if (make_route_mode == MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE)
        {
            route_info[flag_idx].gameObject.SetActive(false);
            route_airport_code[flag_idx].gameObject.SetActive(false);
            route_airport_city[flag_idx].gameObject.SetActive(false);
            route_distance.gameObject.SetActive(false);
            route_distance_background.gameObject.SetActive(false);
            make_route_group.gameObject.SetActive(false);

            if (flag_idx == 0)
            {
                start_route = -1;
                start_airport_idx = -1;
            }
            else if (flag_idx == 1)
            {
                end_route = -1;
                end_airport_idx = -1;

                ShowTempRouteLine(false);
            }
        }
        else if (make_route_mode == MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE)
        {
            so_route_airport_code.text = string.Empty;
            so_route_airport_city.text = string.Empty;
            so_route_distance.text = string.Empty;

            so_route = -1;
            so_airport_idx = -1;

            ShowStopOverTempRouteLine(false);
        }
        city_touch_mark[flag_idx].gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Reapplies text and font size after a language change for the open city panel and any chosen
    /// route ends. lang_mgr is rebuilt first, so the stop-over notice can be regenerated from the
    /// number kept in its object name. A non-numeric name, such as the one set for a valid
    /// stop-over, blanks the notice.
    /// </summary>
    public void UpdateRouteInfoCityText()
    {
        if (gl == null)
        {
            return;
        }

        int font_size = UNICODE_FONT_SIZE;
        if (gl.Language == 0 || gl.Language == 2 || gl.Language == 3)
        {
            font_size = ASCII_FONT_SIZE;
        }

        if (gl.CityInfoOn == true && gl.SelectedCity != -1)
        {
            city_info[0].text = gl.CountryName[gl.City[gl.SelectedCity].country];
            city_info[0].fontSize = font_size;
        }

        if (start_route >= 0)
        {
            route_airport_city[0].text = gl.City[start_route].name;
            route_airport_city[0].fontSize = font_size;
        }
        if (end_route >= 0)
        {
            route_airport_city[1].text = gl.City[end_route].name;
            route_airport_city[1].fontSize = font_size;
        }
        if (so_route >= 0)
        {
            so_route_airport_city.text = gl.City[so_route].name;
            so_route_airport_city.fontSize = font_size;
        }

        if (gl != null)
        {
            lang_mgr = new Lang("language", string.Format("gamemain_{0}", gl.Language));
        }
        else
        {
            lang_mgr = null;
        }

        int notice_flag = 0;

        if (int.TryParse(so_notice.name, out notice_flag))
        {
            if (notice_flag == 1)
            {
                so_notice.text = lang_mgr.getString("so_notice");
            }
            else if (notice_flag == 2)
            {
                string dist_limit = string.Empty;
                if (gl.DistanceUnits == 0)
                {
                    dist_limit = "Min : 13000km";
                }
                else
                {
                    dist_limit = "Min : 8078mile";
                }

                so_notice.text = string.Format("{0} ({1})", lang_mgr.getString("so_notice2"), dist_limit);
            }
            else if (notice_flag == 3)
            {
                so_notice.text = lang_mgr.getString("so_notice3");
            }
            else if (notice_flag == 4)
            {
                string dist_limit = string.Empty;
                if (gl.DistanceUnits == 0)
                {
                    dist_limit = "Min : 10000km";
                }
                else
                {
                    dist_limit = "Min : 6214mile";
                }

                so_notice.text = string.Format("{0} ({1})", lang_mgr.getString("so_notice4"), dist_limit);
            }
        }
        else
        {
            so_notice.text = string.Empty;
        }
    }

    
    /// <summary>
    /// Touching a route panel undoes choices from the end backward. Blocked up to tutorial step 28.
    /// Panel 0 first clears any destination, so the following TouchCitySymbol acts on a departure
    /// with no destination. Panel 1 first leaves stop-over mode if its panel is open, then
    /// re-touches the departure. Panel 2 leaves stop-over mode through OnTouchStopOver.
    /// </summary>
    public void OnTouchRouteInfoClear(int flag_idx) // RouteInfo를 눌렀을 때 RouteInfo 초기화하기
    {
        if (gl.TutorialOn == true)
        {
            if (gl.TutorialIdx <= 28)
            {
                return;
            }
        }

        if (flag_idx == 0)
        {
            if (start_route == -1)
            {
                // When no departure is stored, the last touched city stands in for it.
                start_route = past_selected_idx;
            }
            if (route_info[1].gameObject.activeSelf)
            {
                OnTouchRouteInfoClear(1);
            }
            TouchCitySymbol(start_route);
        }
        else if (flag_idx == 1)
        { // 목적지의 경우
            if (so_route_info.gameObject.activeSelf)
            {
                OnTouchRouteInfoClear(2);
            }
            TouchCitySymbol(start_route);
        }
        else if (flag_idx == 2)
        {
            if (make_route_mode == MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE)
            {
                return;
            }
            OnTouchStopOver();
        }
    }

    /// <summary>
    /// For any airport index except NO_AIRPORT, the group is moved to the airport panel's world y.
    /// In the tutorial the cargo and stop-over buttons are disabled, and after the turn has ended
    /// the group is hidden even when visible was requested.
    /// </summary>
    private void VisibleMakeRouteGroup(bool visible, int airport_idx)
    {
        make_route_group.gameObject.SetActive(visible);

        if (airport_idx != (int)AIRPORT_INDEX.NO_AIRPORT)
        {
            make_route_group.position = new Vector2(make_route_group.position.x, airport_info_background.GetComponent<RectTransform>().position.y);
        }

        if (gl != null)
        {
            if (gl.TutorialOn == true)
            {
                SetGui.SetButton(make_route_cargo, false);
                SetGui.SetButton(so_button, false);
            }
            else if (gl.IsEndTurn == true)
            {
                make_route_group.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the passenger button is switched. The stop-over checks in OnTouchRoute use this to
    /// allow or block making the route.
    /// </summary>
    private void VisibleSoRouteGroup(bool visible)
    {
        SetGui.SetButton(make_route_passenger, visible);
    }

    #region mathFormular
    //hervesine 공식으로 대원거리 구하기
    private int GetDistance(int idx0, int idx1)
    {
        // Haversine-style distance: half the absolute differences of each location component are
        // taken, location[1] enters the cosine terms as in MarkCitySymbol, and the square root of
        // the sum goes through asin, is scaled by 12756 and truncated to int. The same city gives
        // 0.
        float sin_delta_lat = Mathf.Abs(gl.City[idx0].location[0] - gl.City[idx1].location[0]) / 2;
        float sin_delta_lng = Mathf.Abs(gl.City[idx0].location[1] - gl.City[idx1].location[1]) / 2;

        float latt_plus_lng = Mathf.Pow(Mathf.Pow(Mathf.Sin(sin_delta_lng), 2) + Mathf.Cos(gl.City[idx0].location[1]) * Mathf.Cos(gl.City[idx1].location[1]) * Mathf.Pow(Mathf.Sin(sin_delta_lat), 2), 0.5f);

        int dis = (int)(12756 * Mathf.Asin(latt_plus_lng));

        return dis;
    }
    #endregion

    public void RestoreColor(int idx)
    {
        // Picks the unselected look for the current company: its main city gets dot index 0,
        // airports with own equal to CompanyIndex + 1 get index 2, and all others get index 1. For
        // company 0 this matches InitCity's choice. A full airport is then tinted gl.Red.
        if (idx == gl.MainCity[gl.CompanyIndex])
        {
            cities[idx].GetComponent<Renderer>().material = dot_material[0];
            cities[idx].GetComponent<MeshFilter>().mesh = dot_mesh[0];
        }
        else if (gl.AirportInfo[idx].own == gl.CompanyIndex + 1)
        {
            cities[idx].GetComponent<Renderer>().material = dot_material[2];
            cities[idx].GetComponent<MeshFilter>().mesh = dot_mesh[2];
        }
        else
        {
            cities[idx].GetComponent<Renderer>().material = dot_material[1];
            cities[idx].GetComponent<MeshFilter>().mesh = dot_mesh[1];
        }

        if (gl.AirportInfo[idx].total_slot <= gl.AirportInfo[idx].used_slot)
        {
            cities[idx].GetComponent<Renderer>().material.color = gl.Red;
        }
    }

    /// <summary>
    /// Reapplies the unselected look to every dot, for example after ownership or slot counts
    /// change.
    /// </summary>
    public void UpdateAllCitySymbol()
    {
        if (gl == null)
        {
            return;
        }
        for (int i = 0; i < cities.Length; i++)
        {
            RestoreColor(i);
            if (gl.AirportInfo[i].total_slot <= gl.AirportInfo[i].used_slot)
            {
                cities[i].transform.GetComponent<Renderer>().material.color = gl.Red;
            }
        }
    }

    #region 에어포트 갈 때 발생하는 이벤트
    /// <summary>
    /// Entered from the airport button. It is ignored while the city panel is closed, during the
    /// tutorial, and while zooming or rotating. With no built airport, a city with own == 1 shows a
    /// message, and otherwise only request_idx is set. A city with an airport switches the scene
    /// objects to the airport view.
    /// </summary>
    public void OnTouchAirport(int idx) // 에어포트 화면 진입 시
    {
        if (gl == null)
        {
            return;
        }

        if (gl.CityInfoOn == false)
        {
            return;
        }

        if (gl.TutorialOn == true)
        {
            return;
        }

        if (gl.IsZooming == true || SceneLoader.Cmgr.IsMapRotating == true)
        {
            return;
        }

        gl.SelectedCityforAirport = gl.SelectedCity;
        gl.SelectedAirportforAirport = idx;

        // 신규 에어포트 생성
        if (gl.AirportInfo[gl.SelectedCityforAirport].level < 0 || gl.City[gl.SelectedCityforAirport].exist == 0)
        {
            if (gl.AirportInfo[gl.SelectedCityforAirport].own == 1)
            { // 라이벌이 보유중이라면
                showMessageBox(2, 113);
                return;
            }

            request_idx = REQUEST.CHECK_NEW_AIRPORT;
        }
        else if (gl.AirportInfo[gl.SelectedCityforAirport].level >= 0)
        {
            gl.IsAirportView = true;
            SceneLoader.GameMainScene.SetGameMainObject(false, false);
            SceneLoader.AirportScene.SetAirportObject(true);
        }
    }
    #endregion

    /// <summary>
    /// Toggles stop-over mode once a departure and destination with airports exist at least 150
    /// apart. Entering shifts both route panels 190 left, shows the stop-over panel with notice 1,
    /// disables both make buttons, and shows the destination's routes. Leaving undoes each step
    /// with a matching shift of 190 right, so the shifts must stay paired or the panels drift.
    /// </summary>
    public void OnTouchStopOver()
    {
        if (start_route == -1 || end_route == -1
                    || start_airport_idx == -1 || end_airport_idx == -1)
        {
            return;
        }

        if (GetDistance(start_route, end_route) < 150)
        {
            showMessageBox(2, 61);
            return;
        }

        switch (make_route_mode)
        {
            case MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE:
                make_route_mode = MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE;

                for (int i = 0; i < 2; i++)
                {
                    route_info[i].rectTransform.anchoredPosition -= new Vector2(190, 0);
                    route_airport_code[i].rectTransform.anchoredPosition -= new Vector2(190, 0);
                    route_airport_city[i].rectTransform.anchoredPosition -= new Vector2(190, 0);
                }
                route_distance.rectTransform.anchoredPosition -= new Vector2(190, 0);
                route_distance_background.rectTransform.anchoredPosition -= new Vector2(190, 0);

                so_route_distance.gameObject.SetActive(true);
                so_route_distance_background.gameObject.SetActive(true);
                so_route_info.gameObject.SetActive(true);
                so_route_airport_code.gameObject.SetActive(true);
                so_route_airport_city.gameObject.SetActive(true);
                if (lang_mgr != null)
                {
                    so_notice.text = lang_mgr.getString("so_notice");
                }
                else
                {
                    so_notice.text = "Select last city which is the destination in your Stopover Route.";
                }
                so_notice.name = "1";

                so_notice.gameObject.SetActive(true);
                so_button.image.sprite = so_sprite[1];

                SetGui.SetButton(make_route_cargo, false);
                SetGui.SetButton(make_route_passenger, false);
                ShowCityRoute(end_route);
                break;

            case MAKE_ROUTE_MODE.MAKE_STOP_OVER_ROUTE:
                make_route_mode = MAKE_ROUTE_MODE.MAKE_NORMAL_ROUTE;

                if (so_route != -1)
                {
                    RestoreColor(so_route);
                }

                ShowStopOverTempRouteLine(false);

                VisibleSoRouteGroup(false);

                for (int i = 0; i < 2; i++)
                {
                    route_info[i].rectTransform.anchoredPosition += new Vector2(190, 0);
                    route_airport_code[i].rectTransform.anchoredPosition += new Vector2(190, 0);
                    route_airport_city[i].rectTransform.anchoredPosition += new Vector2(190, 0);
                }
                route_distance.rectTransform.anchoredPosition += new Vector2(190, 0);
                route_distance_background.rectTransform.anchoredPosition += new Vector2(190, 0);

                so_route = -1;
                so_airport_idx = (int)AIRPORT_INDEX.NO_AIRPORT;
                so_route_distance.gameObject.SetActive(false);
                so_route_distance.text = string.Empty;
                so_route_distance_background.gameObject.SetActive(false);
                so_route_info.gameObject.SetActive(false);
                so_route_airport_code.text = string.Empty;
                so_route_airport_code.gameObject.SetActive(false);
                so_route_airport_city.text = string.Empty;
                so_route_airport_city.gameObject.SetActive(false);
                so_notice.text = string.Empty;
                so_notice.gameObject.SetActive(false);
                so_button.image.sprite = so_sprite[0];

                SetGui.SetButton(make_route_cargo, true);
                SetGui.SetButton(make_route_passenger, true);
                city_touch_mark[2].gameObject.SetActive(false);
                // Re-touching the destination while a departure exists goes through SetEndRoute,
                // which redraws the preview line and the destination panel in normal mode.
                ShowCityRoute(start_route);
                TouchCitySymbol(end_route);
                break;
        }
    }
    #endregion

    /// <summary>
    /// Promotion always targets the first airport (index 0) of the selected city.
    /// </summary>
    public void OnTouchPromotionStart()
    {
        gl.SelectedCityforAirport = gl.SelectedCity;
        gl.SelectedAirportforAirport = 0;
        Instantiate(Resources.Load<GameObject>("SubView/PromotionVC"));
    }

    /// <summary>
    /// Hides dots whose city has exist set to 0. Dots are never reactivated here.
    /// </summary>
    public void UpdateNotExistCitySymbol()
    {
        for (int i = 0; i < cities.Length; i++)
        {
            if (gl.City[i].exist == 0)
            {
                cities[i].SetActive(false);
            }
        }
    }
}
