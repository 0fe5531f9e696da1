/*
 * Stores each route's monthly passenger count and occupancy together in one int, keeps per-company
 * tables that map plane and route idx values to array positions, and lets AI companies buy planes,
 * remove them and open direct or two-leg routes. Routes refer to planes by idx in plane_idx, and
 * planes refer to routes by route_idx, so renumbering rewrites both sides. MakeUserArrayIndex
 * rebuilds both lookup tables from scratch and is called after RemovePlane shifts the plane array.
 * AddPlaneForAI and NewRoute append at the end of their arrays and fill in only the new lookup
 * entry. All state lives in SceneLoader.gl.
 */
using UnityEngine;
using System; // C# system libraries

// 노선/비행기 공용 처리 : 승객 기록 압축, 배열 인덱스, AI의 비행기 구매/매각과 노선 개설
public class Function : MonoBehaviour
{
    // route.passenger[month] 한 칸에 승객 수(화물 톤)와 점유율(%)을 함께 저장 : 승객 수 * 1000 + 점유율
    const int PackBase = 1000;

    /// <summary>
    /// Reads one half of a value packed as count * 1000 + occupancy, so 123045 gives occupancy 45
    /// and count 123; a negative packed value reads as 0 for both.
    /// </summary>
    public static int GetRoutePassenger(bool occupancy, int packed)
    {
        if (packed < 0) packed = 0;
        if (occupancy) return packed % PackBase;
        return packed / PackBase;
    }

    public static void SetRoutePassenger(bool occupancy, int user, int routeArrIdx, int month, int value)
    {
        Global gl = SceneLoader.gl;
        int packed = gl.Route[user][routeArrIdx].passenger[month];
        if (packed < 0) packed = 0;

        if (occupancy)
        {
            // Occupancy is clamped to 0..999 so it cannot carry into the count, and the count part
            // (packed / 1000 * 1000) is kept unchanged.
            value = Mathf.Clamp(value, 0, PackBase - 1);
            gl.Route[user][routeArrIdx].passenger[month] = packed / PackBase * PackBase + value;
        }
        else
        {
            // The count is capped so that value * 1000 + 999 still fits in an int; setting count
            // 200 on 123045 gives 200045, keeping occupancy 45.
            value = Mathf.Clamp(value, 0, int.MaxValue / PackBase - 1);
            gl.Route[user][routeArrIdx].passenger[month] = value * PackBase + packed % PackBase;
        }
    }

    // 모든 회사의 비행기 idx -> 배열 위치, 노선 idx -> 배열 위치
    public static void MakeArrayIndex()
    {
        Global gl = SceneLoader.gl;
        for (int user = 0; user < gl.TotalPlayerNum; user++)
            MakeUserArrayIndex(user);
    }

    internal static void MakeUserArrayIndex(int user)
    {
        Global g = SceneLoader.gl;

        // idx가 배열 범위를 넘어서면 1부터 다시 매김 (노선의 비행기 목록, 비행기의 노선 번호도 함께)
        int max = 0;
        // New planes and routes take the last element's idx + 1, so idx values keep growing; when
        // the largest one reaches table size - 1, the next idx would fall outside the lookup
        // table, so the company's items are renumbered 1..N first.
        for (int i = 0; i < g.PlaneNum[user]; i++) max = Mathf.Max(max, g.Plane[user][i].idx);
        if (max >= Global.MaxUserPlaneIdx - 1) RenumberPlanes(user);
        max = 0;
        for (int i = 0; i < g.RouteNum[user]; i++) max = Mathf.Max(max, g.Route[user][i].idx);
        if (max >= Global.MaxRouteIdx - 1) RenumberRoutes(user);

        // Every entry is reset to -1 first, so an idx no longer in use maps to no array position.
        for (int i = 0; i < Global.MaxUserPlaneIdx; i++) g.PlaneArrayIndex[user, i] = -1;
        for (int i = 0; i < Global.MaxRouteIdx; i++) g.RouteArrayIndex[user, i] = -1;

        for (int i = 0; i < g.PlaneNum[user]; i++)
        {
            int idx = g.Plane[user][i].idx;
            // An idx outside the table gets no entry and stays -1.
            if (idx >= 0 && idx < Global.MaxUserPlaneIdx) g.PlaneArrayIndex[user, idx] = i;
        }
        for (int i = 0; i < g.RouteNum[user]; i++)
        {
            int idx = g.Route[user][i].idx;
            if (idx >= 0 && idx < Global.MaxRouteIdx) g.RouteArrayIndex[user, idx] = i;
        }
    }

    static void RenumberPlanes(int user)
    {
        Global g = SceneLoader.gl;
        // map[i] keeps plane i's old idx while it is renumbered to i + 1, so an old idx translates
        // to its position in map plus one.
        int[] map = new int[g.PlaneNum[user]];
        for (int i = 0; i < g.PlaneNum[user]; i++)
        {
            map[i] = g.Plane[user][i].idx;
            g.Plane[user][i].idx = i + 1;
        }
        for (int j = 0; j < g.RouteNum[user]; j++)
            for (int k = 0; k < 5; k++)
            {
                // Route plane slots that are empty (0 or -1) are left alone, an old idx is
                // translated through map, and an idx with no matching plane becomes -1. Only the
                // first five slots are visited.
                int p = g.Route[user][j].plane_idx[k];
                if (p <= 0) continue;
                int found = Array.IndexOf(map, p);
                g.Route[user][j].plane_idx[k] = found >= 0 ? found + 1 : -1;
            }
    }

    static void RenumberRoutes(int user)
    {
        Global g = SceneLoader.gl;
        int[] map = new int[g.RouteNum[user]];
        for (int j = 0; j < g.RouteNum[user]; j++)
        {
            // Same scheme as RenumberPlanes: route j becomes j + 1, and the old idx is kept in map
            // for translating each plane's route_idx below.
            map[j] = g.Route[user][j].idx;
            g.Route[user][j].idx = j + 1;
        }
        for (int i = 0; i < g.PlaneNum[user]; i++)
        {
            int r = g.Plane[user][i].route_idx;
            if (r <= 0) continue;
            int found = Array.IndexOf(map, r);
            g.Plane[user][i].route_idx = found >= 0 ? found + 1 : -1;
        }
    }

    // AI 비행기 구입 : flag 0 일반주문(3턴 후 인도), 1 긴급주문(즉시 인도, 노선 교체용)
    public static void AddPlaneForAI(int user, int model, int flag)
    {
        Global g = SceneLoader.gl;
        int n = g.PlaneNum[user];
        // When the plane array is full, the purchase is skipped and no cash is charged.
        if (n >= g.Plane[user].Length) return;

        Global.plane p = g.Plane[user][n];
        Global.plane_info info = g.PlaneInfo[model];

        // The idx is one past the last plane's idx, or 1 for the first plane; if the last plane
        // has idx 7, the new one gets 8.
        p.idx = n == 0 ? 1 : g.Plane[user][n - 1].idx + 1;
        p.model = model;
        // An urgent order (flag 1) is delivered at once with status 0; any other flag waits 3
        // turns.
        p.order_status = flag == 1 ? 0 : 3;
        p.value = info.price;
        p.sell_price = 0;
        p.lifetime_left = 240;
        p.renovated_turn = 0;
        p.route_idx = -1;
        p.engine = 0;
        p.coating = 0;
        p.flight_range = info.flight_range;
        p.speed = info.speed;
        p.fuel_efficiency = info.fuel_efficiency;
        // Satisfaction falls as the game goes on; with preference 60 it is 60000 / 40 = 1500 at
        // turn 0 and 60000 / 50 = 1200 at turn 120.
        p.satisfaction = (int)(info.preference * 1000f / ((float)g.TurnNum / 12f + 40f));

        // BuyPlane의 기본 좌석 배치와 같음
        p.seat_num = new int[3];
        p.seat_pitch = new int[3];
        p.seat_classify = new int[3];
        if (info.classnum == 0) p.seat_num[0] = info.max_payload; // 화물기 : 톤
        else if (info.classnum == 1) p.seat_num[0] = info.max_payload;
        else if (info.classnum == 2)
        {
            // Upper classes get a share of the payload divided by their SeatRatio; with payload
            // 200 and SeatRatio[1] = 2, classnum 2 gives 160 economy seats and 20 business seats.
            p.seat_num[0] = (int)(info.max_payload * 0.8f);
            p.seat_num[1] = (int)(info.max_payload * 0.2f / g.SeatRatio[1]);
        }
        else
        {
            p.seat_num[0] = (int)(info.max_payload * 0.7f);
            p.seat_num[1] = (int)(info.max_payload * 0.2f / g.SeatRatio[1]);
            p.seat_num[2] = (int)(info.max_payload * 0.1f / g.SeatRatio[2]);
        }
        for (int k = 0; k < 3; k++) p.seat_pitch[k] = (int)(g.MinSeatPitch[k] * 1.2f);

        // The full price is charged immediately, even for a normal order, and is also added to
        // buyplane_exp[1].
        g.CompanyCash[user] -= info.price;
        g.User[user].buyplane_exp[1] += info.price;
        g.PlaneNum[user]++;

        // Only the new entry is written; no full rebuild is needed because appending moves no
        // existing plane.
        if (p.idx < Global.MaxUserPlaneIdx) g.PlaneArrayIndex[user, p.idx] = n;
    }

    // 비행기 제거 : 노선에서 빼고 배열을 당김 (돈 처리는 부르는 쪽에서)
    public static void RemovePlane(int user, int planeArrIdx)
    {
        Global g = SceneLoader.gl;
        // An out-of-range array index is ignored.
        if (planeArrIdx < 0 || planeArrIdx >= g.PlaneNum[user]) return;

        // 노선에서는 빈 칸(-1)으로만 둠 (AI 가 노선의 비행기 목록을 도는 중일 수 있음). 빈 칸은 Plane.CheckPlaneDangling 에서 당김
        int idx = g.Plane[user][planeArrIdx].idx;
        for (int j = 0; j < g.RouteNum[user]; j++)
        {
            int[] list = g.Route[user][j].plane_idx;
            for (int k = 0; k < list.Length; k++)
                if (list[k] == idx) list[k] = -1;
        }

        // Each later plane is copied down one slot, keeping the order by idx, so positions after
        // planeArrIdx shift by one.
        for (int i = planeArrIdx; i < g.PlaneNum[user] - 1; i++)
            g.CopyPlaneData(user, i, i + 1);
        g.PlaneNum[user]--;

        // Rebuilt because every plane after the removed one now sits one position lower.
        MakeUserArrayIndex(user);
    }

    // 노선의 비행기 목록에서 한 대를 빼고 앞으로 당김 (planeIdx 0 : 빈 칸만 당김)
    internal static void RemovePlaneFromRoute(int user, int routeArrIdx, int planeIdx)
    {
        // Compacts in place, keeping positive entries other than planeIdx in order and padding the
        // tail with -1; for example, [3,-1,5,7,-1] with planeIdx 5 becomes [3,7,-1,-1,-1].
        int[] list = SceneLoader.gl.Route[user][routeArrIdx].plane_idx;
        int w = 0;
        for (int k = 0; k < list.Length; k++)
            if (list[k] > 0 && list[k] != planeIdx) list[w++] = list[k];
        for (; w < list.Length; w++) list[w] = -1;
    }

    // 두 도시 간 같은 종류 노선 보유 여부 (0 : 없음, 1 : 있음)
    public static int CheckRouteInTwoCity(int user, int c0, int c1, int classify)
    {
        Global g = SceneLoader.gl;
        for (int j = 0; j < g.RouteNum[user]; j++)
        {
            Global.route r = g.Route[user][j];
            if (r.classify != classify) continue;
            // City order is ignored, so an A-B route also matches B-A.
            if ((r.city[0] == c0 && r.city[1] == c1) || (r.city[0] == c1 && r.city[1] == c0))
                return 1;
        }
        return 0;
    }

    // AI 직항 노선 개설 : 비행기 1대, 최대 편수, 기본 운임
    public static void AddNewRoute(int user, int classify, int[] cities, int planeArrIdx)
    {
        Global g = SceneLoader.gl;
        // When the route array is full, no route is opened.
        if (g.RouteNum[user] >= g.Route[user].Length) return;

        Global.plane p = g.Plane[user][planeArrIdx];
        int schedule = g.GetMaxSchedule(cities[0], cities[1], p.speed);
        // The flight count is limited by what the plane's speed allows and by free slots at both
        // airports, but it is kept at 1 or more even when no slot is free.
        schedule = Mathf.Min(schedule, Mathf.Min(FreeSlot(cities[0]), FreeSlot(cities[1])));
        if (schedule < 1) schedule = 1;

        int j = NewRoute(user, classify, cities[0], cities[1], p, schedule, 0);
        p.route_idx = g.Route[user][j].idx;
    }

    // AI 경유 노선 개설 : cities3[0]-[1], [1]-[2] 두 구간이 같은 비행기를 씀
    public static void AddNewStopoverRoute(int user, int classify, int[] cities3, int planeArrIdx)
    {
        Global g = SceneLoader.gl;
        // Two free route entries are needed, one for each leg.
        if (g.RouteNum[user] + 2 > g.Route[user].Length) return;

        Global.plane p = g.Plane[user][planeArrIdx];
        int schedule = g.GetMaxScheduleStopOver(cities3[0], cities3[1], cities3[2], p.speed);
        // The middle city hosts both legs, so its free slots are halved; with 10 free slots there,
        // at most 5 flights fit.
        schedule = Mathf.Min(Mathf.Min(schedule, FreeSlot(cities3[1]) / 2), Mathf.Min(FreeSlot(cities3[0]), FreeSlot(cities3[2])));
        if (schedule < 1) schedule = 1;

        int j = NewRoute(user, classify, cities3[0], cities3[1], p, schedule, 1);
        NewRoute(user, classify, cities3[1], cities3[2], p, schedule, 2);
        // The plane's route_idx points only to the first leg; the second leg is marked with
        // stop_over 2.
        p.route_idx = g.Route[user][j].idx;
    }

    static int FreeSlot(int city)
    {
        Global g = SceneLoader.gl;
        return g.AirportInfo[city].total_slot - g.AirportInfo[city].used_slot;
    }

    static int NewRoute(int user, int classify, int c0, int c1, Global.plane p, int schedule, int stop_over)
    {
        Global g = SceneLoader.gl;
        // The new route takes the first unused entry at RouteNum, and its idx is one past the
        // previous route's idx.
        int j = g.RouteNum[user];
        Global.route r = g.Route[user][j];

        r.idx = j == 0 ? 1 : g.Route[user][j - 1].idx + 1;
        r.classify = classify;
        r.city[0] = c0; r.city[1] = c1;
        r.airport[0] = 0; r.airport[1] = 0;
        r.plane_idx[0] = p.idx;
        // Only the first plane slot is filled; the rest are marked empty with -1.
        for (int k = 1; k < r.plane_idx.Length; k++) r.plane_idx[k] = -1;
        r.schedule = schedule;

        int basic = g.GetBasicFare(c0, c1, classify);
        for (int k = 0; k < 3; k++)
        {
            // A fare is set only for classes with seats and, when classify is not 0, only for
            // class 0. The fare is the basic fare times SeatRatio[k].
            r.fare[k] = p.seat_num[k] > 0 && (classify == 0 || k == 0) ? (int)(basic * g.SeatRatio[k]) : 0;
            r.fare_base[k] = r.fare[k];
            r.occupancy_class[k] = 0;
            r.passenger_class[k] = 0;
            r.total_seat[k] = 0;
        }
        for (int k = 0; k < r.passenger.Length; k++) { r.passenger[k] = 0; r.profit[k] = 0; }

        r.cabin_service = 0;
        r.meal = 0;
        if (classify == 0)
        {
            // The distance rate is capped at 1. At 6000 km and GameLevel 1 it is 0.51, so
            // service_cost = 2 * 20 * 0.51 * 0.5 = 10.
            float dist_rate = Mathf.Min(g.GetDistance(c0, c1) / 12000f + 0.01f, 1f);
            r.service_cost = (int)((3 - g.GameLevel) * 20 * dist_rate * 0.5f);
            r.service_level = 50f;
        }
        else
        {
            r.service_cost = 0;
            r.service_level = 0f;
        }
        r.satisfaction = 0;
        r.start_turn = g.TurnNum;
        r.stop_over = stop_over;

        // The previous-values record for entry j is cleared so that nothing carries over into the
        // new route.
        g.RoutePre[user, j].schedule = 0;
        for (int k = 0; k < 3; k++) g.RoutePre[user, j].fare[k] = 0;
        g.RoutePre[user, j].cabin_service = 0;

        // 슬롯, 카운터, 사무소 확보
        int[] cs = { c0, c1 };
        foreach (int c in cs)
        {
            // Both ends get schedule slots added to the company's owned and used counts and to the
            // airport's used count, and a counter and an office are opened where none exist.
            g.UserAirport[user, c].owned_slot += schedule;
            g.UserAirport[user, c].used_slot += schedule;
            g.AirportInfo[c].used_slot += schedule;
            if (g.UserAirport[user, c].counter == 0) g.UserAirport[user, c].counter = 1;
            if (g.UserAirport[user, c].office == 0) g.UserAirport[user, c].office = 1;
        }

        g.RouteNum[user]++;
        if (r.idx < Global.MaxRouteIdx) g.RouteArrayIndex[user, r.idx] = j;

        // 플레이어가 운항하는 도시 쌍에 AI 가 들어오면 뉴스 (16 여객, 17 화물 : arg[0], arg[1] 도시, arg[2] 회사)
        if (user >= g.PlayerNum && CheckRouteInTwoCity(0, c0, c1, classify) != 0)
            Info.AddNewNews(classify == (int)PlaneClassification.Cargo ? 17 : 16, c0, c1, user, g.TurnNum + 1);
        // Returns the array position, not the idx; callers read the idx from Route[user][j].
        return j;
    }
}
