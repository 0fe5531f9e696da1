using UnityEngine;

namespace LandingSimulation.Vehicles.Aeroplane
{
	// The player's hands: tilting the device rolls and pitches the plane (the tilt is measured from
	// the attitude saved by CalibrateAcceleration), FlightInfo's sliders set throttle, flaps and brake.
	public class AeroplaneUserControl2Axis : MonoBehaviour
	{
		private const float TiltSensitivity = 2.0f;

		public float Throttle { get; set; }
		public float Flap { get; set; }
		public float Brake { get; set; }

		private AeroplaneController aeroplane;
		private Vector3 acceleration_offset;

		private void Awake()
		{
			aeroplane = GetComponent<AeroplaneController>();
			if (aeroplane == null)
				aeroplane = FindObjectOfType(typeof(AeroplaneController)) as AeroplaneController;

			// FlightInfo.Start puts the throttle slider at half
			Throttle = 0.5f;
		}

		private void Start()
		{
			// the way the player holds the device when the flight starts is level flight
			CalibrateAcceleration();
		}

		public void CalibrateAcceleration()
		{
			acceleration_offset = Input.acceleration;
		}

		private void Update()
		{
			if (aeroplane == null)
				return;

			// held in landscape: turning the device like a wheel rolls, tilting its top away pitches down
			Vector3 tilt = Input.acceleration - acceleration_offset;
			float roll = Mathf.Clamp(-tilt.y * TiltSensitivity, -1.0f, 1.0f);
			float pitch = Mathf.Clamp(-tilt.z * TiltSensitivity, -1.0f, 1.0f);

			aeroplane.Move(roll, pitch, Throttle, Flap, Brake);
		}
	}
}
