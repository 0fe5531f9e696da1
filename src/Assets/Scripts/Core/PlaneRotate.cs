/*
 * Spins a plane model: a child transform turns about Y by rotate_x while its parent tilts about X
 * by -rotate_y, which is clamped. setModelling must run first, because until then Update and the
 * pointer handlers do nothing. While a pointer is held, Update turns finger movement into
 * rotation. On release, OnPointerUp turns the last drag into a per-frame spin, and SetNormalSpeed
 * eases that spin back toward rot_speed and the tilt back toward rot_ang over about one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlaneRotate : MonoBehaviour {

    private Transform planeModel;
    private Transform modelling;

    public float sensitivity = 4; 
    public float rot_speed = 1.5f;
    public float rot_ang  = 10.0f;
    public float rot_min_ang = -10;
    public float rot_max_ang = 25;

    bool isHandle;
    int touch_cnt;

    Vector2 past_touch_pos;
    Vector2 touch_pos;
    Vector2 touch_vec;
    Vector2 reduce_vec;

    float rotate_x;
    float rotate_y;
    float axis_x;

    void Awake() {
        rotate_x = 180.0f;
        rotate_y = rot_ang;
        axis_x = rot_speed;

        touch_vec = new Vector2(rot_speed,0);
    }

    public void setModelling(Transform tr) {
        //setting
        modelling = tr;
        planeModel = modelling.parent;

        //initial
        modelling.localEulerAngles      = new Vector3(0,rotate_x,0); //for x animation
        planeModel.localEulerAngles     = new Vector3(-rotate_y,0,0); //for y animation

        axis_x = rot_speed;
        StartCoroutine("SetNormalSpeed");
    }

    void Update () {

        //모델이 설정되기 전에는 동작하지 않음
        if(planeModel == null || modelling == null)
            return;

        if (isHandle) {
            if (Input.touchCount <= 0 && !Input.GetMouseButton(0)) {
                OnPointerUp();
                return;
            }else{
                touch_pos             = Input.GetTouch(0).position;
                touch_vec             = touch_pos - past_touch_pos;
                rotatePlane(touch_vec);

                // The sign of deltaPosition stores the drag direction as ±0.01, so releasing a
                // finger that has stopped moving still spins the model that way.
                if (Input.GetTouch(0).deltaPosition.x != 0) { //손을 계속 놓지 않을 경우
                    if (Input.GetTouch(0).deltaPosition.x > 0) {
                        axis_x = 0.01f;
                    }else {
                        axis_x = -0.01f;
                    }
                }
            }

        } else { //NormalSpeed To container speed
            // When not dragging, reduce_vec from SetNormalSpeed is subtracted from the spin each
            // frame and its y is used as the tilt step. Once the coroutine zeroes it, the spin
            // keeps whatever x it has reached.
            touch_vec = new Vector2(touch_vec.x -= reduce_vec.x , reduce_vec.y);
            rotatePlane(touch_vec);
        }
    }

    /// <summary>
    /// 애니메이션이 회전 하도록 설정
    /// </summary>
    /// <param name="touch_vec">회전 변화량</param>
    void rotatePlane(Vector2 touch_vec) { //rotate plane

        if(planeModel == null || modelling == null)
            return;

        if (isHandle) {
            // A drag scales pixel deltas by sensitivity and frame time; otherwise touch_vec is
            // already in degrees per frame.
            rotate_x -= (touch_vec.x * sensitivity) * Time.deltaTime;
            rotate_y -= (touch_vec.y * sensitivity) * Time.deltaTime;
        } else { 
            rotate_x -= touch_vec.x;
            rotate_y -= touch_vec.y;
        }

        rotate_x %= 360.0f;
        rotate_y %= 360.0f;
        // The modulo keeps both angles within ±360 before the tilt is clamped to [rot_min_ang,
        // rot_max_ang].
        rotate_y = Mathf.Clamp(rotate_y, rot_min_ang, rot_max_ang); //don't run over rotate y min, max

        modelling.localEulerAngles      = new Vector3(0,rotate_x,0);
        planeModel.localEulerAngles     = new Vector3(-rotate_y,0,0);

        if (isHandle) {
            past_touch_pos = touch_pos;
        }
    }

    IEnumerator SetNormalSpeed() {

        float gap_x = 0.0f;     float gap_y = 0.0f;

        // gap_x is how far the spin exceeds rot_speed, keeping its sign. With x = 15 and rot_speed
        // 1.5 the gap is 13.5, or 0.27 per step; at 50 frames per second Update subtracts that 50
        // times and ends at 1.5.
        if (touch_vec.x >= 0.0f)
            gap_x = touch_vec.x - rot_speed;
        if (touch_vec.x < 0.0f)
            gap_x = touch_vec.x + rot_speed;

        // Reads the parent's pitch back as rotate_y and aims it at rot_ang. Pitch 5 means rotate_y
        // is -5, so the gap is -15 and rotate_y rises to 10 with the defaults; pitch 340 (rotate_y
        // 20) gives a gap of 10. Other pitches leave gap_y at 0.
        if (planeModel.localEulerAngles.x % 360 >= 0 && planeModel.localEulerAngles.x % 360 <= (rot_min_ang*-1) + 1) {
            gap_y = -(rot_ang) - planeModel.localEulerAngles.x;
        } else if (planeModel.localEulerAngles.x % 360 <= 360 && planeModel.localEulerAngles.x % 360 >= 360 - rot_max_ang) {
            gap_y = 360 - (rot_ang) - planeModel.localEulerAngles.x;
        }

        float loog_cnt = 50.0f;
        for (int i = 0; i < loog_cnt; i++) {
            reduce_vec = new Vector2(gap_x/loog_cnt, gap_y/loog_cnt);
            yield return new WaitForSeconds(0.02f);
        }

        reduce_vec = Vector2.zero;
        StopCoroutine("SetNormalSpeed");
    }

    public void OnPointerDown() {//OnPointer
        
        if(planeModel == null || modelling == null)
            return;

        // Only the first pointer starts a drag; later pointers only raise the count.
        touch_cnt++;
        if (touch_cnt > 1) { //Multi Touch
            return;
        }
        StopCoroutine("SetNormalSpeed");

        isHandle = true;
        past_touch_pos = new Vector2(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y);
    }

    public void OnPointerUp() {    //OnPointerUp

        if(planeModel == null || modelling == null)
            return;

        touch_cnt--;
        if (touch_cnt > 0) { //Multi Touch
            return;
        }else{
            touch_cnt = 0;
        }

        // A release with no horizontal movement reuses axis_x, the last drag direction.
        if (touch_vec.x == 0) {
            touch_vec.x = axis_x;
        }

        //STOP!
        isHandle = false;
        // Converts the drag into degrees per frame for the free-spin path, capped at ±15.
        touch_vec.x = Mathf.Clamp(touch_vec.x * sensitivity * Time.deltaTime, -15, 15); //ref speed
        StartCoroutine("SetNormalSpeed");
    }
}
