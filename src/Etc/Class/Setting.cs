/*
 * Holds two settings pages. ChangeInfoVC renames the player's company: edits are copied into text
 * fields that UpdateView checks to enable the register button, OnTouchRegister screens the name,
 * and Response compares it with the other running companies before storing it in gl.CompanyName[0]
 * and telling MoneyVCmgr and the parent page. GraphicSetting keeps a pending quality level and
 * earth emission flag, and applies them to QualitySettings and PlayerPrefs only when Close is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Etc.Classes.Lang;

public class ChangeInfoVC : NetworkObject
{

    enum REQUEST { CHECK_NICK_NAME, CHECK_COMPANY_NAME, CHANGE_NICK_NAME };

    GameObject parent_vc;
    Lang lang_mgr;

    public Text changeinfoTitle;
    public Text changeinfoCompanyName;
    public Text changeinfoNickname;
    public Text changeinfoOk;

    public InputField inputfield_newCompanyName;
    public Text text_newCompanyName;
    public InputField inputfield_newNickname;
    public Text text_newNickname;

    public Button btnRegister;



    int idx;
    ChangeInfoVC.REQUEST request_idx;

    void Start()
    {

        InitView();
        UpdateView();
    }

    /// <summary>
    /// The parent receives LongClickOn when the page closes and UpdateInfo after a rename.
    /// </summary>
    public void SetParentVC(GameObject parent_vc)
    {
        this.parent_vc = parent_vc;
    }

    public void InitView()
    {
        lang_mgr = new Lang("language", "change_info_" + gl.Language);

        changeinfoTitle.text = lang_mgr.getString("title");
        changeinfoCompanyName.text = lang_mgr.getString("newcompanyname");
        changeinfoNickname.text = lang_mgr.getString("newnickname");
        changeinfoOk.text = lang_mgr.getString("ok");
        // Prefills the field with the current name; UpdateView keeps the button disabled while the
        // copied text still equals that name.
        inputfield_newCompanyName.text = gl.CompanyName[0];
    }

    public void UpdateView()
    {
        // Register is enabled only for a non-empty company name, a nickname of three or more
        // characters, and a company name that differs from gl.CompanyName[0].
        if (text_newCompanyName.text.Length < 1)
        {
            SetGui.SetButtonDisable(btnRegister);
        }
        else if (text_newNickname.text.Length < 3)
        {
            SetGui.SetButtonDisable(btnRegister);
        }
        else if (text_newCompanyName.text.Equals(gl.CompanyName[0]))
        {
            SetGui.SetButtonDisable(btnRegister);
        }
        else
        {
            SetGui.SetButtonEnable(btnRegister);
        }
    }

    public void OnTouchTest()
    {
        Debug.Log("Com = " + text_newCompanyName.text + ", "+text_newCompanyName.text.Length+" Nick = " + text_newNickname.text + ", "+text_newNickname.text.Length);
    }

    public void OnCompanyNameValueChanged() {
        text_newCompanyName.text = inputfield_newCompanyName.text;
        UpdateView();
    }

    public void OnNicknameValueChanged() {
        text_newNickname.text = inputfield_newNickname.text;
        UpdateView();
    }

    public void OnTouchRegister()
    {
        //REQUEST Change Company Name
        if (inputfield_newCompanyName.text.Length < 1)
        {
            Debug.Log("please input your new companyName! ");
            // Message 198 is shown for an empty company name, and no request is made.
            showMessageBox(1, 198);
            return;
        }
        // 문자열을 특정한 기호로 나누고, 몇개로 나뉘는지 체크.
        string[] splitString = System.Text.RegularExpressions.Regex.Split(inputfield_newCompanyName.text + "` " + inputfield_newCompanyName.text + "` " + inputfield_newCompanyName.text, "` ");
        // 필터링 한것이 3개가 될 경우.( 원하는 개수여야한다. )
        if (splitString.Length == 3)            // 문자열 3번 반복.
        {
            // Joining the name three times with "` " and splitting on "` " gives exactly three
            // parts only when the name contains no "` ". "Sky" passes, while "a` b" splits into
            // six parts and shows message 89 instead.
            request_idx = REQUEST.CHECK_COMPANY_NAME;
            Response();
        }
        else
        {
            showDelayMessageBox(2, 89);
        }

    }

    /// <summary>
    /// Returns false as soon as any character is a backtick, and true otherwise, including for an
    /// empty string.
    /// </summary>
    bool checkValidString(string _string)
    {
        string invalidString = "`";

        for (int i = 0; i < _string.Length; i++)
        {
            for (int j = 0; j < invalidString.Length; j++)
            {
                if (_string[i] == invalidString[j])
                    return false;      // 유효하지 않을 경우( invalid ), fasle 
            }
        }
        return true;
    }

    string toValidString(string _string)
    {
        string invalidString = "`";

        for (int i = 0; i < _string.Length; i++)
        {
            for (int j = 0; j < invalidString.Length; j++)
            {
                if (_string[i].Equals(invalidString[j]))
                    _string = _string.Remove(i, 1);
            }
        }
        _string = _string.Remove(_string.Length - 1, 1);
        Debug.Log(_string);
        return _string;
    }

    public void OnTouchClose() {
        gl.PlaySound_ClosingPage();
        Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so the parent still receives LongClickOn
        // after this call.
        parent_vc.SendMessage("LongClickOn",SendMessageOptions.DontRequireReceiver);
    }

    protected override void ChangeViewByMessageClose()
    {
        base.ChangeViewByMessageClose();
        // Message 162 is the success box that Response shows, so closing that box also closes this
        // page.
        if (gl.MessageIndex == 162)
        {
            gl.PlaySound_ClosingPage();
            Destroy(this.gameObject);
        }
    }

    void Response()
    {
        if (request_idx == REQUEST.CHECK_COMPANY_NAME)
        {
            // Slot 0 holds this player's own name, the one overwritten below, so only slots 1 and
            // up are compared; players whose running is 0 are skipped.
            for (int i = 1; i < gl.TotalPlayerNum; i++)
            {
                if (gl.User[i].running == 0)
                    continue;
                if (gl.CompanyName[i].CompareTo(inputfield_newCompanyName.text) == 0 || inputfield_newCompanyName.text.CompareTo("national") == 0)
                {
                    showDelayMessageBox(2, 89);
                    return;
                }
            }

            showDelayMessageBox(1, 162, 1);
            
            gl.CompanyName[0] = inputfield_newCompanyName.text;
            SceneLoader.MoneyVCmgr.SendMessage("UpdateCompanyInfo",SendMessageOptions.DontRequireReceiver);
            if ( parent_vc != null )
                parent_vc.SendMessage("UpdateInfo",SendMessageOptions.DontRequireReceiver);
            parent_vc.SendMessage("LongClickOn", SendMessageOptions.DontRequireReceiver);
        }
    }

}

public class GraphicSetting : BaseObject {
    public Text textTitle;
    public Text textEmission;

    public Button[] buttonOptions = new Button[3];
    public Image imageCheckMark;
    public Sprite spriteButtonOn;
    public Sprite spriteButtonOff;

    /// <summary>
    /// This is an index into buttonOptions, so the quality level read in Start must be 0, 1 or 2.
    /// </summary>
    int graphic_level = 1;
    bool is_emission = true;

    void Start () {
        graphic_level = QualitySettings.GetQualityLevel();
        // A missing EARTH_EMISSION key reads as 1, so emission defaults to on.
        if( PlayerPrefs.GetInt("EARTH_EMISSION", 1) == 0 ) is_emission = false;
        else is_emission = true;
        updateView();
        updateText();
    }
    void updateView() {
        for(int i=0; i<3 ; i++) {
            buttonOptions[i].image.sprite = spriteButtonOff;
        }
        // Every button is first reset to the off sprite, so exactly one option shows as on.
        buttonOptions[graphic_level].image.sprite = spriteButtonOn;
        imageCheckMark.enabled = is_emission;
    }
    void updateText() {
        Etc.Classes.Lang.Lang df = (new Etc.Classes.Lang.Lang ("language", "graphic_setting_"+SceneLoader.gl.Language));
        textTitle.text = df.getString("title");
        buttonOptions[0].transform.FindChild("Text").GetComponent<Text>().text = df.getString("low");
        buttonOptions[1].transform.FindChild("Text").GetComponent<Text>().text = df.getString("normal");
        buttonOptions[2].transform.FindChild("Text").GetComponent<Text>().text = df.getString("high");
        textEmission.text = df.getString("emission");

    }
    public void setGraphic(int idx)
    {
        graphic_level = idx;
        updateView();
    }

    public void OnTouchEmission()
    {
        is_emission = !is_emission;
        updateView();
    }

    public void Close() {
        SceneLoader.gl.PlaySound_ClosingPage();
        // Choices stay pending until Close, which applies the quality level only when it changed
        // and saves emission as 1 or 0.
        if( QualitySettings.GetQualityLevel() != graphic_level )
            QualitySettings.SetQualityLevel( graphic_level );
        if(is_emission) PlayerPrefs.SetInt("EARTH_EMISSION", 1);
        else PlayerPrefs.SetInt("EARTH_EMISSION", 0);
        Destroy(this.gameObject);
    }
}
