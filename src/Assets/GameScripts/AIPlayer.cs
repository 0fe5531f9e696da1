/*
 * Runs one turn of decisions for a computer-controlled airline, reading and changing the shared
 * state in SceneLoader.gl through the helpers on Function. DoAIPlayer works through fixed stages
 * in order: it sells or replaces aging planes, adjusts the cash reserve, buys an airport, buys new
 * planes, closes weak routes, opens routes for idle planes, reprices fares, sets service cost,
 * buys ground facilities and fuel, and finally sets budgets and salary. Later stages depend on
 * earlier ones: the aging-plane flag gates buying and closing, and the per-city route count taken
 * at the start is reused throughout. Many stages run only on certain turns or after a random roll.
 */
using UnityEngine;

/// <summary>
/// Only holds the static DoAIPlayer routine; nothing shown here uses MonoBehaviour state.
/// </summary>
public class AIPlayer : MonoBehaviour 
{
	// AI Algorithm
	public static void DoAIPlayer(int user)
	{
		// A new System.Random is created on each call, and every random choice below comes from
		// it, including scan start points, the buying character and the facility rolls.
		System.Random random = new System.Random ();

		// global
		Global g = SceneLoader.gl;


		// city arrangement count
		int[] TmpCityCount = new int[Global.CityNum];
		int i;
		for (i = 0; i < Global.CityNum; i++)
			TmpCityCount [i] = 0;
		// Counts how many routes touch each city, one count per endpoint, so a route between
		// cities 3 and 7 adds 1 to both. These counts are not refreshed when routes are closed or
		// opened later in this call, so every later threshold uses the start-of-turn picture.
		for (i = 0; i < g.RouteNum [user]; i++) 
		{
			TmpCityCount [g.Route [user] [i].city [0]]++;
			TmpCityCount [g.Route [user] [i].city [1]]++;
		}

		// 현금보유를 위한 매각 로직
		for (i = 0; i < g.PlaneNum[user]; i++)
		{
			// A plane is sold only while it has under 12 turns of life left and cash exceeds
			// 70,000. The else branch stops the whole loop at the first plane that fails either
			// test, so later planes are not checked this turn.
			if (g.Plane [user] [i].lifetime_left < 12 && g.CompanyCash[user] > 70000) 
			{
				// 판매 시 취항중이었다면 기체 교체 가능 여부 확인 후 있으면 교체
				if (g.Plane[user][i].route_idx > 0)
				{
					// route_idx holds a route id rather than a position, so getRouteArrayIndex
					// converts it into the array slot used for the Route lookups below.
					int r_arr_idx = g.getRouteArrayIndex (user, g.Plane[user][i].route_idx);
					if (r_arr_idx < 0)
						UnityEngine.Debug.Log ("route_array_idx < 0");
					
					int flag_ac_buy_remove = 0;
					int route_dist = g.GetDistance (g.Route [user] [r_arr_idx].city[0], g.Route [user] [r_arr_idx].city[1]);
					int routeClass = g.Route [user] [r_arr_idx].classify;
					// The replacement must carry a similar load. The old model's max_payload is
					// divided by the candidate's; for example, 200 against 150 gives 1.33, which
					// passes the 0.5–1.5 band.
					int maxpayload = g.PlaneInfo [g.Plane [user] [i].model].max_payload;

					for (int j = 0; j < Global.PlaneModelNum; j++)
					{
						// Model index 94 is never chosen as a replacement, here or in the second
						// pass.
						if (j == 94)
							continue;
						
						// A candidate must be in production at the current turn and must fly
						// farther than the route's distance.
						if (g.PlaneInfo [j].time_production <= g.TurnNum && g.PlaneInfo [j].time_prod_end >= g.TurnNum  && g.PlaneInfo [j].flight_range > route_dist)
						{
							if((float)maxpayload / (float)g.PlaneInfo[j].max_payload >= 0.5f && (float)maxpayload / (float)g.PlaneInfo[j].max_payload <= 1.5f)
							{
								// Route class 0 takes only models with classnum above 0, and route
								// class 1 takes only models with classnum 0, so the replacement
								// fits the same kind of service.
								if ((routeClass == 0 && g.PlaneInfo [j].classnum > 0) || (routeClass == 1 && g.PlaneInfo [j].classnum == 0)) 
								{
									// Keeps a margin: with a 300,000 price, the company needs at
									// least 356,000 cash before buying.
									if (g.CompanyCash [user] >= g.PlaneInfo [j].price * 1.02f + 50000f) 
									{
										// After AddPlaneForAI, the new plane is read at the last
										// slot, PlaneNum - 1, and takes over the old plane's route
										// id. The route's first plane slot stores the plane's idx,
										// not its array position.
										Function.AddPlaneForAI (user, j, 1);
										g.Plane [user] [g.PlaneNum [user] - 1].route_idx = g.Plane [user] [i].route_idx;
										g.Route [user][r_arr_idx].plane_idx[0] = g.Plane [user] [g.PlaneNum [user] - 1].idx;
										// A stopover route uses two consecutive Route entries, so
										// the second leg at r_arr_idx + 1 gets the same plane.
										if (g.Route [user][r_arr_idx].stop_over > 0)
											g.Route [user][r_arr_idx + 1].plane_idx[0] = g.Plane [user] [g.PlaneNum [user] - 1].idx;

										// The old plane is sold for 60% of its value, and the sale
										// is also added to sellplane_income[1] before the plane is
										// removed.
										g.CompanyCash [user] += (long)(g.Plane [user] [i].value * 0.6f);
										g.User [user].sellplane_income [1] += (int)(g.Plane [user] [i].value * 0.6f);
										Function.RemovePlane (user, i);
										flag_ac_buy_remove = 1;
										// Removing the plane shifts later planes down, so i is
										// stepped back to examine the same index again. The break
										// ends the model search after the first affordable match.
										i--;
										break;
									}
								}
							}
						}
					}

					// max_payload 차이 0.3 - 3.0
					if (flag_ac_buy_remove == 0) 
					{
						// This second pass runs only when no model passed the first. The payload
						// ratio band widens to 0.3–3.0, and the cash margin drops to price * 1.01
						// + 50,000.
						for (int j = 0; j < Global.PlaneModelNum; j++)
						{
							if (j == 94)
								continue;
							
							if (g.PlaneInfo [j].time_production <= g.TurnNum && g.PlaneInfo [j].time_prod_end >= g.TurnNum && g.PlaneInfo [j].flight_range > route_dist)
							{
								if((float)maxpayload / (float)g.PlaneInfo[j].max_payload >= 0.3f && (float)maxpayload / (float)g.PlaneInfo[j].max_payload <= 3.0)
								{
									if ((routeClass == 0 && g.PlaneInfo [j].classnum > 0) || (routeClass == 1 && g.PlaneInfo [j].classnum == 0)) 
									{
										if (g.CompanyCash [user] >= g.PlaneInfo [j].price * 1.01f + 50000f) 
										{
											Function.AddPlaneForAI (user, j, 1);
											g.Plane [user] [g.PlaneNum [user] - 1].route_idx = g.Plane [user] [i].route_idx;
											g.Route [user][r_arr_idx].plane_idx[0] = g.Plane [user] [g.PlaneNum [user] - 1].idx;
											if (g.Route [user][r_arr_idx].stop_over > 0)
												g.Route [user][r_arr_idx + 1].plane_idx[0] = g.Plane [user] [g.PlaneNum [user] - 1].idx;

											g.CompanyCash [user] += (long)(g.Plane [user] [i].value * 0.6f);
											g.User [user].sellplane_income [1] += (int)(g.Plane [user] [i].value * 0.6f);
											Function.RemovePlane (user, i);
											i--;                // 교체 처리 이후 i값 1줄어듦. (다음 기체부터 검색)
											break;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// A plane with no route is sold outright, and here i is not stepped back.
					g.CompanyCash [user] += (long)(g.Plane [user] [i].value * 0.6f);  //원가의 60% 수준.
					g.User [user].sellplane_income [1] += (int)(g.Plane [user] [i].value * 0.6f);
					Function.RemovePlane (user, i);
				}
			}
			else
				break;
		}

		// 노후기체 확인
		int FlagLifetimeLeftCheck = 0;
		// Flags whether any plane is within 12 turns of its end of life. The flag blocks plane
		// buying and the travel agency and limousine purchases. It also raises the profit bar for
		// direct routes and sells the planes of closed routes.
		for (i = 0; i < g.PlaneNum[user]; i++) 
		{
			if (g.Plane [user] [i].lifetime_left < 12) 						//남은수명 1년 체크			
			{
				FlagLifetimeLeftCheck = 1;
				break;
			}
		}

		// 보유현금 < 세이브 금액 일 때 현금보유 수준을 현재보유현금까지 낮춤
		if (g.CompanyCash[user] < g.User[user].cash_save) 
			g.User[user].cash_save = (int)g.CompanyCash[user];

		// 보유현금 0 이하 0 으로 세팅
		if (g.User[user].cash_save < 0)
			g.User[user].cash_save = 0;
			
		// 지점 개설/ 공항 구매는 3턴마다 한번씩
		if(g.TurnNum %3 == 0)
		{
			// 현금보유 기준을 넘어선다면 지점, 공항 개설 및 구매 (조건 1. 200만불 및 보유현금 70만불 넘어서는 경우.)
			if(g.User[user].cash_save > 700000 || g.CompanyCash[user] > 2000000)
			{
				// 개소/구매 할 도시 모색 (보유 슬롯이 1이상이고, 점유여부 0일때, 비즈니스 레벨이 200이상 넘을 경우)
				int select_city = -1;
				// The chosen city must be selected and existing, with own == 0 at its airport,
				// while this company holds at least one slot there. Its busi_level plus tour_level
				// must exceed 200 and beat every earlier candidate.
				int select_city_weight = 200;
				for (i = 0; i < Global.CityNum; i++) 
				{
					if (g.CitySelection [i] == 1 && g.City [i].exist == 1) 
					{
						if (g.AirportInfo [i].own == 0 && g.UserAirport [user, i].owned_slot > 0) 
						{
							if (g.City [i].busi_level + g.City [i].tour_level > select_city_weight) 
							{
								select_city = i;
								select_city_weight = (int)(g.City [i].busi_level + g.City [i].tour_level);
							}
						}
					}
				}

				// With no qualifying city, nothing is bought this turn.
				if (select_city >= 0) 
				{
					int invest = 0;

					// 공항구매 비용
					int ap_level = g.AirportInfo [select_city].level;
					// The total cost is the airport price by level, plus a demand term, plus a
					// fixed 300,000 branch cost. For example, level 3 with busi_level 150 and
					// tour_level 100 costs 1,500,000 + (150*2+100)*400 + 300,000, which is
					// 1,960,000. A negative level adds no airport price.
					if (ap_level >= 7) 
						invest += 4600000;
					else if (ap_level == 6)
						invest += 3400000;
					else if (ap_level == 5)
						invest += 2650000;
					else if (ap_level == 4)
						invest += 2050000;
					else if (ap_level == 3)
						invest += 1500000;
					else if (ap_level == 2)
						invest += 1000000;
					else if (ap_level == 1)
						invest += 600000;
					else if (ap_level == 0)
						invest += 300000;

					// 비즈니스 여행자수
					invest += (int)((g.City[select_city].busi_level * 2f + g.City[select_city].tour_level) * 400f);

					// 지점비용
					invest += (300000);

					// 현금보유가 비용금액보다 많으면 구매 후 세이브머니 차감.
					if (g.CompanyCash [user] >= invest) 
					{
						// The spend is taken out of the reserve as well as cash, and the reserve
						// is floored at 0.
						g.User[user].cash_save -= invest;
						if (g.User[user].cash_save < 0)
							g.User[user].cash_save = 0;
						
						g.CompanyCash [user] -= invest;
						// own stores the company number plus one, so 0 keeps meaning unowned and
						// company 0 is stored as 1.
						g.AirportInfo [select_city].own = (int)user+1;
					}
				}
			}
		}

		

		// 기체 구매결정
		// 추가조건 : 노후기체가 없을 경우
		// 추가조건 : 기체 수 max 도달 안한 경우
		if (FlagLifetimeLeftCheck == 0 && g.PlaneNum[user] < 1990 && g.RouteNum[user] < 1490) 
		{
			// Buying continues during the first 300 turns after StartTurnNum. After that, it
			// continues only while value_history[0] exceeds value_history[12] by more than 300.
			if (g.TurnNum - g.StartTurnNum < 300 || g.User [user].value_history [0] - g.User [user].value_history [12] > 300) {
				// 기본설정 (ALL / Intermediate)
				int plane_buytype = 2;
				// The price cap rises with the turn number: 100,000 up to turn 60, then in steps
				// to 400,000 after turn 600. For example, turn 300 gives 250,000.
				int plane_maxprice = 100000;
				int plane_budget = 200000;

				// Beginner
				if (g.GameLevel == 1) {
					plane_buytype = 4;
					plane_budget = 150000;
				}
				// Expert
				else if (g.GameLevel == 2) {
					plane_buytype = 6;
					plane_budget = 100000;
				}

				// 게임 진행 기간에 따른 매입기체 tier 설정
				if (g.TurnNum > 600)
					plane_maxprice = 400000;
				else if (g.TurnNum > 480)
					plane_maxprice = 350000;
				else if (g.TurnNum > 360)
					plane_maxprice = 300000;
				else if (g.TurnNum > 240)
					plane_maxprice = 250000;
				else if (g.TurnNum > 120)
					plane_maxprice = 200000;
				else if (g.TurnNum > 60)
					plane_maxprice = 150000;

				int new_character;
				// After turn 60, an AI with ai_character 1 has a one-in-four chance to buy small
				// models: classnum 0 and max_payload under 133. Otherwise it looks for models with
				// classnum above 0 and range over 2,700.
				if (g.TurnNum > 60 && g.User [user].ai_character == 1 && random.Next (0, 4) == 0)
					new_character = 1;
				else
					new_character = 0;

				// const add plane check
				int addFlagSuccessfulBought = 0;
				
				// The scan starts at a random model and wraps around, so each model is tried at
				// most once, and model 94 is skipped. The first model that passes every test ends
				// the scan, whether or not any copy could be afforded.
				int new_ac_model = random.Next (0, Global.PlaneModelNum);
				for (i = 0; i < Global.PlaneModelNum; i++) {
					if (new_ac_model != 94 && g.PlaneInfo [new_ac_model].time_production <= g.TurnNum && g.PlaneInfo [new_ac_model].time_prod_end >= g.TurnNum && g.PlaneInfo [new_ac_model].price < plane_maxprice) {
						
						if ((new_character == 0 && g.PlaneInfo [new_ac_model].classnum > 0 && g.PlaneInfo [new_ac_model].flight_range > 2700)
							|| (new_character == 1 && g.PlaneInfo [new_ac_model].classnum == 0 && g.PlaneInfo [new_ac_model].max_payload < 133)) {
							for (int j = 0; j < plane_buytype; j++) {

								// 보유현금 - 현금보유기준 >= 기체구매비용 * 1.1
								if (g.CompanyCash [user] - g.User [user].cash_save >= g.PlaneInfo [new_ac_model].price * 1.1f) {
									Function.AddPlaneForAI (user, new_ac_model, 0);
								} else {
									addFlagSuccessfulBought = 1;
									break;
								}
							}
							addFlagSuccessfulBought = 1;
							break;
						}
					}
					new_ac_model = (new_ac_model + 1) % Global.PlaneModelNum;
					if (addFlagSuccessfulBought == 1)
						break;
				}

			}
		}

		// Route
		// 노선중단, 매 12턴 중 1, 6틱
		if (g.TurnNum % 12 == 1 || g.TurnNum % 12 == 6) {

			// 상시 항공기를 사지 않을 때 중단조건을 강화된 조건으로 체크
			int global_routestop_low_profit;
			// Closing runs on turns 1 and 6 of each 12. When aging planes exist, a direct route
			// needs profit[0] of at least 1,500 instead of 800 to survive.
			if (FlagLifetimeLeftCheck == 1)
				global_routestop_low_profit = 1500;
			else
				global_routestop_low_profit = 800;
			
			// Iterates backwards because closing a route shifts later entries down through
			// CopyRouteData. Indices below i are unaffected, so the scan stays valid.
			for (i = g.RouteNum [user] - 1; i >= 0; i--) 
			{
				// Direct Routestop logic
				if (g.Route [user] [i].stop_over == 0) 
				{
					// A direct route closes once it is more than 6 turns old with low profit[0],
					// or at any age when it has no first plane.
					if ((g.Route [user] [i].start_turn + 6 < g.TurnNum && g.Route [user] [i].profit[0] < global_routestop_low_profit) || g.Route [user] [i].plane_idx [0] == -1)
					{
						// Each route holds up to five plane ids, and each is resolved to its
						// current array slot and detached. When aging planes exist, those planes
						// are also sold at full value, unlike the 60% in the sell loop above.
						for (int j = 0; j < 5; j++) {
							if (g.Route [user] [i].plane_idx [j] > -1) {
								int p_arr_idx = g.getPlaneArrayIndex (user, g.Route [user] [i].plane_idx [j]);

								g.Plane [user] [p_arr_idx].route_idx = -1;

								if (FlagLifetimeLeftCheck == 1)
								{
									g.CompanyCash [user] += g.Plane [user] [p_arr_idx].value;
									g.User [user].sellplane_income [1] += g.Plane [user] [p_arr_idx].value;
									Function.RemovePlane (user, p_arr_idx);
								}
							}
						}

						// Slots held at both endpoint airports are released by the route's
						// schedule count.
						g.UserAirport [user, g.Route [user] [i].city [0]].owned_slot -= g.Route [user] [i].schedule;
						g.UserAirport [user, g.Route [user] [i].city [1]].owned_slot -= g.Route [user] [i].schedule;

						// Later routes move down one place and RouteNum shrinks.
						for (int j = i; j < g.RouteNum [user] - 1; j++) 
						{
							g.CopyRouteData (user, j, j + 1);
							g.CopyRoutePreData (user, j, j + 1);
						}
						g.RouteNum [user]--;
					}
				} 

				// Stopover Routestop logic
				else if (g.Route [user] [i].stop_over == 1) 
				{
					// A stopover route occupies entries i and i+1. It closes after 12 turns when
					// the two legs' profit[0] sum to under 3,000, or when it has no first plane.
					// Only the planes listed on entry i are detached.
					if ((g.Route [user] [i].start_turn + 12 < g.TurnNum && g.Route [user] [i].profit[0] + g.Route [user] [i + 1].profit[0] < 3000) || g.Route [user] [i].plane_idx [0] == -1)
					{
						for (int j = 0; j < 5; j++) {
							if (g.Route [user] [i].plane_idx [j] > -1) {
								int p_arr_idx = g.getPlaneArrayIndex (user, g.Route [user] [i].plane_idx [j]);

								g.Plane [user] [p_arr_idx].route_idx = -1;

								if (FlagLifetimeLeftCheck == 1)
								{
									g.CompanyCash [user] += g.Plane [user] [p_arr_idx].value;
									g.User [user].sellplane_income [1] += g.Plane [user] [p_arr_idx].value;
									Function.RemovePlane (user, p_arr_idx);
								}
							}
						}

						// Both legs release their slots, and later routes move down two places.
						int route_count = 2;
						int[] route_index = new int[2];
						route_index[0] = i;
						route_index[1] = i+1;
						for (int j = 0; j < route_count; j++) 
						{
							g.UserAirport [user, g.Route [user] [route_index[j]].city [0]].owned_slot -= g.Route [user] [route_index[j]].schedule;
							g.UserAirport [user, g.Route [user] [route_index[j]].city [1]].owned_slot -= g.Route [user] [route_index[j]].schedule;
						}

						for (int j = i; j < g.RouteNum [user] - route_count; j++) 
						{
							g.CopyRouteData (user, j, j + route_count);
							g.CopyRoutePreData (user, j, j + route_count);
						}
						g.RouteNum [user] -= 2;
					}
				}
			}
		}

		// 노선취항
		int[] rt_city = new int[3];
		int city_idx;
		int ap_target;
		int city_weight, base_weight, dist_treshold;
		// base_weight caps how many eligible cities each destination scan inspects: 20% of
		// selected cities normally, 40% at GameLevel 1 and 70% at 2, or all of them for long-range
		// planes. For example, 50 cities at level 0 gives 10. dist_treshold is the route count at
		// which the main city stops being the automatic origin: 8, 12 or 16.
		base_weight = (int)(g.SelectedCityNum * 0.2f);
		dist_treshold = 8;
		if (g.GameLevel == 1)
		{
			dist_treshold = 12;
			base_weight = (int)(g.SelectedCityNum * 0.4f);
		}
		else if (g.GameLevel == 2)
		{
			dist_treshold = 16;
			base_weight = (int)(g.SelectedCityNum * 0.7f);
		}
		int base_weight_lv = base_weight;
		// Each idle plane may open one route. It must have more than 12 turns of life, no route
		// and order_status 0. flag_sr picks the company_num counter, and for classnum 0 planes it
		// limits scoring to busi_level.
		for (int j = 0; j < g.PlaneNum [user]; j++) 
		{
			if (g.RouteNum [user] >= 1495)
				break;
			if (g.Plane [user] [j].lifetime_left <= 12 || g.Plane [user] [j].route_idx != -1 || g.Plane [user] [j].order_status != 0)
				continue;
			
			int flag_sr; // short route study
			if (g.PlaneInfo [g.Plane [user] [j].model].classnum == 0)
				flag_sr = 1;
			else
				flag_sr = 0;
			
			base_weight = base_weight_lv;
			int flag_lr;
			// Planes with classes and a range of at least 9,800 take the stopover path and may
			// scan every selected city.
			if (flag_sr == 0 && g.PlaneInfo [g.Plane [user] [j].model].flight_range >= 9800) 
			{
				flag_lr = 1;
				base_weight = g.SelectedCityNum;
			} 
			else
				flag_lr = 0;
			// 출발지점 선택
			if (TmpCityCount [g.MainCity [user]] < dist_treshold)
				rt_city [0] = g.MainCity [user];
			else {
				// When the main city already has enough routes, the origin is the best-scored
				// selected city with more than 25 free slots and 2 to dist_treshold*3 - 1 routes,
				// for example 2 to 23 at threshold 8. If none qualifies, cities with exactly one
				// route are tried.
				city_weight = 0;
				rt_city [0] = -1;
				// 성공확률 확보 위해 global 공항배치수 2~ (dist_treshold * 3-1) 의 공항중 후보선정 및 weight 계산
				for (int k = 0; k < Global.CityNum; k++) {
					if (g.CitySelection [k] == 1 && g.City [k].exist == 1) {
						if (flag_sr == 0)
							ap_target = (int)(g.City[k].busi_level + g.City[k].tour_level);
						else
							ap_target = (int)(g.City[k].busi_level);

						if (g.AirportInfo [k].total_slot - g.AirportInfo [k].used_slot > 25
							&& TmpCityCount [k] > 1 && TmpCityCount [k] < dist_treshold * 3 && ap_target > city_weight) 
						{
							rt_city [0] = k;
							city_weight = ap_target;
						}
					}
				}

				// 성공확률 확보 위해 global 공항배치수 sum = 1 (1대 도시) -> 후보선정 및 weight 계산
				if (rt_city [0] < 0) {
					for (int k = 0; k < Global.CityNum; k++) {
						if (g.CitySelection [k] == 1 && g.City [k].exist == 1) {
							if (flag_sr == 0)
								ap_target = (int)(g.City[k].busi_level + g.City[k].tour_level);
							else
								ap_target = (int)(g.City[k].busi_level);

							if (g.AirportInfo [k].total_slot - g.AirportInfo [k].used_slot > 25
								&& TmpCityCount [k] == 1 && ap_target > city_weight) 
							{
								rt_city [0] = k;
								city_weight = ap_target;
							}
						}
					}
				}
			}
			// Without an origin, the plane stays idle this turn.
			if (rt_city [0] < 0)
				continue;
			// 노선지점 선택 및 선정
			//////////// SHORT ROUTE STUDY
			if (flag_lr == 0) 
			{
				// The destination scan starts at a random city and wraps. Only cities where fewer
				// than 3 companies fly the pair in this class count toward base_weight, so the
				// scan stops after that many or after one full lap.
				city_idx = random.Next (0, Global.CityNum);
				int city_cnt = 0;
				city_weight = 0;
				rt_city [1] = -1;
				for (int k = 0; k < Global.CityNum; k++) 
				{
					if (g.CitySelection [city_idx] == 1 && g.City [city_idx].exist == 1 && city_idx != rt_city [0] && 
						g.RouteSum [ rt_city[0] , city_idx].company_num[flag_sr] < 3
					) 
					{
						// 취항여부 확인
						if (Function.CheckRouteInTwoCity (user, rt_city [0], city_idx, flag_sr) == 0) 
						{
							// 거리, 슬롯 여유수 확인 -> 도착지점 비즈니스 레벨 -> 가중치 계산
							int dist = g.GetDistance (rt_city [0], city_idx);
							// The destination must be farther than min_dist, within the plane's
							// range, and have more free slots than the pair's max schedule at this
							// plane's speed. min_dist is 200, or 40% of the range above 7,000, for
							// example 3,200 for an 8,000-range plane.
							int max_sch = g.GetMaxSchedule (rt_city [0], city_idx, g.Plane [user] [j].speed);

							// max_sch : 출발공항-도착공항의 최대슬롯수
							int min_dist = 200;
							if (g.Plane [user] [j].flight_range > 7000)
								min_dist = (int)(g.Plane [user] [j].flight_range * 0.4f);

							if (dist > min_dist && g.Plane [user] [j].flight_range >= dist && g.AirportInfo [city_idx].total_slot - g.AirportInfo [city_idx].used_slot > max_sch) 
							{
								if (flag_sr == 0)
									ap_target = (int)(g.City[city_idx].busi_level + g.City[city_idx].tour_level);
								else
									ap_target = (int)(g.City[city_idx].busi_level);
								
								// Distance adds to the score: a 3,000 distance adds 60 to the
								// level sum.
								ap_target += (int)(dist * 0.02f);
								
								if (ap_target > city_weight) 
								{
									rt_city [1] = city_idx;
									city_weight = ap_target;
								}
							}
						}
						city_cnt++;
						if (city_cnt >= base_weight)
							break;
					}
					city_idx = (city_idx + 1) % Global.CityNum;
				}
				if (rt_city [1] >= 0) 
				{
					// The pair's company count is raised in both directions, matching the
					// per-direction checks above.
					Function.AddNewRoute (user, flag_sr, rt_city, j);
					
					g.RouteSum [rt_city [0], rt_city [1]].company_num [flag_sr]++;
					g.RouteSum [rt_city [1], rt_city [0]].company_num [flag_sr]++;
				}
			} 
			//////////// LONG ROUTE STDDY
			else 
			{
				// 후보지 검색 : 슬롯 10초과 지점 중 거리가 7000초과인 도시, 비즈니스레벨 높은 도시 구함
				city_idx = random.Next (0, Global.CityNum);
				// First leg: a city over 7,000 away, within range and with more than 10 free
				// slots, scored by busi_level plus tour_level only. The chosen leg's distance is
				// kept for the second-leg test.
				int city_cnt = 0;
				int city_inrange_dist = 0;
				city_weight = 0;
				rt_city [1] = -1;
				int sld_treshold = 10;

				for (int k = 0; k < Global.CityNum; k++) 
				{
					if (g.CitySelection [city_idx] == 1 && g.City [city_idx].exist == 1 && city_idx != rt_city [0] && 
					    g.RouteSum [ rt_city[0] , city_idx].company_num[flag_sr] < 3
					) {
						if (Function.CheckRouteInTwoCity (user, rt_city [0], city_idx, flag_sr) == 0) {
							int dist = g.GetDistance (rt_city [0], city_idx);
							dist = g.GetDistance (rt_city [0], city_idx);
							int min_dist = 7000;
							if (dist > min_dist && g.Plane [user] [j].flight_range >= dist && g.AirportInfo [city_idx].total_slot - g.AirportInfo [city_idx].used_slot > sld_treshold) {
								ap_target = (int)(g.City[city_idx].busi_level + g.City[city_idx].tour_level);
								
								if (ap_target > city_weight) {
									rt_city [1] = city_idx;
									city_weight = ap_target;
									city_inrange_dist = dist;
								}
							}
						}
						city_cnt++;
						if (city_cnt >= base_weight)
							break;
					}
					city_idx = (city_idx + 1) % Global.CityNum;
				}

				// 첫번째 설정지점 없으면 패스
				if (rt_city [1] < 0)
					continue;

				// 후보지 검색2 : 슬롯 10초과 지점 중 1번째 지점에서 500초과 떨어진 지점, 합산거리 13000이상, 출발지~후보지 10000이상, 출발지~1번째지점 > 1,2번째지점 거리 탐색
				city_idx = random.Next (0, Global.CityNum);
				// Second leg from the first stop: it must be over 500 long and within range. For
				// example, a 7,500 first leg and a 6,000 second leg give 13,500 in total. The
				// origin must then be at least 10,000 from the final city and farther from it than
				// either leg.
				city_cnt = 0;
				city_weight = 0;
				rt_city [2] = -1;

				for (int k = 0; k < Global.CityNum; k++) 
				{
					if (g.CitySelection [city_idx] == 1 && g.City [city_idx].exist == 1 && city_idx != rt_city [0] && city_idx != rt_city[1] && 
					    g.RouteSum [ rt_city[1] , city_idx].company_num[flag_sr] < 3
					) 
					{
						// 취항여부 확인
						if (Function.CheckRouteInTwoCity (user, rt_city [1], city_idx, flag_sr) == 0) 
						{
							int dist_bf = g.GetDistance (rt_city [1], city_idx);
							int dist_new = g.GetDistance (rt_city [0], city_idx);
							int min_dist_bf = 500;
							if (dist_bf > min_dist_bf && g.Plane [user] [j].flight_range >= dist_bf && city_inrange_dist + dist_bf >= 13000 && dist_new >= 10000 && dist_new > city_inrange_dist && dist_new > dist_bf && 
							    g.AirportInfo [city_idx].total_slot - g.AirportInfo [city_idx].used_slot > sld_treshold) 
							{
								ap_target = (int)(g.City[city_idx].busi_level + g.City[city_idx].tour_level);

								if (ap_target > city_weight) 
								{
									rt_city [2] = city_idx;
									city_weight = ap_target;
								}
							}
						}
						city_cnt++;
						if (city_cnt >= base_weight)
							break;
					}
					city_idx = (city_idx + 1) % Global.CityNum;
				}

				// 최종설정지점 없으면 PASS
				if (rt_city [1] >= 0 && rt_city [2] >= 0) 
				{
					// The stopover route is added with class 0, and both legs' pair counts rise in
					// both directions.
					Function.AddNewStopoverRoute (user, 0, rt_city, j);

					g.RouteSum [rt_city [0], rt_city [1]].company_num [flag_sr]++;
					g.RouteSum [rt_city [1], rt_city [0]].company_num [flag_sr]++;
					g.RouteSum [rt_city [1], rt_city [2]].company_num [flag_sr]++;
					g.RouteSum [rt_city [2], rt_city [1]].company_num [flag_sr]++;
				}
			} 
		}

		// 운임 설정
		float ppl_thr_mul;          // 낮을 때 인원감소조건, 과하게 높을 때 운임조정하여 정리해주는 가중치
		// ppl_thr_mul is the fare floor as a share of the class fare: 1 at level 0, 0.85 at level
		// 1, and 0.7 for any other level.
		if (g.GameLevel == 0)
			ppl_thr_mul = 1;		//Normal
		else if (g.GameLevel == 1)
			ppl_thr_mul = 0.85f;	//Beginner(Easy)
		else
			ppl_thr_mul = 0.7f;		//Expert(Hard)

		// The three seat classes are priced at 1, 2.5 and 5 times the basic fare.
		// fare_setting_basis holds one factor per turn of a 12-turn cycle: the current factor
		// normalizes occupancy, and the next turn's factor scales the posted fare.
		float[] fare_change_rate = {1, 2.5f, 5f};
		float[] fare_setting_basis = {1.3f, 1, 0.9f, 0.85f, 0.8f, 0.9f, 1, 1.25f, 1.3f, 1, 0.9f, 0.85f};
		for (i = 0; i < g.RouteNum[user]; i++)
		{
			// 스케줄이 있는 상태만 운임체크
			if(g.Route[user][i].schedule > 0)
			{
				// 클래스별 노선 운임 체크
				int rt_class = g.Route[user][i].classify;
				int basis_fare = g.GetBasicFare(g.Route[user][i].city[0], g.Route[user][i].city[1], rt_class);
				for(int j = 0; j < 3; j++)
				{
					if(g.Route[user][i].total_seat[j] > 0)
					{
						float basis_fare_j = basis_fare * fare_change_rate[j];
						float occ_rate = 100f;
						// Occupancy is divided by this turn's factor, so 45% at a factor of 1.3
						// reads as about 34.6%. At 100 or more, occ_rate stays 100.
						if(g.Route[user][i].occupancy_class[j] < 100)
							occ_rate = g.Route[user][i].occupancy_class[j] / fare_setting_basis[g.TurnNum % 12];

						// 노선개설 초기 운임책정
						if (g.Route [user][i].start_turn + 1 == g.TurnNum) {
							// On the turn after opening, the base fare starts at 1.0 to 1.3 times
							// the class fare depending on occupancy. At 50% or more, it is left
							// unchanged.
							if (occ_rate < 20f)
								g.Route [user][i].fare_base [j] = (int)(basis_fare_j * 1f);
							else if (occ_rate < 30f)
								g.Route [user][i].fare_base [j] = (int)(basis_fare_j * 1.1f);
							else if (occ_rate < 40f)
								g.Route [user][i].fare_base [j] = (int)(basis_fare_j * 1.2f);
							else if (occ_rate < 50f)
								g.Route [user][i].fare_base [j] = (int)(basis_fare_j * 1.3f);
						} 
						// 운임조정
						else if (g.Route [user][i].start_turn + 5 < g.TurnNum) {
							// After five turns, the base fare moves by 10% of the class fare per
							// turn: up above 90% occupancy, down below 70%.
							if (occ_rate > 90f)
								g.Route [user][i].fare_base [j] += (int)(basis_fare_j * 0.1f);
							else if (occ_rate < 70f)
								g.Route [user][i].fare_base [j] -= (int)(basis_fare_j * 0.1f);
						}
							
						// The posted fare applies 60% of the next turn's factor deviation, so a
						// factor of 1.25 gives 1.15 times the base fare and 0.8 gives 0.88. At 90%
						// occupancy or more, only increases are applied.
						if (occ_rate < 90f) {
							g.Route [user][i].fare [j] = (int)(g.Route [user][i].fare_base [j] * ((fare_setting_basis [(g.TurnNum + 1) % 12] - 1f) * 0.6f + 1f));
						} else if (fare_setting_basis [(g.TurnNum + 1) % 12] - 1f > 0f) {
							g.Route [user][i].fare [j] = (int)(g.Route [user][i].fare_base [j] * ((fare_setting_basis [(g.TurnNum + 1) % 12] - 1f) * 0.6f + 1f));
						} else
							g.Route [user] [i].fare [j] = g.Route [user] [i].fare_base [j];

						// Final clamp: at level 0 with a class fare of 1,000, the fare stays
						// between 1,000 and 1,600.
						if (g.Route [user] [i].fare [j] < ppl_thr_mul * basis_fare_j)
							g.Route [user] [i].fare [j] = (int)(ppl_thr_mul * basis_fare_j);
						else if (g.Route [user] [i].fare [j] > basis_fare_j * 1.6f)
							g.Route [user] [i].fare [j] = (int)(1.6f * basis_fare_j);
					}
				}
			}
			
		}

		// 노선서비스레벨 관리 -> 주기를 6개월로 확대
		if (g.TurnNum % 12 == 1 || g.TurnNum % 12 == 6) 
		{
			for (i = 0; i < g.RouteNum [user]; i++) 
			{
				// Service is recalculated only for class 0 routes that have flights and are more
				// than 7 turns old.
				if (g.Route[user][i].classify == 0 && g.Route[user][i].schedule > 0 && g.Route[user][i].start_turn + 7 < g.TurnNum) 
				{
					// Service recal with ROUTE PSG normalize_v2 (v1.0.4f)
					int dist = g.GetDistance (g.Route[user][i].city[0], g.Route[user][i].city[1]);
					// dist_rate grows with distance up to 1, so 6,000 gives 0.51. max_base_cost is
					// 60, 40 or 20 at levels 0, 1 and 2.
					float dist_rate = Mathf.Min((dist / 12000f) + 0.01f, 1f);

					int max_base_cost = (3 - g.GameLevel) * 20;
					// serv_adj is 1 when the GetRoutePassenger figure is 70 or less, and falls
					// toward 0 as it nears 100. For example, 80 gives 20/30; with the numbers
					// above at level 0, the cost is (int)(60*0.51*0.667) = 20 and the level about
					// 66.7.
					float serv_adj = Mathf.Min(100 - Function.GetRoutePassenger (true, g.Route [user] [i].passenger[0]), 30) / 30f;

					g.Route[user][i].service_cost = (int)(max_base_cost * dist_rate * serv_adj);

					g.Route[user][i].service_level = 100f * serv_adj;

					// Routes with a figure under 50 are written to the Unity log.
					if( Function.GetRoutePassenger (true, g.Route [user] [i].passenger[0]) < 50 )
					{	
						UnityEngine.Debug.Log ("[" + g.CompanyName[user] + "/" + g.City[g.Route[user][i].city[0]].name + "-" + g.City[g.Route[user][i].city[1]].name + "]Service Log : " + Function.GetRoutePassenger (true, g.Route [user] [i].passenger[0]));
						UnityEngine.Debug.Log ("Cost/Level/Distance/distance_rate/max_cost : " + g.Route[user][i].service_cost + " / " + g.Route[user][i].service_level + " / " + dist + " / " + dist_rate + " / " + max_base_cost);
					}
				}
			}
		}
			

		// limousine/travel agency
		if (g.TurnNum % 3 == 1 && FlagLifetimeLeftCheck == 0 && g.RouteNum [user] > 12 && random.Next (0, 4) == 0) 
		{
			// A facility is bought on every third turn with remainder 1, with no aging planes,
			// more than 12 routes and a one-in-four roll. Scanning from a random city, the first
			// selected city with over 6 routes gets a travel agency if affordable above the
			// reserve, else a limousine; any purchase ends the scan.
			city_idx = random.Next (0, Global.CityNum);
			for (i = 0; i < Global.CityNum; i++)
			{
				if (g.CitySelection [city_idx] == 1 && g.City [city_idx].exist == 1 && TmpCityCount[city_idx] > 6) 
				{
					if (g.UserAirport [user, city_idx].travel_agency == 0 && g.CompanyCash [user] - g.User [user].cash_save > g.City[city_idx].travel_agency_price) 
					{
						g.UserAirport [user, city_idx].travel_agency = 1;
						g.CompanyCash [user] -= g.City[city_idx].travel_agency_price;
						break;
					}
					if (g.UserAirport [user, city_idx].limousine == 0 && g.CompanyCash [user] - g.User [user].cash_save > g.City[city_idx].limousine_price) 
					{
						g.UserAirport [user, city_idx].limousine = 1;
						g.CompanyCash [user] -= g.City[city_idx].limousine_price;
						break;
					}
				}
				city_idx = (city_idx + 1) % Global.CityNum;
			}
		}

		// fuel tank
		int tmp_ffsum = 0;
		// Sums the fuel tanks owned across selected cities.
		for (i = 0; i < Global.CityNum; i++) 
		{
			if (g.CitySelection [i] == 1 && g.City [i].exist == 1) 
			{
				tmp_ffsum += g.UserAirport [user, i].fuel_tank;
			}
		}
		// One time in three, if consumption (doubled at level 0) exceeds 40 per tank owned, one
		// tank is added. It goes to the first city with a route, from a random start, that has
		// fewer than 3 tanks.
		if (random.Next(0, 3) == 0) 
		{
			int fuel_consumption_mul = 2;
			if (g.GameLevel == 2)
				fuel_consumption_mul = 1;
			else if (g.GameLevel == 1)
				fuel_consumption_mul = 1;

			// 1Rt 1일 평균연료 소비량 40 ton 기준임
			if (g.User [user].fuel_consumption * fuel_consumption_mul > 40 * tmp_ffsum) 
			{
				city_idx = random.Next (0, Global.CityNum);
				for (i = 0; i < Global.CityNum; i++) {
					// 보유 연료탱크수 궁극적으로 3까지
					if (TmpCityCount [city_idx] > 0 && g.UserAirport [user, city_idx].fuel_tank < 3) {
						g.UserAirport [user, city_idx].fuel_tank++;
						break;
					}
					city_idx = (city_idx + 1) % Global.CityNum;
				}
			}
		}

		// fuel cost modification
		if (tmp_ffsum > 0 && g.HoldingFuel [user] < Global.FuelCapacityPerTank * tmp_ffsum * 0.5f)
		{
			// When stock is under half of total capacity, it is topped up to full. The new average
			// weights old stock at the old average and added fuel at 80% of the market price; the
			// denominator reduces to full capacity. Cash pays 80%, 70% or 60% of the market price
			// by level.
			g.AveFuelPrice [user] = (int)((g.AveFuelPrice [user] * g.HoldingFuel [user] + g.FuelPrice * 0.8f * (Global.FuelCapacityPerTank * tmp_ffsum - g.HoldingFuel [user]) ) / 
				(g.HoldingFuel [user] + (Global.FuelCapacityPerTank * tmp_ffsum - g.HoldingFuel [user])) );

			if (g.GameLevel == 0)
				g.CompanyCash [user] -= (long)((Global.FuelCapacityPerTank * tmp_ffsum - g.HoldingFuel [user]) * g.FuelPrice * 0.8f);
			else if (g.GameLevel == 1)
				g.CompanyCash [user] -= (long)((Global.FuelCapacityPerTank * tmp_ffsum - g.HoldingFuel [user]) * g.FuelPrice * 0.7f);
			else if (g.GameLevel == 2)
				g.CompanyCash [user] -= (long)((Global.FuelCapacityPerTank * tmp_ffsum - g.HoldingFuel [user]) * g.FuelPrice * 0.6f);
		
			g.HoldingFuel [user] = Global.FuelCapacityPerTank * tmp_ffsum;
		}

		// 정비창고설치
		// 로비설치
		if (g.GameLevel > 0) 
		{
			// From GameLevel 1 up, a maintenance depot goes to the first city, from a random
			// start, with more than 7 routes (5 at level 2). A lounge goes to one with more than
			// 10 routes (7 at level 2), with at most one of each per turn.
			int mnt_depot_threshold = 7;
			int lounge_threshold = 10;
			if (g.GameLevel == 2)
			{
				mnt_depot_threshold = 5;
				lounge_threshold = 7;
			}

			city_idx = random.Next(0, Global.CityNum);
			for (i = 0; i < Global.CityNum; i++) 
			{
				if (TmpCityCount [city_idx] > mnt_depot_threshold && g.UserAirport [user, city_idx].mnt_depot < 1) 
				{
					g.UserAirport [user, city_idx].mnt_depot = 1;
					break;
				}
				city_idx = (city_idx + 1) % Global.CityNum;
			}
			
			city_idx = random.Next(0, Global.CityNum);
			for (i = 0; i < Global.CityNum; i++) 
			{
				if (TmpCityCount [city_idx] > lounge_threshold && g.UserAirport [user, city_idx].lounge < 1) 
				{
					g.UserAirport [user, city_idx].lounge = 1;
					break;
				}
				city_idx = (city_idx + 1) % Global.CityNum;
			}
		}
		// InvestAdv, InvestService - 예산조정
		if (g.GameLevel == 0) 
		{
			// Advertising in all six slots and service spending are set to 3 at level 0 and 4
			// otherwise. Each is then cut to 2 where the matching NameValue or ServiceLevel is
			// above 90.
			for (i = 0; i < 6; i++)
				g.InvestAdv[user, i] = 3;
			g.InvestService [user] = 3;
		} 
		else 
		{
			for (i = 0; i < 6; i++)
				g.InvestAdv[user, i] = 4;
			g.InvestService [user] = 4;
		}

		for (i = 0; i < 6; i++) 
		{
			if (g.NameValue [user, i] > 90)
				g.InvestAdv [user, i] = 2;
		}
		if (g.ServiceLevel [user] > 90)
			g.InvestService [user] = 2;		
		
		// Salary update
		if (g.GameLevel == 0)
		{
			// EmployeeRate is 1 only at level 0, and the salary rate follows the company's
			// salary_basis.
			g.EmployeeRate[user] = 1;
		}
		else
			g.EmployeeRate[user] = 0;
		g.SalaryRate [user] = g.User [user].salary_basis;
	}
}
