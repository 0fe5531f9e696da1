/*
 * Lets the player divide a plane's capacity among up to three seat classes by moving divider
 * sliders. It then shows the resulting seat counts, price and satisfaction, and commits the layout
 * for a purchase, lease or renovation. Start reads the shared gl state, builds seat images and
 * sets the sliders from the stored ratios. Each later slider change goes through OnChangeSlider
 * and updateView, which write ratios, seat counts, price and satisfaction back into gl fields.
 * Tapping a divider selects it for the arrow buttons, which repeat through a coroutine, and
 * confirmed renovations are written to the owned planes in Response.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TGlib;
using Etc.Classes.Lang;
using System.Collections.Generic;


/// <summary>
/// Message-box callbacks arrive through the two overrides near the end, keyed by gl.MessageIndex.
/// </summary>
public class SeatConfiguration : NetworkObject
{
	/// <summary>
	/// Vertical offset of the per-class detail buttons above the seat strip.
	/// </summary>
	const float Seat_Detail_Btn_Ofs_y = 100.0f;
	/// <summary>
	/// Seat images created per class; this is the second dimension of trSeatClass.
	/// </summary>
	const int Image_Seat_Num = 20;
	const float Seat_Init_Pos = 15.0f;

	private Lang lang_mgr;

	public GameObject SeatDetailVC;
	public Text textTitle;
	public Text textPlaneName;
	public Text textTotalSeat;
	public Text textTotalSeatValue;
	public Text[] textSeatNum;
	public Text textSatisfaction;
	public Text textSatisfactionValue;
	public Text textPrice;
	public Text textNext;
	public Button buttonBack;
	public Button buttonClose;
	public Button buttonHelp;
	public Image[] imageClass;
	public Button[] buttonSeatDetail;
	public Button buttonMoveBarLeft;
	public Button buttonMoveBarRight;
	public Button buttonFirstBar;
	public Button buttonSecondBar;
	public RectTransform[] rectTrSeatDetail;
	public Slider sliderFirst;
	public Slider sliderSecond;
	public RectTransform rectTrBar;
	public Sprite[] spriteBar;
	public Transform[] trGroupSeatClass;
	public GameObject[] prefabImageSeat;


	private enum REQUEST
	{
		RENOVATE_PLANE,
		RENOVATE_PLANE_MODEL,
	};


	/// <summary>
	/// Divider the arrow buttons move: 0 none, 1 sliderFirst, 2 sliderSecond.
	/// </summary>
	private int select_bar;
	private float plane_box_width;
	/// <summary>
	/// Slider range left for seats once the divider width is removed: 1 in one- or two-class
	/// layouts, and 1 - bar_width_rate with three classes.
	/// </summary>
	private float total_rate;
	private float bar_width;
	/// <summary>
	/// Share of the slider range covered by one divider. With a 600 px box and a 40 px bar it is 40
	/// / (600 + 20) ≈ 0.0645.
	/// </summary>
	private float bar_width_rate;
	private bool is_initialized;
	private bool btn_repeating;
	private float btn_repeat_inteval;
	private int btn_repeat_type;
	private float[] seat_image_width;
	/// <summary>
	/// Pixel x range per class inside which seat images stay visible; set by setGroupSeat and by
	/// Start for class 0.
	/// </summary>
	private float[] class_end, class_start;
	private REQUEST request_idx;

	/// <summary>
	/// Seat image transforms indexed by [class, image].
	/// </summary>
	public Transform[,] trSeatClass;


	void Start()
	{
		// Resets the parents of both divider buttons to their anchor before any layout is
		// computed.
		buttonFirstBar.transform.parent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		buttonSecondBar.transform.parent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		// Set language
		lang_mgr = new Lang("language", "seat_configuration_" + gl.Language);
		textTitle.text = lang_mgr.getString("seat_configuration");
		textTotalSeat.text = lang_mgr.getString("total_seat");
		textSatisfaction.text = lang_mgr.getString("satisfaction");
		textNext.text = lang_mgr.getString("next");

		textPlaneName.text = gl.PlaneInfo[gl.BuyPlaneIdx].name;

		plane_box_width = sliderFirst.gameObject.GetComponent<RectTransform>().sizeDelta.x;
		bar_width = rectTrBar.sizeDelta.x;
		// Slider values are fractions of the box, so the bar width is turned into the same
		// fractional unit.
		bar_width_rate = bar_width / (plane_box_width + bar_width/2f);

		// Slot 2 and sliderFirst exist only for three-class planes, and slot 1 and sliderSecond
		// only for two or more. With one class, detail button 0 is centred.
		if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum < 3) {
			textSeatNum[2].gameObject.SetActive(false);
			imageClass[2].gameObject.SetActive(false);
			buttonSeatDetail[2].gameObject.SetActive(false);
			sliderFirst.gameObject.SetActive(false);
			rectTrSeatDetail[2].gameObject.SetActive(false);
		}
		if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum < 2) {
			textSeatNum[1].gameObject.SetActive(false);
			imageClass[1].gameObject.SetActive(false);
			buttonSeatDetail[1].gameObject.SetActive(false);
			sliderSecond.gameObject.SetActive(false);
			rectTrSeatDetail[1].gameObject.SetActive(false);
			rectTrSeatDetail[0].localPosition = new Vector3(0, Seat_Detail_Btn_Ofs_y, 0);
		}

		// Normalises the stored seat counts into ratios so the sliders below start from the
		// current layout.
		calcClassRatio();

		// Set sliders info
		select_bar = 0;
		total_rate = 1.0f;
		if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 2) {
			select_bar = 2;
			sliderSecond.value = gl.BuyPlaneClassRatio[1];
		}
		else if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 3) {
			select_bar = 1;
			total_rate = 1.0f - bar_width_rate;
			// Maps ratios onto slider values, where class 2 is left of sliderFirst, class 1
			// between the bars and class 0 right of sliderSecond. With total_rate 0.9355 and
			// ratios {0.5, 0.3, 0.2}, sliderFirst = 0.187 and sliderSecond = 0.281 + 0.187 +
			// 0.0645 ≈ 0.532. updateView inverts this back to 0.5 and 0.3.
			sliderFirst.value = gl.BuyPlaneClassRatio[2] * total_rate;
			sliderSecond.value = gl.BuyPlaneClassRatio[1] * total_rate + gl.BuyPlaneClassRatio[2] * total_rate + bar_width_rate;
		}

		class_start = new float[3];
		class_end = new float[3];
		seat_image_width = new float[3];
		// Scales each prefab's width into the spacing step between seat images.
		float[] rate = new float[3] {0.75f, 0.85f, 0.75f};
		for(int i = 0; i < gl.PlaneInfo[gl.BuyPlaneIdx].classnum; i++) {
			class_start[i] = 0.0f;
			class_end[i] = 0.0f;
			seat_image_width[i] = prefabImageSeat[i].GetComponent<RectTransform>().sizeDelta.x * rate[i];
		}
		// Class 0 reaches the right end of the box, minus one image so the last seat fits.
		class_end[0] = plane_box_width - seat_image_width[0];
		trSeatClass = new Transform[3,Image_Seat_Num];
		
		// Order matters: images must exist before updateView calls setGroupSeat.
		// setImageSeatPosition then spaces them and reruns setGroupSeat so visibility matches the
		// new positions.
		initImageSeat();
		updateView();
		updateBar();
		setImageSeatPosition();
		
		// OnChangeSlider does nothing until this is set, so slider changes made during Start
		// cannot recompute the view before the arrays above exist.
		is_initialized = true;

		if(gl.TutorialOn) {
			SetGui.SetButtonDisable(buttonBack);
			SetGui.SetButtonDisable(buttonClose);
		}
	}

	void OnDestroy()
	{
		repeatOff();
	}

	void Update()
	{
		touchBegan();
		touchEnded();
	}

	/// <summary>
	/// Handles only a single touch in its Began phase and compares the UI object the EventSystem
	/// currently has selected.
	/// </summary>
	void touchBegan()
	{
		if(Input.touchCount != 1) {
			return;
		}

		if(Input.GetTouch(0).phase != TouchPhase.Began) {
			return;
		}

		if(buttonFirstBar.gameObject == EventSystem.current.currentSelectedGameObject) {
			gl.PlaySound_PlusMinus();
			// Selecting a divider makes its slider draggable; touchEnded locks it again.
			select_bar = 1;
			sliderFirst.interactable = true;
			updateBar();
		}
		else if(buttonSecondBar.gameObject == EventSystem.current.currentSelectedGameObject) {
			gl.PlaySound_PlusMinus();
			select_bar = 2;
			sliderSecond.interactable = true;
			updateBar();
		}

		if(buttonMoveBarLeft.gameObject == EventSystem.current.currentSelectedGameObject) {
			btn_repeat_type = 1;
			// Started by name so repeatOff can stop it with StopCoroutine by the same name.
			StartCoroutine("RepeatButton");
		}
		else if(buttonMoveBarRight.gameObject == EventSystem.current.currentSelectedGameObject) {
			btn_repeat_type = 2;
			StartCoroutine("RepeatButton");
		}
	}

	void touchMoved()
	{
		if(Input.touchCount != 1) {
			return;
		}

		if(Input.GetTouch(0).phase != TouchPhase.Moved) {
			return;
		}
	}

	/// <summary>
	/// Any touch whose first finger ends stops the auto-repeat and locks both sliders.
	/// </summary>
	void touchEnded()
	{
		if(Input.touchCount < 1) {
			return;
		}

		if(Input.GetTouch(0).phase != TouchPhase.Ended) {
			return;
		}

		repeatOff();
		sliderFirst.interactable = false;
		sliderSecond.interactable = false;
	}

	/// <summary>
	/// Steps once at once, waits 0.5 s, then steps every 0.05 s until repeatOff clears
	/// btn_repeating.
	/// </summary>
	IEnumerator RepeatButton()
	{
		btn_repeating = true;
		btn_repeat_inteval = 0.5f;
		while(btn_repeating) {
			gl.PlaySound_PlusMinus();
			repeatMinusPlus();
			yield return new WaitForSeconds(btn_repeat_inteval);
			btn_repeat_inteval = 0.05f;
		}
	}
	void repeatOff()
	{
		StopCoroutine("RepeatButton");
		btn_repeat_type = 0;
		btn_repeating = false;
	}
	/// <summary>
	/// Moves the selected divider by 0.01 of the slider range: type 1 moves it left, type 2 moves
	/// it right.
	/// </summary>
	void repeatMinusPlus()
	{
		if(btn_repeat_type == 1) {
			if(select_bar == 1) {
				sliderFirst.value -= 0.01f;
			}
			else if(select_bar == 2) {
				sliderSecond.value -= 0.01f;
			}
		}
		else if(btn_repeat_type == 2) {
			if(select_bar == 1) {
				sliderFirst.value += 0.01f;
			}
			else if(select_bar == 2) {
				sliderSecond.value += 0.01f;
			}
		}
	}
	void initImageSeat()
	{
		for(int i = 0; i < gl.PlaneInfo[gl.BuyPlaneIdx].classnum; i++) {
			for(int j = 0; j < Image_Seat_Num; j++) {
				// Every image starts at the group origin with a fixed 15.9 degree tilt;
				// setImageSeatPosition spreads them out.
				GameObject clone = GameObject.Instantiate(prefabImageSeat[i]) as GameObject;
				trSeatClass[i,j] = clone.transform;
				trSeatClass[i,j].SetParent(trGroupSeatClass[i]);
				trSeatClass[i,j].localScale = Vector3.one;
				trSeatClass[i,j].localRotation = Quaternion.Euler(new Vector3(0, 0, 15.9f));
				trSeatClass[i,j].localPosition = Vector3.zero;
			}
		}
	}
	/// <summary>
	/// Places each class group at its divider and hides images beyond the class's end. Starts sit
	/// 0.2 bar widths right of a divider, and ends stop 1.4 or 1.2 bar widths before the next one.
	/// With a 600 px box, 40 px bar and sliderFirst 0.187, class 1 starts at 120.2 and class 2 ends
	/// at 64.2.
	/// </summary>
	void setGroupSeat()
	{
		if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 3) {
			class_start[2] = 0.0f;
			class_start[1] = plane_box_width * sliderFirst.value + bar_width * 0.2f;
			class_start[0] = plane_box_width * sliderSecond.value + bar_width * 0.2f;
			class_end[2] = class_start[1] - bar_width * 1.4f;
			class_end[1] = class_start[0] - bar_width * 1.2f;
		}
		else if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 2) {
			class_start[1] = 0.0f;
			class_start[0] = plane_box_width * sliderSecond.value + bar_width * 0.2f;
			class_end[1] = class_start[0] - bar_width * 1.2f;
		}
		else if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 1) {
			class_start[0] = 0.0f;
		}
		
		for(int i = 0; i < gl.PlaneInfo[gl.BuyPlaneIdx].classnum; i++) {
			trGroupSeatClass[i].localPosition = new Vector3(class_start[i], 0, 0);
			
			for(int j = 0; j < Image_Seat_Num; j++) {
				// An image stays visible only while its absolute x within the box is below the
				// class end.
				if(trSeatClass[i,j].localPosition.x + trGroupSeatClass[i].localPosition.x < class_end[i]) {
					trSeatClass[i,j].gameObject.SetActive(true);
				}
				else {
					trSeatClass[i,j].gameObject.SetActive(false);
				}
			}
		}
	}
	void setImageSeatPosition()
	{
		for(int i = 0; i < gl.PlaneInfo[gl.BuyPlaneIdx].classnum; i++) {
			for(int j = 0; j < Image_Seat_Num; j++) {
				// Spacing grows with pitch above the minimum by 60% of the relative excess. A
				// pitch of 36 with a minimum of 30 gives 1 + 6 × 0.6 / 30 = 1.12 image widths per
				// seat.
				trSeatClass[i,j].localPosition = new Vector3(j * seat_image_width[i] * (1.0f + (gl.BuyPlanePitch[i] - gl.MinSeatPitch[i]) * 0.6f / gl.MinSeatPitch[i]), 0, 0);
			}
		}
		setGroupSeat();
	}
	void updateView()
	{
		// Calculate Seat Class
		if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 1) {
			gl.BuyPlaneClassRatio[0] = 1.0f;
			gl.BuyPlaneClassRatio[1] = gl.BuyPlaneClassRatio[2] = 0.0f;
		}
		else if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 2) {
			gl.BuyPlaneClassRatio[0] = 1.0f - sliderSecond.value;
			gl.BuyPlaneClassRatio[1] = 1.0f - gl.BuyPlaneClassRatio[0];
			gl.BuyPlaneClassRatio[2] = 0.0f;
			// Detail buttons are centred on their class segment, measured from the box centre
			// (hence -0.5), with class 0 at the right.
			rectTrSeatDetail[0].localPosition = new Vector3((gl.BuyPlaneClassRatio[0] / 2f + gl.BuyPlaneClassRatio[1] - 0.5f) * plane_box_width, Seat_Detail_Btn_Ofs_y, 0f);
			rectTrSeatDetail[1].localPosition = new Vector3((gl.BuyPlaneClassRatio[1] / 2f - 0.5f) * plane_box_width, Seat_Detail_Btn_Ofs_y, 0f);
		}
		else if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 3) {
			gl.BuyPlaneClassRatio[0] = (1.0f - sliderSecond.value) / total_rate;
			// Removes the divider's own width before normalising by total_rate, so the three
			// ratios sum to 1.
			gl.BuyPlaneClassRatio[1] = (sliderSecond.value - sliderFirst.value - bar_width_rate) / total_rate;
			gl.BuyPlaneClassRatio[2] = 1.0f - gl.BuyPlaneClassRatio[0] - gl.BuyPlaneClassRatio[1];
			rectTrSeatDetail[0].localPosition = new Vector3((gl.BuyPlaneClassRatio[0] / 2f + gl.BuyPlaneClassRatio[1] + gl.BuyPlaneClassRatio[2] - 0.5f) * plane_box_width, Seat_Detail_Btn_Ofs_y, 0f);
			rectTrSeatDetail[1].localPosition = new Vector3((gl.BuyPlaneClassRatio[1] / 2f + gl.BuyPlaneClassRatio[2] - 0.5f) * plane_box_width, Seat_Detail_Btn_Ofs_y, 0f);
			rectTrSeatDetail[2].localPosition = new Vector3((gl.BuyPlaneClassRatio[2] / 2f - 0.5f) * plane_box_width, Seat_Detail_Btn_Ofs_y, 0f);
		}
		for(int i = 0; i < gl.PlaneInfo[gl.BuyPlaneIdx].classnum; i++) {
			// Seats = ratio × max_payload / SeatRatio / (pitch / min pitch), truncated. With ratio
			// 0.5, payload 200, SeatRatio 1 and pitch factor 1.2, this gives 83.
			gl.BuyPlaneSeatNum[i] = (int)(gl.BuyPlaneClassRatio[i] * gl.PlaneInfo[gl.BuyPlaneIdx].max_payload / gl.SeatRatio[i] / ((float)gl.BuyPlanePitch[i] / (float)gl.MinSeatPitch[i]));
			// A class with no seats gets no detail button.
			if(gl.BuyPlaneSeatNum[i] == 0) {
				buttonSeatDetail[i].gameObject.SetActive(false);
			}
			else {
				buttonSeatDetail[i].gameObject.SetActive(true);
			}
		}

		// Truncation leaves part of the payload unused; calcClassRatio shares it back out before
		// price and satisfaction are computed.
		calcClassRatio();
		calcPlanePriceSatisfaction();
		setGroupSeat();

		if(gl.IsRenovation) {
			if(gl.IsSelectSeatFromPlaneDetail) {
				// A single plane from the detail view pays 40% when more than 180 months of life
				// remain.
				if(gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].lifetime_left > 180) {		// If this plane has more than 180 months life
					gl.BuyPlanePrice = (int)(gl.BuyPlanePrice * 0.4f);
				}
			}
			else {
				// Model-wide renovation charges every owned plane of the selected model that is in
				// service with value left, is at or below the renovation satisfaction threshold
				// and has seats. Each is charged 40% or full price by remaining life. Response
				// applies the same filter and charges, using BuyModelPrice.
				int price = 0;
				for(int i = 0; i < gl.PlaneNum[(int)Owner.ME]; i++) {
					if(gl.Plane[(int)Owner.ME][i].model == gl.SelectedModelIndex) {
						if(gl.Plane[(int)Owner.ME][i].order_status == 0 && gl.Plane[(int)Owner.ME][i].lifetime_left > 0 && gl.Plane[(int)Owner.ME][i].value > 0
							 && gl.Plane[(int)Owner.ME][i].satisfaction <= gl.SetRenovationPercent * 10 && gl.PlaneInfo[gl.Plane[(int)Owner.ME][i].model].classnum != 0) {
							if(gl.Plane[(int)Owner.ME][i].lifetime_left > 180) {		// If this plane has more than 180 months life
								price += (int)(gl.BuyPlanePrice * 0.4f);
							}
							else {
								price += gl.BuyPlanePrice;
							}
						}
					}
				}
				gl.BuyPlanePrice = price;
			}
		}

		// Update texts and buttons
		for(int i = 0; i < gl.PlaneInfo[gl.BuyPlaneIdx].classnum; i++) {
			// Percentage is rounded half up, so 0.335 shows as 34.
			textSeatNum[i].text = string.Format("{0}({1} %)", gl.BuyPlaneSeatNum[i], (int)(gl.BuyPlaneClassRatio[i] * 100f + 0.5f));
		}
		textTotalSeatValue.text = (gl.BuyPlaneSeatNum[0] + gl.BuyPlaneSeatNum[1] + gl.BuyPlaneSeatNum[2]).ToString();
		// Satisfaction is kept in tenths of a percent.
		textSatisfactionValue.text = string.Format("{0:###.#}%", gl.BuyPlaneSatisfaction / 10f);
		if(gl.IsBuying || gl.IsRenovation) {
			textPrice.text = Currency.currencyL(gl.BuyPlanePrice);
		}
		else {
			// Leases show a monthly price, which calcPlanePriceSatisfaction has already scaled to
			// 1.3% of the full price.
			textPrice.text = Currency.currencyL(gl.BuyPlanePrice) + "/" + lang_mgr.getString("month");
		}

		updateMoveButton();
	}
	void updateBar()
	{
		if(select_bar == 1) {
			// spriteBar[1] marks the selected divider and spriteBar[0] the other.
			buttonFirstBar.image.sprite = spriteBar[1];
			buttonSecondBar.image.sprite = spriteBar[0];
		}
		else if(select_bar == 2) {
			buttonFirstBar.image.sprite = spriteBar[0];
			buttonSecondBar.image.sprite = spriteBar[1];
		}

		updateMoveButton();
	}
	void updateMoveButton()
	{
		if(select_bar == 0) {
			SetGui.SetButtonDisable(buttonMoveBarLeft);
			SetGui.SetButtonDisable(buttonMoveBarRight);
		}
		else if(select_bar == 1) {
			// Left arrow stops at 0. Right arrow stops once another 0.01 step would break the
			// one-bar gap to sliderSecond.
			if(sliderFirst.value == 0) {
				SetGui.SetButtonDisable(buttonMoveBarLeft);
			}
			else {
				SetGui.SetButtonEnable(buttonMoveBarLeft);
			}

			if((sliderFirst.value + bar_width_rate + 0.01f) >= sliderSecond.value) {
				SetGui.SetButtonDisable(buttonMoveBarRight);
			}
			else {
				SetGui.SetButtonEnable(buttonMoveBarRight);
			}
		}
		else if(select_bar == 2) {
			// In three-class layouts sliderSecond's left limit is the gap to sliderFirst;
			// otherwise it is 0.
			if((gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 3 && (sliderFirst.value + bar_width_rate + 0.01f) >= sliderSecond.value)
				  || (gl.PlaneInfo[gl.BuyPlaneIdx].classnum != 3 && sliderSecond.value == 0)) {
				SetGui.SetButtonDisable(buttonMoveBarLeft);
			}
			else {
				SetGui.SetButtonEnable(buttonMoveBarLeft);
			}

			if(sliderSecond.value == 1) {
				SetGui.SetButtonDisable(buttonMoveBarRight);
			}
			else {
				SetGui.SetButtonEnable(buttonMoveBarRight);
			}
		}
	}
	/// <summary>
	/// Inverts updateView's seat formula to get the ratio each class's whole seats use. The unused
	/// remainder is shared equally among classes with a positive ratio and added to classes that
	/// have seats, whose counts are then recomputed. Ratios {0.498, 0.3, 0.2} leave 0.002, so each
	/// of three classes gains about 0.00067.
	/// </summary>
	void calcClassRatio()
	{
		float left_ratio = 1.0f;
		int valid_num = 0;
		for(int i = 0; i < 3; i++) {
			gl.BuyPlaneClassRatio[i] = gl.BuyPlaneSeatNum[i] * gl.SeatRatio[i] * ((float)gl.BuyPlanePitch[i] / (float)gl.MinSeatPitch[i]) / gl.PlaneInfo[gl.BuyPlaneIdx].max_payload;
			left_ratio -= gl.BuyPlaneClassRatio[i];

			if(gl.BuyPlaneClassRatio[i] > 0) {
				valid_num++;
			}
		}
		for(int i = 0; i < 3; i++) {
			if(gl.BuyPlaneSeatNum[i] > 0 && left_ratio > 0) {
				gl.BuyPlaneClassRatio[i] += (left_ratio / valid_num);
			}
		}
		for(int i = 0; i < 3; i++) {
			if(gl.BuyPlaneSeatNum[i] > 0) {
				gl.BuyPlaneSeatNum[i] = (int)(gl.BuyPlaneClassRatio[i] * gl.PlaneInfo[gl.BuyPlaneIdx].max_payload / gl.SeatRatio[i] / ((float)gl.BuyPlanePitch[i] / (float)gl.MinSeatPitch[i]));
			}
		}
	}
	void calcPlanePriceSatisfaction()
	{
		int total_seat_price = 0;
		// Per-seat option costs in tenths, by [class, option].
		int[,] seat_option = new int[3,4] {{10, 3, 16, 24}, {14, 3, 24, 24}, {18, 3, 36, 24}};
		// Calculate Plane Price
		float price_discount;
		if(gl.IsRenovation) {
			// Renovation charges only 10% of the list price for the airframe part.
			price_discount = 0.1f;
		}
		else {		// For buy plane
			price_discount = 1.0f;
		}
		// max_payload is subtracted from the base before seat costs are added.
		gl.BuyPlanePrice = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].price * price_discount) - gl.PlaneInfo[gl.BuyPlaneIdx].max_payload;
		for(int i = 0; i < 3; i++) {
			// Each seat-type level adds 30% to the seat price; total_seat_price keeps the
			// seats-only sum for satisfaction.
			gl.BuyPlanePrice += (int)((float)gl.BuyPlaneSeatNum[i] * (float)gl.SeatPrice[i] * (gl.BuyPlaneSeatType[i] * 0.3f + 1));
			total_seat_price += (int)((float)gl.BuyPlaneSeatNum[i] * (float)gl.SeatPrice[i] * (gl.BuyPlaneSeatType[i] * 0.3f + 1));
		}
		for(int i = 0; i < 3; i++) {
			for(int j = 0; j < 4; j++) {
				if(gl.BuyPlaneSeatOption[i,j]) {
					// Integer division by 10 after the multiply, so 83 seats with option cost 16
					// add 132.
					gl.BuyPlanePrice += gl.BuyPlaneSeatNum[i] * seat_option[i,j] / 10;
					total_seat_price += gl.BuyPlaneSeatNum[i] * seat_option[i,j] / 10;
				}
			}
		}

		if(!gl.IsRenovation && !gl.IsBuying) {
			// Neither buying nor renovating means leasing, charged as 1.3% per month.
			gl.BuyPlanePrice = (int)(gl.BuyPlanePrice * 0.013f);
		}

		// Calculate Plane Satisfaction
		gl.BuyPlaneSatisfaction = (gl.PlaneInfo[gl.BuyPlaneIdx].preference * 1000f) / ((float)gl.TurnNum / 12 + 40.0f);
		// Pitch above 1.2 × minimum raises satisfaction and pitch below lowers it, each weighted
		// by class share.
		gl.BuyPlaneSatisfaction += (((float)gl.BuyPlanePitch[0] / (float)gl.MinSeatPitch[0] - 1.2f) * 1000f * gl.BuyPlaneClassRatio[0])
								 + (((float)gl.BuyPlanePitch[1] / (float)gl.MinSeatPitch[1] - 1.2f) * 1000f * gl.BuyPlaneClassRatio[1])
								 + (((float)gl.BuyPlanePitch[2] / (float)gl.MinSeatPitch[2] - 1.2f) * 1000f * gl.BuyPlaneClassRatio[2])
								 + 1.0f;
		// Spending on seats relative to the list price adds satisfaction at 5000 per unit of that
		// ratio.
		gl.BuyPlaneSatisfaction += ((float)total_seat_price / (float)gl.PlaneInfo[gl.BuyPlaneIdx].price * 5000);
		// Keeps the per-plane price before updateView replaces BuyPlanePrice with the multi-plane
		// renovation total.
		gl.BuyModelPrice = gl.BuyPlanePrice;

		if(gl.IsRenovation) {
			// Scale satisfaction by remaining life
			float lifetime_rate = (gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].lifetime_left + 24) / 240.0f;
			if(lifetime_rate > 1.0f) {
				lifetime_rate = 1.0f;
			}
			else if(lifetime_rate < 0.85f) {
				lifetime_rate = 0.85f;
			}
			gl.BuyPlaneSatisfaction = gl.BuyPlaneSatisfaction * lifetime_rate;
		}
	}

	public void OnChangeSlider(int slider_idx)
	{
		if(!is_initialized) {
			return;
		}

		if(slider_idx == 0) {
			// Keeps the dividers at least one bar width apart. sliderSecond is clamped against
			// sliderFirst only when the first slider is in use.
			if(sliderFirst.value > sliderSecond.value - bar_width_rate) {
				sliderFirst.value = sliderSecond.value - bar_width_rate;
			}
		}
		else if(slider_idx == 1) {
			if(gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 3) {
				if(sliderSecond.value < sliderFirst.value + bar_width_rate) {
					sliderSecond.value = sliderFirst.value + bar_width_rate;
				}
			}
		}

		updateView();
	}
	/// <summary>
	/// Opens the detail view for one class and ignores taps while it is already open.
	/// </summary>
	public void OnSeatDetail(int _class)
	{
		if(!SeatDetailVC.activeSelf) {
			gl.PlaySound_OpeningPage();
			gl.SelectedClass = _class;
			SeatDetailVC.SetActive(true);
		}
	}
	public void OnNext()
	{
		// Calulate Seat type
		for(int i = 0; i < 3; i++) {
			gl.BuyPlaneSeat[i] = gl.BuyPlaneSeatType[i];
			for(int j = 0; j < 4; j++) {
				int test = gl.BuyPlaneSeatOption[i,j] ? 1 : 0;
				// Packs seat type into the low bits and option j into bit j + 3. Type 2 with
				// options 0 and 2 gives 2 + 8 + 32 = 42.
				gl.BuyPlaneSeat[i] += (test * (1 << ((j + 3) & 31)));
			}
		}

		if(gl.IsRenovation) {
			// Renovation first asks for confirmation; message 38 leads to Response through
			// closeMessageYes.
			showMessageBox(3, 38);
			return;
		}

		gl.PlaySound_OpeningPage();
		if(gl.IsBuying) {
			GameObject clone = Resources.Load("SubView/BuyPlane/UpgradePlaneVC") as GameObject;
			GameObject.Instantiate(clone);
			if(gl.TutorialOn && gl.TutorialIdx == 11) {
				SceneLoader.tutorialMgr.Next();
			}
			Destroy(gameObject);
		}
		else {
			GameObject clone = Resources.Load("SubView/BuyPlane/ConfirmBuyPlaneVC") as GameObject;
			GameObject _clone = GameObject.Instantiate(clone) as GameObject;
			// For leasing this view stays alive and is handed to the confirmation view.
			_clone.SendMessage("setParent", this.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Returns to whichever view led here, by mode, and clears the renovation flags before closing.
	/// </summary>
	public void OnBack()
	{
		gl.PlaySound_BackButton();
		if(gl.IsRenovation) {
			gl.IsRenovation = false;
			if(gl.IsSelectSeatFromPlaneDetail) {
				gl.IsSelectSeatFromPlaneDetail = false;
				GameObject clone = Resources.Load("SubView/PlaneList/PlaneDetailVC") as GameObject;
				GameObject.Instantiate(clone);
			}
			else {
				GameObject clone = Resources.Load("SubView/PlaneList/PlaneListDetailVC") as GameObject;
				GameObject.Instantiate(clone);
			}
		}
		else if(gl.IsBuying) {
			gl.IsBuyPlaneFromSeatOrUpgrade = true;
			GameObject clone = Resources.Load("SubView/BuyPlane/BuyPlaneVC") as GameObject;
			GameObject.Instantiate(clone);
		}
		else {
			GameObject clone = Resources.Load("SubView/BuyPlane/LeasePlaneVC") as GameObject;
			GameObject.Instantiate(clone);
		}
		Destroy(gameObject);
	}
	public void OnClose()
	{
		if(gl.TutorialOn) {
			return;
		}

		// Closing needs confirmation through message 50 and is blocked during the tutorial.
		showMessageBox(3, 50);
	}
	public void OnHelp()
	{
		gl.PlaySound_HelpButton();
		gl.HelpNum = 9;
		GameObject clone = Resources.Load("SubView/HelpVC") as GameObject;
		GameObject.Instantiate(clone);
	}

	protected override void closeMessageYes()
	{
		base.closeMessageYes();

		// Message 50 is the close confirmation and 38 the renovation confirmation.
		if(gl.MessageIndex == 50) {
			gl.IsSelectSeatFromPlaneDetail = false;
			Destroy(gameObject);
		}
		else if(gl.MessageIndex == 38) {
			if(gl.IsSelectSeatFromPlaneDetail) {
				request_idx = REQUEST.RENOVATE_PLANE;
				// Single-plane renovation when reached from plane detail; otherwise all qualifying
				// planes of the model are renovated.
				Response();
			}
			else {
				request_idx = REQUEST.RENOVATE_PLANE_MODEL;
				Response();
			}
		}
	}
	protected override void ChangeViewByMessageClose()
	{
		base.ChangeViewByMessageClose();

		// Message 163 follows a finished renovation and returns to the plane list or plane detail.
		if(gl.MessageIndex == 40) {
			OnBack();
		}
		else if(gl.MessageIndex == 163) {
			if(gl.IsSelectSeatFromPlaneDetail) {
				GameObject clone = Resources.Load("SubView/PlaneList/PlaneDetailVC") as GameObject;
				GameObject.Instantiate(clone);
			}
			else {
				GameObject clone = Resources.Load("SubView/PlaneList/PlaneListDetailVC") as GameObject;
				GameObject.Instantiate(clone);
			}
			gl.IsRenovation = false;
			gl.IsSelectSeatFromPlaneDetail = false;
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Writes the confirmed layout and satisfaction into the owned plane or planes. It deducts the
	/// cost from cash, adds half the cost to each plane's value and records the renovation turn.
	/// </summary>
	private void Response()
	{
		if(request_idx == REQUEST.RENOVATE_PLANE) {
			for(int i = 0; i < 3; i++) {
				gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].seat_num[i] = gl.BuyPlaneSeatNum[i];
				gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].seat_pitch[i] = gl.BuyPlanePitch[i];
				gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].seat_classify[i] = gl.BuyPlaneSeat[i];
			}
			gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].satisfaction = (int)gl.BuyPlaneSatisfaction;
			// BuyPlanePrice already holds the single plane's charge after the 40% life discount in
			// updateView.
			gl.CompanyCash[(int)Owner.ME] -= gl.BuyPlanePrice;
			gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].value += gl.BuyPlanePrice / 2;
			gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].renovated_turn = gl.TurnNum;

			gl.MessageAdd = gl.PlaneInfo[gl.Plane[(int)Owner.ME][gl.SelectedPlaneIndex].model].name;
			showDelayMessageBox(1, 163, 1);

			UpdateMoneyView();
		}
		else if(request_idx == REQUEST.RENOVATE_PLANE_MODEL) {
			// Cash before charging, so the message can report the total spent.
			long cash = gl.CompanyCash[(int)Owner.ME];
			int count = 0;
			for(int i = 0; i < gl.PlaneNum[(int)Owner.ME]; i++) {
				if(gl.Plane[(int)Owner.ME][i].model == gl.SelectedModelIndex) {
					if(gl.Plane[(int)Owner.ME][i].order_status == 0 && gl.Plane[(int)Owner.ME][i].lifetime_left > 0 && gl.Plane[(int)Owner.ME][i].value > 0
						 && gl.Plane[(int)Owner.ME][i].satisfaction <= gl.SetRenovationPercent * 10 && gl.PlaneInfo[gl.Plane[(int)Owner.ME][i].model].classnum != 0) {
						count++;

						for(int j = 0; j < 3; j++) {
							gl.Plane[(int)Owner.ME][i].seat_num[j] = gl.BuyPlaneSeatNum[j];
							gl.Plane[(int)Owner.ME][i].seat_pitch[j] = gl.BuyPlanePitch[j];
							gl.Plane[(int)Owner.ME][i].seat_classify[j] = gl.BuyPlaneSeat[j];
						}
						gl.Plane[(int)Owner.ME][i].satisfaction = (int)gl.BuyPlaneSatisfaction;
						
						// If this plane has more than 180 months life
						if(gl.Plane[(int)Owner.ME][i].lifetime_left > 180) {
							gl.CompanyCash[(int)Owner.ME] -= (int)(gl.BuyModelPrice * 0.4f);
							gl.Plane[(int)Owner.ME][i].value += (int)(gl.BuyModelPrice * 0.4f / 2.0f);
						}
						else {
							gl.CompanyCash[(int)Owner.ME] -= gl.BuyModelPrice;
							gl.Plane[(int)Owner.ME][i].value += (int)(gl.BuyModelPrice / 2.0f);
						}
						gl.Plane[(int)Owner.ME][i].renovated_turn = gl.TurnNum;
					}
				}
			}

			gl.MessageAdd = string.Format("Total Cost: ${0}, {1} planes", Currency.currency(((int)cash - (int)gl.CompanyCash[(int)Owner.ME])), count);
			showDelayMessageBox(2, 163, 1);
			UpdateMoneyView();
		}
	}
}
