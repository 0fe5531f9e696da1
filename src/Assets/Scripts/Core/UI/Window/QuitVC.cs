using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

/// <summary>게임 종료 창 제어 클래스입니다.</summary>
public class QuitVC : MonoBehaviour {

    private Lang lang_mgr;
    private Global gl;

    public Text textTitle;
    public Text textMessage;
    public Text textCancel;
    public Text textQuit;

    ///<summary> 초기화 함수입니다. </summary>
    void Start() {
        //Global 초기화
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
        //Message 전용 언어 초기화
        lang_mgr = new Lang("language", "quit_" + gl.Language);

        // Labels come from the quit table for the language read at Start and are not refreshed
        // later.
        textTitle.text = lang_mgr.getString("title");
        textMessage.text = lang_mgr.getString("message");
        textCancel.text = lang_mgr.getString("cancel");
        textQuit.text = lang_mgr.getString("appquit");

    }

    /// <summary>게임 종료 버튼 터치 이벤트 처리 함수입니다.</summary>
    public void OnTouchQuit() {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    /// <summary>창을 닫는 버튼 터치 이벤트 처리 함수입니다.</summary>
    public void OnTouchClose() {
        // Closing destroys the whole window object rather than hiding it.
        Destroy(this.gameObject);
    }

}
