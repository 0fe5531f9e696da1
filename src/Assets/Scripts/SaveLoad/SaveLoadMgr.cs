/*
 * Drives the save/load slot screen, where gl.SaveLoad 0 means save and any other value means load.
 * updateView fills each slot from saved-file data. The slot and side buttons store the chosen slot
 * and open a confirmation. closeMessageYes performs the confirmed action, and
 * ChangeViewByMessageClose reacts when the result message closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class SaveLoadMgr : NetworkObject {

    /* 언어 관련 처리 */
    Lang lang_mgr;

    // title text
    public Text textTitle;
    public Button[] buttonSlots = new Button[6];
    public Button[] buttonDelete = new Button[6];
    public Button buttonBug;
    public Button buttonNext;
    public Button buttonClose;
    public Sprite[] spriteSlotSideBtn = new Sprite[2];
    public Sprite[] spriteSlotSideBtnDn = new Sprite[2];
    public Text textAutoSaveText;
    private int slot;
    /// <summary>
    /// Toggles between 0, where the side buttons delete slots, and 1, where they send a bug report;
    /// it also indexes the side-button sprite arrays.
    /// </summary>
    private int onBugReport = 0;

    // Use this for initialization
    void Awake() {
        this.gameObject.name = "SaveLoadVC";
        GameObject globalTag = GameObject.FindWithTag("Global");
        gl = globalTag.GetComponent<Global>();

        lang_mgr = new Lang("language", "saveload_" + gl.Language.ToString());

        // Next stays hidden until a load succeeds; ChangeViewByMessageClose then shows it.
        buttonNext.gameObject.SetActive(false);
        updateView();
    }

    // View Update
    void updateView()
    {

        if (gl.SaveLoad == 0)
        { // save mode
            textTitle.text = lang_mgr.getString("save");
        }
        else
        { // load mode
            textTitle.text = lang_mgr.getString("load");
        }

        textAutoSaveText.text = lang_mgr.getString("autosaveslot");

        buttonBug.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("bugreport");
        buttonNext.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("go");

        for (int i = 0; i < Global.SaveSlotNum; i++)
        {
            SetGui.SetButtonEnable(buttonSlots[i]);

            // TurnNum and GameLevel are saved here and written back after the slot is read, so
            // building a slot summary leaves the current game's values as they were.
            int tempTurnNum = gl.TurnNum;
            int tempGameLevel = gl.GameLevel;
            // When this returns true, the summary is read from gl's GameSlot fields just after it.
            if (TextFileMgr.CheckFileSaved(i))
            {
                string[] toggleText = { lang_mgr.getString("easy"), lang_mgr.getString("normal"), lang_mgr.getString("hard") };

                Text buttonTime = buttonSlots[i].transform.FindChild("TextTime").GetComponent<Text>();
                Text buttonCompany = buttonSlots[i].transform.FindChild("TextCompanyName").GetComponent<Text>();
                Text buttonText = buttonSlots[i].transform.FindChild("Text").GetComponent<Text>();
                Text buttonEmptyText = buttonSlots[i].transform.FindChild("TextEmpty").GetComponent<Text>();

                buttonEmptyText.text = "";
                // Turns count months from 1960: turn 25 gives 25 / 12 + 1960 = 1962 and 25 % 12 +
                // 1 = 2, shown as 1962.2.
                buttonTime.text = "" + (gl.GameSlotTurnNum / 12 + 1960) + "." + ((gl.GameSlotTurnNum % 12) + 1);
                buttonCompany.text = "" + gl.GameSlotCompanyName;
                // GameSlotLevel indexes easy, normal and hard, so it must be 0 to 2; the save time
                // follows as MM/dd HH:mm with two-digit fields.
                buttonText.text = "" + toggleText[gl.GameSlotLevel] + "\t";
                buttonText.text = string.Format("{0}{1}/", buttonText.text, string.Format("{0:00}", gl.GameSlotTime.Month));
                buttonText.text = string.Format("{0}{1} ", buttonText.text, string.Format("{0:00}", gl.GameSlotTime.Day));
                buttonText.text = string.Format("{0}{1}:", buttonText.text, string.Format("{0:00}", gl.GameSlotTime.Hour));
                buttonText.text = string.Format("{0}{1}", buttonText.text, string.Format("{0:00}", gl.GameSlotTime.Minute));

                gl.TurnNum = tempTurnNum;
                gl.GameLevel = tempGameLevel;
            }
            else
            {
                buttonSlots[i].transform.FindChild("TextEmpty").GetComponent<Text>().text = "Empty";
                buttonSlots[i].transform.FindChild("TextCompanyName").GetComponent<Text>().text = "";
                buttonSlots[i].transform.FindChild("TextTime").GetComponent<Text>().text = "";
                buttonSlots[i].transform.FindChild("Text").GetComponent<Text>().text = "";
                // An empty slot can be saved into but not loaded from.
                if (gl.SaveLoad == 0)
                {
                    SetGui.SetButtonEnable(buttonSlots[i]);
                }
                else
                {
                    SetGui.SetButtonDisable(buttonSlots[i]);
                }
            }
        }
        // In save mode slot index 5 is always disabled, whatever the loop set for it.
        if (gl.SaveLoad == 0)
        {
            SetGui.SetButtonDisable(buttonSlots[5]);
        }
    }

    public void BugReportMode()
    {
        // Pre-increment followed by modulo 2 flips 0 to 1 and 1 to 0.
        onBugReport = (++onBugReport) % 2;
        for (int i = 0; i < Global.SaveSlotNum; i++)
        {
            buttonDelete[i].image.sprite = spriteSlotSideBtn[onBugReport];
            SpriteState state = new SpriteState();
            state.pressedSprite = spriteSlotSideBtnDn[onBugReport];
            buttonDelete[i].spriteState = state;
        }
    }

    public void SelectSlot(int button_idx)
    {
        // The slot is kept so closeMessageYes can act on it once the user confirms.
        slot = button_idx;
        if (SceneLoader.gl.SaveLoad == 0)
        { // 저장 Mode
            showMessageBox(3, 1);
        }
        else
        { // 로드 Mode
            showMessageBox(3, 0);
        }
    }

    public void SelectDelete(int button_idx)
    {
        slot = button_idx;
        if (onBugReport == 0)
        {
            // The delete confirmation is only offered when the slot file exists; the deletion
            // itself runs in closeMessageYes under message index 6.
            if (TextFileMgr.CheckFileExist(slot))
            {
                showMessageBox(3, 6);
            }
        }
        else
        {
            // In bug report mode the side button instead calls the Android activity's
            // javaPostEmail with the app's persistent data path and the slot index.
            AndroidManager.curActivity.Call("javaPostEmail", new object[]
			{
				Application.persistentDataPath, slot
			});
        }
    }

    public void BugReport()
    {
        BugReportMode();
    }

    public void Next()
    { // Go to Game
        // From turn 24 on, loading is handed to FullVerMgr with LOAD_GAME; if no
        // GameManager-tagged object exists, nothing happens.
        if (gl.TurnNum >= 24)
        {
            GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");
            if (gameManager != null)
            {
                gameManager.GetComponent<FullVersion.FullVerMgr>().CheckSavedFullVerState(FullVersion.FullVerMgr.CHECK_STATE.LOAD_GAME);
            }
        }
        else
        {
            // GameMain replaces the current scene and Airport is added on top of it.
            Application.LoadLevel("GameMain");
            Application.LoadLevelAdditive("Airport");
        }
    }

    public void Close()
    {
        Destroy(this.gameObject);
    }

    protected override void ChangeViewByMessageClose()
    {
        base.ChangeViewByMessageClose();

        // 4 and 5 are the success messages that closeMessageYes shows after a save or a load.
        if (gl.MessageIndex == 4)
        { // 저장 성공
            updateView();
        }
        else if (gl.MessageIndex == 5)
        { // 불러오기 성공
            buttonNext.gameObject.SetActive(true);
            buttonClose.gameObject.SetActive(false);
        }

    }

    #region message function
    protected override void closeMessageYes()
    {
        base.closeMessageYes();

        // game <- saved data
        if (gl.MessageIndex == 0)
        {
            // Global data is reset by DataReInit before the slot is loaded; a failed load then
            // shows message 3 instead of 5.
            gl.DataReInit();
            if (TextFileMgr.LoadGameSlot(slot))
            {
                showMessageBox(1, 5, 1);
            }
            else
            {
                showMessageBox(2, 3);
            }
        }
        else if (gl.MessageIndex == 1)
        {
            if (TextFileMgr.SaveGameSlot(slot))
            {
                // 저장 성공
                showMessageBox(1, 4, 1);
            }
            else
            {
                // 저장 실패
                showMessageBox(2, 7);
            }
        }
        else if (gl.MessageIndex == 6)
        {
            // The view is refreshed only when the deletion succeeds; a failure shows no message.
            if (TextFileMgr.DeleteGameSlot(slot))
            {
                updateView();
            }
        }
    }
    #endregion
}
