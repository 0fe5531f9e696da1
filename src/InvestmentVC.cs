using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

/// <summary>
/// Investment popup: advertising cost per continent, customer service level and fuel storage for
/// gl.CompanyIndex.
/// </summary>
public class InvestmentVC : NetworkObject
{
	// UI component.
	public RectTransform				frame;																// 팝업 프레임.
	private Etc.Classes.Lang.Lang		lang_mgr;															// 언어 정보.
	public Text							inveTitle;															// 투자 제목.
	public Text							inveNameValue;														// 브랜드 가치 - 투자 비용
	public Text[]						inveContinentName					= new Text[6];					// 투자 이름 가치 비용.
	public Image[]						nameValueCircle						= new Image[6];					// 투자 이름 가치 왼쪽 원 이미지 - Color.
	public Text							inveNameValueInveCost;												// 브랜드 가치 - 투자비용 라벨 - 비용 텍스트.
	public Text							inveCustomerService;												// 고객 서비스 - 고객 서비스 제목.
	public Text							inveServiceLevel;													// 고객 서비스 - 서비스 레벨.
	public Text							inveCustomerServiceInveCost;										// 고객 서비스 - 투자비용 라벨 텍스트.
	public Text							inveFuel;															// 연료 - 연료 텍스트.
	public Text							inveFuelTrade;														// 연료 - 연료 거래 텍스트.
	public Text							inveNoTank;															// 연료 - 탱크 없음
	public Text							inveCurrentWholesalePrice;											// 연료 - 현재 도매 가격 타이틀.
	public Text[]						nameValue							= new Text[6];					// 투자 이름 가치 수치 텍스트.
	public Text							namevalueCost;														// 브랜드 가치 - 비용 텍스트.
	public Button						namevalueButton;													// 브랜드 가치 - 수정 버튼.
	public Text							serviceLevel;														// 고객 서비스 - 서비스 레벨 수치.
	public Text							customserviceLevel;													// 고객 서비스 - 투자 수치.
	public Text							customserviceCurrent;												// 고객 서비스 - 투자 수치 현재 값.
	public Button						serviceMinusButton;													// 고객 서비스 - 투자 수치 감소 버튼.
	public Button						servicePlusButton;													// 고객 서비스 - 투자 수치 증가 버튼.
	public Text							customserviceCost;													// 고객 서비스 - 투자비용 텍스트.
	public GameObject					haveStorage;														// 연료 - 눈금 있음
	public GameObject					haveNotStorage;														// 연료 - 눈금 없음.
	public Button						fuelTradeButton;													// 연료 - 거래 버튼.
	public Text							fuelTradeButtonText;												// 연료 - 거래 버튼 라벨.
	public Text							totalFuel;															// 연료 - 연료 탱크 개수.
	public Slider						fuelCapacity;														// 연료 - 슬라이스 바.
	public Text							fuelCapacityText;													// 연료 - 슬라이스 바 용량.
	public Image						fuelCapacityFill;													// 연료 - 슬라이스 바 Filled Area.
	public Text							holdingCapacity;													// 연료 - 보유량.
	public Text							fuelStorageCapacity;												// 연료 - 저장소 용량.
	public Text							fuelAveragePrice;													// 연료 - 평균 가격 텍스트.
	public Text							currentWholesalePrice;												// 연료 - 현재 도매 가격.
	
	// Other.
	private int							total_oil_storage;													// 총 연료 Storage.
	/// <summary>
	/// The displayed wholesale price is the latest entry of FuelPriceHistory times 0.75.
	/// </summary>
	private float						discountRate						= 0.75f;
	private Color						full_color							= new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color						half_color							= new Color(1.0f, 1.0f, 1.0f, 0.5f);
	private int[]						invest_adv_exp_basic;											// 광고 비용 = 항공사 수와 저가 문화도 에 의해.
	private int							invest_svc_exp_basic;											// 광고 서비스 비용 = 직원 수와 직원 수 만족에 의해 결정.
	private bool						is_changed_data;													// 변경 값.
	private REQUEST						request_idx;														// 요청 번호.
	private enum REQUEST
	{
		CHANGE_INVEST = 0,
	};
	// View main.
	void Start()
	{
		InitView();
		UpdateView();
		StartCoroutine(DelayInit());
	}
	IEnumerator DelayInit()
	{
		yield return new WaitForSeconds(0.01f);

		frame.anchoredPosition = new Vector2(0f, -26f);
	}
	// Initialize the View.
	private void InitView()
	{
		if (gl == null) return;

		lang_mgr = new Etc.Classes.Lang.Lang("language", "investment_" + gl.Language.ToString());
		inveTitle.text = lang_mgr.getString("title");
		inveNameValue.text = lang_mgr.getString("namevalue");
		for (int i = 0; i < inveContinentName.Length; i++)
		{
			inveContinentName[i].text = gl.ContinentName[i];
		}
		inveNameValueInveCost.text = lang_mgr.getString("expense");
		inveCustomerService.text = lang_mgr.getString("customerservice");
		inveServiceLevel.text = lang_mgr.getString("servicelevel");
		inveCustomerServiceInveCost.text = lang_mgr.getString("expense");
		inveFuel.text = lang_mgr.getString("fuel");
		inveFuelTrade.text = lang_mgr.getString("fueltrade");
		inveNoTank.text = lang_mgr.getString("notank");
		inveCurrentWholesalePrice.text = lang_mgr.getString("currentwholesaleprice") + " : ";

		customserviceLevel.text = Currency.currency(gl.InvestService[gl.CompanyIndex]);
		// Written once when the popup opens, so it keeps showing the level at that moment while
		// customserviceLevel follows later changes.
		customserviceCurrent.text = "( "+lang_mgr.getString("current")+" : "+Currency.currency(gl.InvestService[gl.CompanyIndex])+" )";

		// One entry per continent, matching the six continent labels, values and circles.
		invest_adv_exp_basic = new int[6];

		// Tank count is summed only here. UpdateView reuses it, so tanks added while the popup is
		// open are not reflected.
		total_oil_storage = 0;
		// SUM of Storage. From User Airport.
		for (int i = 0; i < Global.CityNum; i++)
		{
			total_oil_storage = total_oil_storage + gl.UserAirport[gl.CompanyIndex, i].fuel_tank;
		}
	}
	// Update the view.
	public void UpdateView()
	{
		if (gl == null) return;

		// ##### Calculate the advertise expense and service expense #####

		// Initialize the expense.
		for (int i = 0; i < invest_adv_exp_basic.Length; i++)
		{
			invest_adv_exp_basic[i] = 0;
		}

		invest_svc_exp_basic = 0;
		for (int i = 0; i < gl.RouteNum[gl.CompanyIndex]; i++)
		{
			// Set the advertise expense for route.
			invest_adv_exp_basic[gl.CountryContinent[gl.City[gl.Route[gl.CompanyIndex][i].city[0]].country]] += 12;
			// Each route adds 12 to the continent of each endpoint, so a route inside one
			// continent adds 24 there.
			invest_adv_exp_basic[gl.CountryContinent[gl.City[gl.Route[gl.CompanyIndex][i].city[1]].country]] += 12;
			// Set the service expense for route.
			for (int j = 0; j < 5; j++)
			{
				// -1 marks an empty plane slot. A negative array index is skipped as well.
				if (gl.Route[gl.CompanyIndex][i].plane_idx[j] != -1)
				{
					int index = gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][i].plane_idx[j]);
					if (index >= 0)
					{
						// Integer division per plane: a max_payload of 30000 adds 2000.
						invest_svc_exp_basic += gl.PlaneInfo[gl.Plane[gl.CompanyIndex][index].model].max_payload / 15;
					}
				}
			}

		}

		// Set the advertise expense for owned airport.
		for (int i = 0; i < Global.CityNum; i++)
		{
			if (gl.UserAirport[gl.CompanyIndex, i].owned_slot > 0)
			{
				// Each airport with an owned slot adds 20 to its continent.
				invest_adv_exp_basic[gl.CountryContinent[gl.City[i].country]] += 20;
			}
		}
		// Set the advertise expense and service expense for managed airport.
		for (int i = 0; i < Global.CityNum; i++)
		{
			if (gl.AirportInfo[i].own == (gl.CompanyIndex + 1))
			{
				// A managed airport at level L adds (L + 1) × 30 to advertising and (L + 1) × 20
				// to service. Level 2 gives 90 and 60.
				invest_adv_exp_basic[gl.CountryContinent[gl.City[i].country]] += (gl.AirportInfo[i].level + 1) * 30;
				invest_svc_exp_basic += (gl.AirportInfo[i].level + 1) * 20;
			}
		}

		// If value is inactive, turn the color value of the target to transparency.
		for (int i = 0; i < 6; i++)
		{
			if (invest_adv_exp_basic[i] <= 0)
			{
				inveContinentName[i].color = new Color(inveContinentName[i].color.r, inveContinentName[i].color.g, inveContinentName[i].color.b, 0.4f);
				nameValue[i].color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
				nameValueCircle[i].color = new Color(nameValueCircle[i].color.r, nameValueCircle[i].color.g, nameValueCircle[i].color.b, 0.4f);
			}
		}

		if (gl.CompanyIndex == 0)
		{	
			SetGui.SetButtonEnable(namevalueButton);
			if (gl.InvestService[gl.CompanyIndex] == 0)
			{
				SetGui.SetButtonDisable(serviceMinusButton);
			}
			else if (gl.InvestService[gl.CompanyIndex] == 7)
			{
				SetGui.SetButtonDisable(servicePlusButton);
			}
			else
			{
				SetGui.SetButtonEnable(servicePlusButton);
				SetGui.SetButtonEnable(serviceMinusButton);
			}
		}
		else
		{
			SetGui.SetButtonDisable(namevalueButton);
			SetGui.SetButtonDisable(servicePlusButton);
			SetGui.SetButtonDisable(serviceMinusButton);
		}

		for (int i = 0; i < 6; i++)				// Activate.
		{
			nameValue[i].text = CustomCurrency(string.Empty, gl.NameValue[gl.CompanyIndex, i], string.Empty);
		}
		serviceLevel.text = CustomCurrency(string.Empty, gl.ServiceLevel[gl.CompanyIndex], string.Empty);
		customserviceLevel.text = gl.InvestService[gl.CompanyIndex].ToString();

		// Gets the total fee.
		float fee = 0.0f;
		float fee_svc = 0.0f;

		for (int i = 0; i < 6; i++)
		{
			if (invest_adv_exp_basic[i] <= 0) 
			{
				// A continent with no basic cost has its InvestAdv forced to 0 every time the view
				// updates.
				gl.InvestAdv[gl.CompanyIndex, i] = 0;
			}
			else
			{
				// Monthly advertising fee per continent is basic × InvestAdv^1.5 × 0.5, truncated.
				// For example, basic 24 at InvestAdv 4 gives 24 × 8 × 0.5 = 96.
				fee += (int)(invest_adv_exp_basic[i] * Mathf.Pow((float)gl.InvestAdv[gl.CompanyIndex, i], 1.5f) * 0.5f);
			}
		}

		// Service fee is basic × InvestService^1.7, so level 0 always costs nothing. For example,
		// basic 100 at level 2 gives about 324.
		fee_svc = (invest_svc_exp_basic * Mathf.Pow(gl.InvestService[gl.CompanyIndex], 1.7f) * 1f);

		// Type of expense.
		namevalueCost.text = Currency.currencyL((long)fee) + "/" + lang_mgr.getString("month");
		customserviceCost.text = Currency.currencyL((long)fee_svc) + "/" + lang_mgr.getString("month");

		// Fuel state update.
		if (total_oil_storage > 0)
		{
			haveStorage.SetActive(true);
			haveNotStorage.SetActive(false);
			totalFuel.color = full_color;
			if (gl.CompanyIndex == 0)
			{
				SetGui.SetButtonEnable(fuelTradeButton);
			}
			else
			{
				SetGui.SetButtonDisable(fuelTradeButton);
			}
			fuelTradeButtonText.color = full_color;

			// Each tank stores 40 Mℓ, so 3 tanks hold 120 Mℓ. This branch runs only with at least
			// one tank, so the divisor is never zero.
			fuelCapacity.value = gl.HoldingFuel[gl.CompanyIndex] / (40 * total_oil_storage);							// Activate value per own fuel.
			holdingCapacity.text = Currency.currency((int)gl.HoldingFuel[gl.CompanyIndex]) + " Mℓ";						// Activate - Set the fuels have amount.
			fuelStorageCapacity.text = Currency.currency(40 * total_oil_storage) + " Mℓ";								// Activate - Set the fuel storage amount.
			totalFuel.text = total_oil_storage.ToString();																// Activate.
			fuelAveragePrice.text = "( " + lang_mgr.getString("averagepurchaseprice") + " : $ " + Currency.currencyL(gl.AveFuelPrice[gl.CompanyIndex]) + "/Mℓ" + " )";	// Activate.
			// The "#.0" format drops the leading zero, so a price of 0.8 shows as ".8K/Mℓ".
			currentWholesalePrice.text = "$ " + string.Format("{0:#.0}", gl.FuelPriceHistory[0] * discountRate) + "K/Mℓ";			// Activate.
		}
		else
		{
			haveStorage.SetActive(false);
			haveNotStorage.SetActive(true);
			totalFuel.text = "0";																						// De-activate.
			totalFuel.color = half_color;
			SetGui.SetButtonDisable(fuelTradeButton);																				// De-activate.
			fuelTradeButtonText.color = half_color;
		}
	}
	// Changed fuel capacity value.
	public void OnFuelValueChanged()
	{
		if (gl == null) return;

		Debug.Log("fuelCapacity.value = " + fuelCapacity.value);
		if (fuelCapacity.value < 0.01f)
		{
			// "#.0 %" multiplies by 100 and drops the leading zero, so a "0" is prepended below
			// 1%. For example, 0.005 becomes "0.5 %".
			fuelCapacityText.text = string.Format("0{0:#.0 %}", fuelCapacity.value);
		}
		else
		{
			fuelCapacityText.text = string.Format("{0:#.0 %}", fuelCapacity.value);
		}
	}
	// When touching the minus button.
	public void OnTouchMinusButton()
	{
		if (gl == null) return;
		if (!serviceMinusButton.interactable) return;

		// Service investment is kept within 0..7.
		if (gl.InvestService[gl.CompanyIndex] <= 0)
		{
			gl.InvestService[gl.CompanyIndex] = 0;
			return;
		}

		gl.PlaySound_PlusMinus();
		gl.InvestService[gl.CompanyIndex]--;
		UpdateView();
		is_changed_data = true;
	}
	// When touching the plus button.
	public void OnTouchPlusButton()
	{
		if (gl == null) return;
		if (!servicePlusButton.interactable) return;

		if (gl.InvestService[gl.CompanyIndex] >= 7)
		{
			gl.InvestService[gl.CompanyIndex] = 7;
			return;
		}

		gl.PlaySound_PlusMinus();
		gl.InvestService[gl.CompanyIndex]++;
		UpdateView();
		is_changed_data = true;
	}
	// When changing the value.
	public void OnTouchModify()
	{
		gl.PlaySound_OpeningPage();

		// 투자 창을 켬(Level 7) => 광고 창.
		GameObject vc = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/Investment/AdvertisementVC"));
		// DontRequireReceiver avoids an error if the new view has no SetParentVC handler.
		vc.SendMessage("SetParentVC", gameObject, SendMessageOptions.DontRequireReceiver);

		is_changed_data = true;
	}
	// When touching the trade button.
	public void OnTouchTrade()
	{
		gl.PlaySound_OpeningPage();

		GameObject vc = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/Investment/FuelTradeVC"));
		vc.SendMessage("SetParentVC", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	// When touching the close button on popup.
	public void OnTouchClose()
	{
		gl.PlaySound_ClosingPage();

		Destroy(gameObject);
	}
	// When touching the help.
	public void OnTouchHelp()
	{
		if (gl != null)
			gl.HelpNum = 14;

		gl.PlaySound_HelpButton();

		GameObject vc = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/HelpVC"));
	}
	// === Etc. ===
	private string CustomCurrency(string head, float value, string tail)
	{
		// head and tail are spliced into the format string, so any format characters or braces in
		// them change the output.
		return string.Format("{0:" + head + "#,0.00" + tail + "}", value);
	}
	private string CustomCurrency(string head, long value, string tail)
	{
		return string.Format("{0:" + head + "#,0" + tail + "}", value);
	}
	private string CustomCurrency(string head, int value, string tail)
	{
		return string.Format("{0:" + head + "#,0" + tail + "}", value);
	}
	public void OnTouchDebug()
	{
		if (gl == null) return;

		Debug.Log("#\tD E B U G\t#");
		Debug.Log(string.Empty);
		if (total_oil_storage > 0)
		{
			total_oil_storage = 0;
			UpdateView();
		}
		else
		{
			// Toggles between no tanks and two tanks so both fuel layouts can be viewed. Only the
			// local count changes, not the stored airport data.
			total_oil_storage = 2;
			UpdateView();
		}
		Debug.Log(string.Empty);
		Debug.Log("################");
	}
}
