/*
 * Sets a random horizontal wind vector in metres per second during Awake, so it is ready before
 * FlightInfo.Start reads it.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
	public Vector3 WindSpeed
	{
		get;
		private set;
	}
	
	// Use this for initialization
	private void Awake ()
	{
		Global gl = SceneLoader.gl;
		if (gl != null)
		{
			// Integer arithmetic gives the maximum wind in knots. Example: 40 successes gives 40/4
			// + 10 = 20, so the wind is 5–20 knots. The cap of 200 successes limits it to 45–60
			// knots.
			float windDistance = Mathf.Min(200, gl.User[0].landing_success) / 4 + 10;
			float windMin = Mathf.Max(0, windDistance - 15);
			// Dividing by the knot factor converts the result to metres per second.
			float windSpeed = UnityEngine.Random.Range(windMin, windDistance) / 1.943844f;
			float randAngle = UnityEngine.Random.Range(0, 360) * Mathf.Deg2Rad;
			WindSpeed = new Vector3(Mathf.Cos(randAngle), 0.0f, Mathf.Sin(randAngle));
			WindSpeed = WindSpeed * windSpeed;
		}
		else
		{
			// Without gl, each horizontal component is between -4 and 4 m/s.
			WindSpeed =  new Vector3(UnityEngine.Random.Range(-4.0f, +4.0f), 0.0f, UnityEngine.Random.Range(-4.0f, +4.0f));
		}
	}
}
