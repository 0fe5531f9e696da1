/*
 * Builds a takeover list of up to ten other companies from the shared game state, shows them in
 * reused rows, and handles the buy and view actions. Awake creates the ten row objects. Start then
 * fills the data array and requests the list, so the rows exist when the first refresh runs. Each
 * action sets request_idx and calls Response, which branches on it: the list request scans
 * players, the view request switches the shown company and closes, and the takeover request merges
 * the company. Buying spans a cash check, a confirmation message and its yes callback, with
 * selected_company_idx carrying the choice between them.
 */
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

// Merge and Acquisition View
public class MnA : NetworkObject
{
    /// <summary>
    /// One entry per row, filled from index 0 upward; only the first total_item_num entries hold
    /// data from the latest scan.
    /// </summary>
    private mna_company_unit[] mna_company;

    public Text textAirplaneText;
    public Text textRouteText;
    public Text textPassengerText;
    public Text textCargoText;
    public Text textProfitText;

    public GameObject UnitFrame;
    /// <summary>
    /// Row objects are created once in Awake and reused for every refresh. Each row's tag holds its
    /// index as text, and the button handlers parse it back.
    /// </summary>
    public GameObject[] MnAUnits = new GameObject[10];

    public GameObject prefab;

    /// <summary>
    /// Count of valid entries from the last list scan, 0 to 10; rows at or beyond it are hidden.
    /// </summary>
    private int total_item_num;
    /// <summary>
    /// Set by BuyCompany and read later by the takeover branch of Response once the player
    /// confirms; no rescan happens in between.
    /// </summary>
    private int selected_company_idx;

    /// <summary>
    /// Chooses which branch Response runs; it is set right before each call.
    /// </summary>
    private REQUEST request_idx;

    protected override void Awake()
    {
        base.Awake();

        initUnit();
    }

    void Start()
    {
        // Allocated before requestMnAlist writes into it; the rows were already built in Awake.
        mna_company = new mna_company_unit[10];
        for(int i = 0; i < 10; i++)
        {
            mna_company[i] = new mna_company_unit();
        }
        updateText();
        requestMnAlist();
    }

    void initUnit()
    {
        for(int i = 0; i < 10; i++)
        {
            MnAUnits[i] = Instantiate(prefab);
            MnAUnits[i].transform.FindChild("ButtonBuy").GetComponent<Button>().onClick.AddListener(BuyCompany);
            MnAUnits[i].transform.FindChild("ButtonView").GetComponent<Button>().onClick.AddListener(ViewCompany);
            MnAUnits[i].transform.SetParent(UnitFrame.transform);
            // Rows are stacked 60 units apart, starting at y = 242: row 0 sits at 242 and row 9 at
            // 242 - 540 = -298.
            MnAUnits[i].GetComponent<RectTransform>().localPosition = new Vector3(0, 242 - (i * 60), 0);
            MnAUnits[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            MnAUnits[i].name = "unit_"+ i;
            // The index stored as the tag lets BuyCompany and ViewCompany map a clicked button,
            // through its parent row, back to its data entry.
            MnAUnits[i].tag = i.ToString();
            // Rows stay hidden until updateView finds data for them.
            MnAUnits[i].SetActive(false);
        }
    }

    void updateText()
    {
        // Without the shared state there is no language to choose, so the labels keep their
        // current text.
        if (gl == null)
            return;
        Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "routelist_" + gl.Language.ToString());
        textAirplaneText.text = lang.getString("button_sort_2");
        textRouteText.text = lang.getString("route");
        textPassengerText.text = lang.getString("cargo_type_0");
        textCargoText.text = lang.getString("cargo_type_1");
        textProfitText.text = lang.getString("button_sort_6");
    }

    void updateView()
    {
        for (int i = 0; i < 10; i++)
        {
            // Rows past the count are hidden, so stale data from an earlier, longer scan never
            // shows.
            if (i < total_item_num)
            {
                MnAUnit tmpObj = MnAUnits[i].GetComponent<MnAUnit>();
                tmpObj.imageLogo.sprite = Resources.Load<Sprite>("Sprite/Logo/logo_" + mna_company[i].logo_idx.ToString());
                tmpObj.textCompanyName.text = mna_company[i].company_name;
                tmpObj.textAirplane.text = Currency.currency(mna_company[i].passenger_plane_num) + " / " + Currency.currency(mna_company[i].cargo_plane_num);
                tmpObj.textRoute.text = Currency.currency(mna_company[i].passenger_route_num) + " / " + Currency.currency(mna_company[i].cargo_route_num);
                tmpObj.textPassenger.text = Currency.currency(mna_company[i].passenger_num);
                tmpObj.textCargo.text = Currency.currency(mna_company[i].cargo_ton);
                tmpObj.textProfit.text = "$" + Currency.currency(mna_company[i].profit) + "/mo";
                // The price is plane_value plus 10%, truncated: a plane_value of 1000 gives $1100.
                // BuyCompany checks cash against the same figure.
                tmpObj.buttonBuy.transform.FindChild("Text").GetComponent<Text>().text = "$" + Currency.currency((int)(mna_company[i].plane_value * 1.1f));
                MnAUnits[i].SetActive(true);
            }
            else
            {
                MnAUnits[i].SetActive(false);
            }
        }
    }

    public void BuyCompany()
    {
        gl.PlaySound_ClickButton();

        // get selected index
        GameObject tmpObj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // The clicked button is a child of the row, and the row's tag is its index; a tag of "3"
        // selects entry 3.
        selected_company_idx = int.Parse(tmpObj.transform.parent.gameObject.tag);

        // money check
        if(gl.CompanyCash[0] < (long)(mna_company[selected_company_idx].plane_value * 1.1f))
        {
            // Message 44 ends the purchase attempt here, and nothing is requested.
            showMessageBox(2, 44);
            return;
        }
        // Confirmation message 182; the takeover runs only when closeMessageYes sees this index.
        showMessageBox(3, 182);
        return;
    }

    public void ViewCompany()
    {
        gl.PlaySound_ClickButton();

        // get selected index
        GameObject tmpObj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // The row's entry maps back to the player index recorded during the list scan.
        gl.OtherCompanyIndex = mna_company[int.Parse(tmpObj.transform.parent.tag)].user_idx;

        request_idx = REQUEST.GET_OTHER_COMPANY_DATA;
        Response();
        return;
    }

    void CloseMnAWithChangeCompany()
    {
        // Shows the change-company button before triggering it. The trigger is skipped without the
        // shared state, but the view still closes.
        SceneLoader.MainButtonMgr.button_change_company.gameObject.SetActive(true);
        if (gl != null)
        {
            SceneLoader.MainButtonMgr.OnTouchChangeCompany();
        }
        Close();
    }

    public void Help()
    {
        gl.HelpNum = 13;
        gl.PlaySound_HelpButton();
        GameObject tmpObj = Resources.Load<GameObject>("SubView/HelpVC");
        Instantiate(tmpObj);
    }

    public void Close()
    {
        gl.PlaySound_ClosingPage();
        // Destroys the parent object, the root of the whole view, not just this component's
        // object.
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    private void requestMnAlist()
    {
        request_idx = REQUEST.GET_MNA_LIST;
        Response();
    }

    override protected void closeMessageYes()
    {
        base.closeMessageYes();

        // Only the takeover confirmation leads on; other message indices get only the base
        // behavior.
        if (gl.MessageIndex == 182)
        {
            request_idx = REQUEST.TAKEOVER_COMPANY;
            Response();
        }
    }

    override protected void ChangeViewByMessageClose()
    {
        base.ChangeViewByMessageClose();

        // Message 26 is the one shown after a takeover, so closing it also closes the view.
        if (gl.MessageIndex == 26)
            Destroy(this.gameObject.transform.parent.gameObject);
    }

    private void Response()
    {
        if (request_idx == REQUEST.GET_MNA_LIST)
        {
            int idx = 0;
            for (int i = 0; i < gl.TotalPlayerNum; i++)
            {
                // Only players with mna -1 and running 1 are listed. idx counts only these
                // players, so an entry and its player differ whenever someone is skipped: if
                // players 0 and 2 qualify, entries 0 and 1 hold user_idx 0 and 2.
                if (gl.User[i].mna == -1 && gl.User[i].running == 1)
                {
                    Debug.Log("MNA : " + idx + " / " + i);
                    mna_company[idx].company_name = gl.CompanyName[i];
                    mna_company[idx].user_idx = i;
                    mna_company[idx].logo_idx = gl.CompanyLogoIndex[i];
                    int passenger_num = 0;
                    int cargo_num = 0;
                    int plane_value = 0;
                    for (int j = 0; j < gl.PlaneNum[i]; j++)
                    {
                        // A plane of class 0 counts as cargo and any other class as passenger.
                        // Routes below use the opposite coding, with classify 0 meaning passenger.
                        if (gl.PlaneInfo[gl.Plane[i][j].model].classnum == 0)
                            cargo_num++;
                        else
                            passenger_num++;

                        // Summed plane value, kept as an int; the row price and the cash check are
                        // both derived from it.
                        plane_value += gl.Plane[i][j].value;
                    }
                    mna_company[idx].passenger_plane_num = passenger_num;
                    mna_company[idx].cargo_plane_num = cargo_num;

                    int passenger_route_num = 0;
                    int cargo_route_num = 0;
                    for (int j = 0; j < gl.RouteNum[i]; j++)
                    {
                        if (gl.Route[i][j].classify == 0)
                            passenger_route_num++;
                        else
                            cargo_route_num++;
                    }
                    mna_company[idx].passenger_route_num = passenger_route_num;
                    mna_company[idx].cargo_route_num = cargo_route_num;

                    // Element 0 of each history array is the figure the row shows.
                    mna_company[idx].passenger_num = gl.User[i].passenger_history[0];
                    mna_company[idx].cargo_ton = gl.User[i].cargo_history[0];
                    mna_company[idx].profit = gl.User[i].company_profit;
                    mna_company[idx].plane_value = plane_value;
                    idx++;
                    // Stops at ten, the number of rows; further eligible players are not listed.
                    if (idx == 10)
                        break;
                }
            }
            total_item_num = idx;
            updateView();
        }
        else if(request_idx == REQUEST.TAKEOVER_COMPANY)
        {
            // Company 0 absorbs the chosen player's company; the player index comes from the entry
            // picked in BuyCompany.
            User.MergeCompany(0, mna_company[selected_company_idx].user_idx);
            UpdateMoneyView();
            // Closing this message, index 26, destroys the view through ChangeViewByMessageClose.
            showDelayMessageBox(1, 26, 1);
        }
        else if(request_idx == REQUEST.GET_OTHER_COMPANY_DATA)
        {
            CloseMnAWithChangeCompany();
        }
    }

    /// <summary>
    /// Per-row snapshot copied from the shared state at scan time; it is not refreshed until the
    /// list is requested again.
    /// </summary>
    private class mna_company_unit
    {
        public string company_name;
        public int user_idx;
        public int logo_idx;
        public int passenger_plane_num;
        public int cargo_plane_num;
        public int passenger_route_num;
        public int cargo_route_num;
        public long passenger_num;
        public long cargo_ton;
        public int profit;
        public int plane_value;
    }

    private enum REQUEST
    {
        GET_MNA_LIST,
        GET_OTHER_COMPANY_DATA,
        TAKEOVER_COMPANY
    }
}
