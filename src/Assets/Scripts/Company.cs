/*
 * Runs the monthly bookkeeping of every running company on the shared SceneLoader.gl. It rebuilds
 * employee counts and salaries, books each month's income, expenses, tax and profit into the User
 * fields, moves brand value and service level toward targets, adds the profit to cash, revalues
 * the company, raises salary demands and closes down bankrupt AI companies. Every method is static
 * and reads or writes gl directly. CalcIncomeAndExpense reads the employee counts and salaries
 * that UpdateEmployeeNum writes. UpdateCompanyCash and CheckSalaryRising read the company_profit
 * that CalcIncomeAndExpense leaves, so calling them in that order uses this month's numbers.
 */
using UnityEngine;
using System; // C# system libraries

// 회사 경영 : 종업원, 월 수입/지출 (ReportVC 가 읽는 User 필드), 브랜드 가치, 서비스 수준, 현금, 기업가치, 임금, 파산
// 수입/지출 필드 : [0] 이번 달 금액, [1] 지난달 대비 증감.
// buyplane_exp, sellplane_income, depreciation 은 [1] 에 한 달 동안 누적되고 턴 종료 때 [0] 으로 옮겨짐. 금액 단위 $K
public class Company : MonoBehaviour
{
    /// <summary>
    /// Base salaries are indexed by employee type 0..4. SeatFareRatio scales a route's service cost
    /// per seat class 0..2, so class 2 pays five times the class 0 service cost.
    /// </summary>
    static readonly int[] SalaryBasic = { 8200, 3800, 5900, 4300, 5800 };   // HumanVC 와 같음
    static readonly float[] SeatFareRatio = { 1f, 2.5f, 5f };
    /// <summary>
    /// Tax is charged only on a positive pre-tax result, at this rate.
    /// </summary>
    const float TaxRate = 0.2f;

    // 종업원 수, 급여 (HumanVC.UpdateEmployeeNum 과 같은 계산, 모든 회사)
    public static void UpdateEmployeeNum()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            for (int t = 0; t < 5; t++)
            {
                // Salary rises 10% per SalaryRate step; e.g. SalaryRate 2 gives type 0 8200 * 1.2
                // = 9840. Counts are zeroed here so that every sum below starts fresh.
                gl.EmployeeSalary[u, t] = (int)(SalaryBasic[t] * (gl.SalaryRate[u] * 0.1f + 1.0f));
                gl.EmployeeNum[u, t] = 0;
            }

            for (int i = 0; i < gl.PlaneNum[u]; i++)
            {
                // Planes still on order (order_status > 0) bring no staff.
                if (gl.Plane[u][i].order_status > 0) continue;
                Global.plane_info info = gl.PlaneInfo[gl.Plane[u][i].model];
                // Type 0 takes a plane's full crew when its classnum is above 0, otherwise 40% of
                // it. Type 2 takes 80% of every delivered plane's crew.
                if (info.classnum > 0) gl.EmployeeNum[u, 0] += info.employee;
                else gl.EmployeeNum[u, 0] += (int)(info.employee * 0.4f);
                gl.EmployeeNum[u, 2] += (int)(info.employee * 0.8f);
            }

            // Type 1 gets a base of 10, plus 6 for each city with owned slots, plus one per 1000
            // seats on each route. Type 4 gets 5 per route.
            gl.EmployeeNum[u, 1] = 10;
            for (int c = 0; c < Global.CityNum; c++)
                if (gl.UserAirport[u, c].owned_slot > 0) gl.EmployeeNum[u, 1] += 6;

            for (int j = 0; j < gl.RouteNum[u]; j++)
            {
                Global.route r = gl.Route[u][j];
                gl.EmployeeNum[u, 1] += (int)((r.total_seat[0] + r.total_seat[1] + r.total_seat[2]) * 0.001f);
                gl.EmployeeNum[u, 4] += 5;
            }

            // Type 3 is 10% of the other four types combined, plus 120 per airport the company
            // owns (own == u + 1). Each owned airport also adds 28 to type 4.
            gl.EmployeeNum[u, 3] = (int)((gl.EmployeeNum[u, 0] + gl.EmployeeNum[u, 1] + gl.EmployeeNum[u, 2] + gl.EmployeeNum[u, 4]) * 0.1f);
            for (int c = 0; c < Global.CityNum; c++)
                if (gl.AirportInfo[c].own == u + 1)
                {
                    gl.EmployeeNum[u, 3] += 120;
                    gl.EmployeeNum[u, 4] += 28;
                }

            int worker_sum = 0;
            for (int t = 0; t < 5; t++) worker_sum += gl.EmployeeNum[u, t];
            // This size factor grows with the workforce and is capped at 3.5; e.g. 9000 workers
            // give 1 + 10^0.93 / 10, about 1.85.
            float z = Mathf.Min(3.5f, 1.0f + Mathf.Pow(worker_sum / 900.0f, 0.93f) / 10);

            gl.EmployeeNum[u, 5] = 0;
            for (int t = 0; t < 5; t++)
            {
                // EmployeeRate scales each count from 0.85 (rate 0) upward by 0.15 per step, and
                // index 5 collects the scaled total.
                gl.EmployeeNum[u, t] = (int)(gl.EmployeeNum[u, t] * (gl.EmployeeRate[u] * 0.15f + 0.85f) * z);
                gl.EmployeeNum[u, 5] += gl.EmployeeNum[u, t];
            }
        }
    }

    // 이번 달 수입, 지출, 세금, 순이익. time_pass != 0 (게임 시작 전 시간 흐름) 이면 플레이어 회사는 계산하지 않음
    public static void CalcIncomeAndExpense(int timePass)
    {
        Global gl = SceneLoader.gl;

        // Each airport's total_income is summed from its parts first, so the owner's airport
        // income below uses this month's figure.
        for (int c = 0; c < Global.CityNum; c++)
        {
            Global.airport_info a = gl.AirportInfo[c];
            a.total_income = a.slot_income + a.counter_income + a.office_income + a.lounge_income
                + a.fueltank_income + a.maintenance_income + a.storage_income + a.tax_income;
        }

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;
            Global.user usr = gl.User[u];
            // While time passes before the game starts (timePass != 0), human companies keep every
            // sum at zero. They still go through SetMonth and CloseMonth below.
            bool skip = timePass != 0 && u < gl.PlayerNum;

            long passenger = 0, cargo = 0, maintenance = 0, maint_save = 0;
            long fuel = 0, personal = 0, invest = 0, slot = 0, office = 0, facility = 0;
            long lease = 0, insurance = 0, subbiz = 0, airport = 0;

            if (!skip)
            {
                // 노선 : 운임 수입 (기내 서비스 비용 제외, 면세점 수입 포함), 정비비 (정비창고가 있으면 20% 절감)
                for (int j = 0; j < gl.RouteNum[u]; j++)
                {
                    Global.route r = gl.Route[u][j];
                    float revenue = 0;
                    for (int k = 0; k < 3; k++)
                        if (r.total_seat[k] > 0)
                            revenue += r.passenger_class[k] * (r.fare[k] - r.service_cost * SeatFareRatio[k]) * 0.001f;

                    if (r.classify == (int)PlaneClassification.Passenger)
                    {
                        // An odd cabin_service adds duty-free income: (distance + 30000) / 2000
                        // per 1000 passengers; e.g. 10000 distance and 1000 passengers add 20.
                        if (r.cabin_service % 2 == 1)
                        {
                            int pax = r.passenger_class[0] + r.passenger_class[1] + r.passenger_class[2];
                            revenue += (gl.GetDistance(r.city[0], r.city[1]) + 30000f) / 2000f * pax / 1000f;
                        }
                        passenger += (long)revenue;
                    }
                    else cargo += (long)revenue;

                    // A maintenance depot at either end city takes a fifth off in integer steps;
                    // e.g. 1234 saves 246 and books 988.
                    long m = RouteMaintenance(u, j);
                    if (gl.UserAirport[u, r.city[0]].mnt_depot > 0 || gl.UserAirport[u, r.city[1]].mnt_depot > 0)
                    {
                        maint_save += m / 5;
                        m -= m / 5;
                    }
                    maintenance += m;
                }

                // 연료 : 연료탱크에 보유한 연료 (평균 매입가) 를 먼저 쓰고 나머지는 시가
                float need = Mathf.Max(0, usr.fuel_consumption);
                // Tank fuel is used first at its average purchase price, and the rest is bought at
                // the market price. fuel_exp_save records what the tank saved against the market.
                // A negative consumption counts as zero.
                float had = gl.HoldingFuel[u];
                float from_tank = Mathf.Min(had, need);
                gl.HoldingFuel[u] = had - from_tank;
                fuel = (long)(from_tank * gl.AveFuelPrice[u] + (need - from_tank) * gl.FuelPrice);
                usr.fuel_exp_from_tank = (int)from_tank;
                usr.fuel_exp_save = (int)(from_tank * (gl.FuelPrice - gl.AveFuelPrice[u]));
                // Player 0 gets alarm 12 in the month the tank runs dry.
                if (u == 0 && had > 0 && gl.HoldingFuel[u] <= 0)
                    Info.AddNewAlarm(12, 0, 0, 0, gl.TurnNum + 1);

                // 인건비
                for (int t = 0; t < 5; t++)
                    personal += (long)gl.EmployeeNum[u, t] * gl.EmployeeSalary[u, t] / 1000;

                // 투자 (광고, 고객 서비스) : InvestmentVC 와 같은 계산
                int[] adv_basic;
                int svc_basic;
                InvestBasics(u, out adv_basic, out svc_basic);
                // Advertising cost is basis * level^1.5 / 2, paid only on continents with a
                // nonzero basis; e.g. basis 44 at level 4 gives 44 * 8 * 0.5 = 176. Service
                // investment cost is basis * level^1.7.
                for (int c = 0; c < 6; c++)
                    if (adv_basic[c] > 0)
                        invest += (long)(adv_basic[c] * Mathf.Pow(gl.InvestAdv[u, c], 1.5f) * 0.5f);
                invest += (long)(svc_basic * Mathf.Pow(gl.InvestService[u], 1.7f));

                // 공항 : 슬롯, 카운터/사무소, 시설 사용료, 부속 사업, 보유 공항 수입
                for (int c = 0; c < Global.CityNum; c++)
                {
                    Global.user_airport ua = gl.UserAirport[u, c];
                    Global.airport_info a = gl.AirportInfo[c];
                    // Each count is widened to long before it is multiplied by its per-unit cost.
                    slot += (long)ua.owned_slot * a.slot_cost;
                    office += (long)ua.office * a.office_cost + (long)ua.counter * a.counter_cost;
                    facility += (long)ua.lounge * a.lounge_cost + (long)ua.fuel_tank * a.fueltank_cost
                        + (long)ua.mnt_depot * a.mnt_depot_cost + (long)ua.warehouse * a.warehouse_cost;

                    // SubBizProfit also stores each business's profit in the user_airport record.
                    subbiz += SubBizProfit(u, c);
                    if (a.own == u + 1) airport += a.total_income;
                }

                // 비행기 : 보험료 (정가의 0.1%/월), 리스료
                for (int i = 0; i < gl.PlaneNum[u]; i++)
                {
                    Global.plane p = gl.Plane[u][i];
                    if (p.order_status > 0) continue;
                    // Insurance costs at least 1 per delivered plane. A plane whose value is 0
                    // pays its sell_price as a monthly lease.
                    insurance += Mathf.Max(1, gl.PlaneInfo[p.model].price / 1000);
                    if (p.value == 0) lease += p.sell_price;
                }
            }

            long income = passenger + cargo + subbiz + airport;
            long expense = personal + fuel + invest + slot + office + facility + maintenance + lease + insurance;
            // e.g. income 1000 and expense 800 give tax 40. A loss gives no tax and no credit.
            long tax = income - expense > 0 ? (long)((income - expense) * TaxRate) : 0;

            // SetMonth keeps this month in [0] and the change from last month in [1].
            SetMonth(usr.passenger_income, passenger);
            SetMonth(usr.cargo_income, cargo);
            SetMonth(usr.subbiz_income, subbiz);
            SetMonth(usr.airport_income, airport);
            SetMonth(usr.personal_exp, personal);
            SetMonth(usr.fuel_exp, fuel);
            SetMonth(usr.invest_exp, invest);
            SetMonth(usr.slot_exp, slot);
            SetMonth(usr.office_exp, office);
            SetMonth(usr.facility_exp, facility);
            SetMonth(usr.maintenance_exp, maintenance);
            SetMonth(usr.lease_exp, lease);
            SetMonth(usr.insurance_exp, insurance);
            SetMonth(usr.tax_exp, tax);
            usr.maintenance_exp_save = ToInt(maint_save);

            // These three fields collected the whole month's purchases, sales and depreciation in
            // [1]. CloseMonth makes that total this month's figure and clears [1] for the next
            // month.
            CloseMonth(usr.buyplane_exp);
            CloseMonth(usr.sellplane_income);
            CloseMonth(usr.depreciation);

            // Profit is clamped into int range and added to the running total in overoll_profit.
            usr.company_profit = ToInt(income - expense - tax);
            usr.overoll_profit += usr.company_profit;
        }
    }

    static int ToInt(long v)
    {
        // Clamps instead of wrapping, so a huge long sum becomes int.MaxValue or int.MinValue.
        return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, v));
    }

    static void SetMonth(int[] field, long value)
    {
        int v = ToInt(value);
        // The difference must be taken before [0] is overwritten; e.g. 100 followed by 130 stores
        // [1] = 30 and [0] = 130.
        field[1] = v - field[0];
        field[0] = v;
    }

    static void CloseMonth(int[] field)
    {
        // Moves the month's accumulated value into [0] and restarts accumulation at zero.
        field[0] = field[1];
        field[1] = 0;
    }

    // Route.CalcRouteProfit 과 같은 정비비 (비행기별 편수 x 최대 적재량)
    static long RouteMaintenance(int u, int j)
    {
        Global gl = SceneLoader.gl;
        Global.route r = gl.Route[u][j];
        // The route's weekly schedule is handed out to up to five planes in plane_idx order. Each
        // plane takes at most its own maximum, and the rest passes to the next plane.
        int schedule = r.schedule;
        long total = 0;

        for (int k = 0; k < 5 && schedule > 0; k++)
        {
            int p = r.plane_idx[k];
            // The first empty or out-of-range slot ends the list. A plane index with no array
            // entry (-1) is only skipped.
            if (p <= 0 || p >= Global.MaxUserPlaneIdx) break;
            int pa = gl.PlaneArrayIndex[u, p];
            if (pa < 0) continue;
            Global.plane pl = gl.Plane[u][pa];

            int max;
            // && binds tighter than ||. The route is flown direct when it has no stop-over, when
            // stop_over 1 has no next route, or when stop_over 2 is on the first route. stop_over
            // 1 continues to the next route's far city. stop_over 2 runs reversed through the
            // previous route's first city.
            if (r.stop_over == 0 || j + 1 >= gl.RouteNum[u] && r.stop_over == 1 || j == 0 && r.stop_over == 2)
                max = gl.GetMaxSchedule(r.city[0], r.city[1], pl.speed);
            else if (r.stop_over == 1)
                max = gl.GetMaxScheduleStopOver(r.city[0], r.city[1], gl.Route[u][j + 1].city[1], pl.speed);
            else
                max = gl.GetMaxScheduleStopOver(r.city[1], r.city[0], gl.Route[u][j - 1].city[0], pl.speed);

            // Monthly flights are four times the weekly count. Cost is 5% of max payload per
            // flight, five times that for non-passenger routes; e.g. payload 200 on 10 weekly
            // flights gives 200 * 0.05 * 40 = 400.
            int flights = Mathf.Min(schedule, max) * 4;
            schedule -= Mathf.Min(schedule, max);
            float per = gl.PlaneInfo[pl.model].max_payload * 0.05f * flights;
            total += (long)(r.classify == (int)PlaneClassification.Passenger ? per : per * 5);
        }
        return total;
    }

    // 부속 사업 월 수익 (호텔 : 관광객, 리무진 : 비즈니스 승객, 여행사 : 전체 승객) - 가격에 대한 수익률, 승객이 없으면 유지비 손실
    static int SubBizProfit(int u, int c)
    {
        Global gl = SceneLoader.gl;
        Global.user_airport ua = gl.UserAirport[u, c];
        Global.city_info city = gl.City[c];
        float levels = city.busi_level + city.tour_level;
        // tour_frac is the tourist share of the city's levels, with 0.5 when both are zero. Hotels
        // draw passengers * (0.5 + tour_frac), limousines passengers * (1.5 - tour_frac), and
        // travel agencies every passenger.
        float tour_frac = levels > 0 ? city.tour_level / levels : 0.5f;
        int pax = ua.passenger_num;

        ua.hotel_profit = ua.hotel > 0 ? BizProfit(city.hotel_price, pax * (0.5f + tour_frac)) : 0;
        ua.limousine_profit = ua.limousine > 0 ? BizProfit(city.limousine_price, pax * (1.5f - tour_frac)) : 0;
        ua.travel_agency_profit = ua.travel_agency > 0 ? BizProfit(city.travel_agency_price, pax) : 0;
        return ua.hotel_profit + ua.limousine_profit + ua.travel_agency_profit;
    }

    static int BizProfit(int price, float customers)
    {
        if (price <= 0) return 0;
        // Use is customers per ten units of price, capped at 1.5, and profit is price * (0.02 *
        // use - 0.005). It is negative below a use of 0.25; e.g. price 1000 with 5000 customers
        // gives use 0.5 and profit 5, and with no customers it gives -5.
        float use = Mathf.Min(1.5f, customers / (price * 10f));
        return (int)(price * (0.02f * use - 0.005f));
    }

    // 광고비, 고객 서비스 투자비의 기준 (InvestmentVC 와 같음)
    static void InvestBasics(int u, out int[] adv_basic, out int svc_basic)
    {
        Global gl = SceneLoader.gl;
        adv_basic = new int[6];
        svc_basic = 0;

        for (int j = 0; j < gl.RouteNum[u]; j++)
        {
            Global.route r = gl.Route[u][j];
            // Each route adds 12 to the continent of each end city, so 24 when both ends share a
            // continent. Each assigned plane adds max_payload / 15 to the service basis.
            adv_basic[Continent(r.city[0])] += 12;
            adv_basic[Continent(r.city[1])] += 12;
            for (int k = 0; k < 5; k++)
            {
                int p = r.plane_idx[k];
                if (p <= 0 || p >= Global.MaxUserPlaneIdx) continue;
                int pa = gl.PlaneArrayIndex[u, p];
                if (pa >= 0) svc_basic += gl.PlaneInfo[gl.Plane[u][pa].model].max_payload / 15;
            }
        }

        for (int c = 0; c < Global.CityNum; c++)
        {
            // Each city with owned slots adds 20. An owned airport adds (level + 1) * 30 to its
            // continent and (level + 1) * 20 to the service basis.
            if (gl.UserAirport[u, c].owned_slot > 0) adv_basic[Continent(c)] += 20;
            if (gl.AirportInfo[c].own == u + 1)
            {
                adv_basic[Continent(c)] += (gl.AirportInfo[c].level + 1) * 30;
                svc_basic += (gl.AirportInfo[c].level + 1) * 20;
            }
        }
    }

    static int Continent(int city)
    {
        Global gl = SceneLoader.gl;
        return gl.CountryContinent[gl.City[city].country];
    }

    // 브랜드 가치 (대륙별, 광고 투자 수준을 따라감, 진출하지 않은 대륙은 줄어듦),
    // 서비스 수준 (고객 서비스 투자와 직원 수준, 시대에 따라 오르는 업계 기준 = Route 의 cs_ratio)
    public static void CalcCompanyNameValueServiceLevel()
    {
        Global gl = SceneLoader.gl;
        // The industry standard starts at 20 on turn 0 and rises toward 110; e.g. on turn 120 it
        // is 110 - 90 * 0.9978^120, about 40.9.
        float industry = 110f - 90f * Mathf.Pow(1f - 4 * 0.00055f, gl.TurnNum);

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            int[] adv_basic;
            int svc_basic;
            InvestBasics(u, out adv_basic, out svc_basic);
            for (int c = 0; c < 6; c++)
            {
                // Brand value moves 10% of the way toward 10 + 12 per advertising level on
                // continents where the company is present, and toward 0 elsewhere; e.g. 30 with
                // target 58 becomes 32.8.
                float target = adv_basic[c] > 0 ? 10f + gl.InvestAdv[u, c] * 12f : 0f;
                gl.NameValue[u, c] += (target - gl.NameValue[u, c]) * 0.1f;
            }

            // The service target scales the industry standard by the investment level and the
            // EmployeeRate. The level moves a fifth of the gap each month.
            float service = industry * (0.55f + gl.InvestService[u] * 0.09f) * (0.9f + gl.EmployeeRate[u] * 0.05f);
            gl.ServiceLevel[u] += (service - gl.ServiceLevel[u]) * 0.2f;
        }
    }

    // 이번 달 순이익을 현금에 반영. AI 는 이익의 30% 를 보유 현금 기준 (cash_save) 에 쌓음
    public static void UpdateCompanyCash()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;
            int profit = gl.User[u].company_profit;
            gl.CompanyCash[u] += profit;
            // Only AI companies (u >= PlayerNum) with a profit set aside 30% of it in cash_save.
            // Cash itself receives the full profit or loss.
            if (u >= gl.PlayerNum && profit > 0)
                gl.User[u].cash_save += (int)(profit * 0.3f);
        }
    }

    // 기업가치 = 현금 + 비행기 가치 + 부속 사업 + 보유 공항 + 보유 연료 (ReportVC 의 항목)
    public static void UpdateCompanyValue()
    {
        Global gl = SceneLoader.gl;
        // Owned airport value by level 0..7 (the level is clamped into this range). City business
        // and tourism levels add (2 * busi + tour) * 400.
        int[] level_price = { 300000, 600000, 1000000, 1500000, 2050000, 2650000, 3400000, 4600000 };

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;

            long value = gl.CompanyCash[u];
            // Plane value, each sub-business at its city's price, owned airports and stored fuel
            // at its average price are all added to cash.
            for (int i = 0; i < gl.PlaneNum[u]; i++) value += gl.Plane[u][i].value;

            long airport = 0;
            for (int c = 0; c < Global.CityNum; c++)
            {
                Global.user_airport ua = gl.UserAirport[u, c];
                if (ua.hotel > 0) value += gl.City[c].hotel_price;
                if (ua.limousine > 0) value += gl.City[c].limousine_price;
                if (ua.travel_agency > 0) value += gl.City[c].travel_agency_price;

                if (gl.AirportInfo[c].own == u + 1)
                {
                    int level = Mathf.Clamp(gl.AirportInfo[c].level, 0, 7);
                    airport += level_price[level] + (long)((gl.City[c].busi_level * 2 + gl.City[c].tour_level) * 400);
                }
            }
            gl.User[u].airport_value = airport;

            value += airport + (long)(gl.AveFuelPrice[u] * gl.HoldingFuel[u]);
            gl.CompanyValue[u] = value;
        }
    }

    // 임금 인상 요구 : 가끔 직원이 지금 급여보다 한 단계 높은 급여를 요구. 회사가 이익을 내고 있으면 요구가 관철 (salary_basis 상승),
    // 적자면 실패. 플레이어의 급여가 요구에 못 미치면 알람 10 (불만 : Route.CalcRouteSatisfactionMinus 에서 만족도 반감)
    public static void CheckSalaryRising()
    {
        Global gl = SceneLoader.gl;

        for (int u = 0; u < gl.TotalPlayerNum; u++)
        {
            if (gl.User[u].running == 0) continue;
            Global.user usr = gl.User[u];

            // While a demand is open (salary_basis above the current rate), no new demand starts.
            // Player 0 is reminded with alarm 10 every sixth turn counted from StartTurnNum.
            if (usr.salary_basis > gl.SalaryRate[u])
            {
                if (u == 0 && (gl.TurnNum - gl.StartTurnNum) % 6 == 0)
                    Info.AddNewAlarm(10, 0, 0, 0, gl.TurnNum + 1);
                continue;
            }

            // A new demand needs a rate below 4, a 1 in 48 roll (the upper bound of Random.Range
            // is exclusive) and a profit last month. It asks for one step above the current rate.
            if (gl.SalaryRate[u] >= 4 || UnityEngine.Random.Range(0, 48) != 0) continue;
            if (usr.company_profit <= 0) continue;

            usr.salary_basis = gl.SalaryRate[u] + 1;
            if (u == 0) Info.AddNewAlarm(10, 0, 0, 0, gl.TurnNum + 1);
        }
    }

    // 파산 : 현금이 석 달 연속 마이너스인 AI 회사는 운영 중지 (노선, 비행기, 슬롯, 시설, 공항 소유 정리, 뉴스 21)
    public static void CheckBankruptcy()
    {
        Global gl = SceneLoader.gl;

        for (int u = gl.PlayerNum; u < gl.TotalPlayerNum; u++)
        {
            Global.user usr = gl.User[u];
            if (usr.running == 0) continue;
            // Bankruptcy needs current cash and both stored cash_history readings all negative.
            if (gl.CompanyCash[u] >= 0 || usr.cash_history[0] >= 0 || usr.cash_history[1] >= 0) continue;

            usr.running = 0;
            usr.mna = 0;
            // Zeroing the counts empties routes and planes without clearing the arrays, and
            // company value falls to the negative cash.
            gl.RouteNum[u] = 0;
            gl.PlaneNum[u] = 0;
            gl.CompanyValue[u] = gl.CompanyCash[u];

            for (int c = 0; c < Global.CityNum; c++)
            {
                // Owned airports are released, and every slot, facility and business the company
                // held in each city is set to zero.
                if (gl.AirportInfo[c].own == u + 1) gl.AirportInfo[c].own = 0;

                Global.user_airport ua = gl.UserAirport[u, c];
                ua.owned_slot = 0; ua.used_slot = 0; ua.request_slot = 0;
                ua.counter = 0; ua.office = 0; ua.lounge = 0;
                ua.fuel_tank = 0; ua.mnt_depot = 0; ua.warehouse = 0;
                ua.hotel = 0; ua.limousine = 0; ua.travel_agency = 0;
            }

            // News 21 carries the company index.
            Info.AddNewNews(21, u, 0, 0, gl.TurnNum + 1);
        }
    }
}
