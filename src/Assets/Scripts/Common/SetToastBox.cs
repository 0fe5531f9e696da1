/*
 * Shows a timed toast: a show method sets the text, and optionally the colour type and hold time.
 * UpdateView then colours and sizes the frame and starts a coroutine. The coroutine fades the
 * CanvasGroup in, holds, fades it out and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Etc.Classes.Lang;

public class SetToastBox : MonoBehaviour {

    public Text toastMessage;
    public Image frameImage;
    public RectTransform frameRect;
    public CanvasGroup cg;
    /// <summary>
    /// 0 gives the blue frame and any other value gives red. The string overload leaves this field
    /// unchanged, so a fresh toast shown that way keeps the default 0 and is blue.
    /// </summary>
    private int toast_type;
    /// <summary>
    /// Seconds the toast stays fully visible between the fades; only the three-argument overload
    /// changes it.
    /// </summary>
    private float toastTime = 0.5f;
    Color red_color = new Color(0.7f, 0.15f, 0.15f);
    Color blue_color = new Color(0f, 0.4f, 0.7f);
    // Use this for initialization
    void Start()
    {

    }
    
    // 토스트 메시지를 띄울때 이 함수에 파랑색(0)인지 빨강색(그 외)인지 알려주는 인자를 적어서 넘겨주시면 됩니다.
    public void showToastBox(string toastMsg)
    {
        toastMessage.text = toastMsg;
        UpdateView();
    }
    public void showToastBox(int toastType, int toastIdx)
    {
        toast_type = toastType;
        toastMessage.text = SceneLoader.gl.MessageContent[toastIdx];
        UpdateView();
    }
    public void showToastBox(int toastType, int toastIdx, float toastTime)
    {
        toast_type = toastType;
        toastMessage.text = SceneLoader.gl.MessageContent[toastIdx];
        this.toastTime = toastTime;
        UpdateView();
    }
    public void UpdateView()
    {
        // 메시지 타입에 따라서 파랑색 빨강색 설정하기
        if (toast_type == 0)
        {
            frameImage.color = blue_color;
        }
        else
        {
            frameImage.color = red_color;
        }
        // 텍스트에 따른 박스 길이 설정
        frameRect.sizeDelta = new Vector2(360, toastMessage.preferredHeight + 40);
        // 코루틴으로 메시지 유지 시간 설정
        StartCoroutine("startToast");
    }
    public void closeMessage()
    {
        Destroy(this.gameObject);

        StopCoroutine("startToast");
    }
    protected IEnumerator startToast()
    {
        // Ten steps about 0.01 s apart raise alpha by 0.1 each, reaching 1.0 at i = 9.
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.01f);
            cg.alpha = (i + 1) * 0.1f;
        }
        yield return new WaitForSeconds(toastTime);
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.01f);
            // The last step sets alpha to 0.1 rather than 0, and the object is destroyed right
            // after it.
            cg.alpha = 1f - i / 10.0f;
        }
        closeMessage();
    }
}
