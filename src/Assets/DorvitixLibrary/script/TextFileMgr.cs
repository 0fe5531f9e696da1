/*
 * Saves the whole game state held in the shared Global object (SceneLoader.gl) to numbered slot
 * files under Application.persistentDataPath, and restores it. SaveGameSlot turns every field into
 * one backtick-separated string that starts with a version key. It passes that string through
 * TGEncode.Encode, base64-decodes the result and writes the bytes. LoadGameSlot undoes each step
 * and parses the fields back in the same order with a running index, so the two methods must stay
 * in lockstep field for field. CheckFileSaved decodes only the start of a file to read the slot
 * header, and CheckFileExist and DeleteGameSlot act on the same per-slot path.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System;

using UnityEngine;
using System.Security.Cryptography;
using TGlib;


/// <summary>
/// Holds only static methods and no instance state; each method reads or writes SceneLoader.gl
/// directly, so that object must exist before any of them is called.
/// </summary>
public class TextFileMgr : MonoBehaviour
{
	/// <summary>
	/// Returns false when creating or writing the slot file throws, and true otherwise; File.Create
	/// truncates an existing file, so saving to a used slot replaces its contents.
	/// </summary>
	public static bool SaveGameSlot(int slot)
	{	
		Global gl = SceneLoader.gl;
		
		StringBuilder builder = new StringBuilder();

		// The save time is stored into gl before it is written, so the in-memory slot time matches
		// the header on disk.
		gl.GameSlotTime = System.DateTime.Now;
		// Version key, written without a leading separator. LoadGameSlot accepts any key of 100 or
		// more and reads the depreciation fields only when the key is above 100, so a change to
		// the field layout needs a new key and a matching branch on load.
		builder.Append("110");
		// These four values come straight after the key because CheckFileSaved decodes only the
		// first 200 bytes and reads exactly key, time, turn, level and first company name from
		// them; they must still fall within that range after encoding.
		AppendData (builder, gl.GameSlotTime);
		AppendData (builder, gl.TurnNum);
		AppendData (builder, gl.GameLevel);
		// CompanyName[0] is written here and again at the start of the first player's block; load
		// reads both copies, the later one last.
		AppendData (builder, gl.CompanyName[0]);
		
		Debug.Log ("check file size = " + builder.Length);

		// From here on the order must match the parse order in LoadGameSlot exactly, since nothing
		// in the stream names a field.
		AppendData (builder, gl.EndTurnNum);
		AppendData (builder, gl.TutorialDone);
		AppendData (builder, gl.GameMode);
		AppendData (builder, gl.PlayerNum);
		AppendData (builder, gl.AIPlayerNum);
		AppendData (builder, gl.TotalPlayerNum);
		AppendData (builder, gl.MinPeriod);
		AppendData (builder, gl.StartYear);
		AppendData (builder, gl.EndYear);
		AppendData (builder, gl.TimePassing);
		AppendData (builder, gl.SelectedCityNum);
		AppendData (builder, gl.EconomyGrowth);
		AppendData (builder, gl.EconomyCrisis);
		AppendData (builder, gl.CrisisStartTurn);
		AppendData (builder, gl.CrisisFallingPeriod);
		AppendData (builder, gl.CrisisBottomPeriod);
		AppendData (builder, gl.FuelPrice);
		AppendData (builder, gl.FuelPriceGrowth);
		AppendData (builder, gl.FuelCrisis);
		AppendData (builder, gl.FuelCrisisStartTurn);
		AppendData (builder, gl.FuelCrisisRisingPeriod);

		// No count precedes the city blocks; load reads Global.CityNum blocks, so files are only
		// readable while that constant is unchanged.
		for (int i = 0; i < Global.CityNum; i++)
		{
			AppendData (builder, gl.CitySelection[i]);
			AppendData (builder, gl.City[i].exist);
			// Only the base levels and development_rate are stored; LoadGameSlot recomputes
			// busi_level and tour_level from them.
			AppendData (builder, gl.City[i].busi_level_pre);
			AppendData (builder, gl.City[i].tour_level_pre);
			AppendData (builder, gl.City[i].development_rate);
			AppendData (builder, gl.City[i].developing);			
		}
		
		for (int i = 0; i < Global.CityNum; i++)
		{
			// Thirty-five values per airport, including the two strings name and code, which are
			// stored as raw text.
			AppendData (builder, gl.AirportInfo[i].own);
			AppendData (builder, gl.AirportInfo[i].level);
			AppendData (builder, gl.AirportInfo[i].airport_style);
			AppendData (builder, gl.AirportInfo[i].background_img);
			AppendData (builder, gl.AirportInfo[i].runaway_num);
			AppendData (builder, gl.AirportInfo[i].total_slot);
			AppendData (builder, gl.AirportInfo[i].used_slot);
			AppendData (builder, gl.AirportInfo[i].passanger_num);
			AppendData (builder, gl.AirportInfo[i].cargo_ton);
			AppendData (builder, gl.AirportInfo[i].route_num);
			AppendData (builder, gl.AirportInfo[i].slot_cost);
			AppendData (builder, gl.AirportInfo[i].landing_cost);
			AppendData (builder, gl.AirportInfo[i].office_cost);
			AppendData (builder, gl.AirportInfo[i].counter_cost);
			AppendData (builder, gl.AirportInfo[i].lounge_cost);
			AppendData (builder, gl.AirportInfo[i].fueltank_cost);
			AppendData (builder, gl.AirportInfo[i].mnt_depot_cost);
			AppendData (builder, gl.AirportInfo[i].warehouse_cost);
			AppendData (builder, gl.AirportInfo[i].slot_income);
			AppendData (builder, gl.AirportInfo[i].office_income);
			AppendData (builder, gl.AirportInfo[i].counter_income);
			AppendData (builder, gl.AirportInfo[i].lounge_income);
			AppendData (builder, gl.AirportInfo[i].storage_income);
			AppendData (builder, gl.AirportInfo[i].maintenance_income);
			AppendData (builder, gl.AirportInfo[i].fueltank_income);
			AppendData (builder, gl.AirportInfo[i].tax_income);
			AppendData (builder, gl.AirportInfo[i].total_income);
			AppendData (builder, gl.AirportInfo[i].name);
			AppendData (builder, gl.AirportInfo[i].code);
			AppendData (builder, gl.AirportInfo[i].build_turn);
			AppendData (builder, gl.AirportInfo[i].upgrade_turn);
			AppendData (builder, gl.AirportInfo[i].upgrade_airport_style);
			AppendData (builder, gl.AirportInfo[i].turn);
			AppendData (builder, gl.AirportInfo[i].order_status);
			AppendData (builder, gl.AirportInfo[i].full_count);
		}

		// TotalPlayerNum was written above and is read first on load, where it bounds this same
		// loop.
		for (int i = 0; i < gl.TotalPlayerNum; i++)
		{	
			AppendData (builder, gl.CompanyName[i]);
			// 8 by 3 = 24 colour values per company, in j-then-k order.
			for (int j = 0; j < 8; j++)
			{
				for (int k = 0; k < 3; k++)
				{
					AppendData (builder, gl.CompanyPlaneColor[i, j, k]);
				}
			}
			AppendData (builder, gl.CompanyLogoIndex[i]);
			AppendData (builder, gl.CompanyCash[i]);
			AppendData (builder, gl.CompanyValue[i]);
			AppendData (builder, gl.MainCity[i]);
			for (int j = 0; j < 6; j++)
			{
				// NameValue and InvestAdv are interleaved per index, 12 values in all; load reads
				// them in the same pairs.
				AppendData (builder, gl.NameValue[i, j]);
				AppendData (builder, gl.InvestAdv[i, j]);
			}
			AppendData (builder, gl.ServiceLevel[i]);
			AppendData (builder, gl.InvestService[i]);
			AppendData (builder, gl.HoldingFuel[i]);
			AppendData (builder, gl.AveFuelPrice[i]);
			AppendData (builder, gl.SalaryRate[i]);
			AppendData (builder, gl.EmployeeRate[i]);
			for (int j = 0; j < 5; j++)
			{
				AppendData (builder, gl.EmployeeSalary[i, j]);
			}
			for (int j = 0; j < 6; j++)
			{
				AppendData (builder, gl.EmployeeNum[i, j]);
			}			
			AppendData (builder, gl.User[i].running);
			AppendData (builder, gl.User[i].level);
			for (int j = 0; j < 3; j++)
			{
				AppendData (builder, gl.User[i].my_rank[j]);
			}
			AppendData (builder, gl.User[i].salary_basis);
			AppendData (builder, gl.User[i].request_slot_max);
			AppendData (builder, gl.User[i].order_plane_max);
			// Three 60-entry histories interleaved per index, 180 values per player.
			for (int j = 0; j < 60; j ++)
			{
				AppendData (builder, gl.User[i].value_history[j]);
				AppendData (builder, gl.User[i].passenger_history[j]);
				AppendData (builder, gl.User[i].cargo_history[j]);
			}
			// Two entries of each finance line, interleaved per index; depreciation closes each
			// group and is the field that key-100 files lack.
			for (int j = 0; j < 2; j ++)
			{
				AppendData (builder, gl.User[i].cash_history[j]);
				AppendData (builder, gl.User[i].passenger_income[j]);
				AppendData (builder, gl.User[i].cargo_income[j]);
				AppendData (builder, gl.User[i].subbiz_income[j]);
				AppendData (builder, gl.User[i].airport_income[j]);
				AppendData (builder, gl.User[i].personal_exp[j]);
				AppendData (builder, gl.User[i].fuel_exp[j]);
				AppendData (builder, gl.User[i].invest_exp[j]);
				AppendData (builder, gl.User[i].slot_exp[j]);
				AppendData (builder, gl.User[i].office_exp[j]);
				AppendData (builder, gl.User[i].facility_exp[j]);
				AppendData (builder, gl.User[i].maintenance_exp[j]);
				AppendData (builder, gl.User[i].lease_exp[j]);
				AppendData (builder, gl.User[i].tax_exp[j]);
				AppendData (builder, gl.User[i].insurance_exp[j]);
				AppendData (builder, gl.User[i].buyplane_exp[j]);
				AppendData (builder, gl.User[i].sellplane_income[j]);
				AppendData (builder, gl.User[i].depreciation[j]);
			}
			AppendData (builder, gl.User[i].fuel_exp_save);
			AppendData (builder, gl.User[i].maintenance_exp_save);
			AppendData (builder, gl.User[i].airport_value);
			AppendData (builder, gl.User[i].mna);
			AppendData (builder, gl.User[i].landing_success);
			AppendData (builder, gl.User[i].landing_trial);
			AppendData (builder, gl.User[i].ai_character);
			for (int j = 0; j < Global.CityNum; j++)
			{
				AppendData (builder, gl.UserAirport[i, j].owned_slot);
				AppendData (builder, gl.UserAirport[i, j].used_slot);
				AppendData (builder, gl.UserAirport[i, j].counter);
				AppendData (builder, gl.UserAirport[i, j].counter_usage);
				AppendData (builder, gl.UserAirport[i, j].office);
				AppendData (builder, gl.UserAirport[i, j].office_usage);
				AppendData (builder, gl.UserAirport[i, j].lounge);
				AppendData (builder, gl.UserAirport[i, j].fuel_tank);
				AppendData (builder, gl.UserAirport[i, j].mnt_depot);
				AppendData (builder, gl.UserAirport[i, j].warehouse);
				AppendData (builder, gl.UserAirport[i, j].hotel);
				AppendData (builder, gl.UserAirport[i, j].limousine);
				AppendData (builder, gl.UserAirport[i, j].travel_agency);
				AppendData (builder, gl.UserAirport[i, j].hotel_profit);
				AppendData (builder, gl.UserAirport[i, j].limousine_profit);
				AppendData (builder, gl.UserAirport[i, j].travel_agency_profit);
				AppendData (builder, gl.UserAirport[i, j].passenger_num);
				AppendData (builder, gl.UserAirport[i, j].cargo_ton);
				AppendData (builder, gl.UserAirport[i, j].route_num);
			}
			// Count before records: the load loop is bounded by the count it has just parsed, and
			// the route, news and alarm sections use the same shape.
			AppendData (builder, gl.PlaneNum[i]);
			for (int j = 0; j < gl.PlaneNum[i]; j ++)
			{
				AppendData (builder, gl.Plane[i][j].idx);
				AppendData (builder, gl.Plane[i][j].model);
				AppendData (builder, gl.Plane[i][j].order_status);
				AppendData (builder, gl.Plane[i][j].value);
				AppendData (builder, gl.Plane[i][j].lifetime_left);
				AppendData (builder, gl.Plane[i][j].satisfaction);
				AppendData (builder, gl.Plane[i][j].engine);
				AppendData (builder, gl.Plane[i][j].coating);
				for (int k = 0; k < 3; k ++)
				{
					AppendData (builder, gl.Plane[i][j].seat_num[k]);
					AppendData (builder, gl.Plane[i][j].seat_pitch[k]);
					AppendData (builder, gl.Plane[i][j].seat_classify[k]);
				}
				AppendData (builder, gl.Plane[i][j].route_idx);
				AppendData (builder, gl.Plane[i][j].flight_range);
				AppendData (builder, gl.Plane[i][j].speed);
				AppendData (builder, gl.Plane[i][j].fuel_efficiency);
				AppendData (builder, gl.Plane[i][j].sell_price);
				AppendData (builder, gl.Plane[i][j].renovated_turn);
			}
			AppendData (builder, gl.RouteNum[i]);
			for (int j = 0; j < gl.RouteNum[i]; j ++)
			{
				AppendData (builder, gl.Route[i][j].idx);
				AppendData (builder, gl.Route[i][j].classify);
				AppendData (builder, gl.Route[i][j].schedule);
				AppendData (builder, gl.Route[i][j].cabin_service);
				AppendData (builder, gl.Route[i][j].meal);
				AppendData (builder, gl.Route[i][j].service_cost);
				AppendData (builder, gl.Route[i][j].service_level);
				AppendData (builder, gl.Route[i][j].satisfaction);
				AppendData (builder, gl.Route[i][j].start_turn);
				AppendData (builder, gl.Route[i][j].stop_over);
				for (int k = 0; k < 2; k ++)
				{
					AppendData (builder, gl.Route[i][j].city[k]);
					AppendData (builder, gl.Route[i][j].airport[k]);
				}
				for (int k = 0; k < 5; k ++)
				{
					AppendData (builder, gl.Route[i][j].plane_idx[k]);
				}
				for (int k = 0; k < 3; k ++)
				{
					AppendData (builder, gl.Route[i][j].fare[k]);
					AppendData (builder, gl.Route[i][j].fare_base[k]);
					AppendData (builder, gl.Route[i][j].occupancy_class[k]);
				}
				for (int k = 0; k < 13; k ++)
				{
					AppendData (builder, gl.Route[i][j].passenger[k]);
					AppendData (builder, gl.Route[i][j].profit[k]);
				}
				// RoutePre is indexed [i, j], parallel to Route[i][j], and its four values close
				// each route record.
				for (int k = 0; k < 3; k ++)
				{
					AppendData (builder, gl.RoutePre[i, j].fare[k]);
				}
				AppendData (builder, gl.RoutePre[i, j].schedule);
			}
		}
		for (int i = 0; i < 60; i ++)
		{
			AppendData (builder, gl.TravelerHistory[i]);
			AppendData (builder, gl.FuelPriceHistory[i]);
		}
		AppendData (builder, gl.NewsNum);
		AppendData (builder, gl.NewNewsCount);
		for (int i = 0; i < gl.NewsNum; i ++)
		{
			AppendData (builder, gl.News[i].msg_index);
			for (int j = 0; j < 3; j ++)
			{
				AppendData (builder, gl.News[i].arg[j]);
			}
			AppendData (builder, gl.News[i].arg_str);
			AppendData (builder, gl.News[i].turn);
		}
		
		
		// The alarm count comes before IsNewAlarm and the records; load reads them in the same
		// order into AlarmNum and IsNewAlarm.
		AppendData (builder, gl.Alarm.Count);
		AppendData (builder, gl.IsNewAlarm);
		for (int i = 0; i < gl.Alarm.Count; i ++)
		{
			AppendData (builder, gl.Alarm[i].msg_index);
			for (int j = 0; j < 3; j ++)
			{
				AppendData (builder, gl.Alarm[i].arg[j]);
			}
			AppendData (builder, gl.Alarm[i].turn);
		}
		for (int i = 0; i < 10; i ++)
		{
			AppendData (builder, gl.QuestComplete[i]);
		}
		Debug.Log ("Saved data = " + builder);
		// The encoder's output is treated as base64 text. FromBase64String turns it into the raw
		// bytes that go on disk, and LoadGameSlot turns those bytes back into base64 before
		// decoding.
		string filedata = TGEncode.Encode(builder.ToString());
		byte[] bytes = new byte[filedata.Length];
		bytes = System.Convert.FromBase64String(filedata);
		FileStream file;
		 
		try 
		{
        	// One file per slot, for example slot 2 becomes savedgame_2.dat.
        	file = File.Create(Application.persistentDataPath + "/savedgame_" + slot + ".dat");
			file.Write(bytes, 0, bytes.Length);
		}
		catch (System.Exception)
		{
			return false;
		}
       
		file.Close();
		
		return true;
	}


	/// <summary>
	/// Returns false if the file is missing, the key is below 100, or any parse or index error
	/// occurs. It returns true only after every field is read and the derived state is rebuilt.
	/// Fields assigned before a failure keep their new values.
	/// </summary>
	public static bool LoadGameSlot(int slot)
	{
		Global gl = SceneLoader.gl;

		string filedata;
		int key = 0;

		if (System.IO.File.Exists(Application.persistentDataPath + "/savedgame_" + slot + ".dat"))
		{
			FileStream file = File.Open(Application.persistentDataPath + "/savedgame_" + slot + ".dat", FileMode.Open);
			int filesize = (int)file.Length;
			byte[] filedata_byte = new byte[filesize];
			file.Read(filedata_byte, 0, filesize);
			// Inverse of the byte conversion in SaveGameSlot: the raw bytes become base64 text
			// again, which is what TGEncode.Decode is given.
			filedata = System.Convert.ToBase64String(filedata_byte);
			filedata = TGEncode.Decode(filedata);
			
			int index = 0;
			string[] data;
			// AppendData puts a separator before every value, so data[0] is the key and each later
			// entry is one field. A stored string that contains a backtick would split into extra
			// entries and shift every field after it.
			data = Regex.Split(filedata, "`");
			
			// Each read advances index by exactly one, so index always points at the next unread
			// field.
			key = int.Parse(data[index ++]);
			
			try
			{
				// Key gate: values below 100 are rejected as an unknown format.
				if (key >= 100)
				{
					// Values were written with ToString through StringBuilder.Append and are read
					// with Parse; both follow the current culture's formatting.
					gl.GameSlotTime = System.DateTime.Parse(data[index ++]);
					gl.TurnNum = int.Parse(data[index ++]);
					gl.GameLevel = int.Parse(data[index ++]);
					gl.CompanyName[0] = data[index ++];
					gl.EndTurnNum = int.Parse(data[index ++]);
					gl.TutorialDone = int.Parse(data[index ++]);
					gl.GameMode = int.Parse(data[index ++]);
					gl.PlayerNum = int.Parse(data[index ++]);
					gl.AIPlayerNum = int.Parse(data[index ++]);
					// TotalPlayerNum is read here and bounds the player loop below, in the same
					// order it was written.
					gl.TotalPlayerNum = int.Parse(data[index ++]);	
					gl.MinPeriod = int.Parse(data[index ++]);
					gl.StartYear = int.Parse(data[index ++]);
					gl.EndYear = int.Parse(data[index ++]);
					gl.TimePassing = int.Parse(data[index ++]);
					gl.SelectedCityNum = int.Parse(data[index ++]);
					gl.EconomyGrowth = float.Parse(data[index ++]);
					gl.EconomyCrisis = int.Parse(data[index ++]);
					gl.CrisisStartTurn = int.Parse(data[index ++]);
					gl.CrisisFallingPeriod = int.Parse(data[index ++]);
					gl.CrisisBottomPeriod = int.Parse(data[index ++]);
					gl.FuelPrice = float.Parse(data[index ++]);
					gl.FuelPriceGrowth = float.Parse(data[index ++]);
					gl.FuelCrisis = int.Parse(data[index ++]);
					gl.FuelCrisisStartTurn = int.Parse(data[index ++]);
					gl.FuelCrisisRisingPeriod = int.Parse(data[index ++]);
					
					for (int i = 0; i < Global.CityNum; i ++)
					{
						gl.CitySelection[i] = int.Parse(data[index ++]);
						gl.City[i].exist = int.Parse(data[index ++]);
						gl.City[i].busi_level_pre = float.Parse(data[index ++]);
						gl.City[i].tour_level_pre = float.Parse(data[index ++]);
						gl.City[i].development_rate = float.Parse(data[index ++]);
						gl.City[i].developing = int.Parse(data[index ++]);
						// Derived, not stored: a busi_level_pre of 2.0 with a development_rate of
						// 1.5 gives a busi_level of 3.0.
						gl.City[i].busi_level = gl.City[i].busi_level_pre * gl.City[i].development_rate;
						gl.City[i].tour_level = gl.City[i].tour_level_pre * gl.City[i].development_rate;
					}
	
					for (int i = 0; i < Global.CityNum; i ++)
					{			
						gl.AirportInfo[i].own = int.Parse(data[index ++]);
						gl.AirportInfo[i].level = int.Parse(data[index ++]);
						gl.AirportInfo[i].airport_style = int.Parse(data[index ++]);
						gl.AirportInfo[i].background_img = int.Parse(data[index ++]);
						gl.AirportInfo[i].runaway_num = int.Parse(data[index ++]);
						gl.AirportInfo[i].total_slot = int.Parse(data[index ++]);
						gl.AirportInfo[i].used_slot = int.Parse(data[index ++]);
						gl.AirportInfo[i].passanger_num = int.Parse(data[index ++]);
						gl.AirportInfo[i].cargo_ton = int.Parse(data[index ++]);
						gl.AirportInfo[i].route_num = int.Parse(data[index ++]);
						gl.AirportInfo[i].slot_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].landing_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].office_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].counter_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].lounge_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].fueltank_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].mnt_depot_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].warehouse_cost = int.Parse(data[index ++]);
						gl.AirportInfo[i].slot_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].office_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].counter_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].lounge_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].storage_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].maintenance_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].fueltank_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].tax_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].total_income = int.Parse(data[index ++]);
						gl.AirportInfo[i].name = data[index ++];
						gl.AirportInfo[i].code = data[index ++];
						gl.AirportInfo[i].build_turn = int.Parse(data[index ++]);
						gl.AirportInfo[i].upgrade_turn = int.Parse(data[index ++]);
						gl.AirportInfo[i].upgrade_airport_style = int.Parse(data[index ++]);
						gl.AirportInfo[i].turn = int.Parse(data[index ++]);
						gl.AirportInfo[i].order_status = int.Parse(data[index ++]);
						gl.AirportInfo[i].full_count = int.Parse(data[index ++]);						
					}
					
					for (int i = 0; i < gl.TotalPlayerNum; i ++)
					{
						// The first pass sets CompanyName[0] again from the player block, after
						// the header value.
						gl.CompanyName[i] = data[index ++];
						for (int j = 0; j < 8; j ++)
						{
							for (int k = 0; k < 3; k ++)
							{
								gl.CompanyPlaneColor[i, j, k] = int.Parse(data[index ++]);
							}
						}						
						gl.CompanyLogoIndex[i] = int.Parse(data[index ++]);
						gl.CompanyCash[i] = long.Parse(data[index ++]);
						gl.CompanyValue[i] = long.Parse(data[index ++]);
						gl.MainCity[i] = int.Parse(data[index ++]);
						
						for (int j = 0; j < 6; j ++)
						{
							gl.NameValue[i, j] = float.Parse(data[index ++]);
							gl.InvestAdv[i, j] = int.Parse(data[index ++]);
						}
						gl.ServiceLevel[i] = float.Parse(data[index ++]);
						gl.InvestService[i] = int.Parse(data[index ++]);
						gl.HoldingFuel[i] = float.Parse(data[index ++]);
						gl.AveFuelPrice[i] = int.Parse(data[index ++]);
						
						gl.SalaryRate[i] = int.Parse(data[index ++]);
						gl.EmployeeRate[i] = int.Parse(data[index ++]);
						for (int j = 0; j < 5; j ++)
						{
							gl.EmployeeSalary[i, j] = int.Parse(data[index ++]);
						}
						
						for (int j = 0; j < 6; j ++)
						{
							gl.EmployeeNum[i, j] = int.Parse(data[index ++]);
						}					
						gl.User[i].running = int.Parse(data[index ++]);
						gl.User[i].level = int.Parse(data[index ++]);
						for (int j = 0; j < 3; j ++)
						{
							gl.User[i].my_rank[j] = int.Parse(data[index ++]);
							// The previous rank is set equal to the loaded rank, so both match
							// when UpdateUserRank runs below.
							gl.User[i].my_pre_rank[j] = gl.User[i].my_rank[j];
						}
						gl.User[i].salary_basis = int.Parse(data[index ++]);
						gl.User[i].request_slot_max = int.Parse(data[index ++]);
						gl.User[i].order_plane_max = int.Parse(data[index ++]);
						for (int j = 0; j < 60 ; j ++)
						{
							gl.User[i].value_history[j] = long.Parse(data[index ++]);
							gl.User[i].passenger_history[j] = int.Parse(data[index ++]);
							gl.User[i].cargo_history[j] = int.Parse(data[index ++]);
						}
						for (int j = 0; j < 2; j ++)
						{
							gl.User[i].cash_history[j] = long.Parse(data[index ++]);
							gl.User[i].passenger_income[j] = int.Parse(data[index ++]);
							gl.User[i].cargo_income[j] = int.Parse(data[index ++]);
							gl.User[i].subbiz_income[j] = int.Parse(data[index ++]);
							gl.User[i].airport_income[j] = int.Parse(data[index ++]);
							gl.User[i].personal_exp[j] = int.Parse(data[index ++]);
							gl.User[i].fuel_exp[j] = int.Parse(data[index ++]);
							gl.User[i].invest_exp[j] = int.Parse(data[index ++]);
							gl.User[i].slot_exp[j] = int.Parse(data[index ++]);
							gl.User[i].office_exp[j] = int.Parse(data[index ++]);
							gl.User[i].facility_exp[j] = int.Parse(data[index ++]);
							gl.User[i].maintenance_exp[j] = int.Parse(data[index ++]);
							gl.User[i].lease_exp[j] = int.Parse(data[index ++]);
							gl.User[i].tax_exp[j] = int.Parse(data[index ++]);
							gl.User[i].insurance_exp[j] = int.Parse(data[index ++]);
							gl.User[i].buyplane_exp[j] = int.Parse(data[index ++]);
							gl.User[i].sellplane_income[j] = int.Parse(data[index ++]);
							// Version branch. Key 110 reads depreciation from the stream. Key 100
							// consumes no field and sets it to 0, which keeps index aligned with
							// files written without that field.
							if (key > 100)
							{
								gl.User[i].depreciation[j] = int.Parse(data[index ++]);
							}
							else
							{
								gl.User[i].depreciation[j] = 0;
							}
						}					
						gl.User[i].fuel_exp_save = int.Parse(data[index ++]);
						gl.User[i].maintenance_exp_save = int.Parse(data[index ++]);
						gl.User[i].airport_value = long.Parse(data[index ++]);
						gl.User[i].mna = int.Parse(data[index ++]);
						gl.User[i].landing_success = int.Parse(data[index ++]);
						gl.User[i].landing_trial = int.Parse(data[index ++]);
						gl.User[i].ai_character = int.Parse(data[index ++]);
						for (int j = 0; j < Global.CityNum; j ++)
						{
							gl.UserAirport[i, j].owned_slot = int.Parse(data[index ++]);
							gl.UserAirport[i, j].used_slot = int.Parse(data[index ++]);
							gl.UserAirport[i, j].counter = int.Parse(data[index ++]);
							gl.UserAirport[i, j].counter_usage = float.Parse(data[index ++]);
							gl.UserAirport[i, j].office = int.Parse(data[index ++]);
							gl.UserAirport[i, j].office_usage = float.Parse(data[index ++]);
							gl.UserAirport[i, j].lounge = int.Parse(data[index ++]);
							gl.UserAirport[i, j].fuel_tank = int.Parse(data[index ++]);
							gl.UserAirport[i, j].mnt_depot = int.Parse(data[index ++]);
							gl.UserAirport[i, j].warehouse = int.Parse(data[index ++]);
							gl.UserAirport[i, j].hotel = int.Parse(data[index ++]);
							gl.UserAirport[i, j].limousine = int.Parse(data[index ++]);
							gl.UserAirport[i, j].travel_agency = int.Parse(data[index ++]);
							gl.UserAirport[i, j].hotel_profit = int.Parse(data[index ++]);
							gl.UserAirport[i, j].limousine_profit = int.Parse(data[index ++]);
							gl.UserAirport[i, j].travel_agency_profit = int.Parse(data[index ++]);
							gl.UserAirport[i, j].passenger_num = int.Parse(data[index ++]);
							gl.UserAirport[i, j].cargo_ton = int.Parse(data[index ++]);
							gl.UserAirport[i, j].route_num = int.Parse(data[index ++]);
						}
						gl.PlaneNum[i] = int.Parse(data[index ++]);
						// The bound is the PlaneNum value parsed on the line above, so the plane
						// count and the plane records stay in step.
						for (int j = 0; j < gl.PlaneNum[i]; j ++)
						{					
							gl.Plane[i][j].idx = int.Parse(data[index ++]);
							gl.Plane[i][j].model = int.Parse(data[index ++]);
							gl.Plane[i][j].order_status = int.Parse(data[index ++]);
							gl.Plane[i][j].value = int.Parse(data[index ++]);
							gl.Plane[i][j].lifetime_left = int.Parse(data[index ++]);
							gl.Plane[i][j].satisfaction = int.Parse(data[index ++]);
							gl.Plane[i][j].engine = int.Parse(data[index ++]);
							gl.Plane[i][j].coating = int.Parse(data[index ++]);
							for (int k = 0; k < 3; k ++)
							{
								gl.Plane[i][j].seat_num[k] = int.Parse(data[index ++]);
								gl.Plane[i][j].seat_pitch[k] = int.Parse(data[index ++]);
								gl.Plane[i][j].seat_classify[k] = int.Parse(data[index ++]);
							}
							gl.Plane[i][j].route_idx = int.Parse(data[index ++]);
							gl.Plane[i][j].flight_range = int.Parse(data[index ++]);
							gl.Plane[i][j].speed = float.Parse(data[index ++]);
							gl.Plane[i][j].fuel_efficiency = float.Parse(data[index ++]);
							gl.Plane[i][j].sell_price = int.Parse(data[index ++]);
							gl.Plane[i][j].renovated_turn = int.Parse(data[index ++]);
						}
						gl.RouteNum[i] = int.Parse(data[index ++]);
						for (int j = 0; j < gl.RouteNum[i]; j ++)
						{
							gl.Route[i][j].idx = int.Parse(data[index ++]);
							gl.Route[i][j].classify = int.Parse(data[index ++]);
							gl.Route[i][j].schedule = int.Parse(data[index ++]);
							gl.Route[i][j].cabin_service = int.Parse(data[index ++]);
							gl.Route[i][j].meal = long.Parse(data[index ++]);
							gl.Route[i][j].service_cost = int.Parse(data[index ++]);
							gl.Route[i][j].service_level = float.Parse(data[index ++]);
							gl.Route[i][j].satisfaction = int.Parse(data[index ++]);
							gl.Route[i][j].start_turn = int.Parse(data[index ++]);
							gl.Route[i][j].stop_over = int.Parse(data[index ++]);
							for (int k = 0; k < 2; k ++)
							{
								gl.Route[i][j].city[k] = int.Parse(data[index ++]);							
								gl.Route[i][j].airport[k] = int.Parse(data[index ++]);
							}
							for (int k = 0; k < 5; k ++)
							{							
								gl.Route[i][j].plane_idx[k] = int.Parse(data[index ++]);
							}
							for (int k = 0; k < 3; k ++)
							{
								gl.Route[i][j].fare[k] = int.Parse(data[index ++]);
								gl.Route[i][j].fare_base[k] = int.Parse(data[index ++]);
								gl.Route[i][j].occupancy_class[k] = int.Parse(data[index ++]);
							}
							for (int k = 0; k < 13; k ++)
							{								
								gl.Route[i][j].passenger[k] = int.Parse(data[index ++]);
								gl.Route[i][j].profit[k] = int.Parse(data[index ++]);
							}
							for (int k = 0; k < 3; k ++)
							{
								gl.RoutePre[i, j].fare[k] = int.Parse(data[index ++]);
							}
							gl.RoutePre[i, j].schedule = int.Parse(data[index ++]);
						}
					}
					
					for (int i = 0; i < 60; i ++)
					{
						gl.TravelerHistory[i] = float.Parse(data[index ++]);
						gl.FuelPriceHistory[i] = float.Parse(data[index ++]);
					}
					gl.NewsNum = int.Parse(data[index ++]);
					gl.NewNewsCount = int.Parse(data[index ++]);
					// News entries are written into the existing gl.News slots by position.
					for (int i = 0; i < gl.NewsNum; i ++)
					{
						gl.News[i].msg_index = int.Parse(data[index ++]);
						for (int j = 0; j < 3; j ++)
						{
							gl.News[i].arg[j] = int.Parse(data[index ++]);
						}
						gl.News[i].arg_str = data[index ++];
						gl.News[i].turn = int.Parse(data[index ++]);
					}
					// Alarms are rebuilt as new objects with a fresh three-element arg array and
					// added to gl.Alarm one by one; the count comes from the file into AlarmNum.
					gl.AlarmNum = int.Parse(data[index ++]);
					gl.IsNewAlarm = bool.Parse(data[index ++]);
					for (int i = 0; i < gl.AlarmNum; i ++)
					{
						Global.alarm new_alarm = new Global.alarm();
						new_alarm.msg_index = int.Parse(data[index ++]);
						new_alarm.arg = new int[3];
						new_alarm.arg[0] = int.Parse(data[index ++]);
						new_alarm.arg[1] = int.Parse(data[index ++]);
						new_alarm.arg[2] = int.Parse(data[index ++]);
						new_alarm.turn = int.Parse(data[index ++]);
						gl.Alarm.Add(new_alarm);
					}
					for (int i = 0; i < 10; i ++)
					{
						gl.QuestComplete[i] = int.Parse(data[index ++]);
					}
					// RouteSum is not stored; it is rebuilt from the loaded routes. Both classify
					// slots of every city pair are zeroed first.
					for (int i = 0; i < Global.CityNum; i ++)
					{
						for (int j = 0; j < Global.CityNum; j ++)
						{
							gl.RouteSum[i, j].company_num[0] = 0;
							gl.RouteSum[i, j].schedule_num[0] = 0;
							gl.RouteSum[i, j].company_num[1] = 0;
							gl.RouteSum[i, j].schedule_num[1] = 0;
						}
					}
					for (int i = 0; i < gl.TotalPlayerNum; i ++)
					{
						for (int j = 0; j < gl.RouteNum[i]; j ++)
						{
							// Only routes with a schedule count, and each counts in both
							// directions. For example, a classify-0 route between cities 3 and 7
							// with schedule 4 adds 1 to company_num[0] and 4 to schedule_num[0] at
							// both [3,7] and [7,3].
							if (gl.Route[i][j].schedule > 0)
							{
								int classify = gl.Route[i][j].classify;
								gl.RouteSum[gl.Route[i][j].city[0], gl.Route[i][j].city[1]].company_num[classify] ++;
								gl.RouteSum[gl.Route[i][j].city[0], gl.Route[i][j].city[1]].schedule_num[classify] += gl.Route[i][j].schedule;
								gl.RouteSum[gl.Route[i][j].city[1], gl.Route[i][j].city[0]].company_num[classify] ++;
								gl.RouteSum[gl.Route[i][j].city[1], gl.Route[i][j].city[0]].schedule_num[classify] += gl.Route[i][j].schedule;
							}
						}
					}
					
					// These run only after all loaded state and RouteSum are in place.
					User.UpdateUserRank();
					Plane.CheckCurrentRunningPlaneModel();
					
					file.Close();
					return true;
				}
				else
				{
					Debug.Log ("Invalid key");
					file.Close();
					return false;
				}
				
			}
			catch (System.Exception)
			{
				file.Close();
				return false;
			}
		}
		else
		{
			filedata = string.Empty;
			Debug.Log ("File not exist");
			return false;
		}
	}


	/// <summary>
	/// Reads the slot header for a slot list. It fills GameSlotTime, GameSlotTurnNum, GameSlotLevel
	/// and GameSlotCompanyName and leaves the rest of the game state alone. It returns false if the
	/// file is missing or the key is below 100.
	/// </summary>
	public static bool CheckFileSaved(int slot)
	{
		Global gl = SceneLoader.gl;

		string filedata;
		int key = 0;

		if (File.Exists(Application.persistentDataPath + "/savedgame_" + slot + ".dat"))
		{
			FileStream file = File.Open(Application.persistentDataPath + "/savedgame_" + slot + ".dat", FileMode.Open);
			int filesize = (int)file.Length;
			// A fixed 200-byte buffer is read whatever the file size; only the first five split
			// entries are used. If the file is shorter, the rest of the buffer stays zero.
			byte[] filedata_byte = new byte[200];
			file.Read(filedata_byte, 0, 200);
			filedata = System.Convert.ToBase64String(filedata_byte);
			filedata = TGEncode.Decode(filedata);

			int index = 0;
			string[] data;
			data = Regex.Split(filedata, "`");
			
			key = int.Parse(data[index ++]);
			if (key >= 100)
			{
				// GameSlotTime is the same field SaveGameSlot stamps, so checking a slot
				// overwrites the time held in memory.
				gl.GameSlotTime = System.DateTime.Parse(data[index ++]);
				gl.GameSlotTurnNum = int.Parse(data[index ++]);
				gl.GameSlotLevel = int.Parse(data[index ++]);
				gl.GameSlotCompanyName = data[index ++];
				file.Close();
				return true;
			}
			else
			{
				file.Close();
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Only tests that the slot path exists; the contents are not read or checked.
	/// </summary>
	public static bool CheckFileExist(int slot)
	{
		if (System.IO.File.Exists(Application.persistentDataPath + "/savedgame_" + slot + ".dat"))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// File.Delete does not throw when the file is absent, so a missing slot still returns true.
	/// Only IOException maps to false; other exceptions reach the caller.
	/// </summary>
	public static bool DeleteGameSlot(int slot)
	{
		try 
		{
        	File.Delete(Application.persistentDataPath + "/savedgame_" + slot + ".dat");
		}
		catch (System.IO.IOException)
		{
			return false;
		}
       
		return true;
	}

	/// <summary>
	/// XOR-chains the UTF-8 bytes of param with the repeating bytes of pwd and returns the result
	/// as base64. Each output byte also folds in the previous output byte.
	/// </summary>
	static string Encode(string param)
	{
		string pwd = "ENCODE_KEY_PLACEHOLDER";
			byte[] byteData = Encoding.UTF8.GetBytes(param);
			byte[] pass = Encoding.UTF8.GetBytes(pwd);
			byte xorKey = 0;
			byte xorKeyPre = 0;
			// xorLength is the character count of pwd and wraps the index into its UTF-8 byte
			// array.
			int xorLength = pwd.Length;
			byte[] result = new byte[byteData.Length];

			for (int i = 0; i < byteData.Length; i++)
			{
				// Output byte i = input[i] ^ key[i mod length] ^ output[i-1], with 0 standing in
				// for output[-1]. Byte 0 is input[0] ^ key[0], and byte 1 is input[1] ^ key[1] ^
				// byte 0.
				xorKey = (byte)(byteData[i] ^ pass[i % xorLength] ^ xorKeyPre);
				xorKeyPre = xorKey;
				result[i] = xorKey;
			}
		return System.Convert.ToBase64String (result);
	}

	/// <summary>
	/// Writes a backtick and then the value's text. StringBuilder.Append(object) uses ToString, so
	/// a bool becomes True or False, which bool.Parse reads back, and a null value adds nothing,
	/// leaving an empty field.
	/// </summary>
	static void AppendData(StringBuilder builder, object data)
	{
		builder.Append("`");
		builder.Append(data);
	}
}
