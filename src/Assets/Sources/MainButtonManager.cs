/*
 * Drives the main in-game button bar: it opens sub-views from menu buttons, toggles slide-out
 * button groups, switches between the player's company and another company's view, and changes the
 * map display (route category, other routes, zoom steps). Global state comes from the inherited gl
 * object, which may be null. Several actions first show a message box; the inherited
 * closeMessageYes then dispatches on gl.MessageIndex. Server actions set request_idx before
 * calling RequestToServer, so ResponseFromServer can tell which request a reply belongs to. Start
 * registers the instance as SceneLoader.MainButtonMgr so other managers can call its Update
 * methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Threading;
using TGLib.Protocol;
using FullVersion;
using Etc.Classes.Lang;

public class MainButtonManager : NetworkObject
{
	/// <summary>
	/// Background thread handle; NextTimePass aborts it after closing the loading view.
	/// </summary>
	private Thread test = null;
	private bool timepass_done = false;
	private bool timepass_running = false;
	/// <summary>
	/// Loading overlay instance; loadLoadingVC creates it only when none exists, and closeLoadingVC
	/// destroys it and clears the field.
	/// </summary>
	private GameObject loading_vc = null;

	/// <summary>
	/// Values are the idx arguments OnTouchButton compares against, so HUMAN is 0 and TURN_OVER is
	/// 15; they are not indexes into main_button.
	/// </summary>
	private enum MENU_IDX
	{
		HUMAN, 
		INVESTMENT, 
		AIRPORT, 
		USER_AIRPORT, 
		ROUTE, 
		PLANE_LIST, 
		ALLIANCE_LIST, 
		ALLIANCE_MANAGE, 
		REPORT, 
		QUEST, 
		InApp, 
		BUY_PLANE, 
		LEASE_PLANE, 
		USED_PLANE, 
		MNA, 
		TURN_OVER, 
	}

	public Button[] main_button;
	public Image[] main_button_image;
	public Text[] main_button_text;
	public Text[] buy_plane_button_text;
	public RectTransform[] main_group;
	public Image quest_badge;
	public RectTransform main_menu;
	public RectTransform search_menu;
	public RectTransform left_bottom_group;
	/// <summary>
	/// Parallel to main_group: true while that group is open. OnTouchGroup flips it after playing
	/// the show or close trigger.
	/// </summary>
	public bool[] main_group_show;
	public Sprite[] sprite_change_company;
	public Sprite[] sprite_line_category;
	public Sprite[] sprite_show_other_route;
	public Button button_change_company;
	public Button button_zoom_out;
	public Button button_line_category;
	public Button button_show_other_route;
	public Button withdraw_button;
	public Button landing_simulation_button;
	public Text landing_simulation_button_text;
	public Text textYear;
	public Text textMonth;

	Lang lang;
	private GameObject other_company_airplane_painting_vc = null;
	/// <summary>
	/// Passed back to OnTouchButton once competitor detail is allowed. At its initial value of -2
	/// no menu branch matches, so that call only closes open groups.
	/// </summary>
	private int selected_menu_idx = -2;

	private enum REQUEST
	{
		ALLOW_COMPETITOR_DETAIL, 
		WITHDRAW_CHANNEL, 
		LANDING_START
	}

	/// <summary>
	/// Set just before each request so ResponseFromServer and Response know which reply they are
	/// handling.
	/// </summary>
	private REQUEST request_idx;

	public GameObject otherCompanyAirplanePaintingVC
	{
		set
		{
			other_company_airplane_painting_vc = value;
		}
	}

	//===========================================
	// Mono
	//===========================================
	void Start()
	{
		// Registered before the null check on gl, so other managers can reach this instance even
		// when gl is null.
		SceneLoader.MainButtonMgr = this;
		
		if (gl != null)
		{
			// ShowCargoRoute is used directly as a sprite index, so sprite_line_category needs at
			// least three entries (OnTouchRouteCategory cycles 0 to 2).
			button_line_category.image.sprite = sprite_line_category[gl.ShowCargoRoute];
			
			if (gl.ShowOtherRoute)
				button_show_other_route.image.sprite = sprite_show_other_route[0];
			else
				button_show_other_route.image.sprite = sprite_show_other_route[1];
			
			UpdateNewQuestMark();
			UpdateLandingSimulationText();
			UpdateMenuText();
			UpdateDate();
			
			// Tutorial mode locks every button; otherwise an ended game locks only the subset
			// chosen in FreezeButtonForEnding.
			if (gl.TutorialOn)
				FreezeAllButton(true);
			else if (gl.IsEndTurn)
				FreezeButtonForEnding();
		}
	}

	private void NextTimePass()
	{
		closeLoadingVC();
		test.Abort();
	}

	private void closeLoadingVC()
	{
		if (loading_vc != null)
		{
			Destroy(loading_vc);
			loading_vc = null;
		}
	}

	public void UpdateDate()
	{
		// Each turn is one month counted from the start year. For example, TurnNum 25 gives year
		// 1960 + 2 = 1962 and month 25 % 12 + 1 = 2.
		textYear.text = string.Format("{0}", 1960 + (int)(gl.TurnNum / 12));
		textMonth.text = string.Format("{0}", gl.TurnNum % 12 + 1);
	}

	public void UpdateNewQuestMark()
	{
		if (gl == null) return;
		quest_badge.gameObject.SetActive(gl.IsNewQuestComplete);
	}

	public void UpdateLandingSimulationText()
	{
		if (gl == null) return;
		if (gl.User[0].landing_trial > 0)
		{
			landing_simulation_button.gameObject.SetActive(true);
			landing_simulation_button_text.text = gl.User[0].landing_trial.ToString();
		}
		else
			landing_simulation_button.gameObject.SetActive(false);
	}

	public void UpdateMenuText()
	{
		if (gl == null) return;
		// Reloads the string table for the current gl.Language, so calling this again after a
		// language change relabels the buttons.
		lang = new Lang("language", string.Format("mainbutton_{0}", gl.Language));

		main_button_text[0].text = lang.getString("invest");
		main_button_text[1].text = lang.getString("airport");
		main_button_text[2].text = lang.getString("route");
		main_button_text[3].text = lang.getString("inventory");
		// Index 4 of main_button_text gets no label here.
		main_button_text[5].text = lang.getString("report");
		main_button_text[6].text = lang.getString("quest");
		main_button_text[7].text = lang.getString("in_app");
		main_button_text[8].text = lang.getString("buy_plane");
		buy_plane_button_text[0].text = lang.getString("new");
		buy_plane_button_text[1].text = lang.getString("lease");
	}

	/// <summary>
	/// freeze true disables, false re-enables. The landing simulation button is shown only when
	/// unfreezing and the player still has landing trials left.
	/// </summary>
	public void FreezeAllButton(bool freeze)
	{
		for (int i = 0; i < main_button.Length; i++)
		{
			if (main_button[i] != null)
				SetGui.SetButton(main_button[i], !freeze);
		}

		for (int i = 0; i < buy_plane_button_text.Length; i++)
		{
			// These labels sit under their buttons, so each Button is found through its parent.
			SetGui.SetButton(buy_plane_button_text[i].GetComponentInParent<Button>(), !freeze);
		}

		SetGui.SetButton(button_zoom_out, !freeze);
		SetGui.SetButton(button_line_category, !freeze);
		SetGui.SetButton(button_show_other_route, !freeze);
		landing_simulation_button.gameObject.SetActive( !freeze );

		// Runs after the SetActive above so that zero trials hides the button even on unfreeze.
		if (gl != null && gl.User[0].landing_trial <= 0)
			landing_simulation_button.gameObject.SetActive( false );
	}

	public void FreezeButtonForEnding()
	{
		SetGui.SetButton(main_button[0], false);
		SetGui.SetButton(main_button[6], false);
		SetGui.SetButton(main_button[7], false);
		SetGui.SetButton(main_button[8], false);
		SetGui.SetButton(main_button[9], false);
		landing_simulation_button.gameObject.SetActive( false );
	}

	//===========================================
	// 버튼이벤트
	//===========================================
	public void OnTouchButton(int idx)
	{
		// Each branch opens one sub-view prefab from Resources. Whatever branch runs, including
		// none for an unknown idx, the loop at the end closes every open button group.
		if (idx == (int)MENU_IDX.HUMAN)
		{
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			Instantiate(Resources.Load<GameObject>("SubView/Investment/HumanVC"));
		}
		else if (idx == (int)MENU_IDX.INVESTMENT)
		{
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			Instantiate(Resources.Load<GameObject>("SubView/Investment/InvestmentVC"));
		}
		else if (idx == (int)MENU_IDX.AIRPORT)
		{
			// The airport list is parented under the main game scene rather than left at the root,
			// unlike most other views here.
			if (gl != null)
				gl.IsMapView = false;
			
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			GameObject go;
			go = (GameObject) Instantiate(Resources.Load("SubView/AirportListVC"));
			
			go.transform.SetParent(SceneLoader.GameMainScene.transform);
			go = null;
		}
		else if (idx == (int)MENU_IDX.USER_AIRPORT)
		{
			if (gl != null)
				gl.IsMapView = false;
			
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			GameObject go = (GameObject) Instantiate(Resources.Load("SubView/UserAirportListVC"));
			go.transform.SetParent(SceneLoader.GameMainScene.transform);
			go = null;
		}
		else if (idx == (int)MENU_IDX.ROUTE)
		{
			// Plays the button's Startle animation on its parent before opening the list.
			main_button[2].transform.parent.GetComponent<Animator>().SetTrigger("Startle");

			if (gl == null)
			{
				Instantiate(Resources.Load<GameObject>("SubView/RouteListVC"));
			}
			else
			{
				if (gl != null)
					gl.PlaySound_OpeningPage();

				gl.IsRouteListFromAirport = false;
				Instantiate(Resources.Load<GameObject>("SubView/RouteListVC"));
			}
		}
		else if (idx == (int)MENU_IDX.PLANE_LIST)
		{
			main_button[3].transform.parent.GetComponent<Animator>().SetTrigger("Startle");

			if (gl == null)
			{
				Instantiate(Resources.Load<GameObject>("SubView/PlaneListVC"));
			}
			else
			{
				if (gl != null)
					gl.PlaySound_OpeningPage();

				Instantiate(Resources.Load<GameObject>("SubView/PlaneListVC"));
			}
		}
		else if (idx == (int)MENU_IDX.REPORT)
		{
			main_button[5].transform.parent.GetComponent<Animator>().SetTrigger("Startle");
			
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			Instantiate(Resources.Load<GameObject>("SubView/Report/ReportVC"));
		}
		else if (idx == (int)MENU_IDX.QUEST)
		{
			// Quest menu
			main_button[6].transform.parent.GetComponent<Animator>().SetTrigger("Startle");
			
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			Instantiate(Resources.Load<GameObject>("SubView/QuestVC"));
		}
		///////////////////////////// In App Button
		else if (idx == (int)MENU_IDX.InApp)
		{
			main_button[7].transform.parent.GetComponent<Animator>().SetTrigger("Startle");

			if (gl != null)
				gl.PlaySound_OpeningPage();

			// Any FullVersion value other than 1 shows message 207 instead of opening the in-app
			// view.
			if (gl.FullVersion != 1)
				showMessageBox(2, 207);
			else
				Instantiate(Resources.Load<GameObject>("SubView/InApp/InAppVC"));
		}
		/////////////////////////// BuyPlane
		else if (idx == (int)MENU_IDX.BUY_PLANE)
		{
			gl.IsBuyPlaneFromSeatOrUpgrade = false;

			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			Instantiate(Resources.Load<GameObject>("SubView/BuyPlane/BuyPlaneVC"));
		}
		/////////////////////////// LeasePlane
		else if (idx == (int)MENU_IDX.LEASE_PLANE)
		{
			gl.IsBuyPlaneFromSeatOrUpgrade = false;

			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			Instantiate(Resources.Load<GameObject>("SubView/BuyPlane/LeasePlaneVC"));
		}
		///////////////////////////////// Used plane
		else if (idx == (int)MENU_IDX.USED_PLANE)
		{
			// Blocks the used-plane list once the player owns 4000 or more planes; the limit is
			// passed to the message through MessageAdd.
			if (gl.PlaneNum[0] >= 4000)
			{
				gl.MessageAdd = 4000.ToString();
				showMessageBox(2, 73);
			}
			else
			{
				if (gl != null)
					gl.PlaySound_OpeningPage();
				
				Instantiate(Resources.Load<GameObject>("SubView/PlaneList/UsedPlaneListVC"));
			}
		}
		///////////////////////////// M&A
		else if (idx == (int)MENU_IDX.MNA)
		{
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			Instantiate(Resources.Load<GameObject>("SubView/MnAVC"));
		}
		//////////////////////////////////////// 다음달로 넘어가기
		else if (idx == (int)MENU_IDX.TURN_OVER)
		{
			// From turn 24 onward, turn over goes through the full-version manager's saved-state
			// check. Before that it goes straight to the confirmation message, and nothing happens
			// when fullVerMgr is null.
			if (gl.TurnNum >= 24)
			{
				if (SceneLoader.fullVerMgr != null)
					SceneLoader.fullVerMgr.CheckSavedFullVerState( FullVerMgr.CHECK_STATE.TURN_OVER );
			}
			else
				ShowNextTurnMessage();
		}

		// Close other view group
		for(int i=0; i<main_group.Length; i++)
		{
			if (main_group_show[i])
				OnTouchGroup(i);
		}
	}



	/// <summary>
	/// Toggles one slide-out group. Pending triggers are reset first so a stale MenuShow or
	/// MenuClose cannot fire after the new one. Opening a group closes every other open group
	/// through recursion.
	/// </summary>
	public void OnTouchGroup(int idx)
	{
		main_group[idx].GetComponent<Animator>().ResetTrigger("MenuShow");
		main_group[idx].GetComponent<Animator>().ResetTrigger("MenuClose");
		
		// Group 1 only opens if the current company owns at least one airport, checked as own ==
		// CompanyIndex + 1. With none, the airport list opens instead and the group stays closed.
		if (idx == 1 && gl != null)
		{
			bool is_my_airport = false;
			for (int i = 0; i < Global.CityNum; i++)
			{
				if (gl.AirportInfo[i].own == gl.CompanyIndex + 1)
				{
					is_my_airport = true;
					break;
				}
				
				if (is_my_airport)
					break;
			}

			if (!is_my_airport)
			{
				main_button[1].transform.parent.GetComponent<Animator>().SetTrigger("Startle");
				OnTouchButton((int)MENU_IDX.AIRPORT);
				return;
			}
		}
		else if(idx == 2 && gl != null && gl.TurnNum < 120)
		{
			showMessageBox (2, 135);
			return;
		}

		// Open group menu
		if (!main_group_show[idx])
		{
			if (gl != null)
				gl.PlaySound_OptionMenu();
			
			main_group[idx].GetComponent<Animator>().SetTrigger("MenuShow");
			
			for (int i = 0; i < main_group.Length; i++)
			{
				if (idx == i)
					continue;
				
				if (main_group_show[i])
					OnTouchGroup(i);
			}
			
			// Touching group 3 during tutorial step 6 advances the tutorial.
			if (idx == 3 && gl.TutorialOn && gl.TutorialIdx == 6)   // 밑으로 튜토리얼 인덱스들 다 당겨짐
				SceneLoader.tutorialMgr.Next();
		}
		// Close group menu
		else
			main_group[idx].GetComponent<Animator>().SetTrigger("MenuClose");

		main_group_show[idx] = !main_group_show[idx];
	}

	/// <summary>
	/// 타사위치 열기
	/// </summary>
	public void OnTouchChangeCompany()
	{
		// -2 matches no menu, so this only closes the open button groups.
		OnTouchButton(-2);

		if (SceneLoader.MoneyVCmgr.isOptionShow) SceneLoader.MoneyVCmgr.CloseDirectOptionGroup();
		if (gl == null) return;
		if (gl.CityInfoOn) SceneLoader.Pmgr.OnTouchRouteInfoClear(0);
		gl.PlaySound_NextButton();
		
		// Player -> Other
		if (gl.CompanyIndex == 0)
		{
			gl.CompanyIndex = gl.OtherCompanyIndex;
			landing_simulation_button.gameObject.SetActive( false );
			SetGui.SetButtonDisable( main_button[0].transform.parent.FindChild("M&A Button").GetComponent<Button>() );
			
			for (int i = 0; i < main_button.Length; i++)
			{
				// Only buttons with index 7 and above are hidden while viewing another company;
				// main_button_image[9] is left untouched.
				if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6)
				{
					main_button[i].gameObject.SetActive(false);
					if( i != 9 )	main_button_image[i].gameObject.SetActive(false);
					main_button_text[i].gameObject.SetActive(false);
				}
			}

			// The painting view is created once per switch to the other company and destroyed when
			// switching back.
			if (other_company_airplane_painting_vc == null)
				other_company_airplane_painting_vc = (GameObject) Instantiate (Resources.Load("Prefabs/GameMain/OtherCompanyAirplanePainting"));
		}
		// Other -> Player
		else if (gl.CompanyIndex > 0 )
		{
			gl.CompanyIndex = 0;
			// Returning to the player restores the landing button only if trials remain.
			if(gl.User[0].landing_trial <= 0)
				landing_simulation_button.gameObject.SetActive( false );
			else
				landing_simulation_button.gameObject.SetActive( true );
			
			SetGui.SetButtonEnable( main_button[0].transform.parent.FindChild("M&A Button").GetComponent<Button>() );
			for (int i = 0; i < main_button.Length; i++)
			{
				if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6)
				{
					main_button[i].gameObject.SetActive(true);
					if( i != 9 )	main_button_image[i].gameObject.SetActive(true);
					main_button_text[i].gameObject.SetActive(true);
				}
			}

			if (other_company_airplane_painting_vc != null)
			{
				Destroy(other_company_airplane_painting_vc);
				other_company_airplane_painting_vc = null;
			}
		}

		// Sprite update
		if (gl.CompanyIndex > 0)
			button_change_company.image.sprite = sprite_change_company[1];
		else
			button_change_company.image.sprite = sprite_change_company[0];

		SceneLoader.MoneyVCmgr.ChangeMoneyVCLayout();
		SceneLoader.Pmgr.UpdateAllCitySymbol();
		SceneLoader.Pmgr.ReDrawCurve();
		SceneLoader.Cmgr.SetCityLabel();

		// Releases assets that are no longer referenced after the view swap.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 경로 카테고리
	/// </summary>
	public void OnTouchRouteCategory()
	{
		if (gl == null) return;
		// Ignored while a zoom is in progress.
		if (gl.IsZooming) return;
		gl.PlaySound_NextButton();

		gl.ShowCargoRoute++;
		
		// Cycles 0 -> 1 -> 2 -> 0. The value is saved in PlayerPrefs under SHOW_CARGO_ROUTE.
		if (gl.ShowCargoRoute >= 3) gl.ShowCargoRoute = 0;
		
		button_line_category.image.sprite = sprite_line_category[gl.ShowCargoRoute];
		Resources.UnloadUnusedAssets();
		SceneLoader.Pmgr.ReDrawCurve();

		PlayerPrefs.SetInt("SHOW_CARGO_ROUTE", gl.ShowCargoRoute);
	}

	/// <summary>
	/// 다른회사의 경로 보기
	/// </summary>
	public void OnTouchShowOtherRoute()
	{
		if (gl == null) return;
		if (gl.IsZooming) return;
		gl.PlaySound_NextButton();

		// Sprite 0 means other routes are shown, sprite 1 hidden. The state is saved as 1 or 0
		// under SHOW_OTHER_ROUTE.
		gl.ShowOtherRoute = !gl.ShowOtherRoute;
		
		if (gl.ShowOtherRoute)
			button_show_other_route.image.sprite = sprite_show_other_route[0];
		else
			button_show_other_route.image.sprite = sprite_show_other_route[1];
		
		Resources.UnloadUnusedAssets();
		SceneLoader.Pmgr.SetVisibleCurve();

		int show_other_route = 0;
		if ( gl.ShowOtherRoute )	show_other_route = 1;
		else						show_other_route = 0;

		PlayerPrefs.SetInt("SHOW_OTHER_ROUTE", show_other_route);
	}

	/// <summary>
	/// 맵 전체보기
	/// </summary>
	public void OnTouchZoomOut()
	{
		if (gl != null && gl.IsZooming) return;
		if (gl != null)
			gl.PlaySound_OptionMenu();

		// Zooms out one step to the next multiple of 15 degrees, capped at 60, over 3.0. For
		// example, a field of view of 20 animates to 30, and 50 goes to 60.
		Camera cam = Camera.main;
		
		if (cam.fieldOfView < 15.0f)
		{
			SceneLoader.Cmgr.SetFieldOfViewAnimation (15.0f, 3.0f);
		}
		else if (cam.fieldOfView >= 15.0f && cam.fieldOfView < 30.0f)
		{
			SceneLoader.Cmgr.SetFieldOfViewAnimation (30.0f, 3.0f);
		}
		else if (cam.fieldOfView >= 30.0f && cam.fieldOfView < 45.0f)
		{
			SceneLoader.Cmgr.SetFieldOfViewAnimation (45.0f, 3.0f);
		}
		else if (cam.fieldOfView >= 45.0f)
		{
			SceneLoader.Cmgr.SetFieldOfViewAnimation (60.0f, 3.0f);
		}
	}

	private void loadLoadingVC()
	{
		if (loading_vc == null)
			loading_vc = (GameObject) Instantiate (Resources.Load ("Prefabs/Misc/LoadingVC"));
	}

	/// <summary>
	/// Marks the time pass as running before performing the turn over.
	/// </summary>
	private void TimePass()
	{
		timepass_running = true;
		TurnOverMgr.TurnOver(0);
	}

	/// <summary>
	/// Waits one second so the loading overlay is on screen before the turn is processed. After
	/// TurnOver, landing trials reset to 1 and the UI is refreshed. The turn-over info view is
	/// created before TurnOverProcess runs, and the overlay is closed last.
	/// </summary>
	IEnumerator delayTurnOver () {
		yield return new WaitForSeconds (1);
		TurnOverMgr.TurnOver(0);
		gl.User[0].landing_trial = 1;
		SceneLoader.MainButtonMgr.UpdateLandingSimulationText();
		UpdateMoneyView();
		Instantiate(Resources.Load<GameObject>("SubView/Misc/TurnOverInfoVC"));
		TurnOverMgr.TurnOverProcess();
		closeLoadingVC();
	}
	
	/// <summary>
	/// Runs when the user confirms a message box and dispatches on the message that was shown.
	/// </summary>
	protected override void closeMessageYes ()
	{
		base.closeMessageYes ();
		
		if (gl.MessageIndex == 8)
		{	// 다음달로
			// Confirming the turn over at tutorial step 30 advances the tutorial.
			if (gl.TutorialOn && gl.TutorialIdx == 30)
				SceneLoader.tutorialMgr.Next();
			
			if (gl != null)
				gl.PlaySound_OpeningPage();
			
			loadLoadingVC();
			StartCoroutine(delayTurnOver());
		}
		else if (gl.MessageIndex == 22)
		{
			// Request fields are joined with a backtick followed by a space.
			string send = "sample_user01` " + gl.UserID + "` " + gl.Passwd;
			request_idx = REQUEST.WITHDRAW_CHANNEL;
			RequestToServer("change_user_info/remove_userinfo_in_channel.php", send);
		}
		else if (gl.MessageIndex == 58)
			LoadInAppVC();
		else if (gl.MessageIndex == 78)
		{
			// Competitor detail costs 2 credits. With fewer, message 58 is shown, and confirming
			// it opens the in-app view. The credits are only deducted after the server approves.
			if (gl.Credit < 2)
			{
				showDelayMessageBox(3, 58);
				return;
			}
			
			string send = gl.UserID + "` " + gl.Passwd;
			request_idx = REQUEST.ALLOW_COMPETITOR_DETAIL;
			RequestToServer("info/allow_competitor_detail.php", send);
		}
		else if (gl.MessageIndex == 181)
		{
			NotificationManager.goToSettingActivity();
		}
		else if (gl.MessageIndex == 204)
		{
			// The landing start is handled locally through Response, without a server request.
			request_idx = REQUEST.LANDING_START;
			Response();
		}
	}
	
	/// <summary>
	/// After message 23 or 117 closes, the user is logged out with reason 4. SendMessage uses
	/// DontRequireReceiver, so nothing fails if the GameManager object has no logOut method.
	/// </summary>
	protected override void ChangeViewByMessageClose ()
	{
		base.ChangeViewByMessageClose ();
		
		if( gl.MessageIndex == 23 || gl.MessageIndex == 117 )		// 연맹해체 하고 로그아웃
		{
			gl.LogoutReason = 4;
			
			GameObject go = GameObject.FindGameObjectWithTag( "GameManager" );
			if( go != null ) go.SendMessage( "logOut", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	/// <summary>
	/// Starts the landing simulator: it spends one trial, clears the selected city, zoom and
	/// city-info state and the static sub-view and tutorial references held by SceneLoader, pauses
	/// music and loads the scene asynchronously.
	/// </summary>
	private void Response()
	{
		if (request_idx == REQUEST.LANDING_START)
		{
			Instantiate (Resources.Load ("Prefabs/Misc/ConnectingVC"));
			gl.User[0].landing_trial--;
			
			gl.SelectedCity = -1;
			gl.IsZooming = false;
			gl.CityInfoOn = false;
			SceneLoader.WillRemoveSubView = null;
			SceneLoader.WillRemoveSubView2 = null;
			SceneLoader.iReportVC = null;
			SceneLoader.iNewsVC = null;
			SceneLoader.iTurnOverVC = null;
			SceneLoader.tutorialMgr = null;
			gl.PauseMusic();
			Application.LoadLevelAsync ("LandingSimulator");
		}
	}
	
	protected override void ResponseFromServer (string content)
	{
		// Any reply other than the expected ok token is shown in message 15, wrapped in brackets
		// through MessageAdd.
		if (request_idx == REQUEST.ALLOW_COMPETITOR_DETAIL)
		{
			if (content.Equals ("allow_competitor_detail_ok"))
			{
				gl.Credit -= 2;
				UpdateMoneyView();
				gl.IsCompetitorDetail = true;
				// Reopens the pending menu now that competitor detail is allowed.
				OnTouchButton(selected_menu_idx);
			}
			else
			{
				gl.MessageAdd = string.Format( "[{0}]", content );
				showMessageBox(2, 15);
			}
		}
		else if (request_idx == REQUEST.WITHDRAW_CHANNEL)
		{
			if (content.Equals ("remove_ok"))
			{
				// On a successful withdraw the saved channel is cleared to -1 and saved right
				// away. The logout message then shown depends on whether the game has ended.
				PlayerPrefs.SetInt("SAVE_CH", -1);
				PlayerPrefs.Save();
				
				if (gl.IsEndTurn == true){
					showDelayMessageBox (1, 117, 1);
				}
				else{
					showDelayMessageBox (1, 23, 1);
				}
			}
			else
			{
				gl.MessageAdd = string.Format( "[{0}]", content );
				showDelayMessageBox(2, 15);
			}
		}
		else if (request_idx == REQUEST.LANDING_START)
		{
			// Does the same as Response's landing branch, but only after the server replies with
			// landing_start_ok.
			if (content.Equals ("landing_start_ok"))
			{
				Instantiate (Resources.Load ("Prefabs/Misc/ConnectingVC"));
				gl.User[0].landing_trial--;
				
				gl.SelectedCity = -1;
				gl.IsZooming = false;
				gl.CityInfoOn = false;
				SceneLoader.WillRemoveSubView = null;
				SceneLoader.WillRemoveSubView2 = null;
				SceneLoader.iReportVC = null;
				SceneLoader.iNewsVC = null;
				SceneLoader.iTurnOverVC = null;
				SceneLoader.tutorialMgr = null;
				gl.PauseMusic();
				Application.LoadLevelAsync ("LandingSimulator");
			}
			else
			{
				gl.MessageAdd = string.Format( "[{0}]", content );
				showDelayMessageBox(2, 15);
			}
		}
	}
	
	
	/// <summary>
	/// Routes the open animation.
	/// </summary>
	public void RouteOpenAnimation()
	{
		// Leaves airport view, enables the airport objects and clears any open route info.
		gl.IsAirportView = false;
		
		if (gl != null)
			gl.PlaySound_RouteOpen();
		
		SceneLoader.AirportScene.SetAirportObject(true);

		if (gl.CityInfoOn)
			SceneLoader.Pmgr.OnTouchRouteInfoClear(0);
	}

	/// <summary>
	/// 착륙시뮬레이션
	/// </summary>
	public void OnTouchLandingSimulation()
	{
		// Without global state the simulator scene loads directly. Otherwise the user is asked
		// first (message 204), and the scene starts from closeMessageYes.
		if (gl == null)
		{
			Application.LoadLevel ("LandingSimulator");
		}
		else
			showMessageBox ( 3, 204 );
	}
	
	/// <summary>
	/// 연맹 해체하고 로그아웃
	/// </summary>
	public void OnTouchWithdrawChannelForEnding()
	{
		showMessageBox(3, 22);
	}

	/// <summary>
	/// UI 슬라이드 애니메이션
	/// </summary>
	/// <param name="direction">up: -1, down: +1</param>
	public void StartSlideUICoroutine(int direction)
	{
		// Started by name, so the coroutine can also be stopped by name.
		StartCoroutine("SlideUI", direction);
	}
	
	/// <summary>
	/// Moves the UI over 20 frames. Each frame shifts the left bottom group by 6 and the search
	/// menu and landing button by 20 horizontally, and the main menu by 7 vertically, all times
	/// direction. For direction 1 that totals 120, 400, 400 and 140 units.
	/// </summary>
	private IEnumerator SlideUI(int direction)
	{
		// Yields once before the movement loop starts.
		yield return new AsyncOperation();
		
		int up_count = 0;
		while (up_count < 20)
		{
			yield return null;
			left_bottom_group.anchoredPosition = new Vector2(left_bottom_group.anchoredPosition.x + direction * 6, left_bottom_group.anchoredPosition.y);
			search_menu.anchoredPosition = new Vector2(search_menu.anchoredPosition.x + direction * 20, search_menu.anchoredPosition.y);
			landing_simulation_button.image.rectTransform.anchoredPosition = new Vector2(landing_simulation_button.image.rectTransform.anchoredPosition.x + direction * 20, landing_simulation_button.image.rectTransform.anchoredPosition.y);
			main_menu.anchoredPosition = new Vector2(main_menu.anchoredPosition.x, main_menu.anchoredPosition.y + direction * 7);
			up_count++;
		}
	}

	/// <summary>
	/// Confirming message 8 starts the loading overlay and the delayed turn over in
	/// closeMessageYes.
	/// </summary>
	public void ShowNextTurnMessage()
	{
		showMessageBox (3, 8);
	}
}
