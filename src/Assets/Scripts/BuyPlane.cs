/*
 * Builds the aircraft purchase screen from three linked views: a company list, up to ten family
 * buttons and a three-column grid of model cards, all limited to models whose production window
 * contains the current turn. Start fills the company list and chooses a starting company and
 * family, then delayInit builds the views after a short wait. Picking a company rebuilds the
 * family buttons, and picking a family rebuilds the model grid. Company, family and model ids
 * travel as GameObject names and are read back with int.Parse in the click handlers. A model's
 * cost button stores gl.BuyPlaneIdx and opens the overlay, whose Next button seeds the seat setup
 * in gl, opens the seat or upgrade screen and destroys this one.
 */
#define DEBUG_MODE
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuyPlane : NetworkObject {
	public GameObject prefabCompanyScrollUnit;							// 스크롤 항목 프리팹 ( Company )
	public RectTransform rectTrCompanyScrollLayer;						// 스크롤 레이어
	public GameObject prefabFamilyUnit;									// 버튼 항목 프리팹
	public GameObject prefabModelUnit;									// 스크롤 항목 프리팹 ( Model )
	public RectTransform rectTrModelScrollLayer;						// 스크롤 레이어
	public Text textTitle;
	public GameObject framePlane3D;										// 항공기 상세보기
	public Button buttonHelp;
	public Button buttonClose;

	private const int Button_Num = 10;
	private const int Max_Model_Num = 12;
	private BuyPlaneOverlay buy_plane_overlay_vc;
	private List<Transform> company_unit_list;					// 스크롤 항목 배열 ( Company )
	private int company_unit_height;								// 스크롤 항목 높이 ( Company )
	private List<int> company_list;								// 항공사 리스트
	private int[] company_exist;
	private List<int> family_list;										// 패밀리 리스트
	private BuyPlaneFamilyUnit[] buttonFamily;				// 패밀리 버튼 배열
	private List<Transform> model_unit_list;						// 스크롤 항목 배열 ( Model )
	private int model_unit_height;									// 스크롤 항목 높이 ( Model )
	private int model_count;												// 패밀리 별 항공기 수
	private int company_idx;												// 선택한 항공사
	private int family_idx;													// 선택한 패밀리
	private bool is_init;

	enum REQUEST {
		EXPAND_PLANE_ORDER,
	}
	private REQUEST request_idx;

	//
	// 초기 설정
	//
	void Start() {
		// The overlay is instantiated with no parent, so it is not a child of this screen; close()
		// must destroy it separately. Its Next and Close buttons call back into OnSelectModel and
		// OnClosePlane3D.
		GameObject child_prefab = (GameObject)Resources.Load("SubView/BuyPlane/BuyPlaneOverlayVC");
		GameObject obj = Instantiate(child_prefab) as GameObject;
		buy_plane_overlay_vc = obj.GetComponent<BuyPlaneOverlay>();
		buy_plane_overlay_vc.buttonNext.onClick.AddListener(OnSelectModel);
		buy_plane_overlay_vc.buttonClose.onClick.AddListener(OnClosePlane3D);

		Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "buy_plane_" + gl.Language);
		textTitle.text = lang.getString("buy_new_airplane");

		// 리스트, 배열 생성이 우선!
		company_list = new List<int>();
		// One counter per company id, so every company id in PlaneInfo must be below 13.
		company_exist = new int[13];
		buttonFamily = new BuyPlaneFamilyUnit[Button_Num];
		family_list = new List<int>();
		model_unit_list = new List<Transform>();

		// 기존 회사가 몇개가 있는지
		for ( int i = 0; i < Global.PlaneModelNum; i++ ) {
			// A model is buyable when time_production <= TurnNum < time_prod_end, so production 10
			// and end 50 makes it listed on turns 10 through 49. The same test recurs in every
			// method below.
			if ( gl.PlaneInfo[i].time_production <= gl.TurnNum && gl.PlaneInfo[i].time_prod_end > gl.TurnNum ) {
				company_exist[gl.PlaneInfo[i].company]++;
			}
		}

		// company_list comes out in ascending id order, and that order sets the order of the
		// company scroll rows.
		for ( int i = 0; i < 13; i++ ) {
			if ( company_exist[i] > 0 ) {
				company_list.Add(i);
			}
		}
		// The tutorial uses model 0 if it is buyable now and model 15 otherwise. In that second
		// case TutorialBuyPlanePosIdx counts how many of the first 15 models belong to company 0,
		// family 3 and are buyable.
		if ( gl.TutorialOn ) {
			gl.TutorialBuyPlanePosIdx = 0;
			if ( gl.PlaneInfo[0].time_production <= gl.TurnNum && gl.PlaneInfo[0].time_prod_end > gl.TurnNum ) {
				gl.TutorialBuyPlaneIdx = 0;
			}
			else {
				gl.TutorialBuyPlaneIdx = 15;
				for ( int i = 0; i < 15; i++ ) {
					if ( gl.PlaneInfo[i].company == 0 && gl.PlaneInfo[i].family == 3
						&& gl.PlaneInfo[i].time_production <= gl.TurnNum && gl.PlaneInfo[i].time_prod_end > gl.TurnNum ) {
						gl.TutorialBuyPlanePosIdx++;
					}
				}
			}
		}

		gl.IsBuying = true;
		gl.IsRenovation = false;

		// 구입할 항공기 정보 초기화
		gl.BuyPlaneTotalCredit = 0;
		// The purchase fields are cleared before any model is chosen.
		gl.BuyPlaneCredit = 0;
		gl.BuyPlaneEngine = 0;
		gl.BuyPlaneCoating = 0;
		gl.BuyPlaneNum = 0;

		// company_idx and family_idx must be set here, before delayInit calls selectCompany, which
		// highlights and filters by them.
		initIndex();

		company_unit_list = new List<Transform>();

		// 오브젝트 높이
		company_unit_height = (int)prefabCompanyScrollUnit.GetComponent<RectTransform>().rect.height + 8;
		model_unit_height = (int)prefabModelUnit.GetComponent<RectTransform>().rect.height + 30;

		if ( gl.TutorialOn ) {
			if ( gl.TutorialIdx == 7 ) {
				SceneLoader.tutorialMgr.Next();
			}
		}

		// The views are built after a 0.01 s wait in delayInit, not in Start.
		StartCoroutine(delayInit());
	}

	//
	// 페이지 초기화
	//
	private IEnumerator delayInit() {
		yield return new WaitForSeconds(0.01f);

		// 첫 스크롤 항목 선택
		setCompanyScrollView();
		// setCompanyScrollView must have created the rows before they are laid out. Family buttons
		// and model units are likewise instantiated before selectCompany fills them.
		drawCompanyScrollView();

		// 첫 패밀리 선택
		initFamilyButton();

		// 모델 정보 갯수
		initModelScrollView();

		// 첫 항공기 선택
		selectCompany();

		// 비행기 구매 or 웹서버에 Order 요청
		gl.IsBuyPlaneFromSeatOrUpgrade = false;
		// This is cleared only after the first selectCompany has used it to keep the incoming
		// family, so later company clicks jump to that company's first family.
		gl.BuyPlaneIdx = 0;

		if ( gl.TutorialOn ) {
			SetGui.SetButtonDisable(buttonClose);
		}
	}

	/// <summary>
	/// Picks the starting pair from the tutorial model, from the model being returned to, or by
	/// scanning companies 0-12 and families 0-8 for the first named family with a buyable model. If
	/// the scan finds nothing, both stay at their previous values, which are 0 on a new screen.
	/// </summary>
	void initIndex() {
		if ( gl.TutorialOn ) {
			company_idx = gl.PlaneInfo[gl.TutorialBuyPlaneIdx].company;
			family_idx = gl.PlaneInfo[gl.TutorialBuyPlaneIdx].family;
		}
		else if ( gl.IsBuyPlaneFromSeatOrUpgrade ) {
			company_idx = gl.PlaneInfo[gl.BuyPlaneIdx].company;
			family_idx = gl.PlaneInfo[gl.BuyPlaneIdx].family;
		}
		else {
			for ( int i = 0; i < 13; i++ ) {
				for ( int j = 0; j < 9; j++ ) {
					if ( gl.PlaneFamily[i, j] != null ) {
						for ( int k = 0; k < Global.PlaneModelNum; k++ ) {
							if ( gl.PlaneInfo[k].company == i && gl.PlaneInfo[k].family == j
								&& gl.PlaneInfo[k].time_production <= gl.TurnNum && gl.PlaneInfo[k].time_prod_end > gl.TurnNum ) {
								company_idx = i;
								family_idx = j;
								return;
							}
						}
					}
				}
			}
		}
	}

	//
	// 스크롤 뷰 초기화
	//
	void setCompanyScrollView() {
		// 스크롤 뷰 아이템 생성 ( Company )
		for ( int i = 0; i < company_list.Count; i++ ) {
			// Each row is named by its company id, which OnSelectCompany and selectCompany parse
			// back. imageCompany[0] holds the normal sprite and [1] the "_dn" sprite shown when
			// selected.
			GameObject obj = Instantiate(prefabCompanyScrollUnit) as GameObject;
			obj.GetComponent<BuyPlaneCompanyUnit>().imageCompany[0].sprite = Resources.Load<Sprite>("Sprite/BuyPlane/PlaneCompany/company" + company_list[i].ToString());
			obj.GetComponent<BuyPlaneCompanyUnit>().imageCompany[1].sprite = Resources.Load<Sprite>("Sprite/BuyPlane/PlaneCompany/company" + company_list[i].ToString() + "_dn");
			obj.GetComponent<BuyPlaneCompanyUnit>().setSeleted(false);
			obj.GetComponent<Button>().onClick.AddListener(OnSelectCompany);
			obj.name = company_list[i].ToString();
			obj.transform.SetParent(rectTrCompanyScrollLayer.transform);
			obj.transform.localScale = Vector3.one;
			company_unit_list.Add(obj.transform);

			if ( gl.TutorialOn ) {
				obj.GetComponent<Button>().interactable = false;
			}
		}
	}

	void drawCompanyScrollView() {
		// 스크롤 레이어 동적 생성
		Vector2 size = rectTrCompanyScrollLayer.sizeDelta;
		// Height is the row count times the pitch, so 5 companies at 72 per row give 360. The
		// layer then shifts by minus half the growth: from 300 to 360 tall gives y = -30.
		rectTrCompanyScrollLayer.sizeDelta = new Vector2(rectTrCompanyScrollLayer.sizeDelta.x, company_list.Count * company_unit_height);
		rectTrCompanyScrollLayer.anchoredPosition = new Vector2(0, -(rectTrCompanyScrollLayer.sizeDelta.y - size.y) / 2);

		// 스크롤 항목 위치 조정
		for ( int i = 0; i < company_unit_list.Count; i++ ) {
			// Rows stack downward from y 0 at one pitch each.
			company_unit_list[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -i * company_unit_height);
		}
	}

	//
	// 스크롤 뷰 메소드
	//
	void OnSelectCompany() {
		gl.PlaySound_ClickButton();

		// The clicked button's name is the company id. Clicking the already selected company does
		// nothing.
		GameObject obj = EventSystem.current.currentSelectedGameObject;
		int now = int.Parse(obj.name);

		if ( company_idx != now ) {
			company_idx = now;

			// 선택한 항공사 갱신
			selectCompany();
		}
	}

	//
	// 선택한 항공사 갱신
	//
	void selectCompany() {

		// 선택한 항공사 갱신
		foreach ( Transform unit in company_unit_list ) {
			int now = int.Parse(unit.name);
			if ( now == company_idx ) {
				unit.GetComponent<BuyPlaneCompanyUnit>().setSeleted(true);
			}
			else {
				unit.GetComponent<BuyPlaneCompanyUnit>().setSeleted(false);
			}
		}

		// The family buttons and family_list must be rebuilt before family_list[0] is read below,
		// and that read needs at least one listed family for the company.
		updateFamilyButton();

		// Coming back from the seat or upgrade screen, or in the tutorial, the family chosen by
		// initIndex is kept. Otherwise the first listed family is chosen.
		if ( !gl.IsBuyPlaneFromSeatOrUpgrade && !gl.TutorialOn ) {
			family_idx = family_list[0];
		}

		selectFamily();
	}

	//
	// 패밀리 버튼 메소드
	//
	void initFamilyButton() {
		// Ten buttons are created once under PanelFrame and reused. They sit at x -365, stepping
		// down from y 240 by button height + 4; 40-high buttons sit at y 240, 196, 152 and so on.
		Transform frame = transform.FindChild("PanelFrame");
		int height = (int)prefabFamilyUnit.GetComponent<RectTransform>().rect.height + 4;

		for ( int i = 0; i < Button_Num; i++ ) {
			GameObject obj = Instantiate(prefabFamilyUnit) as GameObject;

			Transform tr = obj.transform;
			tr.SetParent(frame);
			tr.localPosition = new Vector3(-365, 240 - (height * i));
			tr.localScale = Vector3.one;

			tr.GetComponent<Button>().onClick.AddListener(OnSelectFamily);
			buttonFamily[i] = tr.GetComponent<BuyPlaneFamilyUnit>();

			if ( gl.TutorialOn ) {
				tr.GetComponent<Button>().interactable = false;
			}
		}
	}

	/// <summary>
	/// A named family gets a button as soon as one buyable model is found, and break stops further
	/// counting, so each family takes at most one button. With families 0-8 that is at most nine of
	/// the ten buttons; the leftover ones are hidden below.
	/// </summary>
	void updateFamilyButton() {
		family_list.Clear();

		int j = 0;
		for ( int i = 0; i < 9; i++ ) {
			if ( gl.PlaneFamily[company_idx, i] != null ) {
				for ( int k = 0; k < Global.PlaneModelNum; k++ ) {
					if ( gl.PlaneInfo[k].company == company_idx && gl.PlaneInfo[k].family == i 
						&& gl.PlaneInfo[k].time_production <= gl.TurnNum && gl.PlaneInfo[k].time_prod_end > gl.TurnNum ) {
						// The button is renamed to the family id so that clicks and selectFamily
						// can parse it back.
						string str = gl.PlaneFamily[company_idx, gl.PlaneInfo[k].family] + " Family";
						buttonFamily[j].setText(str);
						buttonFamily[j].transform.name = i.ToString();

						buttonFamily[j].gameObject.SetActive(true);
						family_list.Add(i);
						j++;
						break;
					}
				}
			}
		}
		for ( int i = j; i < Button_Num; i++ ) {
			buttonFamily[i].gameObject.SetActive(false);
		}
	}

	//
	// 패밀리 버튼 메소드
	//
	public void OnSelectFamily() {
		gl.PlaySound_ClickButton();

		// The clicked button's name holds the family id set by updateFamilyButton.
		GameObject obj = EventSystem.current.currentSelectedGameObject;
		int now = int.Parse(obj.name);

		if ( family_idx != now ) {
			family_idx = now;

			// 선택한 패밀리 갱신
			selectFamily();
		}
	}

	//
	// 선택한 패밀리 갱신
	//
	void selectFamily() {

		// 선택한 패밀리 갱신
		foreach ( BuyPlaneFamilyUnit unit in buttonFamily ) {
			// Hidden buttons are skipped because they may still carry names from an earlier
			// company.
			if ( unit.gameObject.activeSelf ) {
				int now = int.Parse(unit.transform.name);
				if ( now == family_idx ) {
					unit.setSeleted(true);
				}
				else {
					unit.setSeleted(false);
				}
			}
		}

		updateModelScrollView();
	}

	//
	//	스크롤 뷰 초기화
	//
	void initModelScrollView() {

		// Twelve cards are created once in three columns: column i % 3 moves x by one card width
		// from -290, and row i / 3 moves down by model_unit_height. So i = 4 lands in column 1 of
		// row 1.
		float width = prefabModelUnit.GetComponent<RectTransform>().rect.width;

		// 스크롤 뷰 아이템 생성 ( 전체 )
		for ( int i = 0; i < Max_Model_Num; i++ ) {
			GameObject obj = Instantiate(prefabModelUnit) as GameObject;
			BuyPlaneModelUnit frontback = obj.GetComponent<BuyPlaneModelUnit>();
			frontback.buttonFrontCost.onClick.AddListener(OnShowPlane3D);
			frontback.buttonBackCost.onClick.AddListener(OnShowPlane3D);

			obj.transform.SetParent(rectTrModelScrollLayer.transform);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(-290 + (i % 3 * width), -(i / 3 * model_unit_height), 0);
			model_unit_list.Add(obj.transform);
		}
	}

	//
	//	스크롤 뷰 갱신
	// 
	void updateModelScrollView() {

		// 스크롤 뷰 비활성화
		for ( int i = 0; i < Max_Model_Num; i++ ) {
			// Every card is hidden, then the first model_count cards are refilled. One family can
			// therefore show at most Max_Model_Num (12) models.
			model_unit_list[i].gameObject.SetActive(false);
		}

		// 스크롤 뷰 데이터 갱신
		model_count = 0;
		for ( int i = 0; i < Global.PlaneModelNum; i++ ) {
			if ( gl.PlaneInfo[i].company == company_idx && gl.PlaneInfo[i].family == family_idx
			    && gl.PlaneInfo[i].time_production <= gl.TurnNum && gl.PlaneInfo[i].time_prod_end > gl.TurnNum ) {
				// The card name becomes the PlaneInfo index, which OnShowPlane3D reads back as
				// gl.BuyPlaneIdx.
				model_unit_list[model_count].name = i.ToString();
				model_unit_list[model_count].GetComponent<BuyPlaneModelUnit>().updateUnit(i);
				model_unit_list[model_count].GetComponent<CanvasGroup>().alpha = 0;
				model_count++;
			}
		}

		// Layer 높이 조절;
		rectTrModelScrollLayer.sizeDelta = new Vector2(rectTrModelScrollLayer.sizeDelta.x, (model_count / 3 + 1) * model_unit_height);
		rectTrModelScrollLayer.localPosition = new Vector3(rectTrModelScrollLayer.localPosition.x, 0, 0);

		// Cards are switched on one every 0.12 s, with an extra 0.01 s wait only on the first
		// call, tracked by is_init.
		StartCoroutine(fadeInModelUnit());
	}

	//
	// 모델 유닛 표시
	//
	IEnumerator fadeInModelUnit() {
		if ( !is_init ) {
			is_init = true;
			yield return new WaitForSeconds(0.01f);
		}
		for ( int i = 0; i < model_count; i++ ) {
			model_unit_list[i].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.12f);
		}
	}

	//
	// 항공기 3D 보기
	//
	public void OnShowPlane3D() {
		gl.PlaySound_ClickButton();

		// The clicked cost button sits two levels below its card (button, face, card), so
		// parent.parent is the card whose name is the model index.
		GameObject obj = EventSystem.current.currentSelectedGameObject;

		// 항공기 3D 뷰
		Transform modelUnit = obj.transform.parent.parent;  // buttonFrontCost -> FrontSurface -> 모델유닛
		if ( modelUnit != null ) {
			gl.BuyPlaneIdx = int.Parse(modelUnit.name);

			framePlane3D.SetActive(true);
			buy_plane_overlay_vc.gameObject.SetActive(true);

			if ( gl.TutorialOn ) {
				if ( gl.TutorialIdx == 9 ) {
					SceneLoader.tutorialMgr.Next();
				}
			}
		}
	}

	public void OnClosePlane3D() {
		gl.PlaySound_ClosingPage();

		framePlane3D.SetActive(false);
		buy_plane_overlay_vc.gameObject.SetActive(false);
	}

	//
	// 항공기 선택 및 구매
	//
	public void OnSelectModel() {
		gl.PlaySound_ClickButton();

		int m = 0;
		for ( int i = 0; i < gl.PlaneNum[0]; i++ ) {
			if ( gl.Plane[0][i].route_idx <= 0 ) {
				m++;
			}
		}

		// Checks run in order: cash against price, then fleet size against MaxUserPlaneNum. On
		// failure a message box is shown and the screen stays open.
		if ( gl.CompanyCash[0] < gl.PlaneInfo[gl.BuyPlaneIdx].price ) {
			this.showMessageBox(2, 44);
			return;
		}
		if ( gl.PlaneNum[0] >= Global.MaxUserPlaneNum ) {
			gl.MessageAdd = Global.MaxUserPlaneNum.ToString();
			this.showMessageBox(2, 73);
			return;
		}


		// classnum 0 marks a cargo model, which opens UpgradePlaneVC; passenger models open
		// SeatConfigurationVC. IsCargo must be set before setInitialPlaneConfiguration reads it.
		gl.IsCargo = gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 0 ? 1 : 0;
		setInitialPlaneConfiguration();

		GameObject child_prefab = gl.IsCargo == 0 ?
			(GameObject)Resources.Load("SubView/BuyPlane/SeatConfigurationVC") :
			(GameObject)Resources.Load("SubView/BuyPlane/UpgradePlaneVC");

		if ( gl.IsCargo == 0 && gl.TutorialOn ) {
			if ( gl.TutorialIdx == 10 ) {
				SceneLoader.tutorialMgr.Next();
			}
		}

		Instantiate(child_prefab);

		// The next screen is already created, so closing destroys only this screen and its
		// overlay, and IsBuying stays true, unlike in OnClose.
		close();
	}

	//
	// 항공기 세팅 초기화
	//
	void setInitialPlaneConfiguration() {
		gl.BuyPlanePrice = gl.PlaneInfo[gl.BuyPlaneIdx].price;
		// Example: preference 0.5 on turn 120 gives 500 / (10 + 40) = 10.
		gl.BuyPlaneSatisfaction = (gl.PlaneInfo[gl.BuyPlaneIdx].preference * 1000) / ((float)gl.TurnNum / 12 + 40);

		if ( gl.IsCargo == 0 ) {
			string[] seatClass = new string[] { "E", "B", "F" };
			for ( int i = 0; i < 3; i++ ) {
				// Saved layouts are read per model index and class E, B or F, under keys like
				// SeatNum_3_E. A missing key reads as 0.
				string key_seatNum = string.Format("SeatNum_{0}_{1}", gl.BuyPlaneIdx, seatClass[i]);
				string key_seatPitch = string.Format("SeatPitch_{0}_{1}", gl.BuyPlaneIdx, seatClass[i]);
				string key_seatClassif = string.Format("SeatClassify_{0}_{1}", gl.BuyPlaneIdx, seatClass[i]);
				gl.BuyPlaneSeatNum[i] = PlayerPrefs.GetInt(key_seatNum, 0);
				gl.BuyPlanePitch[i] = PlayerPrefs.GetInt(key_seatPitch, 0);
				gl.BuyPlaneSeat[i] = PlayerPrefs.GetInt(key_seatClassif, 0);
			}

			// All three counts at 0 means no saved layout, so defaults are split from max_payload.
			// With payload 200, classnum 3 and SeatRatio 2 and 4 this gives 140, 200*0.2/2 = 20
			// and 200*0.1/4 = 5.
			if ( gl.BuyPlaneSeatNum[0] == 0 && gl.BuyPlaneSeatNum[1] == 0 && gl.BuyPlaneSeatNum[2] == 0 ) {
				if ( gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 1 ) { // Economy
					gl.BuyPlaneSeatNum[0] = gl.PlaneInfo[gl.BuyPlaneIdx].max_payload;
					gl.BuyPlaneSeatNum[1] = 0;
					gl.BuyPlaneSeatNum[2] = 0;
				}
				else if ( gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 2 ) { // E/B
					gl.BuyPlaneSeatNum[0] = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.8f);
					gl.BuyPlaneSeatNum[1] = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.2f / gl.SeatRatio[1]);
					gl.BuyPlaneSeatNum[2] = 0;
				}
				else if ( gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 3 ) { // E/B/F
					gl.BuyPlaneSeatNum[0] = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.7f);
					gl.BuyPlaneSeatNum[1] = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.2f / gl.SeatRatio[1]);
					gl.BuyPlaneSeatNum[2] = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.1f / gl.SeatRatio[2]);
				}

				for ( int i = 0; i < 3; i++ ) {
					// Default pitch is 120% of the minimum, truncated, so a minimum of 31 gives
					// 37.
					gl.BuyPlanePitch[i] = (int)(gl.MinSeatPitch[i] * 1.2f);
					gl.BuyPlaneSeat[i] = 0;
				}

				// 좌석 클래스 초기화
				for ( int i = 0; i < 3; i++ ) {
					gl.BuyPlaneSeatType[i] = 0;
					for ( int j = 0; j < 4; j++ ) {
						gl.BuyPlaneSeatOption[i, j] = false;
					}
				}
			}

			else {
				// 좌석 클래스 저장값에서 불러오기
				for ( int i = 0; i < 3; i++ ) {
					// The saved value packs the seat type in its low three bits (value mod 8) and
					// options 0-3 in the bits worth 8, 16, 32 and 64. For example 42 = 32 + 8 + 2
					// gives type 2 with options 0 and 2 on.
					gl.BuyPlaneSeatType[i] = (int)(gl.BuyPlaneSeat[i] % (Mathf.Pow(2.0f, 3)));
					gl.BuyPlaneSeatOption[i, 3] = (gl.BuyPlaneSeat[i] / 64) == 0 ? false : true;
					gl.BuyPlaneSeatOption[i, 2] = (gl.BuyPlaneSeat[i] % 64 / 32) == 0 ? false : true;
					gl.BuyPlaneSeatOption[i, 1] = (gl.BuyPlaneSeat[i] % 64 % 32 / 16) == 0 ? false : true;
					gl.BuyPlaneSeatOption[i, 0] = (gl.BuyPlaneSeat[i] % 64 % 32 % 16 / 8) == 0 ? false : true;
				}

				// 같은 항공기 모델이어도 시간에 따라 limit_seat_year와 nowPlaneIdx 변경
				int limit_seat_year = 0;
				// The year is 1960 + TurnNum / 12, reusing Max_Model_Num as 12. Turn 300 gives
				// 1985, so limit_seat_year is 2 and nowPlaneIdx is 3. From 1990 on the limit is 4,
				// which clears no options.
				int nowPlaneIdx = 1;
				if ( (1960 + gl.TurnNum / Max_Model_Num) < 1970 ) {
					limit_seat_year = 0;
					nowPlaneIdx = 1;
				}
				else if ( (1960 + gl.TurnNum / Max_Model_Num) >= 1970 && (1960 + gl.TurnNum / Max_Model_Num) < 1980 ) {
					limit_seat_year = 1;
					nowPlaneIdx = 2;
				}
				else if ( (1960 + gl.TurnNum / Max_Model_Num) >= 1980 && (1960 + gl.TurnNum / Max_Model_Num) < 1990 ) {
					limit_seat_year = 2;
					nowPlaneIdx = 3;
				}
				else if ( (1960 + gl.TurnNum / Max_Model_Num) >= 1990 ) {
					limit_seat_year = 4;
					if ( (1960 + gl.TurnNum / Max_Model_Num) < 2000 ) {
						nowPlaneIdx = 4;
					}
					else {
						nowPlaneIdx = 5;
					}
				}
				// A saved type above nowPlaneIdx - 1 is lowered to it, and every option at or
				// above limit_seat_year is switched off.
				for ( int i = 0; i < 3; i++ ) {
					if ( gl.BuyPlaneSeatType[i] > nowPlaneIdx - 1 ) {
						gl.BuyPlaneSeatType[i] = nowPlaneIdx - 1;
					}
					for ( int j = limit_seat_year; j < 4; j++ ) {
						gl.BuyPlaneSeatOption[i, j] = false;
					}
				}
			}
		}
	}

	//
	// 버튼 메소드
	//
	public void OnClose() {
		// The tutorial blocks closing, and this is the only path that clears IsBuying.
		if ( gl.TutorialOn ) {
			return;
		}

		gl.PlaySound_ClosingPage();

		gl.IsBuying = false;
		close();
	}

	void close() {
		// Both objects are destroyed because the overlay lives outside this screen's hierarchy.
		Destroy(buy_plane_overlay_vc.gameObject);
		Destroy(gameObject);
	}

	public void OnHelp() {
		gl.PlaySound_HelpButton();

		gl.HelpNum = 7;

		GameObject child_prefab = (GameObject)Resources.Load("SubView/HelpVC");
		Instantiate(child_prefab);
	}

	protected override void closeMessageYes() {
		base.closeMessageYes();
	}
}
