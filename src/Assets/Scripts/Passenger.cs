/*
 * Computes each route's monthly passengers (or cargo tons) per class for one classify across all
 * running companies. Routes are grouped by unordered city pair. Market turns the two cities, their
 * distance, the season, economic growth and the CityFactor events into demand for the pair. That
 * demand is split into classes, and ShareDemand divides each class among the pair's routes by a
 * weight built from fare, satisfaction, frequency and brand. The result is capped by each route's
 * total seats and written to passenger_class. Within this file a route is carried as company *
 * 4096 + array position.
 */
using UnityEngine;
using System; // C# system libraries
using System.Collections.Generic;

// 노선별 승객 수 (화물 톤) 계산 : classify 0 여객, 1 화물 (모든 회사)
// 도시 쌍의 수요 (두 도시의 비즈니스/관광 지수, 거리, 경제, 계절, 행사, 재해) 를
// 같은 도시 쌍의 노선들이 운임, 만족도, 편수, 브랜드 가치에 따라 나눠 가짐. 좌석 수 x 편수가 상한
public class Passenger : MonoBehaviour
{
    // 월별 수요 (AIPlayer 의 fare_setting_basis 와 같음)
    static readonly float[] Season = { 1.3f, 1f, 0.9f, 0.85f, 0.8f, 0.9f, 1f, 1.25f, 1.3f, 1f, 0.9f, 0.85f };
    // 클래스별 운임 탄력성 (이코노미가 가장 민감)
    static readonly float[] Elasticity = { 1.5f, 1.0f, 0.8f };

    public static void CalcPassengerNum(int classify)
    {
        Global gl = SceneLoader.gl;

        // 도시 쌍별 노선 모으기 (회사 * 4096 + 노선 배열 위치)
        Dictionary<int, List<int>> pairs = new Dictionary<int, List<int>>();
        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            // Companies that are not running contribute no routes, and their passenger_class
            // values are not reset here.
            if (gl.User[u].running == 0) continue;

            for (int j = 0; j < gl.RouteNum[u]; j++)
            {
                Global.route r = gl.Route[u][j];
                if (r.classify != classify) continue;

                // The reset comes before the skip, so a route with no flights or no seats ends the
                // month with zero passengers.
                for (int k = 0; k < 3; k++) r.passenger_class[k] = 0;
                if (r.schedule <= 0 || r.total_seat[0] + r.total_seat[1] + r.total_seat[2] <= 0) continue;

                // Putting the smaller city first makes A-B and B-A share one key, which is split
                // back at 683.
                int key = Mathf.Min(r.city[0], r.city[1]) * Global.CityNum + Mathf.Max(r.city[0], r.city[1]);
                List<int> list;
                if (!pairs.TryGetValue(key, out list)) pairs[key] = list = new List<int>();
                // The id is decoded later with / 4096 and % 4096.
                list.Add(u * 4096 + j);
            }
        }

        foreach (KeyValuePair<int, List<int>> pair in pairs)
        {
            int a = pair.Key / Global.CityNum;
            int b = pair.Key % Global.CityNum;
            List<int> routes = pair.Value;

            float market = Market(a, b, classify);
            float[] demand = new float[3];
            if (classify == (int)PlaneClassification.Cargo) demand[0] = market;
            else
            {
                float busi = gl.City[a].busi_level + gl.City[b].busi_level;
                float all = busi + gl.City[a].tour_level + gl.City[b].tour_level;
                // With business 60 out of a total of 100 the fraction is 0.6, so business gets 12%
                // of the market, first class 3% and economy 85%.
                float busi_frac = all > 0 ? busi / all : 0.5f;
                demand[1] = market * 0.2f * busi_frac;
                demand[2] = market * 0.05f * busi_frac;
                demand[0] = market - demand[1] - demand[2];
            }

            // 아무도 팔지 않는 클래스의 손님은 절반이 이코노미로
            for (int k = 1; k < 3; k++)
            {
                bool offered = false;
                foreach (int id in routes)
                    if (gl.Route[id / 4096][id % 4096].total_seat[k] > 0) offered = true;
                // Half of the demand for a class no route offers moves to economy; the other half
                // is dropped.
                if (!offered) { demand[0] += demand[k] * 0.5f; demand[k] = 0; }
            }

            int basic = gl.GetBasicFare(a, b, classify);
            for (int k = 0; k < 3; k++)
                if (demand[k] > 0) ShareDemand(routes, k, demand[k], basic);
        }
    }

    // 한 클래스의 수요를 노선들에 나눔. 좌석이 모자라 못 탄 손님의 절반은 좌석이 남는 노선으로
    static void ShareDemand(List<int> routes, int k, float demand, int basic)
    {
        Global gl = SceneLoader.gl;
        int n = routes.Count;
        float[] pf = new float[n];
        float[] q = new float[n];
        float q_sum = 0;

        for (int i = 0; i < n; i++)
        {
            int u = routes[i] / 4096;
            Global.route r = gl.Route[u][routes[i] % 4096];
            if (r.total_seat[k] <= 0) continue;

            // 기준 운임 (Route.CheckFare 와 같이 A380 은 3배)
            float reference = basic * gl.SeatRatio[k];
            if (r.plane_idx[0] > 0 && r.plane_idx[0] < Global.MaxUserPlaneIdx)
            {
                int pa = gl.PlaneArrayIndex[u, r.plane_idx[0]];
                // Routes flown by model 94 have their reference fare tripled.
                if (pa >= 0 && gl.Plane[u][pa].model == 94) reference *= 3;
            }

            // The price factor is (reference / fare) ^ elasticity, capped at 3. Charging the
            // reference fare gives 1, an economy fare at half the reference gives 2.83, and a fare
            // double the reference gives 0.35. A fare below 1 counts as 1.
            pf[i] = Mathf.Min(3f, Mathf.Pow(reference / Mathf.Max(1, r.fare[k]), Elasticity[k]));

            float sat = 0.4f + Mathf.Clamp(r.satisfaction, 0, 150) / 100f;
            float freq = (float)Math.Sqrt(r.schedule);
            // Satisfaction is clamped to 0..150, so sat ranges from 0.4 to 1.9, and 4 flights give
            // freq 2. An average name value of 50 across both continents gives brand 1.0.
            float brand = 0.6f + 0.8f * (gl.NameValue[u, Continent(r.city[0])] + gl.NameValue[u, Continent(r.city[1])]) / 200f;
            q[i] = pf[i] * sat * freq * brand;
            q_sum += q[i];
        }
        if (q_sum <= 0) return;

        float[] got = new float[n];
        float unmet = 0, spare_q = 0;
        for (int i = 0; i < n; i++)
        {
            if (q[i] <= 0) continue;
            Global.route r = gl.Route[routes[i] / 4096][routes[i] % 4096];
            // pf appears both here and inside q, so a cheaper fare raises the total number of
            // riders as well as the route's share.
            float want = demand * pf[i] * q[i] / q_sum;
            got[i] = Mathf.Min(want, r.total_seat[k]);
            // Demand that does not fit is pooled, and the weight of routes that had room
            // (including exactly full ones) is summed.
            if (want > got[i]) unmet += want - got[i];
            else spare_q += q[i];
        }

        for (int i = 0; i < n; i++)
        {
            if (q[i] <= 0) continue;
            Global.route r = gl.Route[routes[i] / 4096][routes[i] % 4096];
            if (unmet > 0 && spare_q > 0 && got[i] < r.total_seat[k])
                got[i] = Mathf.Min(r.total_seat[k], got[i] + unmet * 0.5f * q[i] / spare_q);
            r.passenger_class[k] = (int)got[i];
        }
    }

    // 도시 쌍의 한 달 수요 (양방향 합)
    static float Market(int a, int b, int classify)
    {
        Global gl = SceneLoader.gl;
        float dist = gl.GetDistance(a, b);
        // Cities closer than 1 apart (including the same city) have no demand.
        if (dist < 1) return 0;

        Global.city_info ca = gl.City[a], cb = gl.City[b];
        float market;
        if (classify == (int)PlaneClassification.Cargo)
        {
            // Cargo demand ramps up to 1000 km and then decays slowly; at 3000 km the factor is 1
            // / 1.25 = 0.8.
            float f = Mathf.Min(1f, dist / 1000f) / (1f + dist / 12000f);
            market = (float)Math.Sqrt(Mathf.Max(0, (ca.busi_level + 0.2f * ca.tour_level) * (cb.busi_level + 0.2f * cb.tour_level))) * 10f * f;
            // Seasonal swings are halved for cargo, so a 1.3 month gives 1.15.
            market *= (1f + Season[gl.TurnNum % 12]) * 0.5f;
        }
        else
        {
            // Passenger demand ramps up to 600 km; at 4000 km the factor is 1 / 1.5 = 0.667.
            float f = Mathf.Min(1f, dist / 600f) / (1f + dist / 8000f);
            market = (float)Math.Sqrt(Mathf.Max(0, (ca.busi_level + ca.tour_level) * (cb.busi_level + cb.tour_level))) * 50f * f;
            market *= Season[gl.TurnNum % 12];
        }

        // Growth is clamped to ±0.1, so this factor stays between 0.8 and 1.2.
        market *= 1f + Mathf.Clamp(gl.EconomyGrowth, -0.1f, 0.1f) * 2f;
        market *= CityFactor(a) * CityFactor(b);
        return market;
    }

    // 행사 중인 도시는 수요 증가, 재해 도시는 감소
    static float CityFactor(int city)
    {
        Global gl = SceneLoader.gl;
        float f = 1f;

        for (int i = 0; i < gl.gameEvent.Length; i++)
        {
            Global.game_event e = gl.gameEvent[i];
            // Only the first active event found for the city counts, so overlapping events still
            // give 1.3.
            if (e.city_idx == city && e.period > 0 && e.start_turn <= gl.TurnNum && gl.TurnNum < e.start_turn + e.period)
            {
                f *= 1.3f;
                break;
            }
        }

        for (int k = 0; k < 2; k++)
            if (gl.DisasterCity[k] == city) f *= 1f - Mathf.Clamp01(gl.DisasterCityDownRate[k]);

        return f;
    }

    static int Continent(int city)
    {
        Global gl = SceneLoader.gl;
        // The city is mapped to its continent through its country.
        return gl.CountryContinent[gl.City[city].country];
    }
}
