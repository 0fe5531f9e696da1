/*
 * Runs the fuel trading panel, with a purchase tab and a sell tab that share one counter,
 * fuel_count. The plus, minus and full handlers change the counter within cash, tank and stock
 * limits. After each change UpdateView recomputes fuel_price and enables or disables the buttons.
 * A purchase or sale goes through Response, which updates the gl arrays for held fuel, average
 * price and cash. Start must run InitView before FuelInfoUpdate, because InitView loads lang_mgr
 * and total_oil_storage. The price graph is drawn a moment later from a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

using Etc.Classes.Lang;
using Vectrosity;
using DG.Tweening;

public class FuelTradeVC : NetworkObject
{
    public RectTransform frame;
    private GameObject parent_vc;
    private Lang lang_mgr;

    public Text fuelTitle;
    public Text fuelCurrentWholesalePrice;
    public Text fuelOffPrice;

    public Text fuelPurchase;
    public Text fuelPurchaseMsg;
    public Text fuelTotalExpense;
    public Text fuelPurchaseBtn;

    public Text fuelSell;
    public Text fuelSellMsg;
    public Text fuelTotalIncome;
    public Text fuelSellBtn;

    public Image graphPanel;

    public Text totalFuel;
    public Text holdingCapacity;
    public Text fuelStorageCapacity;
    public Slider fuelCapacity;
    public Text fuelCapacityText;
    public Image fuelCapacityFill;
    public Text fuelAveragePrice;
    public Text currentWholesalePrice;

    public Button[] tab;
    public Sprite[] tabImage;
    public GameObject[] panel;

    public Text fuelPurchaseCount;
    public Button fuelPurchaseMinus;
    public Button fuelPurchasePlus;
    public Button fuelPurchaseFull;
    public Text fuelPurchasePrice;
    public Button fuelPurchaseButton;

    public Text fuelSellCount;
    public Button fuelSellMinus;
    public Button fuelSellPlus;
    public Button fuelSellFull;
    public Text fuelSellPrice;
    public Button fuelSellButton;


    int total_oil_storage;

    string text_month;

    /// <summary>
    /// Number of samples shown in the price graph, one per slot of a GraphData row.
    /// </summary>
    int GraphDataNum = 60;

    long fuel_count;
    long fuel_price;
    /// <summary>
    /// Purchase unit price is the current FuelPriceHistory[0] times this rate. The sell price takes
    /// a further 2 percent off that.
    /// </summary>
    float discountRate = 0.75f;

    int now_tab;

    RectTransform rt_tab_purchase;
    RectTransform rt_tab_sell;

    /// <summary>
    /// Taken in Start from the purchase and sell tabs, which start as the active and inactive tab.
    /// UpdateView then swaps these sizes between the two tabs.
    /// </summary>
    Vector2 on_tab_size;
    Vector2 off_tab_size;

    private enum REQUEST {
        BUY_FUEL,
        SELL_FUEL
    }
    REQUEST request_idx;

    public void SetParentVC( GameObject parent_vc )
    {
        this.parent_vc = parent_vc;
    }

    void Start()
    {
        now_tab = 0;

        rt_tab_purchase = tab[0].GetComponent<RectTransform>();
        rt_tab_sell = tab[1].GetComponent<RectTransform>();

        on_tab_size = rt_tab_purchase.rect.size;
        off_tab_size = rt_tab_sell.rect.size;

        InitView();
        FuelInfoUpdate();
        UpdateView();

        StartCoroutine(DelayInit());
    }

    IEnumerator DelayInit()
    {
        yield return new WaitForSeconds(0.01f);
        // Runs after a 0.01 second wait, then places the frame and draws the graph.
        frame.anchoredPosition = new Vector2(0f, -26f);

        GraphUpdate();
    }

    public void InitView()
    {
        if (gl == null)
            return;

        lang_mgr = new Lang("language", "fuel_trade_" + gl.Language);

        fuelTitle.text = lang_mgr.getString("title");
        fuelCurrentWholesalePrice.text = lang_mgr.getString("currentwholesaleprice") + " : ";
        fuelOffPrice.text = lang_mgr.getString("offprice");
        fuelPurchase.text = lang_mgr.getString("purchase");
        fuelPurchaseMsg.text = lang_mgr.getString("purchasemsg");
        fuelTotalExpense.text = lang_mgr.getString("totalexpense");
        fuelPurchaseBtn.text = lang_mgr.getString("purchase");
        fuelSell.text = lang_mgr.getString("sell");
        fuelSellMsg.text = lang_mgr.getString("sellmsg");
        fuelTotalIncome.text = lang_mgr.getString("totalincome");
        fuelSellBtn.text = lang_mgr.getString("sell");

        // Counts the tanks of player 0 across all Global.CityNum airports. Storage capacity is
        // this count times Global.FuelCapacityPerTank.
        total_oil_storage = 0;
        for (int i = 0; i < Global.CityNum; ++i)
            total_oil_storage += gl.UserAirport[0, i].fuel_tank;
    }

    public void GraphUpdate()
    {
        // Reverses the history into row 0 so that the newest price, FuelPriceHistory[0], lands in
        // the last slot.
        for (int i = 0; i < GraphDataNum; i++)
            gl.GraphData[0, GraphDataNum - 1 - i] = (long)(gl.FuelPriceHistory[i]);

        int cntData = GraphDataNum;

        // Counts down over leading zero slots, which stand for samples with no history. cntData is
        // left as the number of slots from the first non-zero one to the end.
        for (int i = 0; i < GraphDataNum; ++i)
        {
            if (gl.GraphData[0, i] == 0)
                cntData--;
            else
                break;
        }
        // Shifts the filled part of rows 0 to 3 to the start and multiplies each value by 1000.
        // For example, with 20 leading zeros cntData is 40, so slot 0 takes slot 20 and slot 39
        // takes slot 59. When every slot is zero, nothing is copied.
        for (int i = 0; i < cntData; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                gl.GraphData[j, i] = (gl.GraphData[j, i + GraphDataNum - cntData] * 1000);
            }
        }

        AddGraph(0, 1, gl.Yellow, 2.0f, new Color(1f, 1f, 1f), 1, cntData, 6, "", "", 0);
    }

    public void FuelInfoUpdate()
    {
        totalFuel.text = total_oil_storage.ToString();
        holdingCapacity.text = Currency.currency((int)(gl.HoldingFuel[0])) + " Mℓ";
        fuelStorageCapacity.text = Currency.currency(Global.FuelCapacityPerTank * total_oil_storage) + " Mℓ";
        // Fill ratio of held fuel over total storage, which is tank count times
        // FuelCapacityPerTank.
        fuelCapacity.value = (float)(gl.HoldingFuel[0]) / (Global.FuelCapacityPerTank * total_oil_storage);
        fuelAveragePrice.text = "( " + lang_mgr.getString("averagepurchaseprice") + " : $ " + Currency.currencyL(gl.AveFuelPrice[0]) + "/Mℓ )";
        currentWholesalePrice.text = CustomCurrency("$ ", gl.FuelPriceHistory[0] * discountRate, "K/Mℓ");

        SelectTab(now_tab);
    }

    public void UpdateView()
    {
        if (gl == null)
            return;

        if (now_tab == 0)
        {
            panel[0].SetActive(true);
            panel[1].SetActive(false);

            tab[0].image.sprite = tabImage[0];
            tab[1].image.sprite = tabImage[1];

            rt_tab_purchase.sizeDelta = on_tab_size;
            rt_tab_sell.sizeDelta = off_tab_size;

            tab[0].transition = Selectable.Transition.None;
            tab[1].transition = Selectable.Transition.SpriteSwap;

            tab[0].interactable = false;
            tab[1].interactable = true;

            // Purchase side. Minus is off at 0. Plus and Full are off when one more unit costs
            // more than cash, or when held fuel plus the count already fills storage. For example,
            // at price 100 one unit costs 75: with cash 300, a count of 3 still allows plus (4 ×
            // 75 = 300), but a count of 4 does not (375 > 300).
            if (fuel_count == 0)
                SetGui.SetButtonDisable(fuelPurchaseMinus);
            else
                SetGui.SetButtonEnable(fuelPurchaseMinus);
            if ((int)((fuel_count + 1) * (gl.FuelPriceHistory[0] * discountRate)) > gl.CompanyCash[0])
            {
                SetGui.SetButtonDisable(fuelPurchasePlus);
                SetGui.SetButtonDisable(fuelPurchaseFull);
            }
            else if (gl.HoldingFuel[0] + fuel_count >= total_oil_storage * Global.FuelCapacityPerTank)
            {
                SetGui.SetButtonDisable(fuelPurchasePlus);
                SetGui.SetButtonDisable(fuelPurchaseFull);
            }
            else
            {
                SetGui.SetButtonEnable(fuelPurchasePlus);
                SetGui.SetButtonEnable(fuelPurchaseFull);
            }

            fuelPurchaseCount.text = Currency.currency(fuel_count) + " Mℓ";
            // Adding 0.5 before truncating rounds the total half up; this is the amount Response
            // charges.
            fuel_price = (int)(fuel_count * (gl.FuelPriceHistory[0] * discountRate) + 0.5f);
            fuelPurchasePrice.text = "$ " + Currency.currencyL(fuel_price);

            if (fuel_count == 0)
                SetGui.SetButtonDisable(fuelPurchaseButton);
            else
                SetGui.SetButtonEnable(fuelPurchaseButton);
        }
        else
        {
            panel[0].SetActive(false);
            panel[1].SetActive(true);

            tab[0].image.sprite = tabImage[1];
            tab[1].image.sprite = tabImage[0];

            rt_tab_purchase.sizeDelta = off_tab_size;
            rt_tab_sell.sizeDelta = on_tab_size;

            tab[0].transition = Selectable.Transition.SpriteSwap;
            tab[1].transition = Selectable.Transition.None;

            tab[0].interactable = true;
            tab[1].interactable = false;

            if (fuel_count == 0)
                SetGui.SetButtonDisable(fuelSellMinus);
            else
                SetGui.SetButtonEnable(fuelSellMinus);

            // Sell side. Plus and Full are off once the count equals the fuel held.
            if ((fuel_count + 1) > gl.HoldingFuel[0])
            {
                SetGui.SetButtonDisable(fuelSellPlus);
                SetGui.SetButtonDisable(fuelSellFull);
            }
            else
            {
                SetGui.SetButtonEnable(fuelSellPlus);
                SetGui.SetButtonEnable(fuelSellFull);
            }

            fuelSellCount.text = Currency.currency(fuel_count) + " Mℓ";
            // Same unit price as a purchase less 2 percent. For example, 10 Mℓ at price 100 costs
            // 750 to buy and returns 735 when sold.
            fuel_price = (int)(fuel_count * gl.FuelPriceHistory[0] * discountRate * 0.98f + 0.5f);
            fuelSellPrice.text = "$ " + Currency.currencyL(fuel_price);

            if (fuel_count == 0)
                SetGui.SetButtonDisable(fuelSellButton);
            else
                SetGui.SetButtonEnable(fuelSellButton);
        }
    }

    /// <summary>
    /// The tab argument is not read; both handlers act on now_tab.
    /// </summary>
    public void OnTouchMinus(int tab)
    {
        if (fuel_count <= 0)
            return;

        gl.PlaySound_PlusMinus();
        fuel_count -= 1;
        UpdateView();
    }

    /// <summary>
    /// Repeats the limit checks from UpdateView, so a long-click repeat stops at the limit even
    /// after the button is disabled.
    /// </summary>
    public void OnTouchPlus(int tab)
    {
        if (now_tab == 0)
        {
            if ((int)((fuel_count + 1) * (gl.FuelPriceHistory[0] * discountRate)) > gl.CompanyCash[0])
                return;
            if (gl.HoldingFuel[0] + fuel_count >= total_oil_storage * Global.FuelCapacityPerTank)
                return;
            gl.PlaySound_PlusMinus();
            fuel_count += 1;
            UpdateView();
        }
        else
        {
            if ((fuel_count + 1) > gl.HoldingFuel[0])
                return;
            gl.PlaySound_PlusMinus();
            fuel_count += 1;
            UpdateView();
        }
    }

    /// <summary>
    /// Builds the largest allowed count one unit at a time, starting from zero.
    /// </summary>
    public void OnTouchFull(int tab)
    {
        gl.PlaySound_ClickButton();
        fuel_count = 0;

        if (now_tab == 0)
        {
            // i and fuel_count rise together, so the loop stops at whichever comes first: the last
            // affordable unit, or the count that fills the remaining storage.
            for (int i = 0; (int)((i + 1) * (gl.FuelPriceHistory[0] * discountRate)) <= gl.CompanyCash[0]; i++)
            {
                if (gl.HoldingFuel[0] + fuel_count >= total_oil_storage * Global.FuelCapacityPerTank)
                {
                    UpdateView();
                    return;
                }

                fuel_count += 1;
            }
        }
        else
        {
            // Runs once per held unit, so the sell count ends equal to HoldingFuel[0].
            for (int i = 0; (i + 1) <= gl.HoldingFuel[0]; i++)
            {
                Debug.Log((i) + " + 1 = " + (i) + 1 + " is true! fuel is " + gl.HoldingFuel[0]);
                fuel_count += 1;
            }
        }

        Debug.Log("count is " + fuel_count);
        UpdateView();
    }

    private void AddGraph( int start_array_idx, int lines, Color line_color, float line_width, Color frame_color, float frame_width, int x_points, int x_grid_gap, string x_axis_label, string y_axis_label, long y_max_value )
    {
        GraphView graph_view = new GraphView();
        graph_view.start_array_idx = start_array_idx;
        graph_view.lines = lines;
        graph_view.line_color = line_color;
        graph_view.line_width = line_width;
        graph_view.frame_color = frame_color;
        graph_view.frame_width = frame_width;
        graph_view.x_points = x_points;
        graph_view.x_grid_gap = x_grid_gap;
        graph_view.x_axis_label = x_axis_label;
        graph_view.y_axis_label = y_axis_label;
        graph_view.y_max_value = y_max_value;

        graph_view.drawGraph(gl, graphPanel.rectTransform);

        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Choosing the current tab does nothing. Switching tabs resets the count, because buy and sell
    /// limits differ.
    /// </summary>
    public void SelectTab( int index )
    {
        if (now_tab == index)
            return;
        
        gl.PlaySound_ClickButton();
        now_tab = index;

        fuel_count = 0;

        UpdateView();
    }

    public void OnTouchPurchase()
    {
        gl.PlaySound_ClickButton();

        request_idx = REQUEST.BUY_FUEL;
        Response(); 
    }

    public void OnTouchSell()
    {
        gl.PlaySound_ClickButton();


        request_idx = REQUEST.SELL_FUEL;
        Response(); 
    }

    /// <summary>
    /// Asks the parent view to refresh, if it has an UpdateView receiver. Then destroys the
    /// VectorLine canvas used by the graph, and after it this panel.
    /// </summary>
    public void OnTouchClose()
    {
        if ( parent_vc != null )
            parent_vc.SendMessage( "UpdateView", SendMessageOptions.DontRequireReceiver );
        Destroy( VectorLine.canvas.gameObject );

        gl.PlaySound_BackButton();
        Destroy( this.gameObject );
    }

    public void OnFuelValueChanged()
    {
        if (gl == null)
            return;

        // Below 1 percent the "#.0 %" format drops the leading zero, so "0" is put in front. For
        // example, 0.005 formats as ".5 %" and is shown as "0.5 %".
        if (fuelCapacity.value < 0.01f)
            fuelCapacityText.text = string.Format("0{0:#.0 %}", fuelCapacity.value);
        else
            fuelCapacityText.text = string.Format("{0:#.0 %}", fuelCapacity.value);
    }

    private void Response()
    {
        if (request_idx == REQUEST.BUY_FUEL)
        {
            // The weighted average must use HoldingFuel before the add on the next line. For
            // example, 10 held at average 60 plus 10 bought at 75 gives (600 + 750 + 0.5) / 20 =
            // 67.525, stored as 67. UpdateView keeps the purchase button disabled while fuel_count
            // is 0.
            gl.AveFuelPrice[0] = (int)((gl.HoldingFuel[0] * gl.AveFuelPrice[0] + fuel_count*gl.FuelPriceHistory[0]*discountRate + 0.5f) / (gl.HoldingFuel[0] + fuel_count));
            gl.HoldingFuel[0] += fuel_count;
            // fuel_price was computed by the last UpdateView, which runs after every change to
            // fuel_count.
            gl.CompanyCash[0] -= fuel_price;
            FuelInfoUpdate();
            fuel_count = 0;
            UpdateView();
            UpdateMoneyView();
            showDelayMessageBox(1, 48);
        }
        else if (request_idx == REQUEST.SELL_FUEL)
        {
            // A sale changes held fuel and cash but keeps the average purchase price.
            gl.HoldingFuel[0] -= fuel_count;
            gl.CompanyCash[0] += fuel_price;
            FuelInfoUpdate();
            fuel_count = 0;
            UpdateView();
            UpdateMoneyView();
            showDelayMessageBox(1, 48);
        }
    }

    private string CustomCurrency(string head, float value, string tail)
    {
        // Float overload: shows grouped thousands and one decimal, between the given head and tail
        // text.
        return String.Format("{0:" + head + ",#,0.0" + tail + "}", value);
    }

    private string CustomCurrency(string head, long value, string tail)
    {
        // Integer overloads: show whole numbers with grouped thousands.
        return String.Format("{0:" + head + "#,0" + tail + "}", value);
    }

    private string CustomCurrency(string head, int value, string tail)
    {
        return String.Format("{0:" + head + "#,0" + tail + "}", value);
    }

    public void OnTouchDebug()
    {
        // Logs the company cash of player 0 between marker lines.
        if (gl == null)
            return;

        Debug.Log("#\tD E B U G\t#");
        Debug.Log(string.Empty);

        Debug.Log( gl.CompanyCash[0] );

        Debug.Log(string.Empty);
        Debug.Log("################");
    }
}
