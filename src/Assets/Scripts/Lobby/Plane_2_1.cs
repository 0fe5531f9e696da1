/*
 * Runs a looping ambient airport plane. On enable it picks a random running model and a random
 * company, paints the plane, and starts it at one of six cuts of a long step machine, chosen by
 * gl.SetPlaneAnimationCut[5]. Update walks steps 0 to 17: descend and land along world -x, taxi
 * through turns to a stand whose position depends on the airport level, wait, push back, taxi out,
 * take off and climb away. It then waits again and restarts at step 0 with a fresh model.
 * SetPlaneModel sets baseHeight, offsetPosX and offsetPosZ, which feed SetAnimationCut and stand
 * steps 5 and 7, so the model must be built before the cut is chosen.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using TG.Encryption;
using TG.Lib;
using DG.Tweening;

public class Plane_2_1 : MonoBehaviour 
{
  private Global gl;

  private int currentStep;

  /// <summary>
  /// Counts up by 0.1 per frame in the waiting steps 8 and 17.
  /// </summary>
  private float 	delayTime;
  private float 	baseHeight;
  /// <summary>
  /// Per-model shifts of the stand position, so planes of other sizes line up with the reference
  /// model's stop point.
  /// </summary>
  private float     offsetPosX;
  private float     offsetPosZ;
	
	private Material modelLogo;

  private Quaternion change_angle;
	
  private float speed = 60.0f;

  private float takeOffSpeed = 110.0f;
  private float forwardSpeed = 15.0f;
  private float backSpeed = 8.0f;

  /// <summary>
  /// Compared with delayTime, so a wait lasts about 1800 frames (180 / 0.1), not 180 seconds.
  /// </summary>
  private float waitingTime = 180.0f;

  private Material[] partMaterial = new Material[8];

  private void Awake()
  {
    gl = GameObject.FindWithTag("Global").GetComponent<Global>();

  }


  /// <summary>
  /// Each cut enters the step machine at a different point. Cut 0 is the approach from high up at x
  /// 3000, 1 the first taxi turn, and 2 and 3 the taxi toward the stand from two x positions. Cut 4
  /// starts parked at the stand and 5 starts the take-off roll. Any other value leaves step, speed
  /// and position unchanged.
  /// </summary>
  private void SetAnimationCut(int set)
  {
    delayTime = 0;
    if(set == 0)
    {
      currentStep = 0;
      speed = 60.0f;
      transform.position = new Vector3(3000.0f,204.0f,558.0f);
      transform.localEulerAngles = new Vector3(0,270,0);
    }
    else if(set == 1)
    {
      currentStep = 2;
      speed = forwardSpeed;
      transform.position = new Vector3(-1016.0f,baseHeight,558.0f);
      transform.localEulerAngles = new Vector3(0,270,0);
    }
    else if(set == 2)
    {
      currentStep = 5;
      speed = forwardSpeed;
      transform.position = new Vector3(-600.0f,baseHeight,102.0f);
      transform.localEulerAngles = new Vector3(0,90,0);
    }
    else if(set == 3)
    {
      currentStep = 5;
      speed = forwardSpeed;
      transform.position = new Vector3(50.0f,baseHeight,102.0f);
      transform.localEulerAngles = new Vector3(0,90,0);
    }
    else if(set == 4)
    {
      currentStep = 8;
      speed = 0.0f;
      transform.localEulerAngles = new Vector3(0,180,0);
      // The parked position depends on airport level 5, 6 or 7 and is shifted by the model
      // offsets. For any other level the position is left as it was.
      if(gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
      {
        transform.position = new Vector3(218.5f + offsetPosX,baseHeight,-261.5f - offsetPosZ);
      }
      else if(gl.AirportInfo[gl.SelectedCityforAirport].level == 6) 
      {
        
        transform.position = new Vector3(152.0f + offsetPosX,baseHeight,-215.0f - offsetPosZ);
      }
      else if(gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
      {
        transform.position = new Vector3(103.5f + offsetPosX,baseHeight,-274.0f - offsetPosZ);

      }
    }
    else if (set == 5)
    {
      transform.position = new Vector3(800.0f,baseHeight,558.0f);
      transform.localEulerAngles = new Vector3(0,270,0);
      speed = forwardSpeed;
      currentStep = 15;
    }
  }

  private void SetPlaneModel()
  {
    if(transform.FindChild("Plane") != null)
    {
      Destroy(transform.FindChild("Plane").gameObject);
    }
    

    // Random.Range with ints excludes the upper bound, so realIndex runs from 0 to
    // CurrentRunningPlaneModelNum - 1.
    int realIndex = UnityEngine.Random.Range(0, gl.CurrentRunningPlaneModelNum);
    GameObject newModel = Instantiate(Resources.Load<GameObject>("Airplane/Modelling/" + gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[realIndex]].name)); 
    newModel.name = "Plane";
    newModel.transform.SetParent(transform);
    newModel.transform.localPosition = Vector3.zero;
    newModel.transform.localEulerAngles = Vector3.zero;
    newModel.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
    newModel.layer = 8;


    // The matched names end in " (Instance)" because Renderer.materials returns per-renderer
    // copies, so recoloring them changes only this plane.
    Material[] materials = newModel.GetComponent<Renderer>().materials;
    for(int i = 0 ; i < materials.Length; i++)
    {
      if(materials[i].name.Equals("body_1 (Instance)"))
        partMaterial[0] = materials[i];
      else if(materials[i].name.Equals("body_2 (Instance)"))
        partMaterial[1] = materials[i];
      else if(materials[i].name.Equals("body_3 (Instance)"))
        partMaterial[2] = materials[i];
      else if(materials[i].name.Equals("wingTop (Instance)"))
        partMaterial[3] = materials[i];
      else if(materials[i].name.Equals("enginebody (Instance)"))
        partMaterial[4] = materials[i];
      else if(materials[i].name.Equals("backwing_1 (Instance)"))
        partMaterial[5] = materials[i];
      else if(materials[i].name.Equals("backwing_2 (Instance)"))
        partMaterial[6] = materials[i];
      else if(materials[i].name.Equals("body_4 (Instance)"))
        partMaterial[7] = materials[i];

      else if(materials[i].name.Equals("logo (Instance)"))
        modelLogo = materials[i];


    }
    
    // The player's company (index 0) can be picked only when the player uses at least one slot at
    // this city's airport; otherwise the pick starts at 1.
    int startPlayerIndex = 0;
    if(gl.UserAirport[0,gl.SelectedCityforAirport].used_slot > 0)
    {
      startPlayerIndex = 0;
    }
    else
    {
      
      startPlayerIndex = 1;
     }
	// The upper bound is excluded, so companyIndex runs from startPlayerIndex to TotalPlayerNum -
	// 1.
	int companyIndex = UnityEngine.Random.Range(startPlayerIndex, gl.TotalPlayerNum);
    
    
    
    for(int i = 0 ; i < 8 ; i++) 
    {
		// A part is recolored only when all three stored channels are non-negative; otherwise the
		// model's own color stays. Channels are 0 to 255, so 0, 128, 255 becomes (0, 0.502, 1).
		if(partMaterial[i] != null && gl.CompanyPlaneColor[companyIndex,i,0] >= 0 && gl.CompanyPlaneColor[companyIndex,i,1] >= 0 && gl.CompanyPlaneColor[companyIndex,i,2] >= 0)
	      	partMaterial[i].color = new Color(gl.CompanyPlaneColor[companyIndex,i,0] / 255.0f , gl.CompanyPlaneColor[companyIndex,i,1] / 255.0f , gl.CompanyPlaneColor[companyIndex,i,2] / 255.0f);      
    }
	
	
    // Both branches apply the same rule to the chosen company's logo index. A negative index shows
    // the placeholder fully transparent; otherwise logo_N is shown at full alpha.
    if(modelLogo != null)
	{
		if(companyIndex == 0)
		{
			if(gl.CompanyLogoIndex[0] < 0)
	      	{
	        	modelLogo.SetTexture ("_MainTex", Resources.Load <Sprite> ("Sprite/Logo/no_logo" ).texture);
	        	Color tempColor = Color.white;
	        	tempColor.a = 0;
	        	modelLogo.color = tempColor;
	      	}
	      	else if(gl.CompanyLogoIndex[0] >= 0)
	      	{
	        	modelLogo.SetTexture ("_MainTex", Resources.Load <Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0].ToString()).texture);
	        	Color tempColor = modelLogo.color;
	        	tempColor.a = 1;
	        	modelLogo.color = tempColor;
	      	}	
		}
		else
      	{
			if(gl.CompanyLogoIndex[companyIndex] < 0)
	      	{
	        	modelLogo.SetTexture ("_MainTex", Resources.Load <Sprite> ("Sprite/Logo/no_logo" ).texture);
	        	Color tempColor = Color.white;
	        	tempColor.a = 0;
	        	modelLogo.color = tempColor;
	      	}
	      	else if(gl.CompanyLogoIndex[companyIndex] >= 0)
	      	{
	        	modelLogo.SetTexture ("_MainTex", Resources.Load <Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[companyIndex].ToString()).texture);
	        	Color tempColor = modelLogo.color;
	        	tempColor.a = 1;
	        	modelLogo.color = tempColor;
	      	}	
		}
	}
	
    
    //안테나 크기에 따른 비행기 높이 조절
    baseHeight = 6.5f - (gl.PlaneInfo[72].height - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[realIndex]].height)/1.765f;
    //Antenna 높이 최소값
    if(baseHeight <= 2.5f)
    {
      // Example: if the model at index 72 is 3.53 taller than the picked model, baseHeight is 6.5
      // - 3.53/1.765 = 4.5. The result never goes below 2.5.
      baseHeight = 2.5f;

    }

    // Example: a wing span 31.48 shorter than the reference gives offsetPosX 1, and a length 6
    // shorter gives offsetPosZ 2. The stand stop then moves 1 further along +x and 2 further along
    // -z.
    offsetPosX = (gl.PlaneInfo[72].wing_span - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[realIndex]].wing_span)/31.48f;
    offsetPosZ = (gl.PlaneInfo[72].length - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[realIndex]].length)/3.0f;

  }

  void OnEnable()
  {
    SetPlaneModel();
    // Must follow SetPlaneModel, since the cut reads the baseHeight and offsets it computes.
    SetAnimationCut(gl.SetPlaneAnimationCut[5]);
    // The AudioSource is enabled exactly when the global sound setting is non-zero.
    if(SceneLoader.gl.SoundOn == 0)
    {
        GetComponent<AudioSource>().enabled = false;
        
    }
    else
    {
        GetComponent<AudioSource>().enabled = true;
    }
    
      Debug.Log("Plane 5 : " + gl.SetPlaneAnimationCut[5].ToString());
  }


  void OnDisable()
  {
    gameObject.SetActive(false);

  }

 void ForwardLocal(float _speed)
  {
    // Translations scale by Time.deltaTime, so speeds are in world units per second. ForwardLocal
    // and Back follow the plane's heading; the others use fixed world axes, with ForwardWorld
    // always moving along world -x.
    transform.Translate(Vector3.forward * _speed * Time.deltaTime, Space.Self);
  }
  void ForwardWorld(float _speed)
  {
    transform.Translate(Vector3.left * _speed * Time.deltaTime, Space.World);
  }
  void Back(float _speed)
  {
    transform.Translate(Vector3.back * _speed * Time.deltaTime, Space.Self);
  }
  void Down(float _speed)
  {
    transform.Translate(Vector3.down * _speed * Time.deltaTime, Space.World);
  }
  void Up(float _speed)
  {

    transform.Translate(Vector3.up * _speed * Time.deltaTime, Space.World);
  }

  void Stop()
  {
    transform.Translate(Vector3.zero * Time.deltaTime, Space.World);
  }



    void TurnLeft(float _speed)
    {
      // Yaw changes by _speed degrees per second. localEulerAngles reports yaw in the range 0 to
      // 360, which the turn checks in Update rely on.
      transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y - _speed * Time.deltaTime,transform.localEulerAngles.z);
    }
    void TurnRight(float _speed)
    {
      transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y + _speed * Time.deltaTime,transform.localEulerAngles.z);
    }

    void TurnVertical(float _angle)
    {
      transform.Rotate(Vector3.right * _angle, Space.Self);
    }
    void TurnDown(float _angle)
    {
      transform.Rotate(Vector3.left * _angle, Space.Self );
    }


  void Update()
  {
    switch (currentStep)
    {
        case 0:
            // Approach: the plane flies along world -x at 60, its nose easing slowly toward 8
            // degrees down. It sinks 5 units per second until it reaches baseHeight, then is
            // snapped to that height.
            ForwardWorld(speed);
            change_angle = Quaternion.Euler(-8.0f, 270.0f, 0.0f);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.1f);

            if(transform.position.y > baseHeight)
            {
              Down(5.0f);
            }
            else
            {
              transform.position = new Vector3(transform.position.x,baseHeight,transform.position.z);
              currentStep ++;
            }
            break;
        case 1:
            // Speed decays 0.2% per frame toward forwardSpeed while the nose levels out, rolling
            // along the runway past x -1016.
            if(speed > forwardSpeed) {speed *= 0.998f;}
            else {speed = forwardSpeed;}
            ForwardWorld(speed);
            change_angle = Quaternion.Euler(0.0f, 270.0f, 0.0f);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.2f);

            if(transform.position.x < -1016.0f)
            {
              currentStep ++;
            }
            break;

        case 2:
            ForwardLocal(speed);
            // At 15 degrees per second the turn from 270 to 180 takes about 6 seconds. Yaw is then
            // snapped to exactly 180, which points local forward along world -z.
            TurnLeft(forwardSpeed);
            
            if(transform.localEulerAngles.y <= 180.0f)
            {
              transform.localEulerAngles = new Vector3(0,180,0);
              currentStep ++;
            }
            break;

        case 3:
            ForwardLocal(speed);

            // Snapping z to 160 makes the next turn start at the same spot however long the last
            // frame was.
            if(transform.position.z < 160.0f)
            {
              transform.position = new Vector3(transform.position.x,transform.position.y,160.0f);
              currentStep ++;
            }
            break;
        case 4:
            ForwardLocal(speed);
            TurnLeft(forwardSpeed);
            if(transform.localEulerAngles.y <= 90.0f)
            {
              transform.localEulerAngles = new Vector3(0,90,0);
              currentStep ++;
            }
            break;

        case 5:
            ForwardLocal(speed);

            // std is the x where the plane turns into its stand, per airport level; for any other
            // level it stays 0.
            float std = 0.0f;
            if(gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
            {
              std = 160.5f + offsetPosX;
            }
            else if(gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
            {
              std = 94.0f + offsetPosX;
            }
            else if(gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
            {
              std = 45.5f + offsetPosX;
            }

            if(transform.position.x >= std)
            {
              currentStep ++;
            }
            break;

        case 6:
            ForwardLocal(speed);
            TurnRight(forwardSpeed);

            if(transform.localEulerAngles.y >= 180.0f)
            {
              transform.localEulerAngles = new Vector3(0,180,0);
              currentStep ++;
            }
            break;
        case 7:
            // The plane creeps in, slowing 0.2% per frame but not below 1, until z reaches the
            // level's stop line.
            if(speed > 1.0f) {speed *= 0.998f;}
            else {speed = 1.0f;}

            ForwardLocal(speed);

            float std2 = 0.0f;
            if(gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
            {
              std2 = -216.5f - offsetPosZ;
            }
            else if(gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
            {
              std2 = -215.0f - offsetPosZ;
            }
            else if(gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
            {
              std2 = -274.0f - offsetPosZ;
            }

            if(transform.position.z <= std2)
            {
              transform.position = new Vector3(transform.position.x,transform.position.y,std2);
              currentStep ++;
              // Speed is zeroed so the plane stays put during the wait in step 8.
              speed = 0.0f;
            }
            break;
        case 8:

          delayTime += 0.1f;  
          if(waitingTime < delayTime)
          {
            delayTime = 0.0f;
            currentStep ++;
            // Push-back starts at 0.5 and grows 1% per frame up to backSpeed in step 9.
            speed = 0.5f;
            
          }

          break;

        case 9:
            if(speed < backSpeed) {speed *= 1.01f;}
            else {speed = backSpeed;}

            // With yaw 180, Back moves along world +z, reversing out of the stand until z reaches
            // 60.
            Back(speed);
            if(transform.position.z >= 60.0f)
            {
              transform.position = new Vector3(transform.position.x,transform.position.y,60.0f);
              currentStep ++;
            }
            break;

        case 10:
            // Speed decays toward 0.1 while the tail swings around at 8 degrees per second, until
            // the plane faces +x at yaw 90.
            if(speed > 0.1f) {speed *= 0.994f;}
            else {speed = 0.1f;}
            Back(speed);
            TurnLeft(backSpeed);
            if(transform.localEulerAngles.y <= 90.0f)
            {
              transform.localEulerAngles = new Vector3(0,90,0);
              currentStep ++;
            }
            break;
        case 11:
            if(speed < forwardSpeed) {speed *= 1.01f;}
            else {speed = forwardSpeed;}
            ForwardLocal(speed);
            if(transform.position.x >= 790.0f)
            {
              transform.position = new Vector3(790.0f,transform.position.y,transform.position.z);
              currentStep ++;
            }
            break;

        case 12:
            ForwardLocal(speed);
            TurnLeft(forwardSpeed);
            // Turning left from 90 toward 0, the check must catch yaw while it is between 0 and 1.
            // One more step below 0 would report a value just under 360.
            if(transform.localEulerAngles.y < 1.0f)
            {
              transform.localEulerAngles = new Vector3(0,0,0);
              currentStep ++;
            }
            break;

        case 13:
            ForwardLocal(speed);
            if(transform.position.z >= 498.0f)
            {
              transform.position = new Vector3(transform.position.x,transform.position.y,498.0f);
              currentStep ++;
            }
            break;
        case 14:
            ForwardLocal(speed);
            TurnLeft(forwardSpeed);
            // Turning left from 0 wraps yaw to just under 360, which is above 180 at once. The
            // extra bound below 270 waits until the turn actually reaches the runway heading.
            if(transform.localEulerAngles.y > 180.0f)
            {
              if(transform.localEulerAngles.y < 270.0f)
              {
                transform.localEulerAngles = new Vector3(0,270,0);
                currentStep ++;
              }
            }
            break;
        case 15:
            if(speed < takeOffSpeed) { speed *= 1.01f;}
          
            ForwardWorld(speed);
            
            // Take-off roll along world -x. Past x -580 the nose eases toward a 10-degree climb
            // and the plane rises 3 units per second; at -650 it is snapped and step 16 begins.
            if(transform.position.x < -580.0f)
            {
              change_angle = Quaternion.Euler(-10.0f, 270.0f, 0.0f);
              transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);

              Up(3.0f);
            }

            if(transform.position.x <= -650.0f)
            {
              transform.position = new Vector3(-650.0f,transform.position.y,transform.position.z);

              currentStep ++;
            }
            break;

        case 16:
            if(speed < takeOffSpeed) { speed *= 1.01f;}
            ForwardWorld(speed);
            change_angle = Quaternion.Euler(-16.0f, 270.0f, 0.0f);

            transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);

            // Climbs 15 units per second at a 16-degree pitch until it is far away at x -5000.
            Up(15.0f);
            if(transform.position.x <= -5000.0f)
            {
              transform.position = new Vector3(-5000.0f,transform.position.y,transform.position.z);
              currentStep ++;
            }
            break;

        case 17:
            // After about 1800 frames the plane moves back to the approach point with a new random
            // model and company. Its rotation is not reset here, so step 0's easing brings the
            // pitch back.
            delayTime += 0.1f;  
            if(waitingTime < delayTime)
            {
              delayTime = 0.0f;
              currentStep = 0;
              speed = 60.0f;
              transform.position = new Vector3(3000.0f,204.0f,558.0f);
              SetPlaneModel();
            }
            break;
        
        default:
            break;
    }
  }
}
