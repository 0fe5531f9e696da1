/*
 * Plays the short take-off clip shown after a new route opens. On enable it builds the player's
 * first selected plane model under this object, paints it in the company colors and logo, places
 * it at the runway start and plays a sound. Update then drives a small step machine, 15 to 16 to
 * 17, that accelerates the plane along world -x, pitches it up and climbs. At step 17 it clears
 * the airport view flags, moves the tutorial on when it is at index 29 and hides the airport
 * objects. SetPlaneModel must run before SetAnimationCut, because the start position uses the
 * baseHeight it computes.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using TG.Encryption;
using TG.Lib;
using DG.Tweening;

public class RouteOpenAnimation : MonoBehaviour 
{
  private Global gl;

  private int currentStep;

  private float baseHeight;
  
	private Material modelLogo;

  private Quaternion change_angle;
	
  /// <summary>
  /// Units per second along world -x. SetAnimationCut resets it to 60, and each frame raises it
  /// toward takeOffSpeed.
  /// </summary>
  private float speed = 60.0f;
  private float takeOffSpeed = 110.0f;
  /// <summary>
  /// Slots 0 to 7 hold the colorable body, wing, engine and tail materials, matched by name. The
  /// slot index is also the second index into CompanyPlaneColor.
  /// </summary>
  private Material[] partMaterial = new Material[8];

  private void Awake()
  {
    gl = GameObject.FindWithTag("Global").GetComponent<Global>();

  }


  /// <summary>
  /// Begins the clip at step 15 with the plane at x -550, height baseHeight. A heading of 270
  /// degrees points its nose along world -x.
  /// </summary>
  private void SetAnimationCut()
  {
      transform.position = new Vector3(-550.0f,baseHeight,246.0f);
      transform.localEulerAngles = new Vector3(0,270,0);

      speed = 60.0f;

      currentStep = 15;
  }

  private void SetPlaneModel()
  {
    // Removes the model from a previous run so only one "Plane" child exists.
    if(transform.FindChild("Plane") != null)
    {
      Destroy(transform.FindChild("Plane").gameObject);
    }
    Debug.Log("Model : " + gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[0]].model].name);
    GameObject newModel = Instantiate(Resources.Load<GameObject>("Airplane/Modelling/" + gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[0]].model].name)); 
    newModel.name = "Plane";
    newModel.transform.SetParent(transform);
    newModel.transform.localPosition = Vector3.zero;
    newModel.transform.localEulerAngles = Vector3.zero;
    newModel.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
    newModel.layer = 8;

    // Cleared so that a material from an earlier model is not recolored when the new model lacks
    // that part.
    for(int i = 0 ; i < 8; i++)
    {
      partMaterial[i] = null;
    }
    // Renderer.materials returns per-renderer copies whose names end in " (Instance)". That is why
    // the names are matched with the suffix, and why recoloring changes only this plane.
    Material[] materials = newModel.GetComponent<Renderer>().materials;
    for(int i = 0 ; i < materials.Length; i++)
    {
      if(materials[i].name.Equals("body_1 (Instance)"))
      {
        partMaterial[0] = materials[i];
      }
      else if(materials[i].name.Equals("body_2 (Instance)"))
      {
        partMaterial[1] = materials[i];
      }
      else if(materials[i].name.Equals("body_3 (Instance)"))
      {
        partMaterial[2] = materials[i];
      }
      else if(materials[i].name.Equals("wingTop (Instance)"))
      {
        partMaterial[3] = materials[i];
      }
      else if(materials[i].name.Equals("enginebody (Instance)"))
      {
        partMaterial[4] = materials[i];
      }
      else if(materials[i].name.Equals("backwing_1 (Instance)"))
      {
        partMaterial[5] = materials[i];
      }
      else if(materials[i].name.Equals("backwing_2 (Instance)"))
      {
        partMaterial[6] = materials[i];
      }
      else if(materials[i].name.Equals("body_4 (Instance)"))
      {
        partMaterial[7] = materials[i];
      }
      else if(materials[i].name.Equals("logo (Instance)"))
      {
        modelLogo = materials[i];
      }

    }

    for(int i = 0 ; i < 8 ; i++)
    {
      if(partMaterial[i] != null)
      {
        // Colors come from company 0 as 0 to 255 channels. For example, 255, 128, 0 becomes (1,
        // 0.502, 0).
        partMaterial[i].color = new Color(gl.CompanyPlaneColor[0,i,0] / 255.0f , gl.CompanyPlaneColor[0,i,1] / 255.0f , gl.CompanyPlaneColor[0,i,2] / 255.0f);
      }
    }
    
    // A negative logo index shows the placeholder texture fully transparent. Otherwise the
    // numbered logo texture is shown at full alpha, keeping its current tint.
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

  

    //안테나 크기에 따른 비행기 높이 조절
    baseHeight = 8.5f - (gl.PlaneInfo[28].height - gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlanes[0]].model].height)/1.765f;
    //Antenna 높이 최소값
    if(baseHeight <= 2.5f)
    {
      // Example: if the model at index 28 is 3.53 taller than the chosen model, baseHeight is 8.5
      // - 3.53/1.765 = 6.5. A difference of 10.59 or more gives 2.5 or less and is clamped here.
      baseHeight = 2.5f;

    }

  }

   void OnEnable()
    {

      SetPlaneModel();
      SetAnimationCut();
      gl.PlaySound_AfterOpeningNewRoute();
  }

  void OnDisable()
  {
    gameObject.SetActive(false);

  }

 void ForwardLocal(float _speed)
  {
    // All moves scale by Time.deltaTime, so _speed is in world units per second. ForwardLocal
    // follows the plane's own heading, while ForwardWorld always moves along world -x.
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
      // Yaw changes by _speed degrees per second; pitch and roll are kept.
      transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y - _speed * Time.deltaTime,transform.localEulerAngles.z);
    }
    void TurnRight(float _speed)
    {
      transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y + _speed * Time.deltaTime,transform.localEulerAngles.z);
    }

    /// <summary>
    /// These rotate by a fixed angle per call, not scaled by frame time.
    /// </summary>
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
        case 15:
            
            // Speed grows 1% per frame. From 60 it reaches 110 after about 61 frames and can end
            // up to 1% above it.
            if(speed < takeOffSpeed) { speed *= 1.01f;}
            ForwardWorld(speed);
            // Past x -650 the nose eases toward a 10-degree climb and the plane rises 6 units per
            // second. Before that point it only rolls along the runway.
            if(transform.position.x < -650.0f)
            {
              change_angle = Quaternion.Euler(-10.0f, 270.0f, 0.0f);
              transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);

              Up(6.0f);
            }

            if(transform.position.x <= -800.0f)
            {
              // Snapped to -800 so step 16 starts from the same x whatever the frame length.
              transform.position = new Vector3(-800.0f,transform.position.y,transform.position.z);

              currentStep ++;
            }
            break;

        case 16:
            if(speed < takeOffSpeed) { speed *= 1.01f;}
            ForwardWorld(speed);
            // A steeper 16-degree climb at 12 units per second, lasting until x reaches -2500.
            change_angle = Quaternion.Euler(-16.0f, 270.0f, 0.0f);

            transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);

            Up(12.0f);
            if(transform.position.x <= -2500.0f)
            {
              transform.position = new Vector3(-2500.0f,transform.position.y,transform.position.z);
              currentStep ++;
            }
            break;
        
        // Ends the clip. Both airport view flags are cleared before the airport objects are
        // hidden, and the tutorial only moves on when it is waiting at index 29.
        case 17: //Stop
            
            
            gl.IsAirportSubView = false;
            gl.IsAirportView = false;
            if(gl.TutorialOn && gl.TutorialIdx == 29)
            {
              SceneLoader.tutorialMgr.Next();
            }
            SceneLoader.AirportScene.SetAirportObject(false);
            break;
        
        default:
            break;
    }
  }
}
