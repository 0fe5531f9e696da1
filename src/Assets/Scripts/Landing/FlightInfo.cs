/*
 * Runs one landing attempt. Awake picks a target runway and places the plane; Start localizes the
 * caution texts, builds the speed and altitude tapes, reads the wind and starts a five-minute
 * countdown. While time is not frozen, Update converts the plane's speed to knots and altitude to
 * feet, redraws the heading, attitude, speed, vertical-speed and altitude displays, and toggles
 * the cautions by distance to the runway. Every ending goes through flightFinish: from the plane's
 * flightFinEvent, from a stop on the runway, or from the timer. It freezes time, shows
 * LandingResult and, when gl exists, applies the reward through Response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using LandingSimulation.Vehicles.Aeroplane;
using Etc.Classes.Lang;

public class FlightInfo : NetworkObject
{
	/// <summary>
	/// One-based index into trRunways. Awake sets it to 1, 2 or 3, so trRunways needs at least
	/// three entries.
	/// </summary>
	public static int Target_Runway = 1;
	public const int Test_Landing = 0;
	/// <summary>
	/// Converts metres per second to knots.
	/// </summary>
	public const float Ms2Knot = 1.943844f;
	public const float Meter2Feet = 3.28084f;

	// Landing Result
	public const int LANDING_SUCCCESS 	= 1;
	/// <summary>
	/// Result codes passed to flightFinish and LandingResult.updateView. Only LANDING_SUCCCESS
	/// counts as a success; every other code is a failure.
	/// </summary>
	public const int OUT_OF_RANGE 		= 2;
	public const int LANDING_SPEED_FAST = 3;
	public const int LANDING_SPEED_SLOW = 4;
	public const int VERTICAL_SPEED_FAST= 5;
	public const int CRASH 				= 6;
	public const int NOT_LANDING_GEAR	= 7;
	public const int NOT_FLAP			= 8;
	public const int TIME_OUT			= 9;

	public AeroplaneController aeroplane;
	public AeroplaneUserControl2Axis user_control;
	public AeroplaneAnimator plane_animator;
	public AeroplaneAudio plane_audio;
	
	public WeatherManager weather_manager;
	public Transform[] trRunways;

	public Slider sliderThrottle;
	public Transform trDirection;
	public Transform trTargetDirection;
	public RectTransform rectTrAttitude;

	public RectTransform rectTrVerticalSpeed;
	public RectTransform[] rectTrSpeedLines;
	public Text[] textSmallSpeed;
	public Text textCurrentSpeed;
	public RectTransform[] rectTrAltitudeLines;
	public Text[] textSmallAltitude;
	public Text textCurrentAltitude;

	public Text textLeftTime;
	public GameObject TargetRunwaySign;
	public RectTransform rectTrLandingGear;
	public Slider sliderFlaps;
	public Slider sliderBrake;
	public RectTransform[] rectTrLandingGearUpDown;

	public GameObject panelPause;
	public LandingResult landingResult;

	public Text textWindSpeed;
	public GameObject SpeedCaution;
	public GameObject AltitudeCaution;
	public Text textSpeedCaution;
	public Text textAltitudeCaution;

	public Transform trGround;

	private float plane_speed;
	private float plane_speed_prev;
	private float plane_altitude;
	private float plane_altitude_prev;
	/// <summary>
	/// Strip indices ordered from top to bottom of the speed tape: list[0] is the top strip and
	/// list[2] the bottom one. Rotated as strips are recycled.
	/// </summary>
	private List<int> list_rectTr_speed;
	private List<int> list_rectTr_altitude;

	private bool landing_gear_down;
	private bool is_landing_gear_moving;

	private float wind_speed;

	private int left_time;

	/// <summary>
	/// 1 for a successful landing and 0 otherwise, stored by flightFinish for Response to read.
	/// </summary>
	private int success;
	/// <summary>
	/// Straight-line distance from the plane's start to the runway sign.
	/// checkSpeedAndAltitudeCaution turns cautions off inside 18% of it.
	/// </summary>
	private float init_distance;

	private Lang lang_mgr;

	private enum REQUEST
	{
		LANDING_END
	}
	/// <summary>
	/// Selects which reply Response or ResponseFromServer handles; LANDING_END is the only value.
	/// </summary>
	private REQUEST request_idx;

	protected override void Awake()
	{
		base.Awake ();
		
		// Random.Range with int bounds excludes the maximum, so this yields 1 to 3. The runway
		// must be chosen before initPlaneTransform uses it.
		Target_Runway = UnityEngine.Random.Range(1, 4);
		sliderThrottle.enabled = true;
		
		initPlaneTransform();
		
		int rotate_angle = UnityEngine.Random.Range(0, 4);
		// Turns the ground by 0, 90, 180 or 270 degrees.
		trGround.localEulerAngles = new Vector3(0.0f, 90.0f * rotate_angle, 0.0f);
	}

	private void Start()
	{
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;

		Time.timeScale = 1.0f;

		list_rectTr_speed = new List<int>();
		list_rectTr_altitude = new List<int>();

		// Lets the plane controller end the flight with its own result code.
		aeroplane.flightFinEvent += flightFinish;

		if (gl == null)
			lang_mgr = new Lang("language", "landing_playing_" + 1);
		else
		{
			gl.PrevSceneName = Application.loadedLevelName;
			lang_mgr = new Lang("language", "landing_playing_" + gl.Language);
		}

		textSpeedCaution.text = lang_mgr.getString("speed_down");
		textAltitudeCaution.text = lang_mgr.getString("altitude_down");

		// Both caution boxes get the same width: 30 plus the wider of the two texts. The texts
		// must be set first, because preferredWidth depends on them.
		float caution_width = 30;
		if (textSpeedCaution.preferredWidth < textAltitudeCaution.preferredWidth)
			caution_width += textAltitudeCaution.preferredWidth;
		else
			caution_width += textSpeedCaution.preferredWidth;
		SpeedCaution.GetComponent<RectTransform>().sizeDelta = new Vector2(caution_width, 52.0f);
		AltitudeCaution.GetComponent<RectTransform>().sizeDelta = new Vector2(caution_width, 52.0f);

		sliderThrottle.value = 0.5f;

		// The tape lists are created above; these calls need them because they clear and refill
		// them.
		initSpeedInfo();
		initAltitudeInfo();

		wind_speed = weather_manager.WindSpeed.magnitude;
		textWindSpeed.text = string.Format("{0:0.0} knots", wind_speed * 1.943844f);

		// Five minutes, in seconds.
		left_time = 5 * 60;
		Vector3 target_pos = TargetRunwaySign.transform.position;
		target_pos.x = trRunways[Target_Runway - 1].position.x;
		TargetRunwaySign.transform.position = target_pos;

		// The sign's height is handed to the plane as the runway level.
		aeroplane.RunwayPosY = target_pos.y;

		init_distance = Vector3.Distance(aeroplane.transform.position, target_pos);

		StartCoroutine(CountLeftTime());
	}

	private void TestLanding()
	{
		sliderThrottle.value = 0.1f;
	}
	
	private void OnDestroy()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;

		// 일시정지 상태로 나가는 경우 대비
		Time.timeScale = 1.0f;
	}
	
	private void Update()
	{
		// A time scale of 0 means paused or finished, so the displays and the landing check
		// freeze.
		if (Time.timeScale == 0.0f)
			return;

		// The previous values are kept before the new reading, so the tapes move by this frame's
		// change only.
		plane_speed_prev = plane_speed;
		plane_speed = aeroplane.ForwardSpeed * FlightInfo.Ms2Knot;
		plane_altitude_prev = plane_altitude;
		plane_altitude = aeroplane.Altitude * FlightInfo.Meter2Feet;

		processPrimaryFlightDisplay();
		checkSpeedAndAltitudeCaution();

		// speed == 0 And On the runway ==> landed
		if (plane_speed < 1.0f && aeroplane.isOnRunway)
			flightFinish(LANDING_SUCCCESS);
	}

	private void OnApplicationPause(bool pause)
	{
		// When the app comes back to the foreground, opens the pause panel unless the game is
		// already paused or finished.
		if (pause == false && panelPause.activeSelf == false && Time.timeScale != 0.0f)
			OnPause();
	}

	private void initPlaneTransform()
	{
		// Without gl, a random success count from 0 to 280 stands in for the player's record.
		int target_landing_success = 0;
		if (gl != null)
			target_landing_success = gl.User[0].landing_success;
		else
			target_landing_success = UnityEngine.Random.Range(0, 281);
		
		// The sideways offset grows 800 units per 20 successful landings and is capped at 14
		// steps. Example: 100 successes gives 5 × 800 = 4000; 280 or more gives 11200.
		int translate_x = Mathf.Min(14, target_landing_success / 20) * 800;
		
		// The offset goes to the left or the right at random.
		translate_x *= UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
		
		aeroplane.transform.position = new Vector3(
			trRunways[Target_Runway - 1].position.x + translate_x, 1800.0f, -15000.0f);
		
		// The look target is levelled to the plane's height, so the plane faces the runway without
		// pitch.
		Vector3 attitude_target = trRunways[Target_Runway - 1].position;
		attitude_target.y = aeroplane.transform.position.y;
		aeroplane.transform.LookAt(attitude_target);
	}

	private IEnumerator CountLeftTime()
	{
		while (true)
		{
			// Shows the time first and then decrements it. 300 shows "05:00"; after "00:00" the
			// flight ends with TIME_OUT. WaitForSeconds uses scaled time, so the countdown stops
			// while paused.
			textLeftTime.text = string.Format("{0:00}:{1:00}", left_time / 60, left_time % 60);
			if (left_time > 0)
				left_time--;
			else
			{
				flightFinish(TIME_OUT);
				break;
			}

			yield return new WaitForSeconds(1.0f);
		}
	}

	private void flightFinish(int result_type)
	{
		// Freezing time here also stops Update and the countdown.
		Time.timeScale = 0.0f;

		AudioSource[] audio_sources = aeroplane.GetComponents<AudioSource>();
		for (int i = 0; i < audio_sources.Length; i++)
			audio_sources[i].enabled = false;

		// The first result wins. Later calls still freeze time and mute the plane, but they don't
		// update the view or the reward again.
		if (landingResult.gameObject.activeSelf == false)
		{
			landingResult.gameObject.SetActive(true);
			landingResult.updateView(result_type);

			if (gl != null)
			{
				success = result_type == LANDING_SUCCCESS ? 1 : 0;
				request_idx = REQUEST.LANDING_END;
				Response();
			}
		}
	}

	private void processPrimaryFlightDisplay()
	{
		updateDirectionInfo();
		updatePitchAndRollInfo();
		updateSpeedInfo();
		updateVerticalSpeedInfo();
		updateAltitudeInfo();
	}

	private void updateDirectionInfo()
	{
		// The compass card turns with the plane's yaw.
		trDirection.eulerAngles = new Vector3(0.0f, 0.0f, aeroplane.TR.eulerAngles.y);

		// The target arrow shows the horizontal angle between the nose and the runway, capped at
		// 43 degrees.
		Vector3 target_dist = trRunways[Target_Runway - 1].position - aeroplane.TR.position;
		target_dist.y = 0.0f;
		Vector3 fwd_plane = aeroplane.TR.forward;
		fwd_plane.y = 0.0f;
		float target_angle = Vector3.Angle(target_dist, fwd_plane);
		if (target_angle > 43.0f)
			target_angle = 43.0f;
		
		// A positive y in the cross product means the runway lies to the right of the nose; the
		// angle is then turned into 360 minus itself so the arrow turns the other way.
		if (Vector3.Cross(fwd_plane, target_dist).y > 0)
			target_angle = 360.0f - target_angle;

		trTargetDirection.eulerAngles = new Vector3(0.0f, 0.0f, target_angle);
	}

	private void updatePitchAndRollInfo()
	{
		rectTrAttitude.eulerAngles = new Vector3(0.0f, 0.0f, aeroplane.RollAngle * Mathf.Rad2Deg);

		// The attitude image shifts 3.3 units per degree of pitch along the rolled vertical axis:
		// x = -pitch·3.3·sin(roll) and y = pitch·3.3·cos(roll). Example: zero roll and 10° pitch
		// gives (0, 33).
		float translate_y = -aeroplane.PitchAngle * Mathf.Rad2Deg * 3.3f * Mathf.Sin(aeroplane.RollAngle);
		float translate_x = aeroplane.PitchAngle * Mathf.Rad2Deg * 3.3f * Mathf.Cos(aeroplane.RollAngle);
		rectTrAttitude.anchoredPosition = new Vector2(translate_y, translate_x);
    }

	private void initSpeedInfo()
	{
		this.plane_speed = this.plane_speed_prev = aeroplane.ForwardSpeed * Ms2Knot;

		// Rounds to the nearest multiple of 20: 137 becomes 140 and 125 becomes 120.
		int middle_spped = (int)plane_speed;
		if (middle_spped % 20 < 10)
			middle_spped -= middle_spped % 20;
		else
			middle_spped += 20 - (middle_spped % 20);

		list_rectTr_speed.Clear();
		for (int i = 0; i < rectTrSpeedLines.Length; i++)
		{
			list_rectTr_speed.Add(i);
			// Strips sit 180 units apart, starting at y = 180 for strip 0.
			rectTrSpeedLines[i].anchoredPosition =
				new Vector2(rectTrSpeedLines[i].anchoredPosition.x, 180 * (1 - i));
		}

		// Labels fall by 20 knots per index and centre on the rounded speed. The recycling code
		// assumes three strips of five labels, with strip s owning labels 5s to 5s+4.
		int middle_seq_num = textSmallSpeed.Length / 2;
		for (int i = 0; i < textSmallSpeed.Length; i++)
			textSmallSpeed[i].text = (middle_spped + (middle_seq_num - i) * 20).ToString();
	}

	private void updateSpeedInfo()
	{
		textCurrentSpeed.text = ((int)plane_speed).ToString();

		float translate_y = plane_speed - plane_speed_prev;
		for (int i = 0; i < rectTrSpeedLines.Length; i++)
			rectTrSpeedLines[i].anchoredPosition -= new Vector2(0.0f, translate_y * 1.8f);

		// When the middle strip has risen past 90, the speed is falling. The top strip jumps 540
		// units (three strips) to the bottom and is relabelled below the lowest label of the
		// current bottom strip. Example: a lowest label of 40 gives 20, 0, -20, -40, -60.
		// int.Parse relies on labels holding plain integers.
		if (rectTrSpeedLines[list_rectTr_speed[1]].anchoredPosition.y > 90.0f)
		{
			rectTrSpeedLines[list_rectTr_speed[0]].anchoredPosition -= new Vector2(0.0f, 540.0f);

			int prev_minSpeed = int.Parse(textSmallSpeed[(list_rectTr_speed[2] * 5) + 4].text);
			for (int i = 0; i < textSmallSpeed.Length / 3; i++)
				textSmallSpeed[(list_rectTr_speed[0] * 5) + i].text = (prev_minSpeed - 20 * (i + 1)).ToString();

			list_rectTr_speed.Add(list_rectTr_speed[0]);
			list_rectTr_speed.RemoveAt(0);
		}
		else if (rectTrSpeedLines[list_rectTr_speed[1]].anchoredPosition.y < -90.0f)
		{
			rectTrSpeedLines[list_rectTr_speed[2]].anchoredPosition += new Vector2(0.0f, 540.0f);

			int prev_maxSpeed = int.Parse(textSmallSpeed[list_rectTr_speed[0] * 5].text);
			for (int i = 0; i < textSmallSpeed.Length / 3; i++)
				textSmallSpeed[(list_rectTr_speed[2] * 5) + i].text = (prev_maxSpeed + 20 * (5 - i)).ToString();

			list_rectTr_speed.Insert(0, list_rectTr_speed[2]);
			list_rectTr_speed.RemoveAt(list_rectTr_speed.Count - 1);
		}
    }

	private void initAltitudeInfo()
	{
		this.plane_altitude = this.plane_altitude_prev = aeroplane.Altitude * Meter2Feet;
		
		int middle_altitiude = (int)plane_altitude;
		// Rounds to the nearest multiple of 200 ft.
		if (middle_altitiude % 200 < 100)
			middle_altitiude -= middle_altitiude % 200;
		else
			middle_altitiude += 200 - (middle_altitiude % 200);

		list_rectTr_altitude.Clear();
		for (int i = 0; i < rectTrAltitudeLines.Length; i++)
		{
			list_rectTr_altitude.Add(i);
			rectTrAltitudeLines[i].anchoredPosition =
				new Vector2(rectTrAltitudeLines[i].anchoredPosition.x, 180 * (1 - i));
		}

		int middle_seq_num = textSmallAltitude.Length / 2;
		for (int i = 0; i < textSmallAltitude.Length; i++)
			textSmallAltitude[i].text = (middle_altitiude + (middle_seq_num - i) * 200).ToString();
	}

	private void updateAltitudeInfo()
	{
		textCurrentAltitude.text = ((int)plane_altitude).ToString();
		
		float translate_y = plane_altitude - plane_altitude_prev;
		for (int i = 0; i < rectTrAltitudeLines.Length; i++)
			rectTrAltitudeLines[i].anchoredPosition -= new Vector2(0.0f, translate_y * 0.18f);
		
		if (rectTrAltitudeLines[list_rectTr_altitude[1]].anchoredPosition.y > 90.0f)
		{
			rectTrAltitudeLines[list_rectTr_altitude[0]].anchoredPosition -= new Vector2(0.0f, 540.0f);
			
			int prev_minAltitude = int.Parse(textSmallAltitude[(list_rectTr_altitude[2] * 5) + 4].text);
			for (int i = 0; i < textSmallAltitude.Length / 3; i++)
				textSmallAltitude[(list_rectTr_altitude[0] * 5) + i].text = (prev_minAltitude - 200 * (i + 1)).ToString();
			
			list_rectTr_altitude.Add(list_rectTr_altitude[0]);
			list_rectTr_altitude.RemoveAt(0);
		}
		else if (rectTrAltitudeLines[list_rectTr_altitude[1]].anchoredPosition.y < -90.0f)
		{
			rectTrAltitudeLines[list_rectTr_altitude[2]].anchoredPosition += new Vector2(0.0f, 540.0f);
			
			int prev_maxAltitude = int.Parse(textSmallAltitude[list_rectTr_altitude[0] * 5].text);
			for (int i = 0; i < textSmallAltitude.Length / 3; i++)
				textSmallAltitude[(list_rectTr_altitude[2] * 5) + i].text = (prev_maxAltitude + 200 * (5 - i)).ToString();
			
			list_rectTr_altitude.Insert(0, list_rectTr_altitude[2]);
			list_rectTr_altitude.RemoveAt(list_rectTr_altitude.Count - 1);
		}
	}

	private void updateVerticalSpeedInfo()
	{
		// Vertical velocity in thousands of feet per minute. Example: sinking at 5 m/s gives 5 ×
		// 3.28084 × 60 / 1000 ≈ 0.98.
		float vertical_speed = Vector3.Dot(aeroplane.GetComponent<Rigidbody>().velocity, Vector3.up) * Meter2Feet * 60.0f / 1000.0f;
		float VVI_speed = Mathf.Abs(vertical_speed);
		float translate_y = 0.0f;
		// A piecewise scale for the needle: 31 units per unit up to 2, then 23 units across 2 to
		// 6, and 83 beyond. Example: 0.98 gives about 30.5; a descent flips it to -30.5, and the
		// offset below makes it -31.5.
		if(VVI_speed < 1)
			translate_y = VVI_speed * 31.0f;
		else if(VVI_speed < 2) //1~2
			translate_y = 31.0f + (VVI_speed - 1) * 31.0f;
		else if(VVI_speed < 6)//2~6
			translate_y = 62.0f + (VVI_speed - 2) / 4.0f * 23.0f;
		else//above 6
			translate_y = 83.0f;
		
		if(vertical_speed < 0)
			translate_y *= -1.0f;
		
		translate_y -= 1.0f;
		
		rectTrVerticalSpeed.anchoredPosition = new Vector2(rectTrVerticalSpeed.anchoredPosition.x, translate_y);
	}

	private void checkSpeedAndAltitudeCaution()
	{
		float target_distance = Vector3.Distance(aeroplane.TR.position, trRunways[Target_Runway - 1].position);

		// The runway sign is hidden within 1280 units of the target.
		if (target_distance < 1280.0f)
		{
			if (TargetRunwaySign.activeSelf == true)
				TargetRunwaySign.SetActive(false);
		}

		// Close to the runway, both cautions are hidden and the checks below are skipped.
		if (target_distance < init_distance * 0.18f)
		{
			SpeedCaution.SetActive(false);
			AltitudeCaution.SetActive(false);
			return ;
		}

		// Only while airborne and within 15000 units. On the runway, the cautions keep their last
		// state.
		if (aeroplane.isOnRunway == false && target_distance < 15000.0f)
		{
			// Weight runs from 0 at 1000 units to 1 at 15000. Example: at 8000 units the weight is
			// 0.5, so the target is 210 knots ± 45 and 3000 ft ± 225.
			float weight = Mathf.InverseLerp(1000.0f, 15000.0f, target_distance);

			float attitude_center = Mathf.Lerp(140.0f, 280.0f, weight);
			float speed_diff_from_center = aeroplane.ForwardSpeed * Ms2Knot - attitude_center;
			if (Mathf.Abs(speed_diff_from_center) > 30.0f * (1.0f + weight))
			{
				// The direction text is chosen only when the caution appears, so it stays the same
				// until the caution hides.
				if (SpeedCaution.activeSelf == false)
				{
					SpeedCaution.SetActive(true);
					if (speed_diff_from_center > 0.0f)
						textSpeedCaution.text = lang_mgr.getString("speed_down");
					else
						textSpeedCaution.text = lang_mgr.getString("speed_up");
				}
			}
			else if (SpeedCaution.activeSelf == true)
				SpeedCaution.SetActive(false);


			float altitude_center = Mathf.Lerp(0.0f, 6000.0f, weight);
			float altitude_diff_from_center = aeroplane.Altitude * Meter2Feet - altitude_center;
			if (Mathf.Abs(altitude_diff_from_center) > 150.0f * (1.0f + weight))
			{
				if (AltitudeCaution.activeSelf == false)
				{
					AltitudeCaution.SetActive(true);
					if (altitude_diff_from_center > 0.0f)
						textAltitudeCaution.text = lang_mgr.getString("altitude_down");
					else
						textAltitudeCaution.text = lang_mgr.getString("altitude_up");
				}
			}
			else if (AltitudeCaution.activeSelf == true)
				AltitudeCaution.SetActive(false);

			// A single caution sits at -98. When both show, speed sits at -98 and altitude below
			// it at -150.
			if (SpeedCaution.activeSelf || AltitudeCaution.activeSelf)
			{
				if (SpeedCaution.activeSelf == false)
					AltitudeCaution.transform.localPosition = new Vector3(0f, -98f, 0f);
				else if (AltitudeCaution.activeSelf == false)
					SpeedCaution.transform.localPosition = new Vector3(0f, -98f, 0f);
				else
				{
					SpeedCaution.transform.localPosition = new Vector3(0f, -98f, 0f);
					AltitudeCaution.transform.localPosition = new Vector3(0f, -150f, 0f);
				}
			}
		}
	}

	public void OnThrottleChanged()
	{
		user_control.Throttle = sliderThrottle.value;
	}

	public void OnFlapChanged()
	{
		user_control.Flap = sliderFlaps.value;
	}

	public void OnLandingGear()
	{
		// Ignores toggles until the 1-second lock set here is released by WaitMovingLandingGear.
		if (is_landing_gear_moving)
			return ;
		
		is_landing_gear_moving = true;

		landing_gear_down = !landing_gear_down;
		StartCoroutine(WaitMovingLandingGear());

		// The lever goes to rectTrLandingGearUpDown[1] when the gear is down and to [0] when it is
		// up, moving over 0.2 s.
		int target_index = landing_gear_down ? 1 : 0;
		float target_pos_y = rectTrLandingGearUpDown[target_index].position.y;
		iTween.MoveTo(rectTrLandingGear.gameObject,
    	              iTween.Hash("y", target_pos_y,
    	            	          "time", 0.2f,
    	                          "easetype", "Linear",
    	                          "islocal", false));
    	
    	plane_animator.UpDownLandingGear(landing_gear_down);
	}

	private IEnumerator WaitMovingLandingGear()
	{
		yield return new WaitForSeconds(1.0f);
		is_landing_gear_moving = false;
	}

    public void OnBrakeChanged()
    {
        user_control.Brake = sliderBrake.value;
    }

    public void OnCalibrateAcceleration()
    {
		user_control.CalibrateAcceleration();
    }

	public void OnPause()
	{
		if (Time.timeScale == 0.0f)
		{
			Time.timeScale = 1.0f;
			panelPause.SetActive(false);

			// Plane audio is touched only when gl exists and sound is on.
			if (gl != null && gl.SoundOn == 1)
				plane_audio.enabled = true;
		}
		else
		{
			Time.timeScale = 0.0f;
			panelPause.SetActive(true);

			if (gl != null && gl.SoundOn == 1)
				plane_audio.enabled = false;
		}
	}

	public void OnQuit()
	{
		// Reuses the result panel's exit, which restores the time scale and loads the main scenes.
		landingResult.OnConfirm();
	}

	private void Response()
	{
		// The cash and value change by +1000 on success or -100 on failure, matching the amounts
		// LandingResult.updateReward shows.
		if (request_idx == REQUEST.LANDING_END)
		{
			if (success == 1)
			{
				gl.CompanyCash[0] += 1000;
				gl.CompanyValue[0] += 1000;
				gl.User[0].landing_success++;
			}
			else
			{
				gl.CompanyCash[0] -= 100;
				gl.CompanyValue[0] -= 100;
			}
			
			landingResult.updateReward(success);
		}
	}

	protected override void ResponseFromServer(string content)
	{
		if (request_idx == REQUEST.LANDING_END)
		{
			// Applies the same reward as Response, but only when the reply text is
			// "landing_end_ok".
			if (content.Equals("landing_end_ok"))
			{
				if (success == 1)
				{
					gl.CompanyCash[0] += 1000;
					gl.CompanyValue[0] += 1000;
					gl.User[0].landing_success++;
				}
				else
				{
					gl.CompanyCash[0] -= 100;
					gl.CompanyValue[0] -= 100;
				}

				landingResult.updateReward(success);
			}
		}
	}
}
