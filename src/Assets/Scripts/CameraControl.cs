/*
 * Turns touch input into camera moves each frame: one finger pans, two fingers rotate, and a pinch
 * zooms. Panning moves _CameraObject through CameraMove, which keeps x and z within
 * ±limitCameraDistance. Rotation turns this component's own transform about Y, and zoom changes
 * the camera's field of view or orthographic size. The touch handlers are skipped while
 * SceneLoader.gl.IsAirportSubView is true. Any remaining touch_vec still decays by 0.9 each frame
 * and keeps panning, giving inertia. touch_vec, past_touch_pos and is_camera_move are shared state
 * written by several handlers.
 */
using UnityEngine;
using DG.Tweening;

public class CameraControl : MonoBehaviour
{
    const float minPinchDistance = 0;
    /// <summary>
    /// Multiplies a pinch delta that pinchRatio has already scaled: a 10 px spread becomes 50, then
    /// 6.25 degrees of field of view.
    /// </summary>
    const float perspectiveZoomSpeed = 0.125f;          // 調整用パラメータ
    const float orthoZoomSpeed = 0.125f;                // 調整用パラメータ

    public AirportManager _AirportManager = null;
    /// <summary>
    /// The object that pans; rotation is applied to this component's transform instead.
    /// </summary>
    public GameObject _CameraObject = null;
    public Camera _MainCamera = null;
    /// <summary>
    /// Its local z follows the field of view after each perspective zoom.
    /// </summary>
    public GameObject _AudioListenerObject = null;

    private Vector2 touchPos0;
    private Vector2 touchPos1;
    /// <summary>
    /// World units per pixel of finger movement, recomputed only while touch handling runs.
    /// </summary>
    float sensitivity;
    Vector2 touch_pos = Vector2.zero;
    /// <summary>
    /// The last pan delta in pixels, which Update also uses as the inertia velocity.
    /// </summary>
    Vector2 touch_vec = Vector2.zero;
    Vector2 past_touch_pos = Vector2.zero;
    /// <summary>
    /// Set by a one-finger start that is off the UI, or by any two-finger gesture; TouchMoved pans
    /// only while it is true.
    /// </summary>
    bool is_camera_move = false;

    float pinchDistanceDelta = 0;
    float pinchDistance = 0;

    /// <summary>
    /// The largest distance from the origin that the camera object may reach on x and z.
    /// </summary>
    private  float limitCameraDistance = 1200f; //カメラの移動限界距離
    private  float minZoom = 10f;
    private  float maxZoom = 90f;
    /// <summary>
    /// Scales both the pinch distance delta and the twist angle.
    /// </summary>
    private  float pinchRatio = 0f;

    void Awake()
    {
        pinchRatio = 5f;
    }

    void Update()
    {        
        // エア選択色添えサブビュー時は入らない
        if (SceneLoader.gl.IsAirportSubView == false)
        {
            // At 60 fps with a 40° field of view this is 4 × (1/60) × 1 ≈ 0.067 units per pixel.
            // At 80° it doubles, so wide views pan faster.
            sensitivity = 4 * Time.deltaTime * (_MainCamera.fieldOfView / 40);

            // Each handler checks the touch count, so the one-finger handlers and MultiTouch never
            // act in the same frame. Began must run before Moved so that past_touch_pos is ready.
            TouchBegan();
            TouchMoved();
            TouchEnded();
            MultiTouch();
        }

        // Runs even in the sub view. For example, a touch_vec of (10,0) keeps panning for about 22
        // frames until the truncated x drops to 0.
        if (isCameraMoving() == true)
        {
            touch_vec *= 0.9f;
            CameraMove(touch_vec.x, touch_vec.y);
        }
    }

    //1本指をおいた時
    void TouchBegan()
    {
        bool is_touch_ui = false;

        if (Input.touchCount != 1)
            return;

        if (Input.GetTouch(0).phase != TouchPhase.Began)
            return;

        touch_pos = Input.GetTouch(0).position;

        // Returns before touch_vec is cleared, so a tap on the UI neither starts a drag nor stops
        // inertia.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            is_touch_ui = true;

        if (is_touch_ui == true)
            return;            

        // Clears any inertia as soon as a new drag begins.
        touch_vec = Vector2.zero;

        if (SceneLoader.gl.IsAirportSubView == false)
        {
            past_touch_pos = touch_pos;
            is_camera_move = true;
        }
    }

    //1本指で移動したとき
    void TouchMoved()
    {
        if (Input.touchCount != 1)
            return;
        if (Input.GetTouch(0).phase != TouchPhase.Moved)
            return;
        
        touch_pos = Input.GetTouch(0).position;

        if (is_camera_move == true)
        {
            // Pixel movement since the last applied pan; CameraMove also reads it as inertia.
            touch_vec = touch_pos - past_touch_pos;
            if (touch_vec.magnitude == 0)
                return;

                      
            CameraMove(touch_vec.x, touch_vec.y);
            // Moving the baseline only after a pan keeps the next delta relative to this frame.
            past_touch_pos = touch_pos;
        }

    }

    //1本指をはなしたとき
    void TouchEnded()
    {
        bool is_touch_ui = false;

        if (Input.touchCount != 1) 
            return;
        if (Input.GetTouch(0).phase != TouchPhase.Ended)
            return;

        if (is_camera_move == true)
        {
            // touch_vec is kept, so releasing a finger lets the pan glide to a stop.
            is_camera_move = false;
        }

        touch_pos = Input.GetTouch(0).position;

        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            is_touch_ui = true;

        if (is_touch_ui == true)
            return;

    }

    // マルチタッチ処理制御
    void MultiTouch()
    {
        bool is_touch_ui = false;

        if (Input.touchCount != 2) return;

        // Only the first finger is tested against the UI.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            is_touch_ui = true;

        if (is_touch_ui == true)
            return;
        Touch touch0 = Input.touches[0];
        Touch touch1 = Input.touches[1];

        // Lets the remaining finger keep panning after one finger lifts, using the baseline set
        // below.
        is_camera_move = true;

        if (touch0.phase == TouchPhase.Began || touch1.phase == TouchPhase.Began)
        {
            touch_vec = Vector2.zero;
            // A new finger resets the baseline to the midpoint, so the pan does not jump.
            past_touch_pos = (touch0.position + touch1.position) / 2;
        }

        Calculate();        // ピンチの長さを求める

        CameraRotate();     // カメラの回転制御

        // Zooming and re-centring happen only when the finger distance changed, so a pure twist
        // does not pan.
        if (Mathf.Abs(pinchDistanceDelta) > 0)
        {
            // 旋回による移動なし
            // ズーム
            if (_MainCamera.GetComponent<Camera>().orthographic)
            {
                // A positive delta means the fingers spread, which shrinks the size or field of
                // view and zooms in.
                _MainCamera.orthographicSize -= pinchDistanceDelta * orthoZoomSpeed;
                _MainCamera.orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, 0.1f);
            }
            else
            {
                _MainCamera.fieldOfView -= pinchDistanceDelta * perspectiveZoomSpeed;
                _MainCamera.fieldOfView = Mathf.Clamp(_MainCamera.GetComponent<Camera>().fieldOfView, minZoom, maxZoom);
                // The field of view is clamped to 10–90. At 33.75 the listener z becomes 580 −
                // 337.5 = 242.5.
                _AudioListenerObject.transform.localPosition = new Vector3(0.0f,0.0f, 580.0f - _MainCamera.GetComponent<Camera>().fieldOfView * 10.0f);
            }

            //カメラの中心位置補正
            touch_vec = (touch0.position + touch1.position) / 2f - past_touch_pos;
            if (touch_vec.magnitude != 0)
            {
                CameraMove(touch_vec.x, touch_vec.y);
                past_touch_pos = (touch0.position + touch1.position) / 2f;
            }
        }

        //タッチの終了位置
        if (touch0.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Ended)
        {
            // The baseline switches to the finger still down, so single-finger panning continues
            // smoothly.
            if (touch0.phase == TouchPhase.Ended)
                past_touch_pos = Input.GetTouch(1).position;
            else if (touch1.phase == TouchPhase.Ended)
                past_touch_pos = Input.GetTouch(0).position;
        }
    }

    // カメラの移動有無
    bool isCameraMoving()
    {
        // The int casts treat components under 1 pixel as stopped, which ends inertia.
        if ((int)Mathf.Abs(touch_vec.x) > 0 || (int)Mathf.Abs(touch_vec.y) > 0)
            return true;
        else
            return false;
    }
    // カメラの回転
    void CameraRotate()
    {
        float angleDelta = 0;
        float angle = 0;

        Touch touch0 = Input.touches[0];
        Touch touch1 = Input.touches[1];

        angle = Angle(touch0.position, touch1.position);

        // Finger positions in the previous frame are rebuilt from deltaPosition.
        float past_angle = Angle(touch0.position - touch0.deltaPosition, touch1.position - touch1.deltaPosition);

        // DeltaAngle returns the shortest signed difference in −180..180. A step from 359° to 1°
        // gives 2°, not −358°.
        angleDelta = Mathf.DeltaAngle(past_angle, angle);
        if (Mathf.Abs(angleDelta) > 0)
            angleDelta *= Mathf.PI * pinchRatio;
        else
            angle = angleDelta = 0;

        float moveDelta = 0;

        Quaternion rot = transform.rotation;
        if (Mathf.Abs(angleDelta) > 0)
        {
            Vector3 v = Vector3.zero;
            v.y = angleDelta;
            // Multiplying on the right rotates about the local Y axis.
            rot *= Quaternion.Euler(v);
        }

        transform.rotation = rot;
        transform.position += Vector3.forward * moveDelta;                      // 旋回による移動はなし
    }


    // 指２本の角度の取得
    float Angle(Vector2 pos1, Vector2 pos2)
    {
        //２つの位置から差分ベクトルを求めます
        Vector2 from = pos2 - pos1;
        //右方向を基準に角度を求めます
        Vector2 to = new Vector2(1, 0);

        // Vector2.Angle returns an unsigned 0..180 value.
        float result = Vector2.Angle(from, to);

        //Vector2はz成分がないため、cross積を求める際はVector3へcastしてください
        if (Vector3.Cross(from, to).z > 0) result = 360f - result;

        return result;
    }

    // カメラの移動
    // 引数x,yは指の移動量
    void CameraMove(float moveX, float moveY)
    {
        // The negative signs make the view follow the finger. Screen y maps to local z, and the
        // move is in the camera object's own axes.
        _CameraObject.transform.Translate(new Vector3(-moveX * sensitivity, 0, -moveY * sensitivity), Space.Self);

        //カメラ移動限界値
        if (_CameraObject.transform.position.x < -limitCameraDistance)
        {
            // Clamping also forces y to 0.
            _CameraObject.transform.position = new Vector3(-limitCameraDistance, 0, _CameraObject.transform.position.z);
        }
        else if (_CameraObject.transform.position.x > limitCameraDistance)
        {
            _CameraObject.transform.position = new Vector3(limitCameraDistance, 0, _CameraObject.transform.position.z);
        }

        if (_CameraObject.transform.position.z < -limitCameraDistance)
        {
            _CameraObject.transform.position = new Vector3(_CameraObject.transform.position.x, 0, -limitCameraDistance);
        }
        else if (_CameraObject.transform.position.z > limitCameraDistance)
        {
            _CameraObject.transform.position = new Vector3(_CameraObject.transform.position.x, 0, limitCameraDistance);
        }
    }

    //２点間の距離の取得
    void Calculate()
    {
        // Reset on every call, so fingers held still produce no zoom.
        pinchDistance = pinchDistanceDelta = 0;
        if (Input.touchCount == 2)
        {
            Touch touch0 = Input.touches[0];
            Touch touch1 = Input.touches[1];

            if (touch0.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Moved)
            {
                pinchDistance = Vector2.Distance(touch0.position, touch1.position);
                // The previous finger distance is rebuilt from deltaPosition.
                float past_distance = Vector2.Distance(touch0.position - touch0.deltaPosition, touch1.position - touch1.deltaPosition);
                pinchDistanceDelta = pinchDistance - past_distance;

                if (Mathf.Abs(pinchDistanceDelta) > 0)
                    pinchDistanceDelta *= pinchRatio;
                else
                    pinchDistance = pinchDistanceDelta = 0;
            }
        }
    }   

    private float getAngle(Vector2 pos_1, Vector2 pos_2)
    {
        float dx = pos_2.x - pos_1.x;
        float dy = pos_2.y - pos_1.y;

        // Atan2(dx, dy) measures from the +y axis clockwise. (1,0) gives 90, (0,1) gives 0 and
        // (−1,0) gives −90, so the result stays in −180..180.
        float rad = Mathf.Atan2(dx, dy);
        float degree = rad * 180 / Mathf.PI;

        degree %= 360;

        return degree;
    }    
}
