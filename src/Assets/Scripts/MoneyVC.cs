/*
 * Drives the top status bar that shows the current company's name, logo, cash and company value,
 * and opens the rank, news, alarm, option, save/load and logout views from its buttons. Start
 * registers the component with SceneLoader, freezes buttons for tutorial or end-of-turn states,
 * and snaps the display to the values in gl. Later, UpdateMoneyVC compares gl against the shown
 * values and starts the update coroutine, which moves the cash and value texts toward their
 * targets in 20 steps. ChangeMoneyVCLayout swaps between the layout for company index 0 and the
 * layout for any other company. The option group slides open and closed through OnTouchOption or
 * snaps shut through CloseDirectOptionGroup, and is_option_show tracks its state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoneyVC : BaseObject
{
	public GameObject money_vc2;

	public RectTransform[] money_bar;
	public RectTransform option_group;
	public RectTransform[] option_group_move_point;
	public Sprite[] sprite_option;
	public Button button_option;

	public Image user_logo;
	public Text user_name;
	public Text cash;
	public Text value;
	public Text date;
	public Text TurnOverTime;

	public Text other_company_rank;
	public Text other_company_route_num;
	public Text other_company_passenger;
	public Text other_company_cargo;

	public Button[] money_vc_button;
	public Button other_company_notify_button;

	public Animator[] MoneyVCAnimator;

	public Image newNewsBadge;
	public Text newNewsCount;
	public Image newAlarmBadge;
	public Text newAlarmCount;

	/// <summary>
	/// Values currently shown on screen; the update coroutine moves them step by step toward the gl
	/// values.
	/// </summary>
	private long past_cash;
	private long past_value;
	private int past_credit;
	/// <summary>
	/// Amount added or removed per frame while animating, computed in UpdateMoneyVC.
	/// </summary>
	private long cash_change_speed;
	private long value_change_speed;
	private int credit_change_speed;
	private bool is_cash_change = false;
	private bool is_value_change = false;
	private bool is_credit_change = false;
	private bool is_option_show = false;
	/// <summary>
	/// Number of steps a change is spread over; changes smaller than this animate one unit per
	/// frame.
	/// </summary>
	private long vc_change_frame = 20;

	public bool isOptionShow { get { return is_option_show; } }

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start()
	{
		// Registered before the gl check, so SceneLoader can reach this bar even when gl is
		// missing.
		SceneLoader.MoneyVCmgr = this;
		if(gl==null){
			return;
		}

		// 버튼 비활성화
		if (gl != null)
		{
			if (gl.TutorialOn)
			{
				// 튜토리얼 중일 경우
				FreezeAllButton(true);
			}
			else if (gl.IsEndTurn)
			{
				// 결산 보고서대응
				FreezeButtonForEnding();
			}
		}

		// 회사정보 갱신
		UpdateCompanyInfo();

		// MoneyVC 갱신
		DirectUpdateMoneyVC();

		// 새로운 메시지 개수 업데이트
		UpdateNewNewsMark();

		// 새로운 밀린업무 개수 업데이트
		UpdateNewAlarmMark();
	}

	/// <summary>
	/// Runs one step per frame until cash, value and credit all match gl. Each step is clamped so
	/// the shown number never passes its target. Credit is copied over in one step with no
	/// animation.
	/// </summary>
	IEnumerator update()
	{
		while (true)
		{
			if (gl == null) { break; }

			// cash
			if (is_cash_change)
			{
				if (gl.CompanyCash[0] > past_cash)
				{
					past_cash += cash_change_speed;
					if (gl.CompanyCash[0] < past_cash) { past_cash = gl.CompanyCash[0]; }
					cash.text = Currency.currencyL(past_cash);
				}
				else if (gl.CompanyCash[0] < past_cash)
				{
					past_cash -= cash_change_speed;
					if (gl.CompanyCash[0] > past_cash) { past_cash = gl.CompanyCash[0]; }
					cash.text = Currency.currencyL(past_cash);
				}
				else
				{
					cash.text = Currency.currencyL(past_cash);
					is_cash_change = false;
				}
			}

			// value
			if (is_value_change)
			{
				if (gl.CompanyValue[0] > past_value)
				{
					past_value += value_change_speed;
					if (gl.CompanyValue[0] < past_value) { past_value = gl.CompanyValue[0]; }
					value.text = Currency.currencyL(past_value);
				}
				else if (gl.CompanyValue[0] < past_value)
				{
					past_value -= value_change_speed;
					if (gl.CompanyValue[0] > past_value) { past_value = gl.CompanyValue[0]; }
					value.text = Currency.currencyL(past_value);
				}
				else
				{
					value.text = Currency.currencyL(past_value);
					is_value_change = false;
				}
			}

			// credit
			if (is_credit_change)
			{
				past_credit = gl.Credit;
				is_credit_change = false;
			}

			yield return null;
			// Checked after the yield, so the frame that writes the final text still completes
			// before the loop ends.
			if (!is_cash_change && !is_value_change && !is_credit_change) { break; }
		}
	}

	/// <summary>
	/// Shows the gl values at once with no animation and resets the past_* baselines, so a
	/// following UpdateMoneyVC call finds nothing to animate.
	/// </summary>
	public void DirectUpdateMoneyVC()
	{
		if (gl == null) { return; }
		cash.text = Currency.currencyL(gl.CompanyCash[0]);
		value.text = Currency.currencyL(gl.CompanyValue[0]);

		past_cash = gl.CompanyCash[0];
		past_value = gl.CompanyValue[0];
		past_credit = gl.Credit;
	}

	// MoneyVC 갱신
	public void UpdateMoneyVC()
	{
		// 갱신 요소가 있는지 체크
		if (gl == null) { return; }
		if (gl.CompanyCash[0] != past_cash)
		{
			is_cash_change = true;
			// Integer division, then absolute value. Example: cash going from 1000 to 1500 gives
			// 500 / 20 = 25 per frame, reaching the target in 20 frames.
			cash_change_speed = (long)Mathf.Abs((gl.CompanyCash[0] - past_cash) / vc_change_frame);
			// A difference under 20 divides to 0, so the step is raised to 1. A change of 7 then
			// takes 7 frames.
			if (cash_change_speed == 0) { cash_change_speed = 1; }
		}
		if (gl.CompanyValue[0] != past_value)
		{
			is_value_change = true;
			value_change_speed = (long)Mathf.Abs((gl.CompanyValue[0] - past_value) / vc_change_frame);
			if (value_change_speed == 0) { value_change_speed = 1; }
		}
		if (gl.Credit != past_credit)
		{
			is_credit_change = true;
			credit_change_speed = (int)Mathf.Abs((gl.Credit - past_credit) / vc_change_frame);
			if (credit_change_speed == 0) { credit_change_speed = 1; }
		}

		if (is_cash_change || is_value_change || is_credit_change)
		{
			// A new coroutine starts on every call that finds a change.
			StartCoroutine(update());
		}
	}

	public void UpdateUserClass()
	{
		if (gl == null) { return; }
    }

	public void UpdateCompanyInfo()
	{
		if (gl == null) { return; }
		// Name and logo both come from the entry at gl.CompanyIndex; the logo sprite is loaded by
		// index from Resources.
		user_name.text = gl.CompanyName[gl.CompanyIndex];
		user_logo.sprite = Resources.Load<Sprite>(string.Format("Sprite/Logo/logo_{0}", gl.CompanyLogoIndex[gl.CompanyIndex]));
	}

	// 새로운 메시지 업데이트 마크
	private void UpdateNewNewsMark()
	{
		if (gl == null) { return; }
	}

	// 밀린 업무(알림) 업데이트 마크
	public void UpdateNewAlarmMark()
	{
		if (gl == null) { return; }
		if (gl.IsNewAlarm)
		{
			newAlarmBadge.gameObject.SetActive(true);
			newAlarmCount.gameObject.SetActive(true);
			// The badge shows a fixed "N" text instead of a count.
			newAlarmCount.text = "N";
		}
		else
		{
			newAlarmBadge.gameObject.SetActive(false);
			newAlarmCount.gameObject.SetActive(false);
		}
	}

	// 버튼 비활성화 - 튜토리얼
	public void FreezeAllButton(bool freeze)
	{
		// Starts at 1, so money_vc_button[0] stays enabled during the freeze.
		for (int i = 1; i < money_vc_button.Length; i++)
		{
			// A button is enabled when freeze is false and disabled when it is true.
			SetGui.SetButton(money_vc_button[i], freeze == false);
		}

		SetGui.SetButton(button_option, freeze == false);
	}

	// 버튼 비활성화 - 결산 보고서
	public void FreezeButtonForEnding()
	{
	}

	// MoneyVC 레이아웃 변경
	public void ChangeMoneyVCLayout()
	{
		if (gl == null) { return; }
		// Index 0 gets the cash layout. Any other index hides cash, moves the value text left and
		// fills in the route, passenger, cargo and rank fields from that company's entry.
		if (gl.CompanyIndex == 0)
		{
			// 젠 전용 MoneyVC
			money_bar[0].gameObject.SetActive(true);
			money_bar[1].gameObject.SetActive(false);
			money_vc2.SetActive(true);
			cash.gameObject.SetActive(true);
			value.rectTransform.anchoredPosition = new Vector2(582, -25);

			other_company_rank.gameObject.SetActive(false);
			other_company_route_num.gameObject.SetActive(false);
			other_company_passenger.gameObject.SetActive(false);
			other_company_cargo.gameObject.SetActive(false);

			// Snaps cash and value back to company 0 here, because the other branch writes another
			// company's value into the same text.
			DirectUpdateMoneyVC();
			UpdateCompanyInfo();
		}
		else
		{
			// 타사 전용 MoneyVC
			money_bar[0].gameObject.SetActive(false);
			money_bar[1].gameObject.SetActive(true);
			money_vc2.SetActive(false);
			cash.gameObject.SetActive(false);
			value.rectTransform.anchoredPosition = new Vector2(401, -25);

			other_company_rank.gameObject.SetActive(true);
			other_company_route_num.gameObject.SetActive(true);
			other_company_passenger.gameObject.SetActive(true);
			other_company_cargo.gameObject.SetActive(true);

			UpdateCompanyInfo();
			other_company_route_num.text = gl.RouteNum[gl.CompanyIndex].ToString();
			other_company_passenger.text = Currency.currency(gl.User[gl.CompanyIndex].passenger_num);
			other_company_cargo.text = Currency.currency(gl.User[gl.CompanyIndex].cargo_ton);
			value.text = Currency.currencyL(gl.CompanyValue[gl.CompanyIndex]);
			other_company_rank.text = gl.User[gl.CompanyIndex].my_rank[0].ToString();
		}

	}

	// 크레딧 클릭
	public void OnTouchCredit()
	{
		if (gl != null)
		{
			gl.PlaySound_OpeningPage();
		}
		LoadInAppVC();
	}

	// 버튼 클릭
	public void OnTouchButton(int idx)
	{
		// idx picks both the animator to trigger and the view to open: 0 rank, 1 news, anything
		// else alarm.
		MoneyVCAnimator[idx].SetTrigger("Startle");

		if (gl != null)
		{
			gl.PlaySound_OpeningPage();
		}

		switch (idx)
		{
			case 0: // 순위
				if (gl != null) { gl.PauseMusic(); }
				Instantiate(Resources.Load<GameObject>("SubView/RankVC"));
				break;
			case 1: // newNews
				Instantiate(Resources.Load<GameObject>("SubView/NewsVC"));
				break;
			default: // Alarm
				// The alarm view is parented under the main scene, so the airport view is closed
				// and the main scene is shown first when it is inactive.
				if (!SceneLoader.GameMainScene.gameObject.activeSelf)
				{
					gl.IsAirportSubView = false;
					gl.IsAirportView = false;
					SceneLoader.AirportScene.SetAirportObject(false);
					SceneLoader.GameMainScene.SetGameMainObject(true, true);
				}
				GameObject go = Instantiate(Resources.Load<GameObject>("SubView/Alarm/AlarmVC"));
				go.transform.SetParent(SceneLoader.GameMainScene.transform);
				break;
		}
	}

	// 옵션 클릭
	public void OnTouchOption()
	{
		if (gl != null)
		{
			gl.PlaySound_OptionMenu();
		}

		SpriteState spriteState;
		spriteState = new SpriteState();
		// The flag still holds the old state here. An open group moves to point 0 with sprite 0,
		// and a closed group moves to point 1 with sprite 1. The flag is flipped after the tween
		// starts.
		if (is_option_show)
		{
			// up
			spriteState.highlightedSprite = sprite_option[0];
			spriteState.pressedSprite = sprite_option[0];
			button_option.image.sprite = sprite_option[0];
			float down_point = option_group_move_point[0].position.x;
			iTween.MoveTo(option_group.gameObject, iTween.Hash("x", down_point, "time", 0.2f, "easetype", "Linear", "islocal", false));
		}
		else
		{
			// down
			spriteState.highlightedSprite = sprite_option[1];
			spriteState.pressedSprite = sprite_option[0];
			button_option.image.sprite = sprite_option[1];
			float up_point = option_group_move_point[1].position.x;
			iTween.MoveTo(option_group.gameObject, iTween.Hash("x", up_point, "time", 0.2f, "easetype", "Linear", "islocal", false));
		}
		button_option.spriteState = spriteState;
		is_option_show = !is_option_show;
	}

	// 버튼 그룹 강제로 닫기
	public void CloseDirectOptionGroup()
	{
		SpriteState spriteState;
		spriteState = new SpriteState();
		// up
		spriteState.highlightedSprite = sprite_option[0];
		spriteState.pressedSprite = sprite_option[0];
		button_option.image.sprite = sprite_option[0];
		option_group.position = option_group_move_point[0].position;
		button_option.spriteState = spriteState;
		is_option_show = false;
	}

	// 옵션 아이템 클릭
	public void OnTouchOptionMenuItem(int idx)
	{
		GameObject go = null;
		switch (idx)
		{
			case 0: // 환경설정
				if (gl != null)
				{
					gl.PlaySound_OpeningPage();
				}
				go = Resources.Load<GameObject>("SubView/Option/OptionVC");
				Instantiate(go);
				break;
			case 1: // 사용자정보
				if (gl != null)
				{
					gl.PlaySound_OpeningPage();
				}
				go = Resources.Load<GameObject>("SubView/Option/UserInfomationVC");
				Instantiate(go);
				break;
			case 2: // 언어설정
				if (gl != null)
				{
					gl.PlaySound_OpeningPage();
				}
				go = Resources.Load<GameObject>("SubView/Option/SelectLanguageVC");
				Instantiate(go);
				break;
			case 3: // 저장하기
				if (gl != null)
				{
					gl.PlaySound_OpeningPage();
					// Save and load open the same SaveLoadVC, and gl.SaveLoad (0 save, 1 load)
					// tells it which mode to use. It is set before the view is instantiated.
					gl.SaveLoad = 0;
				}
				go = Resources.Load<GameObject>("SubView/Misc/SaveLoadVC");
				Instantiate(go);
				break;
			case 4: // 불러오기
				if (gl != null)
				{
					gl.PlaySound_OpeningPage();
					gl.SaveLoad = 1;
				}
				go = Resources.Load<GameObject>("SubView/Misc/SaveLoadVC");
				Instantiate(go);
				break;
			default: // 로그아웃
				// The 180 passed here is the message index that closeMessageYes checks to run the
				// logout.
				showMessageBox(3, 180);
				break;
			}
	}

	/// <summary>
	/// Acts only on confirmation of message 180. It saves slot 6 and reinitialises data before
	/// leaving, then goes through GameManager if one is tagged and otherwise loads the Title scene.
	/// </summary>
	protected override void closeMessageYes()
	{
		base.closeMessageYes();
		if (gl.MessageIndex == 180)
		{ // 로그아웃
			// 로그아웃 처리
			gl.LogoutReason = 3;
			TextFileMgr.SaveGameSlot(6);
			gl.DataReInit();
			GameObject go = GameObject.FindGameObjectWithTag("GameManager");
			if (go == null)
			{
				Application.LoadLevel("Title");
			}
			else
			{
				GameManager gm = (GameManager)go.GetComponent<GameManager>();
				gm.logOut();
			}
		}
	}

	// 다른 회사에 메시지 보내기
	public void OnTouchOtherCompanyNotify()
	{
		if (gl == null) { return; }
		GameObject go = Instantiate(Resources.Load<GameObject>("SubView/Message/SendMessageVC"));
		string[] message_data = { "admin", 0.ToString() };
		((SendMessageVC)go.GetComponent<SendMessageVC>()).IsFromOtherCompany = true;
		go.SendMessage("SetMessageInfo", message_data);
	}

	/// <summary>
	/// Starting the coroutine by name lets StopCoroutine("SlideUI") stop it.
	/// </summary>
	public void StartSlideUICoroutine(int direction)
	{
		StartCoroutine("SlideUI",direction);
	}

	IEnumerator SlideUI(int direction) {
		yield return new AsyncOperation();

		int up_count = 0;
		// Each of 20 frames shifts every direct child of this bar and of money_vc2 by direction *
		// 4 units. With direction 1 they rise 80 units, and with -1 they drop 80.
		while (up_count < 20)
		{
			yield return null;
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					RectTransform rt = transform.GetChild(i).GetComponent<RectTransform>();
					rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + (direction * 4));
				}
			}
			{
				for (int i = 0; i < money_vc2.transform.childCount; i++)
				{
					RectTransform rt = money_vc2.transform.GetChild(i).GetComponent<RectTransform>();
					if(rt!=null){
						rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + (direction * 4));
					}
				}
			}
			up_count += 1;
		}
	}

}
