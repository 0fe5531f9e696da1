using UnityEngine;

namespace LandingSimulation.Vehicles.Aeroplane
{
	// Keeps the landing gear of the landing simulator's plane: FlightInfo.OnLandingGear lowers and
	// raises it, the gear takes one second to travel (FlightInfo locks the lever for that second)
	// and AeroplaneController reads it for the drag and for the not_landing_gear result.
	public class AeroplaneAnimator : MonoBehaviour
	{
		private const float GearTravelTime = 1.0f;

		private bool gear_down;
		private float gear_position;	// 0: up, 1: down and locked

		public bool LandingGearDown
		{
			get { return gear_down && gear_position >= 1.0f; }
		}

		public float GearPosition
		{
			get { return gear_position; }
		}

		public void UpDownLandingGear(bool down)
		{
			gear_down = down;
		}

		private void Update()
		{
			float travel = Time.deltaTime / GearTravelTime;
			gear_position = Mathf.Clamp(gear_position + (gear_down ? travel : -travel), 0.0f, 1.0f);
		}
	}
}
