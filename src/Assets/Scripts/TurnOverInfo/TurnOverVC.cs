/*
 * Shows the turn-change panel. On Start it registers itself with SceneLoader, works out whether
 * company value earns a level up, fills in the date and turns-left text, and fades the canvas
 * group in. A touch, once the panel is fully visible, fades it out, and DestroyAction then opens
 * the ending view, applies the pending level up through Response, or simply removes the panel.
 * next_level[0] carries the level from CheckLevelUp to UpdateView and DestroyAction, so
 * CheckLevelUp must run first. Every exit path clears SceneLoader.iTurnOverVC before destroying
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Etc.Classes.Lang;

public class TurnOverVC : NetworkObject {
    public CanvasGroup          _canvasGroup;

    public RectTransform[]      image_level_up;
    public Image                turn_calender;

    public Text[]               text_date;
    public Text                 text_left_turn;
    public Text                 text_description;

    private Lang                lang;

    private enum REQUEST {
        LEVEL_UP,
    }
    private REQUEST request_idx;

    /// <summary>
    /// Only index 0 is used. It holds the level the player reaches this turn, and equals the
    /// current level when there is no level up.
    /// </summary>
    private int[] next_level = new int[25];

    private void Start() {
        SceneLoader.iTurnOverVC = this;
        CheckLevelUp();
        UpdateView();
        StartCoroutine("FadeIn");
    }

    private IEnumerator FadeIn() {
        yield return new AsyncOperation();
        while (true) {
            // Adds 0.1 once per frame, so the fade takes about ten frames; FadeOut mirrors this.
            _canvasGroup.alpha += 0.1f;
            yield return null;
            if (_canvasGroup.alpha >= 1.0f) {
                break;
            }
        }
    }

    private IEnumerator FadeOut() {
        while (true) {
            _canvasGroup.alpha -= 0.1f;
            yield return null;
            if (_canvasGroup.alpha <= 0.0f) {
                break;
            }
        }
        DestroyAction();
    }

    private void UpdateView() {
        if (gl == null) {
            return;
        }
        // Each turn is one month. TurnNum 25 gives year 1962 and month 2.
        int year = 1960 + (gl.TurnNum / 12);
        int month = (gl.TurnNum % 12) + 1;

        text_date[0].text = year.ToString();
        text_date[1].text = month.ToString();

        // The countdown appears only within the last 120 turns. For example, EndTurnNum 240 and
        // TurnNum 200 show "40 turn left". The final two turns get fixed labels instead.
        if (gl.TurnNum >= gl.EndTurnNum - 120 && gl.TurnNum < gl.EndTurnNum - 1) {
            text_left_turn.text = string.Format("{0} turn left", (gl.EndTurnNum - gl.TurnNum));
        } else if (gl.TurnNum == gl.EndTurnNum - 1) {
            text_left_turn.text = "Last Turn";
        } else if (gl.TurnNum == gl.EndTurnNum) {
            text_left_turn.text = "End Turn";
        } else {
            text_left_turn.text = string.Empty;
        }

        // The level-up layout and notice appear only when the new level is 3 or 5. Other level ups
        // keep the normal layout, but DestroyAction still applies them.
        if (next_level[0] > gl.User[0].level && (next_level[0] == 3 || next_level[0] == 5)) {
            gl.PlaySound_LevelUp();
            image_level_up[0].gameObject.SetActive(false);
            image_level_up[1].gameObject.SetActive(true);

            turn_calender.rectTransform.anchoredPosition = new Vector2(0.0f, 30.0f);
            text_left_turn.rectTransform.anchoredPosition = new Vector2(135.0f, 210.0f);

            lang = new Lang("language", "turnover_"+gl.Language.ToString());
            if (next_level[0] == 3) {
                text_description.text = lang.getString("turnover_notice1");
            } else if (next_level[0] == 5) {
                text_description.text = lang.getString("turnover_notice2");
            } else {
                text_description.text = string.Empty;
            }
        } else {
            gl.PlaySound_Turnover();
            image_level_up[0].gameObject.SetActive(true);
            image_level_up[1].gameObject.SetActive(false);

            turn_calender.rectTransform.anchoredPosition = new Vector2(0.0f, -25.0f);
            text_left_turn.rectTransform.anchoredPosition = new Vector2(125.5f, 120.0f);
        }
    }

    private void CheckLevelUp() {
        if (gl == null) {
            return;
        }
        // Thresholds are tested from the highest down, and a match adds exactly one level. Value
        // 4,500,000 at level 1 gives level 2, not 5.
        next_level[0] = gl.User[0].level;
        
        if (gl.CompanyValue[0] >= 4000000L && gl.User[0].level < 5) {
            next_level[0] += 1;
        } else if (gl.CompanyValue[0] >= 2000000L && gl.User[0].level < 4) {
            next_level[0] += 1;
        } else if (gl.CompanyValue[0] >= 1000000L && gl.User[0].level < 3) {
            next_level[0] += 1;
        } else if (gl.CompanyValue[0] >= 500000L && gl.User[0].level < 2) {
            next_level[0] += 1;
        }
    }

    public void OnTouchDestroy() {
        // Touches are ignored until the fade-in completes, so FadeOut never runs alongside FadeIn.
        if (_canvasGroup.alpha >= 1.0f) {
            StartCoroutine("FadeOut");
        }
    }

    public void DestroyAction() {
        if (gl != null) {
            // On the end turn the ending view takes precedence, and a pending level up is not
            // applied.
            if (gl.IsEndTurn) {
                Instantiate(Resources.Load<GameObject>("SubView/EndingVC"));
                SceneLoader.iTurnOverVC = null;
                Destroy(gameObject);
            } else {
                if (next_level[0] > gl.User[0].level) {
                    request_idx = REQUEST.LEVEL_UP;
                    Response();
                } else {
                    SceneLoader.iTurnOverVC = null;
                    Destroy(gameObject);
                }
            }
        } else {
            SceneLoader.iTurnOverVC = null;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Applies the level up locally: it sets the level, adds 50,000 to both cash and company value,
    /// then removes the panel.
    /// </summary>
    private void Response() {
        switch (request_idx) {
            case REQUEST.LEVEL_UP:
                gl.User[0].level = next_level[0];
                gl.CompanyCash[0] += 50000L;
                gl.CompanyValue[0]+= 50000L;
                UpdateMoneyView();
                break;
        }
        SceneLoader.iTurnOverVC = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Grants the same rewards only on "company_level_up_ok". Any other reply is shown in brackets
    /// in a message box. The panel is destroyed either way.
    /// </summary>
    protected override void ResponseFromServer(string content) {
        switch (request_idx) {
            case REQUEST.LEVEL_UP:
                if (content.Equals("company_level_up_ok")) {
                    gl.User[0].level = next_level[0];
                    gl.CompanyCash[0] += 50000L;
                    gl.CompanyValue[0]+= 50000L;
                    UpdateMoneyView();
                } else {
                    gl.MessageAdd = string.Format("[{0}]", content);
                    showMessageBox(2, 15);
                }
                SceneLoader.iTurnOverVC = null;
                Destroy(gameObject);
                break;
        }
    }
}
