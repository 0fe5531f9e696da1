/*
 * Runs a two-page turn-over summary that slides its pieces into place, can switch to a full route
 * view, and then hands off to the turn-over popup. Awake marks the turn-over info as showing,
 * hides the main UI and starts Init, which sets up page 1. OnNext moves to page 2, where the
 * panels slide back to slot 0 and only then give way to the route view; OnBack reverses that. A
 * further OnNext tears this panel down, restores the main UI and opens the next views.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TurnOverInfoVC : MonoBehaviour {
    private Global              gl;
    public GameObject           objectBackground;
    public GameObject           objectHuman;
    public GameObject           objectBarTop;
    public GameObject           objectBarBottom;
    public GameObject           objectState;
    public GameObject           objectAllRoute;

    /// <summary>
    /// Slot targets indexed by page: element 0 is the start slot, element 1 the page-1 slot. Init
    /// copies their anchoredPosition, while the tweens use their world position.
    /// </summary>
    public RectTransform[]      rectFramePos = new RectTransform[3];
    public RectTransform[]      rectChaPos = new RectTransform[2];
    public RectTransform[]      rectTopPos = new RectTransform[2];
    public RectTransform[]      rectBottomPos = new RectTransform[2];

    public Button               buttonBack;
    public Button               buttonNext;

    /// <summary>
    /// Current page: 0 until Init runs, 1 for the summary, 2 for the route view; OnNext on page 2
    /// closes the panel.
    /// </summary>
    private int                 pageIdx;
    private bool                isRouteView;

    private void Awake() {
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
        if (SceneLoader.gl.CityInfoOn) {
            SceneLoader.Pmgr.OnTouchRouteInfoClear(0);
        }
        gl.IsTurnOverInfo = true;
        SceneLoader.GameMainScene.DisableMainUI();
        StartCoroutine(Init());
    }

    private void Start() {
    }

	private IEnumerator Init() {
        yield return new WaitForSeconds(0.1f);

        objectHuman.GetComponent<RectTransform>().anchoredPosition = new Vector2(rectChaPos[0].anchoredPosition.x, rectChaPos[0].anchoredPosition.y);
        objectBarTop.GetComponent<RectTransform>().anchoredPosition = new Vector2(rectTopPos[0].anchoredPosition.x, rectTopPos[0].anchoredPosition.y);
        objectBarBottom.GetComponent<RectTransform>().anchoredPosition = new Vector2(rectBottomPos[0].anchoredPosition.x, rectBottomPos[0].anchoredPosition.y);
        objectState.GetComponent<RectTransform>().anchoredPosition = new Vector2(rectFramePos[0].anchoredPosition.x, rectFramePos[0].anchoredPosition.y);

        // pageIdx goes from 0 to 1. Each tween lasts 0.5 s and moves one axis: x for the character
        // and state frame, y for the bars.
        pageIdx++;
        iTween.MoveTo(objectHuman, iTween.Hash("x", rectChaPos[pageIdx].position.x, "time", 0.5f, "easetype", "Linear", "islocal", false));
        iTween.MoveTo(objectBarTop, iTween.Hash("y", rectTopPos[pageIdx].position.y, "time", 0.5f, "easetype", "Linear", "islocal", false));
        iTween.MoveTo(objectBarBottom, iTween.Hash("y", rectBottomPos[pageIdx].position.y, "time", 0.5f, "easetype", "Linear", "islocal", false));
        iTween.MoveTo(objectState, iTween.Hash("x", rectFramePos[pageIdx].position.x, "time", 0.5f, "easetype", "Linear", "islocal", false));
        updateView();
	}

    private void updateView() {
        // Page 1 hides Back. Page 2 shows it except during tutorial step 31, so that step can only
        // go forward. Page 0 leaves Back as it is.
        if (pageIdx > 0) {
            if (pageIdx == 1) {
                buttonBack.gameObject.SetActive(false);
            } else {
                if (gl.TutorialOn && gl.TutorialIdx == 31) {
                    buttonBack.gameObject.SetActive(false);
                } else {
                    buttonBack.gameObject.SetActive(true);
                }
            }
        }
    }

    public void OnBack() {
        // Only page 2 can go back. setView runs first so the summary pieces are visible before
        // they slide from slot 0 to slot 1; the bottom bar is moved only in Init.
        if (pageIdx > 1) {
            switch (pageIdx) {
                case 2:
                    isRouteView = false;
                    setView();
                    iTween.MoveTo(objectHuman, iTween.Hash("x", rectChaPos[1].position.x, "time", 0.5f, "easetype", "Linear", "islocal", false));
                    iTween.MoveTo(objectBarTop, iTween.Hash("y", rectTopPos[1].position.y, "time", 0.5f, "easetype", "Linear", "islocal", false));
                    iTween.MoveTo(objectState, iTween.Hash("x", rectFramePos[1].position.x, "time", 0.5f, "easetype", "Linear", "islocal", false));
                    pageIdx--;
                    updateView();
                    break;
            }
        }
    }

    private void setView() {
        if (isRouteView) {
            objectBarTop.SetActive(false);
            objectBackground.SetActive(false);
            objectHuman.SetActive(false);
            objectState.SetActive(false);
            objectAllRoute.SetActive(true);
        } else {
            objectBarTop.SetActive(true);
            objectBackground.SetActive(true);
            objectHuman.SetActive(true);
            objectState.SetActive(true);
            objectAllRoute.SetActive(false);
        }
    }

    public void OnNext() {
        // From page 1 this goes to page 2. The flag is set now, but setView waits for the
        // oncomplete of the character tween, so the panels give way to the route view only after
        // they finish sliding.
        if (pageIdx < 2) {
            pageIdx++;
            switch (pageIdx) {
                case 2:
                    isRouteView = true;
                    iTween.MoveTo(objectHuman, iTween.Hash("x", rectChaPos[0].position.x, "time", 0.5f, "easetype", "Linear", "islocal", false, "oncomplete", "setView", "oncompletetarget", gameObject));
                    iTween.MoveTo(objectBarTop, iTween.Hash("y", rectTopPos[0].position.y, "time", 0.5f, "easetype", "Linear", "islocal", false));
                    iTween.MoveTo(objectState, iTween.Hash("x", rectFramePos[0].position.x, "time", 0.5f, "easetype", "Linear", "islocal", false));
                    updateView();
                    break;
            }
        } else {
            // On page 2 the panel closes. A turn-over popup that is already open is finished
            // through DestroyAction, which may apply a pending level or open the ending, before a
            // new one is loaded from Resources.
            gl.CompanyIndex = 0;

            Resources.UnloadUnusedAssets();

            SceneLoader.Pmgr.ReDrawCurve();
            if (SceneLoader.iTurnOverVC != null) {
                SceneLoader.iTurnOverVC.DestroyAction();
            }

            Instantiate(Resources.Load<GameObject>("SubView/Misc/TurnOverVC"));
            SceneLoader.GameMainScene.EnableMainUI();

            // News opens only when there are new items, it is not the end turn, and the turn
            // stored under NEWS_TURN differs from the current one. An open news view is closed
            // first, so only one is shown.
            if (PlayerPrefs.GetInt("NEWS_TURN", 0) != gl.TurnNum && gl.NewNewsCount > 0 && !SceneLoader.gl.IsEndTurn) {
                if (SceneLoader.iNewsVC != null) {
                    SceneLoader.iNewsVC.OnTouchBack();
                }
                Instantiate(Resources.Load<GameObject>("SubView/NewsVC"));
            }

            SceneLoader.MoneyVCmgr.DirectUpdateMoneyVC();
            gl.IsTurnOverInfo = false;
            Destroy(gameObject);
        }

        // This runs after either branch, so tutorial steps 31 and 32 advance on Next whether it
        // changed page or closed the panel; Destroy above takes effect at the end of the frame.
        if (gl.TutorialOn) {
            switch (gl.TutorialIdx) {
                case 31:
                case 32:
                    SceneLoader.tutorialMgr.Next();
                    break;
            }
        }
    }
}
