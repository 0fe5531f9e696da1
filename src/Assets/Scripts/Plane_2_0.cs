/*
 * Drives one plane through an endless scripted loop around an airport: descend and cruise in, taxi
 * to a gate, wait, push back, taxi out, take off and fly off, then wait and start again with a
 * newly drawn model. OnEnable calls SetPlaneModel first because it computes baseHeight and the
 * gate offsets, and SetAnimationCut reads those when it places the plane. Update then moves
 * through the numbered steps of the currentStep state machine, one step per frame. speed and
 * delayTime carry over between frames and between steps.
 */
using UnityEngine;

public class Plane_2_0 : MonoBehaviour {
	Global gl;
	/// <summary>
	/// Index of the Update switch case that runs each frame, from 0 to 17.
	/// </summary>
	int currentStep = 0;
	float delayTime = 0f;
	/// <summary>
	/// Ground height for this model. SetPlaneModel sets it and it is never below 2.5.
	/// </summary>
	float baseHeight;
	/// <summary>
	/// Gate stop offsets that depend on the model's size. SetPlaneModel sets both values from wing
	/// span and length.
	/// </summary>
	float offsetPosX;
	float offsetPosZ;
	float speed = 60f;
	float takeOffSpeed = 110f;
	float forwardSpeed = 15f;
	float backSpeed = 8f;
	float waitingTime = 180f;
	/// <summary>
	/// Eight recolourable slots, matched to the model's materials by name. Index i here is the same
	/// i as the middle index of CompanyPlaneColor.
	/// </summary>
	Material[] partMaterial = new Material[8]; 
	Material modelLogo;
	Quaternion change_angle;
	
	void Awake () {
		gl = GameObject.FindWithTag ("Global").GetComponent<Global>();
	}
	
	/// <summary>
	/// Puts the plane into the loop at a chosen entry point by setting the step, speed and pose.
	/// Cuts 0 to 5 start at steps 0, 2, 5, 8, 11 and 15. Any other value only clears delayTime and
	/// keeps the current step.
	/// </summary>
	void SetAnimationCut (int set) {
		delayTime = 0f;
		if (set == 0) {
			currentStep = 0;
			speed = 60f;
			transform.position = new Vector3 (3000f, 204f, 558f);
			transform.localEulerAngles = new Vector3 (0f, 270f, 0f);
		}else if (set == 1) {
			currentStep = 2;
			speed = forwardSpeed;
			transform.position = new Vector3 (-1016f, baseHeight, 558f);
			transform.localEulerAngles = new Vector3 (0f, 270f, 0f);
		}else if (set == 2) {
			currentStep = 5;
			speed = forwardSpeed;
			transform.position = new Vector3 (-600f, baseHeight, 102f);
			transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
		}else if (set == 3) {
			// Parked at the gate with speed 0, so step 8 starts its wait at once. For airport
			// levels other than 5, 6 or 7 the position is left unchanged.
			currentStep = 8;
			speed = 0f;
			transform.localEulerAngles = new Vector3 (0f, 180f, 0f);
			if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5) {
				transform.position = new Vector3 (309f + offsetPosX, baseHeight, -100.5f - offsetPosZ);
			}else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6) {
				transform.position = new Vector3 (239.5f + offsetPosX, baseHeight, -62f - offsetPosZ);
			}else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7) {
				transform.position = new Vector3 (185f - offsetPosX, baseHeight, -124f - offsetPosZ);
			}
		}else if (set == 4) {
			currentStep = 11;
			speed = forwardSpeed;
			transform.position = new Vector3 (750f, baseHeight, 102f);
			transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
		}else if(set ==5)
        {
		    transform.position = new Vector3 (800f, baseHeight, 558f);
			transform.localEulerAngles = new Vector3 (0f, 270f, 0f);
			speed = forwardSpeed;
			currentStep = 15;
		}
	}
	
	/// <summary>
	/// Replaces the child named "Plane" with a random running model, gives it a random company
	/// livery and logo, and sets the size-dependent heights and offsets.
	/// </summary>
	void SetPlaneModel () {
		if (transform.FindChild ("Plane") != null) {
			Destroy (transform.FindChild ("Plane").gameObject);
		}
		// The integer Random.Range excludes its upper bound, so num runs from 0 to
		// CurrentRunningPlaneModelNum - 1.
		int num = Random.Range(0, gl.CurrentRunningPlaneModelNum);
		GameObject prefab = (GameObject)Instantiate(Resources.Load<GameObject>("Airplane/Modelling/"+gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[num]].name)); 
		prefab.name = "Plane";
		prefab.transform.SetParent (this.transform);
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localEulerAngles = Vector3.zero;
		prefab.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
						
		prefab.layer = 8;
		Material[] mat;
		// Renderer.materials returns per-renderer instances, and their names end in " (Instance)".
		// The name checks below depend on that suffix, and recolouring them affects only this
		// plane.
		mat = prefab.GetComponent<Renderer>().materials;
		for (int i=0; i<mat.Length; i++) {
			if (mat [i].name.Equals ("body_1 (Instance)")) {
				partMaterial [0] = mat [i];
			}else if (mat [i].name.Equals ("body_2 (Instance)")) {
				partMaterial [1] = mat [i];
			}else if (mat [i].name.Equals ("body_3 (Instance)")) {
				partMaterial [2] = mat [i];
			}else if (mat [i].name.Equals ("wingTop (Instance)")) {
				partMaterial [3] = mat [i];
			}else if (mat [i].name.Equals ("enginebody (Instance)")) {
				partMaterial [4] = mat [i];
			}else if (mat [i].name.Equals ("backwing_1 (Instance)")) {
				partMaterial [5] = mat [i];
			}else if (mat [i].name.Equals ("backwing_2 (Instance)")) {
				partMaterial [6] = mat [i];
			}else if (mat [i].name.Equals ("body_4 (Instance)")) {
				partMaterial [7] = mat [i];
			}else if (mat [i].name.Equals ("logo (Instance)")) {
				modelLogo = mat [i];
			}
		}
		int comIdxFrom = 0;
		// If row 0 of UserAirport has a used slot at this airport, company 0 can be drawn.
		// Otherwise the draw starts at 1.
		if (gl.UserAirport [0, gl.SelectedCityforAirport].used_slot > 0) {
			comIdxFrom = 0;
		}else {
			comIdxFrom = 1;
		}
		// comNum falls between comIdxFrom and TotalPlayerNum - 1.
		int comNum = Random.Range(comIdxFrom, gl.TotalPlayerNum);
		for (int i=0; i<8; i++) {
			if (partMaterial [i] != null) {
				// A negative channel leaves that part's colour alone. Otherwise each channel from
				// 0 to 255 is scaled to 0 to 1, so (255, 128, 0) becomes about (1, 0.502, 0).
				if (gl.CompanyPlaneColor [comNum, i, 0] >= 0 && gl.CompanyPlaneColor [comNum, i, 1] >= 0 && gl.CompanyPlaneColor [comNum, i, 2] >= 0) {	  
					partMaterial [i].color = new Color (gl.CompanyPlaneColor [comNum, i, 0] / 255f, gl.CompanyPlaneColor [comNum, i, 1] / 255f, gl.CompanyPlaneColor [comNum, i, 2] / 255f);
				}
			}
		}
		// A negative logo index shows the no_logo texture on white with alpha 0, which hides it.
		// An index of 0 or more loads logo_N and sets alpha to 1 while keeping the current RGB.
		if (modelLogo != null) {
			if (comNum == 0) {
				if (gl.CompanyLogoIndex [0] < 0) {
					modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
					Color logo_transparent = Color.white;
					logo_transparent.a = 0f;
					modelLogo.color = logo_transparent;
				}else if (gl.CompanyLogoIndex [0] >= 0) {
					modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex [0].ToString ()).texture);
					Color logo_visible = modelLogo.color;
					logo_visible.a = 1f;
					modelLogo.color = logo_visible;
				}
			}else {
				if (gl.CompanyLogoIndex [comNum] < 0) {
					modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
					Color logo_transparent = Color.white;
					logo_transparent.a = 0f;
					modelLogo.color = logo_transparent;
				}else if (gl.CompanyLogoIndex [comNum] >= 0) {
					modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex [comNum].ToString ()).texture);
					Color logo_visible = modelLogo.color;
					logo_visible.a = 1f;
					modelLogo.color = logo_visible;
				}
			}
		}
		// The height gap to entry 28 is scaled by 1/1.765 and taken from 8.5. A gap of 3.53 gives
		// 8.5 - 2 = 6.5. A gap of 12 gives about 1.7, which is raised to 2.5. A model taller than
		// entry 28 gives more than 8.5.
		baseHeight = 8.5f - (gl.PlaneInfo [28].height-gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx [num]].height)/1.765f;
		if (baseHeight <= 2.5f) {
			baseHeight = 2.5f;
		}
		
		// These offsets are zero for entry 28's own size. They shift the gate stop point in steps
		// 5 and 7 and in cut 3.
		offsetPosX = (gl.PlaneInfo [28].wing_span - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx [num]].wing_span) / 31.48f;
		offsetPosZ = (gl.PlaneInfo [28].length - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx [num]].length) / 3f;
	}
	
	void OnEnable (){
		SetPlaneModel ();
		// Slot 4 of SetPlaneAnimationCut holds the entry cut for this plane.
		SetAnimationCut (gl.SetPlaneAnimationCut [4]);
		if (SceneLoader.gl.SoundOn == 0) {
			GetComponent<AudioSource> ().enabled = false; 
		} else {
			GetComponent<AudioSource> ().enabled = true; 
		}
		Debug.Log ("Plane 4 : " + gl.SetPlaneAnimationCut [4]);
	}
	
	void OnDisable () {
		gameObject.SetActive (false);
	}
	
	void ForwardLocal (float _speed) {
		transform.Translate (Vector3.forward * _speed * Time.deltaTime, Space.Self);
	}
	
	/// <summary>
	/// Moves along world -X whatever the heading, so the approach and take-off lines stay straight
	/// while pitch is being eased.
	/// </summary>
	void ForwardWorld (float _speed) {
		transform.Translate (Vector3.left * _speed * Time.deltaTime, Space.World);
	}
	
	void Back (float _speed) {
		transform.Translate (Vector3.back * _speed * Time.deltaTime, Space.Self);
	}
	
	void Down (float _speed) {
		transform.Translate (Vector3.down * _speed * Time.deltaTime, Space.World);
	}
	
	void Up (float _speed) {
		transform.Translate (Vector3.up * _speed * Time.deltaTime, Space.World);
	}
	
	void Stop () {
		transform.Translate (Vector3.zero * Time.deltaTime, Space.World);
	}
	
	/// <summary>
	/// localEulerAngles.y is read back in the 0 to 360 range, so turning left past 0 wraps it to
	/// about 359. Steps 12 and 14 depend on this.
	/// </summary>
	void TurnLeft (float _speed) {
		transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y-_speed*Time.deltaTime, transform.localEulerAngles.z);
	}
	
	void TurnRight (float _speed) {
		transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y+_speed*Time.deltaTime, transform.localEulerAngles.z);
	}
	
	void TurnVertical (float _angle) {
		transform.Rotate (Vector3.right * _angle, Space.Self);
	}
	
	void TurnDown (float _angle) {
		transform.Rotate (Vector3.left * _angle, Space.Self);
	}
	
	void Update () {
		switch (currentStep) { 
		// Drifts down at 5 units/s from y 204 while flying west. The pitch eases toward -8°
		// through a slerp with factor deltaTime×0.1, which approaches the target without quite
		// reaching it.
		case 0: //수직 하강
			ForwardWorld(speed);
			change_angle = Quaternion.Euler(-8f, 270f, 0f);
			transform.localRotation = Quaternion.Slerp (transform.localRotation, change_angle, Time.deltaTime*0.1f);
			
			if (transform.position.y > baseHeight) {
				Down(5f);
			}else {
				transform.position = new Vector3 (transform.position.x, baseHeight, transform.position.z);
				currentStep = 1;
			}
			break;
		case 1: //직선 비행
			if (speed > forwardSpeed) {
				// From 60, multiplying by 0.998 each frame reaches 15 after about 693 frames, so
				// the slowdown depends on frame rate.
				speed *= 0.998f;
			}else {
				speed = forwardSpeed;
			}
			
			ForwardWorld(speed);
			change_angle = Quaternion.Euler (0f, 270f, 0f);
			transform.localRotation = Quaternion.Slerp (transform.localRotation, change_angle, Time.deltaTime * 0.2f);

			if (transform.position.x < -1016f) {
				currentStep = 2;
			}
			break;
		case 2: 
			// Turns left at 15°/s from a heading of 270 until it is at or below 180, then snaps to
			// exactly 180.
			ForwardLocal(speed);
			TurnLeft(forwardSpeed);
			if (transform.localEulerAngles.y <= 180f) {
				transform.localEulerAngles = new Vector3 (0f, 180f, 0f);
				currentStep = 3;
			}
			break;
		case 3: 
			ForwardLocal(speed);
			if (transform.position.z < 160f) {
				transform.position = new Vector3 (transform.position.x, transform.position.y, 160f);
				currentStep = 4;
			}
			break;
		case 4: 
			ForwardLocal(speed);
			TurnLeft(forwardSpeed);
			if (transform.localEulerAngles.y <= 90f) {
				transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
				currentStep = 5;
			}
			break;
		case 5: 
			ForwardLocal(speed);
			// limitX stays 0 when the level is not 5, 6 or 7. Level 7 subtracts offsetPosX, while
			// levels 5 and 6 add it.
			float limitX = 0f;
			if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5) {
				limitX = 251f + offsetPosX;
			}else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6) {
				limitX = 181.5f + offsetPosX;
			}else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7) {
				limitX = 127f - offsetPosX;
			}
			if (transform.position.x >= limitX) {
				currentStep = 6;
			}
			break;
		case 6: 
			ForwardLocal(speed);
			// Turns right from 90 until the heading reaches 180, which faces the gate.
			TurnRight(forwardSpeed);
			if (transform.localEulerAngles.y >= 180f) {
				transform.localEulerAngles = new Vector3 (0f, 180f, 0f);
				currentStep = 7;
			}
			break;
		case 7: 
			// Slows by 0.2% per frame with a minimum of 1, then stops at limitZ. The clamp keeps
			// the gate position exact.
			if (speed > 1f) {
				speed *= 0.998f;
			}else {
				speed = 1f;
			}
			ForwardLocal(speed);
			float limitZ = 0f;
			if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5) {
				limitZ = -100.5f - offsetPosZ;
			}else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6) {
				limitZ = -62f - offsetPosZ;
			}else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7) {
				limitZ = -124f - offsetPosZ;
			}
			if (transform.position.z <= limitZ) {
				transform.position = new Vector3 (transform.position.x, transform.position.y, limitZ);
				currentStep = 8;
				speed = 0f;
			}
			break;
		case 8: 
			// delayTime counts frames, not seconds: 0.1 per frame must pass 180, which takes about
			// 1800 frames.
			delayTime += 0.1f;
			if (waitingTime < delayTime) {
				delayTime = 0f;
				currentStep = 9;
				speed = 0.5f;
			}
			break;
		case 9: // 직선 후진
			// Pushback starts at 0.5 and speeds up by 1% per frame to 8, which takes about 279
			// frames.
			if (speed < backSpeed) {
				speed *= 1.01f;
			}else {
				speed = backSpeed;
			}
			Back (speed);
			
			if (transform.position.z >= 60f) {
				transform.position = new Vector3 (transform.position.x, transform.position.y, 60f);
				currentStep = 10;
			}
			break;
		case 10: // 회전 후진
			if (speed > 0.1f) {
				speed *= 0.994f;
			}else {
				speed = 0.1f;
			}
			
			Back (speed);
			// Reverses while turning left from 180 down to 90, with the speed easing toward 0.1.
			TurnLeft(backSpeed);
			
			if (transform.localEulerAngles.y <= 90f) {
				transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
				currentStep = 11;
			}
			break;
		case 11: // 직선 선회
			if (speed < forwardSpeed) {
				speed *= 1.01f;
			}else {
				speed = forwardSpeed;
			}
			ForwardLocal(speed);
			if (transform.position.x >= 790f) {
				transform.position = new Vector3 (790f, transform.position.y, transform.position.z);
				currentStep = 12;
			}
			break;
		case 12: 
			ForwardLocal(speed);
			TurnLeft(forwardSpeed);
			// The heading goes down from 90 to 0. The window below 1° catches it as long as one
			// frame turns less than 1°, since TurnLeft wraps it to about 359 after it passes 0.
			if (transform.localEulerAngles.y < 1f) {
				transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
				currentStep = 13;
			}
			break;
		case 13: 
			ForwardLocal(speed);
			if (transform.position.z >= 498f) {
				transform.position = new Vector3 (transform.position.x, transform.position.y, 498f);
				currentStep = 14;
			}
			break;
		case 14: 
			ForwardLocal(speed);
			TurnLeft(forwardSpeed);
			
			// This step starts at 0, and the first turn wraps it to about 359.75, which is above
			// 270. The test above 180 rules out values near 0, so only the first frame below 270
			// ends the turn.
			if ((transform.localEulerAngles.y > 180f) && (transform.localEulerAngles.y < 270f)) {
				transform.localEulerAngles = new Vector3 (0f, 270f, 0f);
				currentStep = 15;
			}
			break;
		case 15: // 직선 이륙
			// Speeds up by 1% per frame only while below 110, so the last step can overshoot it
			// slightly.
			if (speed < takeOffSpeed) {
				speed *= 1.01f;
			}
			ForwardWorld(speed);
			// The climb at 3 units/s and the easing to -10° pitch start only once x passes -580.
			if (transform.position.x<-580f) {
			    change_angle = Quaternion.Euler(-10f, 270f, 0f);
			    transform.localRotation = Quaternion.Slerp (transform.localRotation, change_angle, Time.deltaTime*1f);
				Up(3f);
			}
			if (transform.position.x <= -650f) {
				transform.position = new Vector3 (-650f, transform.position.y, transform.position.z);
				currentStep = 16;
			}
			break;
		case 16: // 경사 이륙 및 사라짐
			if (speed < takeOffSpeed) {
				speed *= 1.01f;
			}
			ForwardWorld(speed);
			change_angle = Quaternion.Euler(-16f, 270f, 0f);
			transform.localRotation = Quaternion.Slerp (transform.localRotation, change_angle, Time.deltaTime*1f);
			// Climbs at 15 units/s while pitching toward -16°, until x reaches -5000.
			Up(15f);
			
			
			if (transform.position.x <= -5000f) {
				transform.position = new Vector3 (-5000f, transform.position.y, transform.position.z);
				currentStep = 17;
			}
			break;
		case 17: // 간격 대기 후  재시작
			delayTime += 0.1f;
			if (waitingTime < delayTime) {
				delayTime = 0f;
				// Starts again at step 0 at the entry point with a new random model. The rotation
				// is not reset here, so the slerp in step 0 brings it back.
				currentStep = 0;
				speed = 60f;
				transform.position = new Vector3 (3000f, 204f, 558f);
			    SetPlaneModel ();
			}
			break;
		default :
			break;
		}
	}
}
