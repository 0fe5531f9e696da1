/*
 * Flies a randomly chosen, company-coloured plane model through a fixed airport loop as a
 * per-frame state machine. The loop descends from the east, taxis through a series of turns to a
 * stand picked by the selected airport's level, waits, pushes back, taxis out, takes off west and
 * waits again, then restarts with a new model. OnEnable calls SetPlaneModel before
 * SetAnimationCut, because every stand and ground position uses the baseHeight and offsets that
 * SetPlaneModel computes. currentStep, speed and delayTime are shared between SetAnimationCut and
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class Plane_0_0 : MonoBehaviour {

	Global gl;

	/// <summary>
	/// Units per second once passed to the movement helpers, which scale by Time.deltaTime; the
	/// ramps in Update multiply it per frame, so acceleration depends on frame rate.
	/// </summary>
	float speed = 60.0f;
	float takeOffSpeed = 110.0f;
	float forwardSpeed = 15.0f;
	float backSpeed = 8.0f;
	/// <summary>
	/// Compared against delayTime, which grows 0.1 per frame, so a wait lasts roughly 1800 frames
	/// rather than a fixed time.
	/// </summary>
	float waitingTime = 180.0f;

	/// <summary>
	/// Index of the active case in Update's switch, 0 to 17.
	/// </summary>
	int currentStep;
	float delayTime;

	float baseHeight;

	/// <summary>
	/// Set in SetPlaneModel from the size difference to a reference model and added to or
	/// subtracted from the stand coordinates.
	/// </summary>
	float offsetPosX;
	float offsetPosZ;

	Material modelLogo;

	/// <summary>
	/// Slot order matches the second index of gl.CompanyPlaneColor, so slot i gets company colour
	/// i.
	/// </summary>
	private Material[] partMaterial = new Material[8];

	Quaternion change_angle;

	void Awake()
	{
		gl = GameObject.FindWithTag ("Global").GetComponent<Global>();
	}

	/// <summary>
	/// Jumps straight into the loop. Each set value places the plane where the matching step
	/// expects it: set 1 is where step 1 hands over at x -1016, and set 3 is parked at the stand
	/// that step 7 would stop on. A set outside 0 to 5 only clears delayTime.
	/// </summary>
	void SetAnimationCut(int set)
	{
		delayTime = 0.0f;

		if (set == 0) 
		{
			currentStep = 0;
			speed = 60.0f;
			transform.position = new Vector3 (3000.0f, 204.0f, 246.0f);
			transform.localEulerAngles = new Vector3 (0.0f, 270.0f, 0.0f);
		}
		else if (set == 1) 
		{
			currentStep = 2;
			speed = forwardSpeed;
			transform.position = new Vector3 (-1016.0f, baseHeight, 246.0f);
			transform.localEulerAngles = new Vector3 (0.0f, 270.0f, 0.0f);
		}
		else if (set == 2) 
		{
			currentStep = 5;
			speed = forwardSpeed;
			transform.position = new Vector3 (-600.0f, baseHeight, 102.0f);
			transform.localEulerAngles = new Vector3 (0.0f, 90.0f, 0.0f);
		}
		else if (set == 3) 
		{
			currentStep = 8;
			speed = 0.0f;
			transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

			// Stand X values sit about 58 units east of step 5's turn-in thresholds, and Z values
			// equal step 7's stop targets. Editing one table means editing the others. For any
			// level outside 0 to 7 the position is left unchanged.
			if (gl.AirportInfo [gl.SelectedCityforAirport].level == 0)
				transform.position = new Vector3 (405.5f + offsetPosX, baseHeight, -280.5f - offsetPosZ);
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 1)
				transform.position = new Vector3 (305.0f + offsetPosX, baseHeight, -262.5f - offsetPosZ);
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 2)
				transform.position = new Vector3 (697.5f + offsetPosX, baseHeight, -290.5f - offsetPosZ);
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 3)
				transform.position = new Vector3 (654.0f - offsetPosX, baseHeight, -155.5f - offsetPosZ);
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 4)
				transform.position = new Vector3 (626.0f + offsetPosX, baseHeight, -64.5f - offsetPosZ);
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 5)
				transform.position = new Vector3 (683.0f + offsetPosX, baseHeight, -95.5f - offsetPosZ);
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 6)
				transform.position = new Vector3 (752.0f - offsetPosX, baseHeight, -61.5f - offsetPosZ);
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 7)
				transform.position = new Vector3 (808.0f + offsetPosX, baseHeight, -134.5f - offsetPosZ);
		}
		else if (set == 4) 
		{
			currentStep = 11;
			speed = forwardSpeed;
			transform.position = new Vector3 (750.0f, baseHeight, 102.0f);
			transform.localEulerAngles = new Vector3 (0.0f, 90.0f, 0.0f);
		}
		else if (set == 5) 
		{
			transform.position = new Vector3 (800.0f, baseHeight, 246.0f);
			transform.localEulerAngles = new Vector3 (0.0f, 270.0f, 0.0f);
			speed = forwardSpeed;
			currentStep = 15;
		}
	}
			
	void SetPlaneModel()
	{	
		// Removes the previous model so repeated calls from OnEnable and step 17 do not stack
		// children.
		if (transform.FindChild ("Plane") != null)
			Destroy (transform.FindChild ("Plane").gameObject);

		// random select plane model
		int rand = Random.Range (0, gl.CurrentRunningPlaneModelNum);
		GameObject model = Instantiate (Resources.Load ("Airplane/Modelling/"+gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[rand]].name)) as GameObject;
		model.name = "Plane";
		model.transform.SetParent (transform);
		model.transform.localPosition = Vector3.zero;
		model.transform.localEulerAngles = Vector3.zero;
		model.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		model.layer = 8;

		// Renderer.materials hands back per-object instances whose names carry the " (Instance)"
		// suffix, which is why the comparisons below include it and why recolouring does not touch
		// the shared assets.
		Material[] airplane_part = model.GetComponent<Renderer>().materials;

		for (int i = 0; i < airplane_part.Length; i++) 
		{
			if (airplane_part [i].name.Equals ("body_1 (Instance)"))
				partMaterial [0] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("body_2 (Instance)"))
				partMaterial [1] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("body_3 (Instance)"))
				partMaterial [2] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("wingTop (Instance)"))
				partMaterial [3] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("enginebody (Instance)"))
				partMaterial [4] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("backwing_1 (Instance)"))
				partMaterial [5] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("backwing_2 (Instance)"))
				partMaterial [6] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("body_4 (Instance)"))
				partMaterial [7] = airplane_part [i];
			else if (airplane_part [i].name.Equals ("logo (Instance)"))
				modelLogo = airplane_part [i];
		}


		// random select player model
		int randStart = 0;

		// Player 0 is only eligible when the user airport for this city has a used slot above
		// zero; otherwise the draw starts at 1.
		if (gl.UserAirport[0,gl.SelectedCityforAirport].used_slot>0)
			randStart = 0;
		else
			randStart = 1;
		
		int randPlayer = Random.Range (randStart, gl.TotalPlayerNum);


		// A negative colour component skips that part, leaving its current colour. Otherwise 0 to
		// 255 maps to 0 to 1, e.g. (255, 128, 0) becomes (1, 0.502, 0).
		for (int i = 0; i < 8; i++) 
		{
			if (partMaterial [i] != null && gl.CompanyPlaneColor [randPlayer, i, 0] >= 0 && gl.CompanyPlaneColor [randPlayer, i, 1] >= 0 && gl.CompanyPlaneColor [randPlayer, i, 2] >= 0)
				partMaterial [i].color = new Color ((float)gl.CompanyPlaneColor [randPlayer, i, 0] / 255.0f, (float)gl.CompanyPlaneColor [randPlayer, i, 1] / 255.0f, (float)gl.CompanyPlaneColor [randPlayer, i, 2] / 255.0f);
		}

		if (modelLogo != null) 
		{
			if (randPlayer == 0) 
			{
				// A negative logo index loads no_logo and makes it fully transparent white;
				// otherwise logo_N is loaded and only alpha is forced to 1.
				if (gl.CompanyLogoIndex [0] < 0) 
				{
					modelLogo.SetTexture ("_MainTex",Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
					Color color = Color.white;
					color.a = 0.0f;
					modelLogo.color = color;
				} 
				else if (gl.CompanyLogoIndex [0] >= 0) 
				{
					modelLogo.SetTexture ("_MainTex",Resources.Load<Sprite>("Sprite/Logo/logo_"+gl.CompanyLogoIndex[0].ToString()).texture);
					Color color = modelLogo.color;
					color.a = 1.0f;
					modelLogo.color = color;
				}
			} 
			else 
			{
				if (gl.CompanyLogoIndex [randPlayer] < 0) 
				{
					modelLogo.SetTexture ("_MainTex",Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
					Color color = Color.white;
					color.a = 0.0f;
					modelLogo.color = color;
				} 
				else if (gl.CompanyLogoIndex [randPlayer] >= 0) 
				{
					modelLogo.SetTexture ("_MainTex",Resources.Load<Sprite>("Sprite/Logo/logo_"+gl.CompanyLogoIndex[randPlayer].ToString()).texture);
					Color color = modelLogo.color;
					color.a = 1.0f;
					modelLogo.color = color;
				}
			}
		}

		// Lowers the ground height for models shorter than the reference at PlaneInfo[28]. A model
		// 3.53 shorter gives 8.5 - 2 = 6.5, with 2.5 as the floor.
		baseHeight = 8.5f - (gl.PlaneInfo [28].height - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx[rand]].height) / 1.765f;

		if(baseHeight <= 2.5f)
			baseHeight = 2.5f;

		// A model 31.48 narrower than the reference gives offsetPosX 1. A model 3 shorter gives
		// offsetPosZ 1.
		offsetPosX = (gl.PlaneInfo [28].wing_span - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx[rand]].wing_span) / 31.48f;

		offsetPosZ = (gl.PlaneInfo [28].length - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx[rand]].length) / 3f;

	}

	// Use this for initialization
	void OnEnable () {
		SetPlaneModel ();
		// Only the first entry of gl.SetPlaneAnimationCut is read here.
		SetAnimationCut (gl.SetPlaneAnimationCut[0]);
		
		// The sound flag is read through SceneLoader.gl, not the gl found in Awake.
		if(SceneLoader.gl.SoundOn == 0){
			GetComponent<AudioSource>().enabled = false;
		}
		else{
			GetComponent<AudioSource>().enabled = true;
		}
		
		Debug.Log ("Plane 0 : "+gl.SetPlaneAnimationCut[0] );
	}
	
	void OnDisable()
	{
		gameObject.SetActive (false);
	}
	
	// Move forward / backward (local)
	void ForwardLocal(float _speed){
		transform.Translate (Vector3.forward * _speed * Time.deltaTime , Space.Self);
	}
	
	// Move Forward / backward (world)
	void ForwardWorld(float _speed){
		transform.Translate (Vector3.left * _speed * Time.deltaTime, Space.World) ;
	}
	void Back(float _speed){
		transform.Translate (Vector3.back * _speed * Time.deltaTime , Space.Self);
	}
	
	/// <summary>
	/// Down and Up move on the world Y axis, so pitch does not affect the climb or descent rate.
	/// </summary>
	void Down(float _speed){
		transform.Translate (Vector3.down * _speed * Time.deltaTime , Space.World);
	}
	
	void Up(float _speed){
		transform.Translate (Vector3.up * _speed * Time.deltaTime , Space.World);
	}
	
	void Stop(){
		transform.Translate (Vector3.zero * Time.deltaTime , Space.World);
	}
	
	void TurnLeft(float _speed){
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x , transform.localEulerAngles.y - _speed * Time.deltaTime, transform.localEulerAngles.z);
	}
	
	void TurnRight(float _speed){
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x , transform.localEulerAngles.y + _speed * Time.deltaTime , transform.localEulerAngles.z);
	}

	void TurnVertical(float _angle){
		transform.Rotate (Vector3.right * _angle, Space.Self);
	}

	void TurnDown(float _angle){
		transform.Rotate (Vector3.left * _angle, Space.Self);
	}

	// Update is called once per frame
	void Update () {
		switch(currentStep){
		// Starts at (3000, 204, 246) heading west at 60 while sinking 5 per second. From 204 to
		// about 8.5 that takes roughly 39 seconds, covering about 2346 units of X. Landing then
		// snaps Y exactly to baseHeight.
		case 0:
			ForwardWorld(speed);

			change_angle = Quaternion.Euler(-8, 270 ,0);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.1f);

			if(transform.position.y > baseHeight){
				Down(5.0f);	
			}
			else{
				transform.position = new Vector3(transform.position.x, baseHeight, transform.position.z);
				currentStep = 1;
			}
			break;
			
		case 1:
			// Decays 0.2 percent per frame. From 60 to 15 that takes about 692 frames, then speed
			// is clamped.
			if (speed > forwardSpeed) {
				speed *= 0.998f;
			} else
				speed = forwardSpeed;
			
			ForwardWorld (speed);

			change_angle = Quaternion.Euler(0, 270 ,0);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.2f);

			if(transform.position.x < -1016.0f){
				currentStep = 2;
			}
			break;
			
		case 2:
			ForwardLocal (speed);
			TurnLeft (forwardSpeed);

			// localEulerAngles.y is reported in 0 to 360, so turning left from 270 crosses 180
			// from above. The snap removes the overshoot.
			if (transform.localEulerAngles.y <= 180) {
				transform.localEulerAngles = new Vector3 (0.0f, 180.0f, 0.0f);
				currentStep = 3;
			}
			break;
			
		case 3:
			ForwardLocal(speed);

			// Heading 180 moves along negative Z; the plane stops on the taxi line at z 160.
			if(transform.position.z < 160.0f){
				transform.position = new Vector3(transform.position.x, transform.position.y, 160.0f);
				currentStep = 4;
			}
			break;
			
		case 4:
			ForwardLocal(speed);
			TurnLeft (forwardSpeed);

			if(transform.localEulerAngles.y <= 90){
				transform.localEulerAngles = new Vector3(0, 90, 0);
				currentStep = 5;
			}
			break;
			
		case 5:
			ForwardLocal(speed);
		
			// Turn-in X for the stand, per airport level. Any other level leaves it at 0.
			float targetLocalTakeOff = 0.0f;

			if (gl.AirportInfo [gl.SelectedCityforAirport].level == 0)
				targetLocalTakeOff = 347.5f + offsetPosX;
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 1)
				targetLocalTakeOff = 247.5f + offsetPosX;
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 2)
				targetLocalTakeOff = 639.5f + offsetPosX;
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 3)
				targetLocalTakeOff = 596 - offsetPosX;
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 4)
				targetLocalTakeOff = 568.0f + offsetPosX;
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 5)
				targetLocalTakeOff = 625.0f + offsetPosX;
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 6)
				targetLocalTakeOff = 694.0f - offsetPosX;
			else if (gl.AirportInfo [gl.SelectedCityforAirport].level == 7)
				targetLocalTakeOff = 750.0f + offsetPosX;

			if(transform.position.x >= targetLocalTakeOff){
				currentStep = 6;
			}
			break;
			
		case 6:
			ForwardLocal (speed);

			TurnRight (forwardSpeed);
			if(transform.localEulerAngles.y >= 180){
				transform.localEulerAngles = new Vector3(0, 180, 0);
				currentStep = 7;
			}
			break;
			
		case 7:
			// Slows toward a floor of 1 so the plane still reaches the stand line; speed 0 on
			// arrival keeps step 8 parked.
			if (speed > 1.0f) {
				speed *= 0.998f;
			} else
				speed = 1.0f;
			
			ForwardLocal(speed);

			float targetZPos = 0.0f;

			if (gl.AirportInfo[gl.SelectedCityforAirport].level == 0)
				targetZPos = -280.5f - offsetPosZ;
			else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 1)
				targetZPos = -262.5f - offsetPosZ;
			else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
				targetZPos = -290.5f - offsetPosZ;
			else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
				targetZPos = -155.5f - offsetPosZ;
			else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
				targetZPos = -64.5f - offsetPosZ;
			else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
				targetZPos = -95.5f - offsetPosZ;
			else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
				targetZPos = -61.5f - offsetPosZ;
			else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
				targetZPos = -134.5f - offsetPosZ;
			
			if (transform.position.z <= targetZPos) 
			{
				transform.position = new Vector3 (transform.position.x, transform.position.y, targetZPos);
				currentStep = 8;
				speed = 0.0f;
			}
			break;
			
		case 8:
			// Parked wait. Leaving it sets speed to 0.5, a non-zero seed for step 9's
			// multiplicative ramp, which could not grow from 0.
			delayTime += 0.1f;

			if (waitingTime < delayTime) {
				delayTime = 0;
				currentStep = 9;
				speed = 0.5f;
			}
			break;
			
		case 9:
			// Back moves along local negative Z. With heading 180 this pushes toward positive Z.
			// 0.5 reaches 8 after about 279 frames at 1 percent per frame.
			if (speed < backSpeed) {
				speed *= 1.01f;
			} else
				speed = backSpeed;
			Back (speed);

			if(transform.position.z >=  60.0f){
				transform.position = new Vector3(transform.position.x, transform.position.y, 60.0f);
				currentStep = 10;
			}
			break;

		case 10:
			// Eases the push-back speed down while turning from 180 to 90.
			if (speed > 0.1f) {
				speed *= 0.994f;
			} else
				speed = 0.1f;
			Back (speed);
			TurnLeft (backSpeed);

			if (transform.localEulerAngles.y <= 90) {
				transform.localEulerAngles = new Vector3 (0.0f, 90.0f, 0.0f);
				currentStep = 11;
			}
			break;

		case 11:
			// Heading 90 moves along positive X. Level 7's stand lies at x 808, past the usual 790
			// stop.
			if (speed < forwardSpeed) {
				speed *= 1.02f;
			} else
				speed = forwardSpeed;
			ForwardLocal(speed);

			if (gl.AirportInfo [gl.SelectedCityforAirport].level == 7) 
			{
				if(transform.position.x >=  808){
					transform.position = new Vector3(808, transform.position.y, transform.position.z);
					currentStep = 12;
				}
			}
			else
			{
				if(transform.position.x >=  790){
					transform.position = new Vector3(790, transform.position.y, transform.position.z);
					currentStep = 12;
				}
			}
			break;

		case 12:
			if (speed < forwardSpeed) {
				speed *= 1.02f;
			} else
				speed = forwardSpeed;
			ForwardLocal (speed);
			TurnLeft (forwardSpeed);

			// Turning left from 90 ends just above 0 rather than at 0, since crossing 0 would wrap
			// the reported angle to near 360.
			if (transform.localEulerAngles.y < 1) {
				transform.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				currentStep = 13;
			}	
			break;

		case 13:
			ForwardLocal(speed);

			// Heading 0 moves along positive Z up to the runway line at z 190.
			if(transform.position.z >=  190){
				transform.position = new Vector3(transform.position.x, transform.position.y, 190);
				currentStep = 14;
			}
			break;

		case 14:
			ForwardLocal (speed);
			TurnLeft (forwardSpeed);

			// Turning left from 0 wraps to about 359 and counts down. The lower bound keeps an
			// unwrapped value near 0 from ending the turn early.
			if (transform.localEulerAngles.y > 180 && transform.localEulerAngles.y < 270) {
				transform.localEulerAngles = new Vector3 (0.0f, 270.0f, 0.0f);
				currentStep = 15;
			}
			break;

		case 15:
			// Speed is not clamped, so the last step can overshoot 110 slightly. From 15 it takes
			// about 200 frames.
			if (speed < takeOffSpeed) {
				speed *= 1.01f;
			}
			ForwardWorld(speed);

			// The climb starts once x passes -580 at 3 per second, and the plane is handed to step
			// 16 at -650.
			if(transform.position.x < -580){
				change_angle = Quaternion.Euler(-10, 270 ,0);
				transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1f);
				Up (3.0f);	
			}

			if(transform.position.x <= -650){
				transform.position = new Vector3(-650, transform.position.y, transform.position.z);
				currentStep = 16;
			}
			break;

		case 16:
			if (speed < takeOffSpeed) {
				speed *= 1.01f;
			}
			ForwardWorld(speed);
			// Steeper climb at 15 per second, held until x -5000.
			change_angle = Quaternion.Euler(-16, 270 ,0);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1f);

			Up (15.0f);

			if(transform.position.x <= -5000){
				transform.position = new Vector3(-5000, transform.position.y, transform.position.z);
				currentStep = 17;
			}
			break;

		case 17:
			// After the same frame-counted wait, the loop returns to step 0's start state.
			// SetPlaneModel runs before step 0 next reads baseHeight, so the new model lands at
			// its own height.
			delayTime += 0.1f;
			
			if (waitingTime < delayTime) {
				delayTime = 0;
				currentStep = 0;
				speed = 60.0f;
				transform.position = new Vector3 (3000.0f, 204.0f, 246.0f);
				SetPlaneModel ();
			}
                break;
		}
	}
}
