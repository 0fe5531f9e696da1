/*
 * Drives the screen where the player sets the weekly flight count and per-class fares, either for
 * a route leg being opened or for an existing route being edited. Start runs the GET_COMPETITOR
 * branch of Response, which fills gl.CompetitorRoute for the current leg and then calls InitData,
 * UpdateCost and UpdateView in that order, so default fares can be averaged from competitors and
 * the view can show the slot limits InitData computed. fare_class and gl.Schedules are the shared
 * state. Button taps, held-button repeats and slider drags all change them, and UpdateCost pushes
 * them back into the sliders, labels and button states every frame. Next, Back, Close and the
 * message-box callbacks write the fares into gl and then either open another subview or commit the
 * route through Response.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Etc.Classes.Lang;

//스케줄및 요금설정화면
public class ScheduleFare : NetworkObject
{
	const int ASCII_FONT_SIZE = 30;
	const int UNICODE_FONT_SIZE = 25;

	Etc.Classes.Lang.Lang lang_mgr;

	public Text textTitle;
	public Text textSchedule, textFare;	
	public Text textWeek;
	public Text textScheduleBySlot;		//슬롯기준 운항횟수
	public Text textScheduleByPlane;	//기종기준 운항횟수
	public Text textRoute;
	public Text textSlotFromCity;
	public Text textScheduleBySlotValue;
	public Text textScheduleByPlaneValue;
	public Text textWeekValue;
	/// <summary>
	/// Index 0, 1 and 2 of the three class arrays are economy, business and first, as Start labels
	/// them.
	/// </summary>
	public GameObject[] groupClass = new GameObject[3];
	public Text[] textClass = new Text[3];
	public Text[] textClassValue = new Text[3];
	public Text[] textClassRate = new Text[3];
	/// <summary>
	/// Indices 0/1, 2/3 and 4/5 are minus/plus for the economy, business and first fares; 6/7 are
	/// minus/plus for the weekly schedule count, as MinusPlus maps them.
	/// </summary>
	public Button[] buttonPlusMinus = new Button[8];
	public Slider[] sliderClass = new Slider[3];
	public Image imageCargo;
	public Image imageIcon;
	public Sprite[] spriteIcon = new Sprite[3];
	public Image imageStopOver;
	public Sprite[] spriteStopOver = new Sprite[2];
	public Image imageRoute;

	public Button buttonNext, buttonClose, buttonBack, buttonHelp;
	public Sprite spriteCargo;
	public Sprite[] spriteFare = new Sprite[2];

	/// <summary>
	/// True for a class only when at least one selected plane has seats in it; classes left false
	/// get fare 0 when fares are saved, and their group is hidden.
	/// </summary>
	private bool[] check_class = new bool[3];
	private int basic_fare;						//단거리 항로 일 경우의 기본운임
	private int temp_schedule;
	/// <summary>
	/// Weekly flights the free slots allow: the smaller free-slot count of the endpoints, further
	/// limited at a stop-over city, plus this route's own schedule when editing.
	/// </summary>
	private int available_slot;
	/// <summary>
	/// This route's existing weekly count when editing, 0 for a new route; it is added back to the
	/// displayed free slots because those slots are already counted as used.
	/// </summary>
	private int current_route_schedule;
	/// <summary>
	/// Working fares per class, kept as floats so they can mirror slider values; they are truncated
	/// to int when stored in gl.
	/// </summary>
	private float[] fare_class = new float[3];
	private int schedule_basic;	//지역간 운항 가능 스케줄 개수
	/// <summary>
	/// Upper bound for the schedule plus button, the smaller of available_slot and schedule_basic.
	/// </summary>
	private int max_schedule;	//max 스케줄 개수
	/// <summary>
	/// Owned minus used slots at the origin, stop-over and destination cities; index 2 is set only
	/// for stop-over routes.
	/// </summary>
	private int[] unused_slot = new int[3];
	/// <summary>
	/// Set while a plus/minus button is held, so Update does not start a second repeat and
	/// LateUpdate knows to end the hold on release.
	/// </summary>
	private bool _isButtonTouchState = false;
	/// <summary>
	/// Seconds accumulated since a held button started; repeating begins once it reaches 0.5.
	/// </summary>
	private float buttonDelayTime;

	enum REQUEST { ADD_ROUTE, CHANGE_FARE_SCHEDULE, GET_COMPETITOR };
	/// <summary>
	/// Selects which branch Response runs; it is set right before each Response call.
	/// </summary>
	private REQUEST request_idx;

	void Start()
	{
		lang_mgr = new Etc.Classes.Lang.Lang("language", "makeroute_" + gl.Language);
		// Labels in English, Spanish and French get ASCII_FONT_SIZE (30); every other language
		// keeps 25.
		int fontSize = UNICODE_FONT_SIZE;
		if (gl.Language == GameLanguage.ENGLISH ||  
			gl.Language == GameLanguage.STR_SPANISH || gl.Language == GameLanguage.STR_FRENCH)
		{
			fontSize = ASCII_FONT_SIZE;
		}
		textTitle.text = lang_mgr.getString("schedule_fare"); 
		textSchedule.text = lang_mgr.getString("schedule");
		textScheduleBySlot.text = lang_mgr.getString("schedule_by_slot");
		textScheduleByPlane.text = lang_mgr.getString("schedule_by_plane");
		textFare.text = lang_mgr.getString("fare");
		textWeek.text = lang_mgr.getString("schedules_in_a_week");
		textClass[0].text = lang_mgr.getString("economy");
		textClass[1].text = lang_mgr.getString("business");
		textClass[2].text = lang_mgr.getString("first");
		textScheduleBySlot.fontSize = fontSize;
		textScheduleByPlane.fontSize = fontSize;
		for(int i=0; i< 3; i++)
		{
			textClass[i].fontSize = fontSize;
		}		

		// Competitor data is collected first because InitData averages it to get default fares.
		request_idx = REQUEST.GET_COMPETITOR;
		Response();

		// At tutorial step 25 the tutorial advances, and Back and Close are locked so the player
		// cannot leave this screen through them.
		if (gl.TutorialOn && gl.TutorialIdx == 25)
		{
			SceneLoader.tutorialMgr.Next();
			buttonClose.interactable = false;
			buttonBack.interactable = false;
		}		
	}

	/// <summary>
	/// On a press, if the selected UI object is one of the plus/minus buttons, one step is applied
	/// at once and the repeat coroutine starts.
	/// </summary>
	void Update()
	{
		if (Input.GetButtonDown("Fire1") && !_isButtonTouchState)
		{
			for (int i = 0; i < buttonPlusMinus.Length; i++)
			{
				// The button is identified through EventSystem selection, so it must already be
				// selected when Fire1 goes down.
				if (buttonPlusMinus[i].gameObject == EventSystem.current.currentSelectedGameObject)
				{
					buttonDelayTime = 0;
					MinusPlus(i);
					_isButtonTouchState = true;
					StartCoroutine(OnMinusPlus(i));
					break;
				}
			}
		}
	}

	void LateUpdate()
	{
		// Releasing Fire1 ends the hold wherever the pointer is.
		if (Input.GetButtonUp("Fire1") && _isButtonTouchState)
			stopChangeValue();

		// Slider values are read back every frame so that dragging a slider changes fare_class.
		// MinusPlus and the Middle methods write fare_class into the sliders through UpdateCost
		// first, so their changes survive this read.
		for (int i = 0; i < 3; i++)
			fare_class[i] = sliderClass[i].value;

		UpdateCost();
	}

	private void stopChangeValue()
	{
		// OnMinusPlus leaves its loop once this flag is false.
		_isButtonTouchState = false;

		for (int i = 0; i < buttonPlusMinus.Length; i++)
			StopCoroutine(OnMinusPlus(i));
		// Clearing the selection means Update matches no button on the next press until one is
		// selected again.
		EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Ticks every 0.05 s. The early ticks only build buttonDelayTime up to about 0.5 s, then every
	/// tick applies one more step, which is about 20 steps per second while the button is held.
	/// </summary>
	private IEnumerator OnMinusPlus(int btn_idx)
	{
		while (_isButtonTouchState)
		{
			yield return new WaitForSeconds(.05f);
			if (buttonDelayTime < .5f)
				buttonDelayTime += .05f;
			else
				MinusPlus(btn_idx);
		}

	}

	/// <summary>
	/// Fills check_class, fare_class, basic_fare, the slot counters, max_schedule, gl.Schedules and
	/// the slider ranges, either for a new route leg (gl.IsNewRoute) or for re-operation of
	/// gl.Route[0][gl.SelectedRoute].
	/// </summary>
	void InitData()
	{
		for (int i = 0 ; i < 3 ; i++)
			check_class[i] = false;

		// Cargo routes start with the first class entry enabled, which UpdateView relabels as
		// tons; the seat loops below can still change it.
		if(gl.IsCargo == 1)
		{
			check_class[0] = true;
		}

		if(gl.IsNewRoute)
		{
			// The base fare is looked up for the leg being edited: MakeRouteIdx 0 is
			// CityForRoute[0] to [1], and 1 is [1] to [2].
			basic_fare = gl.GetBasicFare(gl.CityForRoute[gl.MakeRouteIdx], gl.CityForRoute[gl.MakeRouteIdx+1], gl.IsCargo);
			// When the first selected plane has model 94 the base fare is tripled, which also
			// triples every slider range and Middle value derived from it.
			if(gl.Plane[0][gl.SelectedPlanes[0]].model == 94)
			{
				basic_fare *= 3;
			}

			// The first selected plane with economy seats enables the class and ends the loop; if
			// no plane has any, the class stays disabled with fare 0.
			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.Plane[0][gl.SelectedPlanes[i]].seat_num[0] > 0)
				{
					check_class[0] = true;
					// MakeRouteChanged[1+MakeRouteIdx] marks this leg as already visited, so fares
					// saved by Back or Next are restored instead of recomputed.
					if(gl.MakeRouteChanged[1+gl.MakeRouteIdx])
					{
						fare_class[0] = gl.Economy_fare[gl.MakeRouteIdx];
					}
					else
					{
						// The default is the integer average of competitor fares above 0: fares
						// 120, 0 and 90 give k = 2 and 210 / 2 = 105. With no such fare it falls
						// back to the slider maximum, basic_fare × 1.6.
						int cmpt_fare = 0, k = 0;
						for (int j = 0; j < gl.CompetitorRouteNum[gl.MakeRouteIdx]; j++)
						{
							if(gl.CompetitorRoute[gl.MakeRouteIdx,j].fare[0] > 0)
							{
								cmpt_fare += gl.CompetitorRoute[gl.MakeRouteIdx,j].fare[0];
								k++;
							}
						}
						if(k > 0)
						{
							fare_class[0] = cmpt_fare / k;
						}
						else
						{
							fare_class[0] = (int)(basic_fare*1.6f);
						}
					}
					break;
				}
				else
				{
					fare_class[0] = 0;
					check_class[0] = false;
				}
			}

			// Business uses the same selection; its fallback, (int)((int)(basic × 2.5) × 1.6),
			// equals its slider maximum, so basic 100 gives 400.
			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.Plane[0][gl.SelectedPlanes[i]].seat_num[1] > 0)
				{
					check_class[1] = true;
					if(gl.MakeRouteChanged[1+gl.MakeRouteIdx])
					{
						fare_class[1] = gl.Business_fare[gl.MakeRouteIdx];
					}
					else
					{
						int cmpt_fare = 0, k = 0;
						for (int j = 0; j < gl.CompetitorRouteNum[gl.MakeRouteIdx]; j++)
						{
							if(gl.CompetitorRoute[gl.MakeRouteIdx,j].fare[1] > 0)
							{
								cmpt_fare += gl.CompetitorRoute[gl.MakeRouteIdx,j].fare[1];
								k++;
							}
							Debug.Log("gl.CompetitorRoute[gl.MakeRouteIdx, j].fare[1] = " + gl.CompetitorRoute[gl.MakeRouteIdx, j].fare[1]);
						}
						if(k > 0)
						{
							fare_class[1] = cmpt_fare / k;
						}
						else
						{
							fare_class[1] = (int)(((int)(basic_fare*2.5f))*1.6f);
						}
						Debug.Log("fare_class[1] = " + fare_class[1]);
					}
					break;
				}
				else
				{
					fare_class[1] = 0;
					check_class[1] = false;
				}
			}

			// First class does the same from a base of basic × 5, so basic 100 falls back to 800.
			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.Plane[0][gl.SelectedPlanes[i]].seat_num[2] > 0)
				{
					check_class[2] = true;
					if(gl.MakeRouteChanged[1+gl.MakeRouteIdx])
					{
						fare_class[2] = gl.First_fare[gl.MakeRouteIdx];
					}
					else
					{
						int cmpt_fare = 0, k = 0;
						for (int j = 0; j < gl.CompetitorRouteNum[gl.MakeRouteIdx]; j++)
						{
							if(gl.CompetitorRoute[gl.MakeRouteIdx,j].fare[2] > 0)
							{
								cmpt_fare += gl.CompetitorRoute[gl.MakeRouteIdx,j].fare[2];
								k++;
							}
							Debug.Log("gl.CompetitorRoute[gl.MakeRouteIdx, j].fare[2] = " + gl.CompetitorRoute[gl.MakeRouteIdx, j].fare[2]);
						}
						if(k > 0)
						{
							fare_class[2] = cmpt_fare / k;
						}
						else
						{
							fare_class[2] = (int)((basic_fare*5)*1.6f);
						}
						Debug.Log("fare_class[2] = " + fare_class[2]);
					}
					break;
				}
				else
				{
					fare_class[2] = 0;
					check_class[2] = false;
				}
			}
		}
		else	//기존루트 재운항
		{
			// For re-operation the selected planes and the cargo flag are rebuilt from the stored
			// route, and the leg index is always 0.
			gl.SelectedPlaneNum = 0;
			gl.MakeRouteIdx = 0;
			for(int i = 0; i < 5; i++)
			{
				// plane_idx entries of 0 or less are empty; filled ones are turned into array
				// positions with getPlaneArrayIndex.
				if(gl.Route[0][gl.SelectedRoute].plane_idx[i] > 0)
				{
					gl.SelectedPlanes[i] = gl.getPlaneArrayIndex(0, gl.Route[0][gl.SelectedRoute].plane_idx[i]);
					gl.SelectedPlaneNum++;
				}
			}
			gl.IsCargo = gl.Route[0][gl.SelectedRoute].classify;

			// Fares come straight from the stored route for each class some plane can carry;
			// classes with no seats get 0.
			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.Plane[0][gl.getPlaneArrayIndex(0, gl.Route[0][gl.SelectedRoute].plane_idx[i])].seat_num[0] > 0)
				{
					check_class[0] = true;
					fare_class[0] = gl.Route[0][gl.SelectedRoute].fare[0];
					break;
				}
				else
				{
					fare_class[0] = 0;
					check_class[0] = false;
				}
			}

			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.Plane[0][gl.getPlaneArrayIndex(0, gl.Route[0][gl.SelectedRoute].plane_idx[i])].seat_num[1] > 0)
				{
					check_class[1] = true;
					fare_class[1] = gl.Route[0][gl.SelectedRoute].fare[1];
					break;
				}
				else
				{
					fare_class[1] = 0;
					check_class[1] = false;
				}
			}

			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.Plane[0][gl.getPlaneArrayIndex(0, gl.Route[0][gl.SelectedRoute].plane_idx[i])].seat_num[2] > 0)
				{
					check_class[2] = true;
					fare_class[2] = gl.Route[0][gl.SelectedRoute].fare[2];
					break;
				}
				else
				{
					fare_class[2] = 0;
					check_class[2] = false;
				}
			}

			// stop_over 0 is a direct route. A stop-over route is stored as two consecutive
			// entries: stop_over 1 marks the first leg, whose next entry holds the second leg, and
			// stop_over 2 marks the second leg, whose previous entry holds the first. In each case
			// CityForRoute ends up as origin, stop-over city, destination.
			if(gl.Route[0][gl.SelectedRoute].stop_over == 0)
			{
				gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute].city[0];
				gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[1];
				gl.CityForRoute[2] = -1;
				gl.AirportForRoute[0] = gl.Route[0][gl.SelectedRoute].airport[0];
				gl.AirportForRoute[1] = gl.Route[0][gl.SelectedRoute].airport[1];
				gl.AirportForRoute[2] = -1;
			}
			else if(gl.Route[0][gl.SelectedRoute].stop_over == 1)
			{
				gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute].city[0];
				gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[1];
				gl.CityForRoute[2] = gl.Route[0][gl.SelectedRoute+1].city[1];
				gl.AirportForRoute[0] = gl.Route[0][gl.SelectedRoute].airport[0];
				gl.AirportForRoute[1] = gl.Route[0][gl.SelectedRoute].airport[1];
				gl.AirportForRoute[2] = gl.Route[0][gl.SelectedRoute+1].airport[1];
			}
			else
			{
				gl.CityForRoute[0] = gl.Route[0][gl.SelectedRoute-1].city[0];
				gl.CityForRoute[1] = gl.Route[0][gl.SelectedRoute].city[0];
				gl.CityForRoute[2] = gl.Route[0][gl.SelectedRoute].city[1];
				gl.AirportForRoute[0] = gl.Route[0][gl.SelectedRoute-1].airport[0];
				gl.AirportForRoute[1] = gl.Route[0][gl.SelectedRoute].airport[0];
				gl.AirportForRoute[2] = gl.Route[0][gl.SelectedRoute].airport[1];
			}

			// The base fare uses only this entry's own two cities, so for a stop-over route it
			// belongs to the selected leg.
			basic_fare = gl.GetBasicFare(gl.Route[0][gl.SelectedRoute].city[0], gl.Route[0][gl.SelectedRoute].city[1], gl.IsCargo);
			// Here the model 94 tripling checks only the route's first plane slot.
			if(gl.Route[0][gl.SelectedRoute].plane_idx[0] > 0 && gl.Plane[0][gl.getPlaneArrayIndex(0, gl.Route[0][gl.SelectedRoute].plane_idx[0])].model == 94)
			{
				basic_fare *= 3;
			}
		}

		//>>기본운항횟수 계산커멘트개시
		unused_slot[0] = gl.UserAirport[0, gl.CityForRoute[0]].owned_slot - gl.UserAirport[0, gl.CityForRoute[0]].used_slot;
		unused_slot[1] = gl.UserAirport[0, gl.CityForRoute[1]].owned_slot - gl.UserAirport[0, gl.CityForRoute[1]].used_slot;
		// available_slot starts as the smaller free-slot count of the two endpoints, so 10 and 8
		// give 8.
		if(unused_slot[0] < unused_slot[1])
			available_slot = unused_slot[0];
		else
			available_slot = unused_slot[1];

		schedule_basic = 0;
		// CityForRoute[2] == -1 means a direct route; schedule_basic then sums each selected
		// plane's weekly maximum between the two cities, skipping negative entries.
		if(gl.CityForRoute[2] == -1)
		{
			//지역간 운항 가능 스케줄 개수
			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.SelectedPlanes[i] < 0) continue;
				schedule_basic += gl.GetMaxSchedule(gl.CityForRoute[0], gl.CityForRoute[1], gl.Plane[0][gl.SelectedPlanes[i]].speed);
			}
		}
		else
		{
			// With a stop-over, the third city also caps the count, and the middle city needs two
			// slots per flight. Free slots 10, 8 and 6 give 6 after the third city; then 8 < 12,
			// so available_slot becomes 8 / 2 = 4.
			unused_slot[2] = gl.UserAirport[0, gl.CityForRoute[2]].owned_slot - gl.UserAirport[0, gl.CityForRoute[2]].used_slot;
			if(unused_slot[2] < available_slot)
				available_slot = unused_slot[2];
			if(unused_slot[1] < available_slot*2)
				available_slot = unused_slot[1]/2;

			//지역간 운항 가능 스케줄 개수
			for(int i = 0; i < gl.SelectedPlaneNum; i++)
			{
				if(gl.SelectedPlanes[i] < 0) continue;
				schedule_basic += gl.GetMaxScheduleStopOver(gl.CityForRoute[0], gl.CityForRoute[1], gl.CityForRoute[2], gl.Plane[0][gl.SelectedPlanes[i]].speed);
			}
		}

		//기존 루트 재운항 일 경우, 기존 루트 스케줄 비행기 대수를 우선 최대 스케줄 개수에 추가한다.
		if(gl.IsNewRoute)
		{
			current_route_schedule = 0;
		}
		else
		{
			available_slot += gl.Route[0][gl.SelectedRoute].schedule;
			current_route_schedule = gl.Route[0][gl.SelectedRoute].schedule;
		}

		// max_schedule is the smaller of the slot limit and the plane limit; Next shows message
		// 156 when slots are the tighter limit.
		if(available_slot < schedule_basic)
		{
			max_schedule = available_slot;
		}
		else
		{
			max_schedule = schedule_basic;
		}
		//<<기본운항횟수 계산커멘트종료

		if(gl.IsNewRoute)
		{
			// On a first visit to a new leg the count starts at the maximum. On a revisit the
			// saved count is kept, unless it now exceeds the maximum, in which case it is clamped
			// down.
			if((gl.MakeRouteChanged[1+gl.MakeRouteIdx] && gl.Schedules > max_schedule) || gl.MakeRouteChanged[1+gl.MakeRouteIdx] == false)
				gl.Schedules = max_schedule;
		}
		else
		{
			// Editing starts from the route's current weekly count.
			gl.Schedules = gl.Route[0][gl.SelectedRoute].schedule;
		}

		sliderClass[0].minValue = (int)(basic_fare * 0.4f);		//최저설정가는 실제 기본운임의 40%
		sliderClass[0].maxValue = (int)(basic_fare * 1.6f);		//최대설정가는 실제 기본운임의 160%
		// Business ranges use 2.5× the base fare and first class 5×, with the same 40–160% window;
		// for basic 100 that gives 100–400 and 200–800.
		sliderClass[1].minValue = (int)((int)(basic_fare * 2.5f) * 0.4f);
		sliderClass[1].maxValue = (int)((int)(basic_fare * 2.5f) * 1.6f);
		sliderClass[2].minValue = (int)((basic_fare * 5) * 0.4f);
		sliderClass[2].maxValue = (int)((basic_fare * 5) * 1.6f);
	}
	/// <summary>
	/// Pushes fare_class and gl.Schedules into the sliders and labels and enables or disables each
	/// plus/minus button at its limit. It is called every frame from LateUpdate and after every
	/// value change.
	/// </summary>
	void UpdateCost()
	{
		for (int i = 0; i < 3; i++)
		{
			sliderClass[i].value = fare_class[i];
			textClassValue[i].text = "" + (int)fare_class[i];
		}
		textWeekValue.text = "" + gl.Schedules;
		
		// The schedule plus button is disabled at max_schedule and minus at 1, matching the checks
		// in MinusPlus.
		if(gl.Schedules >= max_schedule)
		{
			SetGui.SetButtonDisable(buttonPlusMinus[7]);
		}
		else
		{
			SetGui.SetButtonEnable(buttonPlusMinus[7]);
		}
		if(gl.Schedules <= 1)
		{
			SetGui.SetButtonDisable(buttonPlusMinus[6]);
		}
		else
		{
			SetGui.SetButtonEnable(buttonPlusMinus[6]);
		}
		// On the second leg of a stop-over route both schedule buttons are disabled. When the
		// first leg is saved through the CHANGE_FARE_SCHEDULE branch, Response copies its count
		// onto the following entry.
		if((gl.IsNewRoute && gl.MakeRouteIdx == 1) || (!gl.IsNewRoute && gl.Route[0][gl.SelectedRoute].stop_over == 2))
		{
			SetGui.SetButtonDisable(buttonPlusMinus[6]);
			SetGui.SetButtonDisable(buttonPlusMinus[7]);
		}

		for (int i = 0; i < 3; i++)
		{
			// Fare buttons use index i*2 for minus and i*2+1 for plus.
			if(fare_class[i] <= sliderClass[i].minValue)
			{
				SetGui.SetButtonDisable(buttonPlusMinus[i*2]);
			}
			else
			{
				SetGui.SetButtonEnable(buttonPlusMinus[i*2]);
			}
			if(fare_class[i] >= sliderClass[i].maxValue)
			{
				SetGui.SetButtonDisable(buttonPlusMinus[i*2+1]);
			}
			else
			{
				SetGui.SetButtonEnable(buttonPlusMinus[i*2+1]);
			}
		}

		// Each ratio is the fare over that class's reference fare: economy 120 with basic 100
		// shows (1.20), and business 300 over 250 also shows (1.20).
		textClassRate[0].text = string.Format("({0:0.00})", fare_class[0] / basic_fare);
		textClassRate[1].text = string.Format("({0:0.00})", fare_class[1] / (basic_fare * 2.5f));
		textClassRate[2].text = string.Format("({0:0.00})", fare_class[2] / (basic_fare * 5));
	}

	/// <summary>
	/// Applies one step for button btn_idx. Fares move by 1 within the slider range and the
	/// schedule by 1 within 1..max_schedule, with a sound only when the value changes. UpdateCost
	/// runs at the end, so the slider already holds the new fare when LateUpdate reads it back.
	/// </summary>
	public void MinusPlus(int btn_idx)
	{
		if(btn_idx == 0)
		{
			if(fare_class[0] > sliderClass[0].minValue)
			{
				gl.PlaySound_PlusMinus();
				fare_class[0]--;
			}
		}
		else if(btn_idx == 1)
		{
			if(fare_class[0] < sliderClass[0].maxValue)
			{
				gl.PlaySound_PlusMinus();
				fare_class[0]++;
			}
		}
		else if(btn_idx == 2)
		{
			if(fare_class[1] > sliderClass[1].minValue)
			{
				gl.PlaySound_PlusMinus();
				fare_class[1]--;
			}
		}
		else if(btn_idx == 3)
		{
			if(fare_class[1] < sliderClass[1].maxValue)
			{
				gl.PlaySound_PlusMinus();
				fare_class[1]++;
			}
		}
		else if(btn_idx == 4)
		{
			if(fare_class[2] > sliderClass[2].minValue)
			{
				gl.PlaySound_PlusMinus();
				fare_class[2]--;
			}
		}
		else if(btn_idx == 5)
		{
			if(fare_class[2] < sliderClass[2].maxValue)
			{
				gl.PlaySound_PlusMinus();
				fare_class[2]++;
			}
		}
		else if(btn_idx == 6)
		{
			if(gl.Schedules > 1)
			{
				gl.PlaySound_PlusMinus();
				gl.Schedules--;
			}
		}
		else if(btn_idx == 7)
		{
			if(gl.Schedules < max_schedule)
			{
				gl.PlaySound_PlusMinus();
				gl.Schedules++;
			}
		}
		
		UpdateCost();
	}

	/// <summary>
	/// Each Middle button sets a class fare to its reference value, which shows as ratio 1.00:
	/// basic, basic × 2.5 truncated, or basic × 5.
	/// </summary>
	public void EconomyMiddle()
	{
		gl.PlaySound_ClickButton();
		//중간선택버튼 눌렀을때
		fare_class[0] = basic_fare;
		UpdateCost();
	}

	public void BusinessMiddle()
	{
		gl.PlaySound_ClickButton();
		//중간선택버튼 눌렀을때
		fare_class[1] = (int)(basic_fare * 2.5f);
		UpdateCost();
	}

	public void FirstMiddle()
	{
		gl.PlaySound_ClickButton();
		//중간선택버튼 눌렀을때
		fare_class[2] = basic_fare * 5;
		UpdateCost();
	}

	/// <summary>
	/// Saves the current leg's fares, with 0 for disabled classes, then leaves the screen.
	/// </summary>
	public void Back()
	{
		gl.PlaySound_BackButton();
		for(int i = 0 ; i < 3 ; i++)
		{
			if(check_class[i] == false)
			{
				fare_class[i] = 0;
			}
		}
		gl.Economy_fare[gl.MakeRouteIdx] = (int)fare_class[0];
		gl.Business_fare[gl.MakeRouteIdx] = (int)fare_class[1];
		gl.First_fare[gl.MakeRouteIdx] = (int)fare_class[2];

		// For a new route the leg is marked visited so InitData restores these fares on return.
		// Leg 1 resets to leg 0 and opens service selection; leg 0 returns to plane selection.
		if(gl.IsNewRoute)
		{
			gl.MakeRouteChanged[1 + gl.MakeRouteIdx] = true;
			if(gl.MakeRouteIdx == 1)
			{
				gl.MakeRouteIdx = 0;
				GameObject scvc = Resources.Load<GameObject>("SubView/MakeRoute/SelectServiceVC");
				Instantiate(scvc);
			}
			else
			{
				GameObject spvc = Resources.Load<GameObject>("SubView/MakeRoute/SelectPlanesVC");
				Instantiate(spvc);
			}
			Destroy(gameObject.transform.parent.gameObject);
		}
		else
		{
			// For an existing route, any change to the schedule or a fare goes through the
			// CHANGE_FARE_SCHEDULE branch of Response. That branch itself opens route management
			// and destroys this view, so the method returns here.
			if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule != gl.Schedules ||
				gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0] != gl.Economy_fare[gl.MakeRouteIdx] ||
				gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[1] != gl.Business_fare[gl.MakeRouteIdx] ||
				gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[2] != gl.First_fare[gl.MakeRouteIdx])
			{
				request_idx = REQUEST.CHANGE_FARE_SCHEDULE;
				Response();
				return;
			}

			// With nothing changed, route management is opened under the object tagged GameMain.
			GameObject subview = Resources.Load<GameObject>("SubView/MakeRoute/RouteManagementVC");
			GameObject s = Instantiate(subview);
			s.transform.SetParent(GameObject.FindWithTag("GameMain").GetComponent<Transform>()); 
			s = null;
			Destroy(gameObject.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Blocked during the tutorial; otherwise asks for confirmation with message 191, which
	/// closeMessageYes handles.
	/// </summary>
	public void Close()
	{
		if (gl.TutorialOn == true)
			return;

		showMessageBox(3, 191);
	}

	public void Help()
	{
		gl.PlaySound_HelpButton();
		// Help page 5 is selected before the help view is created.
		gl.HelpNum = 5;
		GameObject hvc = Resources.Load<GameObject>("SubView/HelpVC");
		Instantiate(hvc);
	}

	/// <summary>
	/// Stores the current leg's fares, then picks the next step. If free slots are below what the
	/// planes could fly, message 156 is shown and ChangeViewByMessageClose continues the same flow
	/// when it closes. Passenger routes go on to service selection. Cargo routes ask for
	/// confirmation with message 31, except the first leg of a stop-over route, which switches to
	/// leg 1 and reopens MakeRouteVC.
	/// </summary>
	public void Next()
	{
		for(int i = 0 ; i < 3 ; i++)
		{
			if(check_class[i] == false)
			{
				fare_class[i] = 0;
			}
		}
		gl.Economy_fare[gl.MakeRouteIdx] = (int)fare_class[0];
		gl.Business_fare[gl.MakeRouteIdx] = (int)fare_class[1];
		gl.First_fare[gl.MakeRouteIdx] = (int)fare_class[2];

		if(available_slot < schedule_basic)
		{
			showMessageBox(2, 156, 1);
		}
		else
		{
			if(gl.IsCargo == 0)
			{
				gl.PlaySound_OpeningPage();
				gl.MakeRouteChanged[1 + gl.MakeRouteIdx] = true;
				GameObject scvc = Resources.Load<GameObject>("SubView/MakeRoute/SelectServiceVC");
				Instantiate(scvc);
				Destroy(gameObject.transform.parent.gameObject);
			}
			else
			{
				if(gl.CityForRoute[2] == -1)
				{
					showMessageBox(3, 31);
				}
				else
				{
					if(gl.MakeRouteIdx == 0)
					{
						gl.PlaySound_OpeningPage();
						gl.MakeRouteIdx = 1;
						GameObject mrvc = Resources.Load<GameObject>("SubView/MakeRoute/MakeRouteVC");
						Instantiate(mrvc);
						Destroy(gameObject.transform.parent.gameObject);
					}
					else
					{
						showMessageBox(3, 31);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the fixed parts of the view from what InitData computed.
	/// </summary>
	public void UpdateView()
	{
		// Editing an existing route hides Next and Close, leaving Back as the way out.
		if(gl.IsNewRoute == false)
		{
			buttonNext.gameObject.SetActive(false);
			buttonClose.gameObject.SetActive(false);
		}

		if(gl.CityForRoute[2] == -1)
		{
			imageRoute.GetComponent<Image>().enabled = false;
			imageIcon.sprite = spriteIcon[gl.IsCargo];
			imageStopOver.gameObject.SetActive(false);
			// The displayed free slots add current_route_schedule back, because an edited route's
			// own flights are already in used_slot; 2 free plus 5 scheduled shows 7.
			textSlotFromCity.text = gl.City[gl.CityForRoute[0]].name + " : " + (unused_slot[0] + current_route_schedule) + "     " + gl.City[gl.CityForRoute[1]].name + " : " + (unused_slot[1] + current_route_schedule);
			textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name;
			textRoute.color = Color.white;
		}
		else
		{
			imageIcon.sprite = spriteIcon[2];
			imageStopOver.gameObject.SetActive(true);
			// The stop-over city adds the schedule twice, since each flight takes two of its
			// slots, matching the halving in InitData.
			textSlotFromCity.text = gl.City[gl.CityForRoute[0]].name + " : " + (unused_slot[0] + current_route_schedule) + "     " + gl.City[gl.CityForRoute[1]].name + " : " + (unused_slot[1] + current_route_schedule * 2) + "     " + gl.City[gl.CityForRoute[2]].name + " : " + (unused_slot[2] + current_route_schedule);
			// The label names only the leg being edited, using spriteStopOver[1] for the second
			// leg and [0] for the first.
			if((gl.IsNewRoute && gl.MakeRouteIdx == 1) || (!gl.IsNewRoute && gl.Route[0][gl.SelectedRoute].stop_over == 2))
			{
				textRoute.text = gl.City[gl.CityForRoute[1]].name + " - " + gl.City[gl.CityForRoute[2]].name;
				imageStopOver.sprite = spriteStopOver[1];
			}
			else
			{
				textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name;
				imageStopOver.sprite = spriteStopOver[0];
			}
			textRoute.color = gl.Gray;
			imageRoute.GetComponent<Image>().enabled = true;
		}

		// The route pill's width follows its text: the preferred width of child TextRoute plus 70.
		imageRoute.rectTransform.sizeDelta = new Vector2(imageRoute.transform.FindChild("TextRoute").GetComponent<Text>().preferredWidth + 70, imageRoute.rectTransform.sizeDelta.y);

		// Cargo routes use the cargo sprite and label the first class entry Ton.
		if(gl.IsCargo == 1)
		{
			imageCargo.sprite = spriteCargo;
			textClass[0].text = "Ton";
			textClass[0].fontSize = ASCII_FONT_SIZE;
			for (int i = 1; i < 3; i++)
				groupClass[i].SetActive(false);
		}
		for (int i = 0; i < 3; i++)
		{
			groupClass[i].SetActive(check_class[i]);
		}

		textScheduleBySlotValue.text = "" + available_slot;
		textScheduleByPlaneValue.text = "" + schedule_basic;
		textWeekValue.text = "" + gl.Schedules;
		textWeekValue.text = "" + gl.Schedules; 	//갱신을 위한테크닉
	}

	/// <summary>
	/// Once message 156 is dismissed, continues Next's flow: passenger routes go to service
	/// selection, and cargo routes get confirmation 31 through the delayed box.
	/// </summary>
	protected override void ChangeViewByMessageClose()
	{
		if (gl.MessageIndex == 156)
		{
			if (gl.IsCargo == 0)
			{
				gl.MakeRouteChanged[1 + gl.MakeRouteIdx] = true;
				var sv = Resources.Load<GameObject>("SubView/MakeRoute/SelectServiceVC");
				Instantiate(sv);
				Destroy(gameObject.transform.parent.gameObject);
			}
			else
				showDelayMessageBox(3, 31);
		}
	}

	protected override void closeMessageYes()
	{
		base.closeMessageYes();
		// Confirming message 31 commits the new route through the ADD_ROUTE branch.
		if (gl.MessageIndex == 31)
		{
			int[] plane_idx = new int[5];
			for(int i = 0; i < 5; i++)
			{
				if(gl.SelectedPlanes[i] >= 0)
				{
					plane_idx[i] = gl.Plane[0][gl.SelectedPlanes[i]].idx;
				}
				else
				{
					plane_idx[i] = -1;
				}
			}

			request_idx = REQUEST.ADD_ROUTE;
			Response();
		}
		else if (gl.MessageIndex == 191)
		{
			// Confirming 191 abandons route creation: the leg index, the visited flags and
			// IsNewRoute are reset before the view is destroyed.
			gl.MakeRouteIdx = 0;
			for (int i = 0; i < 5; i++)
				gl.MakeRouteChanged[i] = false;

			gl.IsNewRoute = false;
			Destroy(gameObject.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Runs one of three actions chosen by request_idx. GET_COMPETITOR rebuilds this view's data;
	/// the other two open the next view and destroy this one.
	/// </summary>
	void Response()
	{
		if(request_idx == REQUEST.ADD_ROUTE)
		{
			// The new entry is appended at RouteNum[0]. Its idx is 1 for the first route and
			// otherwise one more than the last entry's idx, so a last idx of 7 gives 8.
			if(gl.RouteNum[0] == 0)
			{
				gl.Route[0][gl.RouteNum[0]].idx = 1;
			}
			else
			{
				gl.Route[0][gl.RouteNum[0]].idx = gl.Route[0][gl.RouteNum[0]-1].idx + 1;
			}
			gl.Route[0][gl.RouteNum[0]].classify = gl.IsCargo;
			gl.Route[0][gl.RouteNum[0]].city[0] = gl.CityForRoute[0];
			gl.Route[0][gl.RouteNum[0]].city[1] = gl.CityForRoute[1];
			gl.Route[0][gl.RouteNum[0]].airport[0] = gl.AirportForRoute[0];
			gl.Route[0][gl.RouteNum[0]].airport[1] = gl.AirportForRoute[1];
			gl.Route[0][gl.RouteNum[0]].service_cost = 0;
			gl.Route[0][gl.RouteNum[0]].service_level = 0;
			for(int i = 0; i < 5; i++)
			{
				if(gl.SelectedPlanes[i] >= 0)
				{
					// Each assigned plane records the new route's idx, and empty plane slots store
					// -1.
					gl.Route[0][gl.RouteNum[0]].plane_idx[i] = gl.Plane[0][gl.SelectedPlanes[i]].idx;
					gl.Plane[0][gl.SelectedPlanes[i]].route_idx = gl.Route[0][gl.RouteNum[0]].idx;
				}
				else
				{
					gl.Route[0][gl.RouteNum[0]].plane_idx[i] = -1;
				}
			}
			gl.Route[0][gl.RouteNum[0]].schedule = gl.Schedules;
			// Only the economy fare is stored and the route is written as direct. In this class,
			// ADD_ROUTE is reached only after message 31, which Next and ChangeViewByMessageClose
			// show only for cargo.
			gl.Route[0][gl.RouteNum[0]].fare[0] = gl.Economy_fare[gl.MakeRouteIdx];
			gl.Route[0][gl.RouteNum[0]].fare[1] = 0;
			gl.Route[0][gl.RouteNum[0]].fare[2] = 0;
			gl.Route[0][gl.RouteNum[0]].cabin_service = 0;
			gl.Route[0][gl.RouteNum[0]].meal = 0;
			gl.Route[0][gl.RouteNum[0]].start_turn = gl.TurnNum;
			gl.Route[0][gl.RouteNum[0]].stop_over = 0;
			SceneLoader.Pmgr.AddUserRouteLine(gl.Route[0][gl.RouteNum[0]].classify);
			// RouteNum is incremented only after the entry and its map line are set up, so
			// everything above writes to the same index.
			gl.RouteNum[0]++;

			// RouteSum is kept symmetric: both directions of the city pair get the same company
			// and weekly counts.
			gl.RouteSum[gl.CityForRoute[0],gl.CityForRoute[1]].company_num[gl.IsCargo]++;
			gl.RouteSum[gl.CityForRoute[0],gl.CityForRoute[1]].schedule_num[gl.IsCargo] += gl.Schedules;
			gl.RouteSum[gl.CityForRoute[1],gl.CityForRoute[0]].company_num[gl.IsCargo]++;
			gl.RouteSum[gl.CityForRoute[1],gl.CityForRoute[0]].schedule_num[gl.IsCargo] += gl.Schedules;

			// Both endpoint airports use one slot per weekly flight.
			gl.UserAirport[0,gl.CityForRoute[0]].used_slot += gl.Schedules;
			gl.UserAirport[0,gl.CityForRoute[1]].used_slot += gl.Schedules;

			gl.MakeRouteIdx = 0;
			gl.IsNewRoute = false;

			for(int i = 0; i < 5;i++)
			{
				gl.MakeRouteChanged[i] = false;
			}

			gl.PlaySound_AfterOpeningNewRoute();
			SceneLoader.MainButtonMgr.RouteOpenAnimation();
			Destroy(gameObject.transform.parent.gameObject);
		}
		else if(request_idx == REQUEST.CHANGE_FARE_SCHEDULE)
		{
			// Route totals are adjusted only from the first leg, stop_over 0 or 1; for stop_over
			// 1, both CityForRoute[0] to [1] and [1] to [2] are adjusted.
			if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over < 2)
			{
				int range = 1;
				if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 1)
				{
					range = 2;
				}
				for(int i =0; i < range; i++)
				{
					// schedule_orig must be read here, before the route's schedule is overwritten
					// below.
					int schedule_orig = gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule;
					// company_num changes only when the route goes to or from zero weekly flights.
					if(gl.Schedules == 0)
					{
						if(schedule_orig > 0)
						{
							gl.RouteSum[gl.CityForRoute[i],gl.CityForRoute[i+1]].company_num[gl.IsCargo]--;
							gl.RouteSum[gl.CityForRoute[i+1],gl.CityForRoute[i]].company_num[gl.IsCargo]--;
						}
					}
					else if(gl.Schedules > 0)
					{
						if(schedule_orig == 0)
						{
							gl.RouteSum[gl.CityForRoute[i],gl.CityForRoute[i+1]].company_num[gl.IsCargo]++;
							gl.RouteSum[gl.CityForRoute[i+1],gl.CityForRoute[i]].company_num[gl.IsCargo]++;
						}
					}
					// Weekly totals shift by the difference, so going from 5 to 7 adds 2 in both
					// directions.
					gl.RouteSum[gl.CityForRoute[i],gl.CityForRoute[i+1]].schedule_num[gl.IsCargo] += gl.Schedules - schedule_orig;
					gl.RouteSum[gl.CityForRoute[i+1],gl.CityForRoute[i]].schedule_num[gl.IsCargo] += gl.Schedules - schedule_orig;						//항로 스케쥴 = 항로스케쥴 + (변경후 스케쥴 - 변경전 스케쥴)
				}
			}

			// Slot use at both cities shifts by the same difference; these lines must run before
			// the schedule is overwritten just after them.
			gl.UserAirport[0,gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0]].used_slot += gl.Schedules - gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule;
			gl.UserAirport[0,gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1]].used_slot += gl.Schedules - gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule;
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule = gl.Schedules;
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0] = gl.Economy_fare[gl.MakeRouteIdx];
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[1] = gl.Business_fare[gl.MakeRouteIdx];
			gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[2] = gl.First_fare[gl.MakeRouteIdx];

			// The second leg of a stop-over route is stored in the next entry; it is set to the
			// same weekly count, with its slots adjusted the same way.
			if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over == 1)
			{
				int r_idx = gl.SelectedRoute + 1;
				gl.UserAirport[0,gl.Route[gl.CompanyIndex][r_idx].city[0]].used_slot += gl.Schedules - gl.Route[gl.CompanyIndex][r_idx].schedule;
				gl.UserAirport[0,gl.Route[gl.CompanyIndex][r_idx].city[1]].used_slot += gl.Schedules - gl.Route[gl.CompanyIndex][r_idx].schedule;
				gl.Route[gl.CompanyIndex][r_idx].schedule = gl.Schedules;
			}

			gl.PlaySound_OpeningPage();
			GameObject subview = Instantiate(Resources.Load<GameObject>("SubView/MakeRoute/RouteManagementVC"));
			subview.transform.SetParent(SceneLoader.GameMainScene.transform);
			subview = null;
			SceneLoader.Cmgr.SetCityLabel();
			Destroy(gameObject.transform.parent.gameObject);
		}
		else if (request_idx == REQUEST.GET_COMPETITOR)
		{
			int[] city = new int[2];
			// The competitor list for the current leg is rebuilt from scratch each time this runs.
			gl.CompetitorRouteNum[gl.MakeRouteIdx] = 0;
			if(gl.IsNewRoute)
			{
				if(gl.MakeRouteIdx == 0)
				{
					city[0] = gl.CityForRoute[0];
					city[1] = gl.CityForRoute[1];
				}
				else
				{
					city[0] = gl.CityForRoute[1];
					city[1] = gl.CityForRoute[2];
				}
			}
			else	//재운항 일 경우 기존스케줄 가져오기
			{
				// When editing, the player's own route is placed first in the list.
				city[0] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0];
				city[1] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1];
				gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].company_name = gl.CompanyName[gl.CompanyIndex];
				for(int j = 0; j < 5;j++)
				{
					if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[j] > 0)
					{
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[j] = gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[j])].model;
					}
					else
					{
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[j] = -1;
					}
				}

				gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].schedule = gl.Route[gl.CompanyIndex][gl.SelectedRoute].schedule;
				for(int f = 0; f < 3; f++)
				{
					gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].fare[f] = gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[f];
				}
				gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].satisfaction = gl.Route[gl.CompanyIndex][gl.SelectedRoute].satisfaction;
				gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].occupancy = Function.GetRoutePassenger(true, gl.Route[gl.CompanyIndex][gl.SelectedRoute].passenger[0]);
				gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].passenger = Function.GetRoutePassenger(false, gl.Route[gl.CompanyIndex][gl.SelectedRoute].passenger[0]);
				gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].profit = gl.Route[gl.CompanyIndex][gl.SelectedRoute].profit[0];
				gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].stop_over = gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over;
				gl.CompetitorRouteNum[gl.MakeRouteIdx]++;
			}
			
			// Players whose running is 0 are skipped. Each remaining company adds at most one
			// entry: its first route on this city pair, in either direction, with the same cargo
			// flag and a nonzero schedule.
			for(int i = 0; i < gl.TotalPlayerNum; i++)
			{
				if(gl.User[i].running == 0) continue;

				for(int j = 0; j < gl.RouteNum[i]; j++)
				{
					if(gl.Route[i][j].classify != gl.IsCargo) continue;
					if((gl.Route[i][j].city[0] == city[0] && gl.Route[i][j].city[1] == city[1]) || (gl.Route[i][j].city[0] == city[1] && gl.Route[i][j].city[1] == city[0]))
					{
						// The player's own routes never count as competitors in this scan.
						if(i == gl.CompanyIndex) continue;
						if(gl.Route[i][j].schedule == 0) continue;
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].company_name = gl.CompanyName[i];
						for(int k = 0; k < 5;k++)
						{
							if(gl.Route[i][j].plane_idx[k] > 0)
							{
								gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[k] = gl.Plane[i][gl.getPlaneArrayIndex(i, gl.Route[i][j].plane_idx[k])].model;
							}
							else
							{
								gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].model[k] = -1;
							}
						}
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].schedule = gl.Route[i][j].schedule;
						for(int k = 0; k < 3; k++)
						{
							gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].fare[k] = gl.Route[i][j].fare[k];
						}
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].satisfaction = gl.Route[i][j].satisfaction;
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].occupancy = Function.GetRoutePassenger(true, gl.Route[i][j].passenger[0]);
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].passenger = Function.GetRoutePassenger(false, gl.Route[i][j].passenger[0]);
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].profit = gl.Route[i][j].profit[0];
						gl.CompetitorRoute[gl.MakeRouteIdx,gl.CompetitorRouteNum[gl.MakeRouteIdx]].stop_over = gl.Route[i][j].stop_over;
						gl.CompetitorRouteNum[gl.MakeRouteIdx]++;
						break;
					}
				}
			}

			// Data, costs and view are rebuilt in this order because each step reads what the one
			// before it set.
			InitData();
			UpdateCost();

			UpdateView();
		}
	}
}
