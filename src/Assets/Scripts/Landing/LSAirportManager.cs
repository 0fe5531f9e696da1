/*
 * Loads one of the prefabs Airport_Lv1 to Airport_Lv8 from Resources at random on Start, and
 * places it under this object 1 unit up, with a fixed world rotation.
 */
using UnityEngine;

public class LSAirportManager : MonoBehaviour
{
	// Use this for initialization
	private void Start ()
	{
		initAirport();
	}

	private void initAirport()
	{
		// The int bounds exclude 9, so this yields 1 to 8.
		int airportIndexInPrefab = UnityEngine.Random.Range(1, 9);
		
		GameObject prefab_airport = Instantiate(Resources.Load("Prefabs/AirportObject/Airport/Airport_Lv" + airportIndexInPrefab.ToString()))
			as GameObject;
		prefab_airport.name = "Airport_Lv" + airportIndexInPrefab.ToString();
		prefab_airport.transform.SetParent(this.transform);
		
		prefab_airport.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
		prefab_airport.transform.eulerAngles = new Vector3(270.0f, 90.0f, 0.0f);
		prefab_airport.transform.localScale = Vector3.one;
		prefab_airport = null;
	}
}
