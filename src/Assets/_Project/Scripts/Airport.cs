/*
 * Per-turn airport bookkeeping, done by static methods working on the shared SceneLoader.gl state.
 * They advance ordered expansions, tally route traffic and slot use per user and per city, and
 * track how long each airport has sat near capacity. From these they derive income, capacity,
 * runway counts and fee levels. CountUsersUsedSlot and CountAirportUsedSlot fill the used_slot
 * fields that CheckSlotNum, CheckAirportFull and UpdateAIOfficeCounter read.
 * CalcOfficeCounterUseRate fills the passenger and cargo totals that CalcAirportIncome taxes, and
 * CheckAirportFull's full_count drives the automatic upgrades in UpdateAirportInfo.
 */
using UnityEngine;

public class Airport : MonoBehaviour {
	/// <summary>
	/// Completes ordered airport expansions: each call counts order_status down by one, and an
	/// owned airport whose order has run out is upgraded when its upgrade_turn equals the next
	/// turn.
	/// </summary>
	static public void ProcessAirportBuild(){
		Global gl = SceneLoader.gl;
		
		for (int i=0; i<Global.CityNum; i++){
			if (gl.AirportInfo[i].order_status>0){
				gl.AirportInfo[i].order_status--;
			}
			// The level is clamped to 7 before any upgrade, but an upgrade below can still lift a
			// level-7 airport to 8 until the next call clamps it again.
			if (gl.AirportInfo[i].level>7) gl.AirportInfo[i].level=7;
			if (gl.AirportInfo[i].own>=0)
			if (gl.AirportInfo[i].order_status==0)
			if (gl.AirportInfo[i].upgrade_turn==gl.TurnNum+1){
				// A negative level means the airport is not open yet: it opens at level 0 without
				// touching the style. Otherwise it gains one level and takes
				// upgrade_airport_style%2, which is 0 or 1 for non-negative values.
				if (gl.AirportInfo[i].level<0) gl.AirportInfo[i].level=0;
				else{
					gl.AirportInfo[i].level++;
					gl.AirportInfo[i].airport_style = gl.AirportInfo[i].upgrade_airport_style%2;
				}
				gl.AirportInfo[i].turn=gl.TurnNum;
				int level=gl.AirportInfo[i].level;
				// Runways follow the new level here: 4 or more gives 3, 2–3 gives 2, below that 1.
				if (level>=4) gl.AirportInfo[i].runaway_num = 3;
				else if (level>=2) gl.AirportInfo[i].runaway_num = 2;
				else gl.AirportInfo[i].runaway_num = 1;
				// Capacity grows as (level+1)^1.2: level 0 gives (int)(1*2)*100 = 200, and level 3
				// gives (int)(5.28*2)*100 = 1000. Level 7 would give 2400 and is overridden to
				// 2600.
				gl.AirportInfo[i].total_slot=(int)(Mathf.Pow((float)(level+1), 1.2f)*2)*100;
				if (level==7) gl.AirportInfo[i].total_slot=2600;
				Info.AddNewAlarm(18, i, gl.City[i].country, 0, gl.TurnNum+1);
			}
		}
	}
	
	static public void CheckSubBiz(){
        Global gl = SceneLoader.gl;
		
		for (int i=0; i<gl.TotalPlayerNum; i++){
			if (gl.User[i].running==0) continue;

			for (int j=0; j<Global.CityNum; j++){
				if (gl.UserAirport[i, j].hotel==1) gl.UserAirport[i, j].hotel=1;
				if (gl.UserAirport[i, j].limousine==1) gl.UserAirport[i, j].limousine=1;
				if (gl.UserAirport[i, j].travel_agency==1) gl.UserAirport[i, j].travel_agency=1;
			}
		}
	}
	
	static public void CheckSlotNum(){
		Global gl = SceneLoader.gl;

		for (int i=0; i<gl.TotalPlayerNum; i++){
			if (gl.User[i].running==0) continue;
			
			for (int j=0; j<Global.CityNum; j++){
				// Keeps owned_slot between used_slot and used_slot+50: with 120 used, 100 owned
				// becomes 120 and 200 owned becomes 170.
				if (gl.UserAirport[i, j].owned_slot<gl.UserAirport[i, j].used_slot) gl.UserAirport[i, j].owned_slot=gl.UserAirport[i, j].used_slot;
				if (gl.UserAirport[i, j].owned_slot-gl.UserAirport[i, j].used_slot>50) gl.UserAirport[i, j].owned_slot=gl.UserAirport[i, j].used_slot+50;
			}
		}
	}

	/// <summary>
	/// Rebuilds per-city and per-user traffic totals from every running user's routes, then turns
	/// them into counter and office usage percentages. Users at index PlayerNum or above get one
	/// extra counter or office when usage passes 80.
	/// </summary>
	static public void CalcOfficeCounterUseRate(){
		Global gl = SceneLoader.gl;

		// City totals are cleared for all cities at once, because every user's routes add into
		// them below.
		for (int i=0; i<Global.CityNum; i++){
			gl.AirportInfo[i].passanger_num=0;
			gl.AirportInfo[i].cargo_ton=0;
			gl.AirportInfo[i].route_num=0;
		}

		for (int i=0; i<gl.TotalPlayerNum; i++){
			if (gl.User[i].running==0) continue;
			
			for (int j=0; j<Global.CityNum; j++){
				gl.UserAirport[i, j].passenger_num=0;
				gl.UserAirport[i, j].cargo_ton=0;
				gl.UserAirport[i, j].route_num=0;
			}

			for (int j=0; j<gl.RouteNum[i]; j++){
				// Classify 0 routes carry passengers summed over the three classes; any other
				// classify counts passenger_class[0] as cargo tons. Each route adds to both of its
				// endpoint cities.
				if (gl.Route[i][j].classify==0){
					gl.AirportInfo[gl.Route[i][j].city[0]].passanger_num+=gl.Route[i][j].passenger_class[0]+gl.Route[i][j].passenger_class[1]+gl.Route[i][j].passenger_class[2];
					gl.AirportInfo[gl.Route[i][j].city[1]].passanger_num+=gl.Route[i][j].passenger_class[0]+gl.Route[i][j].passenger_class[1]+gl.Route[i][j].passenger_class[2];
				}else{
					gl.AirportInfo[gl.Route[i][j].city[0]].cargo_ton+=gl.Route[i][j].passenger_class[0];
					gl.AirportInfo[gl.Route[i][j].city[1]].cargo_ton+=gl.Route[i][j].passenger_class[0];
				}

				if (gl.Route[i][j].classify==0){
					gl.UserAirport[i, gl.Route[i][j].city[0]].passenger_num+=gl.Route[i][j].passenger_class[0]+gl.Route[i][j].passenger_class[1]+gl.Route[i][j].passenger_class[2];
					gl.UserAirport[i, gl.Route[i][j].city[1]].passenger_num+=gl.Route[i][j].passenger_class[0]+gl.Route[i][j].passenger_class[1]+gl.Route[i][j].passenger_class[2];
				}else{
					gl.UserAirport[i, gl.Route[i][j].city[0]].cargo_ton+=gl.Route[i][j].passenger_class[0];
					gl.UserAirport[i, gl.Route[i][j].city[1]].cargo_ton+=gl.Route[i][j].passenger_class[0];
				}
				gl.UserAirport[i, gl.Route[i][j].city[0]].route_num++;
				gl.UserAirport[i, gl.Route[i][j].city[1]].route_num++;

				gl.AirportInfo[gl.Route[i][j].city[0]].route_num++;
				gl.AirportInfo[gl.Route[i][j].city[1]].route_num++;
			}

			for (int j=0; j<Global.CityNum; j++){
				if (gl.CitySelection[j]==1 && gl.AirportInfo[j].level>=0){
					if (gl.UserAirport[i, j].owned_slot>0){
						if (gl.UserAirport[i, j].counter>0){
							// Each counter handles 200 units of passenger_num per percent: 20000
							// passengers at 1 counter gives 100. A user at index PlayerNum or
							// above then gets a second counter, and usage drops to 50.
							gl.UserAirport[i, j].counter_usage=(float)gl.UserAirport[i, j].passenger_num/(200.0f*gl.UserAirport[i, j].counter);
							if (i>=gl.PlayerNum && gl.UserAirport[i, j].counter_usage>80){
                            	gl.UserAirport[i, j].counter++;
                            	gl.UserAirport[i, j].counter_usage=(float)gl.UserAirport[i, j].passenger_num/(200.0f*gl.UserAirport[i, j].counter);
                        	}
						}else gl.UserAirport[i, j].counter_usage=0;
						if (gl.UserAirport[i, j].office>0){
							// Routes weigh 5000 each in office load: 10000 passengers, no cargo
							// and 2 routes give (10000+0+10000)/(400*1) = 50 with one office.
							gl.UserAirport[i, j].office_usage=(float)(gl.UserAirport[i, j].passenger_num+gl.UserAirport[i, j].cargo_ton+gl.UserAirport[i, j].route_num*5000)/(400.0f*gl.UserAirport[i, j].office);
							if (i>=gl.PlayerNum && gl.UserAirport[i, j].office_usage>80){
                           	 gl.UserAirport[i, j].office++;
                            	gl.UserAirport[i, j].office_usage=(float)(gl.UserAirport[i, j].passenger_num+gl.UserAirport[i, j].cargo_ton+gl.UserAirport[i, j].route_num*5000)/(400.0f*gl.UserAirport[i, j].office);
                        	}
						}
					}else {
						// Without owned slots the office count is zeroed, and counter_usage keeps
						// its earlier value.
						gl.UserAirport[i, j].office=0;
					}

					// Alarms go only to user 0, with the threshold raised by its EmployeeRate: a
					// rate of 2 alarms above 90.
					if (i==0 && gl.UserAirport[i, j].counter_usage>gl.EmployeeRate[i]*5+80)
						Info.AddNewAlarm(7, j, j, 0, gl.TurnNum+1);
					if (i==0 && gl.UserAirport[i, j].office_usage>gl.EmployeeRate[i]*5+80)
						Info.AddNewAlarm(8, j, j, 0, gl.TurnNum+1);

				}else{
					// Cities outside the selection or not yet open always report zero usage.
					gl.UserAirport[i, j].counter_usage=0;
					gl.UserAirport[i, j].office_usage=0;
				}
			}
		}
	} 
	
	/// <summary>
	/// Rebuilds used_slot from scratch: each route's schedule counts at both endpoints, so a route
	/// with schedule 14 between A and B adds 14 to A and 14 to B.
	/// </summary>
	static public void CountUsersUsedSlot(){
        Global gl = SceneLoader.gl;
		
		for (int i=0; i<gl.TotalPlayerNum; i++){
			if (gl.User[i].running==0) continue;
			
			for (int j=0; j<Global.CityNum; j++) gl.UserAirport[i, j].used_slot=0;
		}
		
		for (int user=0; user<gl.TotalPlayerNum; user++){
			if (gl.User[user].running==0) continue;
			
			for (int j=0; j<gl.RouteNum[user]; j++){
				gl.UserAirport[user, gl.Route[user][j].city[0]].used_slot+=gl.Route[user][j].schedule;
				gl.UserAirport[user, gl.Route[user][j].city[1]].used_slot+=gl.Route[user][j].schedule;
			}
		}
	}
	
	static public void CountAirportUsedSlot(){
		Global gl = SceneLoader.gl;
		
		for (int i=0; i<Global.CityNum; i++) gl.AirportInfo[i].used_slot = 0;
		
		for (int i=0; i<gl.TotalPlayerNum; i++){
			if (gl.User[i].running==0) continue;
			
			for (int j=0; j<Global.CityNum; j++){
				if (gl.CitySelection[j]==1 && gl.UserAirport[i, j].owned_slot>0){
					// Pending request_slot is counted as used alongside owned_slot, so requested
					// slots already take room at the airport.
					gl.AirportInfo[j].used_slot+=gl.UserAirport[i, j].owned_slot+gl.UserAirport[i, j].request_slot;
				}
			}
		}

		for (int i=0; i<Global.CityNum; i++){
			if (gl.CitySelection[i]==1){
				// The sum is capped at total_slot, so used_slot never reports more than capacity.
				if (gl.AirportInfo[i].used_slot>gl.AirportInfo[i].total_slot) gl.AirportInfo[i].used_slot=gl.AirportInfo[i].total_slot;
			}
		}
	}
	
	static public void CheckAirportFull(){
		Global gl = SceneLoader.gl;

		for (int i=0; i<Global.CityNum; i++){
			if (gl.AirportInfo[i].own>=0 && gl.AirportInfo[i].level>=0){
				// full_count counts consecutive calls spent within 20 slots of capacity: with
				// total_slot 1000, any used_slot above 980 raises it and anything lower resets it
				// to 0.
				if (gl.AirportInfo[i].used_slot > gl.AirportInfo[i].total_slot-20) gl.AirportInfo[i].full_count++;
				else gl.AirportInfo[i].full_count = 0;
			}
        }
	}
	
	/// <summary>
	/// Works in two passes: it first sums each facility count over running users at operator-owned
	/// (own&gt;0) airports, then multiplies each sum by that airport's per-unit cost.
	/// </summary>
	static public void CalcAirportIncome(){
		Global gl = SceneLoader.gl;
		
		for (int i=0; i<Global.CityNum; i++){
			gl.AirportInfo[i].slot_income = 0;
			gl.AirportInfo[i].counter_income = 0;
			gl.AirportInfo[i].office_income = 0;
			gl.AirportInfo[i].fueltank_income = 0;
			gl.AirportInfo[i].lounge_income = 0;
			gl.AirportInfo[i].maintenance_income = 0;
			gl.AirportInfo[i].storage_income = 0;
			gl.AirportInfo[i].tax_income = 0;
		}

		for (int i=0; i<gl.TotalPlayerNum; i++){
			if (gl.User[i].running==0) continue;

			for (int j=0; j<Global.CityNum; j++){
				if (gl.CitySelection[j]==1 && gl.AirportInfo[j].own>0 && gl.UserAirport[i, j].owned_slot>0){
					gl.AirportInfo[j].slot_income += gl.UserAirport[i, j].owned_slot;
					gl.AirportInfo[j].counter_income += gl.UserAirport[i, j].counter;
					gl.AirportInfo[j].office_income += gl.UserAirport[i, j].office;
					gl.AirportInfo[j].fueltank_income += gl.UserAirport[i, j].fuel_tank;
					gl.AirportInfo[j].lounge_income += gl.UserAirport[i, j].lounge;
					gl.AirportInfo[j].maintenance_income += gl.UserAirport[i, j].mnt_depot;
					gl.AirportInfo[j].storage_income += gl.UserAirport[i, j].warehouse;
				}
			}
		}
		
		for (int i=0; i<Global.CityNum; i++){
			if (gl.CitySelection[i]==1 && gl.AirportInfo[i].own>0 && gl.AirportInfo[i].level>=0){
				gl.AirportInfo[i].slot_income=gl.AirportInfo[i].slot_income*gl.AirportInfo[i].slot_cost;
				gl.AirportInfo[i].counter_income=gl.AirportInfo[i].counter_income*gl.AirportInfo[i].counter_cost;
				gl.AirportInfo[i].office_income=gl.AirportInfo[i].office_income*gl.AirportInfo[i].office_cost;
				gl.AirportInfo[i].lounge_income=gl.AirportInfo[i].lounge_income*gl.AirportInfo[i].lounge_cost;
				gl.AirportInfo[i].maintenance_income=gl.AirportInfo[i].maintenance_income*gl.AirportInfo[i].mnt_depot_cost;
				gl.AirportInfo[i].fueltank_income=gl.AirportInfo[i].fueltank_income*gl.AirportInfo[i].fueltank_cost;
				gl.AirportInfo[i].storage_income=gl.AirportInfo[i].storage_income*gl.AirportInfo[i].warehouse_cost;

				// Tax comes from the traffic totals set in CalcOfficeCounterUseRate: 100000
				// passengers and 2000 tons give (int)(1700+170) = 1870.
				gl.AirportInfo[i].tax_income=(int)(gl.AirportInfo[i].passanger_num*0.017f+gl.AirportInfo[i].cargo_ton*0.085f);
			}
		}
	}	
	
	/// <summary>
	/// Grows busy airports, posts news about upgrades, then recomputes capacity, runways and fees
	/// for the selected cities.
	/// </summary>
	static public void UpdateAirportInfo(){
		Global gl = SceneLoader.gl;
		int count=0;
		int threshold=0;
		
		for (int i=0; i<Global.CityNum; i++){
			if (gl.CitySelection[i]==1){
				if (gl.AirportInfo[i].own==0 || gl.AirportInfo[i].own>gl.PlayerNum){
					// threshold becomes the highest full_count among selected, upgradeable
					// airports with own 0 or above PlayerNum.
					if (gl.AirportInfo[i].level<7 && gl.AirportInfo[i].full_count>threshold) threshold = gl.AirportInfo[i].full_count;
				}
			}
		}
		
		// Airports are upgraded from the longest full streak down, and only streaks of 4 or more
		// qualify: with streaks 6, 5 and 4, the 6 goes first.
		for (int j=threshold; j>3; j--){
			for (int i=0; i<Global.CityNum; i++){
				if (gl.AirportInfo[i].own==0 || gl.AirportInfo[i].own>gl.PlayerNum){
					if (gl.AirportInfo[i].full_count==j && gl.AirportInfo[i].level<7){
						gl.AirportInfo[i].level++;
						gl.AirportInfo[i].turn=gl.TurnNum;
						gl.AirportInfo[i].full_count=0;
						if (gl.AirportInfo[i].own>gl.PlayerNum){
							int investmentCost = 0;
							// Cost is keyed by the level before the upgrade: going from 3 to 4
							// takes 550000 from CompanyCash[own-1].
							switch (gl.AirportInfo[i].level-1){
							case 6: investmentCost = 1200000; break;
							case 5: investmentCost = 750000; break;
							case 4: investmentCost = 600000; break;
							case 3: investmentCost = 550000; break;
							case 2: investmentCost = 500000; break;
							case 1: investmentCost = 400000; break;
							case 0: investmentCost = 300000; break;
							}
							gl.CompanyCash[gl.AirportInfo[i].own-1]-=investmentCost;							
						}else count++;
					}
				}
				
				// count rises only for own==0 airports, so the loops stop once a third such
				// airport has been upgraded; charged upgrades never stop them.
				if (count>2) break;
			}
			if (count>2) break;
		}
		
		// Posts news for airports whose turn was stamped this turn by ProcessAirportBuild or the
		// upgrade loop above. turn is read here before the fee pass further down resets it to 0
		// for own==0 airports.
		for (int i=0; i<Global.CityNum; i++){
			if (gl.CitySelection[i]==1 && gl.AirportInfo[i].own>=0 && gl.AirportInfo[i].turn>0 &&
            gl.AirportInfo[i].turn==gl.TurnNum && gl.AirportInfo[i].level>0){
			Info.AddNewNews(14, i, 0, 0, gl.TurnNum+1);
			}
		}
		
		for (int i=0; i<Global.CityNum; i++){
			if (gl.CitySelection[i]==1 && gl.AirportInfo[i].level>=0){
				gl.AirportInfo[i].total_slot=(int)(Mathf.Pow((float)(gl.AirportInfo[i].level+1), 1.2f)*2)*100;
				if (gl.AirportInfo[i].level==7) gl.AirportInfo[i].total_slot=2600;
			}
		}
		
		for (int i=0; i<Global.CityNum; i++){
			if (gl.CitySelection[i]==1 && gl.AirportInfo[i].level>=0){
				// This pass gives 3 runways only from level 5 up.
				if (gl.AirportInfo[i].level>=5) gl.AirportInfo[i].runaway_num = 3;
				else if (gl.AirportInfo[i].level>=2) gl.AirportInfo[i].runaway_num = 2;
				else gl.AirportInfo[i].runaway_num = 1;
			}
		}
		
		for (int i=0; i<Global.CityNum; i++){
			if (gl.CitySelection[i]==1){
				// Fees treat level 7 as 6, so level 7 is priced the same as level 6.
				int level= 6;
				if (gl.AirportInfo[i].level<7) level=gl.AirportInfo[i].level;
				if (gl.AirportInfo[i].level>=-2 && gl.AirportInfo[i].own==0){
					// Fees for own==0 airports follow the level: at level 3, slot 5, office 65,
					// counter 45, lounge 15*8*3 = 360, warehouse (int)(6*7.5) = 45.
					gl.AirportInfo[i].slot_cost = level+2;
					gl.AirportInfo[i].office_cost = (level+2)*13;
					gl.AirportInfo[i].counter_cost = (level+2)*9;
					gl.AirportInfo[i].lounge_cost = (level+12)*8*3;
					gl.AirportInfo[i].warehouse_cost = (int)((level+3)*7.5f);
					gl.AirportInfo[i].turn=0;
				}
				if (gl.AirportInfo[i].level>=-2){
					gl.AirportInfo[i].fueltank_cost = (level+35)*2;
					gl.AirportInfo[i].mnt_depot_cost = (int)((level+40)*2.5f*3);
				}
				if (gl.AirportInfo[i].own>0){
					// Operator-owned airports at level -1 or -2 get the figures the level-3
					// formula gives.
					if (gl.AirportInfo[i].level==-1 || gl.AirportInfo[i].level==-2){
						gl.AirportInfo[i].slot_cost = 5;
						gl.AirportInfo[i].office_cost = 65;
						gl.AirportInfo[i].counter_cost = 45;
						gl.AirportInfo[i].lounge_cost = 360;
						gl.AirportInfo[i].warehouse_cost = 45;
					}else{
						// These caps equal the level-6 formula values (8, 104, 72, 432 and
						// (int)67.5 = 67), so operator-set fees cannot go above the top formula
						// rate.
						if (gl.AirportInfo[i].slot_cost>8) gl.AirportInfo[i].slot_cost = 8;
						if (gl.AirportInfo[i].office_cost>104) gl.AirportInfo[i].office_cost = 104;
						if (gl.AirportInfo[i].counter_cost>72) gl.AirportInfo[i].counter_cost = 72;
						if (gl.AirportInfo[i].lounge_cost>432) gl.AirportInfo[i].lounge_cost = 432;
						if (gl.AirportInfo[i].warehouse_cost>67) gl.AirportInfo[i].warehouse_cost = 67;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shrinks the facilities of users from index PlayerNum up; it reads the usage figures left by
	/// CalcOfficeCounterUseRate.
	/// </summary>
	static public void UpdateAIOfficeCounter(){
		Global gl = SceneLoader.gl;

		for (int i=gl.PlayerNum; i<gl.TotalPlayerNum; i++){
			for (int j=0; j<Global.CityNum; j++){
				// Subtracting the excess over used_slot leaves owned_slot equal to used_slot.
				gl.UserAirport[i, j].owned_slot-=(gl.UserAirport[i, j].owned_slot-gl.UserAirport[i, j].used_slot);
				gl.UserAirport[i, j].used_slot=gl.UserAirport[i, j].owned_slot;
				// Counters and offices lose at most one unit per call below 20% usage and never
				// drop below 1 this way.
				if (gl.UserAirport[i, j].counter>1 && gl.UserAirport[i, j].counter_usage<20) gl.UserAirport[i, j].counter--;
				if (gl.UserAirport[i, j].office>1 && gl.UserAirport[i, j].office_usage<20) gl.UserAirport[i, j].office--;
				// An office usage of exactly 0 means no passengers, cargo or routes, and then all
				// five facilities are zeroed.
				if (gl.UserAirport[i, j].office>0 && gl.UserAirport[i, j].office_usage==0){
					gl.UserAirport[i, j].office=0; gl.UserAirport[i, j].counter=0; gl.UserAirport[i, j].lounge=0; gl.UserAirport[i, j].mnt_depot=0; gl.UserAirport[i, j].warehouse=0;
				}
			}
		}
	}	
}
