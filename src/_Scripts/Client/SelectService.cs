/*
 * Lets the player pick cabin services and up to six meals for one leg of an airline route, and
 * works out the cost per person and the satisfaction they give. Start runs InitData first, which
 * loads the price tables and restores earlier choices from a service bitmask and a base-50 meal
 * number kept in gl. It then builds the food buttons, and after a short coroutine delay lays out a
 * horizontal strip of 13 service toggles. Each toggle or meal pick reruns ServiceCheck or
 * MealCheck and then UpdateView. setService packs the state into gl's per-leg slots, indexed by
 * MakeRouteIdx, before Back or Next. Confirmed message boxes lead into Response, which creates the
 * route legs, buys duty free or commits a changed service.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Etc.Classes.Lang;

public class SelectService : NetworkObject {
	/// <summary>
	/// Chooses which branch Response runs; request_idx is set just before each call to Response.
	/// </summary>
	enum REQUEST {
		ADD_ROUTE,
		ADD_SO_ROUTE,
		ADD_DUTYFREE, 
		CHANGE_SERVICE
	}
	
	Lang lang_mgr; 
	public Text 			textTitle;
	public Text 			textRoute;
	public Text 			textSnacks;
	public Text 			textSpecialMeals;
	public Text 			textLightMeals;
	public Text 			textCabinService;
	public Text 			textServiceSatisfactionValue;
	public Text 			textServicePriceValue;
	public Text 			textAirlineMeal;
	public Text 			textMealSatisfactionValue;
	public Text 			textMealPriceValue;
	public Text 			textTotalSatisfactionValue;
	public Text 			textTotalPriceValue;
	public Text 			textTotalMealNum;
	
	/// <summary>
	/// Two food-choice submenus: index 0 holds foods 1 to 24, index 1 holds food 0 and foods 25 to
	/// 46, matching where AddButtonFood parents each button.
	/// </summary>
	public GameObject[] 	select_menu_vc = new GameObject[2];
	public Text[]			textFood = new Text[6];
	public Text[]			textMealPrice = new Text[6];
	public Button[]			buttonFood = new Button[6];
	
	public GameObject[]     groupMeal = new GameObject[3];
	
	public Button			buttonDutyFree;
	public Button 			buttonNext;
	public Button			buttonClose;
	public Button 			buttonBack;
	public Button			buttonHelp;
	
	public Image			imageIcon;
	public Sprite[]         spriteIcon = new Sprite[3];
	public Image			imageStopOver;
	public Sprite[]         spriteStopOver = new Sprite[2];
	public Image			imageRoute;
	
	public Sprite[]         spriteDutyFree = new Sprite[2];
	
	public Sprite[]         spriteService = new Sprite[SERVICE_NUM];
	public Sprite[]         spriteServiceDn = new Sprite[SERVICE_NUM];
	
	public Button[]         buttonPage = new Button[4];
	public Sprite[]         spritePage = new Sprite[2];
	
	Sprite[]                spriteMeal = new Sprite[FOOD_NUM];
	
	/// <summary>
	/// One instantiated food item per food index, so food_list[n] is the item for food n and holds
	/// the button named "ButtonFood" + n.
	/// </summary>
	List<GameObject> 		food_list;
	
	public GameObject 		prefab_food_list;
		
	
	/// <summary>
	/// Scroll units are named this prefix plus a number; TabList, ScrollUpdateView and
	/// UpdateScrollList all parse the number back out of the name, so the name is the unit's only
	/// record of which service it shows.
	/// </summary>
	string prefab_name = "scroll_content_";
	const int max_display_scroll_num = 13;
	const int ofs = 8;
	
	public GameObject prefab_scroll_list;
	public GameObject scrolling_layer;   
	[HideInInspector]
	private int total_item_num;
	
	List<GameObject> unit_list;
	Vector3 begin_drag_position;
	int start_main_idx;
	bool is_init_complete = false;

	const int FOOD_NUM = 47;
	const int SERVICE_NUM = 14;
	/// <summary>
	/// Scroll units cover services 1 to 13 only; service 0 (duty free) has its own button, which is
	/// why every lookup from a unit number adds 1.
	/// </summary>
	const int UNIT_NUM = 13;
	const int SERVICE_SATISFACTION_MAX = 40;
	const int BASIC_SATISFACTION = 20;
	const int MAX_MEAL_COST = 50;
	const int ASCII_FONT_SIZE = 24;
	const int UNICODE_FONT_SIZE = 20;
	const int ASCII_FONT_SIZE_2 = 30;
	const int UNICODE_FONT_SIZE_2 = 25;

	/// <summary>
	/// Percentage of each service's listed cost that is charged; ServiceCheck divides it by 100.
	/// </summary>
	int[] per_service_used = new int[SERVICE_NUM];
	int[] cost_service = new int[SERVICE_NUM];
	int[] per_service_satisfaction = new int[SERVICE_NUM];

	string[] food_name = new string[FOOD_NUM];	
	int[] cost_food = new int[FOOD_NUM];
	
	/// <summary>
	/// Bit i of the packed service value maps to entry i here; entry 0 is duty free.
	/// </summary>
	bool[] check_service_list = new bool[SERVICE_NUM];

	int scroll_item_distance;
	
	float range;
	
	/// <summary>
	/// Six meal slots taken as three pairs (0-1, 2-3, 4-5), each value a food index where 0 means
	/// no meal.
	/// </summary>
	int[] selected_meal = new int[6];
	float total_service_cost;
	int selected_food_button;
	/// <summary>
	/// Meal cost per person; MealCheck rebuilds it from selected_meal.
	/// </summary>
	float total_meal_cost;
	int total_meal_num;
	float service_satisfaction;
	float meal_satisfaction;
	/// <summary>
	/// Meal cost at which meal satisfaction reaches its cap; it grows with route length as 50 ×
	/// range / 15000.
	/// </summary>
	float basic_meal_satisfaction_cost;
	/// <summary>
	/// Which submenu (0 or 1) is open; it picks the two page-flip buttons UpdateView restyles.
	/// </summary>
	int page;
	
	int font_size;
	int font_size2;
	
	REQUEST	request_idx;


	void Start () {
		// The string table depends on the current language, so every text set below comes from it.
		lang_mgr = new Lang("language", "makeroute_" + gl.Language);
		font_size = UNICODE_FONT_SIZE;
		font_size2 = UNICODE_FONT_SIZE_2;
		// Language values 0, 2 and 3 switch both font sizes to ASCII_FONT_SIZE; other languages
		// keep the Unicode sizes.
		if (((int)gl.Language == 0) || ((int)gl.Language == 2) || ((int)gl.Language == 3)) {
			font_size = ASCII_FONT_SIZE;
			font_size2 = ASCII_FONT_SIZE;
		} 
		textTitle.text = lang_mgr.getString("cabin_service");
		textCabinService.text = lang_mgr.getString("cabin_service");
		textAirlineMeal.text = lang_mgr.getString("airline_meal");
		textSnacks.text = lang_mgr.getString("snacks");
		textSpecialMeals.text = lang_mgr.getString("special_meals");
		textLightMeals.text = lang_mgr.getString("light_meals");
		
		for (int i=0; i<6; i++) {
			textFood[i].fontSize = font_size2;
		}
		
		// InitData must run first: it fills food_name, spriteMeal and cost_food, which
		// AddButtonFood reads, and sets range, which the meal group check below needs.
		InitData();
		AddButtonFood();
		UpdateView();
		
		// For an existing route the Next and Close buttons are hidden, so leaving goes through
		// Back, which compares and saves the changes.
		if (gl.IsNewRoute == false) {
			SetGui.SetButtonDisable(buttonNext);
			buttonClose.gameObject.SetActive(false);
			buttonNext.gameObject.SetActive(false);
		}
		
		// Tutorial Page 25-2
		if (gl.TutorialOn && (gl.TutorialIdx == 26)) {
			SceneLoader.tutorialMgr.Next();
			buttonClose.interactable = false;
			buttonBack.interactable = false;
			SetGui.SetButtonDisable(buttonNext);
		}
		
		// Range picks how many meal pairs are offered: up to 5000 only groupMeal[0], above 5000 up
		// to 10000 the first two, and all three beyond 10000. Slots hidden here keep whatever
		// values were restored into selected_meal.
		if (range <= 5000) {
			for(int i=1; i<3; i++) {
				groupMeal[i].SetActive(false);
			}
		} else if (range > 5000 && range <= 10000) {
			groupMeal[2].SetActive(false);
		}
				
		StartCoroutine(Init());
	}
	
	/// <summary>
	/// Reads the layer position and the item height after a 0.01 second delay instead of in Start.
	/// ScrollUpdateView returns early until ResetScrollList sets is_init_complete, so calls from
	/// TabList or UpdateView before then leave the strip alone.
	/// </summary>
	IEnumerator Init() {
		yield return new WaitForSeconds(0.01f);
		begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;
		// Item spacing is the prefab height plus an 8-unit gap; for example a 72-high item gives a
		// step of 80.
		scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;
		InitScrollList();
		ScrollUpdateView();
	}

	/// <summary>
	/// While the tutorial is at this step, Next is re-enabled every frame, undoing the disable
	/// applied in Start.
	/// </summary>
	void Update() {
		// Tutorial Page 27
		if (gl.TutorialOn && (gl.TutorialIdx == 28)) {
			SetGui.SetButtonEnable(buttonNext);
		}
	}
	
	// Food Menu 초기화
	void InitData() {
		unit_list= new List<GameObject>();
		total_item_num = UNIT_NUM;
		
		// Sprites are loaded by index, so sprite n, name n and cost n all describe the same food.
		for(int i=0; i <FOOD_NUM; i++) {
			spriteMeal[i] = Resources.Load<Sprite>("Sprite/RouteManage/meal_" + i);
		}
		
		for(int i=0; i <SERVICE_NUM; i++) {
			check_service_list[i] = false;
		}

		per_service_used[0] = 20;
		per_service_used[1] = 100;
		per_service_used[2] = 80;
		per_service_used[3] = SERVICE_SATISFACTION_MAX;
		per_service_used[4] = 100;
		per_service_used[5] = 60;
		per_service_used[6] = 100;
		per_service_used[7] = 5;
		per_service_used[8] = SERVICE_SATISFACTION_MAX;
		per_service_used[9] = 100;
		per_service_used[10] = 100;
		per_service_used[11] = 60;
		per_service_used[12] = 100;
		per_service_used[13] = 20;
		
		cost_service[0] = 0;
		cost_service[1] = 0;
		cost_service[2] = 2;
		cost_service[3] = 3;
		cost_service[4] = 3;
		cost_service[5] = 3;
		cost_service[6] = 4;
		cost_service[7] = 5;
		cost_service[8] = 5;
		cost_service[9] = 5;
		cost_service[10] = 7;
		cost_service[11] = 7;
		cost_service[12] = 8;
		cost_service[13] = 12;
		
		per_service_satisfaction[0] = 3;
		per_service_satisfaction[1] = 2;
		per_service_satisfaction[2] = 3;
		per_service_satisfaction[3] = 2;
		per_service_satisfaction[4] = 2;
		per_service_satisfaction[5] = 2;
		per_service_satisfaction[6] = 4;
		per_service_satisfaction[7] = 1;
		per_service_satisfaction[8] = 3;
		per_service_satisfaction[9] = 3;
		per_service_satisfaction[10] = 4;
		per_service_satisfaction[11] = 4;
		per_service_satisfaction[12] = 5;
		per_service_satisfaction[13] = 2;
				
		// Food names come from the language table by index; food 0 is the empty choice and costs
		// 0.
		for(int i=0; i < FOOD_NUM; i++) {
			food_name[i] = lang_mgr.getString("food_name_" + i);
		}
		cost_food[0] = 0;
		cost_food[1] = 4;
		cost_food[2] = 6;
		cost_food[3] = 6;
		cost_food[4] = 4;
		cost_food[5] = 13;
		cost_food[6] = 13;
		cost_food[7] = 13;
		cost_food[8] = 10;
		cost_food[9] = 7;
		cost_food[10] = 7;
		cost_food[11] = 7;
		cost_food[12] = 7;
		cost_food[13] = 8;
		cost_food[14] = 8;
		cost_food[15] = 8;
		cost_food[16] = 8;
		cost_food[17] = 8;
		cost_food[18] = 8;
		cost_food[19] = 8;
		cost_food[20] = 8;
		cost_food[21] = 8;
		cost_food[22] = 8;
		cost_food[23] = 8;
		cost_food[24] = 8;
		cost_food[25] = 14;
		cost_food[26] = 14;
		cost_food[27] = 14;
		cost_food[28] = 18;
		cost_food[29] = 18;
		cost_food[30] = 18;
		cost_food[31] = 17;
		cost_food[32] = 17;
		cost_food[33] = 15;
		cost_food[34] = 15;
		cost_food[35] = 15;
		cost_food[36] = 16;
		cost_food[37] = 18;
		cost_food[38] = 14;
		cost_food[39] = 12;
		cost_food[40] = 16;
		cost_food[41] = 16;
		cost_food[42] = 12;
		cost_food[43] = 12;
		cost_food[44] = 10;
		cost_food[45] = 10;
		cost_food[46] = 12;
		
		
		total_meal_cost = 0;
		
		// For an existing route, rebuild the three-city list from the stored legs. stop_over 0 is
		// a direct route. Stop_over 1 is the first leg, whose next route entry continues to the
		// third city. Stop_over 2 is the second leg, whose previous entry starts at the first
		// city. The route's stored values are then copied into leg slot 0.
		if (gl.IsNewRoute == false) {
			if (gl.Route[0][gl.SelectedRoute].stop_over == 0) {
				gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute].city[0];
				gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[1];
				gl.CityForRoute[2] = -1;
			} else {
				if (gl.Route[0][gl.SelectedRoute].stop_over == 1) {
					gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute].city[0];
					gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[1];
					gl.CityForRoute[2] = gl.Route[0][gl.SelectedRoute + 1].city[1];
				} else {
					gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute - 1].city[0];
					gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[0];
					gl.CityForRoute[2] = gl.Route[0][gl.SelectedRoute].city[1];
				}
			}
			gl.MakeRouteIdx = 0;
			gl.SelectService[0] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].cabin_service;
			gl.SelectFood[0] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].meal;
			gl.ServiceCost[0] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].service_cost;
			gl.RouteServiceLevel[0] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].service_level;
		}
		
		range = gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1]);
		// The second leg of a stopover route (new-route leg 1, or an existing route with stop_over
		// 2) measures city 1 to city 2 instead of city 0 to city 1.
		if (gl.IsNewRoute && gl.MakeRouteIdx == 1 || gl.IsNewRoute == false && gl.Route[0][gl.SelectedRoute].stop_over == 2) {
			range = gl.GetDistance(gl.CityForRoute[1], gl.CityForRoute[2]);
		}
		// For example, a 6000 range gives 50 × 0.4 = 20, so meals costing 20 or more per person
		// reach full meal satisfaction.
		basic_meal_satisfaction_cost = MAX_MEAL_COST * (range / 15000f);

		// Earlier choices are restored for an existing route, or for a new-route leg whose changed
		// flag was set by a previous Back or Next; otherwise all services and meals start empty.
		if (gl.IsNewRoute == false || (gl.IsNewRoute == true && gl.MakeRouteChanged[3 + gl.MakeRouteIdx] == true)) {
			int tmp_value = 0;
			if (gl.IsNewRoute) {
				tmp_value = gl.SelectService[gl.MakeRouteIdx];
			} else {
				tmp_value = gl.Route[0][gl.SelectedRoute].cabin_service;
			}
			
			// Unpacks the service bitmask low bit first: a value of 9 (binary 1001) turns on
			// services 0 and 3.
			for(int i=0; i<SERVICE_NUM; i++) {
				if (tmp_value % 2 == 1) {
					check_service_list[i] = true;
				} else {
					check_service_list[i] = false;
				}
				tmp_value /= 2;
			}
			
			ServiceCheck();
			
			long tmp_food = 0;
			if (gl.IsNewRoute) {
				tmp_food = gl.SelectFood[gl.MakeRouteIdx];
			} else {
				tmp_food = gl.Route[0][gl.SelectedRoute].meal;
			}
			// Unpacks the meal value as six base-50 digits, lowest digit into slot 5. For example,
			// 937500007 gives slot 5 = 7, then four zeros, then slot 0 = 3. All 47 food indices
			// are below 50, so each fits in one digit.
			for (int i=5; i>=0; i--) {
				selected_meal[i] = (int)(tmp_food % MAX_MEAL_COST);
				tmp_food /= MAX_MEAL_COST;
			}
			MealCheck();
		}
	}
	
	// 푸드 버튼 생성
	void AddButtonFood() {
		food_list = new List<GameObject>();
		for (int i=0; i<FOOD_NUM; i++) {
			GameObject item_food = Instantiate(prefab_food_list) as GameObject;
			// Foods 1 to 24 (below UNICODE_FONT_SIZE_2, whose value is 25) go under
			// ImageSelectMeal1; food 0 and foods 25 to 46 go under ImageSelectMeal2. Each goes
			// into the child named "Food" + index.
			if (i>0 && i<UNICODE_FONT_SIZE_2) {
				item_food.transform.SetParent(this.transform.FindChild("ImageSelectMeal1").FindChild("Food"+i));
			} else {
				item_food.transform.SetParent(this.transform.FindChild("ImageSelectMeal2").FindChild("Food"+i));
			}
			item_food.transform.localScale = Vector3.one;
			item_food.transform.localPosition = Vector3.zero;

			// 버튼 이벤트 추가
			GameObject button_food = item_food.transform.FindChild("ButtonFood").gameObject;
			// The button is renamed with its food index, because SelectFood finds the chosen food
			// by parsing this name.
			button_food.transform.name = "ButtonFood" + i;
			button_food.GetComponent<Button>().onClick.AddListener(SelectFood);
			button_food.GetComponent<Image>().sprite = spriteMeal[i];
			// TextName
			item_food.transform.FindChild("TextFoodName").GetComponent<Text>().fontSize = font_size;
			item_food.transform.FindChild("TextFoodName").GetComponent<Text>().text = food_name[i];
			// Foods 5 to 8 show their price in orange, all others in green; UpdateView uses the
			// same range for the selected slots.
			if (i > 4 && i < 9) {
				item_food.transform.FindChild("TextFoodCost").GetComponent<Text>().color = new Color(1, 128 / 255f, 0);
			} else {
				item_food.transform.FindChild("TextFoodCost").GetComponent<Text>().color = new Color(144 / 255f, 196 / 255f, 34 / 255f);
			}
			item_food.transform.FindChild("TextFoodCost").GetComponent<Text>().text = "$" + cost_food[i];
			
			food_list.Add(item_food);
		}
	}

	// 스크롤 리스트 초기화
	void InitScrollList() {
		// Without a prefab no units are made, and ScrollUpdateView stays inactive because
		// is_init_complete is never set.
		if (prefab_scroll_list == null) return;
		
		for (int i=0; i<UNIT_NUM; i++) {
			GameObject unit = Instantiate(prefab_scroll_list);
			// Every unit shares the TabList handler, which tells units apart by their names.
			unit.GetComponent<Button>().onClick.AddListener(TabList);
			unit.SetActive(true);
			unit_list.Add(unit);
		}
		// Calls ResetScrollList to name and place the new units.
		ResetScrollList();
	}
	
	// 스크롤 리스트 리셋
	void ResetScrollList() {
		RectTransform rect = scrolling_layer.gameObject.GetComponent<RectTransform>();
		Vector3 pos = scrolling_layer.GetComponent<RectTransform>().position;

		int idx = 0;
		foreach(GameObject unit in unit_list) {
			unit.transform.name = prefab_name + idx.ToString();
			unit.transform.SetParent(scrolling_layer.transform);
			
			RectTransform tr = unit.GetComponent<RectTransform>();
			tr.localScale = Vector3.one;
			tr.position = pos;
			// Units are laid out left to right from the left edge of the layer, each centred in
			// its own step. With a 1000-wide layer and an 80 step, unit 0 sits at x = -460 and
			// unit 1 at -380.
			tr.anchoredPosition = new Vector2(-rect.sizeDelta.x / 2 + (idx + 0.5f) * scroll_item_distance, 0);
			
			idx++;
		}
		is_init_complete = true;
	}
	
	// 스크롤 리스트 업데이트
	void UpdateScrollList(int first_idx, int last_idx) {
		int mod;
		if (first_idx < last_idx) {
			mod = 1;
		} else if (first_idx > last_idx) {
			mod = -1;
		} else {
			return;
		}
		
		Vector3 last_pos = unit_list[last_idx].GetComponent<RectTransform>().localPosition;
		unit_list[first_idx].GetComponent<RectTransform>().localPosition 
			= new Vector3 (last_pos.x + mod * scroll_item_distance, last_pos.y, 0);
		
		string name = unit_list[first_idx].transform.name;
		int value = int.Parse(name.Replace(prefab_name, string.Empty));
		int new_value = value + mod * UNIT_NUM;
		unit_list[first_idx].transform.name = prefab_name + new_value.ToString();
		
		GameObject tredi = unit_list[first_idx];
		unit_list.RemoveAt(first_idx);
		if (first_idx < last_idx) {
			unit_list.Add(tredi);
		} else {
			unit_list.Insert(0, tredi);
		}
		
		ScrollUpdateView();
	}

	public void scrollViewDidScroll(){
	}

	private void TabList() {
		gl.PlaySound_ClickButton();
		GameObject instance = EventSystem.current.currentSelectedGameObject;
		// The unit number plus 1 is the service index, so unit 0 toggles service 1.
		int item_idx = int.Parse(instance.gameObject.transform.name.Replace(prefab_name, string.Empty)) + 1;
		Debug.Log(item_idx + "selected !!");
		
		check_service_list[item_idx] = !check_service_list[item_idx];
		
		// The order matters: totals are recomputed before the text refresh, then the strip sprites
		// are refreshed.
		ServiceCheck();
		UpdateView();
		ScrollUpdateView();
	}

	// Satisfaction 계산
	private void ServiceCheck() {
		total_service_cost = 0;
		service_satisfaction = 0;
		
		int tmp = 0;
		// Cost adds the charged share of each checked service. For example, services 2 and 6 give
		// 0.8 × 2 + 1.0 × 4 = 5.6 per person.
		for (int i=0; i<SERVICE_NUM; i++) {
			if (check_service_list[i]) {
				// Cost
				total_service_cost += (per_service_used[i] / 100.0f) * cost_service[i];
				Debug.Log("total_service_cost = " + total_service_cost
									+ "per_service_used[i] = " + per_service_used[i]
				                  + "cost_service[i] = " + cost_service[i]);
				// Satisfaction
				tmp += per_service_satisfaction[i];
			}
		}
		// Raw satisfaction is divided by (range + 1000) / 10000, and that divisor is capped at 1,
		// so routes shorter than 9000 raise the score. Range 4000 turns a raw 7 into 14. The
		// result is capped at 40.
		service_satisfaction = Mathf.Min(tmp / (Mathf.Min(((range + 1000) / 10000), 1)), SERVICE_SATISFACTION_MAX);
	}

	// Meal 체크
	private void MealCheck() {
		total_meal_cost = 0;
		meal_satisfaction = 0;
		total_meal_num = 0;

		// Each pair counts at full price when only one slot is set, and at the average of both
		// when both are set. An empty pair adds cost_food[0], which is 0. total_meal_num counts
		// the non-empty slots.
		for(int i=0; i<3; i++) {
			if (selected_meal[i * 2] != 0 && selected_meal[i * 2 + 1] == 0) {
				total_meal_cost += cost_food[selected_meal[i * 2]];
			} else if (selected_meal[i * 2] == 0 && selected_meal[i * 2 + 1] != 0) {
				total_meal_cost += cost_food[selected_meal[i * 2 + 1]];
			} else {
				total_meal_cost += (cost_food[selected_meal[i * 2]] + cost_food[selected_meal[i * 2 + 1]]) / 2f;
			}
			
			if (selected_meal[i * 2] != 0) total_meal_num++;
			if (selected_meal[i * 2 + 1] != 0) total_meal_num++;
		}

		// Satisfaction is the cost's share of basic_meal_satisfaction_cost times 40, capped at 40:
		// a cost of 10 against a basic 20 gives 20.
		if (total_meal_cost != 0) {
			if ((total_meal_cost / basic_meal_satisfaction_cost) > 1) {
				meal_satisfaction = SERVICE_SATISFACTION_MAX;	
			} else {
				meal_satisfaction = (total_meal_cost / basic_meal_satisfaction_cost) * SERVICE_SATISFACTION_MAX;
			}
		}
	}
	
	/// <summary>
	/// Writes this leg's choices into gl at MakeRouteIdx. The multipliers are 50 to the powers 5
	/// down to 0, so this packing is the reverse of the unpacking in InitData. Cost is cut to a
	/// whole number, and the level adds the basic 20.
	/// </summary>
	private void setService() {
		gl.SelectFood[gl.MakeRouteIdx] = selected_meal[0] * 312500000L
										+ selected_meal[1] * 6250000 
										+ selected_meal[2] * 125000
										+ selected_meal[3] * 2500
										+ selected_meal[4] * MAX_MEAL_COST
										+ selected_meal[5]; 
		gl.SelectService[gl.MakeRouteIdx] = GetSelectService();
		gl.ServiceCost[gl.MakeRouteIdx] = (int)(total_meal_cost + total_service_cost);
		gl.RouteServiceLevel[gl.MakeRouteIdx] = service_satisfaction + meal_satisfaction + BASIC_SATISFACTION;
	}
	
	/// <summary>
	/// Packs check_service_list into an int, entry i becoming bit i, so services 0 and 3 give 1 + 8
	/// = 9.
	/// </summary>
	private int GetSelectService() {
		int service_num = 0;
		int tmp_idx = 1;
		for (int i=0; i<SERVICE_NUM; i++) {
			if (check_service_list[i]) {
				service_num += tmp_idx;
			}
			tmp_idx *= 2;
		}
		return service_num;
	}

	public void CloseSelectMenu(int page) {
		gl.PlaySound_ClosingPage();
		select_menu_vc[page].SetActive(false);
		
		if ( gl.TutorialOn && (gl.TutorialIdx == 28) ) {
			SceneLoader.tutorialMgr.SetArrowEnable(true);
		}
	}
	
	public void TabPage(int sender) {
		gl.PlaySound_ClickButton();
		page = sender;
		select_menu_vc[page].SetActive(true);
		// Opening one submenu always closes the other.
		select_menu_vc[(page+1) % 2].SetActive(false);
		UpdateView();
	}

	public void Flip() {
		gl.PlaySound_NextButton();
		// Toggles between pages 0 and 1.
		page = ++page % 2;
		select_menu_vc[page].SetActive(true);
		select_menu_vc[(page+1) % 2].SetActive(false);
		UpdateView();
	}

	/// <summary>
	/// Remembers which of the six meal slots the next SelectFood fills, then opens the current
	/// submenu.
	/// </summary>
	public void Menu(int sender) {
		gl.PlaySound_OpeningSubMenu();
		selected_food_button = sender;
		select_menu_vc[page].SetActive(true);
		UpdateView();
		
		if ( gl.TutorialOn && (gl.TutorialIdx == 28) ) {
			SceneLoader.tutorialMgr.SetArrowEnable(false);
		}
	}

	public void SelectDutyFree() {
		// Duty free can only be bought here, behind a confirmation when cash is above 10. Turning
		// it off is only possible while a new route is being made; for an existing route that
		// already has it, the button does nothing.
		if (gl.IsNewRoute == false) {
			if (check_service_list[0] == false) {
				if (gl.CompanyCash[gl.CompanyIndex] > 10) {
					gl.MessageAdd = "$ 300K";
					showMessageBox(3, 76);
				} else {
					showMessageBox(2, 44);
				}
			}
		} else {
			if (check_service_list[0] == false) {
				if (gl.CompanyCash[gl.CompanyIndex] > 10) {
					gl.MessageAdd = "$ 300K";
					showMessageBox(3, 76);
				} else {
					showMessageBox(2, 44);
				}
			} else {
				gl.PlaySound_ClickButton();
				check_service_list[0] = false;
				ServiceCheck();
				UpdateView();
			}
		}
	}

	/// <summary>
	/// setService runs first so that gl holds this screen's values. A new route saves them and
	/// returns to the schedule view. An existing route is updated through Response only if one of
	/// the four stored values differs; otherwise the route management view opens unchanged.
	/// </summary>
	public void Back() {
		setService();
		if (gl.IsNewRoute) {
			gl.PlaySound_BackButton();
			// Setting this flag makes InitData restore these choices when this leg is opened
			// again.
			gl.MakeRouteChanged[3 + gl.MakeRouteIdx] = true;
			var prefab = Resources.Load<GameObject>("SubView/MakeRoute/ScheduleFareVC");
			GameObject tmp = Instantiate(prefab);
			Destroy(this.gameObject.transform.parent.gameObject);
		} else if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].cabin_service != gl.SelectService[gl.MakeRouteIdx] ||
				   gl.Route[gl.CompanyIndex][gl.SelectedRoute].meal != gl.SelectFood[gl.MakeRouteIdx] ||
				   gl.Route[gl.CompanyIndex][gl.SelectedRoute].service_cost != gl.ServiceCost[gl.MakeRouteIdx] ||
				   gl.Route[gl.CompanyIndex][gl.SelectedRoute].service_level != gl.RouteServiceLevel[gl.MakeRouteIdx]) {
			request_idx = REQUEST.CHANGE_SERVICE;
			Response();
		} else {
			gl.PlaySound_BackButton();
			var prefab = Resources.Load<GameObject>("SubView/MakeRoute/RouteManagementVC");
			GameObject tmp = Instantiate(prefab);
			tmp.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>());
			tmp = null;
			Destroy(this.gameObject.transform.parent.gameObject);
		}
	}
	
	public void Next() {
		setService();
		// On the first leg of a stopover route, Next moves to leg 1 and reopens the schedule view
		// for it. In every other case it asks for confirmation, and closeMessageYes then registers
		// the route.
		if (gl.CityForRoute[2] > -1 && gl.MakeRouteIdx == 0) {
			gl.PlaySound_OpeningPage();
			gl.MakeRouteChanged[3 + gl.MakeRouteIdx] = true;
			gl.MakeRouteIdx = 1;
			var prefab = Resources.Load<GameObject>("SubView/MakeRoute/ScheduleFareVC");
			GameObject tmp = Instantiate(prefab);
			Destroy(this.gameObject.transform.parent.gameObject);
		} else {
			if (gl.TutorialOn && (gl.TutorialIdx == 28)) {
				SceneLoader.tutorialMgr.Next();
			}
			showMessageBox(3, 31);
		}
	}

	public void Close() {
		// Closing is blocked for the whole tutorial.
		if (gl.TutorialOn) {
			return;
		}
		
		showMessageBox(3, 191);
	}
	
	public void Help() {
		gl.PlaySound_HelpButton();
		gl.HelpNum = 6;
		var prefab = Resources.Load<GameObject>("SubView/HelpVC");
		GameObject tmp = Instantiate(prefab);
	}
	
	public void SelectFood() {
		gl.PlaySound_ClickButton();
		GameObject instance = EventSystem.current.currentSelectedGameObject;
		// The food index is taken from the button name set in AddButtonFood.
		int food_idx = int.Parse(instance.gameObject.transform.name.Replace("ButtonFood", string.Empty));	
		// selectedMeal 중복선택
		for(int i=0; i<6; i++) {
			food_list[selected_meal[i]].transform.FindChild("ButtonFood"+selected_meal[i]).GetComponent<Button>().interactable = true;
			food_list[selected_meal[i]].transform.FindChild("ButtonFood"+selected_meal[i]).GetComponent<Image>().color = Color.white;
		}
		selected_meal[selected_food_button] = food_idx;
		MealCheck();
		// Closes the submenu that holds the picked food, using the same 1-to-24 split as
		// AddButtonFood.
		if (food_idx < UNICODE_FONT_SIZE_2 && food_idx > 0)
			select_menu_vc[0].SetActive(false);
		else
			select_menu_vc[1].SetActive(false);
		UpdateView();
		
		if ( gl.TutorialOn && gl.TutorialIdx == 28 ) {
			SceneLoader.tutorialMgr.SetArrowEnable(true);
		}
	}
	
	public void ScrollUpdateView() {
		if (!is_init_complete) return;
		
		foreach(GameObject unit in unit_list) {
			if (gl != null) {
				int item_idx = int.Parse(unit.transform.name.Replace(prefab_name, string.Empty));
				// Units numbered 13 or more have no service and are hidden; the others show the on
				// or off sprite of service number + 1.
				if (item_idx < total_item_num) {
					unit.SetActive(true);
					if (check_service_list[item_idx + 1] == true) {
						unit.GetComponent<Image>().sprite = spriteService[item_idx + 1];
					} else {
						unit.GetComponent<Image>().sprite = spriteServiceDn[item_idx + 1];
					}
				} else {
					unit.SetActive(false);
				}
			}
		}
	}
	public void UpdateView() {
		// CityForRoute[2] of -1 means a direct route. A stopover route shows whichever leg is
		// being edited and a stopover marker; the first leg's text is drawn in gray.
		if (gl.CityForRoute[2] == -1) {
			imageRoute.GetComponent<Image>().enabled = false;
			imageIcon.sprite = spriteIcon[(int)gl.IsCargo];
			textRoute.color = Color.white;
			textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name;
			imageStopOver.gameObject.SetActive(false);
		} else {
			imageRoute.GetComponent<Image>().enabled = true;
			imageIcon.sprite = spriteIcon[2];
			imageStopOver.gameObject.SetActive(true);
			if (gl.IsNewRoute && gl.MakeRouteIdx == 1 || 
				gl.IsNewRoute == false && gl.Route[0][gl.SelectedRoute].stop_over == 2) {
				textRoute.text = gl.City[gl.CityForRoute[1]].name + " - " + gl.City[gl.CityForRoute[2]].name;
				imageStopOver.sprite = spriteStopOver[1];
			} else {
				textRoute.color = gl.Gray;
				textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name;
				imageStopOver.sprite = spriteStopOver[0];
			}
		}
		// Resizes the route label background to the text width plus 70.
		imageRoute.rectTransform.sizeDelta = new Vector2(imageRoute.transform.FindChild("TextRoute").GetComponent<Text>().preferredWidth + 70, imageRoute.rectTransform.sizeDelta.y);
		// Satisfaction 초기화
		if (check_service_list[0] == true) {
			buttonDutyFree.GetComponent<Image>().sprite = spriteDutyFree[1];
		} else {
			buttonDutyFree.GetComponent<Image>().sprite = spriteDutyFree[0];
		}
		
		// The duty free button is hidden when the first two cities are in the same country, and
		// nothing here shows it again.
		if (gl.City[gl.CityForRoute[0]].country == gl.City[gl.CityForRoute[1]].country) {
			buttonDutyFree.gameObject.SetActive(false);
		}
		
		// Page Flipper
		buttonPage[(page*2)].GetComponent<Image>().sprite = spritePage[0];
		buttonPage[(page*2)+1].GetComponent<Image>().sprite = spritePage[1];
		
		// Food Menu 체크된 상태
		for (int i=0; i<6; i++) {
			if (selected_meal[i] != 0) {
				food_list[selected_meal[i]].transform.FindChild("ButtonFood"+selected_meal[i]).GetComponent<Button>().interactable = false;
				food_list[selected_meal[i]].transform.FindChild("ButtonFood"+selected_meal[i]).GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
			}
		}

		// The displayed service satisfaction includes the basic 20, matching the first term of the
		// total line below.
		textServiceSatisfactionValue.text = string.Format("{0:0.0}", service_satisfaction + 20) + "%";
		textServicePriceValue.text = string.Format("{0:0.0}", total_service_cost) + lang_mgr.getString("person");
		
		for (int i=0; i<6; i++) {
			buttonFood[i].GetComponent<Image>().sprite = spriteMeal[selected_meal[i]];
			textFood[i].text = string.Empty + food_name[selected_meal[i]];
			textMealPrice[i].text = "$" + cost_food[selected_meal[i]];
			
			if (selected_meal[i] > 4 && selected_meal[i] < 9) {
				textMealPrice[i].color = new Color(1, 128 / 255f, 0);
			} else {
				textMealPrice[i].color = new Color(160 / 255f, 255 / 255f, 10 / 255f);
			}
		}
		textMealSatisfactionValue.text = string.Format("{0:0.0}", meal_satisfaction) + "%";
		textMealPriceValue.text = string.Format("{0:0.0}", total_meal_cost) + lang_mgr.getString("person");
		// The total reads as (service + 20) + meal = sum, the same sum setService stores as the
		// service level.
		textTotalSatisfactionValue.text = lang_mgr.getString("satisfaction") + string.Format("{0:0.0}", service_satisfaction + BASIC_SATISFACTION) + "%";
		textTotalSatisfactionValue.text += " + " + string.Format("{0:0.0}", meal_satisfaction) + "%";
		textTotalSatisfactionValue.text += " = " + string.Format("{0:0.0}", (service_satisfaction + BASIC_SATISFACTION + meal_satisfaction)) + "%";
		textTotalPriceValue.text = string.Format("{0:0.0}", total_service_cost + total_meal_cost) + lang_mgr.getString("person");
		textTotalMealNum.text = lang_mgr.getString("total_meals") + total_meal_num;
	}
	
	protected override void closeMessageYes() { 
		base.closeMessageYes();
		// Message 31 registers the route; the choice between one leg and two depends only on
		// whether a third city exists.
		if (gl.MessageIndex == 31) {
			//노선등록
			int[] planenum = new int[5];
			for (int i=0; i<5; i++) {
				if (gl.SelectedPlanes[i] >= 0) {
					planenum[i] = gl.Plane[0][gl.SelectedPlanes[i]].idx;
				} else {
					planenum[i] = -1;
				}
			}
			if (gl.CityForRoute[2] == -1) {
				request_idx = REQUEST.ADD_ROUTE;
				Response();
			} else {
				request_idx = REQUEST.ADD_SO_ROUTE;
				Response();
			}
			
		} else if (gl.MessageIndex == 58) {
			LoadInAppVC();
		} else if (gl.MessageIndex == 76) {
			if (gl.IsNewRoute) {
				check_service_list[0] = true;
				ServiceCheck();
				UpdateView();
			} else {
				check_service_list[0] = true;
				gl.SelectService[gl.MakeRouteIdx] = GetSelectService();
				request_idx = REQUEST.ADD_DUTYFREE;
				Response();
			}
		} else if (gl.MessageIndex == 191) {
			// Discards the route being made: leg index, changed flags and new-route mode are reset
			// before the view is destroyed.
			gl.MakeRouteIdx = 0;
			for(int i=0; i<5; i++) {
				gl.MakeRouteChanged[i] = false;
			}
			gl.IsNewRoute = false;
			Destroy(this.gameObject.transform.parent.gameObject);
		}
	}

	void Response() {
		// new route ---------------------------------------- //
		
		if (request_idx == REQUEST.ADD_ROUTE || request_idx == REQUEST.ADD_SO_ROUTE) {
			// One leg for a direct route, two for a stopover route; leg j runs from
			// CityForRoute[j] to CityForRoute[j + 1] and uses slot j of the fares, services and
			// meals.
			int tre = 0;
			if (gl.CityForRoute[2] == -1) {
				tre = 1;
			} else {
				tre = 2;
			}
			for (int j=0; j<tre; j++) {
				// 노선등록
				if (gl.RouteNum[0] == 0) {
					gl.Route[0][gl.RouteNum[0]].idx = 1;
				} else {
					gl.Route[0][gl.RouteNum[0]].idx = gl.Route[0][gl.RouteNum[0]-1].idx + 1;
				}
				gl.RoutePre[0, gl.RouteNum[0]].schedule = 0;
				gl.RoutePre[0, gl.RouteNum[0]].fare[0] = 0;
				gl.RoutePre[0, gl.RouteNum[0]].fare[1] = 0;
				gl.RoutePre[0, gl.RouteNum[0]].fare[2] = 0;
				
				gl.Route[0][gl.RouteNum[0]].classify = gl.IsCargo;
				gl.Route[0][gl.RouteNum[0]].city[0] = gl.CityForRoute[j];
				gl.Route[0][gl.RouteNum[0]].city[1] = gl.CityForRoute[j + 1];
				gl.Route[0][gl.RouteNum[0]].airport[0] = gl.AirportForRoute[j];
				gl.Route[0][gl.RouteNum[0]].airport[1] = gl.AirportForRoute[j + 1];
				// Cost and level come from this screen's current totals, while cabin_service and
				// meal below come from the per-leg gl slots.
				gl.Route[0][gl.RouteNum[0]].service_cost = (int)(total_meal_cost + total_service_cost);
				gl.Route[0][gl.RouteNum[0]].service_level = service_satisfaction + meal_satisfaction + BASIC_SATISFACTION;
				for (int i=0; i<5; i++) {
					if (gl.SelectedPlanes[i] >= 0) {
						gl.Route[0][gl.RouteNum[0]].plane_idx[i] = gl.Plane[0][gl.SelectedPlanes[i]].idx;
						// Planes are linked only to the first leg's route id.
						if (j == 0) {
							gl.Plane[0][gl.SelectedPlanes[i]].route_idx = gl.Route[0][gl.RouteNum[0]].idx;
						}
					} else {
						gl.Route[0][gl.RouteNum[0]].plane_idx[i] = -1;
					}
				}
				gl.Route[0][gl.RouteNum[0]].schedule = gl.Schedules;
				gl.Route[0][gl.RouteNum[0]].fare[0] = gl.Economy_fare[j];
				gl.Route[0][gl.RouteNum[0]].fare[1] = gl.Business_fare[j];
				gl.Route[0][gl.RouteNum[0]].fare[2] = gl.First_fare[j];
				gl.Route[0][gl.RouteNum[0]].cabin_service = gl.SelectService[j];
				gl.Route[0][gl.RouteNum[0]].meal = gl.SelectFood[j];
				gl.Route[0][gl.RouteNum[0]].start_turn = gl.TurnNum;
				if (gl.CityForRoute[2] == -1) {
					gl.Route[0][gl.RouteNum[0]].stop_over = 0;
				} else {
					// Legs are marked 1 and 2, which InitData uses to find the other leg of the
					// pair.
					gl.Route[0][gl.RouteNum[0]].stop_over = j + 1;
				}
				
				SceneLoader.Pmgr.AddUserRouteLine(gl.Route[0][gl.RouteNum[0]].classify);

				gl.RouteNum[0]++;
				
				
				// Company and schedule counts are kept for both directions of the city pair.
				gl.RouteSum[gl.CityForRoute[j], gl.CityForRoute[j + 1]].company_num[(int)gl.IsCargo]++;
				gl.RouteSum[gl.CityForRoute[j], gl.CityForRoute[j + 1]].schedule_num[(int)gl.IsCargo] += gl.Schedules;
				gl.RouteSum[gl.CityForRoute[j + 1], gl.CityForRoute[j]].company_num[(int)gl.IsCargo]++;
				gl.RouteSum[gl.CityForRoute[j + 1], gl.CityForRoute[j]].schedule_num[(int)gl.IsCargo] += gl.Schedules;
				
				gl.UserAirport[0, gl.CityForRoute[j]].used_slot += gl.Schedules;
				gl.UserAirport[0, gl.CityForRoute[j + 1]].used_slot += gl.Schedules;
				
				// DutyFree 확인..
				if (gl.SelectService[j] % 2 == 1) {
					gl.CompanyCash[0] -= 300;
				}
			}
			// Leaves new-route mode and clears every changed flag, so the next route starts fresh.
			gl.MakeRouteIdx = 0;
			gl.IsNewRoute = false;
			for (int i=0; i<5; i++) {
				gl.MakeRouteChanged[i] = false;
			}
			UpdateMoneyView();
			gl.PlaySound_AfterOpeningNewRoute();
			SceneLoader.MainButtonMgr.RouteOpenAnimation();
			Destroy(this.gameObject.transform.parent.gameObject);
		} else if (request_idx == REQUEST.ADD_DUTYFREE) {
			// Satisfaction 초기화
			check_service_list[0] = true;
			buttonDutyFree.GetComponent<Image>().sprite = spriteDutyFree[1];
			gl.CompanyCash[0] -= 300;
			ServiceCheck();
			UpdateMoneyView();
		} else if (request_idx == REQUEST.CHANGE_SERVICE) {
			// Commits the values setService placed in gl back to the selected route, then returns
			// to route management.
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].cabin_service = gl.SelectService[gl.MakeRouteIdx];
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].meal = gl.SelectFood[gl.MakeRouteIdx];
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].service_cost = gl.ServiceCost[gl.MakeRouteIdx];
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].service_level = gl.RouteServiceLevel[gl.MakeRouteIdx];
			
			// 서브뷰 로드 후 Destroy
			gl.PlaySound_BackButton();
			var prefab = Resources.Load<GameObject>("SubView/MakeRoute/RouteManagementVC");
			GameObject tmp = Instantiate(prefab);
			tmp.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>());
			tmp = null;
			Destroy(this.gameObject.transform.parent.gameObject);
		}
	}
}
