/*
 * Drives the management panel for the airport at gl.SelectedCityforAirport. It copies that
 * airport's five facility costs, name and code into local working values, shows the income figures
 * and cost editors, and writes changes back to gl.AirportInfo only when a commit path runs. Cost
 * edits flow through Update, which catches a press on one of the plus/minus buttons,
 * MinusPlusCost, which steps one value, and OnMinusPlus, which repeats the step while the press
 * lasts. Close, Ok, SellAirport and the yes answer to the sell prompt choose a REQUEST and call
 * Response, which branches on it. Selling takes two steps: a price prompt, then the sale once the
 * player answers yes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using TGNet;
using Lang = Etc.Classes.Lang.Lang;

public class AirportManagement : NetworkObject
{
	/// <summary>
	/// Selects which branch Response runs; each action sets request_idx before calling Response.
	/// </summary>
	enum REQUEST
	{
		MANAGE_AIRPORT,
		GET_AIRPORT_INFO,
		SELL_AIRPORT,
		RENAME_AIRPORT
	}

	private AirportUIManager _AirportUIManager;

	public Text textTitle;						// 상단 텍스트
	public Button buttonAirportName;
	public Text textAirportName;

	public GameObject _AirportManagementSub;	// 공항명 변경
	public Text textAirportNameText;
	public Text textAirportCodeText;
	public InputField inputAirportName;
	public InputField inputAirportCode;
	public Text textNameChanum;
	public Text textCodeChanum;
	public Button buttonOk;

	public Text textAirportSummaryText;
	public Text textSlotIncomeText;
	public Text textCounterIncomeText;
	public Text textOfficeIncomeText;
	public Text textFuelTankIncomeText;
	public Text textCargoIncomeText;
	public Text textMaintenanceIncomeText;
	public Text textLoungeIncomeText;
	public Text textTaxText;
	public Text textSlotIncome;
	public Text textCounterIncome;
	public Text textOfficeIncome;
	public Text textFuelTankIncome;
	public Text textCargoIncome;
	public Text textMaintenanceIncome;
	public Text textLoungeIncome;
	public Text textTaxIncome;
	public Text textTotalProfitText;
	public Text textTotalProfit;
	public Text textProfitVariation;
	public Text textCurrentSlotText;
	public Text textUsedSlot;
	public Text textTotalSlot;
	public Text textSlotCostText;
	public Text textCounterCostText;
	public Text textOfficeCostText;
	public Text textCargoCostText;
	public Text textLoungeCostText;
	public Button buttonSellAirport;
	/// <summary>
	/// Labels for the five editable costs, in the same slot, counter, office, cargo, lounge order
	/// used by changeCost and maxCost.
	/// </summary>
	public Text[] textCosts = new Text[5];
	/// <summary>
	/// Buttons are paired per cost: index 2k lowers changeCost[k] and 2k+1 raises it, so button 5
	/// raises the office cost. Update takes the step index from each button's GameObject tag, not
	/// from its array position.
	/// </summary>
	public Button[] buttonsPlusMinus = new Button[10];

	/// <summary>
	/// Upper bounds for changeCost, filled in initDate; a plus button is disabled once its value
	/// equals the bound.
	/// </summary>
	private int[] maxCost = new int[5];
	/// <summary>
	/// Working copies of the stored costs; edits stay here until Close finds a difference and
	/// Response commits them.
	/// </summary>
	private int[] changeCost = new int[5];
	private float buttonDelayTime;
	private bool _isButtonTouchState;
	/// <summary>
	/// Tag of the held button, or -1 when no press is active; LateUpdate only stops a press when
	/// this is non-negative.
	/// </summary>
	private int button_tag = -1;

	private string changeAirportName;
	private string changeAirportCode;

	/// <summary>
	/// Set by the GET_AIRPORT_INFO branch and read again by the SELL_AIRPORT branch, so the price
	/// shown in the prompt is the one paid.
	/// </summary>
	private int sell_cost;

	private REQUEST request_idx;

	void Start()
	{
		_AirportUIManager = GameObject.FindWithTag("UICanvas").GetComponent<AirportUIManager>();

		// initDate must run before updateView, which reads changeCost and maxCost to set the
		// button states.
		initDate();
		updateView();
		updateText();

		_AirportManagementSub.SetActive(false);
	}

	private void initDate()
	{
		// With coefficient 6 the bounds come to 8, 72, 104, 67 (9 * 7.5 = 67.5, truncated by the
		// cast) and 432.
		int coefficient = 6;
		maxCost[0] = (coefficient+2);	// 슬롯
		maxCost[1] = (coefficient+2)*9; // 카운터
		maxCost[2] = (coefficient+2)*13; // 고객 서비스실
		maxCost[3] = (int) ((coefficient+3)*7.5f); // 화물 취급소
		maxCost[4] = (coefficient+12)*8*3; // 라운지

		changeCost[0] = gl.AirportInfo[gl.SelectedCityforAirport].slot_cost;
		changeCost[1] = gl.AirportInfo[gl.SelectedCityforAirport].counter_cost;
		changeCost[2] = gl.AirportInfo[gl.SelectedCityforAirport].office_cost;
		changeCost[3] = gl.AirportInfo[gl.SelectedCityforAirport].warehouse_cost;
		changeCost[4] = gl.AirportInfo[gl.SelectedCityforAirport].lounge_cost;

		changeAirportName = gl.AirportInfo[gl.SelectedCityforAirport].name;
		changeAirportCode = gl.AirportInfo[gl.SelectedCityforAirport].code;
	}

	void Update()
	{
		// A press starts only when none is active; the selected UI object is compared against each
		// plus/minus button to find the one that was hit.
		if(Input.GetButtonDown("Fire1")){
			if(!_isButtonTouchState){
				for(int i=0; i<(8+2); i++){
					if(buttonsPlusMinus[i].gameObject ==
					   EventSystem.current.currentSelectedGameObject){
						buttonDelayTime = 0;
						_isButtonTouchState = true;
						// int.Parse throws if the tag is not a number, so each plus/minus button's
						// tag must hold its index.
						button_tag = int.Parse(buttonsPlusMinus[i].gameObject.tag);
						// The first step is applied at once; the coroutine adds repeated steps
						// only after the hold delay.
						MinusPlusCost(button_tag);
						StartCoroutine(OnMinusPlus(button_tag));
						break;
					}
				}
			}
		}
	}

	void LateUpdate()
	{
		// Clearing the press here also ends the OnMinusPlus loop at its next tick, because that
		// loop tests _isButtonTouchState.
		if(Input.GetButtonUp("Fire1")){
			if(_isButtonTouchState == true && button_tag >= 0){
				stopChangeValue();
			}
		}
	}

	private void updateView()
	{
		textAirportName.text = gl.AirportInfo[gl.SelectedCityforAirport].name + "(" + gl.AirportInfo[gl.SelectedCityforAirport].code + ")";
		inputAirportName.text = gl.AirportInfo[gl.SelectedCityforAirport].name;
		inputAirportCode.text = gl.AirportInfo[gl.SelectedCityforAirport].code;

		textSlotIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].slot_income));
		textCounterIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].counter_income));
		textOfficeIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].office_income));
		textFuelTankIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].fueltank_income));
		textCargoIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].storage_income));
		textMaintenanceIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].maintenance_income));
		textLoungeIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].lounge_income));
		textTaxIncome.text = string.Format("${0}K",Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].tax_income));

		// Sum of the eight income fields. Its sign picks the colour below, and zero shows a black
		// dash instead of an amount.
		int totalProfit = gl.AirportInfo[gl.SelectedCityforAirport].slot_income +
						  gl.AirportInfo[gl.SelectedCityforAirport].counter_income +
						  gl.AirportInfo[gl.SelectedCityforAirport].office_income +
						  gl.AirportInfo[gl.SelectedCityforAirport].fueltank_income +
						  gl.AirportInfo[gl.SelectedCityforAirport].storage_income +
						  gl.AirportInfo[gl.SelectedCityforAirport].maintenance_income +
						  gl.AirportInfo[gl.SelectedCityforAirport].lounge_income +
						  gl.AirportInfo[gl.SelectedCityforAirport].tax_income;
		if(totalProfit == 0){
			textTotalProfit.color = Color.black;
			textTotalProfit.text = "-";
		}
		else{
			if(totalProfit > 0){
				textTotalProfit.color = gl.Green;
			}
			else{
				textTotalProfit.color = gl.Red;
			}
			textTotalProfit.text = "$"+Currency.currencyL(totalProfit);
		}

		textTotalSlot.text = " / "+gl.AirportInfo[gl.SelectedCityforAirport].total_slot;
		textUsedSlot.text = gl.AirportInfo[gl.SelectedCityforAirport].used_slot.ToString();

		for(int i=0; i<5; i++){
			textCosts[i].text = string.Format("${0}K",changeCost[i]);
		}

		// Minus is disabled at zero and plus at the bound, the same limits MinusPlusCost enforces.
		for(int i=0; i<5; i++){
			if(changeCost[i] == 0){
				SetGui.SetButtonDisable(buttonsPlusMinus[i*2]);
			}
			else{
				SetGui.SetButtonEnable(buttonsPlusMinus[i*2]);
			}

			if(changeCost[i] == maxCost[i]){
				SetGui.SetButtonDisable(buttonsPlusMinus[i*2+1]);
			}
			else{
				SetGui.SetButtonEnable(buttonsPlusMinus[i*2+1]);
			}
		}
	}

	public void updateText()
	{
		if (gl == null) { return; }
		// Strings come from a per-language table whose name ends with gl.Language; every key used
		// below must exist in each such table.
		Lang lang = new Lang ("language", string.Format("airportmanagement_{0}", gl.Language));
		textTitle.text = lang.getString ("title");
		textAirportSummaryText.text = lang.getString ("airportsummary");
		textSlotIncomeText.text = lang.getString ("slotincome");
		textCounterIncomeText.text = lang.getString ("counterincome");
		textOfficeIncomeText.text = lang.getString ("officeincome");
		textFuelTankIncomeText.text = lang.getString ("fuelincome");
		textCargoIncomeText.text = lang.getString ("cargoincome");
		textMaintenanceIncomeText.text = lang.getString ("maintenaceincome");
		textLoungeIncomeText.text = lang.getString ("loungeincome");
		textTaxText.text = lang.getString ("taxincome");
		textTotalProfitText.text = lang.getString ("totalprofit");
		textCurrentSlotText.text = lang.getString ("totalslot");
		textSlotCostText.text = lang.getString ("slotcost");
		textCounterCostText.text = lang.getString ("countercost");
		textOfficeCostText.text = lang.getString ("officecost");
		textCargoCostText.text = lang.getString ("cargocost");
		textLoungeCostText.text = lang.getString ("loungecost");
		buttonSellAirport.transform.FindChild ("Text").GetComponent<Text> ().text = lang.getString ("sellairport");
		textAirportNameText.text = lang.getString ("airportnametext");
		textAirportCodeText.text = lang.getString ("airportcodetext");
		textNameChanum.text = lang.getString ("char1");
		textCodeChanum.text = lang.getString ("char2");
		buttonOk.transform.FindChild ("Text").GetComponent<Text> ().text = lang.getString ("ok");
	}

	/// <summary>
	/// Refreshes one cost's label and its two buttons after a single step, applying the same rules
	/// updateView applies to all five.
	/// </summary>
	private void updateTextCost(int idx)
	{
		textCosts[idx].text = string.Format("${0}K",changeCost[idx]);

		if(changeCost[idx] == 0){
			SetGui.SetButtonDisable(buttonsPlusMinus[idx*2]);
		}
		else{
			SetGui.SetButtonEnable(buttonsPlusMinus[idx*2]);
		}

		if(changeCost[idx] == maxCost[idx]){
			SetGui.SetButtonDisable(buttonsPlusMinus[idx*2+1]);
		}
		else{
			SetGui.SetButtonEnable(buttonsPlusMinus[idx*2+1]);
		}
	}

	/// <summary>
	/// Rejects any string that contains a backquote; an empty string passes, and the callers check
	/// length.
	/// </summary>
	private	bool checkValidName(string str)
	{
		string compareStr = "`";

		string charArray = str;
		for(int i=0; i<charArray.Length; i++)
		{
			for(int j=0; j<compareStr.Length; j++)
			{
				if(charArray[i] == compareStr[j]){
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Each character must match one of the uppercase letters or digits, so "AB1" passes and "ab1"
	/// fails. An empty string passes because the loop never runs, which leaves the length check to
	/// the callers.
	/// </summary>
	private bool checkValidCode(string str)
	{
		string compareStr = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
		
		string charArray = str;
		int arrayLength1 = compareStr.Length;
		int arrayLength2 = charArray.Length;

		int matchCount=0;

		for(int i=0; i<arrayLength2; i++)
		{
			for(int j=0; j<arrayLength1; j++)
			{
				if(charArray[i] == compareStr[j]){
					matchCount++;
				}
			}
			if(matchCount == 0)
			{
				return false;
			}
			matchCount=0;
		}
		
		return true;
	}

	public void NameFieldEditingDidEnd()
	{
		if(!checkValidName(inputAirportName.text))
		{
			showMessageBox(2, 152);
		}
		else if(inputAirportName.text.Length < 4)
		{
			showMessageBox(2, 201);
		}
	}

	public void CodeFieldEditingDidEnd()
	{
		// Uppercasing first lets lowercase input pass checkValidCode.
		inputAirportCode.text = inputAirportCode.text.ToUpper();

		if(!checkValidCode(inputAirportCode.text))
		{
			inputAirportCode.text = string.Empty;
			// An invalid code is cleared before the message is shown; a valid code of the wrong
			// length is kept.
			showMessageBox(2, 106);
		}
		else if(inputAirportCode.text.Length != 3)
		{
			showMessageBox(2, 203);
		}
	}

	private void stopChangeValue()
	{
		// Clearing this flag is what ends OnMinusPlus, whose loop tests it after each wait.
		_isButtonTouchState = false;
		for(int i=0; i<8; i++){
			StopCoroutine(OnMinusPlus(i));
		}
		button_tag = -1;
		EventSystem.current.SetSelectedGameObject(null);
	}

	private void MinusPlusCost(int btn_idx)
	{
		// Even indexes step down and odd ones step up, and btn_idx/2 picks the cost, so index 6
		// lowers the cargo cost. A value already at 0 or at its bound is left unchanged and plays
		// no sound.
		if(btn_idx % 2 == 0){
			if(changeCost[btn_idx/2]>0){
				gl.PlaySound_PlusMinus();
				changeCost[btn_idx/2]--;
				updateTextCost(btn_idx/2);
			}
		}
		else{
			if(changeCost[btn_idx/2]<maxCost[btn_idx/2]){
				gl.PlaySound_PlusMinus();
				changeCost[btn_idx/2]++;
				updateTextCost(btn_idx/2);
			}
		}
	}

	private IEnumerator OnMinusPlus(int btn_idx)
	{
		// Ticks every 0.05 s. The first 0.5 s of a hold only accumulates delay; after that, each
		// tick applies one step, about 20 steps a second.
		while(_isButtonTouchState){
			yield return new WaitForSeconds(0.05F);
			if(buttonDelayTime < 0.5F){
				buttonDelayTime+=0.05F;
			}
			else{
				MinusPlusCost(btn_idx);
			}
		}
	}

	public void SetAirportName()
	{
		gl.PlaySound_ClickButton();
		_AirportManagementSub.SetActive(true);
	}

	public void Ok()
	{
		gl.PlaySound_ClickButton();

		// Runs the same name and code checks as the EditingDidEnd handlers, except that the code
		// is not uppercased here, before anything is stored.
		if(!checkValidName(inputAirportName.text))
		{
			showMessageBox(2, 152);
		}
		else if(inputAirportName.text.Length < 4)
		{
			showMessageBox(2, 201);
		}
		else if(!checkValidCode(inputAirportCode.text))
		{
			inputAirportCode.text = string.Empty;
			showMessageBox(2, 106);
		}
		else if(inputAirportCode.text.Length != 3)
		{
			showMessageBox(2, 203);
		}
		else
		{
			changeAirportName = inputAirportName.text;
			changeAirportCode = inputAirportCode.text;

			_AirportManagementSub.SetActive(false);

			// A request is made only when the name or code differs from the stored one; otherwise
			// the sub panel just closes.
			if(!changeAirportName.Equals(gl.AirportInfo[gl.SelectedCityforAirport].name) ||
			   !changeAirportCode.Equals(gl.AirportInfo[gl.SelectedCityforAirport].code)){
				request_idx = REQUEST.RENAME_AIRPORT;
				Response();
			}
		}
	}

	public void SellAirport()
	{
		gl.PlaySound_ClickButton();

		// Selling starts with a price prompt; the sale itself waits for closeMessageYes.
		request_idx = REQUEST.GET_AIRPORT_INFO;
		Response();
	}

	public void Close()
	{
		// Unchanged costs close the panel straight away; any difference is committed through
		// Response, which then closes it.
		if (changeCost[0] != gl.AirportInfo[gl.SelectedCityforAirport].slot_cost ||  
			changeCost[1] != gl.AirportInfo[gl.SelectedCityforAirport].counter_cost ||
			changeCost[2] != gl.AirportInfo[gl.SelectedCityforAirport].office_cost ||
			changeCost[3] != gl.AirportInfo[gl.SelectedCityforAirport].warehouse_cost ||
			changeCost[4] != gl.AirportInfo[gl.SelectedCityforAirport].lounge_cost) {

			request_idx = REQUEST.MANAGE_AIRPORT;
			Response();
		}
		else {
			CloseSelf();
		}
	}

	// Close Self
	private void CloseSelf() {
		gl.PlaySound_ClosingPage();
		for (int i = 0; i < 10; i++) {
			StopCoroutine(OnMinusPlus(i));
		}
		gl.IsAirportSubView = false;	// 서브화면 온/오프
		Destroy(transform.parent.gameObject);
	}

	protected override void closeMessageYes()
    {
        base.closeMessageYes();

		// Only the sell confirmation, index 123, triggers the sale.
		if (gl.MessageIndex == 123) {
			// 공항 확인 팝업 '판매'
			request_idx = REQUEST.SELL_AIRPORT;
			Response();
		}
    }

	protected override void ChangeViewByMessageClose()
    {
        base.ChangeViewByMessageClose();
		if (gl.MessageIndex == 26) { // success
			CloseSelf();
		}
    }

	private void Response() {
		if (request_idx == REQUEST.MANAGE_AIRPORT) {
			// Committing copies all five working costs back to the selected airport, then
			// refreshes the airport view before closing.
			showMessageBox(1, 26);	
			// 공항 설비 비용 업데이트
			gl.AirportInfo[gl.SelectedCityforAirport].slot_cost = changeCost[0];
			gl.AirportInfo[gl.SelectedCityforAirport].counter_cost = changeCost[1];
			gl.AirportInfo[gl.SelectedCityforAirport].office_cost = changeCost[2];
			gl.AirportInfo[gl.SelectedCityforAirport].warehouse_cost = changeCost[3];
			gl.AirportInfo[gl.SelectedCityforAirport].lounge_cost = changeCost[4];
			// 공항 뷰 업데이트
			_AirportUIManager.updateTotalView();
			CloseSelf();
		}
		else if (request_idx == REQUEST.GET_AIRPORT_INFO) {
			// 공항 확인 팝업
			sell_cost = 0;
			// Base price by level: 7 or higher gives 4,600,000, and a level below 0 adds nothing.
			// For level 3, busi_level 2 and tour_level 1, the price is 1,500,000 + (2*2+1)*400 +
			// 300,000 = 1,802,000, and the player is offered 90% of it, 1,621,800.
			int level = gl.AirportInfo[gl.SelectedCityforAirport].level;
			if(level >= 7){
				sell_cost += 4600000;
			} else if (level == 6) {
				sell_cost += 3400000;
			} else if (level == 5) {
				sell_cost += 2650000;
			} else if (level == 4) {
				sell_cost += 2050000;
			} else if (level == 3) {
				sell_cost += 1500000;
			} else if (level == 2) {
				sell_cost += 1000000;
			} else if (level == 1) {
				sell_cost += 600000;
			} else if (level == 0) {
				sell_cost += 300000;
			}
			sell_cost += (int) (gl.City[gl.SelectedCityforAirport].busi_level*2 + gl.City[gl.SelectedCityforAirport].tour_level)*400;
			sell_cost += 300000;
			gl.MessageAdd = string.Format("$ {0}K", Currency.currency( (int) (sell_cost*0.9f)));
			// The answer to this prompt comes back through closeMessageYes with index 123.
			showDelayMessageBox(3, 123);
		} 
		else if (request_idx == REQUEST.SELL_AIRPORT){
			// The payout is recomputed from sell_cost with the same 90% factor used for the prompt
			// text.
			gl.CompanyCash[0] += (int) (sell_cost*0.9f);
			UpdateMoneyView();
			gl.AirportInfo[gl.SelectedCityforAirport].own = 0;	// 공항 정보 업데이트
			_AirportUIManager.updateTotalView();
			
			// A sub view registered on SceneLoader for removal is destroyed, and the slot is
			// cleared.
			if(SceneLoader.WillRemoveSubView != null)
			{
				Destroy(SceneLoader.WillRemoveSubView);
				SceneLoader.WillRemoveSubView = null;
			}

			// Closing this message (index 26) reaches ChangeViewByMessageClose, which closes the
			// panel.
			showDelayMessageBox(1, 26, 1);
		} 
		else if (request_idx == REQUEST.RENAME_AIRPORT){
			// 공항 명 변경
			showMessageBox(1, 26);
			// The header is updated from the local copies before the stored name and code are
			// replaced.
			textAirportName.text = changeAirportName + "(" + changeAirportCode + ")";
			gl.AirportInfo[gl.SelectedCityforAirport].name = changeAirportName;
			gl.AirportInfo[gl.SelectedCityforAirport].code = changeAirportCode;
			_AirportUIManager.updateTotalView();
		}
	}
}
