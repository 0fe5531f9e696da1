/*
 * Lets the player choose which cities are in play, storing 1 or 0 per city in gl.CitySelection,
 * and shows the Next button only once at least minimumCityNum are chosen. Cities appear in a
 * recycled scroll list of max_display_scroll_num row objects. Each row's name ends in its display
 * rank, and gl.ItemOrder maps each city to its rank under the current sort. Start measures row
 * spacing and localizes labels, then a delayed Init clears the selection, builds the rows, ranks
 * by name and fills them. Scrolling moves rows between the ends and renames them, and each
 * selection change calls UpdateScrollView to recount and redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class SelectBackgroundCities : MonoBehaviour 
{
	/// <summary>
	/// Read again in Start.
	/// </summary>
	private Global gl = SceneLoader.gl;
	
	public Text textTitle;
	public Text textSelectedCities;
	public Text textCityText;
	public Text textCountryText;
	public Text textAreaText;
	public Text textCodeText;
	public Text textAirportText;
	public Text textSelectAllText;
	public Text text100City;
	public Text text200City;
	public Text text300City;
	public Text textNorthAmerica;
	public Text textEurope;
	public Text textAsia;
	public Text textSouthAmerica;
	public Text textAfrica;
	public Text textOceania;
	
	public GameObject[] button_check_num = new GameObject[3];
	public GameObject[] button_check_region = new GameObject[6];
	
	public GameObject button_check_all;
	public GameObject button_next;
	public Text text_city_num;
	public Text text_min_city_num;
	
	List<GameObject> unit_list;
	
	private string prefab_name = "scroll_content_";
	public GameObject prefab_scroll_list;
	public GameObject scrolling_layer;

	/// <summary>
	/// Number of row objects ever created; they are reused for all cities as the list scrolls.
	/// </summary>
	const int max_display_scroll_num = 16;
	
	private bool is_init_complete;

	private int total_item_num;
	
	private int start_main_idx;
	/// <summary>
	/// Vertical step between rows: row height plus ofs units.
	/// </summary>
	private int scroll_item_distance;
	
	/// <summary>
	/// Content position at start; scroll offsets are measured from it.
	/// </summary>
	private Vector3 begin_drag_position;
	
	//	Function for City List Selection
	bool all_selected = false;
	/// <summary>
	/// Which top-100, top-200 or top-300 filter is active.
	/// </summary>
	bool[] num_selected = new bool[3];
	/// <summary>
	/// Which of the six continent filters is active, indexed like gl.ContinentName.
	/// </summary>
	bool[] region_selected = new bool[6];
	
	const int ofs = 6;
	
	const int minimumCityNum = 100;
	
	// Use this for initialization
	void Start()
	{
		gl = SceneLoader.gl;
		
		unit_list = new List<GameObject>();
		
		begin_drag_position = this.scrolling_layer.GetComponent<RectTransform>().localPosition;
		// Example: a row 40 units high gives 40 + 6 = 46.
		scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;
		
		updateView();
		StartCoroutine(Init());
	}
	
	IEnumerator Init()
	{
		// Data setup runs after a 0.01 second wait rather than inside Start.
		yield return new WaitForSeconds(0.01f);
		
		this.InitData();
		
		this.InitScrollList();
		// The alphabetical ranking must exist before UpdateScrollView looks cities up by rank.
		GetOrder(2);
		
		this.ResetScrollList();
		this.UpdateScrollView();
	}
	
	private void updateView()
	{
		Lang lang = new Lang("language", "select_background_cities_" + gl.Language);
		
		textTitle.text = lang.getString("title");
		textSelectedCities.text = lang.getString("selected_cities");
		textCityText.text = lang.getString("city");
		textCountryText.text = lang.getString("country");
		textAreaText.text = lang.getString("area");
		textCodeText.text = lang.getString("code");
		textAirportText.text = lang.getString("airport");
		textSelectAllText.text = lang.getString("selectall");
		text100City.text = lang.getString("city100");
		text200City.text = lang.getString("city200");
		text300City.text = lang.getString("city300");
		
		textNorthAmerica.text = gl.ContinentName[0];
		textEurope.text = gl.ContinentName[1];
		textAsia.text = gl.ContinentName[2];
		textSouthAmerica.text = gl.ContinentName[3];
		textAfrica.text = gl.ContinentName[4];
		textOceania.text = gl.ContinentName[5];
		
	}
	
	private void InitData()
	{
		for (int i = 0; i < Global.CityNum; i++)
		{
			gl.CitySelection[i] = 0;
		}
		
		total_item_num = Global.CityNum;
	}

	private void InitScrollList()
	{
		if(prefab_scroll_list == null) return;
		
		for (int i = 0; i < max_display_scroll_num; i++) 
		{
			GameObject item = Instantiate(this.prefab_scroll_list) as GameObject;
			// Every row shares one handler; SelectUnit finds the clicked row from the
			// EventSystem's selected object.
			item.transform.GetComponent<Button>().onClick.AddListener((delegate { this.SelectUnit(); }));
			item.SetActive(true);
			this.unit_list.Add(item);
		}
		
		start_main_idx = 0;
		is_init_complete = true;
	}
	
	public void SelectUnit()
	{
		GameObject _obj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
		
		// The row name "scroll_content_7" gives rank 7, and the loop finds the city whose
		// ItemOrder is 7 and flips its selection.
		int item_idx = int.Parse(_obj.gameObject.name.Replace(prefab_name, string.Empty));
		
		for(int i=0; i<Global.CityNum; i++)
		{
			if(gl.ItemOrder[i] == item_idx)
			{
				if(gl.CitySelection[i] == 0)
				{
					gl.CitySelection[i] = 1;
				}
				else
				{
					gl.CitySelection[i] = 0;
				}
				
				break;
			}
		}
		
		UpdateScrollView();
		
	}
	

	/// <summary>
	/// Gives each city a unique rank by comparing every pair and adding one to the rank of the city
	/// that sorts later. Sort 1 puts a higher busi_level + tour_level first, and sort 2 orders
	/// names by ordinal comparison; on a tie, the lower index comes first. Example for sort 1 with
	/// sums 5, 9, 5: pair (0,1) raises city 0, and pairs (0,2) and (1,2) raise city 2, giving ranks
	/// 1, 0, 2. Any other sort_by leaves every rank at 0.
	/// </summary>
	void GetOrder(int sort_by)
	{
		for(int i=0; i<Global.CityNum; i++)
		{
			gl.ItemOrder[i] = 0;
		}
		
		if(sort_by == 1)
		{
			for(int i=0; i<486; i++)
			{
				for(int j=i+1; j<Global.CityNum; j++)
				{
					if(gl.City[i].busi_level+gl.City[i].tour_level < gl.City[j].busi_level+gl.City[j].tour_level)
					{
						gl.ItemOrder[i]++;
					}
					else
					{
						gl.ItemOrder[j]++;
					}
				}
			}
		}
		
		if(sort_by == 2)
		{
			for(int i=0; i<486; i++)
			{
				for(int j=i+1; j<Global.CityNum; j++)
				{
					if(string.CompareOrdinal(gl.City[i].name, gl.City[j].name) > 0)
					{
						gl.ItemOrder[i]++;
					}
					else
					{
						gl.ItemOrder[j]++;
					}
				}
			}
		}
	}
	
	private void ResetScrollList()
	{
		RectTransform rect_tran = this.scrolling_layer.gameObject.GetComponent<RectTransform>();
		// The content height covers all cities; for example, 500 cities 46 apart give 23000, so
		// the scroll range spans the full list although only 16 rows exist.
		rect_tran.sizeDelta = new Vector2(rect_tran.rect.width, this.total_item_num * this.scroll_item_distance);
		
		this.scrolling_layer.GetComponent<RectTransform>().localPosition = new Vector3(this.begin_drag_position.x, this.begin_drag_position.y, 0); 
		Vector3 top = this.scrolling_layer.GetComponent<RectTransform>().position;
		
		int count = 0;
		foreach (GameObject item in this.unit_list) 
		{
			// Rows are named by rank 0 to 15 and stacked downward from the top of the content, one
			// spacing apart.
			item.name = this.prefab_name + count;
			item.transform.SetParent(this.scrolling_layer.transform);
			RectTransform item_rect_tran = item.GetComponent<RectTransform>();
			item_rect_tran.localScale = Vector3.one;
			item_rect_tran.position = top;
			item_rect_tran.localPosition = new Vector3(item_rect_tran.localPosition.x, item_rect_tran.localPosition.y - count * this.scroll_item_distance, 0);
			count++;
		}
	}
	
	public void UpdateScrollView()
	{
		if(is_init_complete == false) return;
		
		// Each filter button shows its check mark through a child named "Image".
		if(all_selected)
		{
			button_check_all.transform.FindChild("Image").gameObject.SetActive (true);
		}
		else
		{
			button_check_all.transform.FindChild("Image").gameObject.SetActive (false);
		}
		
		for(int i=0; i<3; i++)
		{
			if (num_selected [i])
			{
				button_check_num [i].transform.FindChild ("Image").gameObject.SetActive (true);
			}
			else
			{
				button_check_num [i].transform.FindChild ("Image").gameObject.SetActive (false);
			}
		}
		
		for(int i=0; i<6; i++)
		{
			if (region_selected [i])
			{
				button_check_region [i].transform.FindChild ("Image").gameObject.SetActive (true);
			}
			else
			{
				button_check_region [i].transform.FindChild ("Image").gameObject.SetActive (false);
			}
		}
		
		// Recounted from scratch on every refresh; the Next button appears only at minimumCityNum
		// or more.
		gl.SelectedCityNum = 0;
		
		for(int i=0; i<Global.CityNum; i++)
		{
			if(gl.CitySelection[i] == 1)
			{
				gl.SelectedCityNum++;
			}
		}
		
		if(gl.SelectedCityNum < minimumCityNum)
		{
			button_next.SetActive (false);
		}
		else
		{
			button_next.SetActive (true);
		}
		
		text_city_num.text = "" + gl.SelectedCityNum;
		
		foreach (GameObject item in this.unit_list) 
		{
			SelectBackgroundCitiesUnit item_data = item.GetComponent<SelectBackgroundCitiesUnit>();
		
			if (gl != null) 
			{
				// A row whose rank is past the last city is hidden; otherwise the city with that
				// rank is found by linear search and its text and highlight are filled in.
				int item_idx = int.Parse(item.transform.name.Replace(prefab_name, string.Empty));
				
				if(item_idx < total_item_num)
				{
					item.SetActive(true);
					
					int sorted_item_idx = 0;
					for(int i=0; i<Global.CityNum; i++)
					{
						if(gl.ItemOrder[i] == item_idx)
						{
							sorted_item_idx = i;
							break;
						}
					}
					
					if(gl.CitySelection[sorted_item_idx] == 1)
					{
						// The row's Image component serves as the selected highlight.
						item.GetComponent<UnityEngine.UI.Image>().enabled = true;
					}
					else
					{
						item.GetComponent<UnityEngine.UI.Image>().enabled = false;
					}	
					
					item_data.textCity.text = gl.City[sorted_item_idx].name;
					item_data.textCountry.text = gl.CountryName[gl.City[sorted_item_idx].country];
					item_data.textArea.text = gl.ContinentName[gl.CountryContinent[gl.City[sorted_item_idx].country]];
					item_data.textCode.text = "" + gl.AirportInfo[sorted_item_idx].code;
					item_data.textAirport.text = gl.AirportInfo[sorted_item_idx].name;
				}
				else
				{
					item.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Recycles one row. The row at first_idx is placed one spacing beyond the row at last_idx,
	/// renamed to the rank max_display_scroll_num further on, and moved to the matching end of
	/// unit_list, so list order keeps following screen order. Example going down: row
	/// "scroll_content_0" at index 0 moves below index 15 and becomes "scroll_content_16".
	/// </summary>
	private void UpdateScrollList(int first_idx, int last_idx)
	{
		int direction;

		if (first_idx < last_idx) {
			//last idx is downer
			direction = 1;
		} else if (first_idx > last_idx) {
			//last idx is upper
			direction = -1;
		} else {
			return;
		}

		Vector3 last_localpos = this.unit_list [last_idx].GetComponent<RectTransform> ().localPosition;
		// direction 1 places the row below, at lower y, and -1 places it above.
		this.unit_list [first_idx].GetComponent<RectTransform> ().localPosition = new Vector3 (last_localpos.x, last_localpos.y - direction * this.scroll_item_distance, 0);
		//데이터를 수정
		
		string oldName = this.unit_list [first_idx].name;
		int old_item_idx = int.Parse (oldName.Replace (prefab_name, string.Empty));
		int new_item_idx = old_item_idx + direction * max_display_scroll_num;
		this.unit_list [first_idx].name = prefab_name + new_item_idx;
		
		GameObject first_item = unit_list [first_idx];
		unit_list.RemoveAt (first_idx);
		if (first_idx < last_idx) {
			unit_list.Add (first_item);
		} else 
		{
			unit_list.Insert (0, first_item);
		}
			
		UpdateScrollView();
	}
	
	public void scrollViewDidScroll()
	{
		// offset divides by the spacing, which stays 0 until Start sets it.
		if(scroll_item_distance == 0) return;
		
		Vector3 current_position = ((RectTransform)this.scrolling_layer.transform).localPosition;
		// Offset in rows: content moved up by 3.4 spacings gives 3.4.
		float offset = (current_position.y - this.begin_drag_position.y)/this.scroll_item_distance;
		
		// Moves top rows to the bottom once the content has scrolled more than one row past the
		// current first rank and more cities remain below. Example: start 0 and offset 3.4 give 3
		// passes, leaving the first rank at 3; the loop stops early when the last city is reached.
		if((start_main_idx + max_display_scroll_num) < total_item_num && offset > (start_main_idx + 1))
		{
			for (int i = ((int)offset - this.start_main_idx), pass = 0; pass < i; pass++) 
			{
				this.UpdateScrollList (0, max_display_scroll_num - 1);
				this.start_main_idx = int.Parse (this.unit_list [0].name.Replace (this.prefab_name, string.Empty));
				if (this.start_main_idx + max_display_scroll_num >= this.total_item_num) {
					break;
				}	
			}
		} 
		else if (this.start_main_idx > 0 &&  offset < this.start_main_idx) 
		{
			// Scrolling back up moves bottom rows to the top. Example: first rank 3 and offset 1.2
			// give 2 passes, leaving it at 1; the loop stops at rank 0.
			for (int i = (this.start_main_idx - (int)offset), pass = 0; pass < i; pass++) 
			{	
				this.UpdateScrollList (max_display_scroll_num - 1, 0);
				this.start_main_idx = int.Parse (this.unit_list [0].name.Replace (this.prefab_name, string.Empty));					
				if(this.start_main_idx <= 0)
				{
					break;
				}
			}
		}
	}
	
	public void SelectAll()
	{
		// Toggles all cities on or off and clears both other filters, so select-all never combines
		// with them.
		if(all_selected)
		{
			all_selected = false;
			
			for(int i=0; i<Global.CityNum; i++)
			{
				gl.CitySelection[i] = 0;
			}
		}
		else
		{
			all_selected = true;
			for(int i=0; i<Global.CityNum; i++)
			{
				gl.CitySelection[i] = 1;
			}
		}
		
		for(int i=0; i<3; i++)
		{
			num_selected [i] = false;
		}
		for(int i=0; i<6; i++)
		{
			region_selected[i] = false;
		}
		UpdateScrollView();
	}
	
	public void SelectNum(int idx)
	{
		// Ranks by level first so the top-N loop can take ranks 0 to N-1; ranks switch back to
		// alphabetical before redrawing.
		GetOrder(1);			//	Sort City by City Level
		bool was_selected = num_selected[idx];
		
		for(int i=0; i<Global.CityNum; i++)
		{
			gl.CitySelection[i] = 0;
		}
		
		all_selected = false;
		
		for(int i=0; i<3; i++)
		{
			num_selected[i] = false;
		}
		for(int i=0; i<6; i++)
		{
			region_selected[i] = false;
		}
		
		// Pressing an active size filter clears it and leaves no city selected; otherwise idx 0, 1
		// or 2 selects the first 100, 200 or 300 ranks.
		if(!was_selected)
		{
			for(int i=0; i<3; i++)
			{
				num_selected[i] = false;
			}
			
			num_selected[idx] = true;
			for(int i=0; i<(idx+1)*minimumCityNum; i++)		//	Select Top 100/200/300 CityLevel
			{
				for(int j=0; j<Global.CityNum; j++)
				{
					if(gl.ItemOrder[j] == i)
					{
						gl.CitySelection[j] = 1;
						break;
					}
				}
			}
		}
		else
		{
			num_selected[idx] = false;
		}
		
		GetOrder(2);			//	Sort by ABC
		UpdateScrollView();
	}
	
	public void SelectRegion(int idx)
	{
		// A region filter replaces select-all or a size filter but combines with other regions,
		// since cities outside continent idx keep their selection.
		if(all_selected)
		{
			for(int i=0; i<Global.CityNum; i++)
			{
				gl.CitySelection[i] = 0;
			}
			
			all_selected = false;
		}
		for(int i=0; i<3; i++)
		{
			if(num_selected[i])
			{
				for(int j=0; j<Global.CityNum; j++)
				{
					gl.CitySelection[j] = 0;
				}
				
				for(int j=0; j<3; j++)
				{
					num_selected[j] = false;
				}
				
				break;
			}
		}
		
		if(!region_selected[idx])
		{
			region_selected[idx] = true;
		}
		else
		{
			region_selected[idx] = false;
		}
		
		for(int i=0; i<Global.CityNum; i++)
		{
			// Cities of continent idx follow the region's new state; for example, turning off
			// region 2 deselects every city whose country maps to continent 2, even ones picked
			// one by one.
			if(gl.CountryContinent[gl.City[i].country] == idx)
			{
				if(region_selected[idx])
				{
					gl.CitySelection[i] = 1;
				}
				else
				{
					gl.CitySelection[i] = 0;
				}
			}
		}
		
		UpdateScrollView();
	}
}
