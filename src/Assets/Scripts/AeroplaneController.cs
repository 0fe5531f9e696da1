using UnityEngine;

namespace LandingSimulation.Vehicles.Aeroplane
{
	// The landing simulator's flight model, one step a frame on Time.deltaTime.
	// Speed: thrust minus drag (flaps and gear add drag) plus the pull of the descent; on the
	// ground rolling friction and the brake. Height: trimmed (pitch neutral) the plane follows the
	// approach slope that FlightInfo's cautions expect (6000 ft at 15 km, the ground 1 km before the
	// runway); pitch steepens or flattens it, flying slower than 1.2 times the stall speed (which the
	// flaps lower) sinks it faster, and near the ground the wing's ground effect flattens it.
	// Touching the ground judges the landing; stopping on the runway is judged by FlightInfo itself.
	[RequireComponent(typeof(Rigidbody))]
	public class AeroplaneController : MonoBehaviour
	{
		private const float StartSpeed = 130.0f;				// m/s, about 250 knots
		private const float Gravity = 9.81f;
		private const float MaxThrust = 8.0f;					// m/s^2 at full throttle
		private const float DragCoefficient = 1.839e-4f;		// m/s^2 per (m/s)^2, clean
		private const float FlapDrag = 1.2f;					// extra drag at full flaps
		private const float GearDrag = 0.8f;					// extra drag with the gear down
		private const float StallSpeedClean = 70.0f;			// m/s, 136 knots
		private const float StallSpeedFlapGain = 18.0f;			// full flaps: 52 m/s, 101 knots
		private const float ApproachSlope = 0.12915f;			// rad, 7.4 degrees
		private const float StallSinkRate = 15.0f;				// m/s at 0.8 times the stall speed
		private const float GroundEffectHeight = 30.0f;			// m
		private const float RollingFriction = 0.3f;				// m/s^2
		private const float MaxBrake = 4.0f;					// m/s^2
		private const float MaxRollAngle = 0.6109f;				// rad, 35 degrees
		private const float MaxPitchAngle = 0.1745f;			// rad, 10 degrees
		private const float RollRate = 0.5236f;					// rad/s, 30 degrees
		private const float PitchRate = 0.0873f;				// rad/s, 5 degrees
		private const float RunwayHalfLength = 1600.0f;			// runways run along the z axis
		private const float RunwayHalfWidth = 40.0f;
		private const float MaxDistance = 30000.0f;				// from the runway: out of range

		// what a touchdown must keep to
		private const float MaxLandingSpeed = 160.0f / FlightInfo.Ms2Knot;	// m/s
		private const float MinLandingSpeed = 115.0f / FlightInfo.Ms2Knot;
		private const float MaxSinkRate = 3.5f;					// m/s, about 700 ft/min
		private const float CrashSinkRate = 10.0f;				// m/s, about 2000 ft/min
		private const float CrashRollAngle = 0.2618f;			// rad, 15 degrees
		private const float CrashPitchAngle = 0.0873f;			// rad, 5 degrees nose down
		private const float MinLandingFlap = 0.25f;

		public event eventFligthFinish flightFinEvent;

		public float RunwayPosY { get; set; }
		public float ForwardSpeed { get; private set; }
		public bool isOnRunway { get; private set; }
		public float RollAngle { get; private set; }	// rad, right wing down > 0
		public float PitchAngle { get; private set; }	// rad, nose down > 0

		public Transform TR
		{
			get { return transform; }
		}

		public float Altitude
		{
			get { return transform.position.y - RunwayPosY; }
		}

		private Rigidbody rigid_body;
		private AeroplaneAnimator animator;
		private Transform runway;

		private float roll_input;
		private float pitch_input;
		private float throttle = 0.5f;
		private float flap;
		private float brake;

		private float heading;
		private bool on_ground;
		private bool finished;

		private void Awake()
		{
			ForwardSpeed = StartSpeed;
			rigid_body = GetComponent<Rigidbody>();
			animator = GetComponent<AeroplaneAnimator>();
			if (animator == null)
				animator = FindObjectOfType(typeof(AeroplaneAnimator)) as AeroplaneAnimator;
		}

		private void Start()
		{
			// FlightInfo.Awake has placed the plane and turned it to the runway
			heading = transform.eulerAngles.y;

			FlightInfo flight_info = FindObjectOfType(typeof(FlightInfo)) as FlightInfo;
			if (flight_info != null && flight_info.trRunways != null && FlightInfo.Target_Runway <= flight_info.trRunways.Length)
				runway = flight_info.trRunways[FlightInfo.Target_Runway - 1];
		}

		public void Move(float roll, float pitch, float throttle, float flap, float brake)
		{
			roll_input = Mathf.Clamp(roll, -1.0f, 1.0f);
			pitch_input = Mathf.Clamp(pitch, -1.0f, 1.0f);
			this.throttle = Mathf.Clamp(throttle, 0.0f, 1.0f);
			this.flap = Mathf.Clamp(flap, 0.0f, 1.0f);
			this.brake = Mathf.Clamp(brake, 0.0f, 1.0f);
		}

		private void Update()
		{
			float dt = Time.deltaTime;
			if (finished || dt <= 0.0f)
				return;

			float speed = ForwardSpeed;
			float sink = 0.0f;

			if (on_ground)
			{
				RollAngle = approach(RollAngle, 0.0f, RollRate * dt);
				PitchAngle = approach(PitchAngle, 0.0f, PitchRate * dt);
			}
			else
			{
				RollAngle = approach(RollAngle, roll_input * MaxRollAngle, RollRate * dt);
				PitchAngle = approach(PitchAngle, pitch_input * MaxPitchAngle, PitchRate * dt);

				// a banked wing turns the plane
				heading += Gravity * Mathf.Sin(RollAngle) / Mathf.Cos(RollAngle) / Mathf.Max(speed, 1.0f) * dt * Mathf.Rad2Deg;

				float glide_sink = speed * Mathf.Sin(ApproachSlope + PitchAngle);
				if (glide_sink > 0.0f)
					glide_sink *= 0.2f + 0.8f * Mathf.Clamp(Altitude / GroundEffectHeight, 0.0f, 1.0f);

				float stall_speed = StallSpeedClean - StallSpeedFlapGain * flap;
				float lift_deficit = Mathf.Clamp((1.2f - speed / stall_speed) / 0.4f, 0.0f, 1.0f);

				sink = glide_sink + lift_deficit * StallSinkRate;
			}

			float gear = animator != null ? animator.GearPosition : 0.0f;
			float drag = DragCoefficient * (1.0f + FlapDrag * flap + GearDrag * gear) * speed * speed;
			float accel = MaxThrust * throttle - drag + Gravity * Mathf.Clamp(sink / Mathf.Max(speed, 1.0f), -1.0f, 1.0f);
			if (on_ground)
				accel -= RollingFriction + MaxBrake * brake;
			ForwardSpeed = Mathf.Max(0.0f, speed + accel * dt);

			float heading_rad = heading * Mathf.Deg2Rad;
			Vector3 velocity = new Vector3(Mathf.Sin(heading_rad) * ForwardSpeed, -sink, Mathf.Cos(heading_rad) * ForwardSpeed);
			transform.position += velocity * dt;
			transform.eulerAngles = new Vector3(PitchAngle * Mathf.Rad2Deg, heading, -RollAngle * Mathf.Rad2Deg);

			if (!on_ground && Altitude <= 0.0f)
			{
				Vector3 pos = transform.position;
				pos.y = RunwayPosY;
				transform.position = pos;
				velocity.y = 0.0f;

				int result = touchdownResult(sink);
				if (result != FlightInfo.LANDING_SUCCCESS)
				{
					finish(result);
					return;
				}
				on_ground = true;
			}

			if (rigid_body != null)
				rigid_body.velocity = velocity;

			isOnRunway = on_ground && overRunway();
			if (on_ground && !isOnRunway)
				finish(FlightInfo.OUT_OF_RANGE);	// rolled off the runway
			else if (!on_ground && runway != null && horizontalDistance(runway.position) > MaxDistance)
				finish(FlightInfo.OUT_OF_RANGE);
		}

		// LANDING_SUCCCESS here only means a good touchdown: the landing succeeds when the plane
		// stops on the runway (FlightInfo.Update)
		private int touchdownResult(float sink)
		{
			if (sink > CrashSinkRate || Mathf.Abs(RollAngle) > CrashRollAngle || PitchAngle > CrashPitchAngle)
				return FlightInfo.CRASH;
			if (!overRunway())
				return FlightInfo.OUT_OF_RANGE;
			if (animator == null || !animator.LandingGearDown)
				return FlightInfo.NOT_LANDING_GEAR;
			if (flap < MinLandingFlap)
				return FlightInfo.NOT_FLAP;
			if (ForwardSpeed > MaxLandingSpeed)
				return FlightInfo.LANDING_SPEED_FAST;
			if (ForwardSpeed < MinLandingSpeed)
				return FlightInfo.LANDING_SPEED_SLOW;
			if (sink > MaxSinkRate)
				return FlightInfo.VERTICAL_SPEED_FAST;
			return FlightInfo.LANDING_SUCCCESS;
		}

		private bool overRunway()
		{
			if (runway == null)
				return false;
			Vector3 diff = transform.position - runway.position;
			return Mathf.Abs(diff.x) <= RunwayHalfWidth && Mathf.Abs(diff.z) <= RunwayHalfLength;
		}

		private float horizontalDistance(Vector3 target)
		{
			Vector3 diff = transform.position - target;
			diff.y = 0.0f;
			return diff.magnitude;
		}

		private void finish(int result_type)
		{
			finished = true;
			if (flightFinEvent != null)
				flightFinEvent(result_type);
		}

		private static float approach(float value, float target, float max_step)
		{
			return value + Mathf.Clamp(target - value, -max_step, max_step);
		}
	}
}
