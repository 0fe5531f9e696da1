/*
 * Lets the player change fares and weekly schedules on many of their routes at once. Plus/minus
 * buttons, tabs and Min/Default/Max buttons edit private state through MinusPlus, FareType,
 * ScheduleType, FareClass and FareChangeLevel, and each is followed by UpdateView, which redraws
 * values and disables buttons at their limits. Holding a plus/minus button repeats it through
 * Update, the OnMinusPlus coroutine and LateUpdate. Confirm raises a message, and a yes on message
 * 36 runs Response. Response rewrites fare and schedule on every matching route of company 0 and
 * keeps route totals and airport slot counts in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using gen;
using Etc.Classes.Lang;
using UnityEngine.EventSystems;

public class SetAllRoute : NetworkObject
{
	public Text textTitle;
	public Text textSchedule;
	public Text textFare;
	public Text textScheduleValue;
	public Image[] imageClass = new Image[3];
	public Text[] textClassFareValue = new Text[3];
	public Text[] textOccupancy = new Text[3];
	public Button[] buttonTab = new Button[4];
	/// <summary>
	/// Index layout: 0-2 are fare minus per class, 3-5 fare plus, 6 min occupancy minus, 7 max
	/// occupancy minus, 8 min occupancy plus, 9 max occupancy plus, and 10 and 11 schedule minus
	/// and plus.
	/// </summary>
	public Button[] buttonPlusMinus = new Button[12];
	/// <summary>
	/// There are three Min/Default/Max buttons per class, with class c at c*3 to c*3+2.
	/// </summary>
	public Button[] buttonMinMax = new Button[9];
	public Button buttonBack;
	public Button buttonConfirm;
	public Sprite spriteCargo;
	public Sprite[] spriteTab = new Sprite[2];

	private const int ASCII_FONT_SIZE	= 30;
	private const int UNICODE_FONT_SIZE	= 25;
	private int	font_size;
	private int schedule_change_percent;
	/// <summary>
	/// Per class this holds either a change (a percent, or an absolute amount when is_fare_percent
	/// is 1) or a level code 10000, 10001 or 10002 for Min, Default and Max.
	/// </summary>
	private int[] fare_change_percent = new int[3];
	/// <summary>
	/// Keeps the change that a level code replaced, so MinusPlus can restore it.
	/// </summary>
	private int[] pre_fare = new int[3];
	/// <summary>
	/// Occupancy filter: a route passes when min &lt; occupancy &lt;= max, and MinusPlus keeps min
	/// below max.
	/// </summary>
	private int min_occupancy;
	private int max_occupancy;
	/// <summary>
	/// A value of -1 filters on overall occupancy (first tab), and 0-2 filter on one class's
	/// occupancy.
	/// </summary>
	private int fare_class;
	/// <summary>
	/// 0 means percent mode; 1 means the value is added as an absolute amount.
	/// </summary>
	private int is_schedule_percent;
	private int is_fare_percent;
	private int changed_schedule;
	private int[] changed_fare = new int[3];
	private string[] change_level = new string[3];
	/// <summary>
	/// True while a plus/minus button is held; clearing it ends the repeat loop.
	/// </summary>
	private bool _isButtonTouchState = false;
	/// <summary>
	/// Grows during the initial hold; steps start repeating once it reaches 0.5.
	/// </summary>
	private float buttonDelayTime;
	private Lang lang_mgr;
	private enum REQUEST {
		CHANGE_FARE_SCHEDULE_ALL,
	}
	private REQUEST request_idx;


	void Start()
	{
		lang_mgr = new Lang("language", "routelist_" + gl.Language);
		
		font_size = UNICODE_FONT_SIZE;
		// Languages 0, 2 and 3 get font size 30; all others use 25.
		if (gl.Language == 0 || gl.Language == 2 || gl.Language == 3) font_size = ASCII_FONT_SIZE;
		
		textTitle.text = lang_mgr.getString("set_all_route");
		textSchedule.text = lang_mgr.getString("schedules_in_a_week");
		if (gl.IsCargo == 0) textFare.text = lang_mgr.getString("class_fare");
		else textFare.text = lang_mgr.getString("cargo_fare");
		textOccupancy[1].text = lang_mgr.getString("occupancy");
		buttonConfirm.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("confirm");

		for (int i = 0; i < 4; i++) {
			buttonTab[i].transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("tab_" + i);
			buttonTab[i].transform.FindChild("Text").GetComponent<Text>().fontSize = font_size;
		}
		textOccupancy[1].fontSize = font_size;
		textSchedule.fontSize = font_size;
		textFare.fontSize = font_size;

		// Labels for level codes 10000-10002, indexed by code minus 10000.
		change_level[0] = "Min";
		change_level[1] = "Default";
		change_level[2] = "Max";
		
		schedule_change_percent = 0;
		fare_class = -1;
		for (int i = 0; i < 3; i++) fare_change_percent[i] = 0;
		min_occupancy = 0;
		max_occupancy = 100;
		
		// fare_class must be set before this call, because UpdateView indexes buttonTab[fare_class
		// + 1].
		UpdateView();
		
		// Cargo Setting
		if (gl.IsCargo == 1) {
			// Cargo has a single fare, so the tabs and the class 1 and 2 widgets are hidden and
			// class 0 shows the cargo sprite; fare_class stays -1.
			for (int i = 0; i < 4; i++) buttonTab[i].gameObject.SetActive(false);
			imageClass[0].sprite = spriteCargo;
			for (int i = 1; i < 3; i++) {
				imageClass[i].gameObject.SetActive(false);
				textClassFareValue[i].gameObject.SetActive(false);
				buttonPlusMinus[i].gameObject.SetActive(false);
				buttonPlusMinus[i + 3].gameObject.SetActive(false);
				buttonMinMax[i * 3].gameObject.SetActive(false);
				buttonMinMax[i * 3 +1].gameObject.SetActive(false);
				buttonMinMax[i * 3 +2].gameObject.SetActive(false);
			}
		}
	}

	void Update()
	{
		// A press on a selected plus/minus button applies one step at once and starts the repeat
		// coroutine; the flag stops a second start while the button is held.
		if (Input.GetButtonDown("Fire1") && _isButtonTouchState == false) {
			for (int i = 0; i < buttonPlusMinus.Length; i++) {
				if (buttonPlusMinus [i].gameObject == EventSystem.current.currentSelectedGameObject) {
					buttonDelayTime = 0f;
					MinusPlus (i);
					_isButtonTouchState = true;
					StartCoroutine (OnMinusPlus (i));
					break;
				}
			}
		}
	}
	private void LateUpdate()
	{
		if (Input.GetButtonUp("Fire1") && _isButtonTouchState == true) {
			Debug.Log ("END");
			// Release clears the hold flag, which ends the coroutine's loop.
			stopChangeValue();
		}
	}

	private void stopChangeValue() {
		_isButtonTouchState = false;
		for (int i = 0; i < buttonPlusMinus.Length; i++) {
			StopCoroutine (OnMinusPlus (i));
		}
		// Clears the UI selection so the next press must select a button again.
		EventSystem.current.SetSelectedGameObject (null);
	}

	IEnumerator OnMinusPlus(int btn_idx) {
		while (_isButtonTouchState) {
			// Ticks every 0.025 s. The first ten or so ticks only add 0.05 to buttonDelayTime,
			// giving about 0.25 s before a step repeats on every tick.
			yield return new WaitForSeconds (0.025f);
			if (buttonDelayTime < 0.5f) {
				buttonDelayTime += 0.05f;
			} else {
				MinusPlus (btn_idx);
			}
		}
	}

	public void MinusPlus(int btn_idx)
	{
		Debug.Log ("btn_idx :" + btn_idx);
		if (btn_idx < 6) {
			int i = btn_idx % 3;
			// A level code is replaced by the change saved before it, so stepping resumes from
			// that value.
			if (fare_change_percent[i] >= 10000) fare_change_percent[i] = pre_fare[i];
			if (btn_idx < 3) {
				if (is_fare_percent == 1) {
					// Absolute limits grow with class: ±300 for class 0, ±600 for class 1 and ±900
					// for class 2, in steps of 5. Percent limits are ±50 in steps of 1.
					if (fare_change_percent[i] > -300 * (btn_idx + 1)) {
						gl.PlaySound_PlusMinus();
						fare_change_percent[i] -= 5;
					}
				} else {
					if (fare_change_percent[i] > -50) {
						gl.PlaySound_PlusMinus();
						fare_change_percent[i]--;
					}
				}
			} else {
				if (is_fare_percent == 1) {
					// For plus buttons 3-5, btn_idx - 2 equals class + 1.
					if (fare_change_percent[i] < 300 * (btn_idx - 2)) {
						gl.PlaySound_PlusMinus();
						fare_change_percent[i] += 5;
					}
				} else {
					if (fare_change_percent[i] < 50) {
						gl.PlaySound_PlusMinus();
						fare_change_percent[i]++;
					}
				}
			}
		} else if (btn_idx == 6) {
			if (min_occupancy > 0) {
				gl.PlaySound_PlusMinus();
				min_occupancy--;
			}
		} else if (btn_idx == 7) {
			if (max_occupancy > 1) {
				gl.PlaySound_PlusMinus();
				// Lowering max onto min pushes min down one, so min 40 and max 41 become 39 and
				// 40.
				if (max_occupancy - 1 <= min_occupancy)
					min_occupancy--;
				max_occupancy--;
			}
		} else if (btn_idx == 8) {
			if (min_occupancy < 99) {
				gl.PlaySound_PlusMinus();
				// Raising min onto max pushes max up one, so max stays above min.
				if (min_occupancy + 1 >= max_occupancy)
					max_occupancy++;
				min_occupancy++;
			}
		} else if (btn_idx == 9) {
			if (max_occupancy < 100) {
				gl.PlaySound_PlusMinus();
				max_occupancy++;
			}
		} else if (btn_idx == 10) {
			if (schedule_change_percent > -50) {
				gl.PlaySound_PlusMinus();
				schedule_change_percent--;
			}
		} else if (btn_idx == 11) {
			if (schedule_change_percent < 50) {
				gl.PlaySound_PlusMinus();
				schedule_change_percent++;
			}
		}
		UpdateView();
	}
	
	public void ScheduleType()
	{
		gl.PlaySound_ClickButton();
		// Toggles between 0 and 1; the schedule change itself is kept, and only its unit changes.
		is_schedule_percent = ++is_schedule_percent % 2;
		UpdateView();
	}

	public void FareType()
	{
		gl.PlaySound_ClickButton();
		// Every fare change is reset to 0 when the unit switches, so a value never carries over
		// into the other unit.
		for (int i = 0; i < 3; i++) fare_change_percent[i] = 0;

		is_fare_percent = ++is_fare_percent % 2;
		
		UpdateView();
	}

	public void FareClass(int sender)
	{
		gl.PlaySound_ClickButton();
		fare_class = sender;
		UpdateView();
	}

	public void FareChangeLevel(int sender)
	{
		gl.PlaySound_ClickButton();
		// sender encodes class and level: sender 4 means class 1, level 1, which is stored as
		// 10001 (Default).
		int index = sender / 3;
		// Only a real change is saved, so repeated level picks keep the value from before the
		// first one.
		if (fare_change_percent[index] < 10000) pre_fare [index] = fare_change_percent[index];
		fare_change_percent[index] = 10000 + (sender % 3);
		UpdateView();
	}

	public void Confirm()
	{
		// A schedule cut shows message 155 first; ChangeViewByMessageClose then shows confirmation
		// 36.
		if (schedule_change_percent < 0)
			showDelayMessageBox(1, 155, 1);
		else
			showMessageBox(3, 36);
	}

	public void Back()
	{
		gl.PlaySound_BackButton();
		// Rebuilds the route list view with its Animator disabled, then destroys this panel's
		// parent.
		GameObject goRouteVC = (GameObject)Instantiate (Resources.Load<GameObject>("SubView/RouteListVC"));
		GameObject goRouteList = goRouteVC.transform.FindChild ("RouteList").gameObject;
		goRouteList.SendMessage("SetView", SendMessageOptions.DontRequireReceiver);
		goRouteList.GetComponent<Animator> ().enabled = false;
		Destroy(base.gameObject.transform.parent.gameObject);
	}

	void UpdateView()
	{
		// Set Buttons
		for (int i = 0; i < 4; i++) buttonTab[i].image.sprite = spriteTab[0];
		// The highlighted tab is fare_class + 1, so -1 highlights the first tab.
		buttonTab[fare_class + 1].image.sprite = spriteTab[1];

		// Set Texts
		if (is_schedule_percent == 1) textScheduleValue.text = string.Empty + schedule_change_percent;
		else textScheduleValue.text = schedule_change_percent + "%";
		for (int i = 0; i < 3; i++) {
			// Level codes show Min, Default or Max; otherwise the number is shown, with % only in
			// percent mode.
			if (fare_change_percent[i] >= 10000) textClassFareValue[i].text = change_level[fare_change_percent[i] - 10000];
			else if (is_fare_percent == 1) textClassFareValue[i].text = string.Empty + fare_change_percent[i];
			else textClassFareValue[i].text = fare_change_percent[i] + "%";
		}
		textOccupancy[0].text = min_occupancy + "%";
		textOccupancy[2].text = max_occupancy + "%";

		int[] percent_value = new int[3];
		for (int i = 0; i < 3; i++) {
			// Plus-Minus Button Disable
			if (is_fare_percent == 1) percent_value[i] = 300 * (i + 1);
			else percent_value[i] = 50;
			// Minus and plus buttons disable exactly at the limits MinusPlus enforces.
			if (fare_change_percent[i] == percent_value[i] * -1) SetGui.SetButtonDisable(buttonPlusMinus[i]);
			else SetGui.SetButtonEnable(buttonPlusMinus[i]);
			if (fare_change_percent[i] == percent_value[i]) SetGui.SetButtonDisable(buttonPlusMinus[i + 3]);
			else SetGui.SetButtonEnable(buttonPlusMinus[i + 3]);
		}
		if (min_occupancy == 0) SetGui.SetButtonDisable(buttonPlusMinus[6]);
		else SetGui.SetButtonEnable(buttonPlusMinus[6]);
		if (min_occupancy == 99) SetGui.SetButtonDisable(buttonPlusMinus[8]);
		else SetGui.SetButtonEnable(buttonPlusMinus[8]);
		if (max_occupancy == 1) SetGui.SetButtonDisable(buttonPlusMinus[7]);
		else SetGui.SetButtonEnable(buttonPlusMinus[7]);
		if (max_occupancy == 100) SetGui.SetButtonDisable(buttonPlusMinus[9]);
		else SetGui.SetButtonEnable(buttonPlusMinus[9]);
		if (schedule_change_percent == -50) SetGui.SetButtonDisable(buttonPlusMinus[10]);
		else SetGui.SetButtonEnable(buttonPlusMinus[10]);
		if (schedule_change_percent == 50) SetGui.SetButtonDisable(buttonPlusMinus[11]);
		else SetGui.SetButtonEnable(buttonPlusMinus[11]);

		// Button Confirm Disable
		if (schedule_change_percent == 0 && fare_change_percent[0]== 0 &&
		    fare_change_percent[1]== 0 && fare_change_percent[2]== 0)
			SetGui.SetButtonDisable(buttonConfirm);
		else
			SetGui.SetButtonEnable(buttonConfirm);
	}

	protected override void ChangeViewByMessageClose()
	{
		base.ChangeViewByMessageClose ();
		// Closing message 155 leads into confirmation 36.
		if (gl.MessageIndex == 155)
			showDelayMessageBox(3, 36);
	}

	protected override void closeMessageYes ()
	{
		base.closeMessageYes ();
		if (gl.MessageIndex == 36) { // 전체 수정 하시겠습니까?
			// Response picks its work by request_idx.
			request_idx = REQUEST.CHANGE_FARE_SCHEDULE_ALL;
			Response();
		}
	}

	void Response()
	{
		if ((int)request_idx == (int)REQUEST.CHANGE_FARE_SCHEDULE_ALL) {
			// Walks company 0's routes; each check below skips a route that is left unchanged.
			for (int i = 0; i < gl.RouteNum[0]; i++) {
				int company_num = gl.RouteSum[gl.Route[0][i].city[0], gl.Route[0][i].city[1]].company_num[gl.IsCargo];
				if (gl.Route[0][i].classify != gl.IsCargo) continue;
				// The occupancy range is (min, max], so with min 0 a route at 0 occupancy is
				// skipped. The first tab uses overall occupancy from GetRoutePassenger, and class
				// tabs use that class's occupancy.
				if (fare_class == -1 && (Function.GetRoutePassenger(true, gl.Route[0][i].passenger[0]) <= min_occupancy ||
				                         Function.GetRoutePassenger(true, gl.Route[0][i].passenger[0]) > max_occupancy)) continue;
				if (fare_class > -1 && (gl.Route[0][i].occupancy_class[fare_class] <= min_occupancy ||
				                        gl.Route[0][i].occupancy_class[fare_class] > max_occupancy)) continue;
				// RouteListType 1 keeps routes with more than one company, 2 keeps those with at
				// most one, and 3 keeps only routes with stop_over set.
				if (gl.RouteListType == 1 && company_num <= 1) continue;
				if (gl.RouteListType == 2 && company_num > 1) continue;
				if (gl.RouteListType == 3 && gl.Route[0][i].stop_over == 0) continue;

				// Change Fare
				int[] base_fare = new int[3];
				int[] charge_fare = new int[3];
				int[] reduced_fare = new int[3];
				base_fare[0] = gl.GetBasicFare(gl.Route[0][i].city[0], gl.Route[0][i].city[1], gl.Route[0][i].classify); // 기본 비행기 가격
				// A route whose first plane is model 94 has its base fare tripled.
				if (gl.Route[0][i].plane_idx[0] > 0 && gl.Plane[0][gl.getPlaneArrayIndex(0, gl.Route[0][i].plane_idx[0])].model == 94)
					base_fare[0] *= 3;
				base_fare[1] = (int)(base_fare[0] * 2.5f); // 1등석은 2.5배
				base_fare[2] = base_fare[0] * 5; // 비지니스 클래스는 5배
				// 할인/할증 범위 설정
				for (int j = 0; j < 3; j++) {
					// Example: base 1000 gives class fares 1000, 2500 and 5000, and for class 0
					// limits of 400 to 1600.
					charge_fare[j] = (int)(base_fare[j] * 1.6f); // 기본 비행기 가격에 1.6배 (최대 할증가격)
					reduced_fare[j] = (int)(base_fare[j] * 0.4f); // 기본 비행기 가격에 0.4배 (최대 할인가격)
				}

				for (int j = 0; j < 3; j++) {	// Changed Fare
					changed_fare[j] = 0;
					// Classes with fare 0 stay 0, since changed_fare starts at 0.
					if (gl.Route[0][i].fare[j] > 0) {
						if (fare_change_percent[j] < 10000) {
							// Percent mode rounds the change up: fare 1000 at -15 gives 1000 +
							// ceil(-150) = 850, and fare 333 at 5 gives 333 + ceil(16.65) = 350.
							// Both results are then clamped to 0.4-1.6 times base.
							if (is_fare_percent > 0) changed_fare[j] = gl.Route[0][i].fare[j] + fare_change_percent[j];
							else changed_fare[j] = (int)(gl.Route[0][i].fare[j] + Mathf.Ceil(gl.Route[0][i].fare[j] * (fare_change_percent[j] / 100f)));
							if (changed_fare[j] > charge_fare[j]) changed_fare[j] = charge_fare[j];
							else if (changed_fare[j] < reduced_fare[j]) changed_fare[j] = reduced_fare[j];
						} else if (fare_change_percent[j] == 10000) {
							// Level codes set the fare directly to the minimum, base or maximum
							// fare.
							changed_fare[j] = reduced_fare[j];
						} else if (fare_change_percent[j] == 10001) {
							changed_fare[j] = base_fare[j];
						} else if (fare_change_percent[j] == 10002) {
							changed_fare[j] = charge_fare[j];
						}
					}
				}
				for (int j = 0; j < 3; j++) gl.Route[0][i].fare[j] = changed_fare[j];

				// Change Schedule (if Reach Max, some routes Min Schedule)
				if (gl.Route[0][i].stop_over == 0) { // 경유지가 아닐때
					int my_slot = 0;
					// Free slots are the smaller free count of the two airports, plus this route's
					// current schedule, whose slots are given back when it changes.
					if ((gl.UserAirport[0, gl.Route[0][i].city[0]].owned_slot - gl.UserAirport[0, gl.Route[0][i].city[0]].used_slot) <
					    (gl.UserAirport[0, gl.Route[0][i].city[1]].owned_slot - gl.UserAirport[0, gl.Route[0][i].city[1]].used_slot))
						my_slot = gl.UserAirport[0, gl.Route[0][i].city[0]].owned_slot - gl.UserAirport[0, gl.Route[0][i].city[0]].used_slot;
					else
						my_slot = gl.UserAirport[0, gl.Route[0][i].city[1]].owned_slot - gl.UserAirport[0, gl.Route[0][i].city[1]].used_slot;
					my_slot += gl.Route[0][i].schedule;

					// Fills the shared gl.SelectedPlanes with this route's planes, marking empty
					// plane slots with -1.
					gl.SelectedPlaneNum = 0;
					for (int j = 0; j < 5; j++) {
						if (gl.Route[0][i].plane_idx[j] > 0) {
							gl.SelectedPlanes[j] = gl.getPlaneArrayIndex(0, gl.Route[0][i].plane_idx[j]);
							gl.SelectedPlaneNum++;
						} else gl.SelectedPlanes[j] = -1;
					}

					int surplus_schedule = 0;
					// Plane capacity is the sum of each assigned plane's maximum schedule on this
					// city pair.
					for (int j = 0; j < gl.SelectedPlaneNum; j++)
						if (gl.SelectedPlanes[j] >= 0) surplus_schedule += gl.GetMaxSchedule(gl.Route[0][i].city[0], gl.Route[0][i].city[1], gl.Plane[0][gl.SelectedPlanes[j]].speed);

					int change_max_schedule;
					// The new schedule may not exceed the smaller of free slots and plane
					// capacity.
					if (my_slot < surplus_schedule) change_max_schedule = my_slot;
					else change_max_schedule = surplus_schedule;

					// Percent mode: schedule 10 at -15 gives 10 + ceil(-1.5) = 9. The result is
					// clamped to the maximum, or else raised to at least 1, and a route with no
					// plane capacity gets 0.
					if (is_schedule_percent > 0) changed_schedule = gl.Route[0][i].schedule + schedule_change_percent;
					else changed_schedule = (int)(gl.Route[0][i].schedule + Mathf.Ceil(gl.Route[0][i].schedule * (schedule_change_percent / 100f)));
					if (changed_schedule > change_max_schedule) changed_schedule = change_max_schedule;
					else if (changed_schedule < 1) changed_schedule = 1;
					if (surplus_schedule == 0) changed_schedule = 0;

					int bef_schedule = gl.Route[0][i].schedule;
					// The company count on the city pair changes only when the route switches
					// between active and inactive; both directions of RouteSum are updated.
					if (changed_schedule == 0 && bef_schedule > 0) { // 경쟁자 노선 개수 수정
						gl.RouteSum[gl.Route[0][i].city[0], gl.Route[0][i].city[1]].company_num[gl.IsCargo]--;
						gl.RouteSum[gl.Route[0][i].city[1], gl.Route[0][i].city[0]].company_num[gl.IsCargo]--;
					} else if (changed_schedule > 0 && bef_schedule == 0) {
						gl.RouteSum[gl.Route[0][i].city[0], gl.Route[0][i].city[1]].company_num[gl.IsCargo]++;
						gl.RouteSum[gl.Route[0][i].city[1], gl.Route[0][i].city[0]].company_num[gl.IsCargo]++;
					}
					gl.RouteSum[gl.Route[0][i].city[0], gl.Route[0][i].city[1]].schedule_num[gl.IsCargo] += (changed_schedule - bef_schedule);
					gl.RouteSum[gl.Route[0][i].city[1], gl.Route[0][i].city[0]].schedule_num[gl.IsCargo] += (changed_schedule - bef_schedule);
					// Uses the old schedule, so it must run before the schedule is assigned below.
					gl.UserAirport[0, gl.Route[0][i].city[0]].used_slot += (changed_schedule - gl.Route[0][i].schedule);
					gl.UserAirport[0, gl.Route[0][i].city[1]].used_slot += (changed_schedule - gl.Route[0][i].schedule);
					gl.Route[0][i].schedule = changed_schedule;
				}
			}
			// One result message is shown after all routes are processed.
			showDelayMessageBox(1, 37);
		}
	}
}
