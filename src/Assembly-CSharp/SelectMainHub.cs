/*
 * Main hub picker with three linked scroll lists (continent, country and city) plus a globe.
 * getOrder counts the countries and cities that exist and are marked selected, and ranks them
 * alphabetically within their continent or country. It then builds the lists and picks the first
 * continent that has any country. Each pick cascades downward to the first-ranked country and
 * city, then updates the labels, the globe highlight and the camera. List units are named
 * type*100+row, so a click recovers its list and row from the name. Globe taps arrive through
 * touchCity, and a city-info reply refreshes city data and reruns getOrder.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine.EventSystems;

public class SelectMainHub : NetworkObject {

	private enum REQUEST
	{
		GET_CITY_INFO,
		SET_MAIN_CITY
	};

	public RectTransform[]		rectTrScrollLayer;
	public GameObject			prefabScrollUnit;
	public Button[]				buttonShowScrollView;
	public Sprite[]				spriteShow;
	public Text textTitle;
	public Text textTip;
	public Text textNext;
	public Text textCityInfo;
	public Text textUserNum;
	public PlanetManager		planet_mgr;
	public GameObject			cam_manager;

	/// <summary>
	/// One list of spawned unit transforms for each list type, indexed by Area, Country and City.
	/// </summary>
	private List<Transform>[]	list_units;
	/// <summary>
	/// Whether each of the three lists is visible; OnShowScrollView flips one entry.
	/// </summary>
	private	bool[]				scroll_view_on;
	/// <summary>
	/// Current pick per list as data indices: continent, country into gl.CountryName, city into
	/// gl.City. These are not row numbers.
	/// </summary>
	private int[]				sel_idx;
	/// <summary>
	/// Alphabetical rank of each counted country within its continent, starting at 0.
	/// </summary>
	private int[]				country_order;
	/// <summary>
	/// Alphabetical rank of each counted city within its country, starting at 0.
	/// </summary>
	private int[]				city_order;
	/// <summary>
	/// Six continents; each count includes only countries with at least one existing, selected
	/// city.
	/// </summary>
	private int[]				country_num_in_region;
	private int[]				city_num_in_country;
	private int					unit_height;
	/// <summary>
	/// Compact row of each continent in the Area list; continents without countries take no row.
	/// </summary>
	private int[]				setArea;

	private const int Area = 0;
	private const int Country = 1;
	private const int City = 2;

	private REQUEST request_idx;
	
	void OnEnable() {

		Etc.Classes.Lang.Lang lang_mgr;
		lang_mgr = new Etc.Classes.Lang.Lang ("language", "select_main_hub_" + gl.Language);

		textTitle.text = lang_mgr.getString ("main_hub");
		textTip.text = lang_mgr.getString ("tip");
		textNext.text = lang_mgr.getString ("next");

		// 변수 초기화
		scroll_view_on = new bool[3];
		sel_idx		   = new int[3];
		
		for (int i = 0; i < 3; ++i)
		{
			scroll_view_on[i] = true;
			sel_idx[i]		  = 0;
		}

		country_order			= new int[Global.CountryNum];
		city_order = new int[Global.CityNum];
		country_num_in_region	= new int[6];
		city_num_in_country		= new int[Global.CountryNum];
		// Row height, used both to place units and to size each list's content.
		unit_height	   = (int)prefabScrollUnit.GetComponent<RectTransform>().rect.height;
		setArea					= new int[6];

		// list_units 동적 할당
		list_units		  = new List<Transform>[3];

		for (int i = 0; i < 3; ++i)
			list_units[i] = new List<Transform>();

		// 나라, 도시 정보 초기화
		for (int i = 0; i < Global.CityNum; ++i)
			gl.UserAirport[0,i].used_slot = gl.UserAirport[0,i].owned_slot = 0;

		// 폰트사이즈 조정(언어 지원시)
		for (int i = 0; i < 3; ++i)
		{
			// Each FontSizeOffset step takes 3 points off the button text: offset 2 gives 34.
			buttonShowScrollView[i].GetComponentInChildren<Text>().fontSize = 40 - gl.FontSizeOffset*3;
		}

		// 정렬
		getOrder();
		planet_mgr.UpdateNotExistCitySymbol();
		planet_mgr.selectMainHubVC = this;		// 지구에서 도시를 터치하면 touchCity 로
	}
	
	void OnDisable() {

		// list_units 비우기
		for (int i = 0; i < 3; ++i)
		{
			// Destroys the spawned units; OnEnable allocates fresh lists.
			foreach (Transform tr in list_units[i])
				Object.Destroy(tr.gameObject);
		}
	}

	/// <summary>
	/// Ranks by pairwise comparison: for each pair in the same group, the alphabetically later name
	/// gains one. With names B, A, C this gives A 0, B 1, C 2. On equal names the later index
	/// gains, so ranks still differ.
	/// </summary>
	void getOrder() {		

		// 대륙별 나라 개수 초기화
		for (int i = 0; i < 6; ++i)
			country_num_in_region[i] = 0;

		// 나라별 도시 개수 초기화
		for (int i = 0; i < Global.CountryNum; ++i)
			city_num_in_country[i] = 0;

		// 현재 도시 존재할 때 나라의 도시 개수 count
		for (int i = 0; i < Global.CityNum; ++i)
		{
			// Cleared here because the ranking loops below only add to it.
			city_order[i] = 0;

			// Only cities that exist and are marked in CitySelection are counted, and only these
			// appear in any list.
			if (gl.City[i].exist == 1 && gl.CitySelection[i] == 1)
				++city_num_in_country[gl.City[i].country];
		}

		// 현재 도시 존재하는 나라일 때 대륙의 나라 개수 count
		for (int i = 0; i < Global.CountryNum; ++i)
		{
			country_order[i] = 0;

			// A continent counts a country only if that country has at least one city counted
			// above.
			if (city_num_in_country[i] != 0)
				++country_num_in_region[gl.CountryContinent[i]];
		}

		// 나라 정렬
		for (int i = 0; i < 6; ++i)
			for (int j = 0; j < 164; ++j)
				if (gl.CountryContinent[j] == i && city_num_in_country[j] > 0)
					for (int k = j+1; k < Global.CountryNum; ++k)
						if (gl.CountryContinent[k] == i && city_num_in_country[k] > 0)
							if (string.Compare(gl.CountryName[j], gl.CountryName[k]) > 0) ++country_order[j]; else ++country_order[k];

		// 도시 정렬
		for (int i = 0; i < Global.CountryNum; ++i)
			for (int j = 0; j < 486; ++j)
				if (gl.City[j].country == i && gl.City[j].exist == 1 && gl.CitySelection[j] == 1)
					for (int k = j+1; k < Global.CityNum; ++k)
						if (gl.City[k].country == i && gl.City[k].exist == 1 && gl.CitySelection[k] == 1)
							if (string.Compare(gl.City[j].name, gl.City[k].name) > 0) ++city_order[j]; else ++city_order[k];

		// scroll 표시
		for (int i = 0; i < 3; ++i)
		{
			// All lists are shown again and rebuilt from the new counts, before any selection is
			// applied.
			scroll_view_on[i] = true;
			setScrollViewUnit(i);
			drawScrollView(i);
		}

		// 첫번째 도시 선택
		int first_city = 0;
		
		// Finds the first continent with a country; if none has one, first_city stays 0.
		for (int i = 0; i < 6; ++i)
		{
			if (country_num_in_region[i] > 0)
			{
				first_city = i;
				break;
			}
		}

		// A bare index 0-5 is a tag of type 0 (Area), so this selects that continent and cascades
		// to its first country and city.
		UpdateSelectScroll(first_city);

		// UI 갱신
		updateView();
	}

	void updateView() {
		
		// 선택된 Main city 정보 update
		gl.MainCity[0] = sel_idx[2];
		Debug.Log("City Name : " + gl.City[gl.MainCity[0]].name + " / sel_idx : " + sel_idx[2] + " / city : " + (int)City);

		textUserNum.text = gl.City[gl.MainCity[0]].user_num + " Users";
		textCityInfo.text = string.Format("Business : {0}\nTour : {1}", gl.City[gl.MainCity[0]].busi_level, gl.City[gl.MainCity[0]].tour_level);

		// button 표시 update
		buttonShowScrollView[0].GetComponentInChildren<Text>().text = gl.ContinentName[sel_idx[0]];
		buttonShowScrollView[1].GetComponentInChildren<Text>().text = gl.CountryName[sel_idx[1]];
		buttonShowScrollView[2].GetComponentInChildren<Text>().text = gl.City[gl.MainCity[0]].name;

		// 지구 표시 Update
		planet_mgr.SelectCityInSelectMainHubScene(sel_idx[2]);
	}

	void setCameraTransform() {

		// Stops running camera coroutines before starting the zoom and the rotation toward the
		// main city.
		SceneLoader.Cmgr.StopAllCoroutines();
		SceneLoader.Cmgr.SetFieldOfViewAnimation(6.0f, 6.0f);
		SceneLoader.Cmgr.SetRotateAnimation(gl.MainCity[0], 2.0f);
	}

	void getCityInfo() {

		// city 정보 받아오기
		string user_data = gl.UserID + "` " + gl.Passwd;
		// Set before sending, so that the reply goes to the GET_CITY_INFO branch.
		request_idx = REQUEST.GET_CITY_INFO;
		RequestToServer("initial_set/get_city_info.php", user_data);
	}

	void showScrollView() {

		for (int i = 0; i < 3; ++i)
			rectTrScrollLayer[i].parent.gameObject.SetActive(scroll_view_on[i]);
	}

	public void OnShowScrollView(int idx) {

		gl.PlaySound_ClickButton ();

		scroll_view_on[idx] = !scroll_view_on[idx];
		// The sprite follows the new state: index 1 when open, 0 when closed.
		int spriteIdx = scroll_view_on[idx] ? 1 : 0;
		buttonShowScrollView[idx].image.sprite = spriteShow[spriteIdx];

		showScrollView();
	}

	public void OnNext() {
		
		GameObject go = GameObject.Find("SceneManager");
		// DontRequireReceiver means nothing happens if SceneManager has no OnNextBySelectMainHub
		// handler.
		if(go!=null) go.SendMessage("OnNextBySelectMainHub", SendMessageOptions.DontRequireReceiver);
	}

	void addScrollViewUnit(int type, int idx, int main_idx) {

		GameObject unit = (GameObject)Instantiate(prefabScrollUnit);
		unit.GetComponent<Button>().onClick.AddListener(OnSelectUnit);
		// The name encodes list and row: the Country unit at rank 4 is "104". For Area the second
		// part is the continent index. drawScrollView and OnSelectUnit parse this name back.
		unit.name = (type*100 + idx).ToString();
		unit.transform.SetParent(rectTrScrollLayer[type].transform);
		unit.transform.localScale = Vector3.one;

		Text	text = unit.GetComponentInChildren<Text>();
		// List text shrinks 2 points per FontSizeOffset step, less than the buttons' 3.
		text.fontSize = 40 - gl.FontSizeOffset * 2;

		if (type == Area)
			text.text = gl.ContinentName[main_idx];
		else if (type == Country)
			text.text = gl.CountryName[main_idx];
		else if (type == City)
			text.text = gl.City[main_idx].name;

		list_units[type].Add(unit.transform);
	}

	void setScrollViewUnit(int type) {

		if (type == Area)
		{
		
			// Area List 비우기
			foreach (var unit in list_units[type])
				Object.Destroy(unit.gameObject);

			list_units[type].Clear();

			// Area List 채우기
			int order = 0;

			for (int i = 0; i < 6; ++i)
			{
				if (country_num_in_region[i] > 0)
				{
					addScrollViewUnit(type, i, i);
					// Compact row for continent i; drawScrollView looks it up because Area units
					// are named by continent index, not by row.
					setArea[i] = order;
					++order;
				}
			}
				
			// Rect 설정
			rectTrScrollLayer[type].sizeDelta = new Vector2(rectTrScrollLayer[type].sizeDelta.x, 6 * unit_height);
		}

		else if (type == Country)
		{
			// Country List 비우기
			foreach (var unit in list_units[type])
				Object.Destroy(unit.gameObject);

			list_units[type].Clear();

			// Country List 채우기
			for (int i = 0; i < country_num_in_region[sel_idx[0]]; ++i)
			{
				for (int j = 0; j < Global.CountryNum; ++j)
				{
					// The outer loop walks ranks upward, so units are added in alphabetical order.
					if (gl.CountryContinent[j] == sel_idx[0] && country_order[j] == i && city_num_in_country[j] > 0)
						addScrollViewUnit(type, i, j);
				}
			}

			// Rect 설정
			rectTrScrollLayer[type].sizeDelta = new Vector2(rectTrScrollLayer[type].sizeDelta.x, country_num_in_region[sel_idx[0]] * unit_height);
		}

		else if (type == City)
		{
			// City List 비우기
			foreach (var unit in list_units[type])
				Object.Destroy(unit.gameObject);

			// The old units are destroyed, and the cleared list is refilled with the selected
			// country's cities in rank order.
			list_units[type].Clear();

			// City List 채우기
			for (int i = 0; i < city_num_in_country[sel_idx[1]]; ++i)
				for (int j = 0; j < Global.CityNum; ++j)
					if (gl.City[j].country == sel_idx[1] && city_order[j] == i && gl.City[j].exist == 1 && gl.CitySelection[j] == 1)
						addScrollViewUnit(type, i, j);

			// Rect 설정
			rectTrScrollLayer[type].sizeDelta = new Vector2(rectTrScrollLayer[type].sizeDelta.x, city_num_in_country[sel_idx[1]] * unit_height);
		}
	}

	///////////Set
	void drawScrollView(int type) {

		foreach (Transform tr in list_units[type])
		{
			// The last two digits of the name: the rank for Country and City units, the continent
			// index for Area units.
			int tag = int.Parse(tr.name) % 100;

			if (type == Area)
				tr.localPosition = new Vector3(0, - setArea[tag] * unit_height, 0);
			else
				tr.localPosition = new Vector3(0, - tag * unit_height, 0);

			// Country and City units carry ranks, so the selected item's rank is compared with the
			// unit's tag.
			if ((type == Area && sel_idx[type] == tag) ||
				(type == Country && country_order[sel_idx[type]] == tag) ||
				(type == City && city_order[sel_idx[type]] == tag))
			{
				tr.GetComponent<Image>().color = gl.Yellow;
			}

			else
			{
				tr.GetComponent<Image>().color = new Color(0,0,0,0);
			}
		}
	}

	//////////click
	public void OnSelectUnit() {

		gl.PlaySound_ClickButton ();

		GameObject go = EventSystem.current.currentSelectedGameObject;
		// The name of the unit just clicked holds the full type*100+row tag.
		int tag = int.Parse(go.name);
		UpdateSelectScroll(tag);
	}

	public void UpdateSelectScroll(int tag) {

		// Splits the tag: 205 means the City list, rank 5.
		int type = tag/100;
		int idx = tag%100;

		// Check Continent
			
		if (type == Area)
		{
			sel_idx[type] = idx;

			// Update defualt Country
			for (int i = 0; i < Global.CountryNum; ++i)
			{
				// Picks the continent's rank-0 country with cities as the new default country.
				if (gl.CountryContinent[i] == sel_idx[0] && country_order[i] == 0 && city_num_in_country[i] > 0)
				{
					sel_idx[1] = i;
				}
			}

			// Update defualt City
			for (int i = 0; i < Global.CityNum; ++i)
			{
				if (gl.City[i].country == sel_idx[1] && city_order[i] == 0 && gl.City[i].exist == 1 && gl.CitySelection[i] == 1)
				{
					sel_idx[2] = i;
				}
			}
				
			// Update UI
			drawScrollView(0);
			updateView();
			// The camera turns to the new default city.
			setCameraTransform();

			for (int i = 1; i < 3; ++i)
			{
				setScrollViewUnit(i);
				drawScrollView(i);

				// Scrolls the country and city lists back to the top, since their contents were
				// rebuilt.
				rectTrScrollLayer[i].localPosition =
					new Vector3(rectTrScrollLayer[i].localPosition.x, 0, 0);
			}
		}

		// Check Country
		else if (type == Country)
		{
			// Remembered so that tapping the already selected country skips the rebuild below.
			int current_country = sel_idx[1];

			for (int i = 0; i < Global.CountryNum; ++i)
			{
				if (gl.CountryContinent[i] == sel_idx[0] && country_order[i] == idx && city_num_in_country[i] > 0)
				{
					sel_idx[1] = i;
					break;
				}
			}

			if (sel_idx[1] != current_country)
			{
				// Update defualt City
				for (int i = 0; i < Global.CityNum; ++i)
				{
					if (gl.City[i].country == sel_idx[1] && city_order[i] == 0 && gl.City[i].exist == 1 && gl.CitySelection[i] == 1)
					{
						sel_idx[2] = i;
						break;
					}
				}

				// Update UI
				drawScrollView(1);
				updateView();
				setCameraTransform();
				// Only the city list is rebuilt; the country list keeps its units and just redraws
				// the highlight.
				setScrollViewUnit(2);
				drawScrollView(2);

				rectTrScrollLayer[2].localPosition =
					new Vector3(rectTrScrollLayer[2].localPosition.x, 0, 0);
			}
		}

		// Check City
		else if (type == City)
		{
			for (int i = 0; i < Global.CityNum; ++i)
			{
				// Matches the rank from the tag to a city of the current country.
				if (gl.City[i].country == sel_idx[1] && city_order[i] == idx && gl.City[i].exist == 1 && gl.CitySelection[i] == 1)
				{
					sel_idx[2] = i;
					break;
				}
			}

			// Update UI
			drawScrollView(2);
			updateView();
			setCameraTransform();
		}
	}

	/// <summary>
	/// Syncs all three lists to a city tapped on the globe. The tap is ignored if the city does not
	/// exist. Unlike list picks, this path does not move the camera.
	/// </summary>
	public void touchCity(int city_idx) {

		// 도시가 존재하지 않으면 리턴
		if (gl.City[city_idx].exist == 0) return;

		gl.PlaySound_SelectCity ();

		// 각 idx가 바뀌었으면 drawScrollView, set Position of content

		// Area
		if (sel_idx[0] != gl.CountryContinent[gl.City[city_idx].country])
		{
			sel_idx[0] = (int)gl.CountryContinent[gl.City[city_idx].country];
			drawScrollView(0);
			rectTrScrollLayer[0].localPosition = 
				new Vector3(rectTrScrollLayer[0].localPosition.x, unit_height * sel_idx[0], 0);
		}

		// Country
		if (sel_idx[1] != gl.City[city_idx].country)
		{
			sel_idx[1] = gl.City[city_idx].country;
			setScrollViewUnit(1);
			drawScrollView(1);
			// Moves the content up by the country's rank times the row height; rank 4 with 60-unit
			// rows gives 240.
			rectTrScrollLayer[1].localPosition = 
				new Vector3(rectTrScrollLayer[1].localPosition.x, unit_height * country_order[sel_idx[1]], 0);
		}

		// City
		if (sel_idx[2] != city_idx)
		{
			sel_idx[2] = city_idx;
			setScrollViewUnit(2);
			drawScrollView(2);
			rectTrScrollLayer[2].localPosition = 
				new Vector3(rectTrScrollLayer[2].localPosition.x, unit_height * city_order[sel_idx[2]], 0);
		}
			
		// Labels and the globe highlight are refreshed even if no list changed.
		updateView();
	}

	protected override void ResponseFromServer(string content) {

		switch(request_idx) {
		// 도시 정보 관련
		case REQUEST.GET_CITY_INFO:
			{

				int idx = 0;

				string[] words = Regex.Split(content, "` ");

				// The status word is last; the first word is skipped before the city records
				// begin.
				if (string.Compare(words[words.Length-1],"load_ok") == 0)
				{
					idx++;
					// 도시 정보 Update

					for (int i = 0; i < Global.CityNum; ++i)
					{
						// Five words per city: exists flag, business level, tour level, a grade
						// factor and user count.
						gl.City[i].exist = int.Parse(words[idx++]);

						// InvariantCulture makes "0.5" parse the same way regardless of the
						// device's locale.
						float m_busi_level = float.Parse(words[idx++], CultureInfo.InvariantCulture);
						float m_tour_level = float.Parse(words[idx++], CultureInfo.InvariantCulture);
						float m_airGrade_percentage = float.Parse(words[idx++], CultureInfo.InvariantCulture);

						// Levels are scaled by the grade factor and truncated: 10 × 0.75 = 7.5
						// becomes 7.
						gl.City[i].busi_level 	= (int)(m_busi_level   * m_airGrade_percentage);
						gl.City[i].tour_level 	= (int)(m_tour_level   * m_airGrade_percentage);
						gl.City[i].user_num 	= int.Parse(words[idx++]);
					}
						
					// 도시들 정렬

					getOrder();
					// Rerun after getOrder so the globe matches the refreshed exists flags.
					planet_mgr.UpdateNotExistCitySymbol();
				}
				else
				{
					gl.MessageAdd = string.Format("[{0}]", content);					
					showMessageBox(2, 15);
				}
				break;
			}

		case REQUEST.SET_MAIN_CITY:
			{				
				if (string.Compare(content,"set_hub_ok") == 0)
				{
					// On success all three lists are hidden before the delayed message box
					// appears.
					for(int i=0; i<3; i++)
						scroll_view_on[i] = false;

					showScrollView();

					showDelayMessageBox( 1, 19, 1);
				}
				else
				{
					// Any other status shows the raw reply in brackets with message 15.
					gl.MessageAdd = string.Format("[{0}]", content);					
					showMessageBox(2, 15);
				}

				break;
			}
		}
	}
}
