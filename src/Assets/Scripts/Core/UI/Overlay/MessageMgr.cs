using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Etc.Classes.Lang;

/// <summary> Message 제어 클래스입니다. </summary>
public class MessageMgr : MonoBehaviour {

    private Global gl;
    private Lang lang_mgr;

    /// <summary> Message 배경이미지입니다. </summary>
    public Image imageFrame;
    /// <summary> Message 내용 텍스트입니다. </summary>
    public Text textMessage;

    /// <summary> Message Ok버튼입니다. </summary>
    public Button buttonMessage;
    /// <summary> Yes / No 선택 Ok버튼입니다. </summary>
    public Button buttonOk;
    /// <summary> Yes / No 선택 Cancel버튼입니다. </summary>
    public Button buttonCancel;

    /// <summary> Yes / No 선택 Text 입니다. </summary>
    public Text textButtonOk;
    public Text textButtonCancel;

    /// <summary>메세지 프레임 일반 배경 스프라이트 </summary>
    public Sprite spriteBg1;
    /// <summary>메세지 프레임 에러 배경 스프라이트 </summary>
    public Sprite spriteBg2;

    /// <summary> Message 내용 영역 사이즈와 위치정보 Rect입니다. </summary>
    public RectTransform rectTrMessage1;
    /// <summary> Yes / No Message 내용 영역 사이즈 위치정보 랙트입니다. </summary>
    public RectTransform rectTrMessage3;
    /// <summary> 비행기 , 슬루 메시지 </summary>
    public RectTransform rectTrMessage4;
    /// <summary> 메세지 아이콘 위치 </summary>
    public RectTransform rectTrIcon1, rectTrIcon3, rectTrIcon4;

    /// <summary>캐릭터 21개 배열</summary>
    public Sprite[] spriteCharacter;
    //비행기, 슬롯, 공항 아이콘
    public Sprite spritePlane, spriteSlot, spriteAirport;

    //메세지 아이콘 이미지
    public Image imageIcon;

    /// <summary>메세지 인덱스</summary>
    private int messageIdx;
    /// <summary>메세지 타입</summary>
    private int messageType;//1:notice 2:error message 3:inquiry

    /// <summary> 초기화 함수입니다. </summary>
    void Start() {

        //Global 초기화
        gl = SceneLoader.gl;
        //Message 전용 언어 초기화
        lang_mgr = new Lang("language", "message_box_" + gl.Language);

        if (gl != null) {
            // Languages 1, 4, 5 and 6 get a fixed font size of 26. Other languages keep the size
            // set on the prefab.
            if (gl.Language == 1 || gl.Language == 4 || gl.Language == 5 || gl.Language == 6) {
                textMessage.fontSize = (int)(26);
            }

            // updateView reads MessageIndex and MessageGroup from Global, so the caller must set
            // both before this popup starts.
            updateView();
        }
    }

    /// <summary> 뷰를 최신 상태로 갱신합니다. </summary>
    private void updateView() {
        //외부에서 설정된 메세지 인덱스
        messageIdx = gl.MessageIndex;
        //외부에서 설정된 메세지 타입
        messageType = gl.MessageGroup;

        // Types 1 and 2 differ only in sound and frame sprite. Both show the single message button
        // and use the rectTrMessage1 text layout. Type 3 shows Ok/Cancel instead and uses a taller
        // frame (258 high against 188).
        if (messageType == 1) {//일반 정보 메세지

            //사운드출력
            gl.PlaySound_NoticeMessage();

            //view 설정
            imageFrame.sprite = spriteBg1;
            imageFrame.rectTransform.sizeDelta = new Vector2(808, 188);

            buttonMessage.gameObject.SetActive(true);
            buttonOk.gameObject.SetActive(false);
            buttonCancel.gameObject.SetActive(false);

            textMessage.rectTransform.sizeDelta = rectTrMessage1.sizeDelta;
            textMessage.rectTransform.anchoredPosition = rectTrMessage1.anchoredPosition;

        } else if (messageType == 2) {//에러 메세지

            //사운드출력
            gl.PlaySound_ErrorMessage();

            imageFrame.sprite = spriteBg2;
            imageFrame.rectTransform.sizeDelta = new Vector2(808, 188);

            buttonMessage.gameObject.SetActive(true);
            buttonOk.gameObject.SetActive(false);
            buttonCancel.gameObject.SetActive(false);

            textMessage.rectTransform.sizeDelta = rectTrMessage1.sizeDelta;
            textMessage.rectTransform.anchoredPosition = rectTrMessage1.anchoredPosition;

        } else if (messageType == 3) {//팝업 메세지 yes/no 물건판매시

            //사운드출력
            gl.PlaySound_YesNoQuestion();

            imageFrame.sprite = spriteBg1;
            imageFrame.rectTransform.sizeDelta = new Vector2(808, 258);

            buttonMessage.gameObject.SetActive(false);
            buttonOk.gameObject.SetActive(true);
            buttonCancel.gameObject.SetActive(true);

            // Only type 3 relabels the Ok/Cancel buttons, using the message_box language table.
            textButtonOk.text = lang_mgr.getString("ok");
            textButtonCancel.text = lang_mgr.getString("cancel");

            textMessage.rectTransform.sizeDelta = rectTrMessage3.sizeDelta;
            textMessage.rectTransform.anchoredPosition = rectTrMessage3.anchoredPosition;

        }//end if(messageType == 3){
        
        // Indices 55, 56 and 111 overwrite the frame sprite and size set by the type branch above,
        // so this block must stay after it.
        if(messageIdx == 55 || messageIdx == 56 || messageIdx == 111)
        {//비행기, 슬롯, 공항에 메시지
            imageFrame.sprite = spriteBg1;
            imageFrame.rectTransform.sizeDelta = new Vector2(740, 168);
            textMessage.rectTransform.sizeDelta = rectTrMessage4.sizeDelta;
            textMessage.rectTransform.anchoredPosition = rectTrMessage4.anchoredPosition;
            imageIcon.rectTransform.anchoredPosition = rectTrIcon4.anchoredPosition;
            imageIcon.rectTransform.sizeDelta = rectTrIcon4.sizeDelta;
            if(messageIdx == 55)
            {
                imageIcon.sprite = spritePlane;
            }else if(messageIdx == 56){
                imageIcon.sprite = spriteSlot;
            }else if( messageIdx == 111 ){
                imageIcon.sprite = spriteAirport;
            }

        }else{
            //캐릭터 이미지 입히기 
            if (messageIdx == 195 || messageIdx == 196)
            {
                // Indices 195 and 196 always use character sprite 1, whatever the message type.
                imageIcon.sprite = spriteCharacter[1]; //담당자
            }
            else 
            {
                // The sprite follows the type: 1 gives sprite 0, 2 gives sprite 1, 3 gives sprite
                // 2. A type outside 1..3 gives an index the array cannot hold and throws.
                imageIcon.sprite = spriteCharacter[messageType-1];
            }
            // The size always comes from rectTrIcon1. Only the position differs for type 3.
            imageIcon.rectTransform.sizeDelta = rectTrIcon1.sizeDelta;
            if(messageType == 3)
            {//  yes/no 물건판매시 캐릭터 이미지 위치가 다르다
                imageIcon.rectTransform.anchoredPosition = rectTrIcon3.anchoredPosition;
            }else{//그 외에 캐릭터 이미지 위치
                imageIcon.rectTransform.anchoredPosition = rectTrIcon1.anchoredPosition;
            }
        }
        
        //메세지 내용 설정
        if(messageIdx == 15 || messageIdx == 30 || messageIdx == 55 || messageIdx == 56 || messageIdx == 69 || messageIdx == 111 || messageIdx == 105
		|| messageIdx == 73 || messageIdx == 74){
            // These indices put MessageAdd on its own line after the stored text, e.g. "A" and "B"
            // render as "A\nB".
            textMessage.text = string.Format("{0}\n{1}", gl.MessageContent[messageIdx], gl.MessageAdd);
        }else if(messageIdx == 14 || messageIdx == 57 || messageIdx == 63 || messageIdx == 76 || messageIdx == 77 || messageIdx == 87 || messageIdx == 123
		|| messageIdx == 124 || messageIdx == 125 || messageIdx == 163 || messageIdx == 171){
            // These indices use the stored text as a format string with MessageAdd as {0}. A stray
            // brace in that text makes string.Format throw FormatException.
            textMessage.text = string.Format(gl.MessageContent[messageIdx], gl.MessageAdd);
        }else if (messageIdx == -1) {//강제 설정필요
            // Index -1 shows MessageAdd alone. It takes the character-icon branch above, so the
            // icon follows its type.
            textMessage.text = gl.MessageAdd;
        }else{
            // All other indices show the stored text and ignore MessageAdd.
            textMessage.text = gl.MessageContent[messageIdx];            
        }


    }
    /// <summary> 메세지 팝업을 닫습니다. </summary>
    public void closeMessage() {

        //튜토리얼 14번, 21번 단계의 슬롯 메시지가 끝나면 다음 단계로
        if (gl.TutorialOn)
        {        
            // The tutorial advances only when the slot message (56) closes during steps 14 or 21.
            // Other messages close without moving it.
            if((gl.TutorialIdx == 14 || gl.TutorialIdx == 21) && messageIdx == 56)//슬롯 메시지라서
				SceneLoader.tutorialMgr.Next();
        }

        //사운드출력
        gl.PlaySound_ClickButton();

        //메세지 팝업 종료
        Destroy(transform.parent.gameObject);
    }

    /// <summary> 메세지 팝업 Ok버튼의 함수를 설정합니다. </summary>
    /// <param name="_func">UnityAction 형식의 함수</param>
    public void setFunction (UnityAction _func ) {
        //기존 이벤트를 제거한 후 설정함 
        buttonOk.onClick.RemoveAllListeners();
        // RemoveAllListeners clears only listeners added from script. Listeners set in the
        // Inspector still fire.
        buttonOk.onClick.AddListener(_func);
    }

    /// <summary> 메세지 팝업 Close버튼의 함수를 설정합니다. </summary>
    /// <param name="_func">UnityAction 형식의 함수</param>
    public void setCloseFunction (UnityAction _func ) {
        //기존 이벤트를 제거한 후 설정함 
        buttonMessage.onClick.RemoveAllListeners();
        // This replaces the listener the same way setFunction does.
        buttonMessage.onClick.AddListener(_func);
    }

    /// <summary> 메세지 팝업 Cancel버튼의 함수를 설정합니다. </summary>
    /// <param name="_func">UnityAction 형식의 함수</param>
    public void setCancelFunction (UnityAction _func ) {
        //기존 이벤트를 제거한 후 설정함 
        buttonCancel.onClick.RemoveAllListeners();
        // This replaces the listener the same way setFunction does.
        buttonCancel.onClick.AddListener(_func);
    }



}
