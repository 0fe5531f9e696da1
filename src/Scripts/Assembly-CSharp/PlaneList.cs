/*
 * Shows the current company's aircraft as one row per model, with separate passenger and cargo
 * views and counts per model. GetData groups the fleet into the inventory table in ascending model
 * order, and the scroll list then draws rows from that table. The scroll list uses 16 recycled row
 * objects; the data index of each row is kept in its name after prefab_name, and every method
 * parses it back from there. Tapping a row, or pressing DetailAll, saves state in gl, opens the
 * detail view and destroys this view's parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Etc.Classes.GlobalService;
using Etc.Classes.Lang;
using Etc.Classes.Logger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlaneList : NetworkObject
{
	/// <summary>
	/// Number of row objects that are created and then recycled while scrolling; the literal 16 and
	/// the index 15 below depend on this value.
	/// </summary>
	private const int max_display_scroll_num = 16;

	/// <summary>
	/// Gap in pixels added under each row's height to give the row pitch.
	/// </summary>
	private const int ofs = 6;

	private const int ASCII_FONT_SIZE = 30;

	private const int UNICODE_FONT_SIZE = 25;

	private string prefab_name = "scroll_content_";

	/// <summary>
	/// One row per distinct model. The columns hold the model index, the planes not on order, those
	/// among them with no route, the planes on order, and the planes whose value is zero.
	/// </summary>
	private int[,] inventory = new int[155, 5];

	private Lang lang_mgr;

	public Text textTitle;

	[SerializeField]
	public Text[] text_sort = new Text[5];

	public Button buttonPassenger;

	public Button buttonCargo;

	public Button buttonDetail;

	public Sprite[] spritePassenger = new Sprite[2];

	public Sprite[] spriteCargo = new Sprite[2];

	public Sprite[] spriteBar = new Sprite[2];

	private List<GameObject> unit_list;

	public GameObject prefab_scroll_list;

	public GameObject scrolling_layer;

	private bool is_init_complete;

	private int total_item_num;

	private int start_main_idx;

	private int scroll_item_distance;

	private Vector3 begin_drag_position;

	private int font_size;

	private GameObject selected_button;

	/// <summary>
	/// Data index of the row to highlight once rows exist; it is restored from gl and set to -1
	/// when the user selects a row.
	/// </summary>
	private int touched_idx = -1;

	private Vector2 touch_pos = Vector2.zero;

	private Vector2 past_touch_pos = Vector2.zero;

	private Vector2 touch_vec = Vector2.zero;

	/// <summary>
	/// Largest total drag, in pixels on each axis, that still counts as a tap.
	/// </summary>
	private float touch_offset = 12f;

	private bool is_set_view;

	/// <summary>
	/// Frame in which TabList last ran.
	/// </summary>
	private int tab_list_frame = -1;

	protected override void Awake()
	{
		base.Awake();
		lang_mgr = new Lang("language", "planelist_" + gl.Language);
		// Font size is 30 for English and both Chinese languages, and 25 for every other language.
		font_size = 25;
		if (gl.Language == Language.English || gl.Language == Language.TraditionalChinese || gl.Language == Language.SimplifiedChinese)
		{
			font_size = 30;
		}
		textTitle.text = lang_mgr.getString("airplane_inventory");
		buttonPassenger.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("cargo_type_0");
		buttonCargo.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("cargo_type_1");
		buttonDetail.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("detail_all");
		buttonDetail.transform.FindChild("Text").GetComponent<Text>().fontSize = font_size;
		for (int i = 0; i < 5; i++)
		{
			text_sort[i].text = lang_mgr.getString("text_sort_" + i);
			text_sort[i].fontSize = font_size;
		}
		GetData();
		UpdateView();
		StartCoroutine(Init());
	}

	/// <summary>
	/// Waits briefly before reading layout sizes; the row pitch is the prefab height plus ofs. For
	/// example, a 100-pixel row gives 106.
	/// </summary>
	private IEnumerator Init()
	{
		yield return new WaitForSeconds(0.01f);
		begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;
		scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + 6;
		InitScrollList();
		if (is_set_view)
		{
			SetScrollViewPos();
		}
		UpdateScrollView();
	}

	private void SetView()
	{
		is_set_view = true;
	}

	public void SetScrollViewPos()
	{
		scrolling_layer.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(gl.SavePlaneListScrollOffSet.x, gl.SavePlaneListScrollOffSet.y, 0f);
		touched_idx = gl.SavePlaneListScrollStartIndex;
	}

	private void Update()
	{
		// The touch handlers run first, so a row selected this frame clears touched_idx before the
		// highlight step below.
		TouchBegan();
		TouchMoved();
		TouchEnded();
		// Highlights the restored row a single time: it runs only while touched_idx is set and
		// nothing is selected yet.
		if (touched_idx <= -1 || !(selected_button == null))
		{
			return;
		}
		foreach (GameObject unit in unit_list)
		{
			if (int.Parse(unit.transform.name.Replace(prefab_name, string.Empty)) == touched_idx)
			{
				selected_button = unit.gameObject;
				selected_button.GetComponent<Image>().sprite = spriteBar[1];
				break;
			}
		}
	}

	private void TouchBegan()
	{
		if (Input.touchCount != 1 || Input.GetTouch(0).phase != TouchPhase.Began)
		{
			return;
		}
		touch_pos = Input.GetTouch(0).position;
		if (Input.GetButtonDown("Fire1") && unit_list != null)
		{
			foreach (GameObject unit in unit_list)
			{
				if (!(unit.gameObject != EventSystem.current.currentSelectedGameObject))
				{
					if (selected_button != null)
					{
						selected_button.GetComponent<Image>().sprite = spriteBar[0];
					}
					selected_button = EventSystem.current.currentSelectedGameObject;
					selected_button.GetComponent<Image>().sprite = spriteBar[1];
					touched_idx = -1;
				}
			}
		}
		touch_vec = Vector2.zero;
		past_touch_pos = touch_pos;
	}

	private void TouchMoved()
	{
		if (Input.touchCount != 1 || Input.GetTouch(0).phase != TouchPhase.Moved)
		{
			return;
		}
		touch_pos = Input.GetTouch(0).position;
		// Adds up movement since the touch began, so TouchEnded can tell a tap from a drag.
		touch_vec += touch_pos - past_touch_pos;
		if (!(touch_vec.magnitude == 0f))
		{
			past_touch_pos = touch_pos;
		}
	}

	private void TouchEnded()
	{
		// Opens the detail view only when the release happens on a row and the total drag stays
		// under touch_offset on both axes.
		if (!Input.GetButtonUp("Fire1") || !(Mathf.Abs(touch_vec.x) < touch_offset) || !(Mathf.Abs(touch_vec.y) < touch_offset) || unit_list == null || !(EventSystem.current.currentSelectedGameObject != null))
		{
			return;
		}
		foreach (GameObject unit in unit_list)
		{
			if (unit.gameObject == EventSystem.current.currentSelectedGameObject)
			{
				TabList();
			}
		}
	}

	/// <summary>
	/// Clears the table, ranks the planes by model, then walks them in rank order and adds the
	/// planes of the chosen kind into one row per model.
	/// </summary>
	private void GetData()
	{
		for (int i = 0; i < 155; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				inventory[i, j] = 0;
			}
		}
		total_item_num = 0;
		// ItemOrder[k] ends up as the number of planes ranked before plane k, with ties on model
		// going to the higher index. For example, models [3,1,3] give ranks [1,0,2], so planes are
		// visited in the order 1, 0, 2.
		for (int k = 0; k < gl.PlaneNum[gl.CompanyIndex]; k++)
		{
			gl.ItemOrder[k] = 0;
		}
		for (int l = 0; l < gl.PlaneNum[gl.CompanyIndex] - 1; l++)
		{
			for (int m = l + 1; m < gl.PlaneNum[gl.CompanyIndex]; m++)
			{
				if (gl.Plane[gl.CompanyIndex][l].model > gl.Plane[gl.CompanyIndex][m].model)
				{
					gl.ItemOrder[l]++;
				}
				else
				{
					gl.ItemOrder[m]++;
				}
			}
		}
		int num = 0;
		int num2 = 0;
		for (int n = 0; n < gl.PlaneNum[gl.CompanyIndex]; n++)
		{
			int num3 = total_item_num;
			for (int num4 = 0; num4 < gl.PlaneNum[gl.CompanyIndex]; num4++)
			{
				if (gl.ItemOrder[num4] == num2)
				{
					num = num4;
					break;
				}
			}
			// A model with classnum greater than 0 appears only in the passenger view (IsCargo 0),
			// and a model with classnum 0 appears only in the cargo view (IsCargo 1).
			if ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][num].model].classnum > 0 && gl.IsCargo == 0) || (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][num].model].classnum == 0 && gl.IsCargo == 1))
			{
				// Reuses the existing row for this model; if there is none, num3 stays at
				// total_item_num and a new row is opened.
				for (int num5 = 0; num5 < total_item_num; num5++)
				{
					if (inventory[num5, 0] == gl.Plane[gl.CompanyIndex][num].model)
					{
						num3 = num5;
						break;
					}
				}
				inventory[num3, 0] = gl.Plane[gl.CompanyIndex][num].model;
				// A plane with order_status at or below 0 counts as owned, and it also counts as
				// unused when route_idx is -1; any other plane counts as on order.
				if (gl.Plane[gl.CompanyIndex][num].order_status <= 0)
				{
					inventory[num3, 0] = gl.Plane[gl.CompanyIndex][num].model;
					inventory[num3, 1]++;
					if (gl.Plane[gl.CompanyIndex][num].route_idx == -1)
					{
						inventory[num3, 2]++;
					}
				}
				else
				{
					inventory[num3, 3]++;
				}
				if (gl.Plane[gl.CompanyIndex][num].value == 0)
				{
					inventory[num3, 4]++;
				}
				if (num3 == total_item_num)
				{
					total_item_num++;
				}
			}
			num2++;
		}
	}

	/// <summary>
	/// Does nothing when no prefab is assigned, which leaves unit_list null.
	/// </summary>
	private void InitScrollList()
	{
		if (prefab_scroll_list == null)
		{
			return;
		}
		unit_list = new List<GameObject>();
		for (int i = 0; i < 16; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(prefab_scroll_list);
			// Clicks also call TabList, so the guard in TabList keeps the detail view from opening
			// twice in one frame.
			gameObject.GetComponent<Button>().onClick.AddListener(TabList);
			gameObject.SetActive(true);
			unit_list.Add(gameObject);
		}
		ResetScrollList();
	}

	/// <summary>
	/// Sizes the scroll content to total_item_num times the row pitch and moves it back to the top.
	/// It then renames the rows 0 to 15 and stacks each one a pitch below the one before it.
	/// </summary>
	private void ResetScrollList()
	{
		RectTransform component = scrolling_layer.gameObject.GetComponent<RectTransform>();
		component.sizeDelta = new Vector2(component.rect.width, total_item_num * scroll_item_distance);
		component.GetComponent<RectTransform>().localPosition = new Vector3(begin_drag_position.x, begin_drag_position.y, 0f);
		Vector3 position = scrolling_layer.GetComponent<RectTransform>().position;
		int num = 0;
		foreach (GameObject unit in unit_list)
		{
			unit.transform.name = prefab_name + num;
			unit.transform.SetParent(scrolling_layer.transform);
			RectTransform component2 = unit.GetComponent<RectTransform>();
			component2.localScale = Vector3.one;
			component2.position = position;
			component2.localPosition = new Vector3(component2.localPosition.x, component2.localPosition.y - (float)(num * scroll_item_distance), 0f);
			num++;
		}
		start_main_idx = 0;
		is_init_complete = true;
	}

	/// <summary>
	/// Moves one recycled row from one end of the list to the other. Calling it with (0, 15) sends
	/// the top row below the bottom row and adds 16 to its index; (15, 0) sends the bottom row
	/// above the top row and subtracts 16. Equal arguments do nothing.
	/// </summary>
	private void UpdateScrollList(int first_idx, int last_idx)
	{
		int num;
		if (first_idx < last_idx)
		{
			num = 1;
		}
		else
		{
			if (first_idx <= last_idx)
			{
				return;
			}
			num = -1;
		}
		Vector3 localPosition = unit_list[last_idx].GetComponent<RectTransform>().localPosition;
		unit_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(localPosition.x, localPosition.y - (float)(num * scroll_item_distance), 0f);
		string name = unit_list[first_idx].transform.name;
		int num2 = int.Parse(name.Replace(prefab_name, string.Empty));
		int num3 = num2 + num * 16;
		unit_list[first_idx].transform.name = prefab_name + num3;
		unit_list[first_idx].GetComponent<Image>().sprite = spriteBar[0];
		GameObject item = unit_list[first_idx];
		// The list is rotated so that unit_list[0] always holds the lowest data index, which
		// scrollViewDidScroll reads back as start_main_idx.
		unit_list.RemoveAt(first_idx);
		if (first_idx < last_idx)
		{
			unit_list.Add(item);
		}
		else
		{
			unit_list.Insert(0, item);
		}
		UpdateScrollView();
	}

	public void scrollViewDidScroll()
	{
		if (scroll_item_distance == 0)
		{
			return;
		}
		Vector3 localPosition = scrolling_layer.GetComponent<RectTransform>().localPosition;
		// Converts the scroll offset into a count of rows scrolled. For example, an offset of 250
		// with a pitch of 106 gives about 2.36; with start_main_idx at 0 this is more than 1, so
		// the top row is recycled twice and start_main_idx becomes 2.
		float num = (localPosition.y - begin_drag_position.y) / (float)scroll_item_distance;
		if (start_main_idx + 16 < total_item_num && num > (float)(start_main_idx + 1))
		{
			int num2 = (int)num - start_main_idx;
			for (int i = 0; i < num2; i++)
			{
				UpdateScrollList(0, 15);
				start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
				// Stops recycling once the last 16 rows cover the end of the data.
				if (start_main_idx + 16 >= total_item_num)
				{
					break;
				}
			}
		}
		else if (start_main_idx > 0 && num < (float)start_main_idx)
		{
			int num3 = start_main_idx - (int)num;
			for (int j = 0; j < num3; j++)
			{
				UpdateScrollList(15, 0);
				start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
				// Stops once the first row is back at index 0.
				if (start_main_idx <= 0)
				{
					break;
				}
			}
		}
	}

	public void SaveScrollOffset()
	{
		gl.SavePlaneListScrollOffSet = scrolling_layer.GetComponent<RectTransform>().localPosition;
	}

	private void TabList()
	{
		if (tab_list_frame == Time.frameCount)
		{
			return;
		}
		tab_list_frame = Time.frameCount;
		gl.PlaySound_OpeningPage();
		// Reads the data index from the selected row's name. It stores that index and the scroll
		// offset so the scroll position can be restored when this list is opened again.
		int num = int.Parse(EventSystem.current.currentSelectedGameObject.name.Replace(prefab_name, string.Empty));
		gl.IsNewRoute = false;
		gl.SavePlaneListScrollStartIndex = num;
		gl.IsAllPlaneDetail = false;
		gl.SelectedModelIndex = inventory[num, 0];
		SaveScrollOffset();
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SubView/PlaneList/PlaneListDetailVC"));
		// Destroys the parent object, which removes this whole view.
		UnityEngine.Object.Destroy(base.gameObject.transform.parent.gameObject);
	}

	public void UpdateScrollView()
	{
		if (!is_init_complete)
		{
			return;
		}
		foreach (GameObject unit in unit_list)
		{
			PlaneListUnit planeListUnit = unit.GetComponent<PlaneListUnit>();
			if (!(gl == null))
			{
				int num = int.Parse(unit.transform.name.Replace(prefab_name, string.Empty));
				// Hides recycled rows whose index falls past the end of the data. The Used column
				// is derived as total minus unused.
				if (num < total_item_num && num > -1)
				{
					unit.SetActive(true);
					planeListUnit.textModel.text = gl.PlaneInfo[inventory[num, 0]].name;
					planeListUnit.textTotal.text = string.Empty + inventory[num, 1];
					planeListUnit.textUsed.text = string.Empty + (inventory[num, 1] - inventory[num, 2]);
					planeListUnit.textUnused.text = string.Empty + inventory[num, 2];
					planeListUnit.textOrder.text = string.Empty + inventory[num, 3];
					planeListUnit.textLease.text = string.Empty + inventory[num, 4];
				}
				else
				{
					unit.SetActive(false);
				}
			}
		}
	}

	public void UpdateView()
	{
		if (gl.IsCargo == 0)
		{
			buttonPassenger.image.sprite = spritePassenger[1];
			buttonCargo.image.sprite = spriteCargo[0];
		}
		else
		{
			buttonPassenger.image.sprite = spritePassenger[0];
			buttonCargo.image.sprite = spriteCargo[1];
		}
	}

	/// <summary>
	/// Calls must happen in this order: GetData rebuilds the table, ResetScrollList sizes the
	/// content and renames the rows to match it, and UpdateScrollView then fills the rows.
	/// </summary>
	public void Passenger()
	{
		gl.PlaySound_ClickButton();
		gl.IsCargo = 0;
		GetData();
		ResetScrollList();
		UpdateView();
		UpdateScrollView();
	}

	public void Cargo()
	{
		gl.PlaySound_ClickButton();
		gl.IsCargo = 1;
		GetData();
		ResetScrollList();
		UpdateView();
		UpdateScrollView();
	}

	public void DetailAll()
	{
		gl.PlaySound_OpeningPage();
		gl.IsAllPlaneDetail = true;
		// A model index of -1, together with IsAllPlaneDetail, tells the detail view to show every
		// plane rather than a single model.
		gl.SelectedModelIndex = -1;
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SubView/PlaneList/PlaneListDetailVC"));
		UnityEngine.Object.Destroy(base.gameObject.transform.parent.gameObject);
	}

	public void Back()
	{
		gl.PlaySound_BackButton();
		UnityEngine.Object.Destroy(base.gameObject.transform.parent.gameObject);
	}

	public void Close()
	{
		gl.PlaySound_ClosingPage();
		UnityEngine.Object.Destroy(base.gameObject.transform.parent.gameObject);
	}
}
