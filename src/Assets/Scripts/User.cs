/*
 * Static helpers advance the company simulation kept in the shared SceneLoader.gl state, and a
 * separate component drives a two-handle touch range slider. UpdateUserHistory pushes each running
 * company's current value, passengers, cargo and cash onto its history. UpdateUserRank ranks
 * running companies on value and on the newest passenger and cargo entries. CheckAILevelUp raises
 * company levels from value thresholds, and CheckMnACompany flags small companies for takeover
 * news compared with the value leader. MergeCompany folds one company's airports, planes and
 * routes into another, charges the buyer, deactivates the target and reranks. DoubleHandlesSlider
 * moves snapped handles from single-finger drags and turns their positions into whole-step minimum
 * and maximum values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class User : MonoBehaviour
{
    //사용자 회사 경영 기록 업데이트
    public static void UpdateUserHistory()
    {
        Global gl = SceneLoader.gl;

        for (int user_idx = 0; user_idx < gl.TotalPlayerNum; user_idx++)
        {
            // Companies with running == 0 keep their histories frozen.
            if (gl.User[user_idx].running == 0)
            {
                continue;
            }

            // Moves entries 0..58 up one slot, which drops entry 59 and frees slot 0, so these
            // arrays need at least 60 entries. Walking j downward moves each value before it can
            // be overwritten.
            for (int j = 59; j > 0; j--)
            {
                gl.User[user_idx].value_history[j] = gl.User[user_idx].value_history[j - 1];
                gl.User[user_idx].passenger_history[j] = gl.User[user_idx].passenger_history[j - 1];
                gl.User[user_idx].cargo_history[j] = gl.User[user_idx].cargo_history[j - 1];
            }

            // Cash history keeps only two entries, the current one and the one before it.
            for (int j = 1; j > 0; j--)
            {
                gl.User[user_idx].cash_history[j] = gl.User[user_idx].cash_history[j - 1];
            }

            // The newest values go into slot 0. UpdateUserRank reads slot 0 of the passenger and
            // cargo histories.
            gl.User[user_idx].value_history[0] = gl.CompanyValue[user_idx];
            gl.User[user_idx].passenger_history[0] = gl.User[user_idx].passenger_num;
            gl.User[user_idx].cargo_history[0] = gl.User[user_idx].cargo_ton;
            gl.User[user_idx].cash_history[0] = (int)gl.CompanyCash[user_idx];
        }
    }

    //사용자 회사 랭킹 업데이트
    public static void UpdateUserRank()
    {
        // Each company's rank in a category is 1 plus the number of running companies it loses to.
        // Rank index 0 is company value, 1 is passengers and 2 is cargo.
        Global gl = SceneLoader.gl;
        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Saves the previous ranks before they are recomputed, so callers can compare
                // my_pre_rank with my_rank.
                gl.User[i].my_pre_rank[j] = gl.User[i].my_rank[j];
            }
        }

        int[,] my_cur_rank = new int[25, 3];
        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            for (int k = 0; k < 3; k++)
            {
                my_cur_rank[i, k] = gl.User[i].my_rank[k];
                // Every company starts at rank 1, and each lost pairwise comparison adds 1.
                gl.User[i].my_rank[k] = 1;
            }
        }

        // Each pair with i < j is compared once. On a tie the else branch penalises j, so the
        // lower index ranks higher. For example, values 500, 800, 800 for players 0, 1, 2 give
        // ranks 3, 1, 2.
        for (int i = 0; i < gl.TotalPlayerNum - 1; i++)
        {
            if (gl.User[i].running == 0)
            {
                // Non-running companies get TotalPlayerNum + 1, which puts them below everyone.
                // Skipping them keeps them from raising anyone else's rank. The outer loop stops
                // before the last index, so the last company gets this value only through the
                // inner loop.
                gl.User[i].my_rank[0] = gl.TotalPlayerNum + 1;
                gl.User[i].my_rank[1] = gl.TotalPlayerNum + 1;
                gl.User[i].my_rank[2] = gl.TotalPlayerNum + 1;
                continue;
            }

            for (int j = i + 1; j < gl.TotalPlayerNum; j++)
            {
                if (gl.User[j].running == 0)
                {
                    gl.User[j].my_rank[0] = gl.TotalPlayerNum + 1;
                    gl.User[j].my_rank[1] = gl.TotalPlayerNum + 1;
                    gl.User[j].my_rank[2] = gl.TotalPlayerNum + 1;
                    continue;
                }

                if (gl.CompanyValue[i] < gl.CompanyValue[j])
                {
                    gl.User[i].my_rank[0]++;
                }
                else
                {
                    gl.User[j].my_rank[0]++;
                }

                if (gl.User[i].passenger_history[0] < gl.User[j].passenger_history[0])
                {
                    gl.User[i].my_rank[1]++;
                }
                else
                {
                    gl.User[j].my_rank[1]++;
                }

                if (gl.User[i].cargo_history[0] < gl.User[j].cargo_history[0])
                {
                    gl.User[i].my_rank[2]++;
                }
                else
                {
                    gl.User[j].my_rank[2]++;
                }
            }
        }
    }

    //인공지능 레벨업 체크
    public static void CheckAILevelUp()
    {
        Global gl = SceneLoader.gl;
        // Covers only indices from PlayerNum upward and does not check running.
        for (int i = gl.PlayerNum; i < gl.TotalPlayerNum; i++)
        {
            // The branches exclude each other, so a company gains at most one level per call. For
            // example, value 2,500,000 at level 1 goes to 2, then 3, then 4 over three calls. It
            // stays at 4 until the value reaches 4,000,000.
            if (gl.CompanyValue[i] >= 4000000 && gl.User[i].level < 5)
            {
                gl.User[i].level += 1;
            }
            else if (gl.CompanyValue[i] >= 2000000 && gl.User[i].level < 4)
            {
                gl.User[i].level += 1;
            }
            else if (gl.CompanyValue[i] >= 1000000 && gl.User[i].level < 3)
            {
                gl.User[i].level += 1;
            }
            else if (gl.CompanyValue[i] >= 500000 && gl.User[i].level < 2)
            {
                gl.User[i].level += 1;
            }
        }
    }

    //M&A 가능한 회사 찾기
    public static void CheckMnACompany()
    {
        Global gl = SceneLoader.gl;
        int mna = 0;
        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            // Takes the first company with value rank 1 as the leader and stops after handling it.
            if (gl.User[i].my_rank[0] == 1)
            {
                mna = i;
                for (int j = gl.PlayerNum; j < gl.TotalPlayerNum; j++)
                {
                    // For example, a leader worth 1,000,000 sets the threshold at 200,000.
                    // Requiring mna == 0 and then setting mna to -1 means each company is
                    // announced only once.
                    if (gl.CompanyValue[j] < gl.CompanyValue[mna] * 0.2f && gl.User[j].mna == 0 && gl.User[j].running == 1)
                    {

                        // Queues a news item about company j for the following turn.
                        Info.AddNewNews(22, j, 0, 0, gl.TurnNum + 1);
                        gl.User[j].mna = -1;
                    }
                }
                break;
            }

        }
    }

    //M&A 진행(user_idx : 인수 측, mna_user_idx : 피인수 측)
    public static void MergeCompany(int user_idx, int mna_user_idx)
    {
        Global gl = SceneLoader.gl;

        Function.MakeArrayIndex();
        for (int ari = 0; ari < Global.CityNum; ari++)
        {
            // own stores a 1-based player number, so player index k is stored as k + 1.
            if (gl.AirportInfo[ari].own == mna_user_idx + 1)
            {
                gl.AirportInfo[ari].own = user_idx + 1;
            }

            // Facilities merge only at airports where the target holds slots. Slots, counters and
            // offices add up without a cap.
            if (gl.UserAirport[mna_user_idx, ari].owned_slot > 0)
            {
                gl.UserAirport[user_idx, ari].owned_slot += gl.UserAirport[mna_user_idx, ari].owned_slot;
                gl.UserAirport[user_idx, ari].counter += gl.UserAirport[mna_user_idx, ari].counter;
                gl.UserAirport[user_idx, ari].office += gl.UserAirport[mna_user_idx, ari].office;

                gl.UserAirport[user_idx, ari].lounge += gl.UserAirport[mna_user_idx, ari].lounge;
                // Single-instance facilities are capped at 1, so if both companies have a lounge,
                // the result is still 1.
                if (gl.UserAirport[user_idx, ari].lounge > 1)
                {
                    gl.UserAirport[user_idx, ari].lounge = 1;
                }

                gl.UserAirport[user_idx, ari].fuel_tank += gl.UserAirport[mna_user_idx, ari].fuel_tank;
                // Fuel tanks are capped at 3, so 2 + 2 becomes 3.
                if (gl.UserAirport[user_idx, ari].fuel_tank > 3)
                {
                    gl.UserAirport[user_idx, ari].fuel_tank = 3;
                }

                gl.UserAirport[user_idx, ari].mnt_depot += gl.UserAirport[mna_user_idx, ari].mnt_depot;
                if (gl.UserAirport[user_idx, ari].mnt_depot > 1)
                {
                    gl.UserAirport[user_idx, ari].mnt_depot = 1;
                }

                gl.UserAirport[user_idx, ari].warehouse += gl.UserAirport[mna_user_idx, ari].warehouse;
                if (gl.UserAirport[user_idx, ari].warehouse > 1)
                {
                    gl.UserAirport[user_idx, ari].warehouse = 1;
                }

                gl.UserAirport[user_idx, ari].hotel += gl.UserAirport[mna_user_idx, ari].hotel;
                if (gl.UserAirport[user_idx, ari].hotel > 1)
                {
                    gl.UserAirport[user_idx, ari].hotel = 1;
                }

                gl.UserAirport[user_idx, ari].limousine += gl.UserAirport[mna_user_idx, ari].limousine;
                if (gl.UserAirport[user_idx, ari].limousine > 1)
                {
                    gl.UserAirport[user_idx, ari].limousine = 1;
                }

                gl.UserAirport[user_idx, ari].travel_agency += gl.UserAirport[mna_user_idx, ari].travel_agency;
                if (gl.UserAirport[user_idx, ari].travel_agency > 1)
                {
                    gl.UserAirport[user_idx, ari].travel_agency = 1;
                }
            }
        }

        /*******************************
        Plane 비행기 정보
        *******************************/
        int use_plane_cnt = gl.PlaneNum[user_idx];
        // The next free slots in the buyer's plane and route arrays.
        int use_route_cnt = gl.RouteNum[user_idx];

        // Numbering for copied planes starts right after the buyer's last plane idx, or at 1 when
        // it has none.
        int plane_idx = 1;
        if (gl.PlaneNum[user_idx] > 0)
        {
            plane_idx = gl.Plane[user_idx][gl.PlaneNum[user_idx] - 1].idx + 1;
        }

        int route_idx = 1;
        if (gl.RouteNum[user_idx] > 0)
        {
            route_idx = gl.Route[user_idx][gl.RouteNum[user_idx] - 1].idx + 1;
        }

        // The offsets shift the target's numbering so its first plane and first route follow the
        // buyer's last ones. For example, buyer last plane 12 and target first plane 4 give an
        // interval of 9, so target plane 4 becomes 13.
        int plane_interval = plane_idx - gl.Plane[mna_user_idx][0].idx;
        int route_interval = route_idx - gl.Route[mna_user_idx][0].idx;

        // Appends every target plane to the buyer's fleet, and PlaneNum grows with each one.
        for (int i = 0; i < gl.PlaneNum[mna_user_idx]; i++)
        {
            gl.CopyMnAPlaneData(user_idx, mna_user_idx, use_plane_cnt, i);

            gl.Plane[user_idx][use_plane_cnt].idx += plane_interval;
            // A negative route_idx means the plane has no route, so it is left unchanged.
            if (gl.Plane[user_idx][use_plane_cnt].route_idx >= 0)
            {
                gl.Plane[user_idx][use_plane_cnt].route_idx += route_interval;
            }

            use_plane_cnt++;
            gl.PlaneNum[user_idx]++;
        }

        //노선 정보
        Function.MakeArrayIndex();
        // MakeArrayIndex runs again here after the planes were appended and renumbered. The
        // PlaneArrayIndex lookups below use those new idx values, target idx + plane_interval,
        // under user_idx.
        for (int i = 0; i < gl.RouteNum[mna_user_idx]; i++)
        {
            int same_route = 0;

            int[] City = new int[2];
            int[] OtherCity = new int[2];

            // Orders each city pair smallest first, so routes flown in either direction compare
            // equal.
            if (gl.Route[mna_user_idx][i].city[0] < gl.Route[mna_user_idx][i].city[1])
            {
                OtherCity[0] = gl.Route[mna_user_idx][i].city[0];
                OtherCity[1] = gl.Route[mna_user_idx][i].city[1];
            }
            else
            {
                OtherCity[0] = gl.Route[mna_user_idx][i].city[1];
                OtherCity[1] = gl.Route[mna_user_idx][i].city[0];
            }

            // RouteNum[user_idx] is updated only after this loop. So target routes are matched
            // only against the buyer's pre-merge routes, not against ones copied earlier in the
            // loop.
            for (int j = 0; j < gl.RouteNum[user_idx]; j++)
            {
                if (gl.Route[user_idx][j].city[0] < gl.Route[user_idx][j].city[1])
                {
                    City[0] = gl.Route[user_idx][j].city[0];
                    City[1] = gl.Route[user_idx][j].city[1];
                }
                else
                {
                    City[0] = gl.Route[user_idx][j].city[1];
                    City[1] = gl.Route[user_idx][j].city[0];
                }

                if (City[0] == OtherCity[0] && City[1] == OtherCity[1] && gl.Route[mna_user_idx][i].classify == gl.Route[user_idx][j].classify)
                {
                    same_route = 1;

                    // If either route has a stop-over, the routes are not combined. The target's
                    // planes on it stay in the buyer's fleet but are detached with route_idx -1.
                    if (gl.Route[mna_user_idx][i].stop_over > 0 || gl.Route[user_idx][j].stop_over > 0)
                    {
                        for (int m = 0; m < 5; m++)
                        {
                            if (gl.Route[mna_user_idx][i].plane_idx[m] > 0)
                            {
                                gl.Plane[user_idx][gl.PlaneArrayIndex[user_idx, gl.Route[mna_user_idx][i].plane_idx[m] + plane_interval]].route_idx = -1;
                            }
                        }
                    }
                    else
                    {
                        int my_sch = 0;
                        int other_sch = 0;
                        // Fills the buyer route's empty plane slots (negative values) with the
                        // target's planes in order. For example, buyer [7,-1,-1,-1,-1] and target
                        // [3,5,-1,-1,-1] become [7,3+i,5+i,-1,-1], where i is plane_interval.
                        for (int m = 0; m < 5; m++)
                        {
                            if (gl.Route[user_idx][j].plane_idx[m] < 0 && gl.Route[mna_user_idx][i].plane_idx[my_sch] > 0)
                            {
                                gl.Route[user_idx][j].plane_idx[m] = gl.Route[mna_user_idx][i].plane_idx[my_sch] + plane_interval;
                                int pla_idx = gl.PlaneArrayIndex[user_idx, gl.Route[mna_user_idx][i].plane_idx[my_sch] + plane_interval];
                                gl.Plane[user_idx][pla_idx].route_idx = gl.Route[user_idx][j].idx;
                                // other_sch sums the GetMaxSchedule value for each moved plane. It
                                // is added to the used slots at both cities and to the route's
                                // schedule.
                                other_sch += gl.GetMaxSchedule(City[0], City[1], gl.Plane[user_idx][pla_idx].speed);
                                my_sch++;
                            }
                        }
                        // Target planes that found no free slot are detached.
                        for (int m = my_sch; m < 5; m++)
                        {
                            if (gl.Route[mna_user_idx][i].plane_idx[m] > 0)
                            {
                                gl.Plane[user_idx][gl.PlaneArrayIndex[user_idx, gl.Route[mna_user_idx][i].plane_idx[m] + plane_interval]].route_idx = -1;
                            }
                        }
                        gl.UserAirport[user_idx, City[0]].used_slot += other_sch;
                        gl.UserAirport[user_idx, City[1]].used_slot += other_sch;
                        gl.Route[user_idx][j].schedule += other_sch;
                    }

                    // Only the first matching buyer route takes part.
                    break;
                }
            }
            if (same_route == 0)
            {
                if (gl.Route[mna_user_idx][i].stop_over > 0)
                {
                    int resto_idx;

                    // The other leg of a stop-over route sits next to it: the next entry when
                    // stop_over is 1, otherwise the previous one.
                    if (gl.Route[mna_user_idx][i].stop_over == 1)
                    {
                        resto_idx = i + 1;
                    }
                    else
                    {
                        resto_idx = i - 1;
                    }

                    int[] City1 = new int[2];
                    int[] City2 = new int[2];

                    if (gl.Route[mna_user_idx][resto_idx].city[0] < gl.Route[mna_user_idx][resto_idx].city[1])
                    {
                        City1[0] = gl.Route[mna_user_idx][resto_idx].city[0];
                        City1[1] = gl.Route[mna_user_idx][resto_idx].city[1];
                    }
                    else
                    {
                        City1[0] = gl.Route[mna_user_idx][resto_idx].city[1];
                        City1[1] = gl.Route[mna_user_idx][resto_idx].city[0];
                    }

                    for (int j = 0; j < gl.RouteNum[user_idx]; j++)
                    {
                        if (gl.Route[user_idx][j].city[0] < gl.Route[user_idx][j].city[1])
                        {
                            City2[0] = gl.Route[user_idx][j].city[0];
                            City2[1] = gl.Route[user_idx][j].city[1];
                        }
                        else
                        {
                            City2[0] = gl.Route[user_idx][j].city[1];
                            City2[1] = gl.Route[user_idx][j].city[0];
                        }

                        // If the buyer already flies the other leg, the whole stop-over route is
                        // treated as a duplicate. It is not copied, and its planes are detached in
                        // the else branch below.
                        if (City2[0] == City1[0] && City2[1] == City1[1] && gl.Route[mna_user_idx][resto_idx].classify == gl.Route[user_idx][j].classify)
                        {
                            same_route = 1;
                            break;
                        }
                    }
                }
                if (same_route == 0)
                {
                    // A copied route's schedule is charged to the buyer's used slots at both of
                    // its endpoint cities.
                    gl.UserAirport[user_idx, gl.Route[mna_user_idx][i].city[0]].used_slot += gl.Route[mna_user_idx][i].schedule;
                    gl.UserAirport[user_idx, gl.Route[mna_user_idx][i].city[1]].used_slot += gl.Route[mna_user_idx][i].schedule;
                    gl.CopyMnARouteData(user_idx, mna_user_idx, use_route_cnt, i);

                    // Renumbers the copied route and its plane references (values > 0) into the
                    // buyer's numbering.
                    gl.Route[user_idx][use_route_cnt].idx += route_interval;

                    for (int m = 0; m < 5; m++)
                    {
                        if (gl.Route[user_idx][use_route_cnt].plane_idx[m] > 0)
                        {
                            gl.Route[user_idx][use_route_cnt].plane_idx[m] += plane_interval;
                        }
                    }

                    use_route_cnt++;
                }
                else
                {
                    for (int m = 0; m < 5; m++)
                    {
                        if (gl.Route[mna_user_idx][i].plane_idx[m] > 0)
                        {
                            gl.Plane[user_idx][gl.PlaneArrayIndex[user_idx, gl.Route[mna_user_idx][i].plane_idx[m] + plane_interval]].route_idx = -1;
                        }
                    }
                }
            }
        }
        // RouteNum is set once here. PlaneNum was already raised plane by plane.
        gl.RouteNum[user_idx] = use_route_cnt;

        // The buyer pays 110% of the target's value, so a target worth 1,000,000 costs 1,100,000.
        gl.CompanyCash[user_idx] -= (long)(gl.CompanyValue[mna_user_idx] * 1.1f);
        // The target stops running, its takeover flag is cleared and its counts are zeroed. This
        // keeps it out of history updates and ranking.
        gl.User[mna_user_idx].running = 0;
        gl.User[mna_user_idx].mna = 0;
        gl.RouteNum[mna_user_idx] = 0;
        gl.PlaneNum[mna_user_idx] = 0;
        // Competitor routes and ranks are recomputed for the changed fleets. UpdateUserRank also
        // saves the current ranks as previous ranks.
        Route.FindCompetitorRoute();
        UpdateUserRank();
    }
}

public class DoubleHandlesSlider : MonoBehaviour
{
    public RectTransform rectFill;
    public RectTransform rectHandleSlideArea;
    public RectTransform rectLeftHandle;
    public RectTransform rectRightHandle;
    /// <summary>
    /// Free-moving proxy that follows the finger exactly. The real handles snap to 100-unit
    /// positions taken from it.
    /// </summary>
    public RectTransform selectedHandle;

    Vector2 touch_pos;
    Vector2 past_touch_pos;

    [SerializeField, Tooltip("Set Min Value")]
    private float minValue;
    [SerializeField, Tooltip("Set Max Value")]
    private float maxValue = 7;

    /// <summary>
    /// 0 means no drag, 1 means the left handle and 2 means the right handle.
    /// </summary>
    int touchedHandle;
    Vector2 vector_offset;

    // event subscription implemantation
    [System.Serializable]
    public class MyEventType : UnityEvent { }
    public MyEventType OnEvent;

    // Use this for initialization
    void Start()
    {
    }

    public float GetMinValue()
    {
        return minValue;
    }

    public float GetMaxValue()
    {
        return maxValue;
    }

    // Update is called once per frame
    void Update()
    {
        // All three run every frame, and each returns early unless its touch phase matches.
        touchBegan();
        touchMoved();
        touchEnded();
    }

    void touchBegan()
    {
        // Only single-finger touches start a drag.
        if (Input.touchCount != 1)
        {
            return;
        }

        Touch touch0 = Input.GetTouch(0);
        if (touch0.phase != TouchPhase.Began)
        {
            return;
        }

        // The handle is picked by whichever object the EventSystem has selected when the touch
        // begins. If neither handle is selected, touchedHandle stays 0 and no drag starts.
        if (rectLeftHandle.gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject)
        {
            touch_pos = Input.GetTouch(0).position;
            selectedHandle.localPosition = rectLeftHandle.localPosition;
            touchedHandle = 1;
            setMinValue();
        }
        else if (rectRightHandle.gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject)
        {
            touch_pos = Input.GetTouch(0).position;
            selectedHandle.localPosition = rectRightHandle.localPosition;
            touchedHandle = 2;
            setMaxValue();
            
        }

        if (touchedHandle > 0)
        {
            // Resets the reference point, so the first move measures from where the touch began.
            past_touch_pos = touch_pos;
            vector_offset = new Vector2(0, 0);
        }


    }

    void touchMoved()
    {
        if (touchedHandle <= 0)
        {
            return;
        }

        if (Input.touchCount != 1)
        {
            return;
        }

        Touch touch0 = Input.GetTouch(0);
        if (touch0.phase != TouchPhase.Moved)
        {
            return;
        }

        if (touchedHandle > 0)
        {
            touch_pos = Input.GetTouch(0).position;
            // The movement is measured from the last processed position, not from the start of the
            // touch.
            Vector2 moveVector = touch_pos - past_touch_pos;
            if (moveVector.magnitude == 0)
            {
                return;
            }

            if (touchedHandle == 1)
            {
                selectedHandle.Translate(new Vector3(moveVector.x, 0, 0), Space.Self);
                // Rounds the proxy x to the nearest 100, for example 234 to 200 and 251 to 300.
                // Integer division truncates toward zero, so negative x values between -150 and
                // -50 also become 0.
                rectLeftHandle.anchoredPosition = new Vector2(((int)selectedHandle.anchoredPosition.x + 50) / 100 * 100, 0);
                if (rectLeftHandle.anchoredPosition.x < 0)
                {
                    rectLeftHandle.anchoredPosition = new Vector2(0, 0);
                }
                else if (rectLeftHandle.localPosition.x > rectRightHandle.localPosition.x - 200)
                {
                    rectLeftHandle.localPosition = new Vector2(rectRightHandle.localPosition.x - 200, 0);
                }
                setMinValue();
            }
            else
            { 
                selectedHandle.Translate(new Vector3(moveVector.x, 0, 0), Space.Self); 
                // Same snapping, shifted by -700 and clamped to 0 or below, with the same 200-unit
                // gap from the left handle.
                rectRightHandle.anchoredPosition = new Vector2(((int)selectedHandle.anchoredPosition.x + 50) / 100 * 100 - 700, 0);
                if (rectRightHandle.anchoredPosition.x > 0)
                {
                    rectRightHandle.anchoredPosition = new Vector2(0, 0);
                }
                else if (rectRightHandle.localPosition.x < rectLeftHandle.localPosition.x + 200)
                {
                    rectRightHandle.localPosition = new Vector2(rectLeftHandle.localPosition.x + 200, 0);
                }
                setMaxValue();
            }

            past_touch_pos = touch_pos;
        }
        else
        {
            return;
        }
    }

    void touchEnded()
    {
        if (Input.touchCount < 1)
        {
            return;
        }

        Touch touch0 = Input.GetTouch(0);
        if (touch0.phase != TouchPhase.Ended)
        {
            return;
        }

        // The drag ends when the first touch reports Ended.
        touchedHandle = 0;
    }

    public void OnLeftHandle()
    {
        Debug.Log(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
    }

    public void OnRightHandle()
    {
        Debug.Log(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
    }

    private void setMinValue()
    {
        // Converts x to steps of width/7. For example, with a 700-wide area, x = 200 gives
        // minValue 2.
        minValue = Mathf.Round(rectLeftHandle.anchoredPosition.x / (rectHandleSlideArea.rect.width / 7));
        updateFillRect();
    }

    private void setMaxValue()
    {
        // With a 700-wide area, a right x of -100 gives 7 - 1, so maxValue is 6.
        maxValue = Mathf.Round(7 + rectRightHandle.anchoredPosition.x / (rectHandleSlideArea.rect.width / 7));
        updateFillRect();
    }

    private void updateFillRect()
    {
        // Moves the fill's left and right edges to the handles' anchored x values. OnEvent fires
        // on every value set, including when a touch begins.
        rectFill.offsetMin = new Vector2(rectLeftHandle.anchoredPosition.x, 0);
        rectFill.offsetMax = new Vector2(rectRightHandle.anchoredPosition.x, 0);
        // call subscribed event
        OnEvent.Invoke();
    }
}
