/*
 * Shows the player's alarm list in a scrolling panel that reuses a fixed pool of ten item objects.
 * InitData turns each entry of gl.Alarm into a display unit with localized text and a year/month
 * date. initScrollList builds the pool and updateScrollList fills it, after which drawScrollList
 * positions it; scrollViewDidScroll moves pooled objects between the top and bottom as the content
 * scrolls. Each pooled object's name carries the list index it currently shows, and the go and
 * delete button handlers read that index back. Deleting one or all alarms removes entries from
 * both alarm_list and gl.Alarm at the same index so the two lists stay aligned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DalroLio.TGTrip.Classes;
using Etc.Classes.Lang;

public class AlarmVC : NetworkObject {

    /// <summary>
    /// One display row; idx is the alarm's message type (msg_index), not its position in the list.
    /// </summary>
    class alarm_unit {
        public int		idx;
        public string	msg;
        public string	date;
    }

    enum REQUEST
    {
        REMOVE_ALARM,
    }

    /// <summary>
    /// Prefix of pooled object names; the suffix is the alarm list index parsed back by the button
    /// handlers and drawScrollList.
    /// </summary>
    string				alarm_pref_name = "alarm";				// 알람 아이템 오브젝트 명
    /// <summary>
    /// Pool size; list index n is always shown by pooled slot n % 10.
    /// </summary>
    const int			total_alarm_obj_num = 10;				// 생성하여 돌려 막을 오브젝트 수
    Lang				lang_mgr;

    public RectTransform		frame;
    public Text 				alarmvcTitle;
    public Text					alarmvcAlarmTab;
    public Text					alarmvcNoticeTab;
    public Text					alarmvcNoAlarm;

    List<alarm_unit>			alarm_list;				// msgList
    List<GameObject>			alarm_obj_list;				// msgobj시트

    /// <summary>
    /// List index shown by the topmost pooled object; the pool covers start_main_idx through
    /// start_main_idx + 9.
    /// </summary>
    int							start_main_idx;
    float scroll_view_height;

    int	now_tab = -1;

    public Transform panelAlarm, panelNotice;
    public RectTransform[]	rt_tab;
    public Button[]		tabBtn;
    public Sprite[]		tabImg;
    public Image[]			tabIconImg;
    public Image[]			tabNewMark;
    public GameObject		noticeBg;
    int						notice_index = 1;

    public Text[]			noMsg;


    public RectTransform		alarmScrollLayer;
    public GameObject pref_alarm_item;
    public RectTransform pagePanel;
    public Image[] pointImg;
    public Button preBtn, nextBtn;

    RectTransform rt_alarm, rt_notice;

    /// <summary>
    /// Index of the alarm to remove, or -1 to remove every alarm.
    /// </summary>
    int selected_alarm;

    Vector2 on_tab_size, off_tab_size;
    Color off_icon_color = new Color(0.6f, 0.6f, 0.6f, 1f), half_color = new Color(1f, 1f, 1f, 0.5f), full_color = new Color(1f, 1f, 1f, 1f);

    int alarm_item_num, notice_item_num;
    Coroutine co_focus;
    float delta_x;
    REQUEST request_idx;

    /// <summary>
    /// Drops the frame's Animator and restores alpha and scale so the panel is back at full opacity
    /// and unit size if shown again.
    /// </summary>
    void OnDisable()
    {
        if (frame.GetComponent<Animator>() != null)
        {
            Destroy(frame.GetComponent<Animator>());
        }

        GetComponent<CanvasGroup>().alpha = 1;
        frame.localScale = Vector3.one;

    }
    public void OnTouchTest()
    {
    }

    //--------------
    // go alarm

    public void OnGoAlarm()
    {
        gl.PlaySound_ClickButton();
        GameObject go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // The clicked button's parent is the pooled item, whose name is the prefix plus the list
        // index, e.g. "alarm7" gives 7.
        int idx = int.Parse(go.gameObject.transform.parent.gameObject.name.Replace(alarm_pref_name, string.Empty));
        goAlarm(idx);
    }

    /// <summary>
    /// Opens the screen matching the alarm type; idx indexes both alarm_list and gl.Alarm, which
    /// hold the same entries in the same order.
    /// </summary>
    public void goAlarm(int idx)
    {
        // Only types 2, 7, 8, 10 and 12 navigate; these are the same types whose go button
        // updateScrollListItem shows.
        switch (alarm_list[idx].idx)
        {
            case 2: // 항공기 수명 끝
                Debug.Log("인덱스 " + idx + "번, 항공기 수명 끝 !");
                gl.SelectedModelIndex = gl.Alarm[idx].arg[1];
                gl.SavePlaneListSortBy = 4;
                gl.SavePlaneListSortUp = true;
                gl.IsPlaneListDetailFromAlarm = true;
                gl.IsPlaneDetailFromSelectPlanes = false;
                gl.IsAllPlaneDetail = false;
                Instantiate(Resources.Load<GameObject>("SubView/PlaneList/PlaneListDetailVC"));
                break;
            case 7: // 공항카운터 부족
                Debug.Log("인덱스 " + idx + "번, 공항 카운터 부족");
                gl.SelectedCityforAirport = gl.Alarm[idx].arg[0];
                gl.SelectedAirportforAirport = gl.Alarm[idx].arg[1];

                gl.IsAirportView = true;
                SceneLoader.GameMainScene.SetGameMainObject(this.gameObject);
                SceneLoader.AirportScene.SetAirportObject(true);
                break;
            case 8: // 오피스 부족
                Debug.Log("인덱스 " + idx + "번, 공항 오피스 부족");
                gl.SelectedCityforAirport = gl.Alarm[idx].arg[0];
                gl.SelectedAirportforAirport = gl.Alarm[idx].arg[1];

                gl.IsAirportView = true;
                SceneLoader.GameMainScene.SetGameMainObject(this.gameObject);
                SceneLoader.AirportScene.SetAirportObject(true);
                break;
            case 10: // 급여 불만
                Debug.Log("인덱스 " + idx + "번, 급여 불만족");
                Instantiate(Resources.Load<GameObject>("SubView/Investment/HumanVC"));
                break;
            case 12: // 유류 전량 소진
                Debug.Log("인덱스 " + idx + "번, 유류 모두 소진");
                Instantiate(Resources.Load<GameObject>("SubView/Investment/FuelTradeVC"));
                break;
            default:
                Debug.Log("미적용");
                break;
        }
    }

    //------
    // delete alarm

    public void OnDeleteAlarm()
    {
        gl.PlaySound_ClickButton();
        GameObject go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        int idx = int.Parse(go.gameObject.transform.parent.gameObject.name.Replace(alarm_pref_name, string.Empty));
        deleteAlarm(idx);
    }

    /// <summary>
    /// Removal is applied locally through Response, which updates both lists and redraws.
    /// </summary>
    public void deleteAlarm(int idx)
    {
        Debug.Log("Alarm Delete " + idx);
        selected_alarm = idx;
        request_idx = REQUEST.REMOVE_ALARM;
        Response();
    }

    //-----
    // remove all alarm

    public void OnRemoveAll()
    {
        // Asks for confirmation; closeMessageYes acts on message index 53 by calling removeAll.
        showMessageBox(3, 53);
    }

    public void removeAll()
    {
        selected_alarm = -1;
        request_idx = REQUEST.REMOVE_ALARM;
        Response();
    }

    protected override void closeMessageYes()
    {
        base.closeMessageYes();

        if (gl.MessageIndex == 53)
        {
            removeAll();
        }
    }

    //-----
    // common

    public void InitData()
    {
        if (gl == null)
            return;

        if (gl.IsEndTurn == true)
            return;

        if (alarm_obj_list == null)
            alarm_obj_list = new List<GameObject>();
        alarm_list = new List<alarm_unit>();

        // Sets the count that the scroll sizing and pooling logic rely on.
        alarm_item_num = gl.Alarm.Count;

        for(int i=0; i<alarm_item_num; i++)
        {
            alarm_unit	alarm = new alarm_unit();
            alarm.idx = gl.Alarm[i].msg_index;

            // turn counts months from 1960, e.g. turn 25 gives "1962. 02".
            alarm.date = String.Format("{0:#}. {1:00}", 1960 + (gl.Alarm[i].turn / 12), (gl.Alarm[i].turn % 12) + 1);

            // Each branch fills a different set of format arguments from arg[] for its message
            // type; types not listed leave msg unset.
            if (gl.Alarm[i].msg_index == 0 || gl.Alarm[i].msg_index == 1 || gl.Alarm[i].msg_index == 2 ||
                gl.Alarm[i].msg_index == 3 || gl.Alarm[i].msg_index == 4 || gl.Alarm[i].msg_index == 5 || gl.Alarm[i].msg_index == 6)
            {
                alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.PlaneInfo[gl.Alarm[i].arg[1]].name);
            }
            else if (gl.Alarm[i].msg_index == 7 || gl.Alarm[i].msg_index == 8)
            {
                alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.AirportInfo[gl.Alarm[i].arg[0]].name,
                    gl.City[gl.Alarm[i].arg[1]].name, gl.CountryName[gl.City[gl.Alarm[i].arg[1]].country]);
            }
            else if (gl.Alarm[i].msg_index == 10 || gl.Alarm[i].msg_index == 12)
            {
                alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index]);
            }
            else if (gl.Alarm[i].msg_index == 13)
            {
                // arg[0] packs two city indices as first*1000 + second, e.g. 12034 gives cities 12
                // and 34.
                alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.City[gl.Alarm[i].arg[0] / 1000].name,
                    gl.City[gl.Alarm[i].arg[0] % 1000].name, gl.PlaneInfo[gl.Alarm[i].arg[1]].name);
            }
            else if (gl.Alarm[i].msg_index == 14)
            {
                alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.City[(gl.Alarm[i].arg[0] / 1000)].name,
                    gl.City[(gl.Alarm[i].arg[0] % 1000)].name, gl.PlaneInfo[gl.Alarm[i].arg[1]].name, "$ " + Currency.currencyL(gl.Alarm[i].arg[2]));
            }
            else if (gl.Alarm[i].msg_index == 15 || gl.Alarm[i].msg_index == 16)
            {
                alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.City[gl.Alarm[i].arg[0]].name, gl.AirportInfo[gl.Alarm[i].arg[0]].name);
            }
            else if (gl.Alarm[i].msg_index == 17) // 비행기
            {
                // A count of one or less shows the plane name alone; larger counts append " X "
                // and the count.
                if (gl.Alarm[i].arg[1] <= 1)
                {
                    alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.PlaneInfo[gl.Alarm[i].arg[0]].name);
                }
                else
                {
                    alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.PlaneInfo[gl.Alarm[i].arg[0]].name + " X " + gl.Alarm[i].arg[1]);
                }
            }
            else if (gl.Alarm[i].msg_index == 18)
            {
                alarm.msg = String.Format(gl.AlarmContent[gl.Alarm[i].msg_index], gl.AirportInfo[gl.Alarm[i].arg[0]].name, gl.City[gl.Alarm[i].arg[0]].name);
            }

            alarm_list.Add(alarm);
        }
    }

    /// <summary>
    /// Reloads data, refills the pool and repositions it without recreating objects.
    /// </summary>
    public void updateView()
    {
        InitData();
        updateScrollList();
        drawScrollList();
    }

    void Start()
    {
        lang_mgr = new Lang("language", "alarmvc_" + gl.Language.ToString());
        alarmvcTitle.text = lang_mgr.getString("title");
        alarmvcNoAlarm.text = lang_mgr.getString("noalarm");

        StartCoroutine(DelayInit());
    }

    /// <summary>
    /// Order matters: InitData sets alarm_item_num, which initScrollList needs to size the content,
    /// and the pool must exist before it is filled and positioned.
    /// </summary>
    IEnumerator DelayInit()
    {
        yield return new WaitForSeconds(0.01f);

        frame.anchoredPosition = new Vector2(0, -26);

        InitData();		    // gl.Alarm 데이터 로딩

        initScrollList();	// sceollrect데이터 초기화
        updateScrollList();	// 알람 데이터를 오브젝트에 뿌리기.

        drawScrollList();	// 위치조정.

        gl.IsNewAlarm = false;
    }

    void initScrollList()
    {
        if (gl.IsEndTurn == true)
            return;

        start_main_idx = 0;
        // 스크롤레이어는 0에서 마이너스로 내려가는 포맷.
        scroll_view_height = alarmScrollLayer.transform.parent.GetComponent<RectTransform>().rect.height;
        // One item's height sets the row spacing; e.g. 100 high with 23 alarms gives content 2300
        // high.
        rt_alarm = pref_alarm_item.GetComponent<RectTransform>();
        alarmScrollLayer.sizeDelta = new Vector2(alarmScrollLayer.sizeDelta.x, rt_alarm.sizeDelta.y * alarm_item_num);

        // Always creates ten objects regardless of alarm count; those past the end are hidden by
        // updateScrollListItem.
        for (int i = 0; i < total_alarm_obj_num; i++)
        {
            GameObject go = Instantiate(pref_alarm_item);
            AlarmItem item = go.GetComponent<AlarmItem>();
            item.deleteBtn.onClick.AddListener(OnDeleteAlarm);
            item.goBtn.onClick.AddListener(OnGoAlarm);

            go.transform.SetParent(alarmScrollLayer.transform);
            go.transform.localScale = Vector3.one;


            alarm_obj_list.Add(go);
        }

        if (alarm_item_num == 0)
            noMsg[0].gameObject.SetActive(true);
    }

    void updateScrollList()				
    {
        
        if (gl.IsEndTurn == true)
            return;

        if (alarm_item_num == 0)
            noMsg[0].gameObject.SetActive(true);

        // Refills every slot from start_main_idx, e.g. start 7 puts list index 7 in slot 7 and
        // index 10 in slot 0.
        for (int i = 0; i < total_alarm_obj_num; i++)
        {
            int main_idx		= i + start_main_idx;
            int scrolllist_idx	= main_idx % total_alarm_obj_num;
            updateScrollListItem(scrolllist_idx, main_idx);
        }

        alarmScrollLayer.sizeDelta = new Vector2(alarmScrollLayer.sizeDelta.x, alarm_item_num * rt_alarm.sizeDelta.y);
    }

    /// <summary>
    /// A slot whose main_idx is past the end of the list is deactivated instead of filled.
    /// </summary>
    void updateScrollListItem(int idx, int main_idx)		// idx: scrollList  main_idx: 알람 목록 인덱스
    {
        if (gl.IsEndTurn == true)
            return;

        if (main_idx < alarm_item_num)
        {
            // 오브젝트 설정.
            alarm_obj_list[idx].SetActive(true);
            // Writes the list index into the name for the button handlers and drawScrollList to
            // read back.
            alarm_obj_list[idx].name = alarm_pref_name + main_idx;

            AlarmItem item = alarm_obj_list[idx].GetComponent<AlarmItem>();
            // The icon sprite is loaded by alarm type number.
            item.alarmIcon.sprite = Resources.Load<Sprite>("Sprite/Alarm/alarm_" + alarm_list[main_idx].idx.ToString());
            item.alarmMsg.text = alarm_list[main_idx].msg.ToString();
            item.alarmDate.text = alarm_list[main_idx].date.ToString();

            if (alarm_list[main_idx].idx == 2 || alarm_list[main_idx].idx == 7 || alarm_list[main_idx].idx == 8 || alarm_list[main_idx].idx == 10 || alarm_list[main_idx].idx == 12)
            {
                item.goBtn.gameObject.SetActive(true);
            }
            else
            {
                item.goBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            alarm_obj_list[idx].SetActive(false);
        }
    }

    /// <summary>
    /// Places each pooled object by the index in its name at -height*index; stops after
    /// alarm_item_num objects so hidden slots are left alone.
    /// </summary>
    void drawScrollList()
    {
        if (gl.IsEndTurn == true)
            return;

        int				idx;
        int				i = 0;

        foreach (GameObject go in alarm_obj_list)
        {
            if (i < alarm_item_num)
            {
                idx = int.Parse(go.name.Replace(alarm_pref_name, string.Empty));
                go.transform.localPosition = new Vector3(0, -rt_alarm.sizeDelta.y * idx, 0);
                i++;
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Recycles pool slots when the content moves past half a row beyond the pooled range, then
    /// repositions them.
    /// </summary>
    public void scrollViewDidScroll()
    {
        if (gl.IsEndTurn == true)
            return;

        // Measures the scroll offset from the middle of the viewport.
        float diff_y = alarmScrollLayer.transform.localPosition.y - scroll_view_height / 2;
        int y;

        // 밑에서 위로 올리기.

        if (start_main_idx + total_alarm_obj_num < alarm_item_num)
        {
            // Scrolling down: e.g. row 100, viewport 500, start 0, layer y 1300 gives diff_y 1050
            // and 15.5 > 9.5, so y = (int)(15.5 - 9.5) + 1 = 7 slots move to indices 10 to 16 and
            // start becomes 7.
            if ((diff_y + scroll_view_height) / rt_alarm.sizeDelta.y > start_main_idx + total_alarm_obj_num - .5f)
            {
                y = (int)((diff_y + scroll_view_height) / rt_alarm.sizeDelta.y - (start_main_idx + total_alarm_obj_num - .5f)) + 1;

                for (int i = 0; i < y; i++)
                {
                    // The top slot is reused for the entry just past the bottom of the pooled
                    // range.
                    updateScrollListItem(start_main_idx % total_alarm_obj_num, start_main_idx + total_alarm_obj_num);

                    start_main_idx++;

                    if (start_main_idx == alarm_item_num - 1)
                        break;
                }

                drawScrollList();

                return;
            }
        }

        // 위에서 아래로 올리기.
        if (start_main_idx > 0)
        {
            // Scrolling up: e.g. start 7, diff_y 300, row 100 gives 3 < 7.5, so y = (int)(4.5) + 1
            // = 5 and start steps down from 7 to 2, refilling slots 6 to 2.
            if (diff_y / rt_alarm.sizeDelta.y < start_main_idx + .5f)
            {
                y = (int)(start_main_idx + .5f - diff_y / rt_alarm.sizeDelta.y) + 1;

                for (int i = 0; i < y; i++)
                {
                    // Decrements first so the slot refilled is the one that now shows the new top
                    // entry.
                    start_main_idx--;
                    updateScrollListItem(start_main_idx % total_alarm_obj_num, start_main_idx);

                    if (start_main_idx == 0)
                        break;
                }

                drawScrollList();
            }
        }
    }

    /// <summary>
    /// Like Start, but also sets the alarm tab label and clears the new-alarm flag.
    /// </summary>
    void InitView()
    {
        if (gl == null)
            return;

        lang_mgr = new Lang("language", "alarmvc_" + gl.Language.ToString());
        alarmvcTitle.text = lang_mgr.getString("title");
        alarmvcAlarmTab.text = lang_mgr.getString("tabalarm");
        alarmvcNoAlarm.text = lang_mgr.getString("noalarm");

        gl.IsNewAlarm = false;
    }

    public void OnTouchClose()
    {
        // Refreshes the new-alarm mark elsewhere before this view is destroyed.
        SceneLoader.MoneyVCmgr.UpdateNewAlarmMark();
        gl.PlaySound_ClosingPage();
        Destroy(this.gameObject);
    }
    void Response()
    {
        // Keeps alarm_item_num and gl.AlarmNum in step with the lists they count.
        if (request_idx == REQUEST.REMOVE_ALARM)
        {
            if (selected_alarm == -1)
            {
                alarm_list.Clear();
                alarm_item_num = 0;
                gl.Alarm.Clear();
                gl.AlarmNum = 0;
            }
            else
            {
                // Removing at the same index from both lists keeps goAlarm's shared indexing
                // valid.
                alarm_list.RemoveAt(selected_alarm);
                alarm_item_num--;
                gl.Alarm.RemoveAt(selected_alarm);
                gl.AlarmNum--;
            }
            updateScrollList();
            drawScrollList();
        }
    }
    
    protected override void ResponseFromServer(string content)
    {
        // Applies the removal only on the exact reply "remove_alarm_ok"; any other reply is shown
        // in brackets in message box 2/15 and the lists stay unchanged.
        if (request_idx == REQUEST.REMOVE_ALARM)
        {
            if (content.Equals("remove_alarm_ok"))
            {
                if (selected_alarm == -1)
                {
                    alarm_list.Clear();
                    alarm_item_num = 0;
                    gl.Alarm.Clear();
                    gl.AlarmNum = 0;
                }
                else
                {
                    alarm_list.RemoveAt(selected_alarm);
                    alarm_item_num--;
                    gl.Alarm.RemoveAt(selected_alarm);
                    gl.AlarmNum--;
                }
                updateScrollList();
                drawScrollList();
            }
            else
            {
                gl.MessageAdd = string.Format("[{0}]", content);
                showMessageBox(2, 15);
            }
        }
    }
}
