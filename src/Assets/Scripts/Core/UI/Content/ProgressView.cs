using UnityEngine;
using UnityEngine.UI;

/// <summary> 프로그래스 바 출력 클래스입니다. </summary>
public class ProgressView : MonoBehaviour {

    /// <summary> 몇주 차 인지 보여주는 배경으로 글씨적힌 부분 이미지 </summary>
    public Image imageBackground;
    /// <summary> 빈 프로그래스 이미지 </summary>
    public Image imageEmpty;
    /// <summary>채워진 프로그래스 이미지</summary>
    public Image imageProgress;
    /// <summary>채워진 프로그래스 마스크 </summary>
    public Mask mask;

    ///<summary> 프로그래스 바 내부 크기</summary>
    private float inner_width;
    private float inner_height;

    /// <summary>프로그래스 바를 설정합니다.</summary>
    /// <param name="progress">진행정도</param>
    /// <param name="outerThickness">외곽 설정</param>
    /// <param name="inner_color">프로그래스바 안쪽 색깔</param>
    /// <param name="outerColor">프로그래스바 바깥쪽 색깔</param>
    /// <param name="empty_color">프로그래스바 비어있는 색깔</param>
    /// <param name="width">프로그래스바 크기</param>
    /// <param name="height">프로그래스바 크기</param>
    /// <param name="pos_x">프로그래스바 위치</param>
    /// <param name="pos_y">프로그래스바 위치</param>
    public void setView(float progress, float outerThickness, Color inner_color, Color outerColor, Color empty_color, float width, float height, float pos_x, float pos_y) {

        // The inner area is the outer size minus the border on both sides; e.g. 200x40 with
        // thickness 4 gives 192x32.
        inner_width = width - outerThickness*2;
        inner_height = height - outerThickness*2;
        imageBackground.rectTransform.localPosition = new Vector3(pos_x, pos_y, 0);
        imageEmpty.rectTransform.localPosition = new Vector3(pos_x, pos_y, 0);
        // Moves the mask to the inner left edge by half the inner width; setProgress then widens
        // it from there.
        mask.rectTransform.localPosition = new Vector3(pos_x - inner_width/2, pos_y, 0);
        imageBackground.rectTransform.sizeDelta = new Vector2(width, height);
        imageEmpty.rectTransform.sizeDelta = new Vector2(inner_width, inner_height);
        imageProgress.rectTransform.sizeDelta = new Vector2(inner_width, inner_height);

        imageBackground.color = outerColor;
        imageEmpty.color = empty_color;
        imageProgress.color = inner_color;

        // Must run last, because setProgress uses the inner_width and inner_height set above.
        setProgress(progress);
    }
    /// <summary>프로그래스바의 진행정도를 수정합니다.</summary>
    /// <param name="per">진행정도</param>
    public void setProgress(float per) {

        // Limits progress to 0..1, so the fill never runs past the bar or goes negative.
        if (per > 1)         per = 1;
        else if (per < 0)    per = 0;

        mask.rectTransform.sizeDelta            = new Vector2(inner_width * per, inner_height);
        // The fill image keeps the full inner size and the mask cuts it; e.g. 0.25 on 192 shows
        // 48.
        imageProgress.rectTransform.localPosition = Vector3.zero;
    }
}
