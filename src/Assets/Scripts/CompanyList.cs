/*
 * Shows the companies holding or requesting slots at the selected city's airport in a scroll view
 * that recycles ten row objects. After a short wait, Init measures row spacing, localizes the
 * labels and calls requestCompanyData. Response then fills airport_company from gl and runs
 * InitScrollList, ResetScrollList and UpdateScrollView in that order. Each row's name is
 * prefab_name plus its data index. scrollViewDidScroll moves end rows to the other end and renames
 * them, and UpdateScrollView binds data by parsing that index. Closing destroys the parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;


public class CompanyList : NetworkObject
{
    //**************************
    // 定数定義
    //**************************
    private const int max_display_scroll_num = 10;	// 表示する行数
    /// <summary>
    /// With a 40 px row, the spacing becomes 44.
    /// </summary>
    private const int ofs = 4;				// 行間の余白


    //**************************
    // インスペクタ設定
    //**************************
    public Text textTitle;
    public Text textCompanyText;
    public Text textOwnedSlotText;
    public Text textUsedSlotText;

    public GameObject prefab_scroll_list;	        // 行のプレハブ
    public GameObject scrolling_layer; 		        // スクロール用コンテンツ
    public GameObject scroll_bar;

    [HideInInspector]
    int total_item_num;

    /// <summary>
    /// Kept in display order, so [0] is always the top row.
    /// </summary>
    private List<GameObject> unit_list;		        // 行Prefab保存用
    /// <summary>
    /// The content position at Init, used as the zero point for scroll offsets and for resets.
    /// </summary>
    Vector3 begin_drag_position;			// スクロール開始時の Content 位置
    /// <summary>
    /// Equals the data index parsed from unit_list[0]'s name.
    /// </summary>
    int start_main_idx = 0;				// そのスクロールフレームの最頭列
    bool is_init_complete = false;			// 初期化完了フラグ

    private int scroll_item_distance;
    /// <summary>
    /// Filled only by Response; the row at index i shows entry i.
    /// </summary>
    private List<a_company> airport_company;

    private class a_company
    {
        public string company_name;
        public int owned_slot;
        public int used_slot;
    }

    /// <summary>
    /// Response acts only on GET_AIRPORT_USER.
    /// </summary>
    enum REQUEST {
        GET_AIRPORT_USER = 0,
        GET_OTHER_COMPANY_DATA = 1,
    };


    private REQUEST request_idx;
    private string prefab_name = "scroll_content_";

    //**************************
    // 初期化
    //**************************
    protected override void Awake()
    {
        base.Awake();
        StartCoroutine(Init());
    }

    private IEnumerator Init()
    {
        // The lists are created only after this wait, so no other member may use them before Init
        // resumes.
        yield return new WaitForSeconds(0.01f);
        airport_company = new List<a_company>();
        unit_list = new List<GameObject>();
        begin_drag_position = scrolling_layer.GetComponent<RectTransform>().localPosition;
        // Distance between row tops: row height plus ofs.
        scroll_item_distance = (int)prefab_scroll_list.GetComponent<RectTransform>().rect.height + ofs;


        updateText(); 
        requestCompanyData();
    }

    public void updateText()
    {
        if (gl == null)
            return;

        // The text resource is chosen by the current language.
        Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "companylist_" + gl.Language.ToString());

        textTitle.text = lang.getString("title");
        textCompanyText.text = lang.getString("companyname");
        textOwnedSlotText.text = lang.getString("owned");
        textUsedSlotText.text = lang.getString("used");
    }

    // スクロールリスト初期化
    // 表示行数分のプレハブを作る
    private void InitScrollList()
    {
        // Returning here leaves is_init_complete false, so UpdateScrollView does nothing.
        if (prefab_scroll_list == null) return;		// プレハブ指定してね

        // Always creates max_display_scroll_num rows, whatever the item count. Rows beyond the
        // data are hidden later.
        for (int index = 0; index < max_display_scroll_num; index++)
        {
            GameObject unit = Instantiate(prefab_scroll_list);
            unit.SetActive(true);
            unit_list.Add(unit);
        }
        start_main_idx = 0;
        is_init_complete = true;
    }

    //値の登録
    private void ResetScrollList()
    {
        RectTransform content_transform = scrolling_layer.gameObject.GetComponent<RectTransform>();
        // Content height covers every item, for example 25 × 44 = 1100, so the scrollbar reflects
        // the whole list.
        content_transform.sizeDelta = new Vector2(content_transform.rect.width, total_item_num * scroll_item_distance);			// 表示とは別にスクロール上の大きさを決める
        content_transform.GetComponent<RectTransform>().localPosition = new Vector3(begin_drag_position.x, begin_drag_position.y, 0); // アイテム数が変わったらスクロール初期位置リセット
        Vector3 tmp_pos = scrolling_layer.GetComponent<RectTransform>().position;							// プレハブの初期位置を決める

        int unit_index = 0;
        foreach (var unit in unit_list)
        {
            // The name carries the data index that UpdateScrollView and UpdateScrollList parse.
            unit.transform.name = prefab_name + unit_index.ToString();
            unit.transform.SetParent(scrolling_layer.transform);

            var rt = unit.GetComponent<RectTransform>();
            rt.localScale = Vector3.one;
            rt.position = tmp_pos;
            // Each row starts at the content position and is shifted down by index × spacing. Row
            // 3 sits 132 below with a spacing of 44.
            rt.localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y-(float)unit_index* scroll_item_distance, 0);

            unit_index++;
        }
    }

    /// <summary>
    /// 表示内容の更新
    /// </summary>
    public void UpdateScrollView()
    {
        if (!is_init_complete) return;    // 初期化完了まで更新禁止
        foreach (var unit in unit_list)
        {
            CompanyListUnit script = unit.GetComponent<CompanyListUnit>();
            if (gl != null)
            {
                // Recovers the data index from the row name.
                int index_str = int.Parse(unit.transform.name.Replace(prefab_name, string.Empty));
                // With 3 companies, rows 3–9 are deactivated.
                if (index_str < total_item_num)
                {
                    unit.SetActive(true);
                    script.textCompany.text = airport_company[index_str].company_name;
                    script.textOwnedSlot.text = airport_company[index_str].owned_slot.ToString();
                    script.textUsedSlot.text = airport_company[index_str].used_slot.ToString();
                }
                else
                {
                    unit.SetActive(false);
                }
            }
        }
    }


    // unit_list 内の行Prefabデータと相対位置の入れ替え
    // スクロール状況に応じて動作する
    private void UpdateScrollList(int first_idx, int last_idx)
    {
        // Direction 1 moves the top row to the bottom as you scroll down; −1 does the reverse.
        int direction;
        if (first_idx < last_idx)
            direction = 1;
        else if (first_idx > last_idx)
            direction = -1;
        else
            return;

        Vector3 last_position = unit_list[last_idx].GetComponent<RectTransform>().localPosition;    // 行移動の為の新規位置算出用情報取得（移動先）
        // Places the moved row one spacing beyond the opposite end row.
        unit_list[first_idx].GetComponent<RectTransform>().localPosition = new Vector3(last_position.x, last_position.y - (float)(direction * scroll_item_distance), 0);

        string name_str = unit_list[first_idx].transform.name;							// 現在の行名
        int index_str = int.Parse(name_str.Replace(prefab_name, string.Empty));	// トークン外し
        // Shifts the data index by the window size, so row 0 becomes 10 or row 12 becomes 2.
        int dif_num = index_str + (direction * max_display_scroll_num);						// 移動後の行順を算出(元の行数を足し引き
        unit_list[first_idx].transform.name = prefab_name + dif_num.ToString();							// 行名更新

        // Reordering keeps unit_list matching the rows' screen order.
        GameObject temp_front = unit_list[first_idx];					// データ入れ替え
        unit_list.RemoveAt(first_idx);
        if (first_idx < last_idx)
            unit_list.Add(temp_front);
        else
            unit_list.Insert(0, temp_front);

        UpdateScrollView(); // 更新
    }

    /// <summary>
    /// スクロール中に呼ばれる
    /// </summary>
    public void scrollViewDidScroll()
    {
        if (scroll_item_distance == 0) return; // 行の間隔が0
        Vector3 content_pos = scrolling_layer.GetComponent<RectTransform>().localPosition;
        // Number of row spacings the content has moved up. A 100 px move with a spacing of 44
        // gives 2.27.
        float cell_index = (content_pos.y - begin_drag_position.y) / scroll_item_distance;

        // Recycles downward only when data lies below the window and the view is more than one row
        // past start. Start 0 with a cell index of 2.27 makes 2 moves, and start becomes 2.
        if (start_main_idx + max_display_scroll_num < total_item_num && cell_index > start_main_idx + 1)
        {
            int loops = (int)(cell_index - start_main_idx);
            for (int index = 0; index < loops; index++)
            {
                UpdateScrollList(0, max_display_scroll_num - 1); //下方向
                start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
                // Stops once the window covers the last item.
                if (start_main_idx + max_display_scroll_num >= total_item_num) break;
            }
        }
        else if (start_main_idx > 0 && cell_index < start_main_idx)
        {
            // Start 2 with a cell index of 0.5 makes 2 moves back to start 0.
            int loops = start_main_idx - (int)cell_index;
            for (int index = 0; index < loops; index++)
            {
                UpdateScrollList(max_display_scroll_num - 1, 0);   //上方向
                start_main_idx = int.Parse(unit_list[0].transform.name.Replace(prefab_name, string.Empty));
                if (start_main_idx <= 0) break;
            }
        }
    }

    private void requestCompanyData()
    {
        request_idx = REQUEST.GET_AIRPORT_USER;
        Response();        
    }



    private void Response()
    {
        // 空港使用状態の問い合わせ
        if (request_idx == REQUEST.GET_AIRPORT_USER)
        {
            // 初期化
            airport_company.Clear();
            // Rebuilds from scratch on each call.
            total_item_num = 0;

            for (int index = 0; index < gl.TotalPlayerNum; index++)
            {
                if (gl.User[index].running == 1)
                {
                    // Includes only running players that hold or have requested slots at this
                    // city. Used slots are shown but play no part in the filter.
                    if (gl.UserAirport[index, gl.SelectedCityforAirport].owned_slot + gl.UserAirport[index, gl.SelectedCityforAirport].request_slot > 0)
                    {
                        a_company buf = new a_company();
                        buf.company_name = gl.CompanyName[index];
                        buf.owned_slot = gl.UserAirport[index, gl.SelectedCityforAirport].owned_slot;
                        buf.used_slot = gl.UserAirport[index, gl.SelectedCityforAirport].used_slot;
                        airport_company.Add(buf);
                        total_item_num++;
                    }
                }
           }   

            // Rows must exist, be positioned and named before data is bound to them.
            InitScrollList();
            ResetScrollList();
            UpdateScrollView();
        }
    }

    void CloseCompanyListWithChangeCompany()
    {
       // Leaves the airport views and restores the main game objects before the panel is
       // destroyed.
       gl.IsAirportSubView = false;        // エア選択サブビューではなくす
       gl.IsAirportView = false;
        SceneLoader.AirportScene.SetAirportObject(false);
        SceneLoader.GameMainScene.SetGameMainObject(true,true);

        SceneLoader.MainButtonMgr.button_change_company.gameObject.SetActive (true);

        if (gl != null)
        {
            //	企業一覧からボタンを押したときのシーンに戻れるように変更
            if (gl.CompanyIndex > 0)
            {
                SceneLoader.MainButtonMgr.OnTouchChangeCompany();               
            }
            showMessageBox(1, 70);
        }
        // Ends by destroying the panel, so it must come last.
        CloseCompanyList();
    }


    public void CloseCompanyList()
    {
        gl.PlaySound_ClosingPage();

        gl.IsAirportSubView = false;
        GameObject parent = transform.parent.gameObject;
        // Destroys the parent, which removes this component along with it.
        Destroy(parent);
    }
}
