/*
 * Runs the route part of each turn's simulation over the shared SceneLoader.gl state, one static
 * pass at a time. The passes fix seat capacity and trim schedules, clamp fares around a basic
 * fare, and compute route satisfaction and its penalties. They then turn the passenger counts
 * produced elsewhere into occupancy, and compute profit and fuel use. Later passes read values set
 * by earlier ones (total_seat, satisfaction, passenger_class), so the calling order matters. A
 * separate pass counts how many companies and flights serve each city pair.
 */
using UnityEngine;
using System; // C# system libraries

public class Route : MonoBehaviour {
    /// <summary>
    /// Keeps each route's fares inside a band around its basic fare, per seat class. Cargo routes
    /// only zero classes 1 and 2 and leave class 0 unclamped.
    /// </summary>
    public static void CheckFare()
    {
        Global gl = SceneLoader.gl;
        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            // Inactive companies (running == 0) are skipped here and in most passes below.
            if (gl.User[i].running == 0) continue;

            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                // 화물기
                if (gl.Route[i][j].classify == (int)PlaneClassification.Cargo)
                {
                    gl.Route[i][j].fare[1] = 0; gl.Route[i][j].fare[2] = 0;
                    continue;
                }

                // A class counts as offered when at least one assigned plane has seats in it.
                // Fares for classes that are not offered are forced to 0 below.
                int[] iFare = new int[3];

                for (int k = 0; k < 5; k++)
                    if (gl.Route[i][j].plane_idx[k] > 0)
                    {
                        int plane_index = gl.PlaneArrayIndex[i, gl.Route[i][j].plane_idx[k]];
                        if (plane_index >= 0)
                        {
                            for (int l = 0; l < 3; l++)
                                if (gl.Plane[i][plane_index].seat_num[l] > 0)
                                    iFare[l] = 1;
                        }
                    }

                // Class multipliers on the basic fare: class 0 ×1, class 1 ×2.5, class 2 ×5.
                // CalcRouteProfit uses the same multipliers for service cost.
                float[] fFareRatio = new float[3] { 1, 2.5f, 5 };
                // 2018.08.20 stopover 지원에 따른 계산 변경
                int nDistance = gl.GetDistance(gl.Route[i][j].city[0], gl.Route[i][j].city[1]);

                int nBasicFare = gl.GetBasicFare(gl.Route[i][j].city[0], gl.Route[i][j].city[1], gl.Route[i][j].classify);
                // When the route's first plane is model 94, the basic fare is tripled before the
                // band is applied.
                int nFare;

                // 2020.08.25 A380 정책가격 3배로
                if (gl.Route[i][j].plane_idx[0] > 0 && gl.Plane[i][gl.PlaneArrayIndex[i, gl.Route[i][j].plane_idx[0]]].model == 94)
                    nFare = nBasicFare * 3;
                else
                    nFare = nBasicFare;

                for (int l = 0; l < 3; l++)
                {
                    if (iFare[l] == 0) gl.Route[i][j].fare[l] = 0;
                    else
                    {
                        float fFare = nFare * fFareRatio[l];
                        // Upper bound is 160% of the class price plus 1, lower bound is 40% minus
                        // 1. For example, a basic fare of 1000 in class 2 gives 5000, so the fare
                        // is clamped into 1999..8001.
                        if (gl.Route[i][j].fare[l] > (int)(fFare * 1.6f) + 1) // 2018.8.20 Offset 제한 변경
                            gl.Route[i][j].fare[l] = (int)(fFare * 1.6f) + 1;

                        if (gl.Route[i][j].fare[l] < (int)(fFare * 0.4f) - 1) // 2018.8.20 Offset 제한 변경
                            gl.Route[i][j].fare[l] = (int)(fFare * 0.4f) - 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets each route's satisfaction from its own service level, the company service level and the
    /// average satisfaction of its planes. Routes with no planes get 0, and
    /// CalcRouteSatisfactionMinus then leaves them alone.
    /// </summary>
    public static void CalcRouteOverollSatisfaction()
    {
        // calculate route satisfaction (all players) considering service level, plane satisfaction/service, route level
        Global gl = SceneLoader.gl;

        // Divisor curve indexed by gl.TurnNum, so TurnNum must stay below 850. Each step moves
        // 0.22% of the remaining gap toward 110, for example 20 → 20 + 90×0.0022 = 20.198. The
        // later the turn, the less a given company service level counts.
        float[] cs_ratio = new float[850];
        cs_ratio[0] = 20; // ~ 77년 10월
        for (int i = 1; i < 850; i++)
            cs_ratio[i] = cs_ratio[i - 1] + (110 - cs_ratio[i - 1]) * 4 * 0.00055f;

        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            if (gl.User[i].running == 0) continue;

            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                int num_plane = 0;
                int total_satisfaction = 0;

                for (int k = 0; k < 5; k++)
                {
                    // Counting stops at the first negative slot. A slot whose array index is
                    // negative still adds to num_plane but adds nothing to the total.
                    if (gl.Route[i][j].plane_idx[k] < 0) break;

                    int plane_index = gl.PlaneArrayIndex[i, gl.Route[i][j].plane_idx[k]];
                    if (plane_index >= 0)
                        total_satisfaction += gl.Plane[i][plane_index].satisfaction;

                    num_plane++;
                }

                if (num_plane > 0)
                {
                    // Passenger example at turn 0 (divisor 20): route level 60 and company level
                    // 80 give 60×0.5 + 80×5×0.5 = 230. An average plane satisfaction of 500 gives
                    // a factor of 500/10×0.008 + 0.2 = 0.6, so the result is 138. Cargo weights
                    // company 70% and planes 30% additively.
                    if (gl.Route[i][j].classify == (int)PlaneClassification.Passenger)
                        gl.Route[i][j].satisfaction = (int)((gl.Route[i][j].service_level * 0.5f + // plane dependent 50%
                            gl.ServiceLevel[i] * (100f / cs_ratio[gl.TurnNum]) * 0.5f) // company dependent 50%
                            * ((float)total_satisfaction / (float)num_plane / 10f * 0.008f + 0.2f));// airplane dependent 20%

                    else gl.Route[i][j].satisfaction = (int)(gl.ServiceLevel[i] * (100f / cs_ratio[gl.TurnNum]) * 0.7f + (float)total_satisfaction / (float)num_plane / 10f * 0.3f);

                    // Any route that has planes is floored at 10.
                    if (gl.Route[i][j].satisfaction < 10)
                        gl.Route[i][j].satisfaction = 10;
                }
                else gl.Route[i][j].satisfaction = 0;
            }
        }
    }

    /// <summary>
    /// Lowers route satisfaction for overloaded airport counters and offices and for underpaid
    /// staff. It must run after CalcRouteOverollSatisfaction, whose values it reduces.
    /// </summary>
    public static void CalcRouteSatisfactionMinus()
    {
        // calculate route satisfaction minus considering employee / airport
        Global gl = SceneLoader.gl;

        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            // Companies with a negative mna value are also skipped.
            if (gl.User[i].running == 0 || gl.User[i].mna < 0) continue;

            // Usage threshold: EmployeeRate 2 gives 90. Counter usage of 95 at an endpoint then
            // costs 5 points.
            int employee_grade = gl.EmployeeRate[i] * 5 + 80;
            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                if (gl.Route[i][j].satisfaction > 0)
                {
                    // Both endpoint cities are checked, and counter and office penalties add up.
                    for (int k = 0; k < 2; k++)
                    {
                        if (gl.UserAirport[i, gl.Route[i][j].city[k]].counter_usage > employee_grade)
                            gl.Route[i][j].satisfaction -= (int)(gl.UserAirport[i, gl.Route[i][j].city[k]].counter_usage - employee_grade);

                        if (gl.UserAirport[i, gl.Route[i][j].city[k]].office_usage > employee_grade)
                            gl.Route[i][j].satisfaction -= (int)(gl.UserAirport[i, gl.Route[i][j].city[k]].office_usage - employee_grade);
                    }

                    if (gl.Route[i][j].satisfaction < 10) gl.Route[i][j].satisfaction = 10;
                }
            }

            // When salary_basis exceeds the company's SalaryRate, every staffed route's
            // satisfaction is halved (50 → 25), still floored at 10.
            if (gl.User[i].salary_basis > gl.SalaryRate[i])
                for (int j = 0; j < gl.RouteNum[i]; j++)
                {
                    if (gl.Route[i][j].satisfaction > 0)
                    {
                        gl.Route[i][j].satisfaction = (int)(gl.Route[i][j].satisfaction * 0.5f);
                        if (gl.Route[i][j].satisfaction < 10)
                            gl.Route[i][j].satisfaction = 10;
                    }
                }
        }
    }

    /// <summary>
    /// Turns each route's per-class passenger counts into occupancy percentages and totals the
    /// company's passengers or cargo. It relies on passenger_class being filled beforehand and on
    /// total_seat from CalcRouteSchedule.
    /// </summary>
    public static void CalcRouteOccupancy()
    {
        Global gl = SceneLoader.gl;

        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            if (gl.User[i].running == 0) continue;

            // Company totals are rebuilt from scratch each turn.
            gl.User[i].passenger_num = 0;
            gl.User[i].cargo_ton = 0;
            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                int total_seat = 0;

                // Shifts the 13-entry history one slot older so slot 0 can take this turn's
                // values. The oldest entry is dropped.
                for (int k = 12; k > 0; k--)
                    gl.Route[i][j].passenger[k] = gl.Route[i][j].passenger[k - 1];

                int total_passenger = 0;

                for (int k = 0; k < 3; k++)
                {
                    // Cargo routes only use class 0.
                    if (gl.Route[i][j].classify == (int)PlaneClassification.Cargo && k == 1) // cargo: single class only
                        break;

                    if (gl.Route[i][j].total_seat[k] > 0)
                    {
                        total_seat += gl.Route[i][j].total_seat[k];
                        total_passenger += gl.Route[i][j].passenger_class[k];
                        // Rounded percentage: 150 passengers on 200 seats gives 75.
                        gl.Route[i][j].occupancy_class[k] = (int)((float)gl.Route[i][j].passenger_class[k] / (float)gl.Route[i][j].total_seat[k] * 100f + 0.5f);
                    }
                    else gl.Route[i][j].occupancy_class[k] = 0;
                }

                // Stores this turn's passenger total, which is read back below through
                // Function.GetRoutePassenger on passenger[0]. The true-flagged call stores the
                // overall occupancy, with 0 when the route has no seats.
                Function.SetRoutePassenger(false, i, j, 0, total_passenger);

                if (total_seat == 0) // Seat = 0
                {
                    Function.SetRoutePassenger(true, i, j, 0, 0);
                }
                else
                {
                    int occupancy = (int)((float)Function.GetRoutePassenger(false, gl.Route[i][j].passenger[0]) / (float)total_seat * 100f + 0.5f);
                    Function.SetRoutePassenger(true, i, j, 0, occupancy);
                }

                // Passenger routes add the raw class total. Cargo routes add the stored value read
                // back from passenger[0].
                if (gl.Route[i][j].classify == (int)PlaneClassification.Passenger)
                    gl.User[i].passenger_num += total_passenger;
                else
                    gl.User[i].cargo_ton += Function.GetRoutePassenger(false, gl.Route[i][j].passenger[0]);
            }
        }
    }

    /// <summary>
    /// Computes route profit from fares, service cost, a cabin-service bonus and maintenance. It
    /// also accumulates the company's fuel consumption, which is not subtracted from route profit
    /// here.
    /// </summary>
    public static void CalcRouteProfit()
    {
        Global gl = SceneLoader.gl;

        float maintenance_ratio;
        float[] ratio = new float[3] { 1f, 2.5f, 5f };

        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            if (gl.User[i].running == 0) continue;

            maintenance_ratio = 1f + Mathf.Pow(gl.PlaneNum[i] / 2f, 0.83f) / 80f;

            gl.User[i].fuel_consumption = 0;
            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                int total_seat = 0;
                int service = 0;
                // Same 13-entry history shift as passenger, done before profit[0] is rebuilt.
                for (int k = 12; k > 0; k--)
                    gl.Route[i][j].profit[k] = gl.Route[i][j].profit[k - 1];

                // 2018.8.20 stopover 지원에 따른 계산 변경
                int distance = gl.GetDistance(gl.Route[i][j].city[0], gl.Route[i][j].city[1]);

                gl.Route[i][j].profit[0] = 0;
                // Per class, passengers × (fare − service_cost × class multiplier) / 1000. For
                // example, 200 passengers at fare 500 with service cost 100 in class 1 gives
                // 200×250×0.001 = 50.
                for (int k = 0; k < 3; k++)
                    if (gl.Route[i][j].total_seat[k] > 0)
                        gl.Route[i][j].profit[0] +=
                        (int)(gl.Route[i][j].passenger_class[k] * (gl.Route[i][j].fare[k] - gl.Route[i][j].service_cost * ratio[k]) * 0.001f);

                // overweight
                if (gl.Route[i][j].classify == (int)PlaneClassification.Passenger && gl.Route[i][j].cabin_service % 2 == 1)
                {
                    int passenger = Function.GetRoutePassenger(false, gl.Route[i][j].passenger[0]);
                    gl.Route[i][j].profit[0] += (int)((distance + 30000f) / 2000f * passenger / 1000f);
                }

                // fuel
                float fuel = 0f;
                // Local copy of the schedule that is shared out across the route's planes in slot
                // order, each taking at most its own maximum. This mirrors CalcRouteSchedule.
                int nSchedule = gl.Route[i][j].schedule; // 2018.8.26 오버런 버그 수정
                int mainten_total = 0;
                for (int k = 0; k < 5; k++)
                    if (gl.Route[i][j].plane_idx[k] > 0)
                    {
                        int plane_index = gl.PlaneArrayIndex[i, gl.Route[i][j].plane_idx[k]];
                        int nMaxPayload = gl.PlaneInfo[gl.Plane[i][plane_index].model].max_payload;
                        float fFuelEff = gl.Plane[i][plane_index].fuel_efficiency;

                        // 2018.8.20 stopover 지원에 따른 계산 변경
                        int nMaxSchedule;
                        // Stopover legs read the neighbouring route entry: stop_over 1 uses entry
                        // j+1 and any other nonzero value uses entry j−1. Such legs must therefore
                        // be stored next to each other.
                        if (gl.Route[i][j].stop_over == 0) // no stopover
                            nMaxSchedule = gl.GetMaxSchedule(gl.Route[i][j].city[0], gl.Route[i][j].city[1], gl.Plane[i][plane_index].speed);
                        else if (gl.Route[i][j].stop_over == 1) // first
                            nMaxSchedule = gl.GetMaxScheduleStopOver(gl.Route[i][j].city[0], gl.Route[i][j].city[1], gl.Route[i][j + 1].city[1], gl.Plane[i][plane_index].speed);
                        else // second
                            nMaxSchedule = gl.GetMaxScheduleStopOver(gl.Route[i][j].city[1], gl.Route[i][j].city[0], gl.Route[i][j - 1].city[0], gl.Plane[i][plane_index].speed);

                        int nSeat;
                        if (nSchedule > nMaxSchedule)
                        {
                            nSchedule -= nMaxSchedule;
                            // Flights are counted as schedule × 4, as in CalcRouteSchedule.
                            nSeat = nMaxSchedule * 4;
                        }
                        else
                        {
                            nSeat = nSchedule * 4;
                            nSchedule = 0;
                        }

                        // 2018.08.06 Nmile => Km로 단위 변경할 때, 유류비 정상화 실패해서 굼뜨던 문제, 거리를 1Km 단위로 하고 분모에 나누는 기준 즉 연료비 낮추고, 사고율 여전히 증가되지 않도록 수정
                        if (gl.Route[i][j].classify == (int)PlaneClassification.Passenger)
                        {
                            mainten_total += (int)(nMaxPayload * 0.05f * nSeat);
                            fuel += 0.00017f * nMaxPayload * nSeat * (gl.GetDistance(gl.Route[i][j].city[0], gl.Route[i][j].city[1]) * 0.001f) / fFuelEff;
                        }
                        else
                        {
                            // Cargo planes pay five times the maintenance, and their fuel
                            // coefficient is five times the passenger one.
                            mainten_total += (int)(nMaxPayload * 0.05f * 5 * nSeat);
                            fuel += 0.00085f * nMaxPayload * nSeat * (gl.GetDistance(gl.Route[i][j].city[0], gl.Route[i][j].city[1]) * 0.001f) / fFuelEff;
                        }

                        if (fuel < 0) fuel = 0; // 오버플로 대비, 문제 있으면 다른 문제 만들어질 수 있으니...

                        // Planes after the one that absorbs the last of the schedule add no cost.
                        if (nSchedule == 0) break;
                    }
                gl.Route[i][j].profit[0] -= mainten_total;

                gl.User[i].fuel_consumption += fuel;
            }
        }
    }
    /// <summary>
    /// Rebuilds, for every city pair and for each classify value, how many routes serve it and
    /// their total schedule. classify is used directly as index 0 or 1.
    /// </summary>
    public static void FindCompetitorRoute()
    {
        Global gl = SceneLoader.gl;

        // Counters are cleared for the whole CityNum × CityNum table before counting.
        for (int i = 0; i < Global.CityNum; i++)
        {
            for (int j = 0; j < Global.CityNum; j++)
            {
                gl.RouteSum[i, j].company_num[0] = 0;
                gl.RouteSum[i, j].schedule_num[0] = 0;
                gl.RouteSum[i, j].company_num[1] = 0;
                gl.RouteSum[i, j].schedule_num[1] = 0;
            }
        }

        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            if (gl.User[i].running == 0) continue;

            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                int cargo = gl.Route[i][j].classify;

                // Each route is counted in both directions, so the table stays symmetric.
                gl.RouteSum[gl.Route[i][j].city[0], gl.Route[i][j].city[1]].company_num[cargo]++;
                gl.RouteSum[gl.Route[i][j].city[0], gl.Route[i][j].city[1]].schedule_num[cargo] += gl.Route[i][j].schedule;

                gl.RouteSum[gl.Route[i][j].city[1], gl.Route[i][j].city[0]].company_num[cargo]++;
                gl.RouteSum[gl.Route[i][j].city[1], gl.Route[i][j].city[0]].schedule_num[cargo] += gl.Route[i][j].schedule;
            }
        }
    }

    /// <summary>
    /// Recomputes per-class seat capacity for every route and cuts the route's schedule to what its
    /// planes can fly. Unlike the other passes, it does not skip inactive companies.
    /// </summary>
    public static void CalcRouteSchedule()
    {
        Global gl = SceneLoader.gl;

        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                for (int l = 0; l < 3; l++)
                    gl.Route[i][j].total_seat[l] = 0;

                int schedule = gl.Route[i][j].schedule;

                // Planes fill the schedule in slot order until the first empty slot. Example:
                // schedule 10 with planes whose maxima are 6 and 3 gives 6×4 and 3×4 flights of
                // seats, and 1 is left over.
                for (int k = 0; k < 5; k++)
                {
                    if (gl.Route[i][j].plane_idx[k] > 0)
                    {
                        int plane_index = gl.PlaneArrayIndex[i, gl.Route[i][j].plane_idx[k]];

                        if (plane_index >= 0)
                        {
                            // 비행기별 최대 편수 구하기 : 경유지 고려
                            int nMaxSchedule = 0;
                            if (gl.Route[i][j].stop_over == 0) // no stopover
                                nMaxSchedule = gl.GetMaxSchedule(gl.Route[i][j].city[0], gl.Route[i][j].city[1], gl.Plane[i][plane_index].speed);
                            else if (gl.Route[i][j].stop_over == 1) // first
                                nMaxSchedule = gl.GetMaxScheduleStopOver(gl.Route[i][j].city[0], gl.Route[i][j].city[1], gl.Route[i][j + 1].city[1], gl.Plane[i][plane_index].speed);
                            else // second
                                nMaxSchedule = gl.GetMaxScheduleStopOver(gl.Route[i][j].city[1], gl.Route[i][j].city[0], gl.Route[i][j - 1].city[0], gl.Plane[i][plane_index].speed);

                            if (schedule > nMaxSchedule)
                            {
                                for (int l = 0; l < 3; l++)
                                {
                                    gl.Route[i][j].total_seat[l] += gl.Plane[i][plane_index].seat_num[l] * nMaxSchedule * 4;
                                }
                                    
                                schedule -= nMaxSchedule;
                            }
                            else
                            {
                                for (int l = 0; l < 3; l++)
                                {
                                    gl.Route[i][j].total_seat[l] += gl.Plane[i][plane_index].seat_num[l] * schedule * 4;
                                }
                                    
                                schedule = 0;
                                break;
                            }
                        }
                    }
                    else break;
                }

                // Whatever the planes could not cover is removed, so in the example above the
                // schedule becomes 9.
                gl.Route[i][j].schedule -= schedule;
            }
        }
    }

    /// <summary>
    /// Snapshots each route's schedule and fares into RoutePre, indexed by company and route, as
    /// the previous-turn values.
    /// </summary>
    public static void CopyPreviousRouteData()
    {
        Global gl = SceneLoader.gl;

        for (int i = 0; i < gl.TotalPlayerNum; i++)
        {
            for (int j = 0; j < gl.RouteNum[i]; j++)
            {
                gl.RoutePre[i, j].schedule = gl.Route[i][j].schedule;

                for (int k = 0; k < 3; k++)
                    gl.RoutePre[i, j].fare[k] = gl.Route[i][j].fare[k];
            }
        }
    }
}
