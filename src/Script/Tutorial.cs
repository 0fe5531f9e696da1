/*
 * Runs a numbered, step-by-step guide over the main game screen, where a shared step counter
 * decides what the frame, character picture, message and pointer arrow show. Next advances the
 * counter and redraws. updateView's switch maps each step to layout changes, button locks and
 * unlocks, camera moves and a message number for updateText, which fills placeholders from fields
 * set in earlier steps. FindEndCity picks a destination city for the route messages using
 * GetDistance and airport data. Finishing at the last step, or a confirmed skip, calls Response,
 * which restores the normal interface, spawns a follow-up view and destroys this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Vectrosity;

// Tutorial View
public class Tutorial : NetworkObject
{
    /// <summary>
    /// Message table for the current language, built in Awake so it exists before Start's first
    /// updateView.
    /// </summary>
    private Etc.Classes.Lang.Lang lang;

    public Image imageFrame;
    public Image imageCharacter;
    public Text textMessage;
    public Button buttonNext;
    public Button buttonSkip;
    public Image imageArrow;

    /// <summary>
    /// Set by FindEndCity and read by messages 13 and 18; it keeps its previous value when no city
    /// qualifies.
    /// </summary>
    private int endIdx;
    private REQUEST request_idx;

    /// <summary>
    /// These three strings are set at step 8 and read by messages 7, 8 and 19, so those messages
    /// depend on step 8 having run.
    /// </summary>
    private string stringPlaneModelName;
    private string stringPlaneFlightRangeKm;
    private string stringPlaneFlightRangeMi;

    public int EndIdx
    {
        get { return endIdx; }
    }

    protected override void Awake()
    {
        base.Awake();

        lang = new Etc.Classes.Lang.Lang("language", string.Concat("tutorial_",gl.Language.ToString()));
        // Registers this instance so other code can reach it; Response clears the reference when
        // the tutorial ends.
        SceneLoader.tutorialMgr = this;
    }

    void Start()
    {
        // Hidden at first; step 0 shows the button again, and step 6 hides it for good.
        buttonSkip.gameObject.SetActive(false);
        updateView();
    }

    public void SetFrameEnable(bool _bool)
    {
        imageFrame.gameObject.SetActive(_bool);
    }

    public void SetFramePositionUp()
    {
        imageFrame.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        imageFrame.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        imageFrame.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        // Anchors and pivot move to the top center, then the frame is placed 72 units below the
        // top edge.
        imageFrame.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -72);
    }

    public void SetFramePositionDown()
    {
        imageFrame.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
        imageFrame.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
        imageFrame.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
        // Anchors and pivot move to the bottom center, and the frame sits flush with the bottom
        // edge.
        imageFrame.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    public void updateText(int _idx)
    {
        // A negative index leaves the current message unchanged.
        if (_idx >= 0)
        {
            if (_idx == 7)
            {
                // These branches test message numbers, not step numbers. Message 7 takes the model
                // name twice, message 8 takes the model and both range strings, and message 12
                // takes the main city's name twice.
                textMessage.text = string.Format(lang.getString("tutorial_content_" + _idx), stringPlaneModelName, stringPlaneModelName);
            }
            else if (_idx == 8)
            {
                textMessage.text = string.Format(lang.getString("tutorial_content_" + _idx), stringPlaneModelName, stringPlaneFlightRangeKm, stringPlaneFlightRangeMi);
            }
            else if (_idx == 12)
            {
                textMessage.text = string.Format(lang.getString("tutorial_content_" + _idx), gl.City[gl.MainCity[0]].name, gl.City[gl.MainCity[0]].name);
            }
            else if (_idx == 13 || _idx == 18)
            {
                // Reads endIdx, so FindEndCity must run first. Step 16 calls it just before
                // showing message 13, and step 23's message 18 reuses that result.
                textMessage.text = string.Format(lang.getString("tutorial_content_" + _idx), gl.City[endIdx].name);
            }
            else if (_idx == 19)
            {
                textMessage.text = string.Format(lang.getString("tutorial_content_" + _idx), stringPlaneModelName);
            }
            else
            {
                textMessage.text = lang.getString("tutorial_content_" + _idx);
            }
        }
    }

    public void SetCharacterType(int _type)
    {
        // Only types 0 to 2 load a picture; any other value keeps the current one.
        if (_type >= 0 && _type < 3)
            imageCharacter.sprite = Resources.Load<Sprite>("Sprite/Tutorial/tuto_ch" + _type);
    }

    public void SetArrowEnable(bool _bool)
    {
        imageArrow.gameObject.SetActive(_bool);
    }

    public void Skip()
    {
        // Nothing ends here: message 96 asks for confirmation, and only a yes reaches
        // requestTutorialDone through closeMessageYes.
        showMessageBox(3, 96);
    }

    override protected void closeMessageYes()
    {
        base.closeMessageYes();

        if (gl.MessageIndex == 96)
            requestTutorialDone();
    }

    public void Next()
    {
        gl.PlaySound_ClickButton();
        // The counter advances before the redraw, so updateView shows the new step.
        gl.TutorialIdx++;
        updateView();
    }

    public void updateView()
    {
        // Step and message numbers line up only until step 6; after that they drift (step 8 shows
        // message 7, step 11 message 9, step 34 none). Steps without updateText keep the previous
        // message, and an arrow anchor set in one step carries into later steps that change only
        // anchoredPosition.
        switch (gl.TutorialIdx)
        {
            case 0:
                buttonSkip.gameObject.SetActive(true);
                SetFramePositionDown();
                SetArrowEnable(false);
                updateText(0);
                break;
            case 1:
                updateText(1);
                // After message 1 the counter moves to 2 here without a redraw, so the following
                // Next goes to step 3.
                gl.TutorialIdx++;
                break;
            case 2:
                updateText(2);
                break;
            case 3:
                SetCharacterType(2);
                updateText(3);
                break;
            case 4:
                updateText(4);
                break;
            case 5:
                SetCharacterType(1);
                updateText(5);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(38, 80);
                SetArrowEnable(true);
                break;
            case 6:
                buttonSkip.gameObject.SetActive(false);
                // Unlocks main_button[8] and the buy-plane button for this stretch; step 13 locks
                // both again.
                SceneLoader.MainButtonMgr.main_button[8].interactable = true;
                SceneLoader.MainButtonMgr.buy_plane_button_text[0].GetComponentInParent<Button>().interactable = true;
                // With Next hidden, this step can only move on if another caller advances
                // gl.TutorialIdx and calls updateView.
                buttonNext.gameObject.SetActive(false);
                SetFramePositionUp();
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-400, 68);
                updateText(6);
                break;
            case 7:
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-400, 72);
                break;
            case 8:
                // Only choice 0 gets the first set of strings; any other value gets the second.
                if (gl.TutorialBuyPlaneIdx == 0)
                {
                    stringPlaneModelName = "B707-120";
                    stringPlaneFlightRangeKm = "5200";
                    stringPlaneFlightRangeMi = "3250";
                }
                else
                {
                    stringPlaneModelName = "B737-600";
                    stringPlaneFlightRangeKm = "5649";
                    stringPlaneFlightRangeMi = "3510";
                }
                SetCharacterType(2);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                // The arrow points at a three-column grid with 278-unit spacing: position 4 is
                // column 1, row 1, giving (-118 + 278, 142 - 278) = (160, -136).
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-118 + 278 * (gl.TutorialBuyPlanePosIdx % 3), 142 - 278 * (int)(gl.TutorialBuyPlanePosIdx / 3));
                SetFramePositionDown();
                updateText(7);
                break;
            case 9:
                // Same column, 152 units lower than step 8: position 4 gives (160, -288).
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-118 + 278 * (gl.TutorialBuyPlanePosIdx % 3), -10 - 278 * (int)(gl.TutorialBuyPlanePosIdx / 3));
                updateText(8);
                break;
            case 10:
                SetFrameEnable(false);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(420, -208);
                break;
            case 11:
                SetFramePositionUp();
                SetFrameEnable(true);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(514, -300);
                updateText(9);
                break;
            case 12:
                updateText(10);
                break;
            case 13:
                updateText(11);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -228);
                SceneLoader.MainButtonMgr.main_button[8].interactable = false;
                SceneLoader.MainButtonMgr.buy_plane_button_text[0].GetComponentInParent<Button>().interactable = false;
                break;
            case 14:
                SetFrameEnable(false);
                SetArrowEnable(false);
                break;
            case 15:
                // Zooms and turns the camera to the main city, which message 12 then names.
                SceneLoader.Cmgr.SetFieldOfViewAnimation(6, 6);
                SceneLoader.Cmgr.SetRotateAnimation(gl.MainCity[0], 2);
                SetFrameEnable(true);
                SetArrowEnable(true);
                SetCharacterType(2);
                buttonNext.gameObject.SetActive(false);
                SetFramePositionUp();
                updateText(12);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                break;
            case 16:
                SceneLoader.Cmgr.SetFieldOfViewAnimation(6, 5);
                // FindEndCity sets endIdx as it returns, before updateText(13) reads it.
                SceneLoader.Cmgr.SetRotateAnimation(FindEndCity(), 2);
                updateText(13);
                break;
            case 17:
                SetFramePositionDown();
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(252, -244);
                updateText(14);
                break;
            case 18:
                SetFramePositionUp();
                updateText(15);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, 0);
                break;
            case 19:
                updateText(16);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, 80);
                break;
            case 20:
                updateText(17);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -180);
                break;
            case 21:
                SetFrameEnable(false);
                SetArrowEnable(false);
                break;
            case 22:
                SetFrameEnable(false);
                SetArrowEnable(true);
                // Refreshes the airport screen's totals before the arrow points into it.
                SceneLoader.AirportScene._AirportUIManager.updateTotalView();
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(40, 40);
                break;
            case 23:
                updateText(18);
                SetFrameEnable(true);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -208);
                break;
            case 24:
                updateText(19);
                SetArrowEnable(true);
                SetFramePositionDown();
                buttonNext.gameObject.SetActive(false);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(398, 222);
                break;
            case 25:
                SetFrameEnable(false);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(528, -310);
                break;
            case 26:
                SetFrameEnable(true);
                updateText(20);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(518, -308);
                break;
            case 27:
                buttonNext.gameObject.SetActive(true);
                SetArrowEnable(false);
                updateText(21);
                break;
            case 28:
                SetFrameEnable(false);
                SetArrowEnable(true);
                break;
            case 29:
                SetArrowEnable(false);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(170, -64);
                break;
            case 30:
                SetCharacterType(0);
                SetFrameEnable(true);
                SetFramePositionUp();
                updateText(22);
                buttonNext.gameObject.SetActive(false);
                SetArrowEnable(true);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-65, 60);
                // Unlocks main_button[9] for this step only; step 31 locks it again.
                SceneLoader.MainButtonMgr.main_button[9].interactable = true;
                break;
            case 31:
                SetCharacterType(2);
                updateText(23);
                SceneLoader.MainButtonMgr.main_button[9].interactable = false;
                imageArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 30);
                break;
            case 32:
                updateText(24);
                break;
            case 33:
                updateText(25);
                buttonNext.gameObject.SetActive(true);
                SetArrowEnable(false);
                break;
            case 34:
                // The final step ends the tutorial; any larger counter value falls to default and
                // changes nothing.
                requestTutorialDone();
                break;
            default:
                break;
        }
    }

    private int FindEndCity()
    {
        // Despite the name, this tracks the highest busi_level + tour_level seen so far.
        // Candidates below it are skipped, and ties or higher sums replace it, so the last city
        // with the top sum wins. If none qualify, endIdx keeps its earlier value, which starts at
        // 0.
        int MinCityNum = 0;

        for (int i = 0; i < Global.CityNum; i++)
        {
            if (gl.MainCity[0] == i)
                continue;

            if (gl.City[i].exist == 0)
                continue;

            int distance = GetDistance(gl.MainCity[0], i);

            // Only cities at a computed distance of at least 1000 and under 5200 are kept.
            if (distance >= 5200 || distance < 1000)
                continue;

            if (MinCityNum > gl.City[i].busi_level + gl.City[i].tour_level)
                continue;

            if (gl.AirportInfo[i].level < 0)
                continue;

            // The airport needs at least 50 free slots, counted as total minus used.
            if ((gl.AirportInfo[i].total_slot - gl.AirportInfo[i].used_slot) < 50)
                continue;

            // Skips any route from the main city where company_num[0] exceeds two.
            if (gl.RouteSum[gl.MainCity[0], i].company_num[0] > 2)
                continue;

            endIdx = i;
            MinCityNum = (int)(gl.City[i].busi_level + gl.City[i].tour_level);
        }
        return endIdx;
    }

    private int GetDistance(int idx0, int idx1)
    {
        // Half the absolute differences of the two location components, as used in a
        // haversine-style formula.
        float Lat0 = Mathf.Abs(gl.City[idx0].location[0] - gl.City[idx1].location[0]) / 2;
        float Long0 = Mathf.Abs(gl.City[idx0].location[1] - gl.City[idx1].location[1]) / 2;
        float First_Point = Mathf.Pow(Mathf.Pow(Mathf.Sin(Long0), 2) + Mathf.Cos(gl.City[idx0].location[1]) * Mathf.Cos(gl.City[idx1].location[1]) * Mathf.Pow(Mathf.Sin(Lat0), 2), 0.5f);
        // The arcsine of the square-rooted term, times 12756, truncated to an int; FindEndCity
        // compares this value with its 1000 and 5200 bounds.
        int result = (int)(12756 * Mathf.Asin(First_Point));
        return result;
    }

    private void requestTutorialDone()
    {
        request_idx = REQUEST.TUTORIAL_DONE;
        Response();
    }

    private void Response()
    {
        // The TutorialOn flag is cleared inside, so a repeated call, for example a skip followed
        // by step 34, does nothing.
        if (request_idx == REQUEST.TUTORIAL_DONE && gl.TutorialOn)
        {
            gl.TutorialOn = false;
            gl.TutorialDone = 1;
            // Unfreezes the main and money buttons and re-enables the route and search controls
            // for normal play.
            SceneLoader.MainButtonMgr.FreezeAllButton(false);
            SceneLoader.MoneyVCmgr.FreezeAllButton(false);
            SetGui.SetButton(SceneLoader.Pmgr.make_route_cargo, true);
            SetGui.SetButton(SceneLoader.Pmgr.so_button, true);
            // Clears the registration made in Awake before this object is destroyed.
            SceneLoader.tutorialMgr = null;
            GameObject.FindGameObjectWithTag("GameMainCanvas").GetComponent<CitySearch>().input_search.enabled = true;
            // Spawns the follow-up view, then hides the airport objects and destroys the tutorial
            // object itself.
            Instantiate(Resources.Load<GameObject>("SubView/Misc/TurnOverVC"));
            SceneLoader.AirportScene.SetAirportObject(false);
            Destroy(this.gameObject);
        }
    }

    private enum REQUEST
    {
        TUTORIAL_DONE
    }
}
