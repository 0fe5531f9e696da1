/*
 * Builds the panel for opening a route through a stopover, covering the three cities in
 * gl.CityForRoute and the two legs between them. Start looks up child widgets, applies localized
 * labels and a language-dependent font size, then calls GetAvailablePlanes and UpdateView.
 * GetAvailablePlanes fills the plane count and names, and UpdateView reads them along with
 * per-city airport state to set texts, sprites and button states. UpdateView clears check_route
 * whenever a plane, slot, counter or warehouse, or office is missing, and that flag alone decides
 * whether the open button is enabled. The button handlers play a sound, set gl flags and spawn
 * another view, and most of them also destroy this panel's parent.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class MakeRouteStopOver : NetworkObject {
	/// <summary>
	/// Start uses 30 for languages 0, 2 and 3 and 25 for every other language.
	/// </summary>
	const int ASCII_FONT_SIZE = 30;
	const int UNICODE_FONT_SIZE = 25;

	private Lang lang_mgr;

	public Image imagePlane;
	public Text textTitle;
	public Text textPlane;
	public Button buttonOpen;

	/// <summary>
	/// Three-element arrays are indexed by city in gl.CityForRoute. The two-element arrays below
	/// are indexed by leg: leg 0 runs from city 0 to city 1, and leg 1 from city 1 to city 2.
	/// </summary>
	public Image[] imageAirport = new Image[3];
	public Image[] imageSlot = new Image[3];
	public Image[] imageCounter = new Image[3];
	public Image[] imageOffice = new Image[3];
	public Text[] textDistance = new Text[2];
	public Text[] textFlightTime = new Text[2];
	public Button[] buttonCompetitor = new Button[2];

	/// <summary>
	/// As used in UpdateView: 1 is slot, 2 and 3 are counter open or to add, 4 and 5 are warehouse
	/// running or to add, 6 and 7 are office open or to add, 8 and 9 are plane present or none, 10
	/// and 11 are competitor none or present.
	/// </summary>
	public Sprite[] spriteButton = new Sprite[12];

	private Text[] textAirport = new Text[3];
	private Text[] textCity = new Text[3];
	private Text[] textSlot = new Text[3];
	private Text[] textSlotValue = new Text[3];
	private Text[] textCounter = new Text[3];
	private Text[] textCounterValue = new Text[3];
	private Text[] textOffice = new Text[3];
	private Text[] textOfficeValue = new Text[3];
	private Button buttonPlane;
	private Text textPlaneValue;

	private Text textRange;

	private Button[] buttonSlot = new Button[3];
	private Button[] buttonCounter = new Button[3];
	private Button[] buttonOffice = new Button[3];

	private int available_planes;
	private string available_planes_name;
	private int plane_type;
	private bool check_route = false;
	private bool range_enough = false;

	void Start() {
		gl.HelpNum = 2;
		
		// The string table is chosen by language index, so language 1 reads "makeroute_1".
		lang_mgr = new Lang("language", "makeroute_" + gl.Language);
		
		int font_size = UNICODE_FONT_SIZE;
		if(gl.Language == 0 || gl.Language == 2 || gl.Language == 3)
			font_size = ASCII_FONT_SIZE;

		textTitle.text = lang_mgr.getString("new_route_open");

		
		// Children are found by name plus the city index, so imageSlot[1] must contain
		// "TextSlot1", "TextSlotValue1" and "ButtonSlot1".
		for(int i = 0; i < 3; i++) {
			textAirport[i] = imageAirport[i].transform.FindChild("TextAirport" + i).GetComponent<Text>();
			textCity[i] = imageAirport[i].transform.FindChild("TextCity" + i).GetComponent<Text>();
			textSlot[i] = imageSlot[i].transform.FindChild("TextSlot" + i).GetComponent<Text>();
			textSlotValue[i] = imageSlot[i].transform.FindChild ("TextSlotValue" + i).GetComponent<Text> ( );
			buttonSlot[i] = imageSlot[i].transform.FindChild("ButtonSlot" + i).GetComponent<Button>();

			textCounter[i] = imageCounter[i].transform.FindChild("TextCounter" + i).GetComponent<Text>();
			textCounterValue[i] = imageCounter[i].transform.FindChild ( "TextCounterValue" + i ).GetComponent<Text> ( );
			buttonCounter[i] = imageCounter[i].transform.FindChild("ButtonCounter" + i).GetComponent<Button>();

			textOffice[i] = imageOffice[i].transform.FindChild("TextOffice" + i).GetComponent<Text>();
			textOfficeValue[i] = imageOffice[i].transform.FindChild ( "TextOfficeValue" + i ).GetComponent<Text> ( );
			buttonOffice[i] = imageOffice[i].transform.FindChild("ButtonOffice" + i).GetComponent<Button>();

			buttonPlane = imagePlane.transform.FindChild("ButtonPlane").GetComponent<Button>();
			textPlaneValue = imagePlane.transform.FindChild ("TextPlaneValue").GetComponent<Text>();
			
			textRange = imagePlane.transform.FindChild ("TextRange").GetComponent<Text> ();

			textSlot[i].text = lang_mgr.getString("available_slot");
			textCounter[i].text = lang_mgr.getString("counter");
			textOffice[i].text = lang_mgr.getString("office");
			
			textCity[i].fontSize = font_size;
			textSlot[i].fontSize = font_size;
			textCounter[i].fontSize = font_size;
			textOffice[i].fontSize = font_size;

			textSlotValue[i].fontSize = font_size;
			textCounterValue[i].fontSize = font_size;
			textOfficeValue[i].fontSize = font_size;
		}
		
		textPlane.text = lang_mgr.getString("available_planes");
		textPlane.fontSize = font_size;

		buttonOpen.transform.FindChild ("Text").GetComponent<Text> ().text = lang_mgr.getString ("open_route");

		check_route = true;

		// Must run before UpdateView, which reads available_planes, available_planes_name and
		// range_enough from it.
		GetAvailablePlanes ( );
		UpdateView();
	}

	/// <summary>
	/// Counts idle planes of the player at index 0 that can serve both legs. It also builds a
	/// display string: with planes A, B and C matching it gives "A, B" plus the "and_more" text,
	/// and a fourth match or more only raises the count.
	/// </summary>
	public void GetAvailablePlanes()
	{
		available_planes = 0;
		available_planes_name = string.Empty;

		// max_distance is the longer leg, for example legs of 3000 and 4500 km give 4500.
		int max_distance = gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1]);

		// The second leg is compared only when a third city is set (index above -1).
		if(gl.CityForRoute[2] > -1 && max_distance < gl.GetDistance(gl.CityForRoute[1], gl.CityForRoute[2]))
			max_distance = gl.GetDistance(gl.CityForRoute[1], gl.CityForRoute[2]);

		for (int i = 0; i < gl.PlaneNum[0]; ++i) {
			// A route_idx of -1 marks a plane not assigned to any route.
			if (gl.Plane [0][i].route_idx == -1) {
				// range_enough is set from range alone, before the type and status filters, so the
				// range message can stay hidden even when no plane passes them.
				if(gl.Plane[0][i].flight_range >= max_distance)
					range_enough = true;

				// A model with seat classes counts as type 0 and one without as type 1, so
				// gl.IsCargo 0 selects passenger planes.
				if (gl.PlaneInfo [gl.Plane [0][i].model].classnum > 0)
					plane_type = 0;
				else
					plane_type = 1;

				if (plane_type == gl.IsCargo
									&& gl.Plane [0][i].order_status == 0
									&& gl.Plane [0][i].lifetime_left > 0
									&& gl.Plane [0][i].flight_range >= max_distance
									&& gl.PlaneInfo [gl.Plane [0][i].model].flight_range >= 9800) {
					available_planes += 1;
					if (available_planes == 1)
						available_planes_name = gl.PlaneInfo [gl.Plane [0][i].model].name;
					else if (available_planes < 3)
						available_planes_name += ", " + gl.PlaneInfo [gl.Plane [0][i].model].name;
					else if(available_planes == 3)
						available_planes_name += lang_mgr.getString("and_more");
				}
			}
		}

		Debug.Log ("available_planes_name = " + available_planes_name);
	}

	/// <summary>
	/// Recomputes check_route from scratch: it starts true and each failing check below sets it
	/// false.
	/// </summary>
	public void UpdateView() {
		check_route = true;
		
		if(available_planes > 0) {
			textPlaneValue.text = available_planes_name;

			// When planes exist the plane button is locked and its add icon hidden; otherwise it
			// is enabled and shows the add icon.
			buttonPlane.interactable = false;
			buttonPlane.image.sprite = spriteButton[8];
			buttonPlane.transform.FindChild ("ImageAdd").gameObject.SetActive(false);
		}
		else {
			textPlaneValue.text = lang_mgr.getString("no");
			
			buttonPlane.interactable = true;
			buttonPlane.image.sprite = spriteButton[9];
			buttonPlane.transform.FindChild ("ImageAdd").gameObject.SetActive(true);

			check_route = false;
			Debug.Log("no plane");
		}

		// Units 0 shows kilometres, and any other value converts with gl.Kilometers2Miles.
		if(gl.DistanceUnits == 0) {
			textDistance [0].text = gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1]) + "km";
			textDistance [1].text = gl.GetDistance(gl.CityForRoute[1], gl.CityForRoute[2]) + "km";
		}
		else {
			textDistance [0].text = gl.Kilometers2Miles(gl.GetDistance(gl.CityForRoute[0], gl.CityForRoute[1])).ToString() + "mile";
			textDistance [1].text = gl.Kilometers2Miles(gl.GetDistance(gl.CityForRoute[1], gl.CityForRoute[2])).ToString() + "mile";
		}

		int display_etd = gl.GetFlightTime( gl.CityForRoute[0], gl.CityForRoute[1], 0.8f );
		int display_eta = gl.GetFlightTime( gl.CityForRoute[1], gl.CityForRoute[2], 0.8f );

		// Minutes are split into hours and minutes without zero padding, so 125 minutes shows "EST
		// 2:5".
		textFlightTime [0].text = "EST " + (display_etd / 60) + ":" + (display_etd % 60);
		textFlightTime [1].text = "EST " + (display_eta / 60) + ":" + (display_eta % 60);

		for(int i = 0; i < 2; ++i) {
			// Competitor counts are read per city pair and per mode (gl.IsCargo). The button is
			// highlighted when any competitor exists, but it only becomes clickable outside the
			// tutorial.
			if(gl.RouteSum[gl.CityForRoute[i], gl.CityForRoute[i+1]].company_num[gl.IsCargo] > 0) {
				buttonCompetitor[i].image.sprite = spriteButton[11];

				if(!gl.TutorialOn)
					buttonCompetitor[i].interactable = true;
				else
					buttonCompetitor[i].interactable = false;
			}
			else {
				buttonCompetitor[i].interactable = false;
				buttonCompetitor [i].image.sprite = spriteButton [10];
			}
		}

		for(int i = 0; i < 3; i ++) {
			textCity[i].text = gl.City[gl.CityForRoute[i]].name;
			textAirport[i].text = gl.AirportInfo[gl.CityForRoute[i]].name;

			// The stopover city needs more than one free slot and the end cities need more than
			// zero. For example, owned 5 and used 4 leaves 1 free, which passes for city 0 but
			// fails for city 1.
			int start_idx = 0;
			if(i == 1)
				start_idx = 1;

			buttonSlot[i].image.sprite = spriteButton[1];
			buttonSlot[i].interactable = true;
			buttonSlot[i].transform.FindChild ("ImageAdd").gameObject.SetActive(true);

			if(gl.UserAirport[0, gl.CityForRoute[i]].owned_slot - gl.UserAirport[0, gl.CityForRoute[i]].used_slot > start_idx) {
				textSlotValue[i].text = "" + (gl.UserAirport[0, gl.CityForRoute[i]].owned_slot - gl.UserAirport[0, gl.CityForRoute[i]].used_slot);
				textSlotValue[i].color = gl.Yellow;
			} else {
				textSlotValue[i].text = lang_mgr.getString("no");
				textSlotValue[i].color = gl.Red;

				check_route = false;
				Debug.Log("no slot(city" + i + ")");		
			}

			if(gl.IsCargo == 0) {
				// Counter values 0 and 100 both block the route. Value 0 shows "not_yet" and 100
				// shows "100%". Any other value shows counter_usage to one decimal, such as
				// "42.5%".
				if(gl.UserAirport[0, gl.CityForRoute[i]].counter == 0 || gl.UserAirport[0, gl.CityForRoute[i]].counter == 100) {
					buttonCounter[i].image.sprite = spriteButton[3];
					buttonCounter[i].interactable = true;
					buttonCounter[i].transform.FindChild ("ImageAdd").gameObject.SetActive(true);

					if(gl.UserAirport[0, gl.CityForRoute[i]].counter == 0)
						textCounterValue[i].text = lang_mgr.getString("not_yet");
					else
						textCounterValue[i].text = "100%";
						
					textCounterValue[i].color = gl.Red;
					
					check_route = false;
					Debug.Log("no counter(city" + i + ")");		
				} else {
					buttonCounter[i].image.sprite = spriteButton[2];
					buttonCounter[i].interactable = false;
					buttonCounter[i].transform.FindChild ("ImageAdd").gameObject.SetActive(false);
					textCounterValue[i].text = string.Format("{0:0.0}", gl.UserAirport[0, gl.CityForRoute[i]].counter_usage) + "%";
					textCounterValue[i].color = gl.Yellow;
				}
			}else {
				// In cargo mode the counter row is relabelled and reused for the warehouse, and
				// only a warehouse value of 1 passes.
				textCounter[i].text = lang_mgr.getString("cargo_storage");

                if (gl.UserAirport[0, gl.CityForRoute[i]].warehouse == 1) {
					buttonCounter[i].image.sprite = spriteButton[4];
					buttonCounter[i].interactable = false;
					buttonCounter[i].transform.FindChild ("ImageAdd").gameObject.SetActive(false);

					textCounterValue[i].text = lang_mgr.getString ("running");
					textCounterValue[i].color = gl.Yellow;
				} else {
					buttonCounter[i].image.sprite = spriteButton[5];
                    buttonCounter[i].interactable = true;
					buttonCounter[i].transform.FindChild ("ImageAdd").gameObject.SetActive(true);

					textCounterValue[i].text = lang_mgr.getString("not_yet");
					textCounterValue[i].color = gl.Red;

					check_route = false;
					Debug.Log("no warehouse(city" + i + ")");		
				}
			}

			// Offices follow the same 0 or 100 blocking rule as counters.
			if(gl.UserAirport[0, gl.CityForRoute[i]].office == 0 || gl.UserAirport[0, gl.CityForRoute[i]].office == 100) {
				buttonOffice[i].image.sprite = spriteButton[7];
				buttonOffice[i].interactable = true;
				buttonOffice[i].transform.FindChild ("ImageAdd").gameObject.SetActive(true);

				if(gl.UserAirport[0, gl.CityForRoute[i]].office == 0)
					textOfficeValue[i].text = lang_mgr.getString("not_yet");
				else
					textOfficeValue[i].text = "100%";

				textOfficeValue[i].color = gl.Red;

				check_route = false;
				Debug.Log("no office(city" + i + ")");		
			} else {
				buttonOffice[i].image.sprite = spriteButton[6];
				buttonOffice[i].interactable = false;
				buttonOffice[i].transform.FindChild ("ImageAdd").gameObject.SetActive(false);
				textOfficeValue[i].text = string.Format("{0:0.0}", gl.UserAirport[0, gl.CityForRoute[i]].office_usage) + "%";
				textOfficeValue[i].color = gl.Yellow;
			}
		}

		// The range message only sets text and does not touch check_route.
		if (range_enough)
			textRange.text = string.Empty;
		else
			textRange.text = lang_mgr.getString("not_enough_range");
		
		if(check_route){
			buttonOpen.interactable = true;
		
		}else{
			buttonOpen.interactable = false;

		}
	}

	/// <summary>
	/// sender is a city index from 0 to 2 and selects which city and airport the airport view opens
	/// on. The panel is destroyed before the main-scene objects are hidden and the airport objects
	/// shown.
	/// </summary>
	public void AirportFromMakeRoute(int sender) {
		gl.PlaySound_OpeningPage();
		gl.IsAirportView = true;
		gl.IsAirportFromMakeRoute = true;
		gl.SelectedCityforAirport = gl.CityForRoute[sender];
		gl.SelectedAirportforAirport = gl.AirportForRoute[sender];
		Destroy(gameObject.transform.parent.gameObject);
		gl.IsAirportView = true;
		SceneLoader.GameMainScene.SetGameMainObject(false, false);
		SceneLoader.AirportScene.SetAirportObject(true);
	}
	/// <summary>
	/// Opens the buy-plane view on top and leaves this panel in place.
	/// </summary>
	public void OrderPlane() {
		gl.PlaySound_OpeningPage();	
		gl.IsBuyPlaneFromSeatOrUpgrade = false;
		GameObject newMakeRoutePrefeb = Resources.Load("SubView/BuyPlane/BuyPlaneVC") as GameObject;
		Instantiate(newMakeRoutePrefeb);
	}
	/// <summary>
	/// Resets the saved scroll index and offset so the plane selection view starts at the top, then
	/// replaces this panel with it.
	/// </summary>
	public void OpenRoute() {
		gl.PlaySound_OpeningPage();
		
		GameObject newMakeRoutePrefeb = Resources.Load("SubView/MakeRoute/SelectPlanesVC") as GameObject;

		gl.IsSeatConfigurationFromPlaneDetail = true;

		gl.SaveSelectPlanesScrollStartIndex = 0;
		gl.SaveSelectPlanesScrollOffset = Vector3.zero;
		Instantiate(newMakeRoutePrefeb);
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	public void ViewCompetitor(int sender){	
		gl.PlaySound_OpeningPage();
		// sender is the leg index from 0 to 1 and is stored in gl.MakeRouteIdx.
		gl.MakeRouteIdx = sender;
		Instantiate(Resources.Load("SubView/CompetitorList/CompetitorListVC") as GameObject);
		gl.IsViewCompetitorFromMakeRoute = true;
		Destroy(gameObject.transform.parent.gameObject);	 
	}

	public void Help() {
		gl.PlaySound_HelpButton();
		GameObject newMessagePrefeb = Resources.Load("SubView/HelpVC") as GameObject;
		Instantiate(newMessagePrefeb);
	}
	
	/// <summary>
	/// Clears gl.IsNewRoute and removes the panel without opening another view.
	/// </summary>
	public void Close() {
		gl.PlaySound_ClosingPage();
		gl.IsNewRoute = false;
		Destroy(gameObject.transform.parent.gameObject);
	}
}
