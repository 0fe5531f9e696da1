/*
 * Builds a two-tab company report for the company at gl.CompanyIndex. Start registers the view
 * with SceneLoader, then runs initData, initView, updateView and selectTab(0) in that order.
 * initData reads cities, planes, routes and the period figures from gl into cached counts and
 * sums, initView fills the static labels from a language table, and updateView writes the values.
 * Each change figure gets an arrow sprite, a colour and a clamped label width. Tab buttons swap
 * between the management and financial panels, and other handlers open the graph or help views or
 * close and unregister this view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attached to the report prefab; its public fields are wired in the scene or prefab and must all
/// be set, since updateView and selectTab dereference them without null checks.
/// </summary>
public class ReportVC : BaseObject {
	/// <summary>
	/// Panel moved to its final anchored position by DelayInit after the first layout.
	/// </summary>
	public RectTransform frame;
	/// <summary>
	/// Management and financial backgrounds and content roots are toggled in pairs by selectTab, so
	/// exactly one pair is active once a valid tab is chosen.
	/// </summary>
	public GameObject managementBg;
	public GameObject financialBg;
	public GameObject managementReport;
	public GameObject financialReport;
	/// <summary>
	/// Tab rectangles; needs at least two entries, and the sizes they carry in the prefab become
	/// the on and off sizes captured by initData.
	/// </summary>
	public RectTransform[] rt_tab;
	/// <summary>
	/// Tab buttons, indexed like rt_tab; selectTab swaps their sprite, transition and interactable
	/// state.
	/// </summary>
	public Button[] tabBtn;
	/// <summary>
	/// tabImg[0] is the sprite for the selected tab and tabImg[1] for the unselected one, so at
	/// least two entries are needed.
	/// </summary>
	public Sprite[] tabImg;
	/// <summary>
	/// Change-arrow sprites read by index in updateView: 0 for a rise in an income-like figure, 1
	/// for a fall in one, 2 for a fall in a cost-like figure, 3 for a rise in one, 4 for no change;
	/// at least five entries are required.
	/// </summary>
	public Sprite[] ChangeSprites;

	/// <summary>
	/// Created in initView for the report string table of the current language; only used there to
	/// fill labels.
	/// </summary>
	private Etc.Classes.Lang.Lang lang_mgr;

	public Text reportTitle;
	public Text reportDate;

	/// <summary>
	/// Localised captions for the management tab, set once in initView and not touched again.
	/// </summary>
	public Text reportManagementReport;
	public Text reportCompanySummary;
	public Text reportCurrentCash;
	public Text reportAirplaneVaule;
	public Text reportSubBusinessValue;
	public Text reportAirportValue;
	public Text reportFuelValue;
	public Text reportCompanyValue;
	public Text reportFuelTank;
	public Text reportHoldingFuelTank;
	public Text reportFuelExpenseSavings;
	public Text reportMaintenance;
	public Text reportHoldingMaintenanceDepot;
	public Text reportMaintenanceExpenseSavings;
	public Text reportPassenger;
	public Text reportPassengerRoutes;
	public Text reportPassengerPlanes;
	public Text reportCargo;
	public Text reportCargoRoutes;
	public Text reportCargoPlanes;
	public Text reportFuelPrice;
	public Text reportWorldTravelerIndex;

	/// <summary>
	/// Management tab values, rewritten by each updateView call; the paired Image and ...Change
	/// fields show the signed change as arrow plus magnitude.
	/// </summary>
	public Text currentCash;
	public Text airplaneVaule;
	public Text subBusinessValue;
	public Text airportValue;
	public Text fuelValue;
	public Text companyValue;
	public Text holdingFuelTank;
	public Text fuelExpenseSavings;
	public Text holdingMaintenanceDepot;
	public Text maintenanceExpenseSavings;
	public Text passenger;
	public Text passengerRoutes;
	public Text passengerPlanes;
	public Text cargo;
	public Text cargoRoutes;
	public Text cargoPlanes;
	public Text fuelPrice;
	public Image fuelPriceChangeImage;
	public Text fuelPriceChange;
	public Text worldTravelerIndex;
	public Image worldTravelerIndexChangeImage;
	public Text worldTravelerIndexChange;

	/// <summary>
	/// Localised captions for the financial tab, filled in initView.
	/// </summary>
	public Text reportFinancialReport;
	public Text reportNetProfit;
	public Text reportNetProfitTax;
	public Text reportIncome;
	public Text reportPassengerIncome;
	public Text reportCargoIncome;
	public Text reportSubBusinessProfit;
	public Text reportAirportProfit;
	public Text reportTotalIncome;
	public Text reportAirplane;
	public Text reportAirplaneSalesIncome;
	public Text reportAirplanePurchase;
	public Text reportAirplaneDepreciation;
	public Text reportExpense;
	public Text reportPersonnelExpense;
	public Text reportFuelExpense;
	public Text reportInvestmentExpense;
	public Text reportInsurancePremium;
	public Text reportSlotExpense;
	public Text reportOfficeExpense;
	public Text reportFacilityExpense;
	public Text reportMaintenanceExpense;
	public Text reportAirplaneLeaseExpense;
	public Text reportAllianceExpense;
	public Text reportTotalExpense;

	/// <summary>
	/// Financial tab values; the ...Change text always holds a non-negative magnitude, with the
	/// sign carried only by the sprite and colour.
	/// </summary>
	public Text netProfit;
	public Image netProfitChangeImage;
	public Text netProfitChange;
	public Text netProfitTax;
	public Image netProfitTaxChangeImage;
	public Text netProfitTaxChange;
	public Text passengerIncome;
	public Image passengerIncomeChangeImage;
	public Text passengerIncomeChange;
	public Text cargoIncome;
	public Image cargoIncomeChangeImage;
	public Text cargoIncomeChange;
	public Text subBusinessProfit;
	public Image subBusinessProfitChangeImage;
	public Text subBusinessProfitChange;
	public Text airportProfit;
	public Image airportProfitChangeImage;
	public Text airportProfitChange;
	public Text totalIncome;
	public Image totalIncomeChangeImage;
	public Text totalIncomeChange;
	public Text airplaneSalesIncome;
	public Text airplanePurchase;
	public Text airplaneDepreciation;
	public Text personnelExpense;
	public Image personnelExpenseChangeImage;
	public Text personnelExpenseChange;
	public Text fuelExpense;
	public Image fuelExpenseChangeImage;
	public Text fuelExpenseChange;
	public Text investmentExpense;
	public Image investmentExpenseChangeImage;
	public Text investmentExpenseChange;
	public Text insurancePremium;
	public Image insurancePremiumChangeImage;
	public Text insurancePremiumChange;
	public Text slotExpense;
	public Image slotExpenseChangeImage;
	public Text slotExpenseChange;
	public Text officeExpense;
	public Image officeExpenseChangeImage;
	public Text officeExpenseChange;
	public Text facilityExpense;
	public Image facilityExpenseChangeImage;
	public Text facilityExpenseChange;
	public Text maintenanceExpense;
	public Image maintenanceExpenseChangeImage;
	public Text maintenanceExpenseChange;
	public Text airplaneLeaseExpense;
	public Image airplaneLeaseExpenseChangeImage;
	public Text airplaneLeaseExpenseChange;
	public Text allianceExpense;
	public Image allianceExpenseChangeImage;
	public Text allianceExpenseChange;
	public Text totalExpense;
	public Image totalExpenseChangeImage;
	public Text totalExpenseChange;

	/// <summary>
	/// Currently shown tab; -1 means none, so the first selectTab call from Start is never skipped
	/// by the same-tab check.
	/// </summary>
	private int now_tab = -1;
	/// <summary>
	/// Copied from rt_tab[0] and rt_tab[1] in initData; selectTab must not run before that or the
	/// tabs would be sized to zero.
	/// </summary>
	private Vector2 on_tab_size;
	private Vector2 off_tab_size;

	/// <summary>
	/// Cached aggregates computed once in initData; updateView only reads them, so calling
	/// updateView again later shows them as they were at Start.
	/// </summary>
	private int total_oil_storage;
	private int total_maintenance;
	private int total_airplane_value;
	private int total_subbis_value;
	private int cargo_planes;
	private int passenger_planes;
	private int cargo_route;
	private int passenger_route;

	/// <summary>
	/// Current-period income and expense totals (index 0 of the per-company arrays).
	/// </summary>
	private int total_profit;
	private int total_expense;

	/// <summary>
	/// The matching totals built from index 1 of the same arrays, which updateView treats as the
	/// change since the previous period.
	/// </summary>
	private int total_profit_dif;
	private int total_expense_dif;

	/// <summary>
	/// Light green marks good changes on totals and indices, the darker green marks good changes on
	/// individual income and expense rows, and red marks bad changes.
	/// </summary>
	private Color red_color;
	private Color green_color;
	private Color green_color2;

	/// <summary>
	/// Upper bound in pixels for the width of most change labels; updateView sets each label to its
	/// preferred width, capped here.
	/// </summary>
	private float max_value_width = 70.0f;

	/// <summary>
	/// Set at the end of Start so the initial selectTab(0) runs silently and only later user tab
	/// switches play the click sound.
	/// </summary>
	bool isStarted = false;

	/// <summary>
	/// Debug handler that only logs the latest fuel price step, using the first two
	/// FuelPriceHistory entries.
	/// </summary>
	public void OnTouchTest() {
		Debug.Log("#####			D E B U G			#####");
		Debug.Log(string.Format("{0:.#}", (gl.FuelPriceHistory[0] - gl.FuelPriceHistory[1])));
	}

	/// <summary>
	/// Entry point; the Global lookup must come first because every later step reads gl, and
	/// initData must run before updateView and selectTab because both use values it sets.
	/// </summary>
	void Start() {
		gl = GameObject.FindWithTag("Global").GetComponent<Global>();
		// Registers this instance so other code can reach it through SceneLoader; OnTouchClose
		// clears the reference again.
		SceneLoader.iReportVC = this;

		initData();
		initView();
		updateView();
		selectTab(0);

		isStarted = true;

		// The frame placement is deferred rather than done here.
		StartCoroutine(DelayInit());
	}

	/// <summary>
	/// Waits at least 0.01 s, which is never less than one frame, then sets the frame position to x
	/// 0, y -26.
	/// </summary>
	IEnumerator DelayInit()
	{
		yield return new WaitForSeconds(0.01f);
		frame.anchoredPosition = new Vector2(0, -26f);
	}

	/// <summary>
	/// Gathers everything updateView shows but cannot read directly from gl. Needs rt_tab with two
	/// entries and gl already assigned.
	/// </summary>
	void initData() {
		// Tab 0 is expected to be laid out in the selected size and tab 1 in the unselected size
		// in the prefab; these become the two sizes selectTab swaps between.
		on_tab_size = rt_tab[0].sizeDelta;
		off_tab_size = rt_tab[1].sizeDelta;

		total_oil_storage = 0;
		total_maintenance = 0;
		total_airplane_value = 0;
		total_subbis_value = 0;
		cargo_planes = 0;
		passenger_planes = 0;
		cargo_route = 0;
		passenger_route = 0;

		// Walks every city once. A hotel, limousine or travel agency adds that city's price only
		// once however many the company owns, as the test is just greater than zero; e.g. two
		// hotels in one city with hotel_price 500 add 500.
		for (int i = 0; i < Global.CityNum; i++) {
			if (gl.UserAirport[gl.CompanyIndex, i].hotel > 0) {
				total_subbis_value = total_subbis_value + gl.City[i].hotel_price;
			}
			if (gl.UserAirport[gl.CompanyIndex, i].limousine > 0) {
				total_subbis_value = total_subbis_value + gl.City[i].limousine_price;
			}
			if (gl.UserAirport[gl.CompanyIndex, i].travel_agency > 0) {
				total_subbis_value = total_subbis_value + gl.City[i].travel_agency_price;
			}
			// Fuel tank counts are summed as they are, while maintenance depots count at most one
			// per city.
			total_oil_storage = total_oil_storage + gl.UserAirport[gl.CompanyIndex, i].fuel_tank;
			if (gl.UserAirport[gl.CompanyIndex, i].mnt_depot > 0) {
				total_maintenance++;
			}
		}
		// A plane whose model has a classnum above zero counts as a passenger plane and anything
		// else, including zero, counts as cargo; each plane's value is added to the fleet total
		// either way.
		for (int j = 0; j < gl.PlaneNum[gl.CompanyIndex]; j++) {
			if (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][j].model].classnum > 0) {
				passenger_planes++;
			} else {
				cargo_planes++;
			}
			total_airplane_value = total_airplane_value + gl.Plane[gl.CompanyIndex][j].value;
		}
		// Route classify 0 is passenger and every other value is cargo, so the two counts always
		// add up to RouteNum for the company.
		for (int k = 0; k < gl.RouteNum[gl.CompanyIndex]; k++) {
			if (gl.Route[gl.CompanyIndex][k].classify == 0) {
				passenger_route++;
			} else {
				cargo_route++;
			}
		}

		total_profit = 0;
		total_expense = 0;
		total_profit_dif = 0;
		total_expense_dif = 0;

		// Colours are taken here, so initData must run before updateView, which assigns them to
		// labels.
		red_color = gl.Red;
		green_color = new Color(160f / 255f, 255f / 255f, 10f / 255f, 1.0f);
		green_color2 = new Color(0f / 255f, 153f / 255f, 0f / 255f);

		// Total income is the sum of passenger, cargo, sub-business and airport income; plane
		// sales are not included and are shown separately.
		total_profit = gl.User[gl.CompanyIndex].passenger_income[0] + gl.User[gl.CompanyIndex].cargo_income[0] + gl.User[gl.CompanyIndex].subbiz_income[0] + gl.User[gl.CompanyIndex].airport_income[0];
		// Total expense sums nine categories; tax, alliance cost, plane purchases and depreciation
		// are left out of it, and tax is subtracted separately for net profit.
		total_expense = gl.User[gl.CompanyIndex].personal_exp[0] + gl.User[gl.CompanyIndex].fuel_exp[0] + gl.User[gl.CompanyIndex].invest_exp[0] + gl.User[gl.CompanyIndex].slot_exp[0] + gl.User[gl.CompanyIndex].office_exp[0] + gl.User[gl.CompanyIndex].facility_exp[0] + gl.User[gl.CompanyIndex].maintenance_exp[0] + gl.User[gl.CompanyIndex].lease_exp[0] + gl.User[gl.CompanyIndex].insurance_exp[0];

		// The same sums over index 1, giving the total change figures for income and expense.
		total_profit_dif = gl.User[gl.CompanyIndex].passenger_income[1] + gl.User[gl.CompanyIndex].cargo_income[1] + gl.User[gl.CompanyIndex].subbiz_income[1] + gl.User[gl.CompanyIndex].airport_income[1];
		total_expense_dif = gl.User[gl.CompanyIndex].personal_exp[1] + gl.User[gl.CompanyIndex].fuel_exp[1] + gl.User[gl.CompanyIndex].invest_exp[1] + gl.User[gl.CompanyIndex].slot_exp[1] + gl.User[gl.CompanyIndex].office_exp[1] + gl.User[gl.CompanyIndex].facility_exp[1] + gl.User[gl.CompanyIndex].maintenance_exp[1] + gl.User[gl.CompanyIndex].lease_exp[1] + gl.User[gl.CompanyIndex].insurance_exp[1];
	}

	/// <summary>
	/// Runs once from Start; the table name is "report_" followed by gl.Language, so each language
	/// needs its own report table in the "language" set.
	/// </summary>
	void initView() {
		// Every getString key below must exist in that table, as the results are written straight
		// into the label texts.
		lang_mgr = new Etc.Classes.Lang.Lang ("language", "report_" + gl.Language);

		reportTitle.text = lang_mgr.getString("title");
		reportManagementReport.text = lang_mgr.getString("managementreport");
		reportCompanySummary.text = lang_mgr.getString("companysummary");
		reportCurrentCash.text = lang_mgr.getString("currentcash");
		reportAirplaneVaule.text = lang_mgr.getString("airplanevalue");
		reportSubBusinessValue.text = lang_mgr.getString("subbisvalue");
		reportAirportValue.text = lang_mgr.getString("airportvalue");
		reportFuelValue.text = lang_mgr.getString("fuelvalue");
		reportCompanyValue.text = lang_mgr.getString("companyvalue");
		reportFuelTank.text = lang_mgr.getString("fueltank");
		reportHoldingFuelTank.text = lang_mgr.getString("holdingfueltank");
		reportFuelExpenseSavings.text = lang_mgr.getString("fuelexpensereduction");
		reportMaintenance.text = lang_mgr.getString("maintenence");
		reportHoldingMaintenanceDepot.text = lang_mgr.getString("holdingmaintenancedepot");
		reportMaintenanceExpenseSavings.text = lang_mgr.getString("maintenanceexpensereduction");
		reportPassenger.text = lang_mgr.getString("passengernumber");
		reportPassengerRoutes.text = lang_mgr.getString("passengerroutes");
		reportPassengerPlanes.text = lang_mgr.getString("passengerplanes");
		reportCargo.text = lang_mgr.getString("cargo");
		reportCargoRoutes.text = lang_mgr.getString("cargoroutes");
		reportCargoPlanes.text = lang_mgr.getString("cargoplanes");
		reportFuelPrice.text = lang_mgr.getString("fuelprice");
		reportWorldTravelerIndex.text = lang_mgr.getString("worldtravelerindex");

		reportFinancialReport.text = lang_mgr.getString("financialreport");
		reportNetProfit.text = lang_mgr.getString("netprofit");
		reportNetProfitTax.text = lang_mgr.getString("tax");
		reportIncome.text = lang_mgr.getString("income");
		reportPassengerIncome.text = lang_mgr.getString("passengerincome");
		reportCargoIncome.text = lang_mgr.getString("cargoincome");
		reportSubBusinessProfit.text = lang_mgr.getString("subbusinessprofit");
		reportAirportProfit.text = lang_mgr.getString("airportprofit");
		reportTotalIncome.text = lang_mgr.getString("totalincome");
		reportAirplane.text = lang_mgr.getString("airplane");
		reportAirplaneSalesIncome.text = lang_mgr.getString("airplanesalesincome");
		reportAirplanePurchase.text = lang_mgr.getString("airplanepurchase");
		reportAirplaneDepreciation.text = lang_mgr.getString("airplanedepreciation");
		reportExpense.text = lang_mgr.getString("expense");
		reportPersonnelExpense.text = lang_mgr.getString("personnelexpense");
		reportFuelExpense.text = lang_mgr.getString("fuelexpense");
		reportInvestmentExpense.text = lang_mgr.getString("investmentexpense");
		reportInsurancePremium.text = lang_mgr.getString("insurancepremium");
		reportSlotExpense.text = lang_mgr.getString("slotexpense");
		reportOfficeExpense.text = lang_mgr.getString("officeexpense");
		reportFacilityExpense.text = lang_mgr.getString("facilityexpense");
		reportMaintenanceExpense.text = lang_mgr.getString("maintenanceexpense");
		reportAirplaneLeaseExpense.text = lang_mgr.getString("airplaneleasexpense");
		reportAllianceExpense.text = lang_mgr.getString("alliancexpense");
		reportTotalExpense.text = lang_mgr.getString("totalexpense");
	}

	public void TextSizeTest() {

	}

	/// <summary>
	/// Writes all value labels for both tabs. Both tabs are filled here whatever tab is shown, so
	/// switching tabs needs no refresh.
	/// </summary>
	public void updateView() {
		// The turn number becomes year.month starting at 1960.1: turn 1 gives 1960.1, turn 12
		// gives 1960.12, turn 13 gives 1961.1. A turn of 0 or less leaves the date blank.
		if(gl.TurnNum > 0)
			reportDate.text = string.Format("{0}.{1}", ((gl.TurnNum - 1) / 12) + 1960, ((gl.TurnNum - 1) % 12) + 1);
		else
			reportDate.text = string.Empty;

		// currencyL is used for money amounts with a "$ " prefix and currency for plain counts;
		// both are given integer values here.
		currentCash.text = "$ " + Currency.currencyL(gl.CompanyCash[gl.CompanyIndex]);
		airplaneVaule.text = "$ " + Currency.currencyL(total_airplane_value);
		subBusinessValue.text = "$ " + Currency.currencyL(total_subbis_value);
		airportValue.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].airport_value);
		// Fuel value is average price times held amount, truncated toward zero by the int cast,
		// e.g. 2.5 * 101 = 252.5 shown as 252.
		fuelValue.text = "$ " + Currency.currencyL((int)(gl.AveFuelPrice[gl.CompanyIndex] * gl.HoldingFuel[gl.CompanyIndex]));
		companyValue.text = "$ " + Currency.currencyL(gl.CompanyValue[gl.CompanyIndex]);
		holdingFuelTank.text = Currency.currency(total_oil_storage);
		fuelExpenseSavings.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].fuel_exp_save);
		holdingMaintenanceDepot.text = Currency.currency(total_maintenance);
		maintenanceExpenseSavings.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].maintenance_exp_save);
		passenger.text = Currency.currency(gl.User[gl.CompanyIndex].passenger_history[0]);
		passengerRoutes.text = Currency.currency(passenger_route);
		passengerPlanes.text = Currency.currency(passenger_planes);
		// Cargo is the first entry of cargo_history with " ton" appended; passenger above uses
		// passenger_history the same way without a unit.
		cargo.text = Currency.currency(gl.User[gl.CompanyIndex].cargo_history[0]) + " ton";
		cargoRoutes.text = Currency.currency(cargo_route);
		cargoPlanes.text = Currency.currency(cargo_planes);

		// Which CustomCurrency overload runs depends on the element type of FuelPriceHistory; the
		// float one shows one decimal and the integer ones none.
		fuelPrice.text = CustomCurrency("$ ", gl.FuelPriceHistory[0], " K");

		// For fuel price a fall is good: the difference is negated so the label shows a magnitude,
		// and sprite 2 with light green marks it. A rise uses sprite 3 and red, and no change uses
		// sprite 4 with an empty label.
		if (gl.FuelPriceHistory [0] - gl.FuelPriceHistory [1] < 0) {
			fuelPriceChangeImage.sprite = ChangeSprites [2];
			fuelPriceChange.text = CustomCurrency(string.Empty, (gl.FuelPriceHistory[0] - gl.FuelPriceHistory[1]) * -1, string.Empty);
			fuelPriceChange.color = green_color;
		} else if (gl.FuelPriceHistory [0] - gl.FuelPriceHistory [1] > 0) {
			fuelPriceChangeImage.sprite = ChangeSprites [3];
			fuelPriceChange.text = CustomCurrency(string.Empty, gl.FuelPriceHistory[0] - gl.FuelPriceHistory[1], string.Empty);
			fuelPriceChange.color = red_color;
		} else {
			fuelPriceChangeImage.sprite = ChangeSprites [4];
			fuelPriceChange.text = string.Empty;
		}

		// The label is sized to its preferred width capped at max_value_width, e.g. a preferred
		// width of 85 becomes 70 and 42 stays 42. The text is set before this, so preferredWidth
		// already reflects the new text.
		if (fuelPriceChange.preferredWidth >= max_value_width)
			fuelPriceChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, fuelPriceChange.rectTransform.sizeDelta.y);
		else
			fuelPriceChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (fuelPriceChange.preferredWidth, fuelPriceChange.rectTransform.sizeDelta.y);

		// Traveler index is read like an income figure: a rise is good (sprite 0, light green) and
		// a fall bad (sprite 1, red), the reverse of the fuel price rules.
		worldTravelerIndex.text = CustomCurrency(string.Empty, gl.TravelerHistory[0], string.Empty);

		if (gl.TravelerHistory [0] - gl.TravelerHistory [1] > 0) {
			worldTravelerIndexChangeImage.sprite = ChangeSprites [0];
			worldTravelerIndexChange.text = CustomCurrency(string.Empty, gl.TravelerHistory[0] - gl.TravelerHistory[1], string.Empty);
			worldTravelerIndexChange.color = green_color;
		} else if (gl.TravelerHistory [0] - gl.TravelerHistory [1] < 0) {
			worldTravelerIndexChangeImage.sprite = ChangeSprites [1];
			worldTravelerIndexChange.text = CustomCurrency(string.Empty, (gl.TravelerHistory[0] - gl.TravelerHistory[1]) * -1, string.Empty);
			worldTravelerIndexChange.color = red_color;
		} else {
			worldTravelerIndexChangeImage.sprite = ChangeSprites [4];
			worldTravelerIndexChange.text = string.Empty;
		}

		if (worldTravelerIndexChange.preferredWidth >= max_value_width)
			worldTravelerIndexChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, worldTravelerIndexChange.rectTransform.sizeDelta.y);
		else
			worldTravelerIndexChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (worldTravelerIndexChange.preferredWidth, worldTravelerIndexChange.rectTransform.sizeDelta.y);
		
		// Net profit is income minus the nine summed expenses minus tax, e.g. 1000 - 700 - 50 =
		// 250; this one value carries no "$ " prefix.
		netProfit.text = Currency.currencyL(total_profit - total_expense - gl.User[gl.CompanyIndex].tax_exp[0]);
		// The change is built the same way from index 1, e.g. 40 - 10 - 5 = 25 gives sprite 0 with
		// "25" in light green, while -25 gives sprite 1 with "25" in red.
		if (total_profit_dif - total_expense_dif - gl.User[gl.CompanyIndex].tax_exp[1] > 0) {
			netProfitChangeImage.sprite = ChangeSprites[0];
			netProfitChange.text = Currency.currency(total_profit_dif - total_expense_dif - gl.User[gl.CompanyIndex].tax_exp[1]);
			netProfitChange.color = green_color;
		} else if (total_profit_dif - total_expense_dif - gl.User[gl.CompanyIndex].tax_exp[1] < 0) {
			netProfitChangeImage.sprite = ChangeSprites[1];
			netProfitChange.text = Currency.currency((total_profit_dif - total_expense_dif - gl.User[gl.CompanyIndex].tax_exp[1]) * -1);
			netProfitChange.color = red_color;
		} else {
			netProfitChangeImage.sprite = ChangeSprites[4];
			netProfitChange.text = string.Empty;
		}
		// Net profit and its change have their own caps, 120 and 140, instead of max_value_width.
		if (netProfit.preferredWidth >= 120.0f)
			netProfit.GetComponent<RectTransform>().sizeDelta = new Vector2(120, netProfit.rectTransform.sizeDelta.y);
		else
			netProfit.GetComponent<RectTransform>().sizeDelta = new Vector2(netProfit.preferredWidth, netProfit.rectTransform.sizeDelta.y);
		if (netProfitChange.preferredWidth >= 140.0f)
			netProfitChange.GetComponent<RectTransform>().sizeDelta = new Vector2(140, netProfitChange.rectTransform.sizeDelta.y);
		else
			netProfitChange.GetComponent<RectTransform>().sizeDelta = new Vector2(netProfitChange.preferredWidth, netProfitChange.rectTransform.sizeDelta.y);

		// Tax is treated as a cost, so a negative change is shown as good with sprite 2 and a
		// positive one as bad with sprite 3.
		netProfitTax.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].tax_exp[0]);
		if (gl.User[gl.CompanyIndex].tax_exp[1] < 0) {
			netProfitTaxChangeImage.sprite = ChangeSprites[2];
			netProfitTaxChange.text = Currency.currency(gl.User[gl.CompanyIndex].tax_exp[1] * -1);
			netProfitTaxChange.color = green_color;
		} else if (gl.User[gl.CompanyIndex].tax_exp[1] > 0) {
			netProfitTaxChangeImage.sprite = ChangeSprites[3];
			netProfitTaxChange.text = Currency.currency(gl.User[gl.CompanyIndex].tax_exp[1]);
			netProfitTaxChange.color = red_color;
		} else {
			netProfitTaxChangeImage.sprite = ChangeSprites[4];
			netProfitTaxChange.text = string.Empty;
		}

		if (netProfitTaxChange.preferredWidth >= max_value_width)
			netProfitTaxChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, netProfitChange.rectTransform.sizeDelta.y);
		else
			netProfitTaxChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (netProfitTaxChange.preferredWidth, netProfitChange.rectTransform.sizeDelta.y);

		// Each income row follows one pattern: index 0 is the value, index 1 the change, a rise
		// uses sprite 0 and the darker green, a fall uses sprite 1, red and the negated magnitude,
		// and zero uses sprite 4 with no text.
		passengerIncome.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].passenger_income[0]);
		if (gl.User[gl.CompanyIndex].passenger_income[1] > 0) {
			passengerIncomeChangeImage.sprite = ChangeSprites[0];
			passengerIncomeChange.text = Currency.currency(gl.User[gl.CompanyIndex].passenger_income[1]);
			passengerIncomeChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].passenger_income[1] < 0) {
			passengerIncomeChangeImage.sprite = ChangeSprites[1];
			passengerIncomeChange.text = Currency.currency(gl.User[gl.CompanyIndex].passenger_income[1] * -1);
			passengerIncomeChange.color = red_color;
		} else {
			passengerIncomeChangeImage.sprite = ChangeSprites[4];
			passengerIncomeChange.text = string.Empty;
		}

		if (passengerIncomeChange.preferredWidth >= max_value_width)
			passengerIncomeChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, passengerIncomeChange.rectTransform.sizeDelta.y);
		else
			passengerIncomeChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (passengerIncomeChange.preferredWidth, passengerIncomeChange.rectTransform.sizeDelta.y);

		cargoIncome.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].cargo_income[0]);
		if (gl.User[gl.CompanyIndex].cargo_income[1] > 0) {
			cargoIncomeChangeImage.sprite = ChangeSprites[0];
			cargoIncomeChange.text = Currency.currency(gl.User[gl.CompanyIndex].cargo_income[1]);
			cargoIncomeChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].cargo_income[1] < 0) {
			cargoIncomeChangeImage.sprite = ChangeSprites[1];
			cargoIncomeChange.text = Currency.currency(gl.User[gl.CompanyIndex].cargo_income[1] * -1);
			cargoIncomeChange.color = red_color;
		} else {
			cargoIncomeChangeImage.sprite = ChangeSprites[4];
			cargoIncomeChange.text = string.Empty;
		}

		if (cargoIncomeChange.preferredWidth >= max_value_width)
			cargoIncomeChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, cargoIncomeChange.rectTransform.sizeDelta.y);
		else
			cargoIncomeChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (cargoIncomeChange.preferredWidth, cargoIncomeChange.rectTransform.sizeDelta.y);
		
		subBusinessProfit.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].subbiz_income[0]);
		if (gl.User[gl.CompanyIndex].subbiz_income[1] > 0) {
			subBusinessProfitChangeImage.sprite = ChangeSprites[0];
			subBusinessProfitChange.text = Currency.currency(gl.User[gl.CompanyIndex].subbiz_income[1]);
			subBusinessProfitChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].subbiz_income[1] < 0) {
			subBusinessProfitChangeImage.sprite = ChangeSprites[1];
			subBusinessProfitChange.text = Currency.currency(gl.User[gl.CompanyIndex].subbiz_income[1] * -1);
			subBusinessProfitChange.color = red_color;
		} else {
			subBusinessProfitChangeImage.sprite = ChangeSprites[4];
			subBusinessProfitChange.text = string.Empty;
		}

		if (subBusinessProfitChange.preferredWidth >= max_value_width)
			subBusinessProfitChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, subBusinessProfitChange.rectTransform.sizeDelta.y);
		else
			subBusinessProfitChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (subBusinessProfitChange.preferredWidth, subBusinessProfitChange.rectTransform.sizeDelta.y);
	
		airportProfit.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].airport_income[0]);
		if (gl.User[gl.CompanyIndex].airport_income[1] > 0) {
			airportProfitChangeImage.sprite = ChangeSprites[0];
			airportProfitChange.text = Currency.currency(gl.User[gl.CompanyIndex].airport_income[1]);
			airportProfitChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].airport_income[1] < 0) {
			airportProfitChangeImage.sprite = ChangeSprites[1];
			airportProfitChange.text = Currency.currency(gl.User[gl.CompanyIndex].airport_income[1] * -1);
			airportProfitChange.color = red_color;
		} else {
			airportProfitChangeImage.sprite = ChangeSprites[4];
			airportProfitChange.text = string.Empty;
		}

		if (airportProfitChange.preferredWidth >= max_value_width)
			airportProfitChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, airportProfitChange.rectTransform.sizeDelta.y);
		else
			airportProfitChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (airportProfitChange.preferredWidth, airportProfitChange.rectTransform.sizeDelta.y);

		// Total income uses the cached sum from initData and light green, unlike the individual
		// income rows.
		totalIncome.text = "$ " + Currency.currencyL(total_profit);
		if (total_profit_dif > 0) {
			totalIncomeChangeImage.sprite = ChangeSprites[0];
			totalIncomeChange.text = Currency.currency(total_profit_dif);
			totalIncomeChange.color = green_color;
		} else if (total_profit_dif < 0) {
			totalIncomeChangeImage.sprite = ChangeSprites[1];
			totalIncomeChange.text = Currency.currency(total_profit_dif * -1);
			totalIncomeChange.color = red_color;
		} else {
			totalIncomeChangeImage.sprite = ChangeSprites[4];
			totalIncomeChange.text = string.Empty;
		}

		if (totalIncomeChange.preferredWidth >= max_value_width)
			totalIncomeChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, totalIncomeChange.rectTransform.sizeDelta.y);
		else
			totalIncomeChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (totalIncomeChange.preferredWidth, totalIncomeChange.rectTransform.sizeDelta.y);

		// Plane sale, purchase and depreciation rows show only the current value, with no change
		// arrow or width clamp.
		airplaneSalesIncome.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].sellplane_income[0]);
		airplanePurchase.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].buyplane_exp[0]);
		airplaneDepreciation.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].depreciation[0]);

		// Expense rows reverse the income rule: a negative change (spending fell) gets sprite 2
		// and the darker green, a positive change gets sprite 3 and red.
		personnelExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].personal_exp[0]);
		if (gl.User[gl.CompanyIndex].personal_exp[1] < 0) {
			personnelExpenseChangeImage.sprite = ChangeSprites[2];
			personnelExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].personal_exp[1] * -1);
			personnelExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].personal_exp[1] > 0) {
			personnelExpenseChangeImage.sprite = ChangeSprites[3];
			personnelExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].personal_exp[1]);
			personnelExpenseChange.color = red_color;
		} else {
			personnelExpenseChangeImage.sprite = ChangeSprites[4];
			personnelExpenseChange.text = string.Empty;
		}

		if (personnelExpenseChange.preferredWidth >= max_value_width)
			personnelExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, personnelExpenseChange.rectTransform.sizeDelta.y);
		else
			personnelExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (personnelExpenseChange.preferredWidth, personnelExpenseChange.rectTransform.sizeDelta.y);

		fuelExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].fuel_exp[0]);
		if (gl.User[gl.CompanyIndex].fuel_exp[1] < 0) {
			fuelExpenseChangeImage.sprite = ChangeSprites[2];
			fuelExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].fuel_exp[1] * -1);
			fuelExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].fuel_exp[1] > 0) {
			fuelExpenseChangeImage.sprite = ChangeSprites[3];
			fuelExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].fuel_exp[1]);
			fuelExpenseChange.color = red_color;
		} else {
			fuelExpenseChangeImage.sprite = ChangeSprites[4];
			fuelExpenseChange.text = string.Empty;
		}

		if (fuelExpenseChange.preferredWidth >= max_value_width)
			fuelExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, fuelExpenseChange.rectTransform.sizeDelta.y);
		else
			fuelExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (fuelExpenseChange.preferredWidth, fuelExpenseChange.rectTransform.sizeDelta.y);

		investmentExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].invest_exp[0]);
		if (gl.User[gl.CompanyIndex].invest_exp[1] < 0) {
			investmentExpenseChangeImage.sprite = ChangeSprites[2];
			investmentExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].invest_exp[1] * -1);
			investmentExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].invest_exp[1] > 0) {
			investmentExpenseChangeImage.sprite = ChangeSprites[3];
			investmentExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].invest_exp[1]);
			investmentExpenseChange.color = red_color;
		} else {
			investmentExpenseChangeImage.sprite = ChangeSprites[4];
			investmentExpenseChange.text = string.Empty;
		}

		if (investmentExpenseChange.preferredWidth >= max_value_width)
			investmentExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, investmentExpenseChange.rectTransform.sizeDelta.y);
		else
			investmentExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (investmentExpenseChange.preferredWidth, investmentExpenseChange.rectTransform.sizeDelta.y);

		insurancePremium.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].insurance_exp[0]);
		if (gl.User[gl.CompanyIndex].insurance_exp[1] < 0) {
			insurancePremiumChangeImage.sprite = ChangeSprites[2];
			insurancePremiumChange.text = Currency.currency(gl.User[gl.CompanyIndex].insurance_exp[1] * -1);
			insurancePremiumChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].insurance_exp[1] > 0) {
			insurancePremiumChangeImage.sprite = ChangeSprites[3];
			insurancePremiumChange.text = Currency.currency(gl.User[gl.CompanyIndex].insurance_exp[1]);
			insurancePremiumChange.color = red_color;
		} else {
			insurancePremiumChangeImage.sprite = ChangeSprites[4];
			insurancePremiumChange.text = string.Empty;
		}

		if (insurancePremiumChange.preferredWidth >= max_value_width)
			insurancePremiumChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, insurancePremiumChange.rectTransform.sizeDelta.y);
		else
			insurancePremiumChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (insurancePremiumChange.preferredWidth, insurancePremiumChange.rectTransform.sizeDelta.y);

		slotExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].slot_exp[0]);
		if (gl.User[gl.CompanyIndex].slot_exp[1] < 0) {
			slotExpenseChangeImage.sprite = ChangeSprites[2];
			slotExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].slot_exp[1] * -1);
			slotExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].slot_exp[1] > 0) {
			slotExpenseChangeImage.sprite = ChangeSprites[3];
			slotExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].slot_exp[1]);
			slotExpenseChange.color = red_color;
		} else {
			slotExpenseChangeImage.sprite = ChangeSprites[4];
			slotExpenseChange.text = string.Empty;
		}

		if (slotExpenseChange.preferredWidth >= max_value_width)
			slotExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, slotExpenseChange.rectTransform.sizeDelta.y);
		else
			slotExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (slotExpenseChange.preferredWidth, slotExpenseChange.rectTransform.sizeDelta.y);

		officeExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].office_exp[0]);
		if (gl.User[gl.CompanyIndex].office_exp[1] < 0) {
			officeExpenseChangeImage.sprite = ChangeSprites[2];
			officeExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].office_exp[1] * -1);
			officeExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].office_exp[1] > 0) {
			officeExpenseChangeImage.sprite = ChangeSprites[3];
			officeExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].office_exp[1]);
			officeExpenseChange.color = red_color;
		} else {
			officeExpenseChangeImage.sprite = ChangeSprites[4];
			officeExpenseChange.text = string.Empty;
		}

		if (officeExpenseChange.preferredWidth >= max_value_width)
			officeExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, officeExpenseChange.rectTransform.sizeDelta.y);
		else
			officeExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (officeExpenseChange.preferredWidth, officeExpenseChange.rectTransform.sizeDelta.y);

		facilityExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].facility_exp[0]);
		if (gl.User[gl.CompanyIndex].facility_exp[1] < 0) {
			facilityExpenseChangeImage.sprite = ChangeSprites[2];
			facilityExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].facility_exp[1] * -1);
			facilityExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].facility_exp[1] > 0) {
			facilityExpenseChangeImage.sprite = ChangeSprites[3];
			facilityExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].facility_exp[1]);
			facilityExpenseChange.color = red_color;
		} else {
			facilityExpenseChangeImage.sprite = ChangeSprites[4];
			facilityExpenseChange.text = string.Empty;
		}

		if (facilityExpenseChange.preferredWidth >= max_value_width)
			facilityExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, facilityExpenseChange.rectTransform.sizeDelta.y);
		else
			facilityExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (facilityExpenseChange.preferredWidth, facilityExpenseChange.rectTransform.sizeDelta.y);

		maintenanceExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].maintenance_exp[0]);
		if (gl.User[gl.CompanyIndex].maintenance_exp[1] < 0) {
			maintenanceExpenseChangeImage.sprite = ChangeSprites[2];
			maintenanceExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].maintenance_exp[1] * -1);
			maintenanceExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].maintenance_exp[1] > 0) {
			maintenanceExpenseChangeImage.sprite = ChangeSprites[3];
			maintenanceExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].maintenance_exp[1]);
			maintenanceExpenseChange.color = red_color;
		} else {
			maintenanceExpenseChangeImage.sprite = ChangeSprites[4];
			maintenanceExpenseChange.text = string.Empty;
		}

		if (maintenanceExpenseChange.preferredWidth >= max_value_width)
			maintenanceExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, maintenanceExpenseChange.rectTransform.sizeDelta.y);
		else
			maintenanceExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (maintenanceExpenseChange.preferredWidth, maintenanceExpenseChange.rectTransform.sizeDelta.y);

		airplaneLeaseExpense.text = "$ " + Currency.currencyL(gl.User[gl.CompanyIndex].lease_exp[0]);
		if (gl.User[gl.CompanyIndex].lease_exp[1] < 0) {
			airplaneLeaseExpenseChangeImage.sprite = ChangeSprites[2];
			airplaneLeaseExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].lease_exp[1] * -1);
			airplaneLeaseExpenseChange.color = green_color2;
		} else if (gl.User[gl.CompanyIndex].lease_exp[1] > 0) {
			airplaneLeaseExpenseChangeImage.sprite = ChangeSprites[3];
			airplaneLeaseExpenseChange.text = Currency.currency(gl.User[gl.CompanyIndex].lease_exp[1]);
			airplaneLeaseExpenseChange.color = red_color;
		} else {
			airplaneLeaseExpenseChangeImage.sprite = ChangeSprites[4];
			airplaneLeaseExpenseChange.text = string.Empty;
		}

		if (airplaneLeaseExpenseChange.preferredWidth >= max_value_width)
			airplaneLeaseExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, airplaneLeaseExpenseChange.rectTransform.sizeDelta.y);
		else
			airplaneLeaseExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (airplaneLeaseExpenseChange.preferredWidth, airplaneLeaseExpenseChange.rectTransform.sizeDelta.y);

		// Total expense uses the cached nine-category sum and, like total income, light green for
		// a fall.
		totalExpense.text = "$ " + Currency.currencyL(total_expense);
		if (total_expense_dif < 0) {
			totalExpenseChangeImage.sprite = ChangeSprites[2];
			totalExpenseChange.text = Currency.currency(total_expense_dif * -1);
			totalExpenseChange.color = green_color;
		} else if (total_expense_dif > 0) {
			totalExpenseChangeImage.sprite = ChangeSprites[3];
			totalExpenseChange.text = Currency.currency(total_expense_dif);
			totalExpenseChange.color = red_color;
		} else {
			totalExpenseChangeImage.sprite = ChangeSprites[4];
			totalExpenseChange.text = string.Empty;
		}

		if (totalExpenseChange.preferredWidth >= max_value_width)
			totalExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (max_value_width, totalExpenseChange.rectTransform.sizeDelta.y);
		else
			totalExpenseChange.GetComponent<RectTransform> ().sizeDelta = new Vector2 (totalExpenseChange.preferredWidth, totalExpenseChange.rectTransform.sizeDelta.y);
	}

	/// <summary>
	/// Shows one of the two tabs; a repeat of the current tab returns at once with no sound or
	/// layout change. A tab number other than 0 or 1 is stored in now_tab but leaves every panel
	/// and button unchanged.
	/// </summary>
	public void selectTab(int tab_num) {
		if (now_tab == tab_num)
			return;

		// Silent during Start, since isStarted is set only after the first selectTab call.
		if(isStarted)
			gl.PlaySound_ClickButton();

		now_tab = tab_num;

		// The chosen tab takes tabImg[0], the on size, no transition and is made non-interactable
		// so it cannot be pressed again; the other tab takes tabImg[1], the off size and a colour
		// tint, and stays clickable.
		if (now_tab == 0) {
			managementBg.SetActive (true);
			financialBg.SetActive (false);
			managementReport.SetActive (true);
			financialReport.SetActive (false);

			tabBtn [0].image.sprite = tabImg [0];
			tabBtn [1].image.sprite = tabImg [1];

			rt_tab [0].sizeDelta = on_tab_size;
			rt_tab [1].sizeDelta = off_tab_size;

			tabBtn [0].transition = Selectable.Transition.None;
			tabBtn [1].transition = Selectable.Transition.ColorTint;
			tabBtn [0].interactable = false;
			tabBtn [1].interactable = true;
		} else if (now_tab == 1) {
			managementBg.SetActive (false);
			financialBg.SetActive (true);
			managementReport.SetActive (false);
			financialReport.SetActive (true);

			tabBtn [0].image.sprite = tabImg [1];
			tabBtn [1].image.sprite = tabImg [0];

			rt_tab [0].sizeDelta = off_tab_size;
			rt_tab [1].sizeDelta = on_tab_size;

			tabBtn [0].transition = Selectable.Transition.ColorTint;
			tabBtn [1].transition = Selectable.Transition.None;
			tabBtn [0].interactable = true;
			tabBtn [1].interactable = false;
		}
	}

	/// <summary>
	/// Stores the requested graph index on gl before creating the graph prefab from Resources;
	/// Resources.Load returns null if the path is not found, and Instantiate then throws.
	/// </summary>
	public void OnTouchGraph(int graphIndex) {
		gl.GraphIndex = graphIndex;
		gl.PlaySound_OpeningPage ();
		Instantiate (Resources.Load("SubView/Report/GraphVC") as GameObject);
	}

	/// <summary>
	/// Sets the help page number on gl, plays the help sound and creates the help prefab from
	/// Resources.
	/// </summary>
	public void OnTouchHelp() {
		if (gl != null)
			gl.HelpNum = 17;
		gl.PlaySound_HelpButton ();
		Instantiate(Resources.Load("SubView/HelpVC") as GameObject);
	}

	/// <summary>
	/// Plays the closing sound only when gl is set, unregisters this view from SceneLoader and then
	/// destroys the whole report object.
	/// </summary>
	public void OnTouchClose() {
		if (gl != null) {
			gl.PlaySound_ClosingPage ();
		}
		SceneLoader.iReportVC = null;
		Destroy(gameObject);
	}

	/// <summary>
	/// head and tail are spliced into a custom numeric format, so any format characters they
	/// contain, such as 0, #, . or %, would act as format codes rather than text; "$ " and " K"
	/// contain none. With the current culture, 1234.56f with "$ " and " K" gives "$ 1,234.6 K".
	/// </summary>
	private string CustomCurrency(string head, float value, string tail) {
		return string.Format("{0:" + head + ",#,0.0" + tail + "}", value);
	}

	/// <summary>
	/// Integer forms group thousands with no decimals, e.g. 12345 gives "12,345" and 0 gives "0"; a
	/// negative value keeps its minus sign, which is why callers negate falling values first.
	/// </summary>
	private string CustomCurrency(string head, long value, string tail) {
		return string.Format("{0:" + head + "#,0" + tail + "}", value);
	}

	private string CustomCurrency(string head, int value, string tail) {
		return string.Format("{0:" + head + "#,0" + tail + "}", value);
	}
}
