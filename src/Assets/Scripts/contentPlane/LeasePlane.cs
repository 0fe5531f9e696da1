/*
 * Shows the aircraft models that can be leased this turn as a four-column grid of cards and starts
 * the purchase flow when the player picks one. Start filters the model table, initScrollList
 * builds one hidden card per model, and updateScrollList fills the cards and has them appear one
 * at a time. OnSelectModel reads the model index back from the clicked card's name. After the cash
 * and fleet checks it fills the shared gl purchase fields through setInitialPlaneConfiguration,
 * opens the seat configuration view and destroys this panel.
 */
using Etc.Classes.Lang;
using System.Collections;
using System.Collections.Generic;
using TGlib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeasePlane : NetworkObject
{
    public GameObject prefabScrollUnit;
    public RectTransform rectTrScrollLayer;
    public Text textTitle;

    /// <summary>
    /// Cards in the same order as model_list, so index i in one list matches index i in the other.
    /// </summary>
    List<Transform> lease_list;
    List<int> model_list;
    /// <summary>
    /// Vertical step between grid rows: card height plus a 50-unit gap.
    /// </summary>
    int unit_height;

    REQUEST request_idx;
    enum REQUEST
    {
        EXPAND_PLANE_ORDER
    }

    void Start()
    {
        var lang = new Lang("language", $"lease_plane_{gl.Language}");
        textTitle.text = lang.getString("lease_new_airplane");

        lease_list = new List<Transform>();
        model_list = new List<int>();
        gl.IsBuying = false;
        gl.IsRenovation = false;
        gl.BuyPlaneTotalCredit = 0;
        gl.BuyPlaneCredit = 0;
        gl.BuyPlaneEngine = 0;
        gl.BuyPlaneCoating = 0;
        gl.BuyPlaneNum = 0;

        // The purchase flags and counters in gl are reset here, before any model is picked.
        unit_height = (int)prefabScrollUnit.GetComponent<RectTransform>().rect.height + 50;
        // The index range 0–154 is scanned in full. A model is listed only if it is leasable, its
        // production has started, and it is not yet past its last production turn.
        for(int i = 0; i < 155; i++)
        {
            if(gl.PlaneInfo[i].leasing && gl.PlaneInfo[i].time_production <= gl.TurnNum && gl.PlaneInfo[i].time_prod_end > gl.TurnNum)
            {
                model_list.Add(i);
            }
        }

        // With no eligible models, no cards are built and the grid stays empty.
        if (model_list.Count > 0)
        {
            initScrollList();
            updateScrollList();
        }
    }

    void initScrollList()
    {
        float width = prefabScrollUnit.GetComponent<RectTransform>().rect.width + 10;
        for(int i = 0; i < model_list.Count; ++i)
        {
            GameObject newUnit = Instantiate(prefabScrollUnit);
            LeaseModelUnit unitComponent = newUnit.GetComponent<LeaseModelUnit>();
            unitComponent.buttonFrontLease.onClick.AddListener(OnSelectModel);
            unitComponent.buttonBackLease.onClick.AddListener(OnSelectModel);

            newUnit.transform.SetParent(rectTrScrollLayer.transform);
            newUnit.transform.localScale = Vector3.one;
            // Four cards per row. For example, i = 5 lands in column 1, row 1, at x = -446 + width
            // and y = -10 - unit_height.
            newUnit.transform.localPosition = new Vector3(-446 + (i % 4) * width, -10 - (i / 4) * unit_height, 0);
            lease_list.Add(newUnit.transform);
            // Cards start hidden so that fadeInModelUnit can reveal them one by one.
            newUnit.SetActive(false);
        }
    }

    void updateScrollList()
    {
        for(int i = 0; i < model_list.Count; ++i)
        {
            lease_list[i].GetComponent<LeaseModelUnit>().updateUnit(model_list[i]);
            // The card's name holds the model index, which OnSelectModel parses back after a
            // click.
            lease_list[i].name = model_list[i].ToString();
        }

        // The content height covers count/4 + 1 rows. For example, 8 models give 3 rows and 7
        // models give 2 rows.
        rectTrScrollLayer.sizeDelta = new Vector2(rectTrScrollLayer.sizeDelta.x, (model_list.Count / 4 + 1) * unit_height);
        rectTrScrollLayer.localPosition = new Vector3(rectTrScrollLayer.localPosition.x, 0, 0);

        StartCoroutine(fadeInModelUnit());
    }

    IEnumerator fadeInModelUnit()
    {
        for(int i = 0; i < model_list.Count; i++)
        {
            // Each card appears 0.12 seconds after the previous one.
            yield return new WaitForSeconds(0.12f);
            lease_list[i].gameObject.SetActive(true);
        }
    }

    void setInitialPlaneConfiguration()
    {
        gl.BuyPlanePrice = gl.PlaneInfo[gl.BuyPlaneIdx].price;
        // Satisfaction falls as turns pass. For example, preference 5 at turn 0 gives 5000/40 =
        // 125.
        gl.BuyPlaneSatisfaction = (float)gl.PlaneInfo[gl.BuyPlaneIdx].preference * 1000 / ((float)gl.TurnNum / 12 + 40);

        string[] seatClass = { "E", "B", "F" };

        // The seat fields are filled only for models with at least one cabin class. Otherwise the
        // gl values are left as they were.
        if (gl.PlaneInfo[gl.BuyPlaneIdx].classnum > 0)
        {
            for (int i = 0; i < 3; i++)
            {
                string seatnum = string.Format("SeatNum_{0}_{1}", gl.BuyPlaneIdx, seatClass[i]);
                string pitch = string.Format("SeatPitch_{0}_{1}", gl.BuyPlaneIdx, seatClass[i]);
                string classification = string.Format("SeatClassify_{0}_{1}", gl.BuyPlaneIdx, seatClass[i]);
                // The saved layout for this model is read from PlayerPrefs per class (E, B, F),
                // with 0 used when nothing was saved.
                gl.BuyPlaneSeatNum[i] = PlayerPrefs.GetInt(seatnum, 0);
                gl.BuyPlanePitch[i]= PlayerPrefs.GetInt(pitch, 0);
                gl.BuyPlaneSeat[i] = PlayerPrefs.GetInt(classification, 0);
            }

            // A layout with all-zero seat counts counts as never saved, so a default split of
            // max_payload is built. For example, two classes and a payload of 200 give 160 economy
            // seats and 40/SeatRatio[1] business seats.
            if (gl.BuyPlaneSeatNum[0] == 0 && gl.BuyPlaneSeatNum[1] == 0 && gl.BuyPlaneSeatNum[2] == 0)
            {
                if (gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 1)
                {
                    gl.BuyPlaneSeatNum[0] = gl.PlaneInfo[gl.BuyPlaneIdx].max_payload;
                    gl.BuyPlaneSeatNum[1] = 0;
                    gl.BuyPlaneSeatNum[2] = 0;
                }
                else if (gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 2)
                {
                    gl.BuyPlaneSeatNum[0] = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.8f);
                    gl.BuyPlaneSeatNum[1] = (int)((gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.2f) / gl.SeatRatio[1]);
                    gl.BuyPlaneSeatNum[2] = 0;
                }
                else if (gl.PlaneInfo[gl.BuyPlaneIdx].classnum == 3)
                {
                    gl.BuyPlaneSeatNum[0] = (int)(gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.7f);
                    gl.BuyPlaneSeatNum[1] = (int)((gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.2f) / gl.SeatRatio[1]);
                    gl.BuyPlaneSeatNum[2] = (int)((gl.PlaneInfo[gl.BuyPlaneIdx].max_payload * 0.1f) / gl.SeatRatio[2]);
                }

                for (int i = 0; i < 3; ++i)
                {
                    // The default pitch is 20% above each class's minimum. All options are
                    // cleared.
                    gl.BuyPlanePitch[i] = (int)(gl.MinSeatPitch[i] * 1.2f);
                    gl.BuyPlaneSeat[i] = 0;
                }

                for (int i = 0; i < 3; ++i)
                {
                    gl.BuyPlaneSeatType[i] = 0;
                    for (int j = 0; j < 4; ++j)
                    {
                        gl.BuyPlaneSeatOption[i, j] = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < 3; ++i)
                {
                    // Saved packed value: the low three bits hold the seat type, and bits 3 to 6
                    // hold options 0 to 3.
                    gl.BuyPlaneSeatType[i] = gl.BuyPlaneSeat[i] % 8;
                    gl.BuyPlaneSeatOption[i, 3] = gl.BuyPlaneSeat[i] / 64 == 0 ? false : true;
                    gl.BuyPlaneSeatOption[i, 2] = gl.BuyPlaneSeat[i] % 64 / 32 == 0 ? false : true;
                    gl.BuyPlaneSeatOption[i, 1] = gl.BuyPlaneSeat[i] % 64 % 32 / 16 == 0 ? false : true;
                    gl.BuyPlaneSeatOption[i, 0] = gl.BuyPlaneSeat[i] % 64 % 32 % 16 / 8 == 0 ? false : true;
                }

                int start = 0;
                int end = 1;
                // The calendar year is 1960 plus whole years of turns. For example, TurnNum 240
                // gives 1980, which selects start 2 and end 3.
                if (1960 + gl.TurnNum / 12 < 1970)
                {
                    start = 0;
                    end = 1;
                }
                else if (1960 + gl.TurnNum / 12 >= 1970 && 1960 + gl.TurnNum / 12 < 1980)
                {
                    start = 1;
                    end = 2;
                }
                else if(1960 + gl.TurnNum / 12 >= 1980 && 1960 + gl.TurnNum / 12 < 1990)
                {
                    start = 2;
                    end = 3;
                }
                else if(1960 + gl.TurnNum / 12 >= 1990)
                {
                    start = 4;
                    if (1960 + gl.TurnNum / 12 < 2000)
                    {
                        end = 4;
                    }
                    else
                    {
                        end = 5;
                    }
                }

                for (int i = 0; i < 3; ++i)
                {
                    // The seat type is clamped to the highest type allowed for the current year.
                    if (gl.BuyPlaneSeatType[i] > end - 1)
                    {
                        gl.BuyPlaneSeatType[i] = end - 1;
                    }

                    // Options from index start upward are turned off for every class.
                    for (int j = start; j < 4; ++j)
                    {
                        gl.BuyPlaneSeatOption[i, j] = false;
                    }
                }
            }
        }
    }

    public void OnSelectModel()
    {
        gl.PlaySound_ClickButton();

        GameObject button = EventSystem.current.currentSelectedGameObject;
        // The clicked button sits two levels below the card, and the card's name is the model
        // index.
        Transform unit = button.transform.parent.parent;
        gl.BuyPlaneIdx = int.Parse(unit.name);

        int penalty = 0;

        for (int i = 0; i < gl.PlaneNum[0]; ++i)
            if (gl.Plane[0][i].route_idx <= 0)
                penalty++;

        int noval_num = 0;

        for (int i = 0; i < gl.PlaneNum[0]; ++i)
        {
            if (gl.Plane[0][i].value == 0)
            {
                noval_num++;
            }
        }


        // The lease is refused when the planes with a value of 0, plus one, reach 30% of the
        // fleet. For example, 10 planes with 2 such planes give 3 <= 3, so it is refused.
        float cnt_plane = 0.3f * gl.PlaneNum[0];
        if (gl.CompanyCash[0] < (int)(gl.PlaneInfo[gl.BuyPlaneIdx].price * 0.15f))
        {
            showMessageBox(2, 44);
        }
        else if (cnt_plane <= (noval_num + 1))
        {
            showMessageBox(2, 104);
        }
        else if (gl.PlaneNum[0] >= 4000)
        {
            gl.MessageAdd = 4000.ToString();
            showMessageBox(2, 73);
        }
        else
        {
            // The gl purchase fields must be filled before the seat configuration view is created,
            // because that view follows from them.
            setInitialPlaneConfiguration();

            GameObject popup = Resources.Load<GameObject>("SubView/BuyPlane/SeatConfigurationVC");
            Instantiate(popup);
            // This panel is closed once the next view has been opened.
            Destroy(gameObject);
        }
    }

    public void OnHelp()
    {
        gl.PlaySound_HelpButton();

        gl.HelpNum = 8;
        GameObject popup = Resources.Load<GameObject>("SubView/HelpVC");
        Instantiate(popup);
    }

    public void OnClose()
    {
        gl.PlaySound_ClosingPage();
        Destroy(gameObject);
    }

    protected override void closeMessageYes() 
    {
        base.closeMessageYes();
    }
}
