/*
 * Drives a side panel of sliding status groups for an airport build and up to two plane-order
 * slots, and turns confirmed message boxes into server requests. Touch handlers open groups
 * through ShowGroup, which slides one group in and closes any other open one. Group idx moves
 * between group_status_move_point[2*idx] (closed) and [2*idx+1] (open). UpdateView refreshes the
 * airport and slot texts from gl. A once-a-second coroutine started in OnEnable hides or shows the
 * slot buttons from gl.User[0].order_plane_max. closeMessageYes reads gl.MessageIndex to pick a
 * request and records it in request_idx.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SideStatusManager : NetworkObject {
	/// <summary>
	/// Credits gl.Credit must reach before the slot-expansion request (message 170) is sent.
	/// </summary>
	private const int PLANE_ORDER_EXPAND_CREDIT = 100;
	
	public RectTransform[] group_status;
	public RectTransform[] group_status_move_point;
	public bool[] group_status_show;
	
	public Button airport_button;
	public Button[] airplane_button;
	public Image[] airplane_button_symbol;
	public Sprite[] airplane_button_sprite;
	
	public Text build_airport_code;
	public Text build_airport_status;
	public Text build_airport_remain_time;
	
	public Text[] delivery_airplane_model;
	public Text[] delivery_airplane_num;
	public Text[] delivery_airplane_remain_time;
	
	private long selected_airplane_delivery_time;
	private int credit_order_plane_urgent;
	
	private enum REQUEST { ORDER_PLANE_URGENT, CANCEL_PLANE_ORDER, EXPAND_PLANE_ORDER, CANCEL_AIRPORT_BUILD };
	/// <summary>
	/// Records which request was sent last; it is set just before each RequestToServer call.
	/// </summary>
	private REQUEST request_idx;
	
	/// <summary>
	/// Restarts the polling loop each time the component is enabled, but only when gl is set.
	/// </summary>
	void OnEnable() {
		if (gl != null) {
			StartCoroutine(update());
		}
	}
	
	void Start() {
		UpdateView();
	}
	
	private IEnumerator update() {
		while(true) {

			// Checks both slots each second. A slot below order_plane_max whose button is active
			// has that button and its delivery texts hidden. Its group (7 for slot 0, 8 for slot
			// 1) is then marked closed and snapped to its closed point without a tween. A slot at
			// or beyond the maximum is hidden when slot 0's button is inactive or the tutorial
			// runs, and shown otherwise.
			for(int i = 0; i < 2; ++i) {
				if(i < gl.User[0].order_plane_max) {
					if(airplane_button[i].gameObject.activeSelf) {
						airplane_button[i].gameObject.SetActive(false);
						delivery_airplane_model[i].gameObject.SetActive(false);
						delivery_airplane_num[i].gameObject.SetActive(false);
						delivery_airplane_remain_time[i].gameObject.SetActive(false);
						group_status_show[6 + i + 1] = false;
						group_status[6 + i + 1].anchoredPosition = group_status_move_point[(6 + i + 1) *2].anchoredPosition;
					}
				} else if(!airplane_button[0].gameObject.activeSelf || gl.TutorialOn) {
					airplane_button[i].gameObject.SetActive(false);
					delivery_airplane_model[i].gameObject.SetActive(false);
					delivery_airplane_num[i].gameObject.SetActive(false);
					delivery_airplane_remain_time[i].gameObject.SetActive(false);
				} else {
					airplane_button[i].gameObject.SetActive(true);
					delivery_airplane_model[i].gameObject.SetActive(true);
					delivery_airplane_num[i].gameObject.SetActive(true);
					delivery_airplane_remain_time[i].gameObject.SetActive(true);
				}
			}
			
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	public void UpdateView() {
		if (gl == null) return;
		
		UpdateAirportInfo();
		UpdateAirplaneInfo();
	}
	
	private void UpdateAirportInfo() {
		build_airport_code.text = gl.AirportInfo[gl.AirportBuildCityIdx].code;
		// A level of 0 or more means an airport already exists at the build city, so the label
		// reads UP; a negative level reads NEW.
		if(gl.AirportInfo[gl.AirportBuildCityIdx].level >= 0) {
			build_airport_status.text = "UP";
		} else {
			build_airport_status.text = "NEW";
		}
	}
	
	private void UpdateAirplaneInfo() {
		SpriteState ss = new SpriteState();
		
		// With fewer than two slots, the second button uses sprite swap at 60x60 with its symbol
		// hidden. With two, it uses a colour tint at 120x54 with the symbol shown. In both cases
		// the button's image is set to the highlighted sprite.
		if(gl.User[0].order_plane_max < 2) {
			ss.highlightedSprite = airplane_button_sprite[1];
			ss.pressedSprite = airplane_button_sprite[2];
			
			airplane_button_symbol[1].enabled = false;
			airplane_button[1].transition = Selectable.Transition.SpriteSwap;
			airplane_button[1].image.rectTransform.sizeDelta = new Vector2(60, 60);
		} else {
			ss.highlightedSprite = airplane_button_sprite[0];
			ss.pressedSprite = airplane_button_sprite[0];
			
			airplane_button_symbol[1].enabled = true;
			airplane_button[1].transition = Selectable.Transition.ColorTint;
			airplane_button[1].image.rectTransform.sizeDelta = new Vector2(120, 54);
		}
		
		airplane_button[1].image.sprite = ss.highlightedSprite;
		airplane_button[1].spriteState = ss;
		
		// Slot 1's texts are cleared first. The loop below refills the count texts of the slots
		// below order_plane_max, so with a maximum of 2, slot 1 gets its count back.
		delivery_airplane_model[1].text = string.Empty;
		delivery_airplane_num[1].text = string.Empty;
		delivery_airplane_remain_time[1].text = string.Empty;
		
		for(int i = 0; i < gl.User[0].order_plane_max; ++i) {
			delivery_airplane_num[i].text = getDeliveryPlaneNum(i);
		}
	}
	
	/// <summary>
	/// Returns "0" for every slot.
	/// </summary>
	private string getDeliveryPlaneNum(int slot) {
		return "0";
	}
	
	// ----- touch handler -----
	public void OnTouchAirportButton() {
		ShowGroup(6);
	}
	
	public void OnTouchAirportCancel() {
		if (gl == null) return;
		
		showMessageBox(3, 164);
	}
	
	/// <summary>
	/// Without gl the maximum defaults to 2, so both slots open. A slot past the maximum shows
	/// message 170, whose Yes sends the slot-expansion request; for example, slot 1 with
	/// order_plane_max 1 gives 1 + 1 &gt; 1.
	/// </summary>
	public void OnTouchAirplaneButton(int slot_num) {
		int nOrderPlaneMax;
		if (gl == null) {
			nOrderPlaneMax = 2;
		} else {
			nOrderPlaneMax = gl.User[0].order_plane_max;
			if(gl.TutorialOn) return;
		}

		
		if(slot_num + 1 > nOrderPlaneMax) {
			showMessageBox(3, 170);
		} else {
			if(slot_num == 0) {
				ShowGroup(6 + 1);
			} else if(slot_num == 1) {
				ShowGroup(6 + 2);
			}
		}
	}
	
	public void OnTouchAirplaneUrgent(int idx) {
		
		if (gl == null) return;
		
		
	}
	
	public void OnTouchAirplaneCancel(int idx) {
		
		if (gl == null) return;
		
	}

	// ----- status handler -----
	private void ShowGroup(int idx) {
		// An idx of -1 closes every open group. Otherwise the group toggles: opening plays a
		// sound, tweens to point 2*idx+1 over 0.2 s and closes the others, while closing tweens to
		// point 2*idx. For idx 7 the points are 15 (open) and 14 (closed).
		if (idx == -1) {
			ShutDownOtherGroup(idx);
			return;
		} if (!group_status_show[idx]) {
			if (gl != null) gl.PlaySound_OptionMenu();
			
			group_status_show[idx] = true;
			float to_x = group_status_move_point[2 * idx + 1].position.x;
			iTween.MoveTo(group_status[idx].gameObject, iTween.Hash("x", to_x, "time", 0.2f, "easetype", "Linear", "islocal", false)); 
			
			ShutDownOtherGroup(idx);
		} else {
			group_status_show[idx] = false;
			
			float to_x = group_status_move_point[2 * idx].position.x;
			iTween.MoveTo(group_status[idx].gameObject, iTween.Hash("x", to_x, "time", 0.2f, "easetype", "Linear", "islocal", false)); 
		}
	}
	
	/// <summary>
	/// Closes each other open group by calling ShowGroup on it. That call takes the closing branch,
	/// so the recursion stops one level down.
	/// </summary>
	private void ShutDownOtherGroup(int idx) {
		for (int i = 0; i < group_status.Length; i++) {
			if (idx == i) continue;
			if (group_status_show[i]) {
				ShowGroup(i);
			}
		}
	}

	// ----- delegate function -----
	protected override void closeMessageYes() {
		base.closeMessageYes();
		
		// Message 58 opens the in-app view and 164 cancels the airport build. Messages 63 and 170
		// first check gl.Credit; when it is short they show message 58, whose Yes leads to the
		// in-app view. Request bodies join their fields with "` ".
		if(gl.MessageIndex == 58) {
			LoadInAppVC();
		} else if(gl.MessageIndex == 164) {
			string msg = gl.UserID + "` " +gl.Passwd;
			request_idx = REQUEST.CANCEL_AIRPORT_BUILD;
			RequestToServer("airport/cancel_airport_build.php", msg);
		} else if(gl.MessageIndex == 63) {
			if(gl.Credit < credit_order_plane_urgent) {
				showDelayMessageBox(3, 58);
			} else {
				string msg = selected_airplane_delivery_time.ToString() + "` " + gl.UserID + "` " +gl.Passwd;
				request_idx = REQUEST.ORDER_PLANE_URGENT;
				RequestToServer("plane/order_change_express.php", msg);
			}
		} else if(gl.MessageIndex == 170) {
			if(gl.Credit < PLANE_ORDER_EXPAND_CREDIT) {
				showDelayMessageBox(3, 58);
			} else {
				string msg = gl.UserID + "` " + gl.Passwd;
				request_idx = REQUEST.EXPAND_PLANE_ORDER;
				RequestToServer("plane/expand_order_slot.php", msg);
			}
		}
	}
}
