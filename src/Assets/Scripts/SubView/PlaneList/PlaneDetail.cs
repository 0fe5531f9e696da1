/*
 * Shows the details of one airplane of the current company and lets the player sell it, return a
 * lease, open its route, get help or go back. Start fills the labels and instantiates a separate
 * overlay prefab that holds most stat fields and the renovation and upgrade buttons. It then picks
 * the plane into gl.SelectedPlaneIndex, asks the ModelPlane child to build the 3D model, and calls
 * UpdateView, which writes every field from gl.Plane. The state lives in the shared gl globals,
 * and Back, Close and GoRoute each destroy both the overlay instance and this view's parent, since
 * the overlay is not a child of this view.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class PlaneDetail : NetworkObject
{
    //constant values
    private const int ASCII_FONT_SIZE = 28;
    private const int UNICODE_FONT_SIZE = 25;

    /// <summary>
    /// Only one request kind exists; Response checks it after a confirmed message box.
    /// </summary>
    private enum REQUEST
    {
        RETURN_LEASE,
    };
    private Lang lang_mgr;
    public Text textTitle;
    public Text textName;
    public Text textRoute;
    public Button buttonRoute;
    public Button buttonSell;

    /// <summary>
    /// Index 0 is the passenger image and index 1 the cargo image, chosen in UpdateView by the
    /// model's classnum.
    /// </summary>
    public Sprite[] spriteEconomy = new Sprite[2];
    public Sprite[] spritePayload = new Sprite[2];

    /// <summary>
    /// Root of the overlay prefab instantiated in Start; it is a separate object, so Back, Close
    /// and GoRoute must destroy it themselves.
    /// </summary>
    private GameObject plane_detail_overlay_vc;
    private PlaneDetailOverlay plane_detail_overlay;

    private int font_size;

    private REQUEST request_idx;

    void Start()
    {
        // Strings come from the plane list section of the language table for the current
        // gl.Language.
        lang_mgr = new Lang("language",
                            "planelist_" + gl.Language);

        font_size = UNICODE_FONT_SIZE;
        if(gl.Language == 0 ||
           gl.Language == 2 ||
           gl.Language == 3)
        {
            font_size = ASCII_FONT_SIZE;
        }

        textTitle.text = lang_mgr.getString("airplane_detail");

        //Plane Detail Overlay
        plane_detail_overlay_vc = Instantiate(
            Resources.Load<GameObject>("SubView/PlaneList/PlaneDetailOverlayVC"));
        plane_detail_overlay = plane_detail_overlay_vc.transform.
            FindChild("PlaneDetailOverlay").GetComponent<PlaneDetailOverlay>();
        // Hands this view's parent to the overlay so its Renovation and Upgrade handlers can
        // destroy the whole detail view when they leave.
        plane_detail_overlay.gameObject.SendMessage(
            "SetView", this.gameObject.transform.parent.gameObject,
            SendMessageOptions.DontRequireReceiver);

        plane_detail_overlay.buttonUpgrade.transform.FindChild("Text")
            .GetComponent<Text>().text = lang_mgr.getString("upgrade");
        plane_detail_overlay.buttonRenovation.transform.FindChild("Text")
            .GetComponent<Text>().text = lang_mgr.getString("renovation");

        plane_detail_overlay.textLength.text = lang_mgr.getString("length");
        plane_detail_overlay.textHeight.text = lang_mgr.getString("height");
        plane_detail_overlay.textWingSpan.text = lang_mgr.getString("wingspan");

        plane_detail_overlay.textLength.fontSize = font_size;
        plane_detail_overlay.textHeight.fontSize = font_size;
        plane_detail_overlay.textWingSpan.fontSize = font_size;

        buttonSell.transform.FindChild("Text").GetComponent<Text>().fontSize = font_size;
        plane_detail_overlay.buttonRenovation.transform.FindChild("Text")
            .GetComponent<Text>().fontSize = font_size;
        plane_detail_overlay.buttonUpgrade.transform.FindChild("Text")
            .GetComponent<Text>().fontSize = font_size;

        // When opened from the plane selection screen the current gl.SelectedPlaneIndex is kept;
        // otherwise it is looked up from the list position.
        if(!gl.IsPlaneDetailFromSelectPlanes)
        {
            GetPlaneIndex();
        }

        // Must run after GetPlaneIndex, because PlaneDetailModel.LoadModelPlane reads
        // gl.SelectedPlaneIndex to choose the model prefab, its scale and its colors.
        transform.FindChild("ModelPlane").SendMessage("LoadModelPlane",
                                                     SendMessageOptions.DontRequireReceiver);

        UpdateView();
    }

    /// <summary>
    /// Scans the current company's planes for the first index whose ItemOrder equals
    /// gl.ItemOrderIndex and that matches either the all-planes filter (a passenger model, classnum
    /// above 0, when IsCargo is 0, or a cargo model, classnum 0, when IsCargo is 1) or has the
    /// model gl.SelectedModelIndex. If nothing matches, gl.SelectedPlaneIndex is left unchanged.
    /// </summary>
    private void GetPlaneIndex()
    {
        for(int i = 0; i < gl.PlaneNum[gl.CompanyIndex]; i++)
        {
            if(gl.ItemOrder[i] == gl.ItemOrderIndex)
            {
                if((gl.IsAllPlaneDetail && 
                    ((gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum > 0 &&
                      gl.IsCargo == 0) || 
                     (gl.PlaneInfo[gl.Plane[gl.CompanyIndex][i].model].classnum == 0 &&
                      gl.IsCargo == 1))) ||
                   gl.Plane[gl.CompanyIndex][i].model == gl.SelectedModelIndex)
                {
                    gl.SelectedPlaneIndex = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Owned planes (value other than 0) open the sell dialog; leased planes (value 0) instead show
    /// message 64, whose confirmation closeMessageYes turns into the lease return in Response.
    /// </summary>
    public void SellThisPlane()
    {
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].value != 0)
        {
            gl.PlaySound_OpeningSubMenu();

            Instantiate(Resources.Load<GameObject>("SubView/PlaneList/SellPlaneVC"));
        }
        else
        {
            showMessageBox(3,
                           64);
        }
    }

    public void Back()
    {
        gl.PlaySound_BackButton();
        // The return target depends on where the view was opened from: the route plane selection
        // or the plane list.
        if(gl.IsNewRoute || gl.IsPlaneDetailFromSelectPlanes)
        {
            GameObject SelectPlanesVC = 
                    Resources.Load<GameObject>("SubView/MakeRoute/SelectPlanesVC");
            Instantiate(SelectPlanesVC);
        }
        else
        {
            GameObject MyObject =
                Instantiate(Resources.Load<GameObject>("SubView/PlaneList/PlaneListDetailVC"));
            GameObject pl_obj = MyObject.transform.FindChild("PlaneListDetail").gameObject;
            // The rebuilt plane list is told to set itself up through SetView right after it is
            // instantiated.
            pl_obj.SendMessage("SetView", SendMessageOptions.DontRequireReceiver);
        }

        Destroy(plane_detail_overlay_vc);
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    public void Close()
    {
        gl.PlaySound_ClosingPage();

        Destroy(plane_detail_overlay_vc);
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    public void Help()
    {
        gl.PlaySound_HelpButton();
        gl.HelpNum = 1;

        GameObject MyObject = Resources.Load<GameObject>("SubView/HelpVC");
        Instantiate(MyObject);
    }

    public void GoRoute()
    {
        gl.PlaySound_OpeningPage();
        // The plane stores a route id, which is converted with getRouteArrayIndex before being
        // stored as gl.SelectedRoute, the same conversion UpdateView uses to read gl.Route.
        gl.SelectedRoute = gl.getRouteArrayIndex(gl.CompanyIndex, 
                gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].route_idx);
        gl.IsRouteDetailFromPlaneDetail = true;

        var route_management_vc = Instantiate(
                    Resources.Load<GameObject>("SubView/MakeRoute/RouteManagementVC"));
        // The route screen is parented under the main game scene root.
        route_management_vc.transform.SetParent(SceneLoader.GameMainScene.transform);
        route_management_vc = null;

        Destroy(plane_detail_overlay_vc);
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    // View
    private void UpdateView()
    {
        textName.text = gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].name;

        // The route button appears only for company 0 with a plane assigned to a route (route_idx
        // not -1), which is what GoRoute reads.
        if(gl.CompanyIndex != 0 ||
           gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].route_idx == -1)
        {
            buttonRoute.gameObject.SetActive(false);
        }
        else
        {
            buttonRoute.gameObject.SetActive(true);
        }

        // Route
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status > 0)
        {
            textRoute.color = gl.Cyan;
            textRoute.text = lang_mgr.getString("ordered");
        }
        else if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status < 0)
        {
            textRoute.color = gl.Cyan;
            textRoute.text = lang_mgr.getString("selling_on_market");
        }
        else if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].route_idx == -1)
        {
            textRoute.color = gl.Red;
            textRoute.text = lang_mgr.getString("unused");
        }
        else
        {
            textRoute.color = Color.white;
            int temp_idx = gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].route_idx;
            
            textRoute.text = gl.City[gl.Route[gl.CompanyIndex][gl.getRouteArrayIndex(gl.CompanyIndex, temp_idx)].city[0]].name
                            + " - " + 
                             gl.City[gl.Route[gl.CompanyIndex][gl.getRouteArrayIndex(gl.CompanyIndex, temp_idx)].city[1]].name;
        }


        // classnum 0 marks a cargo model: it shows the cargo sprites and only the first class
        // figure, and hides the passenger group.
        if(gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].classnum == 0)
        {
            plane_detail_overlay.imagePayload.sprite = this.spritePayload[1];
            plane_detail_overlay.textClass[0].text = "" + gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_num[0];

            plane_detail_overlay.imageEconomy.sprite = this.spriteEconomy[1];
            plane_detail_overlay.groupPassenger.SetActive(false);
        }
        else
        {
            plane_detail_overlay.imagePayload.sprite = this.spritePayload[0];
            plane_detail_overlay.textClass[0].text = "" + gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_num[0];
            plane_detail_overlay.textClass[1].text = "" + gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_num[1];
            plane_detail_overlay.textClass[2].text = "" + gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_num[2];

            plane_detail_overlay.imageEconomy.sprite = this.spriteEconomy[0];
            plane_detail_overlay.groupPassenger.SetActive(true);
        }

        // A value of 0 is treated as a leased plane throughout this view; it also switches the
        // sell button text and shows the monthly cost.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].value == 0)
        {
            plane_detail_overlay.textValue.text = lang_mgr.getString("leased");
        }
        else
        {
            plane_detail_overlay.textValue.text =
                    "$ " + Currency.currency(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].value);
        }

        // The text is the same in both branches; only the color differs, red once the remaining
        // lifetime reaches zero or below.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].lifetime_left <= 0)
        {
            plane_detail_overlay.textLifespan.text = 
                    gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].lifetime_left + " mo";
            plane_detail_overlay.textLifespan.color = gl.Red;
        }
        else
        {
            plane_detail_overlay.textLifespan.text = 
                    gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].lifetime_left + " mo";
            plane_detail_overlay.textLifespan.color = Color.white;
        }


        // Satisfaction is hidden for ordered planes; otherwise the stored value divided by 10 is
        // shown as a percent.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status > 0 )
        {
            plane_detail_overlay.imageSatisfaction.gameObject.SetActive(false);
            plane_detail_overlay.textSatisfaction.text = string.Empty;
        }
        else
        {
            plane_detail_overlay.imageSatisfaction.gameObject.SetActive(true);
            plane_detail_overlay.textSatisfaction.text =
                    gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].satisfaction / 10 + " %";
        }

        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status > 0 )
        {
            plane_detail_overlay.textRenovationValue.text = string.Empty;
        }
        else
        {
            // Months since renovation appear only if the plane was renovated and at least one turn
            // has passed: TurnNum 30 with renovated_turn 24 gives "6 mo", while a renovation in
            // the current turn gives an empty text.
            if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].renovated_turn > 0 &&
               gl.TurnNum - gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].renovated_turn > 0)
            {
                plane_detail_overlay.textRenovationValue.text =
                        gl.TurnNum -
                        gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].renovated_turn +
                        " mo";
            }
            else
            {
                plane_detail_overlay.textRenovationValue.text = string.Empty;
            }
        }


        // Engine levels 1 to 3 each have a name, and engine 0 with no coating reads none; coating
        // 1 is then appended after the engine name, or stands alone when the engine is 0.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].engine == 0 &&
           gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].coating == 0)
        {
            plane_detail_overlay.textUpgrade.text = lang_mgr.getString("none");
        }
        else if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].engine == 1)
        {
            plane_detail_overlay.textUpgrade.text = lang_mgr.getString("fuel_effi");
        }
        else if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].engine == 2)
        {
            plane_detail_overlay.textUpgrade.text = lang_mgr.getString("powered");
        }
        else if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].engine == 3)
        {
            plane_detail_overlay.textUpgrade.text = lang_mgr.getString("super");
        }

        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].coating == 1)
        {
            if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].engine == 0)
            {
                plane_detail_overlay.textUpgrade.text = lang_mgr.getString("coated");
            }
            else
            {
                plane_detail_overlay.textUpgrade.text +=
                        ", " + lang_mgr.getString("coated");
            }
        }

        // DistanceUnits 0 shows kilometers; any other value converts flight_range to miles first.
        if(gl.DistanceUnits == 0)
        {
            plane_detail_overlay.textRange.text =
                Currency.currency(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].flight_range).ToString() + "km";
        }
        else
        {
            plane_detail_overlay.textRange.text =
                Currency.currency(gl.Kilometers2Miles(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].flight_range)).ToString() + "mi";
        }

        plane_detail_overlay.textSpeed.text =
            "" + string.Format("{0:0.00}",gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].speed);
        plane_detail_overlay.textFuelEfficiency.text =
            "" + string.Format("{0:0.0}",gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].fuel_efficiency);
        plane_detail_overlay.textMaxPayload.text =
            "" + gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].max_payload;

        // Renovation is hidden while the plane is ordered or on sale, for cargo models, for leased
        // planes and when lifetime_left is exactly 0.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status > 0 ||
           gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status < 0 ||
           gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].classnum == 0 ||
           gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].value == 0 ||
           gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].lifetime_left == 0)
        {
            plane_detail_overlay.buttonRenovation.gameObject.SetActive(false);
        }
        else
        {
            plane_detail_overlay.buttonRenovation.gameObject.SetActive(true);
        }

        // Upgrade starts visible and each following check can only hide it, so any one of these
        // hides it: an order status other than 0, engine 3 together with coating 1, a leased
        // plane, or zero lifetime.
        plane_detail_overlay.buttonUpgrade.gameObject.SetActive(true);
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status == 0)
        {
            if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].engine == 3 &&
               gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].coating == 1)
            {
                plane_detail_overlay.buttonUpgrade.gameObject.SetActive(false);
            }
        }
        else
        {
            plane_detail_overlay.buttonUpgrade.gameObject.SetActive(false);
        }

        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].value == 0)
        {
            plane_detail_overlay.buttonUpgrade.gameObject.SetActive(false);
        }

        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].lifetime_left == 0)
        {
            plane_detail_overlay.buttonUpgrade.gameObject.SetActive(false);
        }

        // The label follows the plane's state: return for leased, withdraw for a plane on sale,
        // sell otherwise.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].value == 0)
        {
            buttonSell.transform.FindChild("Text").GetComponent<Text>().text =
                lang_mgr.getString("return_this_plane");
        }
        else if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status < 0)
        {
            buttonSell.transform.FindChild("Text").GetComponent<Text>().text =
                lang_mgr.getString("withdraw");
        }
        else
        {
            buttonSell.transform.FindChild("Text").GetComponent<Text>().text =
                lang_mgr.getString("sell_this_plane");
        }

        // Sell is hidden for ordered planes and for planes with order status 0 assigned to a
        // route, shown for planes on sale, and then hidden in every case while a new route is
        // being made.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status > 0)
        {
            buttonSell.gameObject.SetActive(false);
        }
        else if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].order_status == 0)
        {
            if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].route_idx > -1)
            {
                buttonSell.gameObject.SetActive(false);
            }
        }
        else
        {
            buttonSell.gameObject.SetActive(true);
        }

        if(gl.IsNewRoute)
        {
            buttonSell.gameObject.SetActive(false);
        }

        // The monthly cost is visible only for leased planes; its text is built from sell_price
        // with a K/mo suffix.
        if(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].value == 0)
        {
            plane_detail_overlay.textMonthlyCost.gameObject.SetActive(true);
        }
        else
        {
            plane_detail_overlay.textMonthlyCost.gameObject.SetActive(false);
        }

        plane_detail_overlay.textMonthlyCost.text =
                "$" + Currency.currency(gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].sell_price) + "K/mo";


        // Model dimensions use at most one decimal, e.g. 37.57 becomes "37.6m" and 40 becomes
        // "40m".
        plane_detail_overlay.textLengthValue.text = string.Format("{0:0.#}m",gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].length);
        plane_detail_overlay.textHeightValue.text = string.Format("{0:0.#}m",gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].height);
        plane_detail_overlay.textWingSpanValue.text = string.Format("{0:0.#}m",gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].wing_span);

    }

    /// <summary>
    /// Confirming message 64, the lease return prompt from SellThisPlane, starts the return.
    /// </summary>
    protected override void closeMessageYes()
    {
        base.closeMessageYes();

        if(gl.MessageIndex == 64)
        {
            request_idx = REQUEST.RETURN_LEASE;
            Response();
        }
    }

    /// <summary>
    /// Message 65 is the notice shown by Response after a lease return; closing it leaves the view
    /// through Back.
    /// </summary>
    protected override void ChangeViewByMessageClose()
    {
        base.ChangeViewByMessageClose();

        if(gl.MessageIndex == 65)
        {
            Back();
        }
    }

    /// <summary>
    /// Returns the leased plane by removing it from company 0's arrays and then refreshing the
    /// view.
    /// </summary>
    private void Response()
    {
        if(request_idx == REQUEST.RETURN_LEASE)
        {
            // The delayed notice is shown first; its close later triggers Back through
            // ChangeViewByMessageClose.
            showDelayMessageBox(1,
                                65, 1);

            // Closes the gap in the list order: every order above the removed plane's order drops
            // by one. This must run before the shift below overwrites
            // ItemOrder[SelectedPlaneIndex]. With orders [2,0,1] and index 1 removed, this gives
            // [1,0,0] and the shift then gives [1,0].
            for(int i = 0; i < gl.PlaneNum[0]; i++)
            {
                if(gl.ItemOrder[i] > gl.ItemOrder[gl.SelectedPlaneIndex])
                {
                    gl.ItemOrder[i]--;
                }
            }

            // Shifts each later plane and its order entry one slot down over the removed one; the
            // last slot is left as is and falls outside the count after the decrement.
            for(int i = gl.SelectedPlaneIndex;
                i < gl.PlaneNum[0] - 1; i++)
            {
                gl.CopyPlaneData(0, i, i + 1);
                gl.ItemOrder[i] = gl.ItemOrder[i + 1];
            }

            gl.PlaneNum[0]--;
            gl.OrderMaxNum--;

            // Keeps the list position inside the reduced range by wrapping it to 0.
            if(gl.ItemOrderIndex >= gl.OrderMaxNum)
            {
                gl.ItemOrderIndex = 0;
            }

            // Picks a plane for the current list position again before redrawing, since the old
            // index now points at another plane or past the end.
            GetPlaneIndex();
            UpdateView();
        }
    }
}
