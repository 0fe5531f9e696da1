using UnityEngine;
using System; // C# system libraries
using System.Collections.Generic;

// route.classify 값
public enum PlaneClassification
{
    Passenger = 0,
    Cargo = 1,
}

// 비행기 관리 : 노선 배치 검사, 사고, 만족도/가치/수명, 인도, 신기종 뉴스
// 플레이어(0) 알람 : 0 수명 1년 남음, 1 수명 6개월 남음, 2 수명 끝, 3 리스 만료 반납, 4 항속거리 부족으로 노선 해제 (arg[0] 대수, arg[1] 기종)
//                    13 비상착륙, 14 사고 (arg[0] 도시0*1000+도시1, arg[1] 기종, arg[2] 배상금), 17 인도 (arg[0] 기종, arg[1] 대수)
public class Plane : MonoBehaviour
{
    // 이번 턴에 생긴 플레이어 비행기 알람 (알람 번호, 기종) : MakePlaneAlarm 에서 기종별로 묶어 알림
    static List<int[]> pending_alarm = new List<int[]>();

    static bool InService(Global.plane p)
    {
        return p.order_status == 0 && p.lifetime_left > 0;
    }

    // 같은 비행기가 여러 노선에 (또는 한 노선에 두 번) 배치된 경우 뒤의 것을 뺌. 경유 노선의 두 구간은 같은 비행기를 씀
    public static void CheckPlaneDoubleUse()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            Dictionary<int, int> owner = new Dictionary<int, int>();
            for (int j = 0; j < gl.RouteNum[u]; j++)
            {
                Global.route r = gl.Route[u][j];
                for (int k = 0; k < 5; k++)
                {
                    int p = r.plane_idx[k];
                    if (p <= 0) continue;

                    bool dup = false;
                    for (int m = 0; m < k; m++) if (r.plane_idx[m] == p) dup = true;

                    int first;
                    if (!dup && owner.TryGetValue(p, out first))
                        dup = !(r.stop_over == 2 && first == j - 1 && gl.Route[u][first].stop_over == 1);

                    if (dup) { r.plane_idx[k] = 0; continue; }
                    // Records only the first route that used the plane, so the stop-over check
                    // compares against that route.
                    if (!owner.ContainsKey(p)) owner[p] = j;
                }
                Function.RemovePlaneFromRoute(u, j, 0);
            }
        }
    }

    // 사고 (드묾) : 운항 중인 비행기, 만족도가 낮거나 낡을수록 잘 남. 정비창고가 있으면 줄어듦
    // 사고 : 비행기 손실 (보험으로 가치의 80% 보상), 승객/화물 배상금, 브랜드 가치 하락 (알람 14)
    // 비상착륙 (사고의 3배 빈도) : 피해 없이 브랜드 가치만 조금 하락 (알람 13)
    public static void MakePlaneAccident()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            for (int i = gl.PlaneNum[u] - 1; i >= 0; i--)
            {
                Global.plane p = gl.Plane[u][i];
                if (p.route_idx <= 0 || p.order_status != 0) continue;

                int j = gl.getRouteArrayIndex(u, p.route_idx);
                if (j < 0) continue;
                Global.route r = gl.Route[u][j];

                // Risk runs from 1 to 3 by satisfaction (0 to 1000), times 1.5 in the last 60
                // months and 0.7 with a maintenance depot at either end. For example, satisfaction
                // 500 and 40 months left gives 2 × 1.5 = 3.
                float risk = (1f + 2f * (1f - Mathf.Clamp01(p.satisfaction / 1000f))) * (p.lifetime_left < 60 ? 1.5f : 1f);
                if (gl.UserAirport[u, r.city[0]].mnt_depot > 0 || gl.UserAirport[u, r.city[1]].mnt_depot > 0) risk *= 0.7f;
                float roll = UnityEngine.Random.Range(0f, 60000f);
                // A crash happens when roll < risk, and an emergency landing when risk <= roll < 4
                // × risk. The emergency band is three times as wide. With risk 3, a crash has a
                // 3/60000 = 1 in 20000 chance per call.
                if (roll >= risk * 4) continue;

                int city0 = r.city[0];
                // On a stop-over first leg, the alarm names the second leg's destination. The
                // encoding assumes city indexes below 1000: city 12 to city 345 gives 12345.
                int city1 = r.stop_over == 1 && j + 1 < gl.RouteNum[u] ? gl.Route[u][j + 1].city[1] : r.city[1];
                bool crash = roll < risk;
                for (int c = 0; c < 2; c++)
                {
                    // Brand value drops on both endpoint cities' continents. If both cities are on
                    // one continent, that continent loses twice (20 for a crash). The value never
                    // goes below 0.
                    int cont = gl.CountryContinent[gl.City[r.city[c]].country];
                    gl.NameValue[u, cont] = Mathf.Max(0f, gl.NameValue[u, cont] - (crash ? 10f : 2f));
                }
                if (!crash)
                {
                    if (u == 0) Info.AddNewAlarm(13, city0 * 1000 + city1, p.model, 0, gl.TurnNum + 1);
                    continue;
                }

                int compensation;
                if (r.classify == (int)PlaneClassification.Passenger)
                    compensation = (p.seat_num[0] + p.seat_num[1] + p.seat_num[2]) * 100;
                else
                    compensation = gl.PlaneInfo[p.model].max_payload * 50;
                int insurance = (int)(p.value * 0.8f);

                // Cash can fall here, since the insurance (80% of value, 0 for a leased plane) can
                // be smaller than the compensation.
                gl.CompanyCash[u] += insurance - compensation;
                if (u == 0)
                    Info.AddNewAlarm(14, city0 * 1000 + city1, p.model, compensation, gl.TurnNum + 1);

                Function.RemovePlane(u, i);
            }
            CompactRoutes(u);
        }
    }

    static void CompactRoutes(int u)
    {
        for (int j = 0; j < SceneLoader.gl.RouteNum[u]; j++)
            Function.RemovePlaneFromRoute(u, j, 0);
    }

    // 노선의 비행기가 실제로 있는지, 비행기의 노선 번호가 맞는지 검사
    public static void CheckPlaneExist()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;
            Function.MakeUserArrayIndex(u);

            for (int j = 0; j < gl.RouteNum[u]; j++)
            {
                int[] list = gl.Route[u][j].plane_idx;
                for (int k = 0; k < 5; k++)
                {
                    int p = list[k];
                    if (p <= 0) continue;
                    if (p >= Global.MaxUserPlaneIdx || gl.PlaneArrayIndex[u, p] < 0 || gl.Plane[u][gl.PlaneArrayIndex[u, p]].order_status != 0)
                        list[k] = 0;
                }
                Function.RemovePlaneFromRoute(u, j, 0);
            }
            ReassignPlaneRoute(u);
        }
    }

    // 빈 칸(-1) 뒤에 지정된 비행기를 앞으로 당김 (노선 계산은 첫 빈 칸에서 멈춤)
    public static void CheckPlaneDangling()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
            if (gl.User[u].running != 0) CompactRoutes(u);
    }

    // 노선에 맞지 않는 비행기 해제 : 여객/화물 구분, 항속거리 (경유 노선은 두 구간 모두), 수명 끝
    public static void CheckPlaneWrongAssign()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            for (int j = 0; j < gl.RouteNum[u]; j++)
            {
                Global.route r = gl.Route[u][j];
                // The second leg has the same planes as its first leg, so it is checked there
                // against the longer of the two legs.
                if (r.stop_over == 2) continue; // 첫 구간과 함께 검사

                int dist = gl.GetDistance(r.city[0], r.city[1]);
                if (r.stop_over == 1 && j + 1 < gl.RouteNum[u])
                    dist = Mathf.Max(dist, gl.GetDistance(gl.Route[u][j + 1].city[0], gl.Route[u][j + 1].city[1]));

                for (int k = 0; k < 5; k++)
                {
                    int p = r.plane_idx[k];
                    if (p <= 0 || p >= Global.MaxUserPlaneIdx) continue;
                    int pa = gl.PlaneArrayIndex[u, p];
                    if (pa < 0) continue;
                    Global.plane pl = gl.Plane[u][pa];

                    // Models with classnum 0 count as cargo planes.
                    bool cargo_plane = gl.PlaneInfo[pl.model].classnum == 0;
                    bool cargo_route = r.classify == (int)PlaneClassification.Cargo;
                    if (cargo_plane == cargo_route && pl.flight_range >= dist && InService(pl)) continue;

                    r.plane_idx[k] = 0;
                    pl.route_idx = -1;
                    // The player is alarmed only for a range shortfall. A class mismatch or an
                    // ended lifetime releases the plane silently.
                    if (u == 0 && pl.flight_range < dist) pending_alarm.Add(new int[] { 4, pl.model });
                }
                Function.RemovePlaneFromRoute(u, j, 0);
            }
        }
    }

    // 경유 노선 검사 : 첫 구간(1) 바로 뒤에 이어지는 둘째 구간(2)이 있어야 함. 둘째 구간은 첫 구간의 비행기, 편수를 따름
    // 짝이 없으면 직항으로 해제 (짝 잃은 둘째 구간은 비행기를 돌려줌)
    public static void CheckStopoverRoute()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            for (int j = 0; j < gl.RouteNum[u]; j++)
            {
                Global.route r = gl.Route[u][j];
                if (r.stop_over == 1)
                {
                    Global.route r2 = j + 1 < gl.RouteNum[u] ? gl.Route[u][j + 1] : null;
                    // The pair is valid only if the second leg starts where the first ends and
                    // carries the same class.
                    if (r2 != null && r2.stop_over == 2 && r2.city[0] == r.city[1] && r2.classify == r.classify)
                    {
                        for (int k = 0; k < 5; k++) r2.plane_idx[k] = r.plane_idx[k];
                        r2.schedule = r.schedule;
                        // Skips the paired second leg so the next iteration does not treat it as
                        // an orphan.
                        j++;
                    }
                    else r.stop_over = 0;
                }
                else if (r.stop_over == 2)
                {
                    r.stop_over = 0;
                    for (int k = 0; k < 5; k++) r.plane_idx[k] = -1;
                }
            }
            ReassignPlaneRoute(u);
        }
    }

    // 비행기의 route_idx 를 노선 배치에 맞춤 (경유 노선은 첫 구간 번호)
    static void ReassignPlaneRoute(int u)
    {
        Global gl = SceneLoader.gl;

        for (int i = 0; i < gl.PlaneNum[u]; i++) gl.Plane[u][i].route_idx = -1;
        // Routes are walked backward so a lower index is written last. The first leg of a
        // stop-over therefore wins over its second leg, which holds the same planes.
        for (int j = gl.RouteNum[u] - 1; j >= 0; j--)
        {
            Global.route r = gl.Route[u][j];
            for (int k = 0; k < 5; k++)
            {
                int p = r.plane_idx[k];
                if (p <= 0 || p >= Global.MaxUserPlaneIdx) continue;
                int pa = gl.PlaneArrayIndex[u, p];
                if (pa >= 0) gl.Plane[u][pa].route_idx = r.idx;
            }
        }
    }

    // 지금 생산 중인 기종 목록 (지도, 인트로의 비행기 모델로 씀)
    public static void CheckCurrentRunningPlaneModel()
    {
        Global gl = SceneLoader.gl;

        int n = 0;
        // Stops early once the array is full, so later models in production are not listed.
        for (int m = 0; m < Global.PlaneModelNum && n < gl.CurrentRunningPlaneModelIdx.Length; m++)
        {
            Global.plane_info info = gl.PlaneInfo[m];
            if (info.name == null) continue;
            // The production window is half-open: from time_production up to, but not including,
            // time_prod_end.
            if (info.time_production <= gl.TurnNum && gl.TurnNum < info.time_prod_end)
                gl.CurrentRunningPlaneModelIdx[n++] = m;
        }
        gl.CurrentRunningPlaneModelNum = n;
    }

    // 만족도 : 낡을수록 매달 조금씩 떨어짐. 가치 : 보유기(리스 제외)는 매달 0.5% 감가 (depreciation[1]에 누적)
    public static void UpdatePlaneSatisfactionAndValue()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            for (int i = 0; i < gl.PlaneNum[u]; i++)
            {
                Global.plane p = gl.Plane[u][i];
                if (p.order_status != 0) continue;

                // Truncation makes any positive satisfaction drop by at least 1 per month. For
                // example, 100 × 0.997 = 99.7 becomes 99.
                p.satisfaction = Mathf.Max(0, (int)(p.satisfaction * 0.997f));

                if (p.value > 0)
                {
                    // Kept at least 1 so an owned plane never reaches value 0, which
                    // ProcessLifetimeEndPlane reads as leased.
                    int value = Mathf.Max(1, (int)(p.value * 0.995f));
                    gl.User[u].depreciation[1] += p.value - value;
                    p.value = value;
                }
            }
        }
    }

    /// <summary>
    /// Counts lifetime_left down by one per call for delivered planes. The player is alarmed when
    /// 12, 6 and 0 remain.
    /// </summary>
    public static void UpdatePlaneLifetime()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            for (int i = 0; i < gl.PlaneNum[u]; i++)
            {
                Global.plane p = gl.Plane[u][i];
                if (p.order_status != 0 || p.lifetime_left <= 0) continue;

                p.lifetime_left--;
                if (u == 0 && p.lifetime_left == 12) pending_alarm.Add(new int[] { 0, p.model });
                if (u == 0 && p.lifetime_left == 6) pending_alarm.Add(new int[] { 1, p.model });
                if (u == 0 && p.lifetime_left == 0 && p.value > 0) pending_alarm.Add(new int[] { 2, p.model }); // 리스기는 반납 알람(3)
            }
        }
    }

    // 수명이 끝난 비행기 : 노선에서 빼고, 리스기는 반납, AI 보유기는 가치의 60%에 매각
    public static void ProcessLifetimeEndPlane()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            for (int i = gl.PlaneNum[u] - 1; i >= 0; i--)
            {
                Global.plane p = gl.Plane[u][i];
                if (p.order_status != 0 || p.lifetime_left > 0) continue;

                if (p.value == 0)
                {
                    if (u == 0) pending_alarm.Add(new int[] { 3, p.model });
                    Function.RemovePlane(u, i);
                }
                else if (u >= gl.PlayerNum)
                {
                    int price = (int)(p.value * 0.6f);
                    gl.CompanyCash[u] += price;
                    gl.User[u].sellplane_income[1] += price;
                    Function.RemovePlane(u, i);
                }
                else if (p.route_idx > 0)
                {
                    for (int j = 0; j < gl.RouteNum[u]; j++)
                        Function.RemovePlaneFromRoute(u, j, p.idx);
                    p.route_idx = -1;
                }
            }
            CompactRoutes(u);
        }
    }

    // 이번 턴의 비행기 알람을 기종별로 묶어 플레이어에게 알림
    public static void MakePlaneAlarm()
    {
        Global gl = SceneLoader.gl;

        Dictionary<int, int> count = new Dictionary<int, int>();
        foreach (int[] a in pending_alarm)
        {
            // Groups alarms by number and model. This assumes model indexes below 1000: alarm 4
            // for model 28 gives key 4028.
            int key = a[0] * 1000 + a[1];
            int c;
            count.TryGetValue(key, out c);
            count[key] = c + 1;
        }
        // Cleared so the next turn's alarms start from empty.
        pending_alarm.Clear();

        foreach (KeyValuePair<int, int> kv in count)
            Info.AddNewAlarm(kv.Key / 1000, kv.Value, kv.Key % 1000, 0, gl.TurnNum + 1);
    }

    // 주문한 비행기 : 매 턴 order_status 를 줄여 0 이 되면 인도 (플레이어에게 알람 17)
    public static void UpdatePlaneOrderStatus()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            int[] delivered = new int[Global.PlaneModelNum];
            for (int i = 0; i < gl.PlaneNum[u]; i++)
            {
                Global.plane p = gl.Plane[u][i];
                if (p.order_status <= 0) continue;
                p.order_status--;
                if (p.order_status == 0) delivered[p.model]++;
            }

            // AI orders are still delivered above. Only the alarm is for the player.
            if (u != 0) continue;
            for (int m = 0; m < Global.PlaneModelNum; m++)
                if (delivered[m] > 0) Info.AddNewAlarm(17, m, delivered[m], 0, gl.TurnNum + 1);
        }
    }

    // 새 달 (TurnNum 증가 뒤) : 시험비행(뉴스 1), 생산 시작(뉴스 0), 생산 종료(뉴스 2)
    public static void SearchNewAirplane()
    {
        Global gl = SceneLoader.gl;

        for (int m = 0; m < Global.PlaneModelNum; m++)
        {
            Global.plane_info info = gl.PlaneInfo[m];
            if (info.name == null) continue;

            if (info.time_production == gl.TurnNum) Info.AddNewNews(0, m, 0, 0, gl.TurnNum);
            else if (info.time_test == gl.TurnNum && info.time_test < info.time_production) Info.AddNewNews(1, m, 0, 0, gl.TurnNum);
            if (info.time_prod_end == gl.TurnNum) Info.AddNewNews(2, m, 0, 0, gl.TurnNum);
        }
    }
}
