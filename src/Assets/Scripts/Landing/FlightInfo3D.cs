/*
 * Draws a wind compass on this object that points to the wind direction relative to the plane's
 * heading. Start instantiates it and records the wind yaw. Update turns it each frame, unless
 * there is no wind.
 */
using UnityEngine;

public class FlightInfo3D : MonoBehaviour
{
	public LandingSimulation.Vehicles.Aeroplane.AeroplaneController aeroplane;
	public GameObject prefabCompass;

	public WeatherManager weather_manger;

	private Transform trCompass;

	private float wind_direction;

	private void Start()
	{
		GameObject uiCompass = GameObject.Instantiate(prefabCompass) as GameObject;
		uiCompass.transform.SetParent(this.transform);
		uiCompass.GetComponent<RectTransform>().anchoredPosition = new Vector2(65.0f, -65.0f);
		uiCompass.transform.localScale = Vector3.one * 10000.0f;
		trCompass = uiCompass.transform.FindChild("Compass");

		// With no wind, LookRotation has no direction, so 1000 marks "no wind" and Update skips
		// the rotation.
		if (weather_manger.WindSpeed.sqrMagnitude > 0)
		{
			Quaternion rotVec = Quaternion.LookRotation(weather_manger.WindSpeed, Vector3.up);
			wind_direction = rotVec.eulerAngles.y;
		}
		else
			wind_direction = 1000.0f;
	}

	private void Update()
	{
		if(wind_direction != 1000.0f)
		{
			// Relative angle wrapped into 0–360. Example: wind at 90° and heading 120° gives -30,
			// which becomes 330.
			float rot_diff = wind_direction - aeroplane.TR.eulerAngles.y;
			if(rot_diff < 0)
				rot_diff += 360.0f;
			trCompass.localEulerAngles = new Vector3(0.0f, 0.0f, rot_diff);
		}
	}
}
