/*
 * Runs a looping airport scene for one plane as a per-frame state machine. The plane lands along
 * world -X, taxis to a gate chosen by the selected airport's level, parks and pushes back. It then
 * taxis to the runway, takes off, climbs away, waits, and respawns with a fresh random model.
 * OnEnable builds the model through SetPlaneModel, which sets baseHeight and the gate offsets, and
 * only then calls SetAnimationCut to jump into the loop, because the cut positions read those
 * values. Update advances currentStep from 0 to 17 and back to 0; each step moves or turns until
 * it crosses a position or angle threshold, then snaps to that threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Plane_1_0 : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake from the object tagged Global; every step reads airport, plane and company
    /// data through it.
    /// </summary>
    Global gl;

    /// <summary>
    /// Index of the Update step, 0 to 17; SetAnimationCut can start it at 0, 2, 5, 8, 11 or 15.
    /// </summary>
    int currentStep = 0;

    float speed = 60.0f; //비행기 속도
    float takeOffSpeed = 110; // 비행기 이륙 속도
    float forwardSpeed = 15; // 비행기 기본 속도
    float backSpeed = 8; // 비행기 후진 속도

    /// <summary>
    /// Grows by 0.1 per frame during the waits in steps 8 and 17, so passing waitingTime of 180
    /// takes about 1800 frames whatever the frame time.
    /// </summary>
    private float delayTime = 0;
    private float waitingTime = 180;



    /// <summary>
    /// Ground height for the current model, set in SetPlaneModel; taxi steps and cut positions use
    /// it as y.
    /// </summary>
    float baseHeight;
    /// <summary>
    /// Size-based shifts of the gate point relative to PlaneInfo[28]; both are zero when the chosen
    /// model is that entry.
    /// </summary>
    float offsetPosX = 0;
    float offsetPosZ = 0;
    /// <summary>
    /// Slots 0 to 7 hold part materials in the order used as the second index of CompanyPlaneColor;
    /// a slot with no matching material on the model is not overwritten.
    /// </summary>
    Material[] partMaterial = new Material[8];
    Material modelLogo;

    void Awake()
    {
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
    }

    /// <summary>
    /// Places the plane at the start of one stretch of the loop and sets the matching step and
    /// speed: 0 approach, 1 first taxi turn, 2 taxi east, 3 parked at the gate, 4 after pushback, 5
    /// takeoff roll. Any other value only resets delayTime and leaves step and position as they
    /// were.
    /// </summary>
    void SetAnimationCut(int set)
    {
        delayTime = 0;

        if (set == 0)
        {
            currentStep = 0;

            speed = 60;

            // Starts high and far east; step 0 descends 5 units per second to baseHeight.
            transform.position = new Vector3(3000, 204, 402);
            transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else if (set == 1)
        {
            currentStep = 2;

            speed = forwardSpeed;

            // x -1016 is where step 1 hands over to step 2, so this cut joins the uncut path.
            transform.position = new Vector3(-1016, baseHeight, 402);
            transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else if (set == 2)
        {
            currentStep = 5;

            speed = forwardSpeed;

            transform.position = new Vector3(-600, baseHeight, 102);
            transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        else if (set == 3)
        {
            currentStep = 8;

            speed = 0;

            transform.localEulerAngles = new Vector3(0, 180, 0);

            // Same gate coordinates as the step 7 stop point; offsetPosX is added for levels 2 to
            // 4 and subtracted for 5 to 7. For a level outside 2 to 7 no position is set and the
            // plane stays where it was.
            if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
            {
                transform.position = new Vector3(261.5f + offsetPosX, baseHeight, -290.5f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
            {
                transform.position = new Vector3(448 + offsetPosX, baseHeight, -85.5f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
            {
                transform.position = new Vector3(327 + offsetPosX, baseHeight, -64.5f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
            {
                transform.position = new Vector3(489 - offsetPosX, baseHeight, -261.5f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
            {
                transform.position = new Vector3(546.5f - offsetPosX, baseHeight, -3.5f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
            {
                transform.position = new Vector3(531.5f - offsetPosX, baseHeight, -16.0f - offsetPosZ);
            }
        }
        else if (set == 4)
        {
            currentStep = 11;

            speed = forwardSpeed;

            transform.position = new Vector3(750, baseHeight, 102);
            transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        else if (set == 5)
        {
            // Heading 270 matches world -X, the direction step 15 moves along.
            transform.position = new Vector3(800, baseHeight, 402);
            transform.localEulerAngles = new Vector3(0, 270, 0);

            speed = forwardSpeed;

            currentStep = 15;
        }
    }

    /// <summary>
    /// Replaces the child named Plane with a random model from the running list and paints it in a
    /// random company's colours and logo. It then derives baseHeight and the gate offsets from the
    /// model's size against PlaneInfo[28].
    /// </summary>
    void SetPlaneModel()
    {
        // Destroy takes effect at the end of the frame, so the old and new children briefly
        // coexist under the same name.
        if (transform.FindChild("Plane") != null)
        {
            Destroy(transform.FindChild("Plane").gameObject);
        }

        // Integer Random.Range excludes its upper bound, so the pick is one of the first
        // CurrentRunningPlaneModelNum entries of CurrentRunningPlaneModelIdx.
        int randompick = Random.Range(0, gl.CurrentRunningPlaneModelNum);
        GameObject prefab = Instantiate(Resources.Load("Airplane/Modelling/" + gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[randompick]].name) as GameObject);
        prefab.name = "Plane";
        prefab.transform.SetParent(transform);
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localEulerAngles = Vector3.zero;
        prefab.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        prefab.layer = 8;

        // Renderer.materials returns per-renderer material instances, which Unity names with an "
        // (Instance)" suffix; the names below match that form.
        Material[] mats = prefab.GetComponent<Renderer>().materials;

        for (int i = 0; i < mats.Length; i++)
        {
            if (mats[i].name.Equals("body_1 (Instance)"))
            {
                partMaterial[0] = mats[i];
            }
            else if (mats[i].name.Equals("body_2 (Instance)"))
            {
                partMaterial[1] = mats[i];
            }
            else if (mats[i].name.Equals("body_3 (Instance)"))
            {
                partMaterial[2] = mats[i];
            }
            else if (mats[i].name.Equals("wingTop (Instance)"))
            {
                partMaterial[3] = mats[i];
            }
            else if (mats[i].name.Equals("enginebody (Instance)"))
            {
                partMaterial[4] = mats[i];
            }
            else if (mats[i].name.Equals("backwing_1 (Instance)"))
            {
                partMaterial[5] = mats[i];
            }
            else if (mats[i].name.Equals("backwing_2 (Instance)"))
            {
                partMaterial[6] = mats[i];
            }
            else if (mats[i].name.Equals("body_4 (Instance)"))
            {
                partMaterial[7] = mats[i];
            }
            else if (mats[i].name.Equals("logo (Instance)"))
            {
                modelLogo = mats[i];
            }
        }

        int companyIdx = 0;
        // Owner 0 can be picked only when used_slot for company 0 at the selected city is above
        // zero; otherwise the range starts at 1 and runs up to TotalPlayerNum - 1.
        if (gl.UserAirport[0, gl.SelectedCityforAirport].used_slot > 0)
        {
            companyIdx = 0;
        }
        else
        {
            companyIdx = 1;
        }

        int randompickOwner = Random.Range(companyIdx, gl.TotalPlayerNum);

        for (int i = 0; i < 8; i++)
        {
            if (partMaterial[i] != null)
            {
                // A negative value in any of the three channels leaves that part's colour
                // unchanged; otherwise the 0 to 255 values are scaled to 0 to 1.
                if (gl.CompanyPlaneColor[randompickOwner, i, 0] >= 0 && gl.CompanyPlaneColor[randompickOwner, i, 1] >= 0 && gl.CompanyPlaneColor[randompickOwner, i, 2] >= 0)
                {
                    partMaterial[i].color = new Color(gl.CompanyPlaneColor[randompickOwner, i, 0] / 255f, gl.CompanyPlaneColor[randompickOwner, i, 1] / 255f, gl.CompanyPlaneColor[randompickOwner, i, 2] / 255f);
                }
            }
        }

        if (modelLogo != null)
        {
            if (randompickOwner == 0)
            {
                // A negative logo index shows the no_logo texture and makes the material fully
                // transparent; a valid index loads logo_N and sets alpha to 1 while keeping the
                // current RGB.
                if (gl.CompanyLogoIndex[0] < 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
                    Color temp = Color.white;
                    temp.a = 0;
                    modelLogo.color = temp;
                }
                else if (gl.CompanyLogoIndex[0] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0].ToString()).texture);
                    Color temp = modelLogo.color;
                    temp.a = 1;
                    modelLogo.color = temp;
                }
            }
            else
            {
                if (gl.CompanyLogoIndex[randompickOwner] < 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
                    Color temp = Color.white;
                    temp.a = 0;
                    modelLogo.color = temp;
                }
                else if (gl.CompanyLogoIndex[randompickOwner] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[randompickOwner].ToString()).texture);
                    Color temp = modelLogo.color;
                    temp.a = 1;
                    modelLogo.color = temp;
                }
            }
        }

        // Lowers the ground height by one unit per 1.765 of height difference from PlaneInfo[28].
        // A model 3.53 shorter gets 8.5 - 2 = 6.5, and a difference of 10.59 or more hits the 2.5
        // floor.
        baseHeight = 8.5f - ((gl.PlaneInfo[28].height - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[randompick]].height) / 1.765f);

        if (baseHeight <= 2.5f)
        {
            baseHeight = 2.5f;
        }

        // A wing_span 31.48 below PlaneInfo[28] gives offsetPosX 1; a length 3 below it gives
        // offsetPosZ 1.
        offsetPosX = (gl.PlaneInfo[28].wing_span - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[randompick]].wing_span) / 31.48f;
        offsetPosZ = (gl.PlaneInfo[28].length - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[randompick]].length) / 3f;
    }

    /// <summary>
    /// SetPlaneModel must run before SetAnimationCut because the cut positions use the baseHeight
    /// and offsets it computes. The cut number comes from element 2 of SetPlaneAnimationCut, which
    /// the log line also prints.
    /// </summary>
    void OnEnable()
    {
        SetPlaneModel();
        SetAnimationCut(gl.SetPlaneAnimationCut[2]);

        // Sound is read through SceneLoader.gl, not this component's gl; 0 disables the
        // AudioSource, and any other value enables it.
        if (SceneLoader.gl.SoundOn == 0)
        {
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GetComponent<AudioSource>().enabled = true;
        }

        Debug.Log("Plane 2 : " + gl.SetPlaneAnimationCut[2].ToString());
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves along the plane's own heading at _speed units per second, scaled by frame time.
    /// </summary>
    void ForwardLocal(float _speed)
    {
        transform.Translate(Vector3.forward * _speed * Time.deltaTime, Space.Self);
    }

    /// <summary>
    /// Moves along world -X whatever the heading; the steps using it hold heading 270, where local
    /// forward is also -X.
    /// </summary>
    void ForwardWorld(float _speed)
    {
        transform.Translate(Vector3.left * _speed * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// Reverses against the plane's own heading, used for pushback.
    /// </summary>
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

    /// <summary>
    /// Reading localEulerAngles gives y in 0 to 360, so turning left past 0 wraps to just under
    /// 360; steps 12 and 14 depend on this.
    /// </summary>
    void TurnLeft(float _speed)
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y - (_speed * Time.deltaTime), transform.localEulerAngles.z);
    }

    void TurnRight(float _speed)
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + (_speed * Time.deltaTime), transform.localEulerAngles.z);
    }

    void TurnVertical(float _angle)
    {
        transform.Rotate(Vector3.right * _angle, Space.Self);
    }

    void TurnDown(float _angle)
    {
        transform.Rotate(Vector3.left * _angle, Space.Self);
    }

    private Quaternion change_angle;

    void Update()
    {

        switch (currentStep)
        {
            case 0:

                ForwardWorld(speed);

                // Eases toward 8 degrees nose up at heading 270 while descending; a slerp factor
                // of 0.1 per second keeps the change gradual.
                change_angle = Quaternion.Euler(-8, 270, 0);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.1f);

                if (transform.position.y > baseHeight)
                {
                    Down(5);
                }
                else
                {
                    // Snaps to baseHeight because the last Down call may pass below it. From 204
                    // to a baseHeight of 8.5 at 5 per second, the descent takes about 39 seconds.
                    transform.position = new Vector3(transform.position.x, baseHeight, transform.position.z);
                    currentStep = 1;
                }

                break;

            case 1:

                if (speed > forwardSpeed)
                {
                    // Decays 0.2 percent per frame, so slowing from 60 to 15 takes about 690
                    // frames; after that speed holds at forwardSpeed.
                    speed = speed * 0.998f;
                }
                else
                {
                    speed = forwardSpeed;
                }

                ForwardWorld(speed);

                change_angle = Quaternion.Euler(0, 270, 0);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.2f);

                if (transform.position.x < -1016)
                {
                    currentStep = 2;
                }
                break;

            case 2:

                ForwardLocal(speed);

                // Turning 15 degrees per second at 15 units per second traces an arc of radius 15
                // / (15 x pi / 180), about 57.3, and a 90 degree turn takes 6 seconds.
                TurnLeft(forwardSpeed);

                // Stops on the first frame y reaches 180 or below and snaps exactly to 180.
                if (transform.localEulerAngles.y <= 180)
                {
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    currentStep = 3;
                }
                break;

            case 3:

                ForwardLocal(speed);

                if (transform.position.z < 160)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 160);
                    currentStep = 4;
                }

                break;
            case 4:
                ForwardLocal(speed);

                TurnLeft(forwardSpeed);

                if (transform.localEulerAngles.y <= 90)
                {
                    transform.localEulerAngles = new Vector3(0, 90, 0);
                    currentStep = 5;
                }

                break;

            case 5:

                ForwardLocal(speed);

                // Each turn point is 58 less than the matching gate x in SetAnimationCut, close to
                // the 57.3 turn radius, so the right turn in step 6 ends lined up with the gate.
                // Levels outside 2 to 7 leave 0 here.
                float destpositionX = 0.0f;

                if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
                {
                    destpositionX = 203.5f + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
                {
                    destpositionX = 390 + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
                {
                    destpositionX = 269 + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
                {
                    destpositionX = 431 - offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
                {
                    destpositionX = 488.5f - offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
                {
                    destpositionX = 473.5f - offsetPosX;
                }

                if (transform.position.x >= destpositionX)
                {
                    currentStep = 6;
                }
                break;

            case 6:

                ForwardLocal(speed);

                TurnRight(forwardSpeed);

                if (transform.localEulerAngles.y >= 180)
                {
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    currentStep = 7;
                }
                break;

            case 7:

                // Slows 0.2 percent per frame but never below 1, so the plane keeps creeping until
                // it reaches the gate z.
                if (speed > 1)
                {
                    speed = speed * 0.998f;
                }
                else
                {
                    speed = 1;
                }

                ForwardLocal(speed);

                float destpositionZ = 0.0f;

                if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
                {
                    destpositionZ = -290.5f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
                {
                    destpositionZ = -85.5f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
                {
                    destpositionZ = -64.5f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
                {
                    destpositionZ = -261.5f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
                {
                    destpositionZ = -3.5f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
                {
                    destpositionZ = -16.0f - offsetPosZ;
                }

                // Heading 180 moves toward -Z, so the gate is reached once z falls to the target;
                // the snap and zero speed match parked cut 3.
                if (transform.position.z <= destpositionZ)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, destpositionZ);
                    currentStep = 8;
                    speed = 0.0f;
                }
                break;

            case 8:

                delayTime += 0.1f;

                if (waitingTime < delayTime)
                {
                    delayTime = 0;
                    currentStep = 9;
                    // Pushback starts at 0.5 and grows 1 percent per frame, reaching backSpeed 8
                    // after about 280 frames.
                    speed = 0.5f;
                }
                break;

            case 9:

                if (speed < backSpeed)
                {
                    speed = speed * 1.01f;
                }
                else
                {
                    speed = backSpeed;
                }
                // Back moves against heading 180, which is +Z, until z reaches 60.
                Back(speed);

                if (transform.position.z >= 60)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 60);
                    currentStep = 10;
                }


                break;
            case 10:

                if (speed > 0.1f)
                {
                    speed = speed * 0.994f;
                }
                else
                {
                    speed = 0.1f;
                }
                Back(speed);

                // At backSpeed, 8 degrees per second, the swing from 180 to 90 takes about 11
                // seconds while speed decays toward its 0.1 floor.
                TurnLeft(backSpeed);


                if (transform.localEulerAngles.y <= 90)
                {
                    transform.localEulerAngles = new Vector3(0, 90, 0);
                    currentStep = 11;
                }
                break;




            case 11:

                // Speeds up 1 percent per frame from whatever step 10 left; from the 0.1 floor to
                // 15 takes about 500 frames.
                if (speed < forwardSpeed)
                {
                    speed = speed * 1.01f;
                }
                else
                {
                    speed = forwardSpeed;
                }
                ForwardLocal(speed);

                if (transform.position.x >= 790)
                {
                    transform.position = new Vector3(790, transform.position.y, transform.position.z);
                    currentStep = 12;
                }
                break;
            case 12:

                ForwardLocal(speed);

                TurnLeft(forwardSpeed);

                // Turning left from 90, y nears 0; the check fires on the last frame before y
                // would wrap to near 360.
                if (transform.localEulerAngles.y < 1)
                {
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                    currentStep = 13;
                }

                break;

            case 13:

                ForwardLocal(speed);

                if (transform.position.z >= 344)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 344);
                    currentStep = 14;
                }
                break;

            case 14:

                ForwardLocal(speed);
                TurnLeft(forwardSpeed);

                // Turning left from 0 wraps y to just under 360, so the 180 to 270 range fires on
                // the first frame y drops below 270, after a 90 degree turn.
                if (transform.localEulerAngles.y > 180 && transform.localEulerAngles.y < 270)
                {
                    transform.localEulerAngles = new Vector3(0, 270, 0);
                    currentStep = 15;
                }
                break;


            case 15:

                // Growth stops once speed reaches takeOffSpeed, so it can finish up to 1 percent
                // above 110.
                if (speed < takeOffSpeed)
                {
                    speed = speed * 1.01f;
                }
                ForwardWorld(speed);

                // Past x -580 the nose eases up 10 degrees and the plane climbs 3 units per
                // second; at x -650 step 16 takes over.
                if (transform.position.x < -580)
                {
                    change_angle = Quaternion.Euler(-10, 270, 0);
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);

                    Up(3);
                }

                if (transform.position.x <= -650)
                {
                    transform.position = new Vector3(-650, transform.position.y, transform.position.z);
                    currentStep = 16;

                }

                break;

            case 16:

                if (speed < takeOffSpeed)
                {
                    speed = speed * 1.01f;
                }

                ForwardWorld(speed);

                change_angle = Quaternion.Euler(-16, 270, 0);
                // Climbs 15 units per second at 16 degrees nose up. At about 110 units per second,
                // the 4350 units from -650 to -5000 take roughly 40 seconds, giving about 590
                // units of climb.
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);

                Up(15);

                if (transform.position.x <= -5000)
                {
                    transform.position = new Vector3(-5000, transform.position.y, transform.position.z);

                    currentStep = 17;

                }
                break;

            case 17:
                // After the same wait as step 8 the loop restarts. Rotation is not reset, so step
                // 0's slerp eases the pitch from the climb attitude, and SetPlaneModel picks a new
                // model and owner and recomputes baseHeight.
                delayTime += 0.1f;

                if (waitingTime < delayTime)
                {
                    delayTime = 0;

                    currentStep = 0;

                    speed = 60;

                    transform.position = new Vector3(3000, 204, 402);

                    SetPlaneModel();
                }

                break;

        }


    }
}
