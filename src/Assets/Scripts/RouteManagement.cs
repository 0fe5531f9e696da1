/*
 * Drives the route detail screen. It picks one route of company gl.CompanyIndex from the shared gl
 * state, fills labels, arrows and buttons for it, and hands off to other screens for planes,
 * schedules, service and competitors. updateAll is the refresh path: getRouteByType builds the
 * filtered list of route indices, updateText loads labels, updateView resolves gl.SelectedRoute
 * from that list and draws it, and checkAvailablePlanes then gathers candidate planes for company
 * 0. Left and Right step gl.ItemOrderIndex through the list, while Swap and a confirmed close go
 * through Response, which edits gl.Route in place. A stop-over trip is kept as two adjacent
 * gl.Route entries, stop_over 1 on the first leg and 2 on the second, and many steps read the
 * neighbour entry to reach the third city.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// showMessageBox, showDelayMessageBox and the two overridden message callbacks come from
/// NetworkObject; the overrides below react to the message indices this class raises.
/// </summary>
public class RouteManagement : NetworkObject
{
	/// <summary>
	/// Sizes the route index buffer; getRouteByType writes one slot per matching route.
	/// </summary>
	const int Max_Route_Number=4000;
	public Text	textTitle;
	public Text textStartCity;
	public Text textStartAirport;
	public Button buttonStartAirport;
	public Text textEndCity;
	public Text textEndAirport;
	public Button buttonEndAirport;
	public Image imageStopOver;
	public Image imageCodeShare;
	public Text textDistance;
	public Text textFlightTime;
	public Button buttonSwap;
	public Button buttonBack;
	public Button buttonLeft;
	public Button buttonRight;

	//NewRoute
	public Image imageNewRoute;
	public Text	textNewRouteText;
	//Profit
	public Text textProfitText;
	public Text	textProfit;
	public Image imageProfitVariation;
	public Text	textProfitVariation;
	//Passenger
	public Text textPassengerText;
	public Text	textPassenger;
	public Image imagePassengerVariation;
	public Text	textPassengerVariation;
	//Satisfaction
	public Text textSatisfactionText;
	public Text	textSatisfaction;
	//Occupancy
	public Text textOccupancyText;
	public Text	textOccupancy;
	public Image imageOccupancyVariation;
	public Text	textOccupancyVariation;
	//Eco,Bus,First State
	public Image imageEcoState;
	public Text	textEcoPer;
	public Image imageBusState;
	public Text	textBusPer;
	public Image imageFirstState;
	public Text	textFirstPer;

	public Sprite spriteArrowUp;
	public Sprite spriteArrowDown;
	public Sprite spriteStopOver1;
	public Sprite spriteStopOver2;
	public Sprite spriteCargo;

	//Airplanes
	public Button buttonSetAirplanes;
	/// <summary>
	/// One label per plane slot; updateView fills slot i from plane_idx[i] and blanks empty ones,
	/// matching the five slots every plane loop here walks.
	/// </summary>
	public Text[] textAirplanes = new Text[5];
	public Text textAirplaneSquad;

	//Schedules
	public Button buttonSetSchedules;
	public Text textSchedulesText;
	public Text textSchedules;
	public Image imageSchedulesVariation;
	public Text	textSchedulesVariation;

	//Fare
	public Text textFareText;
	public Image imageEcoCost;
	public Text	textEcoCost;
	public Text	textEcoRate;
	public Image imageEcoCostVariation;
	public Text	textEcoCostVariation;
	public Image imageBusCost;
	public Text	textBusCost;
	public Text	textBusRate;
	public Image imageBusCostVariation;
	public Text	textBusCostVariation;
	public Image imageFirstCost;
	public Text	textFirstCost;
	public Text	textFirstRate;
	public Image imageFirstCostVariation;
	public Text	textFirstCostVariation;

	//service
	public Button buttonSetService;
	/// <summary>
	/// Service panel root; updateView shows it for passenger routes and hides it for cargo routes.
	/// </summary>
	public GameObject _RouteService;
	public Text textServiceText;
	public Text	textServiceSatisfaction;

	//Competitors
	public Button buttonCompetitors;
	public Text textCompetitorsText;
	public Text textCompetitors;

	public Button buttonCloseRoute;

	/// <summary>
	/// Selects what Response does: SWAP_CITIES comes from Swap, CLOSE_ROUTE from an accepted close
	/// confirmation.
	/// </summary>
	enum REQUEST : int  	{ CLOSE_ROUTE, SWAP_CITIES };

	/// <summary>
	/// Longest leg of the route as measured by gl.GetDistance, set by checkAvailablePlanes; a free
	/// plane qualifies only if its flight_range reaches it.
	/// </summary>
	private float range;
	/// <summary>
	/// Count of filled plane slots on the selected route, set by planeCheck and shown in
	/// textAirplaneSquad.
	/// </summary>
	private int plane_num;
	int changed_schedule;
	/// <summary>
	/// Number of valid entries in route after getRouteByType.
	/// </summary>
	int total_item_num;

	/// <summary>
	/// 0 when the plane's model has any class (classnum &gt; 0), 1 otherwise; compared with
	/// gl.IsCargo to match planes to passenger or cargo routes.
	/// </summary>
	int plane_type;
	private bool selected_concorde;

	/// <summary>
	/// gl.Route indices of the routes that pass the current list filter, in gl.Route order;
	/// updateView maps a gl.ItemOrder position onto it.
	/// </summary>
	private int[] route = new int[Max_Route_Number];
	/// <summary>
	/// gl.Plane indices offered for this route: planes already on it come first, then free ones
	/// that qualify; available_planes counts the filled part.
	/// </summary>
	private int[] available_plane_list = new int[500];

	int available_planes;
	private REQUEST request_idx;

	// Use this for initialization
	void Start () {
		// Fixed button visibility is set first, then the first full refresh runs.
		viewDidLoad ();
		updateAll();
	}

	/// <summary>
	/// Any company other than index 0 gets a read-only view: editing, competitor and airport
	/// buttons are disabled and close is hidden. When opened from a plane detail or the game main
	/// screen there is no list to step through, so the Left and Right arrows are hidden.
	/// </summary>
	void viewDidLoad(){

		if (gl.CompanyIndex!=0) {
			SetGui.SetButtonDisable(buttonSetAirplanes);
			SetGui.SetButtonDisable(buttonSetSchedules);
			SetGui.SetButtonDisable(buttonSetService);
			SetGui.SetButtonDisable(buttonCompetitors);
			buttonCloseRoute.gameObject.SetActive(false);
			SetGui.SetButtonDisable(buttonStartAirport);
			SetGui.SetButtonDisable(buttonEndAirport);
		}

		if ((gl.IsRouteDetailFromPlaneDetail==true) || (gl.IsRouteDetailFromGameMain==true)){
			buttonLeft.gameObject.SetActive(false);
			buttonRight.gameObject.SetActive(false);
		}
		
	}	

	/// <summary>
	/// Order matters: getRouteByType must fill route before updateView looks gl.SelectedRoute up in
	/// it, and checkAvailablePlanes reads gl.SelectedRoute, so it runs last. updateView also runs
	/// after updateText, so its per-language new-route text replaces the loaded one. Planes are
	/// gathered only for company 0, the only one whose editing buttons stay enabled.
	/// </summary>
	void updateAll(){
		getRouteByType();
		updateText ();
		updateView ();

		if (gl.CompanyIndex==0) {
			checkAvailablePlanes();
		}
	}

	/// <summary>
	/// Prepares shared selection state in gl (SelectedPlanes, SelectedPlaneNum, IsCargo,
	/// CityForRoute) and fills available_plane_list. It is only called for company 0, so
	/// gl.CityForRoute[gl.CompanyIndex] below is slot 0.
	/// </summary>
	void checkAvailablePlanes(){

		available_planes=0;
		selected_concorde = false;
		
		// Existing route: its assigned plane slots are copied into gl.SelectedPlanes as gl.Plane
		// positions, with -1 marking an empty slot.
		if (gl.IsNewRoute==false){
			gl.SelectedPlaneNum=0;
			for (int i = 0; i < 5; i++) {
				// A plane_idx above zero means the slot holds a plane; gl.getPlaneArrayIndex turns
				// it into that plane's position in gl.Plane.
				if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i] > 0){
					gl.SelectedPlanes[i]=gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i]);
					if(gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[i]].model==94){
						selected_concorde=true;
					}
					gl.SelectedPlaneNum++;
				} else {
					gl.SelectedPlanes[i]=-1;
				}
			}

			// The route's passenger or cargo type decides which planes match in both scans below.
			gl.IsCargo = gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify; 
			
			// Fills up to three cities in flight order. Direct: start, end, -1. First leg: its two
			// cities plus the next entry's end city. Second leg: the previous entry's start city,
			// then this leg's two cities. A trip A-B-C stored as entries 5 (A-B) and 6 (B-C) gives
			// A, B, C whichever entry is selected.
			if(gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over == 0){
				gl.CityForRoute[gl.CompanyIndex]=gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[0];
				gl.CityForRoute[1]=gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[1];
				gl.CityForRoute[2]=-1;
			} else if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over == 1){
				gl.CityForRoute[gl.CompanyIndex]=gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[0];
				gl.CityForRoute[1]=gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[1];
				gl.CityForRoute[2]=gl.Route [gl.CompanyIndex][gl.SelectedRoute+1].city[1];
			} else {
				gl.CityForRoute[gl.CompanyIndex]=gl.Route [gl.CompanyIndex][gl.SelectedRoute-1].city[0];
				gl.CityForRoute[1]=gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[0];
				gl.CityForRoute[2]=gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[1];		
			}	
			
		} else {
			// New route: the next free entry at gl.RouteNum gets an idx one above the previous
			// entry's, or 1 if the company has none, and becomes the selection. With 3 routes and
			// the last idx 7, entry 3 gets idx 8.
			if (gl.RouteNum[gl.CompanyIndex] == 0) {
				gl.Route [gl.CompanyIndex][gl.RouteNum[gl.CompanyIndex]].idx=1;
			} else {
				gl.Route [gl.CompanyIndex][gl.RouteNum[gl.CompanyIndex]].idx=gl.Route [gl.CompanyIndex][gl.RouteNum[gl.CompanyIndex]-1].idx+1;
			}
			gl.SelectedRoute = gl.RouteNum [gl.CompanyIndex];
		}
		
		// First scan: planes already on this route (route_idx equals the route's idx) and of the
		// right type go first, at most five, the number of plane slots.
		for (int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++) {
			if ((gl.Plane[gl.CompanyIndex][i].route_idx == gl.Route [gl.CompanyIndex][gl.SelectedRoute].idx)) {
				
				if (gl.PlaneInfo [gl.Plane [gl.CompanyIndex][i].model].classnum > 0) {
					plane_type = 0;
				} else {
					plane_type = 1;
				}
				
				if (plane_type == gl.IsCargo) {
					available_plane_list [available_planes] = i;
					available_planes++;
					if (available_planes == 5)
						break;
				}
			}
		}

		Debug.Log("Used plane : " + available_planes);
		
		// range is the longer of the one or two legs; legs of 3000 and 4500 give 4500.
		range = gl.GetDistance(gl.CityForRoute[0],gl.CityForRoute[1]);
		if(gl.CityForRoute[2]>-1 && range<gl.GetDistance(gl.CityForRoute[1],gl.CityForRoute[2])){
			range=gl.GetDistance(gl.CityForRoute[1],gl.CityForRoute[2]);
		}
		
		
		// Second scan: free planes (no route, order_status 0, lifetime left) that can fly the
		// longest leg are appended until the list holds 500, its size.
		for (int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++) {
			if ((gl.Plane[gl.CompanyIndex][i].flight_range >= range)
			    && (gl.Plane[gl.CompanyIndex][i].route_idx == -1)
			    && (gl.Plane[gl.CompanyIndex][i].order_status == 0)
			    && (gl.Plane[gl.CompanyIndex][i].lifetime_left > 0)) {
				
				// On a stop-over route, a plane whose model flight_range in gl.PlaneInfo is below
				// 9800 is skipped even if its own flight_range reaches the longest leg.
				if ((gl.CityForRoute[2] > -1 && gl.PlaneInfo [gl.Plane [gl.CompanyIndex][i].model].flight_range<9800) == true){
					continue;
				}
				
				if (gl.PlaneInfo [gl.Plane [gl.CompanyIndex][i].model].classnum > 0) {
					plane_type = 0;
				} else {
					plane_type = 1;
				}
				
				if (plane_type == gl.IsCargo) {
					available_plane_list [available_planes] = i;
					available_planes++;
					if (available_planes == 500)
						break;
				}
				
			}
			
		}

	}

	
	/// <summary>
	/// Counts the filled plane slots of the selected route; plane_idx {12, 4, 0, 0, 0} gives 2.
	/// </summary>
	void planeCheck(){

		plane_num = 0;
		for (int i = 0; i < 5; i++) {
			if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[i] > 0){
				plane_num++;
			}
		}
	}

		
	/// <summary>
	/// Clamps each class fare of the selected route into a band around the basic fare, and zeroes
	/// the fares of classes no assigned plane has seats for. It sets gl.ClassCheck[class] to 1 or
	/// 0, which updateView reads to show or hide each class row. It writes gl.Route directly, so
	/// opening the view can change stored fares.
	/// </summary>
	void checkClassSeat(){

		int basic_fare=gl.GetBasicFare(gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[0],gl.Route[gl.CompanyIndex][gl.SelectedRoute].city[1],gl.Route[gl.CompanyIndex][gl.SelectedRoute].classify);

		// When the first plane slot holds model 94, the whole band is tripled.
		if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[0] > 0
		    && gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[0])].model == 94) {
			basic_fare*=3;
		}

		// Bands per class are basic times 1, 2.5 and 5, each from 0.4x to 1.6x, truncated to int.
		// Basic 200 gives economy 80-320, business 200-800 and first 400-1600.
		int[] min_fare=new int[3];
		int[] max_fare=new int[3];

		min_fare[0]=(int)(basic_fare*0.4f);
		max_fare[0]=(int)(basic_fare*1.6f);

		min_fare[1]=(int)(basic_fare*2.5f*0.4f);
		max_fare[1]=(int)(basic_fare*2.5f*1.6f);

		min_fare[2]=(int)(basic_fare*5.0f*0.4f);
		max_fare[2]=(int)(basic_fare*5.0f*1.6f);
		
		// For each class, the first plane with seats in it marks the class as offered and clamps
		// the fare. The plane loop stops only when a clamp happened; otherwise it goes on checking
		// later slots.
		for (int class_idx=0; class_idx<3; class_idx++) {
			gl.ClassCheck[class_idx] = 0;
			for (int plane_idx=0; plane_idx<5; plane_idx++) {
				if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[plane_idx] > 0 
				    && gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route[gl.CompanyIndex][gl.SelectedRoute].plane_idx[plane_idx])].seat_num[class_idx] > 0) {
					
					gl.ClassCheck[class_idx]=1;
					if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[class_idx] < min_fare[class_idx]){
						gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[class_idx]=min_fare[class_idx];
						break;
					} else if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[class_idx] > max_fare[class_idx]){
						gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[class_idx]=max_fare[class_idx];
						break;
					}
				}
				
			}

			// No plane offers this class, so its fare is cleared; a fleet with no first-class
			// seats ends with fare[2] == 0.
			if (gl.ClassCheck[class_idx]==0){
				gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[class_idx]=0;
			}
		}
		
	}
	
	/// <summary>
	/// Rebuilds route with the gl.Route indices of the company's routes whose type equals
	/// gl.IsCargo and that pass gl.RouteListType, optionally narrowed to one airport. Entries keep
	/// gl.Route order.
	/// </summary>
	void getRouteByType() {

		total_item_num = 0;
		
		for (int i = 0; i < gl.RouteNum[gl.CompanyIndex]; i++) {
			
			int a=gl.Route[gl.CompanyIndex][i].city[0];
			int b=gl.Route[gl.CompanyIndex][i].city[1];
			
			int start_air_idx=gl.Route [gl.CompanyIndex][i].airport[0];
			int end_air_idx=gl.Route [gl.CompanyIndex][i].airport[1];


			int air_passenger_num_a=0;
			int air_passenger_num_b=0;
			
			// Only routes of the currently listed type are considered.
			if (gl.Route[gl.CompanyIndex][i].classify == gl.IsCargo) {
				
				
				// company_num of the leg's city pair is the figure compared below. When this leg
				// has at most one, the paired leg of a stop-over trip is read too: the next entry
				// for stop_over 1, the previous entry for 2. A trip therefore counts by either
				// leg.
				air_passenger_num_a=gl.RouteSum[a,b].company_num[gl.IsCargo];
				if(air_passenger_num_a <= 1){

					if(gl.Route[gl.CompanyIndex][i].stop_over == 1) {

						air_passenger_num_b=gl.RouteSum[gl.Route[gl.CompanyIndex][i+1].city[0],gl.Route[gl.CompanyIndex][i+1].city[1]].company_num[gl.IsCargo];

					} else if(gl.Route[gl.CompanyIndex][i].stop_over == 2){

						air_passenger_num_b=gl.RouteSum[gl.Route[gl.CompanyIndex][i-1].city[0],gl.Route[gl.CompanyIndex][i-1].city[1]].company_num[gl.IsCargo];

					}
				}



				// List types: 0 is every route; 1 is more than one company on this leg or its
				// paired leg; 2 is at most one on both; 3 is only stop-over legs. Under type 1, a
				// leg at 1 whose paired leg is at 3 is included. A direct route leaves b at 0, so
				// it is judged by a alone.
				if(gl.IsRouteListFromAirport==false) {
					if (gl.RouteListType == 0 || 
						( gl.RouteListType == 1 &&  air_passenger_num_a > 1 ) ||
					    ( gl.RouteListType == 1 &&  air_passenger_num_a <= 1 && air_passenger_num_b > 1) ||
					    ( gl.RouteListType == 2 &&  air_passenger_num_a <= 1 && air_passenger_num_b <= 1) ||
					    ( gl.RouteListType == 3 && gl.Route[gl.CompanyIndex][i].stop_over > 0) 
					    ) {
						route[total_item_num] = i;
						total_item_num++;
					}
				}else{
					// Airport list: a route is kept only if its start city and airport, or its end
					// city and airport, equal the selected pair; the same type filter then
					// applies.
					if ((a==gl.SelectedCityforAirport && start_air_idx == gl.SelectedAirportforAirport ) ||
					    (b==gl.SelectedCityforAirport && end_air_idx == gl.SelectedAirportforAirport)){
						if (gl.RouteListType == 0 || 
							( gl.RouteListType == 1 &&  air_passenger_num_a > 1 ) ||
					        ( gl.RouteListType == 1 &&  air_passenger_num_a <= 1 && air_passenger_num_b > 1) ||
					        ( gl.RouteListType == 2 &&  air_passenger_num_a <= 1 && air_passenger_num_b <= 1) ||
					        ( gl.RouteListType == 3 && gl.Route[gl.CompanyIndex][i].stop_over > 0) 
						    ) {
							route[total_item_num] = i;
							total_item_num++;
						}
					}
					
				}
			}
		}

	}

	/// <summary>
	/// Draws every widget for gl.SelectedRoute and sets button states. When opened from the route
	/// list it first resolves the route: the position i whose gl.ItemOrder entry equals
	/// gl.ItemOrderIndex picks route[i]. If none matches, gl.SelectedRoute keeps its previous
	/// value.
	/// </summary>
	public void updateView(){
		if (gl.IsRouteDetailFromPlaneDetail == false && gl.IsRouteDetailFromGameMain == false) {
			for (int i = 0; i < total_item_num; i++) {
				if (gl.ItemOrder [i] == gl.ItemOrderIndex) {
					gl.SelectedRoute = route [i];
					break;
				}
			}
		}
		
		// Both must run before drawing: planeCheck sets plane_num, and checkClassSeat clamps fares
		// and sets the gl.ClassCheck flags read in the fare section.
		planeCheck ();
		checkClassSeat ();
		
		//화물인지 승객인지에 따라 업데이트할 text가 다름
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].start_turn != gl.TurnNum) {
			
			// A route whose start_turn is not the current turn shows its statistics block; one
			// opened this turn gets the new-route banner instead.
			imageNewRoute.gameObject.SetActive (false);
			
			textProfitText.gameObject.SetActive (true);
			textProfit.gameObject.SetActive (true);
			textProfitVariation.gameObject.SetActive (true);
			textPassengerText.gameObject.SetActive (true);
			textPassenger.gameObject.SetActive (true);
			textPassengerVariation.gameObject.SetActive (true);
			textOccupancyText.gameObject.SetActive (true);
			textOccupancy.gameObject.SetActive (true);
			textOccupancyVariation.gameObject.SetActive (true);
			textSatisfactionText.gameObject.SetActive (true);
			textSatisfaction.gameObject.SetActive (true);
			
			// classify 0 takes the passenger labels and class state icons; any other value is
			// drawn as cargo.
			if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify == 0) {	//승객

				if(gl.Language == 0){
					textPassengerText.text="Passenger";
				}else if(gl.Language == 1){
					textPassengerText.text="승객";
				}else if(gl.Language == 2){
					textPassengerText.text="Pasajero";
				}else if(gl.Language == 3){					
					textPassengerText.text="Passagier";
				}else if(gl.Language == 4){
					textPassengerText.text="乘客";
				}else if(gl.Language == 5){
					textPassengerText.text="乗客";
				}else if(gl.Language == 6){
					textPassengerText.text="乘客";
				}else if(gl.Language == 7){
					textPassengerText.text="Пассажиры";
				}

				imageEcoState.gameObject.SetActive (true);
				imageBusState.gameObject.SetActive (true);
				imageFirstState.gameObject.SetActive (true);
				
			} else {	//화물

				if(gl.Language == 0){
					textPassengerText.text="Cargo";
				}else if(gl.Language == 1){
					textPassengerText.text="화물";
				}else if(gl.Language == 2){
					textPassengerText.text="Carga";
				}else if(gl.Language == 3){					
					textPassengerText.text="Fracht";
				}else if(gl.Language == 4){
					textPassengerText.text="貨物";
				}else if(gl.Language == 5){
					textPassengerText.text="貨物";
				}else if(gl.Language == 6){
					textPassengerText.text="货物";
				}else if(gl.Language == 7){
					textPassengerText.text="Грузы";
				}

				//Eco,First,Busines State는 비활성화!
				imageEcoState.gameObject.SetActive (false);
				imageBusState.gameObject.SetActive (false);
				imageFirstState.gameObject.SetActive (false);
			}
			
			int monPre;
			
			// Slot 0 of each history array is compared with slot monPre.
			if (SceneLoader.gl.IncrementRoutes == 0) {	//현재 달
				monPre = 1;
			} else {
				monPre = 12;	//1년 전
			}
			
			// Arrow and amount show the change in profit, and the amount is the larger value minus
			// the smaller. profit[0] 500 against profit[monPre] 350 gives an up arrow and 150K in
			// green; 350 against 500 gives a down arrow and 150K in red; equal values hide the
			// arrow.
			if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [0] - gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [monPre] > 0) {
				imageProfitVariation.sprite = spriteArrowUp;
				imageProfitVariation.gameObject.SetActive (true);
				textProfitVariation.text = Currency.currency (gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [0] - gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [monPre]) + "K";
				textProfitVariation.color = gl.Green;
			} else if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [0] - gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [monPre] < 0) {
				imageProfitVariation.sprite = spriteArrowDown;
				imageProfitVariation.gameObject.SetActive (true);
				textProfitVariation.text = Currency.currency (gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [monPre] - gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [0]) + "K";
				textProfitVariation.color = gl.Red;
			} else {
				imageProfitVariation.gameObject.SetActive (false);
			}
			
			
			// Function.GetRoutePassenger is called with false for the amount shown as passengers
			// or tons, and with true for the value shown as occupancy percent. Both follow the
			// same up, down or hidden pattern as profit.
			if (Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]) - Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre]) > 0) {
				imagePassengerVariation.sprite = spriteArrowUp;
				imagePassengerVariation.gameObject.SetActive (true);
				textPassengerVariation.text = Currency.currency (Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]) - Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre]));
				textPassengerVariation.color = gl.Green;
			} else if (Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]) - Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre]) < 0) {
				imagePassengerVariation.sprite = spriteArrowDown;
				imagePassengerVariation.gameObject.SetActive (true);
				textPassengerVariation.text = Currency.currency (Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre]) - Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]));
				textPassengerVariation.color = gl.Red;
			} else {
				imagePassengerVariation.gameObject.SetActive (false);
			}
			
			
			if (Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]) - Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre]) > 0) {
				imageOccupancyVariation.sprite = spriteArrowUp;
				imageOccupancyVariation.gameObject.SetActive (true);
				textOccupancyVariation.text = Currency.currency (Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]) - Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre])) + "%";
				textOccupancyVariation.color = gl.Green;
			} else if (Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]) - Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre]) < 0) {
				imageOccupancyVariation.sprite = spriteArrowDown;
				imageOccupancyVariation.gameObject.SetActive (true);
				textOccupancyVariation.text = Currency.currency (Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [monPre]) - Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0])) + "%";
				textOccupancyVariation.color = gl.Red;
			} else {
				imageOccupancyVariation.gameObject.SetActive (false);
			}
		} else {
			// New route: the banner is shown and all statistics, arrows and class state icons are
			// hidden.
			imageNewRoute.gameObject.SetActive (true);

			if(gl.Language == 0){
				textNewRouteText.text="Newly Opened Route";
			}else if(gl.Language == 1){
				textNewRouteText.text="신규 개설 항로";
			}else if(gl.Language == 2){
				textNewRouteText.text="Abrir nuevas rutas";
			}else if(gl.Language == 3){			
				textNewRouteText.text="Neue offene Flugroute";
			}else if(gl.Language == 4){
				textNewRouteText.text="打開新航線";
			}else if(gl.Language == 5){
				textNewRouteText.text="新ルートオープン";
			}else if(gl.Language == 6){
				textNewRouteText.text="打开新航线";
			}else if(gl.Language == 7){
				textNewRouteText.text="Недавно открытые маршруты";
			}

			textProfitText.gameObject.SetActive (false);
			textProfit.gameObject.SetActive (false);
			imageProfitVariation.gameObject.SetActive (false);
			textProfitVariation.gameObject.SetActive (false);
			textPassengerText.gameObject.SetActive (false);
			textPassenger.gameObject.SetActive (false);
			imagePassengerVariation.gameObject.SetActive (false);
			textPassengerVariation.gameObject.SetActive (false);
			textOccupancyText.gameObject.SetActive (false);
			textOccupancy.gameObject.SetActive (false);
			imageOccupancyVariation.gameObject.SetActive (false);
			textOccupancyVariation.gameObject.SetActive (false);
			textSatisfaction.gameObject.SetActive (false);
			textSatisfactionText.gameObject.SetActive (false);
			
			imageEcoState.gameObject.SetActive (false);
			imageBusState.gameObject.SetActive (false);
			imageFirstState.gameObject.SetActive (false);
		}
		
		//(승객 / 화물) 좌석 / 톤당 요금
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify == 0) {
			
			// Passenger routes show three fare rows and the service panel; cargo routes reuse the
			// economy row for a per-ton price with the cargo sprite and hide business, first and
			// service.
			if(gl.Language == 0){
				textFareText.text="Class Fare";
			}else if(gl.Language == 1){
				textFareText.text="좌석 요금";
			}else if(gl.Language == 2){
				textFareText.text="Costo/clase";
			}else if(gl.Language == 3){			
				textFareText.text="Klassentarif";
			}else if(gl.Language == 4){
				textFareText.text="等級票價";
			}else if(gl.Language == 5){
				textFareText.text="運賃";
			}else if(gl.Language == 6){
				textFareText.text="等级票价";
			}else if(gl.Language == 7){
				textFareText.text="Класс билета";
			}


			imageEcoCost.gameObject.SetActive (true);
			imageBusCost.gameObject.SetActive (true);
			imageFirstCost.gameObject.SetActive (true);
			
			_RouteService.SetActive(true);
			
		} else {
			
			if(gl.Language == 0){
				textFareText.text="Freight Fare";
			}else if(gl.Language == 1){
				textFareText.text="화물 요금";
			}else if(gl.Language == 2){
				textFareText.text="Costo/carga";
			}else if(gl.Language == 3){		
				textFareText.text="Frachttarif";
			}else if(gl.Language == 4){
				textFareText.text="貨運票價";
			}else if(gl.Language == 5){
				textFareText.text="貨物料金";
			}else if(gl.Language == 6){
				textFareText.text="货运票价";
			}else if(gl.Language == 7){
				textFareText.text="Класс груза";
			}

			
			imageEcoCost.sprite=spriteCargo;
			
			imageBusCost.gameObject.SetActive (false);
			imageFirstCost.gameObject.SetActive (false);
			
			_RouteService.SetActive(false);
		}
		
		// Names follow the route's current city order, so a Swap exchanges start and end here.
		textStartCity.text = gl.City [gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0]].name;
		textStartAirport.text = gl.AirportInfo [gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0]].name;
		textEndCity.text = gl.City [gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1]].name;
		textEndAirport.text = gl.AirportInfo [gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1]].name;
		// Stop-over legs always have Swap disabled; a direct route allows it only for company 0.
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over > 0) {

			imageStopOver.gameObject.SetActive (true);

			SetGui.SetButtonDisable(buttonSwap);

			if(gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over==1){
				imageStopOver.sprite=spriteStopOver1;
			}else{
				imageStopOver.sprite=spriteStopOver2;
			}
		}else{
			imageStopOver.gameObject.SetActive (false);

			if (gl.CompanyIndex != 0) {
				SetGui.SetButtonDisable(buttonSwap);
			} else {
				SetGui.SetButtonEnable(buttonSwap);
			}
		}
		
		// gl.DistanceUnits 0 shows km; otherwise the gl.Kilometers2Miles value is shown in miles.
		// Only the selected leg's two cities are measured.
		if (gl.DistanceUnits == 0) {
			textDistance.text = gl.GetDistance (gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1]).ToString () + "km ";
		} else {
			textDistance.text = gl.Kilometers2Miles(gl.GetDistance (gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1])).ToString () + "mi ";
		}
		
		// Flight time uses the speed of the plane in the first slot and is read as minutes, so 135
		// shows EST 2:15. With no plane in the first slot the label is not updated.
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [0] > 0) {
			int g = gl.GetFlightTime (gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1], gl.Plane [gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [0])].speed);
			textFlightTime.text = "EST " + (g / 60).ToString () + ":" + (g % 60).ToString ("00");
		}
		
		
		textProfit.text = "$" + Currency.currency (gl.Route [gl.CompanyIndex][gl.SelectedRoute].profit [0]) + "K";
		
		textOccupancy.text = Function.GetRoutePassenger(true,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]).ToString () + "%";
		
		// classify 1 appends " ton" to the amount.
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify == 1) {
			textPassenger.text = Currency.currency (Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]))+" ton";
		} else {
			textPassenger.text = Currency.currency (Function.GetRoutePassenger(false,gl.Route [gl.CompanyIndex][gl.SelectedRoute].passenger [0]));
		}
		
		textSatisfaction.text = gl.Route [gl.CompanyIndex][gl.SelectedRoute].satisfaction.ToString () + "%";
		// Satisfaction at or below 20 is shown red.
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].satisfaction <= 20) {
			textSatisfaction.color = gl.Red;
		} else {
			textSatisfaction.color = Color.white;
		}
		
		textEcoPer.text = gl.Route [gl.CompanyIndex][gl.SelectedRoute].occupancy_class [0].ToString () + "%";
		textBusPer.text = gl.Route [gl.CompanyIndex][gl.SelectedRoute].occupancy_class [1].ToString () + "%";
		textFirstPer.text = gl.Route [gl.CompanyIndex][gl.SelectedRoute].occupancy_class [2].ToString () + "%";
		textAirplaneSquad.text = plane_num.ToString ();
		// Each filled slot shows its plane's model name from gl.PlaneInfo; empty slots are blanked
		// so names from a previously shown route do not stay.
		for (int i = 0; i < 5; i++) {
			if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i] > 0) {
				Debug.Log("PlaneArrayIndex : "+ gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i]));
				textAirplanes[i].text = gl.PlaneInfo [gl.Plane [gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i])].model].name;	
			} else {
				textAirplanes[i].text = string.Empty;
			}
		}
		
		//schedules
		textSchedules.text = gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule.ToString ();
		
		// maxSchedule adds up gl.GetMaxSchedule for every assigned plane at its speed. Stop-over
		// legs pass all three cities, gathered the same way as in checkAvailablePlanes.
		int maxSchedule = 0;
		
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over == 0) {
			for (int i = 0; i < 5; i++) {
				if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i] > 0) {
					maxSchedule += gl.GetMaxSchedule (gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1], gl.Plane [gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i])].speed);
				}
			}
		} else if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over == 1) {
			for (int i = 0; i < 5; i++) {
				if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i] > 0) {
					maxSchedule += gl.GetMaxScheduleStopOver (gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1], gl.Route [gl.CompanyIndex][gl.SelectedRoute+1].city [1], gl.Plane[gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i])].speed);
				}
			}
		} else {
			for (int i = 0; i < 5; i++) {
				if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i] > 0) {
					maxSchedule += gl.GetMaxScheduleStopOver (gl.Route [gl.CompanyIndex][gl.SelectedRoute-1].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1], gl.Plane [gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [i])].speed);
				}
			}
		}
		
		// Green means the route flies at least the summed maximum: two planes allowing 7 each give
		// 14, and a schedule of 14 turns green. A zero schedule stays white.
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule >= maxSchedule
		    && gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule > 0) {
			textSchedules.color = new Color (0F, 230.0F / 255.0F, 50.0F / 255.0F);
		} else {
			textSchedules.color = new Color (1.0F, 1.0F, 1.0F);
		}
		
		// The gl.RoutePre entry at the same indices is compared with the current schedule; a drop
		// shows a red down arrow, a rise a green up arrow, and no change hides the arrow.
		if (gl.RoutePre [gl.CompanyIndex,gl.SelectedRoute].schedule - gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule > 0) {
			imageSchedulesVariation.gameObject.SetActive (true);
			imageSchedulesVariation.sprite = spriteArrowDown;
			textSchedulesVariation.color = gl.Red;
			textSchedulesVariation.text = (gl.RoutePre [gl.CompanyIndex,gl.SelectedRoute].schedule - gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule).ToString ();
		} else if (gl.RoutePre [gl.CompanyIndex,gl.SelectedRoute].schedule - gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule < 0) {
			imageSchedulesVariation.gameObject.SetActive (true);
			imageSchedulesVariation.sprite = spriteArrowUp;
			textSchedulesVariation.color = gl.Green;
			textSchedulesVariation.text = (gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule - gl.RoutePre [gl.CompanyIndex,gl.SelectedRoute].schedule).ToString ();
		} else {
			imageSchedulesVariation.gameObject.SetActive (false);
		}
		
		//fare
		int basicfare = gl.GetBasicFare (gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0], gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1], gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify);

		// Same basic fare and model-94 tripling as checkClassSeat, so the rates below are measured
		// against the centre of the clamp band.
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [0] > 0
		    && gl.Plane [gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex,gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [0])].model == 94) {
			basicfare*=3;
		}

		// Each rate is the fare over its class base, which is basic times 1, 2.5 or 5. Basic 200
		// with a business fare of 600 gives 600 / 500 = 1.20; a class cleared to 0 shows 0.00.
		float ecoRate = (float)gl.Route [gl.CompanyIndex][gl.SelectedRoute].fare [0] / (float)basicfare;
		float busRate = (gl.Route [gl.CompanyIndex][gl.SelectedRoute].fare [1] / (basicfare * 2.5f));
		float firstRate = (gl.Route [gl.CompanyIndex][gl.SelectedRoute].fare [2] / (basicfare * 5.0f));
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify == 0) {
			textEcoCost.text = "$" + Currency.currency (gl.Route [gl.CompanyIndex][gl.SelectedRoute].fare [0]);
			textBusCost.text = "$" + Currency.currency (gl.Route [gl.CompanyIndex][gl.SelectedRoute].fare [1]);
			textFirstCost.text = "$" + Currency.currency (gl.Route [gl.CompanyIndex][gl.SelectedRoute].fare [2]);
			textEcoRate.text = "(" + string.Format ("{0:0.00}", ecoRate) + ")";
			textBusRate.text = "(" + string.Format ("{0:0.00}", busRate) + ")";
			textFirstRate.text = "(" + string.Format ("{0:0.00}", firstRate) + ")";
		} else {
			// The cargo price is per ton in the N number format, with only the economy rate.
			textEcoCost.text = "$" + string.Format ("{0:N}", gl.Route [gl.CompanyIndex][gl.SelectedRoute].fare [0]) + "/ton";
			textEcoRate.text = "(" + string.Format ("{0:0.00}", ecoRate) + ")";
		}

		//fare variation
		//New Opened Route일때만 Variation 없이 Fare만 표시함
		if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].start_turn != gl.TurnNum){
			//입력받는 스크린 위치를 easy하게 해주자
			imageEcoCostVariation.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(90,0,0);
			//이코노미 비행기 요금 표시 방법
			if(gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify==0){
				// Passenger route: the economy cost image is re-enabled because the cargo branch
				// disables it, and the arrow has been put back at its fixed x of 90. Each class
				// row shows only when gl.ClassCheck marks the class offered, with its fare change
				// against gl.RoutePre.
				imageEcoCost.enabled=true;
				if (gl.ClassCheck[0]==0){
					imageEcoState.gameObject.SetActive(false);
					imageEcoCost.gameObject.SetActive(false);
				}else{
					imageEcoState.gameObject.SetActive(true);
					imageEcoCost.gameObject.SetActive(true);
					if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0]>0){
						imageEcoCostVariation.gameObject.SetActive(true);
						imageEcoCostVariation.sprite=spriteArrowDown;
						textEcoCostVariation.color=gl.Red;
						textEcoCostVariation.text=(gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0]).ToString();
					}else if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0]<0){
						imageEcoCostVariation.gameObject.SetActive(true);
						imageEcoCostVariation.sprite=spriteArrowUp;
						textEcoCostVariation.color=gl.Green;
						textEcoCostVariation.text=(gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0] - gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0]).ToString();
					}else{
						imageEcoCostVariation.gameObject.SetActive(false);
					}
				}

				if (gl.ClassCheck[1]==0){
					imageBusState.gameObject.SetActive(false);
					imageBusCost.gameObject.SetActive(false);
				}else{
					imageBusState.gameObject.SetActive(true);
					imageBusCost.gameObject.SetActive(true);
					if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[1] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[1]>0){
						imageBusCostVariation.gameObject.SetActive(true);
						imageBusCostVariation.sprite=spriteArrowDown;
						textBusCostVariation.color=gl.Red;
						textBusCostVariation.text=(gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[1] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[1]).ToString();
					}else if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[1] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[1]<0){
						imageBusCostVariation.gameObject.SetActive(true);
						imageBusCostVariation.sprite=spriteArrowUp;
						textBusCostVariation.color=gl.Green;
						textBusCostVariation.text=(gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[1] - gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[1]).ToString();
					}else{
						imageBusCostVariation.gameObject.SetActive(false);
					}
				}

				if (gl.ClassCheck[2]==0){
					imageFirstState.gameObject.SetActive(false);
					imageFirstCost.gameObject.SetActive(false);
				}else{
					imageFirstState.gameObject.SetActive(true);
					imageFirstCost.gameObject.SetActive(true);
					if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[2] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[2]>0){
						imageFirstCostVariation.gameObject.SetActive(true);
						imageFirstCostVariation.sprite=spriteArrowDown;
						textFirstCostVariation.color=gl.Red;
						textFirstCostVariation.text=(gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[2] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[2]).ToString();
					}else if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[2] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[2]<0){
						imageFirstCostVariation.gameObject.SetActive(true);
						imageFirstCostVariation.sprite=spriteArrowUp;
						textFirstCostVariation.color=gl.Green;
						textFirstCostVariation.text=(gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[2] - gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[2]).ToString();
					}else{
						imageFirstCostVariation.gameObject.SetActive(false);
					}
				}

			//화물운송기의 경우 이코노미가 질량당 가격을 의미하기 때문에 다른 클래스 가격은 표시하지 않는다
			}else{
				// Cargo: the economy background image is turned off, and the change arrow is
				// placed 10 units right of the fare text's preferred width so it follows the
				// length of the per-ton price.
				imageEcoCost.enabled=false;
				//입력받는 스크린 위치를 easy하게 해주자
				imageEcoCostVariation.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(textEcoCost.gameObject.GetComponent<RectTransform>().localPosition.x+textEcoCost.preferredWidth+10,0,0);
				if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0]>0){
					imageEcoCostVariation.gameObject.SetActive(true);
					imageEcoCostVariation.sprite=spriteArrowDown;
					textEcoCostVariation.color=gl.Red;
					textEcoCostVariation.text=(gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0]).ToString();
				}else if (gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0] - gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0]<0){
					imageEcoCostVariation.gameObject.SetActive(true);
					imageEcoCostVariation.sprite=spriteArrowUp;
					textEcoCostVariation.color=gl.Green;
					textEcoCostVariation.text=(gl.Route[gl.CompanyIndex][gl.SelectedRoute].fare[0] - gl.RoutePre[gl.CompanyIndex,gl.SelectedRoute].fare[0]).ToString();
				}else{
					imageEcoCostVariation.gameObject.SetActive(false);
				}
			}
		} else {
			// New route: no change arrows at all, only the fare rows of offered classes.
			imageSchedulesVariation.gameObject.SetActive(false);
			
			imageEcoState.gameObject.SetActive(false);
			imageEcoCostVariation.gameObject.SetActive(false);
			
			imageBusState.gameObject.SetActive(false);
			imageBusCostVariation.gameObject.SetActive(false);
			
			imageFirstState.gameObject.SetActive(false);
			imageFirstCostVariation.gameObject.SetActive(false);
			
			if (gl.ClassCheck[0]==0){
				imageEcoCost.gameObject.SetActive(false);
			}else{
				imageEcoCost.gameObject.SetActive(true);
			}
			if (gl.ClassCheck[1]==0){
				imageBusCost.gameObject.SetActive(false);
			}else{
				imageBusCost.gameObject.SetActive(true);
			}
			if (gl.ClassCheck[2]==0){
				imageFirstCost.gameObject.SetActive(false);
			}else{
				imageFirstCost.gameObject.SetActive(true);
			}
			
		}
		
		//service
		textServiceSatisfaction.text = string.Format("{0:0.0}", gl.Route [gl.CompanyIndex][gl.SelectedRoute].service_level) + "%";
		
		//enable disable buttons
		if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [0] < 1 || gl.CompanyIndex > 0) {
			// Schedules need at least one plane in the first slot and the player's company.
			SetGui.SetButtonDisable(buttonSetSchedules);
		} else {
			SetGui.SetButtonEnable(buttonSetSchedules);
		}
		if (gl.CompanyIndex > 0) {
			SetGui.SetButtonDisable(buttonSetAirplanes);
			SetGui.SetButtonDisable(buttonSetSchedules);
			SetGui.SetButtonDisable(buttonSetService);
			textFlightTime.gameObject.SetActive(false);
		} else {
			// On a second leg (stop_over 2) the plane button is off, as is the close button
			// further down.
			if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over == 2) {
				SetGui.SetButtonDisable(buttonSetAirplanes);
			} else {
				SetGui.SetButtonEnable(buttonSetAirplanes);
			}
			if (gl.Route [gl.CompanyIndex][gl.SelectedRoute].plane_idx [0] > 0) {
				SetGui.SetButtonEnable(buttonSetSchedules);
			}
			SetGui.SetButtonEnable(buttonSetService);
			textFlightTime.gameObject.SetActive(true);
		}
		
		
		//codeshare
		imageCodeShare.gameObject.SetActive(false);



		//competitors
		int companynum = (int)gl.RouteSum[gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0],gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1]].company_num [gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify];
		int countschedule = (int)gl.RouteSum[gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0],gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1]].schedule_num [gl.Route [gl.CompanyIndex][gl.SelectedRoute].classify];
		
		
		// company_num and schedule_num are totals for the city pair and this route's type;
		// removing one company and this route's own schedule leaves the others. Totals of 3 and 20
		// with an own schedule of 6 show 2 companies and 14 schedules, and the competitor button
		// is enabled only when at least one other remains.
		companynum -= 1;
		countschedule -= gl.Route [gl.CompanyIndex][gl.SelectedRoute].schedule;
		
		if (companynum > 0) {
			SetGui.SetButtonEnable(buttonCompetitors);
		} else {
			SetGui.SetButtonDisable(buttonCompetitors);
		}
		
		if (companynum <= 0) {

			if(gl.Language == 0){
				textCompetitors.text="None";
			}else if(gl.Language == 1){
				textCompetitors.text="없음";
			}else if(gl.Language == 2){
				textCompetitors.text="Ninguno";
			}else if(gl.Language == 3){			
				textCompetitors.text="Keine";
			}else if(gl.Language == 4){
				textCompetitors.text="無";
			}else if(gl.Language == 5){
				textCompetitors.text="なし";
			}else if(gl.Language == 6){
				textCompetitors.text="无";
			}else if(gl.Language == 7){
				textCompetitors.text="ни какой";
			}


		} else if (companynum > 0) {
			// English picks singular or plural by count; the other languages use one form.
			string company="";
			string schedule="";
			

			if(gl.Language == 0){
				if (companynum > 1) {
					company = "Companies";
				} else {
					company = "Company";
				}
				schedule=" schedules";
			}else if(gl.Language == 1){
				company="개 회사";
				schedule="스케줄";
			}else if(gl.Language == 2){
				company = "Compañí";
				schedule=" horarios";
			}else if(gl.Language == 3){	
				company="Firma";
				schedule="Zeitplan";
			}else if(gl.Language == 4){
				company="公司";
				schedule=" 班期";
			}else if(gl.Language == 5){
				company="会社";
				schedule=" スケジュール";
			}else if(gl.Language == 6){
				company="公司";
				schedule=" 班期";
			}else if(gl.Language == 7){
				company="Компания";
				schedule="Рейсы";
			}

			textCompetitors.text = companynum.ToString () + " "+company.ToString()+", " + countschedule.ToString () + " "+schedule.ToString();
		}


		//다른 곳에서 호출해도 되도록 바꿔야 하기 때문에 updateview를 해도 호출이 되도록 함.
		if (gl.Language == 0) {
			// The label is the child named Text under the close button.
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "Close Route";
		} else if (gl.Language == 1) {
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "항로 닫기";
		} else if (gl.Language == 2) {
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "Cerrar ruta";
		} else if (gl.Language == 3) {
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "Route schliessen";
		} else if (gl.Language == 4) {
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "關閉航線";
		} else if (gl.Language == 5) {
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "路線閉鎖";
		} else if (gl.Language == 6) {
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "关闭航线";
		} else if (gl.Language == 7) {
			buttonCloseRoute.transform.FindChild ("Text").GetComponent<Text> ().text = "Закрыть";
		}
		//Close Route 버튼을 표시할지 여부
		if (gl.CompanyIndex != 0 || gl.Route [gl.CompanyIndex][gl.SelectedRoute].stop_over == 2) {
			// Hidden for other companies and for second legs; a close from the first leg removes
			// both legs in Response.
			buttonCloseRoute.gameObject.SetActive (false);
		} else {
			buttonCloseRoute.gameObject.SetActive (true);
		}


	}
	
	/// <summary>
	/// Loads the labels from the language table routemanagement_&lt;gl.Language&gt;. The
	/// competitors label width varies by language, so the value is placed 20 units right of it at y
	/// -284. Does nothing while gl is null.
	/// </summary>
	public void updateText () {
		if(gl == null){
			return;
		}
		Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang ("language", "routemanagement_"+gl.Language);
		
		textTitle.text = lang.getString ("title");
		textSchedulesText.text = lang.getString ("schedules");
		textNewRouteText.text = lang.getString ("newroute");
		textProfitText.text = lang.getString ("profit");
		textSatisfactionText.text = lang.getString ("satisfaction");
		textOccupancyText.text = lang.getString ("occupancy");
		textServiceText.text = lang.getString ("service");
		textCompetitorsText.text = lang.getString ("competitors");
		
		textCompetitors.transform.GetComponent<RectTransform>().localPosition = new Vector3(textCompetitorsText.transform.GetComponent<RectTransform>().localPosition.x+textCompetitorsText.preferredWidth+20, -284, 0);
		
	}

	/// <summary>
	/// Goes through Response, so the swap shares the refresh path with the close action.
	/// </summary>
	public void Swap() {
		gl.PlaySound_ClickButton ();
		request_idx = REQUEST.SWAP_CITIES;
		Response();
	}
	
	/// <summary>
	/// Steps back through the list positions and wraps: with gl.OrderMaxNum 4, position 0 goes to
	/// 3. updateAll then rebuilds the list and resolves the new route.
	/// </summary>
	public void Left() {
		gl.PlaySound_NextButton ();
		gl.ItemOrderIndex--;
		if (gl.ItemOrderIndex == -1) {
			gl.ItemOrderIndex = gl.OrderMaxNum - 1;
		}

		updateAll();
	}
	
	/// <summary>
	/// Wraps forward: with four positions, 3 goes to 0.
	/// </summary>
	public void Right() {
		gl.PlaySound_NextButton ();
		gl.ItemOrderIndex++;
		if (gl.ItemOrderIndex == gl.OrderMaxNum) {
			gl.ItemOrderIndex = 0;
		}
		
		updateAll();
	}
	
	/// <summary>
	/// Points the airport view at the route's start city and airport, then asks the scene loader to
	/// switch to it. The RouteListVC(Clone) object, null when none exists, is passed with this
	/// view's parent.
	/// </summary>
	public void SelectStartAirport() {
		gl.PlaySound_ClickButton ();

		gl.SelectedCityforAirport = gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[0];
		gl.SelectedAirportforAirport = gl.Route [gl.CompanyIndex][gl.SelectedRoute].airport[0];
		
		
		gl.IsAirportView = true;
		
		GameObject existVC=GameObject.Find("RouteListVC(Clone)");
		
		SceneLoader.GameMainScene.SetGameMainObject(transform.parent.gameObject, existVC);
		SceneLoader.AirportScene.SetAirportObject(true);
	}
	
	/// <summary>
	/// Same as SelectStartAirport, for the end city and airport.
	/// </summary>
	public void SelectEndAirport() {
		gl.PlaySound_ClickButton ();

		gl.SelectedCityforAirport = gl.Route [gl.CompanyIndex][gl.SelectedRoute].city[1];
		gl.SelectedAirportforAirport = gl.Route [gl.CompanyIndex][gl.SelectedRoute].airport[1];
		
		
		
		gl.IsAirportView = true;
		GameObject existVC=GameObject.Find("RouteListVC(Clone)");
		SceneLoader.GameMainScene.SetGameMainObject(transform.parent.gameObject, existVC);
		SceneLoader.AirportScene.SetAirportObject(true);
	}
	
	/// <summary>
	/// Opens the route trend view on top; this view stays.
	/// </summary>
	public void RouteTrend() {
		gl.PlaySound_OpeningPage ();
		GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/MakeRoute/RouteTrendVC"));
	}
	
	/// <summary>
	/// Relies on available_planes from the last checkAvailablePlanes. With none it shows message
	/// 205; otherwise it marks the route as not new, opens the plane selection view and destroys
	/// this view's parent.
	/// </summary>
	public void SetAirplanes() {
		if (available_planes == 0) {
			showMessageBox(2,205);
		} else {
			
			gl.IsNewRoute = false;
			
			GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/MakeRoute/SelectPlanesVC"));
			alert = null;
			
			Destroy(gameObject.transform.parent.gameObject);
		}
	}
	
	/// <summary>
	/// Marks the route as not new, opens the service view and destroys this view's parent.
	/// </summary>
	public void SetService() {
		gl.PlaySound_OpeningPage ();
		gl.IsNewRoute = false;
		
		GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/MakeRoute/SelectServiceVC"));
		alert = null;
		
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	/// <summary>
	/// Marks the route as not new, opens the schedule and fare view and destroys this view's
	/// parent.
	/// </summary>
	public void SetSchedules() {
		gl.PlaySound_OpeningPage ();
		
		gl.IsNewRoute = false;
		
		GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/MakeRoute/ScheduleFareVC"));
		alert = null;
		
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	/// <summary>
	/// Clears gl.IsViewCompetitorFromMakeRoute, opens the competitor list and destroys this view's
	/// parent.
	/// </summary>
	public void ViewCompetitor() {
		gl.PlaySound_OpeningPage ();
		gl.IsViewCompetitorFromMakeRoute = false;
		
		GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/CompetitorList/CompetitorListVC"));
		alert = null;
		
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	/// <summary>
	/// Only asks for confirmation; the close itself runs from closeMessageYes when message 34 is
	/// accepted.
	/// </summary>
	public void CloseRoute() {
		gl.PlaySound_ClickButton ();
		showMessageBox(3, 34);
	}
	


	/// <summary>
	/// Returns to where the view came from: the plane detail, the game main screen (just closing),
	/// or a fresh route list with its animator disabled, which receives SetView by message. The
	/// origin flag it used is cleared.
	/// </summary>
	public void Back() {
		gl.PlaySound_BackButton ();
		if (gl.IsRouteDetailFromPlaneDetail == true) {
			gl.IsRouteDetailFromPlaneDetail = false;
			
			GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/PlaneList/PlaneDetailVC"));
			alert = null;
			
		}else if (gl.IsRouteDetailFromGameMain == true) {
			gl.IsRouteDetailFromGameMain = false;
			
		}else {
			GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/RouteListVC"));
			GameObject _routelist = alert.transform.FindChild("RouteList").gameObject;
			_routelist.SendMessage("SetView",SendMessageOptions.DontRequireReceiver);
			_routelist.GetComponent<Animator>().enabled = false;
		}
		Destroy (gameObject.transform.parent.gameObject);
	}
	
	/// <summary>
	/// Closes without opening another view and clears both origin flags.
	/// </summary>
	public void Close() {
		gl.PlaySound_ClosingPage ();
		gl.IsPlaneDetailFromSelectPlanes = false;
		gl.IsRouteDetailFromPlaneDetail = false;
		Destroy(this.gameObject.transform.parent.gameObject);
	}
	
	/// <summary>
	/// Sets help page 4 before opening the help view.
	/// </summary>
	public void Help() {
		gl.HelpNum = 4;
		gl.PlaySound_HelpButton ();
		
		GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/HelpVC"));
	}

	/// <summary>
	/// Message 35 is the notice raised after a route is closed. On dismissal the view leaves,
	/// because the closed route's entries are gone, returning to the plane detail, the game main
	/// screen or a new route list.
	/// </summary>
	protected override void ChangeViewByMessageClose () {
		base.ChangeViewByMessageClose ();
		if (gl.MessageIndex == 35) {
			if (gl.IsRouteDetailFromPlaneDetail == true) {
				GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/PlaneList/PlaneDetailVC"));
				alert = null;
				
				Destroy (gameObject.transform.parent.gameObject);
			}else if (gl.IsRouteDetailFromGameMain == true) {
				Destroy (gameObject.transform.parent.gameObject);
			}else{
				GameObject alert = (GameObject)Instantiate (Resources.Load ("SubView/RouteListVC"));
				GameObject _routelist = alert.transform.FindChild("RouteList").gameObject;
				_routelist.GetComponent<Animator>().enabled = false;
				Destroy (gameObject.transform.parent.gameObject);
			}
		}
	}

	/// <summary>
	/// Runs the close only for message 34, the confirmation raised by CloseRoute.
	/// </summary>
	protected override void closeMessageYes () {
		base.closeMessageYes ();

		if (gl.MessageIndex == 34) {
			request_idx=REQUEST.CLOSE_ROUTE;
			Response();
		}
		
	}
	
	/// <summary>
	/// Carries out request_idx on gl.Route in place.
	/// </summary>
	void Response () {
		
		// Swap exchanges both the cities and the airports so each city stays with its airport,
		// then redraws everything.
		if (request_idx == REQUEST.SWAP_CITIES) {

			//city swap
			int _t = gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0];
			gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [0] = gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1];
			gl.Route [gl.CompanyIndex][gl.SelectedRoute].city [1] = _t;
			//airport swap
			_t = gl.Route [gl.CompanyIndex][gl.SelectedRoute].airport [0];
			gl.Route [gl.CompanyIndex][gl.SelectedRoute].airport [0] = gl.Route [gl.CompanyIndex][gl.SelectedRoute].airport [1];
			gl.Route [gl.CompanyIndex][gl.SelectedRoute].airport [1] = _t;
			updateAll();
			
		}else if (request_idx == REQUEST.CLOSE_ROUTE) {

			int loop_num;
			int[] delete_route=new int[2];

			// A stop-over trip is removed as both adjacent legs, and delete_route holds the first
			// and second leg whichever was selected: selecting entry 6 with stop_over 2 deletes 5
			// and 6.
			if (gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over > 0) {
				loop_num = 2;
				if(gl.Route[gl.CompanyIndex][gl.SelectedRoute].stop_over==1){
					delete_route[0]=gl.SelectedRoute;
					delete_route[1]=gl.SelectedRoute+1;
				}else{
					delete_route[0]=gl.SelectedRoute-1;
					delete_route[1]=gl.SelectedRoute;
				}
			} else {
				loop_num = 1;
				delete_route[0]=gl.SelectedRoute;
			}

			//plane route 비우기
			for(int p=0; p<5 ; p++) {
				// Planes listed on the first deleted entry get route_idx -1, which lets
				// checkAvailablePlanes offer them as free again.
				if(gl.Route[gl.CompanyIndex][delete_route[0]].plane_idx[p] > 0) {
					gl.Plane [gl.CompanyIndex][gl.getPlaneArrayIndex(gl.CompanyIndex, gl.Route [gl.CompanyIndex][delete_route[0]].plane_idx[p])].route_idx = -1;
				}
			}

			//schedule 비우기
			for(int r=0; r<loop_num; r++) {
				// Each deleted leg returns its schedule count to used_slot at both of its cities
				// in gl.UserAirport.
				gl.UserAirport[gl.CompanyIndex, gl.Route [gl.CompanyIndex][delete_route[r]].city[0]].used_slot -= gl.Route [gl.CompanyIndex][delete_route[r]].schedule;
				gl.UserAirport[gl.CompanyIndex, gl.Route [gl.CompanyIndex][delete_route[r]].city[1]].used_slot -= gl.Route [gl.CompanyIndex][delete_route[r]].schedule;
			}

			// Read before the shift below overwrites the entry at delete_route[0].
			int closed_classify = gl.Route [gl.CompanyIndex][delete_route[0]].classify;

			//object data copy
			for (int copyIndex=delete_route[0]; copyIndex < gl.RouteNum[gl.CompanyIndex]-loop_num; copyIndex++) {
				// Later entries move down by loop_num to close the gap. With 6 routes, deleting 2
				// and 3 moves 4 to 2 and 5 to 3, and RouteNum drops to 4. Stop-over pairs stay
				// adjacent because they move together.
				gl.CopyRouteData (0, copyIndex, copyIndex + loop_num);
				gl.CopyRoutePreData (0, copyIndex, copyIndex + loop_num);
			}

			gl.RouteNum[gl.CompanyIndex]-=loop_num;
			
			// The curves are redrawn only when the closed route's type is the one currently shown.
			if (gl.ShowCargoRoute == closed_classify) {
				SceneLoader.Pmgr.ReDrawCurve();
			}
			
			// City labels are refreshed and message 35 is shown after a delay; its dismissal is
			// handled in ChangeViewByMessageClose.
			SceneLoader.Cmgr.SetCityLabel ();
			showDelayMessageBox (1, 35, 1);
			
		}
	}
}
