/*
 * Drives one intro-scene airplane through a repeating loop, run as a frame-by-frame state machine.
 * The plane descends and lands along world -X, taxis through a series of turns to a stand placed
 * by the selected airport's level, and waits. It then pushes back, taxis to the runway start,
 * takes off, waits out of view and restarts with a newly chosen model. SetPlaneModel spawns a
 * random running model as child "Plane", paints it with a random company's colors and logo, and
 * derives baseHeight and the two offsets the path uses. SetAnimationCut jumps straight into one
 * segment of the loop, so OnEnable runs SetPlaneModel before it; Update then advances currentStep
 * whenever a position or heading threshold is crossed.
 */
using UnityEngine;

public class Plane_1_1 : MonoBehaviour
{
    /// <summary>
    /// Shared game state for airport level, plane catalog, company colors and logos; set in Awake,
    /// which Unity runs before OnEnable, so OnEnable can already use it.
    /// </summary>
    Global gl;

    /// <summary>
    /// Current case of the Update state machine, 0 to 17; case 17 loops back to 0.
    /// </summary>
    int currentStep;
    /// <summary>
    /// Current movement speed in world units per second; each step scales it by its own factor and
    /// clamps it against one of the three limits below.
    /// </summary>
    float speed = 60;
    float takeOffSpeed = 110;
    float forwardSpeed = 15;
    float backSpeed = 8;

    /// <summary>
    /// Grows by 0.1 per Update in the waiting steps 8 and 17, and the wait ends once it exceeds
    /// waitingTime, so 180 means about 1800 frames whatever the frame time.
    /// </summary>
    float delayTime;
    float waitingTime = 180;

    /// <summary>
    /// Ground Y for this model plus the X and Z shifts of its stand, all computed in SetPlaneModel
    /// from differences to PlaneInfo entry 72.
    /// </summary>
    float baseHeight;
    float offsetPosX;
    float offsetPosZ;

    Material modelLogo;
    /// <summary>
    /// Slot o holds the instanced material recolored from CompanyPlaneColor[company, o, *]; a slot
    /// is only filled when the model has a material of the matching name.
    /// </summary>
    Material[] partMaterial = new Material[8];

    Quaternion change_angle;

    void Awake()
    {
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
    }

    /// <summary>
    /// Places the plane straight into one segment by setting currentStep, speed and a pose where
    /// Update would be at that point: cut 0 goes to step 0, 1 to 2, 2 to 5, 3 to 8, 4 to 11, 5 to
    /// 15. It reads baseHeight and the offsets, so SetPlaneModel has to run first.
    /// </summary>
    void SetAnimationCut(int set)
    {
        // Clears any wait in progress so a cut into step 8 waits the full time.
        delayTime = 0;

        if (set == 0)
        {
            currentStep = 0;
            speed = 60;
            // Same start pose that step 17 returns to, with y 204 above baseHeight so step 0
            // descends.
            transform.position = new Vector3(3000, 204, 402);
            transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else if (set == 1)
        {
            currentStep = 2;
            speed = forwardSpeed;
            // x -1016 is the point where step 1 hands over to step 2.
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
        else if (set == 3)  // 비행기 주차 시점
        {
            currentStep = 8;
            speed = 0;
            transform.localEulerAngles = new Vector3(0, 180, 0);

            // The Z values here equal the parking targets of step 7 for each level; for a level
            // outside 2 to 7 no position is set and the plane keeps its current one.
            if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
            {
                transform.position = new Vector3(435.5f + offsetPosX, baseHeight, -298 - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
            {
                transform.position = new Vector3(363 + offsetPosX, baseHeight, -234 - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
            {
                transform.position = new Vector3(231 + offsetPosX, baseHeight, -231 - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
            {
                // Level 5 subtracts offsetPosX where the others add it, as its hold target in step
                // 5 does.
                transform.position = new Vector3(400.5f - offsetPosX, baseHeight, -180 - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
            {
                transform.position = new Vector3(374 + offsetPosX, baseHeight, -12.5f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
            {
                transform.position = new Vector3(428.5f + offsetPosX, baseHeight, -47.5f - offsetPosZ);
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
            transform.position = new Vector3(800, baseHeight, 402);
            transform.localEulerAngles = new Vector3(0, 270, 0);
            speed = forwardSpeed;
            currentStep = 15;
        }
    }

    /// <summary>
    /// Replaces the child model, then derives per-model values for the path. Example: a model 10
    /// lower in height than entry 72 gives baseHeight 6.5 - 10/1.765 ≈ 0.83, clamped up to 2.5; one
    /// 10 taller gives about 12.17.
    /// </summary>
    void SetPlaneModel()
    {
        // Removes the model from the previous call; the new one is named "Plane" so the next call
        // can find it.
        if (transform.FindChild("Plane") != null)
        {
            Destroy(transform.FindChild("Plane").gameObject);
        }

        // Integer Random.Range excludes the upper bound, so selectidx runs from 0 to
        // CurrentRunningPlaneModelNum - 1 and picks an entry of CurrentRunningPlaneModelIdx, which
        // in turn indexes PlaneInfo.
        int selectidx = Random.Range(0, gl.CurrentRunningPlaneModelNum);

        GameObject plane = (GameObject)Instantiate(Resources.Load<GameObject>("Airplane/Modelling/" + gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[selectidx]].name));
        plane.name = "Plane";
        plane.transform.SetParent(transform);
        plane.transform.localPosition = Vector3.zero;
        plane.transform.localEulerAngles = Vector3.zero;
        plane.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        plane.layer = 8;

        // Renderer.materials returns per-renderer copies, which is why the names carry the "
        // (Instance)" suffix and why recoloring them leaves the shared material assets unchanged.
        Material[] planeMaterial = plane.GetComponent<Renderer>().materials;

        for (int n = 0; n < planeMaterial.Length; n++)
        {
            if (planeMaterial[n].name.Equals("body_1 (Instance)"))
            {
                partMaterial[0] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("body_2 (Instance)"))
            {
                partMaterial[1] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("body_3 (Instance)"))
            {
                partMaterial[2] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("wingTop (Instance)"))
            {
                partMaterial[3] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("enginebody (Instance)"))
            {
                partMaterial[4] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("backwing_1 (Instance)"))
            {
                partMaterial[5] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("backwing_2 (Instance)"))
            {
                partMaterial[6] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("body_4 (Instance)"))
            {
                partMaterial[7] = planeMaterial[n];
            }
            else if (planeMaterial[n].name.Equals("logo (Instance)"))
            {
                modelLogo = planeMaterial[n];
            }
        }

        // Company 0 is only eligible when its airport at the selected city has used slots;
        // otherwise the pick starts at 1. With TotalPlayerNum 4 and no used slots,
        // selectIdxforAirport is 1, 2 or 3.
        int minIdx = 0;
        if (gl.UserAirport[0, gl.SelectedCityforAirport].used_slot > 0)
        {
            minIdx = 0;
        }
        else
        {
            minIdx = 1;
        }

        int selectIdxforAirport = Random.Range(minIdx, gl.TotalPlayerNum);

        for (int o = 0; o < partMaterial.Length; o++)
        {
            // A negative value in any channel leaves that part at the model's own color; otherwise
            // the 0–255 values are scaled, so (255, 128, 0) becomes (1, 0.502, 0).
            if (partMaterial[o] != null && gl.CompanyPlaneColor[selectIdxforAirport, o, 0] >= 0 && gl.CompanyPlaneColor[selectIdxforAirport, o, 1] >= 0 && gl.CompanyPlaneColor[selectIdxforAirport, o, 2] >= 0)
            {
                partMaterial[o].color = new Color(gl.CompanyPlaneColor[selectIdxforAirport, o, 0] / 255f, gl.CompanyPlaneColor[selectIdxforAirport, o, 1] / 255f, gl.CompanyPlaneColor[selectIdxforAirport, o, 2] / 255f);
            }
        }

        // A negative logo index shows the no_logo texture fully transparent; any other index loads
        // logo_N and sets alpha back to 1, keeping the material's RGB.
        if (modelLogo != null)
        {
            if (selectIdxforAirport == 0)
            {
                if (gl.CompanyLogoIndex[0] < 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
                    Color color = Color.white;
                    color.a = 0;
                    modelLogo.color = color;
                }
                else if (gl.CompanyLogoIndex[0] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0]).texture);
                    Color color = modelLogo.color;
                    color.a = 1;
                    modelLogo.color = color;
                }
            }
            else
            {
                if (gl.CompanyLogoIndex[selectIdxforAirport] < 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
                    Color color = Color.white;
                    color.a = 0;
                    modelLogo.color = color;
                }
                else if (gl.CompanyLogoIndex[selectIdxforAirport] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[selectIdxforAirport]).texture);
                    Color color = modelLogo.color;
                    color.a = 1;
                    modelLogo.color = color;
                }
            }
        }

        // The height difference to entry 72 is divided by 1.765, so taller models get a higher
        // ground Y, never below 2.5.
        baseHeight = 6.5f - (gl.PlaneInfo[72].height - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[selectidx]].height) / 1.765f;
        if (baseHeight <= 2.5f)
        {
            baseHeight = 2.5f;
        }

        // A wing span 31.48 smaller than entry 72's gives offsetPosX 1, and a length 3 smaller
        // gives offsetPosZ 1; larger models give negative offsets. Both shift the hold target and
        // the stand.
        offsetPosX = (gl.PlaneInfo[72].wing_span - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[selectidx]].wing_span) / 31.48f;
        offsetPosZ = (gl.PlaneInfo[72].length - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[selectidx]].length) / 3f;
    }

    void OnEnable()
    {
        SetPlaneModel();
        // Slot 3 of SetPlaneAnimationCut chooses which cut this plane starts in.
        SetAnimationCut(gl.SetPlaneAnimationCut[3]);

        // Sound follows the global setting each time the plane is enabled; 0 turns its AudioSource
        // off.
        if (SceneLoader.gl.SoundOn == 0)
        {
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GetComponent<AudioSource>().enabled = true;
        }

        Debug.Log("Plane 3 : " + gl.SetPlaneAnimationCut[3]);
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ForwardLocal follows the plane's own heading, while ForwardWorld always moves toward world
    /// -X whatever the heading, so the landing and takeoff steps can ease the rotation without
    /// bending the path.
    /// </summary>
    void ForwardLocal(float _speed)
    {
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

    /// <summary>
    /// Yaw changes at _speed degrees per second; localEulerAngles reads back in 0–360, so the turn
    /// thresholds in Update are placed around the wrap at 0.
    /// </summary>
    void TurnLeft(float _speed)
    {
        transform.localEulerAngles = new Vector3(
            transform.localEulerAngles.x,
            transform.localEulerAngles.y - _speed * Time.deltaTime,
            transform.localEulerAngles.z
        );
    }

    void TurnRight(float _speed)
    {
        transform.localEulerAngles = new Vector3(
            transform.localEulerAngles.x,
            transform.localEulerAngles.y + _speed * Time.deltaTime,
            transform.localEulerAngles.z
        );
    }

    void TurnVertical(float _angle)
    {
        transform.Rotate(Vector3.right * _angle, Space.Self);
    }

    void TurnDown(float _angle)
    {
        transform.Rotate(Vector3.left * _angle, Space.Self);
    }

    /// <summary>
    /// One step of the loop per frame. Each case moves the plane and switches to the next case once
    /// its threshold is crossed, snapping position or heading to the exact threshold so the next
    /// case starts from a fixed pose.
    /// </summary>
    void Update()
    {
        switch (currentStep)
        {
            case 0:
                // Flies along -X, eases toward pitch -8 and sinks 5 units per second until y
                // reaches baseHeight.
                ForwardWorld(speed);

                change_angle = Quaternion.Euler(-8, 270, 0);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.1f);

                if (transform.position.y > baseHeight)
                {
                    Down(5);
                }
                else
                {
                    transform.position = new Vector3(transform.position.x, baseHeight, transform.position.z);
                    currentStep = 1;
                }

                break;

            case 1:
                // Decays 0.2% per frame from 60 to forwardSpeed 15, about 692 frames, since
                // 0.998^692 ≈ 0.25.
                if (speed > forwardSpeed)
                {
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

            // Taxi turn from yaw 270 down to 180 at 15 degrees per second while moving ahead.
            case 2:
                ForwardLocal(speed);
                TurnLeft(forwardSpeed);

                if (transform.localEulerAngles.y <= 180)
                {
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    currentStep = 3;
                }

                break;

            case 3:
                ForwardLocal(speed);

                // Moves along -Z to z 160; step 4 then turns to yaw 90.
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

                // Hold X per airport level, where the right turn toward the stand begins; levels
                // outside 2 to 7 leave it at 0.
                float planeHoldTargetPosX = 0;

                if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
                {
                    planeHoldTargetPosX = 377.5f + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
                {
                    planeHoldTargetPosX = 305 + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
                {
                    planeHoldTargetPosX = 173 + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
                {
                    planeHoldTargetPosX = 342.5f - offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
                {
                    planeHoldTargetPosX = 316 + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
                {
                    planeHoldTargetPosX = 370.5f + offsetPosX;
                }

                if (transform.position.x >= planeHoldTargetPosX)
                {
                    currentStep = 6;
                }

                break;

            case 6:
                ForwardLocal(speed);
                TurnRight(forwardSpeed);

                // Turning right from 90 raises yaw, so reaching 180 ends the turn.
                if (transform.localEulerAngles.y >= 180)
                {
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    currentStep = 7;
                }

                break;

            case 7:
                // Slows 0.2% per frame toward a floor of 1 while rolling into the stand.
                if (speed > 1)
                {
                    speed = speed * 0.998f;
                }
                else
                {
                    speed = 1;
                }

                ForwardLocal(speed);

                float planeParkingTargetPosZ = 0;

                if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
                {
                    planeParkingTargetPosZ = -298 - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
                {
                    planeParkingTargetPosZ = -234 - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
                {
                    planeParkingTargetPosZ = -231 - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
                {
                    planeParkingTargetPosZ = -180 - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
                {
                    planeParkingTargetPosZ = -12.5f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
                {
                    planeParkingTargetPosZ = -47.5f - offsetPosZ;
                }

                if (transform.position.z <= planeParkingTargetPosZ)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, planeParkingTargetPosZ);
                    currentStep = 8;
                    speed = 0;
                }

                break;

            case 8:
                // Parked wait, about 1800 frames with waitingTime 180.
                delayTime += 0.1f;

                if (waitingTime < delayTime)
                {
                    delayTime = 0;
                    currentStep = 9;
                    // Pushback starts at 0.5 and grows 1% per frame to backSpeed 8, about 279
                    // frames since 1.01^279 ≈ 16.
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

                Back(speed);

                // With yaw 180, local back points to +Z, so the pushback ends at z 60.
                if (transform.position.z >= 60)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 60);
                    currentStep = 10;
                }

                break;

            case 10:
                // Slows toward 0.1 while backing and swinging from yaw 180 to 90 at 8 degrees per
                // second.
                if (speed > 0.1f)
                {
                    speed = speed * 0.994f;
                }
                else
                {
                    speed = 0.1f;
                }

                Back(speed);
                TurnLeft(backSpeed);

                if (transform.localEulerAngles.y <= 90)
                {
                    transform.localEulerAngles = new Vector3(0, 90, 0);
                    currentStep = 11;
                }

                break;

            case 11:
                // Regains speed 1% per frame up to forwardSpeed, moving along +X until x 790.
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

                // Turning left from 90 toward 0 would wrap to about 359 a frame later, so the turn
                // ends below 1 degree instead of at 0; this works while one frame's turn stays
                // under 1 degree.
                if (transform.localEulerAngles.y < 1.0f)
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

                // After wrapping past 0, yaw reads near 360; requiring more than 180 skips the
                // values near 0 at the start, and less than 270 ends the turn once it passes 270.
                if (transform.localEulerAngles.y > 180)
                {
                    if (transform.localEulerAngles.y < 270)
                    {
                        transform.localEulerAngles = new Vector3(0, 270, 0);
                        currentStep = 15;
                    }
                }
                break;

            case 15:
                // Speed grows 1% per frame only while below takeOffSpeed, so it can end up to 1%
                // above it; from 15 it reaches 110 in about 200 frames.
                if (speed < takeOffSpeed)
                {
                    speed = speed * 1.01f;
                }

                ForwardWorld(speed);

                // Pitching and climbing start only past x -580; step 16 takes over at -650.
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

                // Steeper climb at 15 units per second, with pitch eased toward -16, until x
                // -5000.
                change_angle = Quaternion.Euler(-16, 270, 0);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);
                Up(15);

                if (transform.position.x <= -5000)
                {
                    transform.position = new Vector3(-5000, transform.position.y, transform.position.z);
                    currentStep = 17;
                }

                break;

            case 17:
                // Waits about 1800 frames out of view, then restarts at step 0 from the start pose
                // with a newly picked model; SetPlaneModel recomputes baseHeight, so the next
                // landing uses the new model's height.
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
