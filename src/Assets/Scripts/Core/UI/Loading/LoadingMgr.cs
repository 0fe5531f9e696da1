using UnityEngine;
using UnityEngine.UI;

/// <summary>로딩 페이지를 제어하는 클래스입니다.</summary>
public class LoadingMgr : MonoBehaviour {

    /// <summary>로딩 이미지 Transform입니다.</summary>
    public Transform tr_circle;
    /// <summary>로딩 화면 이미지의 부모객체 입니다.</summary>
    public GameObject imageLoadingFrame;
    /// <summary>년도 표시 스트링 Text객체입니다.</summary>
    public Text textMessage;

    /// <summary>로딩바를 출력하는 Mask입니다.</summary>
    public Mask maskLoading;
    /// <summary>로딩 화면 이미지 트랜스폼 </summary>
    public RectTransform rectTr_mark;
    /// <summary>로딩 화면 이미지 트랜스폼 </summary>
    public RectTransform rectTr_loading;

    private float speed,rot;
    private float mask_width;
    private float screen_width;
    private float test;

    /// <summary>초기화 함수입니다.</summary>
    void Awake() {
        rot = 0;
        // 240 degrees per second is one full turn every 1.5 s.
        speed = 240f;

        screen_width = Screen.width;
        // The full bar width is read once from the mask's size, and progress scales it.
        mask_width = maskLoading.rectTransform.sizeDelta.x;
    }

    void Update() {
        rot -= speed * Time.deltaTime;
        // Wraps to 360 once the angle drops to zero or below, and any overshoot is dropped.
        if (rot <= 0) {
            rot = 360f;
        }

        tr_circle.rotation = Quaternion.Euler(0, 0, rot);

        // Shows TurnNum as year.month with 12 turns per year from 1960; e.g. an integer TurnNum of
        // 30 shows 1962.7.
        textMessage.text = (SceneLoader.gl.TurnNum/12 + 1960) + "." + (SceneLoader.gl.TurnNum%12 + 1);
    }


    /// <summary>
    /// 로딩바의 진행상황을 수정합니다.
    /// </summary>
    /// <param name="progress">진행상황 값입니다.</param>
    public void setProgress(float progress) {
        // The frame is shown only on a call with progress exactly 0.
        if(progress == 0) {
            imageLoadingFrame.SetActive(true);
        }

        rectTr_mark.Translate(new Vector3(screen_width / 21, 0, 0)); //1*1280/720, 1280/720 or 1*800/480, 800/480
        // Puts the mark at the fill's right end, 3 units to the left, keeping its y.
        rectTr_mark.localPosition = new Vector3( rectTr_loading.localPosition.x - rectTr_loading.sizeDelta.x / 2 + mask_width * progress - 3, rectTr_mark.localPosition.y, 0);

        // progress is not clamped here, so values outside 0..1 give an empty or overfull width.
        maskLoading.rectTransform.sizeDelta = new Vector2(mask_width * progress, maskLoading.rectTransform.sizeDelta.y);

        rectTr_loading.localPosition = Vector3.zero;
    }
}
