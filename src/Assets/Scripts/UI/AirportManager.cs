/*
 * Builds the 3D airport scene from Global data. On enable, in airport view or at end of turn, it
 * rebuilds fuel tanks, warehouse, maintenance depot, sub-business objects, the terminal model,
 * ground, runways and parked planes, then switches to the airport camera. Otherwise, when city
 * info is on, it rebuilds only the ground for the route's first city and switches to the animation
 * camera and route-open animation. Each rebuild first destroys earlier children by name and then
 * instantiates prefabs loaded from Resources, so the names given to new children must match the
 * names the next rebuild searches for.
 */
using UnityEngine;
using DG.Tweening;

public class AirportManager : MonoBehaviour {

	Global gl;

	public Camera _AirportCamera;
	[HideInInspector]
	public bool isAirportDesingMode = false;
	public Camera _AnimationCamera;

	public GameObject RouteOpenAnimation;

	public GameObject Airport;
	public GameObject AirportField;
	public GameObject Warehouse;
	public GameObject WarehouseIcon;
	public GameObject Maintenance;
	public GameObject MaintenanceIcon;
	public GameObject Lounge;
	public GameObject Hotel;
	public GameObject Limousine;
	public GameObject TravelAgent;
	public GameObject[] Runaways = new GameObject[3];
	public GameObject[] Planes = new GameObject[6];
	public GameObject[] ParkingPlanes = new GameObject[6];
	public GameObject[] Tanks = new GameObject[3];

	void Awake () {
		
		gl = GameObject.FindWithTag ("Global").GetComponent<Global>();
	}
	void OnEnable () {
		// This reduces to IsAirportView || IsEndTurn; updateAirportField tests the same condition,
		// so both must stay in step for the ground to match the city chosen here.
		if(gl.IsAirportView || (gl.IsEndTurn && !gl.IsAirportView)){
			updateSubBuiding ();
			updateSubBusiness ();
			updateAirportObject ();
			updateParkingPlanes ();
			_AirportCamera.gameObject.SetActive (true);
			_AnimationCamera.gameObject.SetActive (false);
			RouteOpenAnimation.SetActive(false);
		} else if(gl.CityInfoOn){

			updateAirportField ();
			_AirportCamera.gameObject.SetActive (false);
			_AnimationCamera.gameObject.SetActive (true);
			RouteOpenAnimation.SetActive(true);
		}
	}
	
	public void updateAirportObject() {
		// DestroyImmediate removes any Airport_Lv1 to Lv8 child at once, so the fresh model of
		// level+1 is the only one left under Airport.
		for ( int i = 0; i < 8; i++) {
			if (Airport.transform.FindChild ("Airport_Lv" + (i + 1).ToString ()) != null) {
				DestroyImmediate (Airport.transform.FindChild ("Airport_Lv" + (i + 1).ToString ()).gameObject);
			}
		}

		GameObject newEmpty = (GameObject)Instantiate (Resources.Load ("Prefabs/AirportObject/Airport/Airport_Lv" + (gl.AirportInfo [gl.SelectedCityforAirport].level + 1).ToString ()));
		newEmpty.name = string.Format("Airport_Lv{0}", (gl.AirportInfo[gl.SelectedCityforAirport].level + 1).ToString());
		newEmpty.transform.SetParent (Airport.transform);
		newEmpty.transform.localPosition = new Vector3 (0.0f, 1.0f, 0.0f);
		newEmpty = null;

		updateAirportField ();

		// Random.Range with ints excludes the maximum, so the start is 0 to 5 and the rest follow
		// cyclically, e.g. start 4 gives 4,5,0,1,2,3, a permutation of 0..5.
		gl.SetPlaneAnimationCut [0] = Random.Range (0, 6);
		for (int i = 1; i < 6; i++) {
			gl.SetPlaneAnimationCut [i] = (gl.SetPlaneAnimationCut [0] + i) % 6;
		}

		// Runway i owns planes 2i and 2i+1; with runaway_num 2, runways 0 and 1 and planes 0 to 3
		// are shown, and runway 2 with planes 4 and 5 is hidden.
		for (int i = 0; i < 3; i++) {
			if (i < gl.AirportInfo[gl.SelectedCityforAirport].runaway_num) {
				Runaways [i].SetActive (true);
				Planes [i*2].SetActive (true);
				Planes [i*2+1].SetActive (true);
			} else {
				Runaways [i].SetActive (false);
				Planes [i*2].SetActive (false);
				Planes [i*2+1].SetActive (false);
			}
		}

	}
	
	public void updateAirportField() {
		if (AirportField.transform.FindChild ("AirportGround") != null) {
			DestroyImmediate (AirportField.transform.FindChild ("AirportGround").gameObject);
		}

		int selectedCity = 0;

		if (gl.IsAirportView || (gl.IsEndTurn && !gl.IsAirportView)) {
			selectedCity = gl.SelectedCityforAirport;
		} else {
			// Outside airport view and end of turn, the ground follows the first city of the route
			// being made.
			selectedCity = gl.CityForRoute [0];
		}
			
		int bgImage = gl.AirportInfo[selectedCity].background_img;
		string checkAirportField;
		// background_img values 1 to 4 pick a named ground prefab; any other value falls back to
		// Ground_A.
		if (bgImage == 1) {
			checkAirportField = "Sand_A";
		} else if (bgImage == 2) {
			checkAirportField = "Sea_A";
		} else if (bgImage == 3) {
			checkAirportField = "Sea_B";
		} else if (bgImage == 4) {
			checkAirportField = "Snow_A";
		} else {
			checkAirportField = "Ground_A";
		}
		
		GameObject newEmpty = (GameObject)Instantiate (Resources.Load ("Prefabs/AirportObject/AirportField/"+checkAirportField));
		newEmpty.name = "AirportGround";
		newEmpty.transform.SetParent (AirportField.transform);
		newEmpty.transform.localPosition = new Vector3 (0.0f, -2.0f, 0.0f);
		newEmpty = null;
	}
	
	public void updateSubBuiding(){
		
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				if (Tanks [i].transform.FindChild ("Tank_Lv" + (j + 1).ToString()) != null) {
					DestroyImmediate (Tanks [i].transform.FindChild ("Tank_Lv" + (j + 1).ToString()).gameObject);
				}
			}
		}

		// One tank is placed per fuel_tank count, in Tanks[0], Tanks[1] and so on; integer
		// division makes the tier level/3+1, so levels 0–2 use Lv1, 3–5 Lv2 and 6–8 Lv3.
		for (int i = 0; i < gl.UserAirport [0, gl.SelectedCityforAirport].fuel_tank; i++) {
			GameObject newEmpty = (GameObject)Instantiate (Resources.Load ("Prefabs/AirportObject/Tanks/Tank_Lv" + (gl.AirportInfo [gl.SelectedCityforAirport].level / 3 + 1).ToString ()));
			newEmpty.name = "Tank_Lv" + (gl.AirportInfo [gl.SelectedCityforAirport].level / 3 + 1).ToString ();
			newEmpty.transform.SetParent (Tanks [i].transform);
			newEmpty.transform.localPosition = new Vector3 (0.0f, 1.0f, 0.0f);
			newEmpty.transform.localRotation = Quaternion.identity;
			newEmpty = null;
		}

		// The placeholder icon is switched on here and hidden again only if a warehouse is built
		// below, so it shows exactly when there is none.
		for (int i = 0; i < 3; i++) {
			if (Warehouse.transform.FindChild ("Warehouse_Lv" + (i + 1).ToString()) != null) {
				DestroyImmediate (Warehouse.transform.FindChild ("Warehouse_Lv" + (i + 1).ToString()).gameObject);
			}
			WarehouseIcon.SetActive(true);
		}
		if (gl.UserAirport [0, gl.SelectedCityforAirport].warehouse > 0) {
			GameObject newEmpty = (GameObject)Instantiate (Resources.Load ("Prefabs/AirportObject/Warehouse/Warehouse_Lv" + (gl.AirportInfo [gl.SelectedCityforAirport].level / 3 + 1).ToString ()));
			newEmpty.name = "Warehouse_Lv" + (gl.AirportInfo [gl.SelectedCityforAirport].level / 3 + 1).ToString ();
			newEmpty.transform.SetParent (Warehouse.transform);
			newEmpty.transform.localPosition = new Vector3 (0.0f, 1.0f, 0.0f);
			newEmpty = null;
			WarehouseIcon.SetActive(false);
		}
		
		for (int i = 0; i < 3; i++) {
			if (Maintenance.transform.FindChild ("Maintenance_Lv" + (i + 1).ToString()) != null) {
				DestroyImmediate (Maintenance.transform.FindChild ("Maintenance_Lv" + (i + 1).ToString()).gameObject);
			}
			MaintenanceIcon.SetActive(true);
		}
		// The maintenance depot uses the same pattern and tier rule as the warehouse.
		if (gl.UserAirport [0, gl.SelectedCityforAirport].mnt_depot > 0) {
			GameObject newEmpty = (GameObject)Instantiate (Resources.Load ("Prefabs/AirportObject/Maintenance/Maintenance_Lv" + (gl.AirportInfo [gl.SelectedCityforAirport].level / 3 + 1).ToString ()));
			newEmpty.name = "Maintenance_Lv" + (gl.AirportInfo [gl.SelectedCityforAirport].level / 3 + 1).ToString ();
			newEmpty.transform.SetParent (Maintenance.transform);
			newEmpty.transform.localPosition = new Vector3 (0.0f, 1.0f, 0.0f);
			newEmpty = null;
			MaintenanceIcon.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each sub-business object is shown only when its value in row 0 of UserAirport is positive.
	/// </summary>
	public void updateSubBusiness(){
		
		if (gl.UserAirport [0, gl.SelectedCityforAirport].hotel > 0){
			Hotel.SetActive(true);
		} else {
			Hotel.SetActive(false);
		}
		
		if (gl.UserAirport [0, gl.SelectedCityforAirport].limousine > 0){
			Limousine.SetActive(true);
		} else {
			Limousine.SetActive(false);
		}
		
		if (gl.UserAirport [0, gl.SelectedCityforAirport].travel_agency > 0){
			TravelAgent.SetActive(true);
		} else {
			TravelAgent.SetActive(false);
		}
	}

	public void updateParkingPlanes () {

		int parkingPlanes = 0;

		// Maps the level to parked planes: 0 or less gives 0, 1 gives 1, 2 and 3 give 2, 4 gives
		// 4, and 5 or more gives 6.
		if (gl.AirportInfo [gl.SelectedCityforAirport].level <= 0) {
			parkingPlanes = 0;
		} else if(gl.AirportInfo [gl.SelectedCityforAirport].level == 1){
			parkingPlanes = 1;
		} else if(gl.AirportInfo [gl.SelectedCityforAirport].level == 2){
			parkingPlanes = 2;
		} else if(gl.AirportInfo [gl.SelectedCityforAirport].level == 3){
			parkingPlanes = 2;
		} else if(gl.AirportInfo [gl.SelectedCityforAirport].level == 4){
			parkingPlanes = 4;
		} else if(gl.AirportInfo [gl.SelectedCityforAirport].level >= 5){
			parkingPlanes = 6;
		}

		// The first parkingPlanes entries are shown and the rest hidden, so a count of 4 shows
		// planes 0 to 3.
		for (int i = 0 ; i < ParkingPlanes.Length ; i ++) {
			ParkingPlanes [i].SetActive (i < parkingPlanes);
		}

	}
}
