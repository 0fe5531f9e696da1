/*
 * Drives the airport screen's UI for the city in gl.SelectedCityforAirport. On enable it shows
 * either the facility panel or a route-opened notice, chosen by gl.IsAirportView and gl.IsEndTurn.
 * updateView reads row 0 of gl.UserAirport together with gl.AirportInfo to set each facility
 * button's enabled state, sprite, monthly cost and usage bar. The tank percentage reads
 * totalFuelTank, so countFuelTank must run first. Most button handlers set gl.IsAirportSubView and
 * spawn a sub-view prefab, while Back, ViewRoute and BackForRouteOpen clear the airport flags and
 * hand control to the main scene through SceneLoader.
 */
using UnityEngine;
using Etc.Classes.Lang;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AirportUIManager : BaseObject
{
	public AirportManager _AirportManager;
	/// <summary>
	/// Animator on this same object; AirportDesign drives its IsUIHide bool.
	/// </summary>
	private Animator _uiAnimator;

	public AirportInfoManager _AirportInfoManager;
	public CItyInfoManager _CItyInfoManager;

	public GameObject _ButtonFrame;
	public GameObject _Background;
	
	public Button buttonSlot;
	public Text textSlotText;
	public Text textSlotCost;
	public Text textUsedSlot;
	public Text textOwnedSlot;
	public Slider sliderSlotPer;
	public Text textSlotPer;
	public Image imageSlotPer;
	public Sprite spriteSlotOn;
	public Sprite spriteSlotOff;
	
	public Button buttonCounter;
	public Text textCounterNum;
	public Slider sliderCounterPer;
	public Text textCounterPer;
	public Image imageCounterPer;
	public Text textCounterCost;
	public Sprite spriteCounterOn;
	public Sprite spriteCounterOff;
	
	public Button buttonOffice;
	public Text textOfficeNum;
	public Slider sliderOfficePer;
	public Text textOfficePer;
	public Image imageOfficePer;
	public Text textOfficeCost;
	public Sprite spriteOfficeOn;
	public Sprite spriteOfficeOff;
	
	public Button buttonTank;
	public Text textTankNum;
	public Slider sliderTankPer;
	public Text textTankPer;
	public Image imageTankPer;
	public Text textTankCost;
	public Sprite spriteTankOn;
	public Sprite spriteTankOff;
	
	public Button buttonCargo;
	public Text textCargoCost;
	public Sprite spriteCargoOn;
	public Sprite spriteCargoOff;
	
	public Button buttonMaintenance;
	public Text textMaintenanceCost;
	public Sprite spriteMaintenanceOn;
	public Sprite spriteMaintenanceOff;
	
	public Button buttonLounge;
	public Text textLoungeCost;
	public Sprite spriteLoungeOn;
	public Sprite spriteLoungeOff;
	
	/// <summary>
	/// Sum of fuel_tank over every city in row 0 of gl.UserAirport. Held fuel is compared against
	/// this total capacity, not against the selected city's tanks alone.
	/// </summary>
	private int totalFuelTank;

	/// <summary>
	/// Notice frame shown instead of the facility panel when the airport view is off and the turn
	/// isn't ending; updateRouteOpenFrame fills it.
	/// </summary>
	public Image imageRouteOpenFrame;
	public Text textRouteOpenTitle;
	public Text textRouteOpenMessage;
	public Text textRouteOpenCitys;
	public Text textButton;
	
    protected override void Awake()
    {
        base.Awake();

        // uianimator
        _uiAnimator = GetComponent<Animator>();
    }

	void OnEnable ()
	{	
		// Airport view: show the info panels and buttons and hide the background. Tanks are
		// counted before updateView because the tank percentage reads the total.
		if(gl.IsAirportView) {
			_AirportInfoManager.gameObject.SetActive(true);			
			_CItyInfoManager.gameObject.SetActive(true);
			_ButtonFrame.SetActive(true);
			
			_Background.SetActive(false);
			
			countFuelTank();
			updateView();
		}
		else {
			_AirportInfoManager.gameObject.SetActive(false);			
			_CItyInfoManager.gameObject.SetActive(false);			
			_ButtonFrame.SetActive(false);
			
			// Outside the airport view, the route-open notice appears only when the turn isn't
			// ending; at end of turn the panels and the background all stay hidden.
			if(gl.IsEndTurn){
				_Background.SetActive(false);
			}
			else{
				_Background.SetActive(true);
				updateRouteOpenFrame();
			}
		}
	}

	/// <summary>
	/// Loops Global.CityNum cities, so gl.UserAirport must have at least that many columns; tanks
	/// of 1, 0 and 2 across three cities give a total of 3.
	/// </summary>
	private void countFuelTank(){
		totalFuelTank = 0;
		
		for(int i = 0; i < Global.CityNum; i++){
			totalFuelTank = totalFuelTank + gl.UserAirport[0,i].fuel_tank;
		}
	}

	/// <summary>
	/// Full refresh after a change: recounts tanks before this panel's updateView, refreshes both
	/// info managers, then asks AirportManager to redraw sub-buildings and sub-businesses.
	/// </summary>
	public void updateTotalView(){
		countFuelTank();
		
		_AirportInfoManager.updateView();
		_CItyInfoManager.updateView();
		updateView();
		
		_AirportManager.updateSubBuiding();
		_AirportManager.updateSubBusiness();
	}
	
	private void updateView(){
		
		if( gl == null ) return;
		
		// Strings come from the airport_ui_ table for the current gl.Language; the slot label is
		// found by the child name TextSlotText under buttonSlot.
		Lang lang = new Lang("language", "airport_ui_" + gl.Language);
		
		buttonSlot.transform.FindChild("TextSlotText").GetComponent<Text>().text = lang.getString("slot");
		
		// Activate or Deactivate Buttons
		if(!gl.TutorialOn){
			SetGui.SetButtonEnable(buttonSlot);
			
			// With no owned slots, a facility button stays usable only if the city already has
			// that facility, so existing ones can still be managed; once a slot is owned, every
			// facility button is enabled.
			if(gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot == 0){
				// if don't have slot, it can't make counter, office, lounge
				if(gl.UserAirport[0, gl.SelectedCityforAirport].counter == 0) { SetGui.SetButtonDisable(buttonCounter); 	} 	else { SetGui.SetButtonEnable(buttonCounter); }
				if(gl.UserAirport[0, gl.SelectedCityforAirport].office == 0) {  SetGui.SetButtonDisable(buttonOffice);  	} 	else { SetGui.SetButtonEnable(buttonOffice); }
				if(gl.UserAirport[0, gl.SelectedCityforAirport].lounge == 0) {  SetGui.SetButtonDisable(buttonLounge);  	} 	else { SetGui.SetButtonEnable(buttonLounge); }
				
				if(gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank == 0) 		{ SetGui.SetButtonDisable(buttonTank);    	} else { SetGui.SetButtonEnable(buttonTank); }
				if(gl.UserAirport[0, gl.SelectedCityforAirport].warehouse == 0) 		{ SetGui.SetButtonDisable(buttonCargo);    	} else { SetGui.SetButtonEnable(buttonCargo); }
				if(gl.UserAirport[0, gl.SelectedCityforAirport].mnt_depot == 0) 		{ SetGui.SetButtonDisable(buttonMaintenance); } else { SetGui.SetButtonEnable(buttonMaintenance); }
			}
			else{
				SetGui.SetButtonEnable(buttonCounter);
				SetGui.SetButtonEnable(buttonOffice);
				SetGui.SetButtonEnable(buttonLounge);
				SetGui.SetButtonEnable(buttonTank);
				SetGui.SetButtonEnable(buttonCargo);
				SetGui.SetButtonEnable(buttonMaintenance);
			}
		}
		else{
			// In the tutorial every facility button is disabled, and the slot button is enabled
			// only at step 19, the same step that Slot advances.
			Debug.Log("Tutorial : " + gl.TutorialIdx);
			if(gl.TutorialIdx == 19)	{ SetGui.SetButtonEnable(buttonSlot); }  	else { SetGui.SetButtonDisable(buttonSlot); }
			
			SetGui.SetButtonDisable(buttonCounter);
			SetGui.SetButtonDisable(buttonOffice);
			SetGui.SetButtonDisable(buttonLounge);
			SetGui.SetButtonDisable(buttonTank);
			SetGui.SetButtonDisable(buttonCargo);
			SetGui.SetButtonDisable(buttonMaintenance);

		}
		
		// Set Active
		if(gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot > 0){
			buttonSlot.image.sprite = spriteSlotOn;
			textSlotCost.text = gl.AirportInfo[gl.SelectedCityforAirport].slot_cost + "K/" + lang.getString("month");
			
			textUsedSlot.text = gl.UserAirport[0, gl.SelectedCityforAirport].used_slot.ToString();
			textOwnedSlot.text = "/" + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot.ToString();
			sliderSlotPer.gameObject.SetActive(true);
			// The slider component is switched on only while its value is written and switched off
			// again afterwards; the counter, office and tank bars repeat this pattern.
			sliderSlotPer.enabled = true;
			if(gl.UserAirport[0, gl.SelectedCityforAirport].used_slot > 0){
				sliderSlotPer.value = (float) gl.UserAirport[0, gl.SelectedCityforAirport].used_slot / (float) gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot;
				textSlotPer.text = string.Format("{0:f1}", sliderSlotPer.value * 100f) + "%";
			}
			else{
				sliderSlotPer.value = 0.0f;
				textSlotPer.text = "0%";
			}
			sliderSlotPer.enabled = false;
		}
		else {
			buttonSlot.image.sprite = spriteSlotOn;
			textSlotCost.text = "0 /mo";
			
			textUsedSlot.text = "0";
			textOwnedSlot.text = "/ 0";
			sliderSlotPer.gameObject.SetActive(true);
			sliderSlotPer.value = 0.0f;
			textSlotPer.text = "0%";
		}								
		
		textCounterCost.text = gl.AirportInfo[gl.SelectedCityforAirport].counter_cost + "K/" + lang.getString("month");
		if(gl.UserAirport[0, gl.SelectedCityforAirport].counter > 0) {
			buttonCounter.image.sprite = spriteCounterOn;
			textCounterNum.text = gl.UserAirport[0, gl.SelectedCityforAirport].counter.ToString();
			sliderCounterPer.gameObject.SetActive(true);
			sliderCounterPer.enabled = true;
			
			// counter_usage is a percentage from 0 to 100, so the slider gets usage/100; a usage
			// of 42.5 gives 0.425 and the label 42.5%.
			if(gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage == 0f){
				sliderCounterPer.value = 0f;
				textCounterPer.text = "0%";
			}
			else{
				sliderCounterPer.value = (float) gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage / 100f;
				textCounterPer.text = string.Format("{0:f1}", gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage) + "%";
			
				// Bar colour falls in three bands whose limits rise with gl.EmployeeRate[0]. With
				// a rate of 2 the limits are 90 and 70, so usage 85 takes the middle colour and 95
				// the first. The office bar uses the same bands.
				if(gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage > (gl.EmployeeRate[0] * 5) + 80){
					imageCounterPer.color = new Color(1f, 0.19607843f, 0.19607843f);
				}
				else if(gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage > (gl.EmployeeRate[0] * 5) + 60){
					imageCounterPer.color = new Color(1f, 0.9019608f, 0f);
				}
				else{
					imageCounterPer.color = new Color(0.627451f, 1f, 0f);
				}
			}
			sliderCounterPer.enabled = false;
		}
		else {
			buttonCounter.image.sprite = spriteCounterOff;
			// Without counters the number is blanked and the slider hidden, so values from a
			// previously viewed city don't linger.
			textCounterNum.text = string.Empty;
			sliderCounterPer.gameObject.SetActive(false);
		}
		
		textOfficeCost.text = gl.AirportInfo[gl.SelectedCityforAirport].office_cost + "K/" + lang.getString("month");
		if(gl.UserAirport[0, gl.SelectedCityforAirport].office > 0) {
			buttonOffice.image.sprite = spriteOfficeOn;
			textOfficeNum.text = gl.UserAirport[0, gl.SelectedCityforAirport].office.ToString();
			sliderOfficePer.gameObject.SetActive(true);
			sliderOfficePer.enabled = true;
			
			if(gl.UserAirport[0, gl.SelectedCityforAirport].office_usage == 0f){
				sliderOfficePer.value = 0f;
				textOfficePer.text = "0%";
			}
			else{
				sliderOfficePer.value = (float) gl.UserAirport[0, gl.SelectedCityforAirport].office_usage / 100f;
				textOfficePer.text = string.Format("{0:f1}", gl.UserAirport[0, gl.SelectedCityforAirport].office_usage) + "%";
				
				if(gl.UserAirport[0, gl.SelectedCityforAirport].office_usage > (gl.EmployeeRate[0] * 5) + 80){
					imageOfficePer.color = new Color(1f, 0.19607843f, 0.19607843f);
				}
				else if(gl.UserAirport[0, gl.SelectedCityforAirport].office_usage > (gl.EmployeeRate[0] * 5) + 60){
					imageOfficePer.color = new Color(1f, 0.9019608f, 0f);
				}
				else{
					imageOfficePer.color = new Color(0.627451f, 1f, 0f);
				}
			}
			sliderOfficePer.enabled = false;
		}
		else {
			buttonOffice.image.sprite = spriteOfficeOff;
			textOfficeNum.text = string.Empty;
			sliderOfficePer.gameObject.SetActive(false);
		}
		
		textTankCost.text = gl.AirportInfo[gl.SelectedCityforAirport].fueltank_cost + "K/" + lang.getString("month");
		if(gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank > 0) {
			buttonTank.image.sprite = spriteTankOn;
			textTankNum.text = gl.UserAirport[0, gl.SelectedCityforAirport].fuel_tank.ToString();
			sliderTankPer.gameObject.SetActive(true);
			sliderTankPer.enabled = true;
			
			// The guard covers both no fuel held and zero total capacity, which also keeps the
			// division below from dividing by zero.
			if(gl.HoldingFuel[0] == 0 || (Global.FuelCapacityPerTank * totalFuelTank) == 0){
				sliderTankPer.value = 0.0f;
				textTankPer.text = "0%";
			}
			else{
				// Fill is the company-wide fuel over the capacity of all tanks: with 3 tanks in
				// total and fuel equal to 1.5 tanks' capacity, the bar reads 0.5 and the label
				// 50.0%.
				sliderTankPer.value = gl.HoldingFuel[0] / (Global.FuelCapacityPerTank * (float) totalFuelTank);
				textTankPer.text = string.Format("{0:f1}", gl.HoldingFuel[0] / (Global.FuelCapacityPerTank * (float) totalFuelTank) * 100) + "%";
			}
			sliderTankPer.enabled = false;
		}
		else {
			buttonTank.image.sprite = spriteTankOff;
			textTankNum.text = string.Empty;
			sliderTankPer.gameObject.SetActive(false);
		}
		
		// Warehouse, maintenance depot and lounge have no usage bar; only their cost and on/off
		// sprite are updated.
		textCargoCost.text = gl.AirportInfo[gl.SelectedCityforAirport].warehouse_cost + "K/" + lang.getString("month");
		if(gl.UserAirport[0, gl.SelectedCityforAirport].warehouse > 0) {
			buttonCargo.image.sprite = spriteCargoOn;
		}
		else {
			buttonCargo.image.sprite = spriteCargoOff;
		}
		
		textMaintenanceCost.text = gl.AirportInfo[gl.SelectedCityforAirport].mnt_depot_cost + "K/" + lang.getString("month");
		if(gl.UserAirport[0, gl.SelectedCityforAirport].mnt_depot > 0) {
			buttonMaintenance.image.sprite = spriteMaintenanceOn;
		}
		else {
			buttonMaintenance.image.sprite = spriteMaintenanceOff;
		}
		
		textLoungeCost.text = gl.AirportInfo[gl.SelectedCityforAirport].lounge_cost + "K/" + lang.getString("month");
		if(gl.UserAirport[0, gl.SelectedCityforAirport].lounge > 0) {
			buttonLounge.image.sprite = spriteLoungeOn;
		}
		else {
			buttonLounge.image.sprite = spriteLoungeOff;
		}
	}
		
	/// <summary>
	/// Facility 0 is the slot request. Like the other sub-view openers, it sets gl.IsAirportSubView
	/// and parents the spawned prefab to this object's parent so it joins the same UI hierarchy.
	/// Tutorial step 19 advances after the view is created.
	/// </summary>
	public void Slot() {
		gl.SelectedFacility = 0;
		gl.PlaySound_OpeningPage();
		gl.IsAirportSubView = true;
		GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/RequestSlotsVC")) as GameObject;
		obj.transform.SetParent(transform.parent);
		
		if(gl.TutorialOn && gl.TutorialIdx == 19){
			SceneLoader.tutorialMgr.Next();
		}
		
		obj = null;
	}
	
	public void RequestSub()	{
		gl.PlaySound_OpeningPage();
		// The facility index is read from the Unity tag of the button that was clicked, so each
		// wired button needs a numeric tag; int.Parse throws on anything else.
		gl.SelectedFacility = int.Parse(EventSystem.current.currentSelectedGameObject.tag);
		gl.IsAirportSubView = true;
		GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/RequestSubVC")) as GameObject;
		obj.transform.SetParent(transform.parent);
		obj = null;
	}

	public void BuildSub() {
		gl.PlaySound_OpeningPage();
		gl.SelectedFacility = int.Parse(EventSystem.current.currentSelectedGameObject.tag);
		gl.IsAirportSubView = true;
		GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/BuildSubVC")) as GameObject;
		obj.transform.SetParent(transform.parent);
		obj = null;
	}

	public void AirportManagement() {
		gl.PlaySound_OpeningPage();
		gl.IsAirportSubView = true;
		GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/AirportManagementVC")) as GameObject;
		obj.transform.SetParent(transform.parent);
		obj = null;
	}
	
	/// <summary>
	/// Leaves the airport for the route list. It clears the airport and route-detail origin flags,
	/// hides the airport objects, shows the main scene and spawns RouteListVC without a parent;
	/// IsRouteListFromAirport records where the list was opened from.
	/// </summary>
	public void ViewRoute() {
		gl.PlaySound_ClickButton();
		gl.IsRouteListFromAirport = true;
		gl.IsAirportSubView = false;
		gl.IsAirportView = false;

		gl.IsRouteDetailFromGameMain = false;
		gl.IsRouteDetailFromPlaneDetail = false;
		
		SceneLoader.AirportScene.SetAirportObject(false);
		SceneLoader.GameMainScene.SetGameMainObject(true, true);
		
		Instantiate(Resources.Load("SubView/RouteListVC"));
	}

	public void CompanyList() {
		gl.PlaySound_OpeningPage();
		gl.IsAirportSubView = true;
		GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/CompanyListVC")) as GameObject;
		obj.transform.SetParent(transform.parent);
		obj = null;
	}

	/// <summary>
	/// When own equals gl.CompanyIndex + 1, the airport belongs to the current company and the
	/// upgrade view opens; otherwise the purchase path runs.
	/// </summary>
	public void BuyAirport() {
		// You already own this airport
		if(gl.AirportInfo[gl.SelectedCityforAirport].own == gl.CompanyIndex + 1)
		{
			gl.PlaySound_OpeningPage();
			gl.IsAirportSubView = true;
			GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/UpgradeAirportVC")) as GameObject;
			obj.transform.SetParent(transform.parent);
			obj = null;
		}
		else {
			bool helicopterOnly = false;
			
			if(gl.AirportInfo[gl.SelectedCityforAirport].own == (gl.CompanyIndex + 1))
				helicopterOnly = true;

			if(helicopterOnly)
			{
				showMessageBox(1, 113);

			}
			else {
				gl.PlaySound_OpeningPage();
				gl.IsAirportSubView = true;
				GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/BuyAirportVC")) as GameObject;
				obj.transform.SetParent(transform.parent);
				obj = null;
			}
		}
	}

	public void SubBusiness() {
		gl.PlaySound_OpeningPage();
		gl.IsAirportSubView = true;
		GameObject obj = Instantiate(Resources.Load("SubView/AirportScene/SubBusinessVC")) as GameObject;
		obj.transform.SetParent(transform.parent);
		obj = null;
	}

	public void AirportDesign()
	{
        // Toggles design mode on AirportManager and mirrors it into the animator's IsUIHide bool,
        // so one call hides the UI and the next shows it again.
        _AirportManager.isAirportDesingMode = !_AirportManager.isAirportDesingMode;
        _uiAnimator.SetBool("IsUIHide", _AirportManager.isAirportDesingMode);
        Debug.Log("Design Mode State :" + _AirportManager.isAirportDesingMode);
    }
	
	/// <summary>
	/// Returns to the main scene; tutorial step 22 advances here. If the airport was opened from
	/// route creation, the route screen reopens: a third route city of -1 picks MakeRouteVC,
	/// anything else the stopover version. The flag is then cleared so later exits don't reopen it.
	/// </summary>
	public void Back()
	{
		gl.PlaySound_BackButton();
		gl.IsAirportSubView = false;
		gl.IsAirportView = false;
		
		SceneLoader.AirportScene.SetAirportObject(false);
		SceneLoader.GameMainScene.SetGameMainObject(true, false);
		
		if(gl.TutorialOn && gl.TutorialIdx == 22){
			SceneLoader.tutorialMgr.Next();
		}

		if(gl.IsAirportFromMakeRoute){
			if(gl.CityForRoute[2] == -1){
				Instantiate(Resources.Load("SubView/MakeRoute/MakeRouteVC"));
			}
			else{
				Instantiate(Resources.Load("SubView/MakeRoute/MakeRouteStopOverVC"));
			}

			gl.IsAirportFromMakeRoute = false;
		}
	}

	public void updateRouteOpenFrame(){

		if( gl == null ) return;

		Debug.Log("Screen Size : " + ((float)Screen.height / (float)Screen.width));
		// Frame height scales with the screen's height-to-width ratio around 0.5625: 1920x1080
		// gives 530, 2340x1080 about 473, and 4:3 about 635. The width keeps its current value.
		imageRouteOpenFrame.GetComponent<RectTransform>().sizeDelta = new Vector2(imageRouteOpenFrame.GetComponent<RectTransform>().rect.width, 530.0f + ( (float)Screen.height / (float)Screen.width - 0.5625f) * 560.0f );
		Lang lang = new Lang("language", "routeopenframe_" + gl.Language);
		textRouteOpenTitle.text = lang.getString("title");
		textRouteOpenMessage.text = lang.getString("message");
		
		// A CityForRoute[2] of -1 marks a two-city route, so only two names are joined.
		if(gl.CityForRoute[2] == -1){
			textRouteOpenCitys.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name;
		}
		else{	
			textRouteOpenCitys.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name + " - " + gl.City[gl.CityForRoute[2]].name;
		}
		
		textButton.text = lang.getString("button");
	}

	/// <summary>
	/// Closes the route-open notice. A new-quest flag is raised when the company's route count
	/// reaches any of the five route targets whose index is at least gl.QuestComplete[0]; with
	/// QuestComplete[0] = 2, only targets 2 to 4 count. The quest mark and city labels are then
	/// refreshed.
	/// </summary>
	public void BackForRouteOpen()
	{
		gl.PlaySound_ClosingPage();
		gl.IsAirportSubView = false;
		gl.IsAirportView = false;
		
		// Check Stats Quest
		int RouteNum = gl.RouteNum[gl.CompanyIndex];
		for(int i = 0; i < 5; i++){
			if(RouteNum >= gl.QuestRouteNum[i]){
				if(gl.QuestComplete[0] - 1 < i){
					gl.IsNewQuestComplete = true;
					break;
				}
			}
		}
		SceneLoader.MainButtonMgr.UpdateNewQuestMark();
		
		SceneLoader.Cmgr.SetCityLabel();

		if(gl.TutorialOn && gl.TutorialIdx == 29){
			SceneLoader.tutorialMgr.Next();
		}
		
		SceneLoader.AirportScene.SetAirportObject(false);
	}
}
