/*
 * Shows one company's workforce popup: it works out headcount and monthly pay for five staff types
 * from the shared game state in gl, and lets the player step staffing and salary levels. Start
 * runs InitView for the localized labels, then CalcTotalSeat, which refills every route's
 * total_seat, then UpdateView. UpdateView calls UpdateEmployeeNum, which reads those seat totals
 * to count one staff group, so the order matters. The rate and salary handlers change EmployeeRate
 * or SalaryRate in gl, redraw through UpdateView and set is_changed_data. A salary raise at or
 * above the user's salary_basis goes through a message box, and the yes handler for message 99
 * applies it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Runtime.CompilerServices;

public class HumanVC : NetworkObject
{
	// UI component.
	public RectTransform				frame;															// 팝업 프레임.
	private Etc.Classes.Lang.Lang		lang_mgr;														// 언어 정보.
	public Text							humanTitle;														// 직원 제목.
	public Text[]						humanEmptype						= new Text[5];				// 직원 형태.
	public Text[]						humanTotalsalary					= new Text[5];				// 급여 합계.
	public Text							humanChangeemprate;												// 인력 구성비 변경.
	public Text							humanChangeempsalary;											// 평균 급여 변경.
	public Text							humanSatisfaction;												// 만족도.
	public Text							humanEmptotalsalary;											// 직원 합계.
	public Text[]						empRate								= new Text[5];				// 인력 비율.
	public Text[]						empSalary							= new Text[5];				// 직원 급여.
	public Text[]						empTotalSalary						= new Text[5];				// 급여 합계.
	public Sprite[]						levelImg;														// 레벨 이미지.
	public Image[]						imageEmpRateGraph					= new Image[5];				// 비율 그래프.
	public Image[]						imageEmpSalaryGraph					= new Image[5];				// 급여 그래프.
	public Button[]						empRateBtn							= new Button[2];			// 인력 비율 버튼.
	public Button[]						empSalaryBtn						= new Button[2];			// 평균 급여 버튼.
	public Sprite[]						satisImg;														// 만족도 이미지.
	public Image						empSatisImg;													// 만족도 이미지.
	public Text							empSatis;														// 만족도 상태.
	public Text							totalSalary;													// 급여 합계.
	
	// Other.
	private int[]						salary_basic						= new int[5] { 8200, 3800, 5900, 4300, 5800 };
	private bool						is_changed_data;												// 변경 값.
	private REQUEST						request_idx;													// 요청 번호.
	private enum REQUEST
	{
		CHANGE_HUMAN = 0,
	};
	// View main.
	void Start()
	{
		InitView();
		CalcTotalSeat();			// Calculate the total seats of each route.
		UpdateView();
		
		// Positions the frame a moment after Start, once the view has been filled.
		StartCoroutine(DelayInit());
	}
	// Init delay.
	IEnumerator DelayInit()
	{
		yield return new WaitForSeconds(0.01f);

		frame.anchoredPosition = new Vector2(0f, -26f);
	}
	// Initialize the View.
	private void InitView()
	{
		// When gl is null, lang_mgr stays unset and UpdateView returns early too, so the popup
		// keeps its prefab texts.
		if (gl == null) return;

		lang_mgr = new Etc.Classes.Lang.Lang("language", "human_" + gl.Language.ToString());
		humanTitle.text = lang_mgr.getString("title");
		// Set the human type.
		for (int i = 0; i < 5; i++)
		{
			humanEmptype[i].text = lang_mgr.getString("emptype_" + i);
			humanTotalsalary[i].text = lang_mgr.getString("totalsalary");
		}
		humanChangeemprate.text = lang_mgr.getString("changeemprate");
		humanChangeempsalary.text = lang_mgr.getString("changeempsalary");
		humanSatisfaction.text = lang_mgr.getString("satisfaction");
		humanEmptotalsalary.text = lang_mgr.getString("emptotalsalary");
	}
	// Update the view.
	private void UpdateView()
	{
		if (gl == null) return;

		// Check buttons that are rate and salary to update their status.
		if (gl.CompanyIndex == 0)
		{
			// Levels run from 0 to 4, and index 0 lowers while index 1 raises, matching
			// OnTouchRateButton. At 0 only the raise button is enabled; at 4 only the lower button
			// is.
			if (gl.EmployeeRate[gl.CompanyIndex] <= 0)
			{
				SetGui.SetButtonDisable(empRateBtn[0]);
				SetGui.SetButtonEnable(empRateBtn[1]);
            }
			else if (gl.EmployeeRate[gl.CompanyIndex] >= 4)
			{
                SetGui.SetButtonEnable(empRateBtn[0]);
                SetGui.SetButtonDisable(empRateBtn[1]);
            }
			else
			{
                SetGui.SetButtonEnable(empRateBtn[0]);
                SetGui.SetButtonEnable(empRateBtn[1]);
            }

			if (gl.SalaryRate[gl.CompanyIndex] <= 0)
			{
                SetGui.SetButtonDisable(empSalaryBtn[0]);
                SetGui.SetButtonEnable(empSalaryBtn[1]);
            }
			else if (gl.SalaryRate[gl.CompanyIndex] >= 4)
			{
                SetGui.SetButtonEnable(empSalaryBtn[0]);
                SetGui.SetButtonDisable(empSalaryBtn[1]);
            }
			else
			{
                SetGui.SetButtonEnable(empSalaryBtn[0]);
                SetGui.SetButtonEnable(empSalaryBtn[1]);
            }
		}
		else
		{
			// Any company other than index 0 gets all four buttons disabled, so its levels are
			// view-only here.
			SetGui.SetButtonDisable(empRateBtn[0]);
			SetGui.SetButtonDisable(empRateBtn[1]);
			SetGui.SetButtonDisable(empSalaryBtn[0]);
			SetGui.SetButtonDisable(empSalaryBtn[1]);
		}

		// Rate
		for (int i = 0; i < imageEmpRateGraph.Length; i++)
		{
			// 색칠한 비율 만큼 게이지 셋팅.
			if ((i) <= gl.EmployeeRate[gl.CompanyIndex])
				imageEmpRateGraph[i].sprite = levelImg[i];
			else
				imageEmpRateGraph[i].sprite = levelImg[5];
		}
		// Salary
		for (int i = 0; i < imageEmpSalaryGraph.Length; i++)
		{
			// Segments 0 up to the current level take their own level sprite and the rest take
			// levelImg[5]. For example, level 2 colours segments 0, 1 and 2 and blanks 3 and 4, so
			// levelImg needs at least six sprites.
			if ((i) <= gl.SalaryRate[gl.CompanyIndex])
				imageEmpSalaryGraph[i].sprite = levelImg[i];
			else
				imageEmpSalaryGraph[i].sprite = levelImg[5];
		}

		// Set the employee satisfaction status.
		if (gl.SalaryRate[gl.CompanyIndex] < gl.User[gl.CompanyIndex].salary_basis)
		{
			// Reached when SalaryRate is below the user's salary_basis; equal or higher counts as
			// satisfied.
			empSatisImg.sprite = satisImg[1];
			empSatis.text = lang_mgr.getString("unsatisfied");
			empSatis.color = new Color(255/255f, 40/255f, 0/255f);
		}
		else
		{
			empSatisImg.sprite = satisImg[0];
			empSatis.text = lang_mgr.getString("satisfied");
			empSatis.color = new Color(160/255f, 255/255f, 10/255f);
		}

		// Rewrites EmployeeSalary and EmployeeNum in gl, so it must run before the loop below
		// reads them. Each type's salary becomes salary_basic × (1 + 0.1 × SalaryRate); for
		// example, level 2 turns 8200 into 9840.
		UpdateEmployeeNum();

		// Set the type that is rate/salary/totalsalry.
		for (int i=0; i<5; ++i)
		{
			empRate[i].text = Currency.currency(gl.EmployeeNum[gl.CompanyIndex, i]);
			empSalary[i].text = Currency.currency(gl.EmployeeSalary[gl.CompanyIndex, i]) + "/" + lang_mgr.getString("month");
			// The row total is headcount × salary / 1000, truncated. For example, 120 staff at
			// 9840 gives 1180.
			int salary = (int)(gl.EmployeeNum[gl.CompanyIndex, i] * (gl.EmployeeSalary[gl.CompanyIndex, i] / 1000f));
			empTotalSalary[i].text = Currency.currencyL(salary) + "/" + lang_mgr.getString("month");
		}

		// HR costs throughout the year
		long salary_add = (long)gl.EmployeeNum[gl.CompanyIndex, 0] * (long)gl.EmployeeSalary[gl.CompanyIndex, 0] / 1000
						 + (long)gl.EmployeeNum[gl.CompanyIndex, 1] * (long)gl.EmployeeSalary[gl.CompanyIndex, 1] / 1000
						 + (long)gl.EmployeeNum[gl.CompanyIndex, 2] * (long)gl.EmployeeSalary[gl.CompanyIndex, 2] / 1000
						 + (long)gl.EmployeeNum[gl.CompanyIndex, 3] * (long)gl.EmployeeSalary[gl.CompanyIndex, 3] / 1000
						 + (long)gl.EmployeeNum[gl.CompanyIndex, 4] * (long)gl.EmployeeSalary[gl.CompanyIndex, 4] / 1000;
		// Each term is multiplied in long and cut by integer division before summing, so a large
		// headcount cannot overflow int. For example, 120 × 9840 / 1000 adds 1180.
		totalSalary.text = Currency.currencyL(salary_add) + "/" + lang_mgr.getString("month");
	}
	// Calculate the number of employees.
	private void UpdateEmployeeNum()
	{
		// ##### The number of employees by salary #####
		for (int type = 0; type < 5; ++type)
			gl.EmployeeSalary[gl.CompanyIndex, type] = (int)(salary_basic[type] * (gl.SalaryRate[gl.CompanyIndex] * 0.1f + 1.0f));

		// ##### The number of employees by employee type #####
		for (int type = 0; type < 5; ++type)
			gl.EmployeeNum[gl.CompanyIndex, type] = 0;

		// Directly employee
		for (int i=0; i<gl.PlaneNum[gl.CompanyIndex]; ++i)
		{
			// Only planes with order_status at or below 0 count. Type 0 gets the model's full
			// employee figure if it has classnum > 0, else 40%; type 2 always gets 80%. For
			// example, employee 20 with classnum 0 adds 8 to type 0 and 16 to type 2.
			if (gl.Plane[gl.CompanyIndex][i].order_status <= 0)
			{
				if (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > 0)
					gl.EmployeeNum[gl.CompanyIndex, 0] += gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].employee;
				else
					gl.EmployeeNum[gl.CompanyIndex, 0] += (int)(gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].employee * 0.4f);
				gl.EmployeeNum[gl.CompanyIndex, 2] += (int)(gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].employee * 0.8f);
			}
		}

		// Assigned rather than added, so type 1 restarts at 10 on each recount. It then gains 6
		// per city with an owned slot and a share of seats per route below.
		gl.EmployeeNum[gl.CompanyIndex, 1] = 10;	// Executive		e.g> CEO, President
		// Staff
		for (int i=0; i<Global.CityNum; ++i)
		{
			if (gl.UserAirport[gl.CompanyIndex, i].owned_slot > 0)
				gl.EmployeeNum[gl.CompanyIndex, 1] += 6;
		}
		// Flight attendant
		for (int i=0; i<gl.RouteNum[gl.CompanyIndex]; ++i)
		{
			// Uses the seat totals that CalcTotalSeat filled in Start, adding one per 1000 seats,
			// so 2,500 seats add 2. Each route also adds 5 to type 4.
			gl.EmployeeNum[gl.CompanyIndex, 1] += (int)((gl.Route[gl.CompanyIndex][i].total_seat[0] + gl.Route[gl.CompanyIndex][i].total_seat[1] + gl.Route[gl.CompanyIndex][i].total_seat[2]) * 0.001f);
			gl.EmployeeNum[gl.CompanyIndex, 4] += 5;
		}
		// Other
		gl.EmployeeNum[gl.CompanyIndex, 3] = (int)((gl.EmployeeNum[gl.CompanyIndex, 0] + gl.EmployeeNum[gl.CompanyIndex, 1] + gl.EmployeeNum[gl.CompanyIndex, 2] + gl.EmployeeNum[gl.CompanyIndex, 4]) * 0.1f);
		// Type 3 was just set to 10% of the other four types. Each airport whose own equals
		// CompanyIndex + 1 then adds 120 to type 3 and 28 to type 4, and those 28 are not part of
		// that 10%.
		for (int i=0; i<Global.CityNum; ++i)
		{
			if (gl.AirportInfo[i].own == (gl.CompanyIndex + 1))
			{
				gl.EmployeeNum[gl.CompanyIndex, 3] += 120;
				gl.EmployeeNum[gl.CompanyIndex, 4] += 28;
			}
		}

		// The scale factor comes from the unscaled total and grows with company size: a total of
		// 900 gives z = 1.1. The 3.5 cap is reached near 28,700 workers.
		int worker_sum = 0;
		for (int type = 0; type < 5; ++type)
			worker_sum += gl.EmployeeNum[gl.CompanyIndex, type];
		// Bring the total number of employees and add it to the general number.
		float z = 1.0f + Mathf.Pow(worker_sum / 900.0f, 0.93f) / 10;
		if (z > 3.5f)
			z = 3.5f;
		// Each type is multiplied by (0.85 + 0.15 × EmployeeRate) × z and truncated. For example,
		// 100 workers at rate 4 with z = 1.1 become 159.
		for (int type = 0; type < 5; ++type)
			gl.EmployeeNum[gl.CompanyIndex, type] = (int)(gl.EmployeeNum[gl.CompanyIndex, type] * (gl.EmployeeRate[gl.CompanyIndex] * 0.15f + 0.85f) * z);

		// Set the total number of employees.
		gl.EmployeeNum[gl.CompanyIndex, 5] = 0;
		// Slot 5 holds the sum of the five scaled types, so EmployeeNum's second dimension needs
		// six entries.
		for (int type = 0; type < 5; ++type)
		{
			gl.EmployeeNum[gl.CompanyIndex, 5] += gl.EmployeeNum[gl.CompanyIndex, type];
			Debug.Log(type + ":" + gl.EmployeeNum[gl.CompanyIndex, type]);
		}
	}
	// Calculate the total seat amount of the route.
	private void CalcTotalSeat()
	{
		// Rebuilds total_seat for every route from zero, so repeated calls don't accumulate.
		for (int i=0; i<gl.RouteNum[gl.CompanyIndex]; ++i)
		{
			for (int j=0; j<3; ++j)
				gl.Route[gl.CompanyIndex][i].total_seat[j] = 0;

			// The route's daily schedule is shared across its plane slots in order. Each plane
			// flies up to its GetMaxSchedule, and any remainder passes to the next slot.
			int schedule = gl.Route[gl.CompanyIndex][i].schedule;
			for (int j=0; j<5; ++j)
			{
				// The loop stops at the first slot at or below 0, so planes after an empty slot
				// are ignored. Trips left over when the slots run out add no seats.
				if (gl.Route[gl.CompanyIndex][i].plane_idx[j] > 0)
				{
					// Get the max schedule using the routes, num_plane.
					int max_schedule = gl.GetMaxSchedule(gl.Route[gl.CompanyIndex][i].city[0], gl.Route[gl.CompanyIndex][i].city[1], gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][i].plane_idx[j])].speed);
					// Seats added are seat_num × trips × 4. For example, schedule 5 with a first
					// plane limited to 3 adds seat_num × 12 and leaves 2 trips. A second plane
					// allowed at least 2 then adds seat_num × 8 and ends the loop.
					if (schedule > max_schedule)	// Aircraft's frequency rate of same model per day exceeded maximum allowable value.
					{
						for (int seat_type = 0; seat_type < 3; ++seat_type)
							gl.Route[gl.CompanyIndex][i].total_seat[seat_type] += gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][i].plane_idx[j])].seat_num[seat_type] * max_schedule * 4;
						schedule -= max_schedule;
					}
					else							// otherwise.
					{
						for (int seat_type = 0; seat_type < 3; ++seat_type)
							gl.Route[gl.CompanyIndex][i].total_seat[seat_type] += gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route[gl.CompanyIndex][i].plane_idx[j])].seat_num[seat_type] * schedule * 4;
						break;
					}
				}
				else
					break;
			}
		}
	}
	// When touching the help button.
	public void OnTouchHelp()
	{
		// HelpNum is set before HelpVC is instantiated.
		if (gl != null)
			gl.HelpNum = 15;

		gl.PlaySound_HelpButton();

		GameObject vc = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/HelpVC"));
	}
	// When touching the rate button.
	public void OnTouchRateButton(int index)
	{
		if (gl == null) return;
		// These guards repeat UpdateView's bounds, so the level stays within 0 to 4 even when the
		// button state lags.
		if (gl.EmployeeRate[gl.CompanyIndex] <= 0 && index == 0) return;
		if (gl.EmployeeRate[gl.CompanyIndex] >= 4 && index == 1) return;
		if (!empRateBtn[index].interactable) return;

		gl.PlaySound_PlusMinus();
		if (index == 0)
			gl.EmployeeRate[gl.CompanyIndex]--;
		else
			gl.EmployeeRate[gl.CompanyIndex]++;

		// The redraw recomputes headcounts and salaries from the new level and writes them back
		// into gl.
		UpdateView();
		is_changed_data = true;
	}
	// When touching the salary button.
	public void OnTouchSalaryButton(int index)
	{
		if (gl == null) return;
		if (gl.SalaryRate[gl.CompanyIndex] <= 0 && index == 0) return;
		if (gl.SalaryRate[gl.CompanyIndex] >= 4 && index == 1) return;
		if (!empSalaryBtn[index].interactable) return;

		// At or above salary_basis, a raise is not applied here. The message box asks instead, and
		// closeMessageYes performs the increment for message 99.
		if (index == 1 && gl.SalaryRate[gl.CompanyIndex] >= gl.User[gl.CompanyIndex].salary_basis)
		{
			showMessageBox(3, 99);
			return;
		}

		gl.PlaySound_PlusMinus();
		if (index == 0)
			gl.SalaryRate[gl.CompanyIndex]--;
		else
			gl.SalaryRate[gl.CompanyIndex]++;

		UpdateView();
		is_changed_data = true;
	}
	// When pressing yes on the Message Box.
	protected override void closeMessageYes()
	{
		base.closeMessageYes();
		// Applies the raise that OnTouchSalaryButton held back, with the same redraw and change
		// flag.
		if (gl.MessageIndex == 99)                          // Luxury level increased ..
		{
			gl.SalaryRate[gl.CompanyIndex]++;
			UpdateView();
			is_changed_data = true;
		}
	}
	// When touching the close button on popup.
	public void OnTouchClose()
	{
		gl.PlaySound_ClosingPage();
		Destroy(gameObject);
	}
}
