/*
 * Drives a panel for changing how many counters, offices or fuel tanks the player holds at the
 * selected airport, chosen by gl.SelectedFacility values 1, 2 and 3. Start finds which route kinds
 * touch the airport and totals tanks across cities. updateView then loads the current count and
 * charge, and updateSetRequest redraws cost, usage rate and button states. Pressing plus or minus
 * takes one step in Update and starts a coroutine that repeats the step while the button is held;
 * LateUpdate ends it on release. RequestSub writes the chosen count and rate into gl.UserAirport,
 * charges credit for added tanks, refreshes the airport UI and destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RequestSubManager : NetworkObject {
	/// <summary>
	/// Credit taken for each fuel tank added above the stored count, so going from 1 to 3 tanks
	/// costs 12.
	/// </summary>
	const int creditFacility = 6;
	
	AirportUIManager _AirportUIManager;
	
	public Image imageTitle;
	public Sprite spriteCounter;
	public Sprite spriteOffice;
	public Sprite spriteTank;
	public Text textTitle;
	public Text textMonthlyChargeText;
	public Text textMonthlyCharge;
	public Text textUsingCounterText;
	public Text textUsingCounter;
	public Button buttonMinus;
	public Button buttonPlus;
	public Text textUsingRateText;
	public Text textUsingRate;
	public Image imageIcon;
	public Sprite spriteCash;
	public Sprite spriteCredit;
	public Text textTotalMonthlyCostText;
	public Text textTotalMonthlyCost;
	public Text textMonthly;
	public Button buttonRequest;
	
	/// <summary>
	/// Set from a press that took a step until release; the repeat coroutines loop only while it
	/// stays set, so clearing it ends them.
	/// </summary>
	bool _isButtonTouchState = false;
	bool isOpenRoute;
	bool isCargoRoute;
	/// <summary>
	/// Sum of fuel tanks over every city for user index 0, filled by countFuelTank.
	/// </summary>
	int totalFuelTank;
	int monthlyCharge;
	/// <summary>
	/// Count shown on the panel and changed by Plus and Minus; preNum and preUsageRate keep the
	/// stored count and rate it started from, and tempNum keeps the start value.
	/// </summary>
	int setNum;
	/// <summary>
	/// Usage rate for setNum, computed by updateSetRequest and saved by response.
	/// </summary>
	float newUsageRate;
	int preNum;
	float preUsageRate;
	int tempNum;
	/// <summary>
	/// Seconds counted while a button is held; repeating begins once it reaches 0.5.
	/// </summary>
	float buttonDelayTime;
	
	private REQUEST request_idx;
	
	void Start() {
		_AirportUIManager = GameObject.FindWithTag("UICanvas").GetComponent<AirportUIManager>();
		
		// Route checks apply only to counters and offices; for tanks both flags stay false.
		if(gl.SelectedFacility == 1 || gl.SelectedFacility == 2) {
			isOpenRoute = false;
			isCargoRoute = false;
			
			// A passenger route (classify 0) with either endpoint on this city and airport sets
			// isOpenRoute; the next loop does the same for classify 1 into isCargoRoute.
			for(int i = 0; i < gl.RouteNum[0]; i++) {
				if((gl.Route[0][i].city[0] == gl.SelectedCityforAirport && gl.Route[0][i].airport[0] == gl.SelectedAirportforAirport && gl.Route[0][i].classify == 0)
					|| (gl.Route[0][i].city[1] == gl.SelectedCityforAirport && gl.Route[0][i].airport[1] == gl.SelectedAirportforAirport && gl.Route[0][i].classify == 0)) {
					isOpenRoute = true;
					break;
				}
			}
			
			for(int i = 0; i < gl.RouteNum[0]; i++) {
				if((gl.Route[0][i].city[0] == gl.SelectedCityforAirport && gl.Route[0][i].airport[0] == gl.SelectedAirportforAirport && gl.Route[0][i].classify == 1)
					|| (gl.Route[0][i].city[1] == gl.SelectedCityforAirport && gl.Route[0][i].airport[1] == gl.SelectedAirportforAirport && gl.Route[0][i].classify == 1)) {
					isCargoRoute = true;
					break;
				}
			}
		}
		
		// The request button starts disabled; updateSetRequest enables it once setNum differs from
		// the loaded value.
		SetGui.SetButtonDisable(buttonRequest);
		
		// countFuelTank must run before updateView, whose tank usage rate divides by
		// totalFuelTank.
		countFuelTank();
		updateView();
		updateText();
	}
	
	void Update() {
		// The same limits as Minus and Plus are checked here, so the hold state and coroutine
		// start only when the first step really happens.
		if(Input.GetButtonDown("Fire1") && !_isButtonTouchState) { //when touch begins
			Debug.Log("Begin");
			
			if(buttonMinus.gameObject == EventSystem.current.currentSelectedGameObject) { //Minus Button
				buttonDelayTime = 0;
				
				if(setNum > 0) {
					if(gl.SelectedFacility == 3) { //Tank
					    // Removing one tank must leave enough tanks across cities for the fuel
					    // held: with 300 fuel, 100 per tank, 5 tanks in total, 2 here and setNum
					    // 2, the right side is 5-2+2-1 = 4, at least 3, so the step is allowed.
					    if(Mathf.Ceil(gl.HoldingFuel[0]/Global.FuelCapacityPerTank) <= totalFuelTank - gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank + setNum - 1) {
							Minus();
							_isButtonTouchState = true;
							StartCoroutine(OnMinus());
						}
					} else { //Counter or Office
						if(!isOpenRoute) { //route does not exist
							Minus();
							_isButtonTouchState = true;
							StartCoroutine(OnMinus());
						} else { //route exists
							// With a passenger route the remaining units take the load: the rate
							// scales by preNum over the new count, so 60% on 3 units gives 90% at
							// 2 and is allowed, but 180% at 1 and is refused. The count never
							// drops below 1 here.
							if(setNum - 1 > 0 && preUsageRate*(((float)preNum)/((float)(setNum - 1))) < 100) {
								Minus();
								_isButtonTouchState = true;
								StartCoroutine(OnMinus());
							}
						}
					}
				}
			} else if(buttonPlus.gameObject == EventSystem.current.currentSelectedGameObject) { //Plus Button
				buttonDelayTime = 0;
				
				// Counters and offices may rise at most 3 above their stored count; tanks are
				// capped at 3 outright.
				if((gl.SelectedFacility == 1 && setNum < (gl.UserAirport[0, gl.SelectedCityforAirport].counter + 3))
				|| (gl.SelectedFacility == 2 && setNum < (gl.UserAirport[0, gl.SelectedCityforAirport].office + 3))
				|| (gl.SelectedFacility == 3 && setNum < 3)) {
					Plus();
					_isButtonTouchState = true;
					StartCoroutine(OnPlus());
				}
			}
		}
	}
	
	void LateUpdate() {
		// Running after Update means a press and release in one frame still take their single step
		// before the hold state is cleared.
		if(Input.GetButtonUp("Fire1") && _isButtonTouchState) { //when touch ends
			Debug.Log("END");
			
			stopChangeValue();
		}
	}
	
	/// <summary>
	/// Also called from updateSetRequest whenever a limit is reached, so a held button stops
	/// repeating at the boundary. Clearing the selection keeps a later press elsewhere from
	/// matching the old button in Update.
	/// </summary>
	void stopChangeValue() { //Stop changing the value
		_isButtonTouchState = false;
		
		StopCoroutine(OnMinus());
		StopCoroutine(OnPlus());
		
		EventSystem.current.SetSelectedGameObject(null);
	}
	
	/// <summary>
	/// Repeats the guards from Update because the coroutines call it on every tick; each accepted
	/// step plays a sound and redraws.
	/// </summary>
	void Minus() {
		if(setNum > 0) {
			if(gl.SelectedFacility == 3) { //Tank
			    if(Mathf.Ceil(gl.HoldingFuel[0]/Global.FuelCapacityPerTank) <= totalFuelTank - gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank + setNum - 1) {
					gl.PlaySound_PlusMinus();
					setNum--;
					updateSetRequest();
				}
			} else { //Counter or Office
				if(!isOpenRoute) { //route does not exist
					gl.PlaySound_PlusMinus();
					setNum--;
					updateSetRequest();
				} else { //route exists
					if(setNum - 1 > 0 && preUsageRate*(((float)preNum)/((float)(setNum - 1))) < 100) {
						gl.PlaySound_PlusMinus();
						setNum--;
						updateSetRequest();
					}
				}
			}
		}
	}
	
	void Plus() {
		if((gl.SelectedFacility == 1 && setNum < (gl.UserAirport[0, gl.SelectedCityforAirport].counter + 3))
		|| (gl.SelectedFacility == 2 && setNum < (gl.UserAirport[0, gl.SelectedCityforAirport].office + 3))
		|| (gl.SelectedFacility == 3 && setNum < 3)) {
			gl.PlaySound_PlusMinus();
			setNum++;
			updateSetRequest();
		}
	}
	
	/// <summary>
	/// Ticks every 0.05 s; the first ten or so only add to buttonDelayTime, so repeating starts
	/// after about half a second, then one step per tick until release.
	/// </summary>
	IEnumerator OnMinus() { //recognize the value change while pushing down the button -> minus
		while(_isButtonTouchState) {
			yield return new WaitForSeconds(0.05f);
			if(buttonDelayTime < 0.5f) {
				buttonDelayTime += 0.05f;
			} else {
				Minus();
			}
		}
	}
	
	/// <summary>
	/// Same timing as OnMinus, stepping up through Plus, which refuses to pass its cap.
	/// </summary>
	IEnumerator OnPlus() { //recognize the value change while pushing down the button -> plus
		while(_isButtonTouchState) {
			yield return new WaitForSeconds(0.05f);
			if(buttonDelayTime < 0.5f) {
				buttonDelayTime += 0.05f;
			} else {
				Plus();
			}
		}
	}
	
	/// <summary>
	/// Recomputed after tanks change in response so the total stays in step with gl.UserAirport.
	/// </summary>
	void countFuelTank() {
		totalFuelTank = 0;
		
		for(int i = 0; i < Global.CityNum; i++) {
			totalFuelTank = totalFuelTank + gl.UserAirport[0, i].fuel_tank;
		}
	}
	
	void updateView() {
		// Loads the per-facility title art, monthly charge and current count; setNum and preNum
		// both start at the stored count.
		Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "requestsub_" + gl.Language);
		
		textTitle.text = lang.getString("title_" + gl.SelectedFacility);
		
		if(gl.SelectedFacility == 1) { //counter
			imageTitle.sprite = spriteCounter;
			textUsingCounterText.text = lang.getString("usingcounter");
			imageIcon.sprite = spriteCash;
			
			monthlyCharge = gl.AirportInfo[gl.SelectedCityforAirport].counter_cost;
			textMonthlyCharge.text = "$" + Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].counter_cost) + "K";
			setNum = gl.UserAirport[0, gl.SelectedCityforAirport].counter;
			preNum = gl.UserAirport[0, gl.SelectedCityforAirport].counter;
			preUsageRate = gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage;
			
			// A zero rate is shown as 0% instead of 0.0%.
			if(gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage == 0) {
				textUsingRate.text = "0%";
			} else {
				textUsingRate.text = string.Format("{0:f1}", gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage) + "%";
			}
			
			textTotalMonthlyCostText.text = lang.getString("totalcost");
		} else if(gl.SelectedFacility == 2) { //office
			imageTitle.sprite = spriteOffice;
			textUsingCounterText.text = lang.getString("usingoffice");
			imageIcon.sprite = spriteCash;
			
			monthlyCharge = gl.AirportInfo[gl.SelectedCityforAirport].office_cost;
			textMonthlyCharge.text = "$" + Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].office_cost) + "K";
			setNum = gl.UserAirport[0, gl.SelectedCityforAirport].office;
			preNum = gl.UserAirport[0, gl.SelectedCityforAirport].office;
			preUsageRate = gl.UserAirport[0, gl.SelectedCityforAirport].office_usage;
			
			if(gl.UserAirport[0, gl.SelectedCityforAirport].office_usage == 0) {
				textUsingRate.text = "0%";
			} else {
				textUsingRate.text = string.Format("{0:f1}", gl.UserAirport[0, gl.SelectedCityforAirport].office_usage) + "%";
			}
			
			textTotalMonthlyCostText.text = lang.getString("totalcost");
		} else if(gl.SelectedFacility == 3) { //tank
			imageTitle.sprite = spriteTank;
			textUsingCounterText.text = lang.getString("usingtank");
			imageIcon.sprite = spriteCash;
			
			monthlyCharge = gl.AirportInfo[gl.SelectedCityforAirport].fueltank_cost;
			textMonthlyCharge.text = "$" + Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].fueltank_cost) + "K";
			setNum = gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank;
			if(totalFuelTank > 0) {
				// Tank usage is held fuel over the capacity of all tanks across cities, so 300
				// fuel in 5 tanks of 100 shows 60.0%.
				textUsingRate.text = string.Format("{0:f1}", ((gl.HoldingFuel[0]/(Global.FuelCapacityPerTank*totalFuelTank))*100)) + "%";
			} else {
				textUsingRate.text = "0%";
			}
			preNum = gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank;
			preUsageRate = (gl.HoldingFuel[0]/(Global.FuelCapacityPerTank*totalFuelTank))*100;
			
			textTotalMonthlyCostText.text = lang.getString("totalcost");
		}
		
		// tempNum keeps the loaded count so the request button can tell a change from the start.
		tempNum = setNum;
		updateSetRequest();
	}
	
	/// <summary>
	/// Fills the labels that do not depend on the facility; the request button's caption is its
	/// child object named Text.
	/// </summary>
	public void updateText() {
		if(gl == null) {
			return;
		}
		
		Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "requestsub_" + gl.Language);

		textMonthlyChargeText.text = lang.getString("monthlycharge");
		textUsingRateText.text = lang.getString("usingrate");
		
		buttonRequest.transform.FindChild("Text").GetComponent<Text>().text = lang.getString("request");
	}
	
	void updateSetRequest() {
		Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "requestsub_" + gl.Language);

		textUsingCounter.text = setNum.ToString();
		// Total cost is the per-unit charge times the chosen count, so 4 units at 50 show 200K per
		// month.
		textTotalMonthlyCost.text = Currency.currency(monthlyCharge*setNum) + "K" + lang.getString("month");
		
		// using rate calculation
		if(gl.SelectedFacility == 3) { //Tank
			// Total across cities with this airport's stored tanks replaced by setNum; zero tanks
			// give a rate of 0.
			float newTotalFuelTank = totalFuelTank - gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank + setNum;
			newUsageRate = newTotalFuelTank > 0 ? (gl.HoldingFuel[0]/(Global.FuelCapacityPerTank*newTotalFuelTank))*100 : 0;
			if(newUsageRate > 0) {
				textUsingRate.text = string.Format("{0:f1}", newUsageRate) + "%";
			} else {
				textUsingRate.text = "0%";
				newUsageRate = 0;
			}
			
			//Plus btn and Minus btn disable
			if(setNum == 3) {
				SetGui.SetButtonDisable(buttonPlus);
				stopChangeValue();
			} else {
				SetGui.SetButtonEnable(buttonPlus);
			}
				
			// Minus is disabled at zero, or when one fewer tank could no longer hold the fuel,
			// matching the check in Minus.
			if(setNum == 0 || Mathf.Ceil(gl.HoldingFuel[0]/Global.FuelCapacityPerTank) > totalFuelTank - gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank + setNum - 1) {
				SetGui.SetButtonDisable(buttonMinus);
				stopChangeValue();
			} else {
				SetGui.SetButtonEnable(buttonMinus);
			}
		} else { //Counter or Office
			if(gl.SelectedFacility == 1) { //Counter
				// Plus is disabled exactly at stored count + 3, the same cap Plus enforces.
				if(setNum == (gl.UserAirport[0, gl.SelectedCityforAirport].counter + 3)) {
					SetGui.SetButtonDisable(buttonPlus);
					stopChangeValue();
				} else {
					SetGui.SetButtonEnable(buttonPlus);
				}
			} else if(gl.SelectedFacility == 2) { //Office
				if(setNum == (gl.UserAirport[0, gl.SelectedCityforAirport].office + 3)) {
					SetGui.SetButtonDisable(buttonPlus);
					stopChangeValue();
				} else {
					SetGui.SetButtonEnable(buttonPlus);
				}
			}
			
			if(setNum > 0) {
				// The new rate is preUsageRate times preNum over setNum, so 60% on 3 units shows
				// 180.0% at 1 unit or 45.0% at 4.
				textUsingRate.text = string.Format("{0:f1}", (preUsageRate*(((float)preNum)/((float)setNum)))) + "%";
				newUsageRate = preUsageRate*(((float)preNum)/((float)setNum));
			} else {
				textUsingRate.text = "0%";
				newUsageRate = 0;
			}
			
			if(!isOpenRoute) { //if route does not exist
				// With only a cargo route, a single counter can still be removed but a single
				// office cannot; above 1, minus is blocked when one fewer unit would push the rate
				// over 100.
				if(isCargoRoute) { //if cargo route exists
					if(setNum == 1) {
						if(gl.SelectedFacility == 1) {
							SetGui.SetButtonEnable(buttonMinus);
						} else if(gl.SelectedFacility == 2) {
							SetGui.SetButtonDisable(buttonMinus);
						}
						
						stopChangeValue();
					} else if(setNum > 1 && preUsageRate*(((float)preNum)/((float)(setNum - 1))) > 100) {
						SetGui.SetButtonDisable(buttonMinus);
						stopChangeValue();
					} else {
						SetGui.SetButtonEnable(buttonMinus);
					}
				} else {
					SetGui.SetButtonEnable(buttonMinus);
				}
			} else { //if route exists
				// using rate calculation
				textUsingRate.text = string.Format("{0:f1}", (preUsageRate*(((float)preNum)/((float)setNum)))) + "%";
				newUsageRate = preUsageRate*(((float)preNum)/((float)setNum));
				
				// With a passenger route the last unit can never be removed.
				if(setNum == 1) {
					SetGui.SetButtonDisable(buttonMinus);
					stopChangeValue();
				} else if(setNum > 1) {
					if(preUsageRate*(((float)preNum)/((float)(setNum - 1))) > 100) {
						SetGui.SetButtonDisable(buttonMinus);
						stopChangeValue();
					} else {
						SetGui.SetButtonEnable(buttonMinus);
					}
				} else {
					SetGui.SetButtonEnable(buttonMinus);
				}
			}
			
			// At zero there is nothing left to remove, whatever the route case.
			if(setNum == 0) {
				SetGui.SetButtonDisable(buttonMinus);
				stopChangeValue();
			}
		}
		
		// Request is offered only when the count differs from the loaded one, so returning to the
		// start value disables it again.
		if(setNum != tempNum) {
			SetGui.SetButtonEnable(buttonRequest);
		} else {
			SetGui.SetButtonDisable(buttonRequest);
		}
	}
	
	public void RequestSub() {
		request_idx = REQUEST.REQUEST_FACILITY;
		response();
	}
	
	/// <summary>
	/// Confirming message 58 goes on to LoadInAppVC; other messages get only the base handling.
	/// </summary>
	override protected void closeMessageYes() {
		base.closeMessageYes();
		
		if(gl.MessageIndex == 58) {
			LoadInAppVC();
		}
	}
	
	/// <summary>
	/// Stops any repeat and clears gl.IsAirportSubView before destroying the parent object that
	/// holds the panel.
	/// </summary>
	public void Close() {
		gl.PlaySound_ClosingPage();
		stopChangeValue();
		gl.IsAirportSubView = false;
		
		Destroy(transform.parent.gameObject);
	}
	
	void response() {
		// 결과 처리
		if(request_idx == REQUEST.REQUEST_FACILITY) {
			// Counts are saved with the scaled usage rate, so rate times count stays equal to its
			// value before the change.
			if(gl.SelectedFacility == 1) {
				gl.UserAirport[0, gl.SelectedCityforAirport].counter = setNum;
				gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage = newUsageRate;
			} else if(gl.SelectedFacility == 2) {
				gl.UserAirport[0, gl.SelectedCityforAirport].office = setNum;
				gl.UserAirport[0, gl.SelectedCityforAirport].office_usage = newUsageRate;
			} else if(gl.SelectedFacility == 3) {
				// Only added tanks cost credit, creditFacility each, and only then is the money
				// view refreshed; removing tanks costs nothing.
				if(setNum > gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank) {
					gl.Credit -= (setNum - gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank)*creditFacility;
					gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank = setNum;
					UpdateMoneyView();
				} else {
					gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank = setNum;
				}
				countFuelTank();
			}
			
			// The airport screen is refreshed before the panel closes itself.
			_AirportUIManager.updateTotalView();
			
			Close();
		}
	}
	
	/// <summary>
	/// The only request kind; RequestSub sets it before calling response.
	/// </summary>
	enum REQUEST {
		REQUEST_FACILITY
	};
}
