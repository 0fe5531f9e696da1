/*
 * Drives one airplane through a looping scripted animation. It flies in along the x axis and
 * descends, taxis through a series of turns to a parking spot chosen by the selected airport's
 * level, waits, backs out, taxis to the runway, takes off, and after a further wait starts again.
 * On each enable, SetPlaneModel spawns a random model from the running list, paints it with a
 * random player's colors and logo, and computes the height and position offsets the path uses.
 * SetAnimationCut then places the plane at the start of a stage read from shared global state.
 * Update is a state machine over currentStep: each case moves and turns the transform per frame
 * and advances when a coordinate or angle threshold is crossed. SetPlaneModel must run before
 * SetAnimationCut, because the positions there read baseHeight and the offsets.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Plane_0_1 : MonoBehaviour
{
    /// <summary>
    /// Shared game state from the object tagged "Global", read for airport level, plane specs,
    /// player colors and logos, and the starting stage.
    /// </summary>
    private Global gl;

    // control and move
    private int currentStep;
    /// <summary>
    /// Current movement speed in units per second, passed to the movement helpers; most steps ramp
    /// it by a fixed factor per frame toward a target.
    /// </summary>
    private float speed = 60.0f;
    /// <summary>
    /// Upper bound for the 1% per-frame growth in steps 15 and 16; growth stops once it is reached,
    /// so speed can end up to 1% above it.
    /// </summary>
    private float takeOffSpeed = 110.0f;
    /// <summary>
    /// Taxi speed, and also the yaw rate in degrees per second for every forward turn.
    /// </summary>
    private float forwardSpeed = 15.0f;
    /// <summary>
    /// Cap on reverse speed in step 9 and the yaw rate in degrees per second in step 10.
    /// </summary>
    private float backSpeed = 8.0f;
    /// <summary>
    /// Wait counter for steps 8 and 17; it grows by 0.1 per frame, not per second, so a wait of
    /// waitingTime 180 lasts about 1801 frames, roughly 30 seconds at 60 fps.
    /// </summary>
    private float delayTime;
    private float waitingTime = 180.0f;
    /// <summary>
    /// Ground y level for the current model, set by SetPlaneModel; step 0 descends to it and the
    /// stage positions use it.
    /// </summary>
    private float baseHeight;
    /// <summary>
    /// Shifts applied to the per-level parking coordinates so that models of different size end at
    /// a matching spot; each level adds or subtracts offsetPosX, and all levels subtract
    /// offsetPosZ.
    /// </summary>
    private float offsetPosX;
    private float offsetPosZ;

    /// <summary>
    /// Slot i is tinted with CompanyPlaneColor[player, i, *] in SetPlaneModel, so the order of
    /// these eight slots must match that table's second index.
    /// </summary>
    private Material[] partMaterial = new Material[8]; // 모델링의 part
    private Material modelLogo; // 모델링의 logo
    /// <summary>
    /// Target rotation that steps 0, 1, 15 and 16 slerp toward.
    /// </summary>
    private Quaternion change_angle;

    void Awake()
    {
        // Awake runs before OnEnable on the same component, so gl is ready when OnEnable calls
        // SetPlaneModel.
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
    }

    /// <summary>
    /// Jumps to the start of a stage: it clears the wait counter and sets currentStep, speed,
    /// position and heading. Values 0 to 5 start at steps 0, 2, 5, 8, 11 and 15; any other value
    /// leaves step, speed and transform as they were.
    /// </summary>
    void SetAnimationCut(int set)
    {
        delayTime = 0.0f;

        if (set == 0)
        {
            currentStep = 0;
            speed = 60.0f;
            // Starts high and far along +x facing yaw 270, so step 0 flies toward -x while
            // descending 5 units per second. From y 204 to a baseHeight of 6.5, that takes (204 -
            // 6.5) / 5 ≈ 39.5 seconds.
            transform.position = new Vector3(3000.0f, 204.0f, 246.0f);
            transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
        }
        else if (set == 1)
        {
            currentStep = 2;
            speed = forwardSpeed;
            transform.position = new Vector3(-1016.0f, baseHeight, 246.0f);
            transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
        }
        else if (set == 2)
        {
            currentStep = 5;
            speed = forwardSpeed;
            transform.position = new Vector3(-600, baseHeight, 102.0f);
            transform.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
        }
        else if (set == 3)
        {
            // Places the plane already parked. Each z equals step 7's stop z for the same level.
            // Each x is 58 above step 5's turn trigger, about the sideways travel of a quarter
            // turn at forwardSpeed: radius 15 / (15° in radians) ≈ 57.3.
            currentStep = 8;
            speed = 0.0f;
            transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

            // A level outside 0 to 7 matches no branch and leaves the position unchanged.
            if (gl.AirportInfo[gl.SelectedCityforAirport].level == 0)
            {//LON
                transform.position = new Vector3(589.0f + offsetPosX, baseHeight, -289.0f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 1)
            {//ZRH
                transform.position = new Vector3(482.0f + offsetPosX, baseHeight, -272.0f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
            {//KIV
                transform.position = new Vector3(521.0f + offsetPosX, baseHeight, -298.0f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
            {//CIT
                transform.position = new Vector3(567.5f - offsetPosX, baseHeight, -95.0f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
            {//NWK
                transform.position = new Vector3(442.0f - offsetPosX, baseHeight, -141.0f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
            {//DFW
                transform.position = new Vector3(595.0f + offsetPosX, baseHeight, -178.0f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
            {//YYZ
                transform.position = new Vector3(633.0f - offsetPosX, baseHeight, -12.5f - offsetPosZ);
            }
            else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
            {//CDG
                transform.position = new Vector3(722.0f + offsetPosX, baseHeight, -229.5f - offsetPosZ);
            }
        }
        else if (set == 4)
        {
            currentStep = 11;
            speed = forwardSpeed;
            transform.position = new Vector3(750.0f, baseHeight, 102.0f);
            transform.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
        }
        else if (set == 5)
        {
            // Runway start facing -x; step 15 goes straight into the takeoff roll.
            transform.position = new Vector3(800.0f, baseHeight, 246.0f);
            transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
            speed = forwardSpeed;
            currentStep = 15;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so for the rest of this frame the old child
    /// and the new one coexist, both named "Plane".
    /// </summary>
    void SetPlaneModel()
    {
        // 모델 선정
        if (transform.FindChild("Plane") != null) Destroy(transform.FindChild("Plane").gameObject);
        // The integer Random.Range excludes its maximum, so curid runs from 0 to
        // CurrentRunningPlaneModelNum - 1 and indexes CurrentRunningPlaneModelIdx, which in turn
        // indexes PlaneInfo.
        int curid = UnityEngine.Random.Range(0, gl.CurrentRunningPlaneModelNum);
        // The prefab is loaded from Resources by the PlaneInfo entry's name under
        // Airplane/Modelling.
        GameObject newobj = Instantiate((GameObject)Resources.Load("Airplane/Modelling/" + gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[curid]].name));
        newobj.name = "Plane";
        newobj.transform.SetParent(transform);
        newobj.transform.localPosition = Vector3.zero;
        newobj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        newobj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        newobj.layer = 8;

        // 모델 파츠 지정하기
        Material[] modelAppliedMaterial = newobj.GetComponent<Renderer>().materials;
        // Renderer.materials returns per-renderer instances whose names carry the " (Instance)"
        // suffix, which is why the matches include it; tinting these instances affects only this
        // model.
        for (int i = 0; i < modelAppliedMaterial.Length; i++)
        {
            if (modelAppliedMaterial[i].name.Equals("body_1 (Instance)"))
            {
                partMaterial[0] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("body_2 (Instance)"))
            {
                partMaterial[1] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("body_3 (Instance)"))
            {
                partMaterial[2] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("wingTop (Instance)"))
            {
                partMaterial[3] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("enginebody (Instance)"))
            {
                partMaterial[4] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("backwing_1 (Instance)"))
            {
                partMaterial[5] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("backwing_2 (Instance)"))
            {
                partMaterial[6] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("body_4 (Instance)"))
            {
                partMaterial[7] = modelAppliedMaterial[i];
            }
            else if (modelAppliedMaterial[i].name.Equals("logo (Instance)"))
            {
                modelLogo = modelAppliedMaterial[i];
            }
        }


        //// 다른 플레이어에 대한 코딩 시작

        // 색 입히기

        int start = 0;
        // Player 0 can be picked only when its slot at the selected airport has used_slot above 0;
        // otherwise the range starts at 1. The maximum, TotalPlayerNum, is exclusive.
        if (gl.UserAirport[0, gl.SelectedCityforAirport].used_slot > 0)
        {
            start = 0;
        }
        else
        {
            start = 1;
        }
        int curPlayer = UnityEngine.Random.Range(start, gl.TotalPlayerNum);
        for (int i = 0; i < 8; i++)
        {
            // A part is tinted only when all three components are non-negative; otherwise it keeps
            // its current color. Components are scaled from 0–255 to 0–1, so (255, 128, 0) becomes
            // (1, 0.502, 0).
            if (partMaterial[i] != null
                && gl.CompanyPlaneColor[curPlayer, i, 0] >= 0
                && gl.CompanyPlaneColor[curPlayer, i, 1] >= 0
                && gl.CompanyPlaneColor[curPlayer, i, 2] >= 0)
            {
                partMaterial[i].color = new Color(
                (float)gl.CompanyPlaneColor[curPlayer, i, 0] / 255,
                (float)gl.CompanyPlaneColor[curPlayer, i, 1] / 255,
                (float)gl.CompanyPlaneColor[curPlayer, i, 2] / 255);
            }

        }

        // 로고 입히기
        if (modelLogo != null)
        {
            // A negative logo index loads the no_logo sprite and makes the logo fully transparent
            // white. Otherwise the index picks Sprite/Logo/logo_N (index 3 gives logo_3), and
            // alpha is set to 1 while the existing RGB is kept.
            if (curPlayer == 0)
            {
                if (gl.CompanyLogoIndex[0] < 0)
                {
                    modelLogo.SetTexture("_MainTex", (Texture)Resources.Load<Sprite>("Sprite/Logo/" + "no_logo").texture);
                    Color color = Color.white;
                    color.a = 0.0f;
                    modelLogo.color = color;
                }
                else if (gl.CompanyLogoIndex[0] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", (Texture)Resources.Load<Sprite>("Sprite/Logo/" + "logo_" + gl.CompanyLogoIndex[0].ToString()).texture);
                    Color color = modelLogo.color;
                    color.a = 1.0f;
                    modelLogo.color = color;
                }
            }
            else
            {
                if (gl.CompanyLogoIndex[curPlayer] < 0)
                {
                    modelLogo.SetTexture("_MainTex", (Texture)Resources.Load<Sprite>("Sprite/Logo/" + "no_logo").texture);
                    Color color = Color.white;
                    color.a = 0.0f;
                    modelLogo.color = color;
                }
                else if (gl.CompanyLogoIndex[curPlayer] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", (Texture)Resources.Load<Sprite>("Sprite/Logo/" + "logo_" + gl.CompanyLogoIndex[curPlayer].ToString()).texture);
                    Color color = modelLogo.color;
                    color.a = 1.0f;
                    modelLogo.color = color;
                }
            }
        }


        // 다른 플레이어에 대한 코딩 끝

        // y값 위치를 보정
        baseHeight = 6.5f - (gl.PlaneInfo[72].height - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[curid]].height) / 1.765f;
        // baseHeight is 6.5 minus the height difference from PlaneInfo[72], divided by 1.765, with
        // a floor of 2.5. A model 3.53 shorter gets 6.5 - 2 = 4.5. A model 8 taller would get 1.97
        // and is clamped to 2.5. A model equal to entry 72 gets 6.5.
        if (baseHeight <= 2.5f)
        {
            baseHeight = 2.5f;
        }
        // Offsets come from the wing span and length differences with entry 72. A model 9 shorter
        // gets offsetPosZ 3, which moves the first level's parking z from -289 to -292.
        offsetPosX = (gl.PlaneInfo[72].wing_span - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[curid]].wing_span) / 31.48f;
        offsetPosZ = (gl.PlaneInfo[72].length - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[curid]].length) / 3.0f;
    }

    void OnEnable()
    {
        // The model must come first, because the stage positions read baseHeight and the offsets
        // it computes.
        SetPlaneModel();
        // Index 1 of SetPlaneAnimationCut holds this plane's stage, matching the "Plane 1" label
        // in the log below.
        SetAnimationCut(gl.SetPlaneAnimationCut[1]);

        // The sound flag is read through the static SceneLoader.gl rather than this component's
        // gl; 0 disables the AudioSource and any other value enables it.
        if (SceneLoader.gl.SoundOn == 0)
        {
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GetComponent<AudioSource>().enabled = true;
        }

        Debug.Log("Plane 1 : " + gl.SetPlaneAnimationCut[1].ToString());
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves along the plane's own facing at _speed units per second, so the heading set by the
    /// turn helpers steers the path.
    /// </summary>
    void ForwardLocal(float _speed)
    {
        transform.Translate(Vector3.forward * _speed * Time.deltaTime, Space.Self); // 궤적을 자기좌표계로 계산
    }

    /// <summary>
    /// Moves along world -x whatever the heading, so the pitch that steps 0, 1, 15 and 16 slerp in
    /// does not tilt the path; height changes only through Down and Up.
    /// </summary>
    void ForwardWorld(float _speed)
    {
        transform.Translate(Vector3.left * _speed * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// Reverses along the plane's own facing; at yaw 180 this moves toward +z.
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
    /// Lowers yaw by _speed degrees per second. localEulerAngles reads back in 0–360, so passing
    /// below 0 wraps to near 360, which shapes the tests in steps 12 and 14.
    /// </summary>
    void TurnLeft(float _speed)
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y - _speed * Time.deltaTime, transform.localEulerAngles.z);
    }

    void TurnRight(float _speed)
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + _speed * Time.deltaTime, transform.localEulerAngles.z);
    }

    /// <summary>
    /// Rotates by a fixed angle per call, not scaled by deltaTime.
    /// </summary>
    void TurnVertical(float _angle)
    {
        transform.Rotate(Vector3.right * _angle, Space.Self);
    }

    void TurnDown(float _angle)
    {
        transform.Rotate(Vector3.left * _angle, Space.Self);
    }

    void Update()
    {
        switch (currentStep)
        {
            case 0: // 출발 직후
                ForwardWorld(speed);
                change_angle = Quaternion.Euler(-8.0f, 270.0f, 0.0f);
                // A Slerp factor of deltaTime × 0.1 eases toward a pitch of -8 a little each frame
                // and approaches it without landing on it exactly.
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.1f);
                if (transform.position.y > baseHeight)
                {
                    Down(5.0f);
                }
                else
                {
                    // Snaps to baseHeight so the last frame's overshoot does not leave the plane
                    // below the ground level.
                    transform.position = new Vector3(transform.position.x, baseHeight, transform.position.z);
                    currentStep = 1;
                }
                break;
            case 1: // 활공
                if (speed > forwardSpeed)
                {
                    // A 0.2% decay per frame takes speed from 60 to 15 in about ln(4) / 0.002 ≈
                    // 693 frames.
                    speed *= 0.998f;
                }
                else
                {
                    speed = forwardSpeed;
                }
                ForwardWorld(speed);
                change_angle = Quaternion.Euler(0.0f, 270.0f, 0.0f);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 0.2f);
                // The threshold x -1016 is where stage 1 of SetAnimationCut starts, so both entry
                // paths meet here.
                if (transform.position.x < -1016.0f)
                {
                    currentStep = 2;
                }
                break;
            case 2: // 전진 후 회전
                ForwardLocal(speed);
                TurnLeft(forwardSpeed);
                // Turning from 270 to 180 at 15 degrees per second takes about 6 seconds; the snap
                // removes the last frame's overshoot so later steps start at exactly 180.
                if (transform.localEulerAngles.y <= 180.0f)
                {
                    transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                    currentStep = 3;
                }
                break;
            case 3:
                ForwardLocal(speed); // 180
                // Facing 180 moves toward -z; z is clamped to 160 before the next turn.
                if (transform.position.z < 160.0f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 160.0f);
                    currentStep = 4;
                }
                break;
            case 4: // 전진 후 회전
                ForwardLocal(speed);
                TurnLeft(forwardSpeed);
                if (transform.localEulerAngles.y <= 90.0f)
                {
                    transform.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
                    currentStep = 5;
                }
                break;
            case 5: // 회전 후 좌표 대기
                ForwardLocal(speed);
                // posx stays 0 for a level outside 0 to 7.
                float posx = 0.0f;
                // 공항 레벨별로 정비하기 좋은 위치로 배치
                if (gl.AirportInfo[gl.SelectedCityforAirport].level == 0)
                {//LON
                    posx = 531.0f + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 1)
                {//ZRH
                    posx = 424.0f + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
                {//KIV
                    posx = 463.0f + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
                {//CIT
                    posx = 509.5f - offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
                {//NWK
                    posx = 384.0f - offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
                {//DFW
                    posx = 537.0f + offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
                {//YYZ
                    posx = 575.0f - offsetPosX;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
                {//CDG
                    posx = 664.0f + offsetPosX;
                }
                // There is no snap here, so the turn in step 6 starts wherever the threshold was
                // crossed.
                if (transform.position.x >= posx) currentStep = 6;
                break;
            case 6: // 전진 후 회전
                ForwardLocal(speed);
                TurnRight(forwardSpeed);
                // TurnRight raises yaw from 90 to 180, heading the plane toward -z and its parking
                // z.
                if (transform.localEulerAngles.y >= 180.0f)
                {
                    transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                    currentStep = 7;
                }
                break;
            case 7: // 회전 후 좌표 대기
                // Speed decays toward a floor of 1 while the plane rolls into the spot.
                if (speed > 1.0f)
                {
                    speed *= 0.998f;
                }
                else
                {
                    speed = 1.0f;
                }
                ForwardLocal(speed);
                float posz = 0.0f;
                if (gl.AirportInfo[gl.SelectedCityforAirport].level == 0)
                {//LON
                    posz = -289.0f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 1)
                {//ZRH
                    posz = -272.0f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 2)
                {//KIV
                    posz = -298.0f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 3)
                {//CIT
                    posz = -95.0f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
                {//NWK
                    posz = -141.0f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
                {//DFW
                    posz = -178.0f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
                {//YYZ
                    posz = -12.5f - offsetPosZ;
                }
                else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
                {//CDG
                    posz = -229.5f - offsetPosZ;
                }
                // On reaching the level's parking z, the plane is snapped there and stopped, and
                // the wait begins.
                if (transform.position.z <= posz)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, posz);
                    currentStep = 8;
                    speed = 0.0f;
                }
                break;
            case 8: // 기다림
                delayTime += 0.1f;
                if (waitingTime < delayTime)
                {
                    delayTime = 0.0f;
                    currentStep = 9;
                    // Reverse restarts from 0.5 because a multiplicative ramp cannot grow from 0;
                    // at 1% per frame it reaches backSpeed 8 in about ln(16) / ln(1.01) ≈ 279
                    // frames.
                    speed = 0.5f;
                }
                break;
            case 9: // 후진
                if (speed < backSpeed)
                {
                    speed *= 1.01f;
                }
                else
                {
                    speed = backSpeed;
                }
                Back(speed);
                // Backing at yaw 180 raises z; z is clamped to 60.
                if (transform.position.z >= 60.0f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 60.0f);
                    currentStep = 10;
                }
                break;
            case 10: // 후진 후 회전
                if (speed > 0.1f)
                {
                    // While backing, yaw falls from 180 to 90 at 8 degrees per second, about 11
                    // seconds, and speed decays toward 0.1.
                    speed *= 0.994f;
                }
                else
                {
                    speed = 0.1f;
                }
                Back(speed);
                TurnLeft(backSpeed);
                if (transform.localEulerAngles.y <= 90.0f)
                {
                    transform.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
                    currentStep = 11;
                }
                break;
            case 11: // 회전 후 전진 후 좌표 대기
                // Coming from step 10 at 0.1, reaching 15 at 1% per frame takes about ln(150) /
                // ln(1.01) ≈ 504 frames; stage 4 of SetAnimationCut enters already at
                // forwardSpeed.
                if (speed < forwardSpeed)
                {
                    speed *= 1.01f;
                }
                else
                {
                    speed = forwardSpeed;
                }
                ForwardLocal(speed);
                if (transform.position.x >= 790.0f)
                {
                    transform.position = new Vector3(790.0f, transform.position.y, transform.position.z);
                    currentStep = 12;
                }
                break;
            case 12: // 전진 후 회전
                ForwardLocal(speed);
                TurnLeft(forwardSpeed);
                // Yaw falls from 90 toward 0 and wraps to near 360 once it passes 0, so the test
                // is below 1 rather than at or below 0.
                if (transform.localEulerAngles.y < 1.0f)
                {
                    transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    currentStep = 13;
                }
                break;
            case 13: // 회전 후 전진 후 좌표 대기
                ForwardLocal(speed);
                // Facing 0 moves toward +z; z is clamped to 190 before the turn onto the runway.
                if (transform.position.z >= 190.0f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 190.0f);
                    currentStep = 14;
                }
                break;
            case 14: // 전진 후 회전
                ForwardLocal(speed);
                TurnLeft(forwardSpeed);
                // Yaw starts near 0, wraps to about 359 and falls, so the window between 180 and
                // 270 catches the first reading below 270 without firing at the wrapped start.
                if (transform.localEulerAngles.y > 180.0f && transform.localEulerAngles.y < 270.0f)
                {
                    transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
                    currentStep = 15;
                }
                break;
            case 15: // 이륙
                if (speed < takeOffSpeed)
                {
                    // From forwardSpeed 15, 1% per frame reaches 110 in about ln(110/15) /
                    // ln(1.01) ≈ 200 frames.
                    speed *= 1.01f;
                }
                ForwardWorld(speed);
                // Pitch and climb begin only past x -580, so the first part of the roll stays on
                // the ground.
                if (transform.position.x < -580.0f)
                {
                    change_angle = Quaternion.Euler(-10.0f, 270.0f, 0.0f);
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);
                    Up(3.0f);
                }
                if (transform.position.x <= -650.0f)
                {
                    transform.position = new Vector3(-650, transform.position.y, transform.position.z);
                    currentStep = 16;
                }
                break;
            case 16: // 이륙
                if (speed < takeOffSpeed)
                {
                    speed *= 1.01f;
                }
                ForwardWorld(speed);
                // A steeper target pitch of -16 and a climb of 15 units per second continue until
                // x -5000.
                change_angle = Quaternion.Euler(-16.0f, 270.0f, 0.0f);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, change_angle, Time.deltaTime * 1.0f);
                Up(15.0f);

                if (transform.position.x <= -5000.0f)
                {
                    transform.position = new Vector3(-5000, transform.position.y, transform.position.z);
                    currentStep = 17;
                }
                break;
            case 17: // 무한 대기
                // After the wait, the loop restarts at stage 0's position with a new model.
                // Heading is not reset, so step 0 slerps from the climb pitch toward -8 and
                // descends to the new model's baseHeight.
                delayTime += 0.1f;
                if (waitingTime < delayTime)
                {
                    delayTime = 0.0f;
                    currentStep = 0;
                    speed = 60.0f;
                    transform.position = new Vector3(3000.0f, 204.0f, 246.0f);
                    SetPlaneModel();
                }
                break;
            default:
                break;
        }
    }
}
