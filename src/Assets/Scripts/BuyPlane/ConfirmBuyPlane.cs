/*
 * Runs the order dialog for a plane model being bought or leased, keeping quantity, totals and new
 * fleet entries in shared Global state. Start localizes labels, counts leased planes and calls
 * updateView, which recomputes totals and the urgent surcharge whenever the quantity changes. The
 * order buttons check cash first. A normal order then calls requestOrderPlane directly, while an
 * urgent one shows a confirmation whose yes answer returns through closeMessageYes.
 * requestOrderPlane fixes order type and credit, and Response then deducts cash, appends the
 * planes to fleet 0, saves seat options and destroys this dialog and its parent.
 */
using UnityEngine;

public class ConfirmBuyPlane : NetworkObject {
	enum REQUEST { ORDER_PLANE };

	/// <summary>
	/// Upper bound on gl.BuyPlaneNum: updateView disables the plus button at this value, and
	/// OnQuantityPlus refuses to go past it.
	/// </summary>
	private const int MAX_ORDER_NUM = 10;
	
	private Etc.Classes.Lang.Lang lang_mgr;
	
	public UnityEngine.UI.Button buttonQuantityMinus;
	public UnityEngine.UI.Button buttonQuantityPlus;
	public UnityEngine.UI.Button buttonNormalOrder;
	public UnityEngine.UI.Button buttonUrgentOrder;
	public UnityEngine.UI.Button buttonClose;
	public UnityEngine.UI.Text textTitle;
	public UnityEngine.UI.Text textPlaneName;
	
	public UnityEngine.UI.Text textDeliveryTime;
	public UnityEngine.UI.Text textDeliveryTimeValue;
	
	public UnityEngine.UI.Text textQuantity;
	public UnityEngine.UI.Text textQuantityValue;
	
	public UnityEngine.UI.Text textTotalCost;
	public UnityEngine.UI.Text textTotalCostValue;
	public UnityEngine.UI.Text textNormalOrder;
	public UnityEngine.UI.Image imageCost;
	
	public UnityEngine.Sprite spriteCash;

	/// <summary>
	/// Count of planes in fleet 0 with value 0, which Response gives to leased planes; used to cap
	/// lease quantity in OnQuantityPlus.
	/// </summary>
	private int lease_plane_num;
	/// <summary>
	/// Credit surcharge for an urgent order, recomputed by updateView from model price and
	/// quantity.
	/// </summary>
	private int urgent_credit;

	/// <summary>
	/// 0 for a purchase and 1 for a lease, plus 2 for an urgent order, so order_type/2 is nonzero
	/// only for urgent orders; e.g. an urgent lease is 3, and 3/2 = 1.
	/// </summary>
	private int order_type;

	/// <summary>
	/// Set through setParent; Response destroys it after a completed order.
	/// </summary>
	private GameObject parent_vc;

	private REQUEST request_idx;

	// Use this for initialization	
	void Start () {
		lang_mgr = new Etc.Classes.Lang.Lang("language", "confirm_buy_plane_" + gl.Language);
	
		// Each dialog starts at quantity 1, the minimum that updateView and OnQuantityMinus allow.
		gl.BuyPlaneNum = 1;
		
		lease_plane_num = 0;
		for ( int j = 0; j < gl.PlaneNum[0]; j++ ) {
			if ( gl.Plane[0][j].value == 0 ) {
				lease_plane_num++;
			}
		}
		
		textPlaneName.text = gl.PlaneInfo[gl.BuyPlaneIdx].name;
		
		textDeliveryTimeValue.text = "2 months";
		textDeliveryTime.text = lang_mgr.getString("delivery_time");

		textNormalOrder.text = lang_mgr.getString("normal_order");

		if ( gl.IsBuying ) {
			textTitle.text = lang_mgr.getString("purchase_order");
			textQuantity.text = lang_mgr.getString("quantity");
			textTotalCost.text = lang_mgr.getString("total_price");
		}
		else {
			textTitle.text = lang_mgr.getString("lease_order");
			textQuantity.text = lang_mgr.getString("lease_quantity");
			textTotalCost.text = lang_mgr.getString("monthly_cost");
		}
		
		// Must run after lang_mgr is created, because the lease branch appends the localized month
		// word.
		updateView();
		
		// The quantity and close handlers also return early in the tutorial, so the quantity stays
		// at 1.
		if (gl.TutorialOn)
		{
			SetGui.SetButtonDisable(buttonClose);
			SetGui.SetButtonDisable(buttonQuantityMinus);
			SetGui.SetButtonDisable(buttonQuantityPlus);
		}
	}
	
	public void setParent( GameObject parent ) {
		parent_vc = parent;
	}
		
	private void updateView() {
		textQuantityValue.text = gl.BuyPlaneNum.ToString();

		// Price and credit are both charged per plane; e.g. price 500, credit 2 and quantity 3
		// give a total price of 1506 and a total credit of 6.
		gl.BuyPlaneTotalPrice = (gl.BuyPlanePrice+gl.BuyPlaneCredit)*gl.BuyPlaneNum;
		gl.BuyPlaneTotalCredit = gl.BuyPlaneCredit*gl.BuyPlaneNum;
		
		if ( gl.IsBuying ) {
			textTotalCostValue.text = Currency.currencyL(gl.BuyPlaneTotalPrice);
		}
		else {
			textTotalCostValue.text = Currency.currencyL(gl.BuyPlaneTotalPrice) + "/" + lang_mgr.getString("month");
		}
		
		// The button states mirror the bounds checked in OnQuantityMinus and OnQuantityPlus.
		if (gl.BuyPlaneNum == 1)
		{
			SetGui.SetButtonDisable(buttonQuantityMinus);
		}
		else
		{
			SetGui.SetButtonEnable(buttonQuantityMinus);
		}
		
		if (gl.BuyPlaneNum == MAX_ORDER_NUM)
		{
			SetGui.SetButtonDisable(buttonQuantityPlus);
		}
		else
		{
			SetGui.SetButtonEnable(buttonQuantityPlus);
		}
		
		// Integer division gives one credit per 100000 of list price across the order, plus one,
		// so the surcharge is at least 1; e.g. price 250000 and quantity 2 give 500000/100000+1 =
		// 6.
		urgent_credit = gl.PlaneInfo[gl.BuyPlaneIdx].price*gl.BuyPlaneNum/100000+1;
	}
	
	/// <summary>
	/// urgent is 1 for an urgent order, and any other value means a normal one. The total credit is
	/// rewritten so it includes the surcharge only for urgent orders.
	/// </summary>
	private void requestOrderPlane( int urgent ) {
		if (gl.IsBuying)
		{
			order_type = 0;
		}
		else
		{
			order_type = 1;
		}
		
		if (urgent == 1)
		{
			order_type += 2;
			
			gl.BuyPlaneTotalCredit = gl.BuyPlaneCredit*gl.BuyPlaneNum+urgent_credit;
		}
		else
		{
			gl.BuyPlaneTotalCredit = gl.BuyPlaneCredit*gl.BuyPlaneNum;
		}
		
		// A model with classnum 0 has no seat classes. Pitch and class settings are zeroed, and
		// the whole max payload goes to slot 0, which Response copies into each new plane.
		if ( gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 0 ) {
			gl.BuyPlanePitch[0] = gl.BuyPlanePitch[1] = gl.BuyPlanePitch[2] = 0;
			gl.BuyPlaneSeat[0] = gl.BuyPlaneSeat[1] = gl.BuyPlaneSeat[2] = 0;
			gl.BuyPlaneSeatNum[0] = gl.PlaneInfo[gl.BuyPlaneIdx].max_payload;
			gl.BuyPlaneSeatNum[1] = gl.BuyPlaneSeatNum[2] = 0;
		}
		
		request_idx = REQUEST.ORDER_PLANE;
		// Response runs at once and synchronously; request_idx is only recorded.
		Response();
	}

	// override base class method
	protected override void closeMessageYes() {
		base.closeMessageYes();

		// tutorial
		if ( gl.MessageIndex == 58 ) {
			LoadInAppVC();
		}
		else if ( gl.MessageIndex == 63 ) {
			// gl.BuyPlaneTotalCredit still holds the normal total from updateView here, so the
			// surcharge is added for the check. If credit is short, message 58 is queued, and its
			// yes answer is handled above.
			if ( gl.BuyPlaneTotalCredit+urgent_credit > gl.Credit ) {
				showDelayMessageBox(3, 58);
			}
			else {
				requestOrderPlane( 1 );
			}
		}
	}

	public void OnQuantityMinus() {
		if (gl.TutorialOn)
			return;

		gl.PlaySound_PlusMinus();
		
		// Repeats the bound enforced by the button state, so the quantity never drops below 1.
		if (gl.BuyPlaneNum > 1)
		{
			gl.BuyPlaneNum--;
			updateView();
		}
	}
	
	public void OnQuantityPlus() {
		if (gl.TutorialOn)
			return;

		gl.PlaySound_PlusMinus();
		
		if (gl.BuyPlaneNum < MAX_ORDER_NUM)
		{
			if ( gl.IsBuying ) {
				gl.BuyPlaneNum += 1;
				
				updateView();
			}
			else {
				// Leasing is capped at 30 percent of fleet 0, counting planes already leased plus
				// this order. E.g. with 20 planes the cap is 6; with 4 leased and quantity 1, 6 <=
				// 4+1+1, so the step to 2 is refused with message 104.
				float max_order_num = gl.PlaneNum[0]*0.3f;
				if ( max_order_num <= (lease_plane_num+gl.BuyPlaneNum+1) ) {
					showMessageBox(2, 104);
				}
				else {
					gl.BuyPlaneNum += 1;
					
					updateView();
				}
			}
		}
	}

	public void OnOrderNormal() {
		// 일반주문
		if ( gl.IsBuying ) {
			// A purchase needs the full total price in company cash.
			if ( gl.BuyPlaneTotalPrice > gl.CompanyCash[0] ) {
				showMessageBox(2, 44);
			}
			else {
				gl.PlaySound_ClickButton();
				requestOrderPlane( 0 );
				
				// 튜토리얼
				if ( gl.TutorialOn && gl.TutorialIdx == 13 ) {
					gl.TutorialIdx++;
					SceneLoader.tutorialMgr.Next();
				}
			}
		}
		else {
			// A lease needs a down payment of 15 percent of list price per plane, truncated to int
			// before multiplying by quantity; e.g. price 1000 gives 150 per plane.
			if ( (int)(gl.PlaneInfo[gl.BuyPlaneIdx].price*0.15f)*gl.BuyPlaneNum > gl.CompanyCash[0] ) {
				showMessageBox(2, 44);
			}
			else {
				gl.PlaySound_ClickButton();
				requestOrderPlane( 0 );
			}
		}
	}
	
	public void OnOrderUrgent() {
		// 긴급주문
		if ( gl.IsBuying ) {
			if ( gl.BuyPlaneTotalPrice > gl.CompanyCash[0] ) {
				showMessageBox(2, 44);
			}
			else {
				// The surcharge reaches the confirmation text through MessageAdd. The order itself
				// waits for yes in closeMessageYes.
				gl.MessageAdd = urgent_credit.ToString();
				showMessageBox(3, 63);
			}
		}
		else {
			if ( (int)(gl.PlaneInfo[gl.BuyPlaneIdx].price*0.15f)*gl.BuyPlaneNum > gl.CompanyCash[0] ) {
				showMessageBox(2, 44);
			}
			else {
				gl.MessageAdd = urgent_credit.ToString();
				showMessageBox(3, 63);
			}
		}
	}
	
	public void OnClose() {
		if (gl.TutorialOn)
			return;
			
		gl.PlaySound_ClosingPage();
		
		close();
	}

	private void close() {
		// Restores the shared total credit to the single-plane credit before the dialog goes away.
		gl.BuyPlaneTotalCredit = gl.BuyPlaneCredit;
		Destroy(gameObject);
	}

	// 기체옵션 저장
	private void saveBuyPlaneSeatSetting() {
		// Settings are stored per model index and class letter; e.g. model 4 writes keys such as
		// SeatNum_4_E, SeatPitch_4_B and SeatClassify_4_F. Models with classnum 0 store nothing.
		string[] seat_class = new string[]{"E","B","F"};
		if ( gl.PlaneInfo[gl.BuyPlaneIdx].classnum > 0 ) {
			for ( int j = 0; j < 3; j++ ) {
				string key_num = string.Format("SeatNum_{0}_{1}", gl.BuyPlaneIdx, seat_class[j]);
				string key_pitch = string.Format("SeatPitch_{0}_{1}", gl.BuyPlaneIdx, seat_class[j]);
				string key_classify = string.Format("SeatClassify_{0}_{1}", gl.BuyPlaneIdx, seat_class[j]);
				PlayerPrefs.SetInt(key_num, gl.BuyPlaneSeatNum[j]);
				PlayerPrefs.SetInt(key_pitch, gl.BuyPlanePitch[j]);
				PlayerPrefs.SetInt(key_classify, gl.BuyPlaneSeat[j]);
			}
		}
	}

	private void Response() {
		// Normal orders (type 0 or 1) show message 25 except in the tutorial. Urgent orders (type
		// 2 or 3) show message 55 with the model name.
		if ( (order_type/2) == 0 ) {
			if ( !gl.TutorialOn ) {
				showMessageBox(1, 25);
			}
		}
		else {
			gl.MessageAdd = gl.PlaneInfo[gl.BuyPlaneIdx].name;
			showMessageBox(1, 55);
		}

		if ( gl.IsBuying ) {
			// update the company cash
			gl.CompanyCash[0] -= (gl.BuyPlanePrice+gl.BuyPlaneCredit)*gl.BuyPlaneNum;
			// The same amount is added to the company's buy-plane expense at index 1.
			gl.User[gl.CompanyIndex].buyplane_exp[1] += (gl.BuyPlanePrice+gl.BuyPlaneCredit)*gl.BuyPlaneNum;
		}
		else {
			// update the company cash
			gl.CompanyCash[0] -= (int)(gl.PlaneInfo[gl.BuyPlaneIdx].price*0.15f)*gl.BuyPlaneNum;
			// A lease deducts only the 15 percent down payment per plane, matching the cash check
			// in the order buttons.
			gl.User[gl.CompanyIndex].buyplane_exp[1] += (int)(gl.PlaneInfo[gl.BuyPlaneIdx].price*0.15f)*gl.BuyPlaneNum;
		}

		// Each plane is appended at slot PlaneNum[0] and gets an idx one above the previous last
		// plane, or 1 in an empty fleet; e.g. if the last idx is 7, an order of 2 gives 8 and 9.
		for ( int j = 0; j < gl.BuyPlaneNum; j++ ) {
			if ( gl.PlaneNum[0] == 0 ) {
				gl.Plane[0][gl.PlaneNum[0]].idx = 1;
			}
			else {
				gl.Plane[0][gl.PlaneNum[0]].idx = gl.Plane[0][gl.PlaneNum[0]-1].idx+1;
			}
			
			gl.Plane[0][gl.PlaneNum[0]].model = gl.BuyPlaneIdx;
			gl.Plane[0][gl.PlaneNum[0]].route_idx = -1;
			
			gl.Plane[0][gl.PlaneNum[0]].satisfaction = (int)(gl.BuyPlaneSatisfaction);
			// A bought plane's value is its paid price plus credit. A leased plane gets 0, which
			// Start's lease count relies on, and keeps the price in sell_price.
			if ( gl.IsBuying ) {
				gl.Plane[0][gl.PlaneNum[0]].value = gl.BuyPlanePrice+gl.BuyPlaneCredit;
			}
			else {
				gl.Plane[0][gl.PlaneNum[0]].value = 0;
				gl.Plane[0][gl.PlaneNum[0]].sell_price = gl.BuyPlanePrice;
			}
			gl.Plane[0][gl.PlaneNum[0]].lifetime_left = 240;
			// options
			for ( int k = 0; k < 3; k++ ) {
				gl.Plane[0][gl.PlaneNum[0]].seat_num[k] = gl.BuyPlaneSeatNum[k];
				gl.Plane[0][gl.PlaneNum[0]].seat_pitch[k] = gl.BuyPlanePitch[k];
				gl.Plane[0][gl.PlaneNum[0]].seat_classify[k] = gl.BuyPlaneSeat[k];
			}
			
			gl.Plane[0][gl.PlaneNum[0]].engine = gl.BuyPlaneEngine;
			gl.Plane[0][gl.PlaneNum[0]].coating = gl.BuyPlaneCoating;
			gl.Plane[0][gl.PlaneNum[0]].flight_range = gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].flight_range;
			gl.Plane[0][gl.PlaneNum[0]].fuel_efficiency = gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].fuel_efficiency;
			gl.Plane[0][gl.PlaneNum[0]].speed = gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].speed;
			// Engine 1 and coating 1 each add 10 percent of the model's base range and fuel
			// efficiency, engine 2 adds 10 percent speed, and engine 3 does both. Bonuses stack on
			// base values, so engine 3 with coating 1 on a base range of 5000 gives 5000+500+500 =
			// 6000.
			if ( gl.Plane[0][gl.PlaneNum[0]].engine == 1 ) {
				gl.Plane[0][gl.PlaneNum[0]].flight_range += (int)(gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].flight_range*0.1f);
				gl.Plane[0][gl.PlaneNum[0]].fuel_efficiency += gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].fuel_efficiency*0.1f;
			}
			else if ( gl.Plane[0][gl.PlaneNum[0]].engine == 2 ) {
				gl.Plane[0][gl.PlaneNum[0]].speed += gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].speed*0.1f;
			}
			else if ( gl.Plane[0][gl.PlaneNum[0]].engine == 3 ) {
				gl.Plane[0][gl.PlaneNum[0]].flight_range += (int)(gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].flight_range*0.1f);
				gl.Plane[0][gl.PlaneNum[0]].fuel_efficiency += gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].fuel_efficiency*0.1f;
				gl.Plane[0][gl.PlaneNum[0]].speed += gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].speed*0.1f;
			}
			
			if ( gl.Plane[0][gl.PlaneNum[0]].coating == 1 ) {
				gl.Plane[0][gl.PlaneNum[0]].flight_range += (int)(gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].flight_range*0.1f);
				gl.Plane[0][gl.PlaneNum[0]].fuel_efficiency += gl.PlaneInfo[gl.Plane[0][gl.PlaneNum[0]].model].fuel_efficiency*0.1f;
			}

			// order_status is 0 for urgent orders and for the normal order at tutorial step 13,
			// and 3 for other normal orders.
			if ( (order_type/2) == 0 ) {
				// 일반주문
				if ( gl.TutorialOn && gl.TutorialIdx == 13 ) {
					gl.Plane[0][gl.PlaneNum[0]].order_status = 0;
				}
				else {
					gl.Plane[0][gl.PlaneNum[0]].order_status = 3;
				}
			}
			else {
				// 긴급주문
				gl.Plane[0][gl.PlaneNum[0]].order_status = 0;
			}

			// Incremented last, so every write in this pass targets the new slot.
			gl.PlaneNum[0]++;
		}
        
		// Seat settings are saved before the shared pitches are reset to 1.2 times each class's
		// minimum pitch for the next order.
		saveBuyPlaneSeatSetting();
        for ( int j = 0; j < 3; j++ )
            gl.BuyPlanePitch[j] = (int)(gl.MinSeatPitch[j]*1.2f);

        UpdateMoneyView();

        close();

		// Both dialogs are destroyed before the route screens are refreshed.
		Destroy(parent_vc);

		// update view of make route
		if ( gl.IsNewRoute ) {
			// CityForRoute[2] of -1 selects the direct route screen, and any other value selects
			// the stop-over screen. Either screen is asked by SendMessage to recompute available
			// planes and redraw, and a missing receiver is ignored.
			if (gl.CityForRoute[2] == -1) { // make route
				GameObject makeRouteVc = GameObject.Find("MakeRouteVC(Clone)").gameObject;
				if ( makeRouteVc != null ) {
					GameObject makeRoute = (makeRouteVc.transform.FindChild("MakeRoute")).gameObject;
					makeRoute.SendMessage("GetAvailablePlanes", SendMessageOptions.DontRequireReceiver);
					makeRoute.SendMessage("UpdateView", SendMessageOptions.DontRequireReceiver);
				}
			}
			else { // make route with a stop over
				GameObject makeRouteVc = GameObject.Find("MakeRouteStopOverVC(Clone)").gameObject;
				if ( makeRouteVc != null ) {
					GameObject makeRoute = (makeRouteVc.transform.FindChild("MakeRouteStopOver")).gameObject;
					makeRoute.SendMessage("GetAvailablePlanes", SendMessageOptions.DontRequireReceiver);
					makeRoute.SendMessage("UpdateView", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
