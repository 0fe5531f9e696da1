/*
 * Builds the panel for opening a route between the first two cities in gl.CityForRoute. Start
 * localizes labels and font sizes, then calls GetAvailablePlanes before UpdateView, because
 * UpdateView reads the plane count, name list and range flag it sets. UpdateView checks planes,
 * free slots, counters or warehouses, and offices at both airports, clears check_route for each
 * missing item, and enables the open button only when none is missing. The remaining handlers play
 * a sound and open the airport view, competitor list, plane purchase, plane selection or help, and
 * some of them destroy this panel's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MakeRoute : NetworkObject
{
	const int ASCII_FONT_SIZE = 30;
	const int UNICODE_FONT_SIZE = 25;

	Etc.Classes.Lang.Lang lang_mgr;

	public Image imageIcon;
	public Text textTitle;
	public Text textDistance;
	public Text textFlightTime;
	public Text textPlane;
	public Text textPlaneValue;
	public Text textRange;
	public Text textCompany;
	public Text textSchedule;

	public Text[] textAirport = new Text[2];
	public Text[] textCity = new Text[2];
	public Text[] textSlot = new Text[2];
	public Text[] textSlotValue = new Text[2];
	public Text[] textCounter = new Text[2];
	public Text[] textCounterValue = new Text[2];
	public Text[] textOffice = new Text[2];
	public Text[] textOfficeValue = new Text[2];

	public Button[] buttonSlot = new Button[2];
	public Button[] buttonCounter = new Button[2];
	public Button[] buttonOffice = new Button[2];
	public Button buttonPlane;
	public Button buttonCompetitor;
	public Button buttonOpen;

	public Sprite[] spriteIcon = new Sprite[3];
	public Sprite[] spriteStopOver = new Sprite[2];
	public Sprite[] spriteButton = new Sprite[14];

	/// <summary>
	/// Count of planes that pass every check in GetAvailablePlanes; the name string holds at most
	/// two model names plus the "and_more" text.
	/// </summary>
	private int available_planes = 0;
	private string available_planes_name;

	/// <summary>
	/// Recomputed for each plane in GetAvailablePlanes and compared with gl.IsCargo.
	/// </summary>
	private int plane_type = 0; //0:passenger, 1:cargo
	/// <summary>
	/// Set to true at the start of UpdateView and cleared by any missing requirement, so it decides
	/// whether the open button is enabled.
	/// </summary>
	private bool check_route = false;
	/// <summary>
	/// Set in GetAvailablePlanes when any plane with route_idx -1 can fly the distance, whatever
	/// its type or status.
	/// </summary>
	private bool range_enough = false;

	void Start () {
		lang_mgr = new Etc.Classes.Lang.Lang("language", "makeroute_" + gl.Language);
		
		// Languages 0, 2 and 3 get size 30; every other language value keeps 25.
		int fontSize = UNICODE_FONT_SIZE;
		if (gl.Language == 0 ||
		    gl.Language == 2 ||
		    gl.Language == 3) {
			fontSize = ASCII_FONT_SIZE;
		}

		textTitle.text = lang_mgr.getString("new_route_open");

		for (int i = 0; i < 2; i++) {
			textSlot[i].text = lang_mgr.getString("available_slot");
			textCounter[i].text = lang_mgr.getString("counter");
			textOffice[i].text = lang_mgr.getString("office");

			textCity[i].fontSize = fontSize;

			textSlot[i].fontSize = fontSize;
			textCounter[i].fontSize = fontSize;
			textOffice[i].fontSize = fontSize;

			textSlotValue[i].fontSize = fontSize;
			textCounterValue[i].fontSize = fontSize;
			textOfficeValue[i].fontSize = fontSize;
		}

		textPlane.text = lang_mgr.getString("available_planes");
		textPlane.fontSize = fontSize;

		buttonOpen.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("open_route");

		gl.HelpNum = 2;

		GetAvailablePlanes();
		UpdateView();

		// In the tutorial the first city's buttons are locked, and at step 23 the second city's
		// are locked too.
		if (gl.TutorialOn) {
			buttonSlot[0].interactable = false;
			buttonOffice[0].interactable = false;
			buttonCounter[0].interactable = false;
			if (gl.TutorialIdx == 23) {
				buttonSlot[1].interactable = false;
				buttonOffice[1].interactable = false;
				buttonCounter[1].interactable = false;
			}
		}
	}

	public void GetAvailablePlanes() {
		available_planes = 0;
		available_planes_name = string.Empty;
		// Distance uses only the first two route cities, even when a third is set.
		int distance = gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1]);
		for(int i=0; i<gl.PlaneNum[0]; i++) {
			// Only planes of company index 0 with route_idx -1 are examined.
			if (gl.Plane[0][i].route_idx == -1) {
				if (gl.Plane[0][i].flight_range >= distance) {
					range_enough = true;
				}
				// A model with any class count above zero is treated as passenger; zero classes
				// means cargo.
				if (gl.PlaneInfo[gl.Plane[0][i].model].classnum > 0) {
					plane_type = 0; //passenger
				} else {
					plane_type = 1; //cargo
				}
				if (plane_type == gl.IsCargo && gl.Plane[0][i].order_status == 0 &&
					gl.Plane[0][i].lifetime_left > 0 && gl.Plane[0][i].flight_range >= distance) {
					available_planes++;
					// With five matching planes A to E the text is "A, B" plus the and_more
					// string: the third appends the suffix once and later ones add nothing, while
					// the count still reaches 5.
					if (available_planes == 1) {
						available_planes_name = gl.PlaneInfo[gl.Plane[0][i].model].name;
					} else if (available_planes < 3) {
						available_planes_name += ", " + gl.PlaneInfo[gl.Plane[0][i].model].name;
					} else if (available_planes == 3) {
						available_planes_name += lang_mgr.getString("and_more");
					}
				}
			}
		}
		
	} //public void GetAvailablePlanes()

	public void UpdateView()
	{
		check_route = true;

		// gl.IsCargo (0 or 1) selects the icon.
		imageIcon.sprite = spriteIcon [gl.IsCargo];

		if (gl.DistanceUnits == 0) {
			textDistance.text = gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1]).ToString() + "km";
		} else {
			textDistance.text = gl.Kilometers2Miles(gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1])).ToString() + "mile";
		}

		int FlightTime = gl.GetFlightTime (gl.CityForRoute [0], gl.CityForRoute [1], 0.8f);
		// FlightTime is split by 60; e.g. 135 gives "EST 2:15", the minutes padded to two digits.
		textFlightTime.text = "EST " + (FlightTime / 60).ToString ()+ ":" + (FlightTime % 60).ToString ("00");

		// Having planes hides the add-plane button; having none enables it and blocks the route.
		if (available_planes > 0) {
			textPlaneValue.text = available_planes_name;
			buttonPlane.interactable = false;
			buttonPlane.transform.FindChild ("ImageAdd").gameObject.SetActive (false);
		} else {
			textPlaneValue.text = lang_mgr.getString("no");
			buttonPlane.interactable = true;
			buttonPlane.transform.FindChild ("ImageAdd").gameObject.SetActive (true);
			check_route = false;

			Debug.Log("no plane");
		}

		for(int i=0; i<2; i++) {
			textCity[i].text = gl.City[gl.CityForRoute[i]].name;
			textAirport[i].text = gl.AirportInfo[gl.CityForRoute[i]].name;

			buttonSlot[i].interactable = true;
			buttonSlot[i].transform.FindChild("ImageAdd").gameObject.SetActive(true);

			// Free slots are owned minus used; e.g. 3 owned and 1 used shows a yellow "2", while 0
			// or less shows "no" in red and blocks the route.
			if (gl.UserAirport[0, gl.CityForRoute[i]].owned_slot - gl.UserAirport[0, gl.CityForRoute[i]].used_slot > 0) {
				textSlotValue[i].text = "" + (gl.UserAirport[0, gl.CityForRoute[i]].owned_slot - gl.UserAirport[0, gl.CityForRoute[i]].used_slot);
				textSlotValue[i].color = gl.Yellow;
			} else {
				textSlotValue[i].text = lang_mgr.getString("no");
				textSlotValue[i].color = gl.Red;
				check_route = false;

				Debug.Log("no slot(city" + i + ")");
			}

			if (gl.IsCargo == 0) {
				// Both 0 and 100 count as missing: 0 shows "not_yet" and 100 shows "100%", and
				// either blocks the route. Other values show counter_usage with one decimal, e.g.
				// "42.5%".
				if (gl.UserAirport[0, gl.CityForRoute[i]].counter == 0 || gl.UserAirport[0, gl.CityForRoute[i]].counter == 100) {
					buttonCounter[i].interactable = true;
					buttonCounter[i].image.sprite = spriteButton[3];
					buttonCounter[i].transform.FindChild("ImageAdd").gameObject.SetActive(true);
					if (gl.UserAirport[0, gl.CityForRoute[i]].counter == 0) {
						textCounterValue[i].text = lang_mgr.getString("not_yet");
					} else {
						textCounterValue[i].text = "100%";
					}
					textCounterValue[i].color = gl.Red;
					check_route = false;
					
					Debug.Log("no counter(city" + i + ")");
				} else {
					buttonCounter[i].interactable = false;
					buttonCounter[i].image.sprite = spriteButton[2];
					buttonCounter[i].transform.FindChild("ImageAdd").gameObject.SetActive(false);
					textCounterValue[i].text = string.Format("{0:0.0}", gl.UserAirport[0, gl.CityForRoute[i]].counter_usage) + "%";
					textCounterValue[i].color = gl.Yellow;
				}

			} else {
				// In cargo mode the counter row is relabeled as storage and checks the warehouse
				// instead; only a value of 1 passes.
				textCounter[i].text = lang_mgr.getString("cargo_storage");
				
				if (gl.UserAirport[0, gl.CityForRoute[i]].warehouse == 1) {
					buttonCounter[i].interactable = false;
					buttonCounter[i].image.sprite = spriteButton[4];
					buttonCounter[i].transform.FindChild("ImageAdd").gameObject.SetActive(false);
					textCounterValue[i].text = lang_mgr.getString("running");
					textCounterValue[i].color = gl.Yellow;
				} else {
					buttonCounter[i].interactable = true;
					buttonCounter[i].image.sprite = spriteButton[5];
					buttonCounter[i].transform.FindChild("ImageAdd").gameObject.SetActive(true);
					textCounterValue[i].text = lang_mgr.getString("not_yet");
					textCounterValue[i].color = gl.Red;
					check_route = false;
					
					Debug.Log("no warehouse(city" + i + ")");
				}
			}
			
			// Offices follow the counter rule: 0 or 100 block the route, other values show
			// office_usage.
			if (gl.UserAirport[0, gl.CityForRoute[i]].office == 0 || gl.UserAirport[0, gl.CityForRoute[i]].office == 100) {
				buttonOffice[i].interactable = true;
				buttonOffice[i].transform.FindChild("ImageAdd").gameObject.SetActive(true);
				if (gl.UserAirport[0, gl.CityForRoute[i]].office == 0) {
					textOfficeValue[i].text = lang_mgr.getString("not_yet");
				} else {
					textOfficeValue[i].text = "100%";
				}
				textOfficeValue[i].color = gl.Red;
				check_route = false;
				
				Debug.Log("no office(city" + i + ")");
			} else {
				buttonOffice[i].interactable = false;
				buttonOffice[i].transform.FindChild("ImageAdd").gameObject.SetActive(false);
				textOfficeValue[i].text = string.Format("{0:0.0}", gl.UserAirport[0, gl.CityForRoute[i]].office_usage) + "%";
				textOfficeValue[i].color = gl.Yellow;
			}
		}

		if (range_enough) {
			textRange.text = string.Empty;
		} else {
			textRange.text = lang_mgr.getString("not_enough_range");
		}
		
		// Competitor data is read for this city pair and plane type; the button stays locked
		// during the tutorial.
		if (gl.RouteSum[gl.CityForRoute[0], gl.CityForRoute[1]].company_num[gl.IsCargo] > 0) {
			if (gl.TutorialOn == false) {
				buttonCompetitor.interactable = true;
			} else {
				buttonCompetitor.interactable = false;
			}
			buttonCompetitor.image.sprite = spriteButton[13];
			if(gl.RouteSum[gl.CityForRoute[0], gl.CityForRoute[1]].company_num[gl.IsCargo] == 1) {
				textCompany.text = gl.RouteSum[gl.CityForRoute[0], gl.CityForRoute[1]].company_num[gl.IsCargo] + lang_mgr.getString("company");
				textSchedule.text = gl.RouteSum[gl.CityForRoute[0], gl.CityForRoute[1]].schedule_num[gl.IsCargo] + lang_mgr.getString("schedules");
			} else {
				textCompany.text = gl.RouteSum[gl.CityForRoute[0], gl.CityForRoute[1]].company_num[gl.IsCargo] + lang_mgr.getString("company");
				textSchedule.text = gl.RouteSum[gl.CityForRoute[0], gl.CityForRoute[1]].schedule_num[gl.IsCargo] + lang_mgr.getString("schedules");
			}
		} else {
			textCompany.text = string.Empty;
			textSchedule.text = string.Empty;
			buttonCompetitor.interactable = false;
		}

		// Only when every check above passed can the route be opened.
		if (check_route) {
			SetGui.SetButtonEnable(buttonOpen);
		} else {
			SetGui.SetButtonDisable(buttonOpen);
		}
	}

	/// <summary>
	/// sender picks city 0 or 1 of the route; the panel is destroyed before the tutorial advance
	/// and the switch to the airport scene.
	/// </summary>
	public void AirportFromMakeRoute(int sender)
	{
		gl.PlaySound_OpeningPage ();

		gl.IsAirportView = true;
		gl.IsAirportFromMakeRoute = true;

		gl.SelectedCityforAirport = gl.CityForRoute[sender];
		gl.SelectedAirportforAirport = gl.AirportForRoute[sender];
		
		Object.Destroy(this.gameObject.transform.parent.gameObject);
		
		if (gl.TutorialOn && gl.TutorialIdx==18) {
			SceneLoader.tutorialMgr.Next();
		}
		
		gl.IsAirportView = true;
		SceneLoader.GameMainScene.SetGameMainObject(false, false);
		SceneLoader.AirportScene.SetAirportObject(true);	
	}
	
	public void ViewCompetitor()
	{
		gl.PlaySound_OpeningPage ();

		// The flag set below tells the competitor list it was opened from this panel, which is
		// then destroyed.
		gl.MakeRouteIdx = 0;
		GameObject prefab = Resources.Load<GameObject>("SubView/CompetitorList/CompetitorListVC");
		Object.Instantiate(prefab);
		gl.IsViewCompetitorFromMakeRoute = true;
		Object.Destroy(this.gameObject.transform.parent.gameObject);
	}

	public void OrderPlane()
	{
		gl.PlaySound_OpeningPage ();

		// This panel stays open while the purchase view is shown, so it can be revisited after
		// buying.
		gl.IsBuyPlaneFromSeatOrUpgrade = false;

		GameObject prefab = Resources.Load<GameObject>("SubView/BuyPlane/BuyPlaneVC");
		Object.Instantiate(prefab);
	}

	public void OpenRoute()
	{
		gl.PlaySound_OpeningPage ();

		GameObject prefab = Resources.Load<GameObject>("SubView/MakeRoute/SelectPlanesVC");
		gl.IsSeatConfigurationFromPlaneDetail = true;
		// Scroll position of the plane list is reset so selection starts at the top.
		gl.SaveSelectPlanesScrollStartIndex = 0;
		gl.SaveSelectPlanesScrollOffset = Vector3.zero;
		Object.Instantiate(prefab);
		Object.Destroy(this.gameObject.transform.parent.gameObject);
	}

	public void Help()
	{
		gl.PlaySound_HelpButton ();

		GameObject prefab = Resources.Load<GameObject>("SubView/HelpVC");
		Object.Instantiate(prefab);
	}

	public void Close()
	{
		gl.PlaySound_ClosingPage();

		// During the tutorial Close only plays the sound and leaves the panel open.
		if(gl.TutorialOn) return;

		gl.IsMapView = true;
		gl.IsNewRoute = false;
		Object.Destroy(this.gameObject.transform.parent.gameObject);
	}

	protected override void closeMessageYes()
	{
		// Adds nothing beyond the base behaviour.
		base.closeMessageYes();
	}
}
