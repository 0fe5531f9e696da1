// Buying, seats, upgrades, leasing, the fleet screens, selling, returning, renovating,
// played through the player from a new game.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlaneTests
{
    // Buys a model from the buy screen's card (after picking its maker's button) with default seats.
    static void Buy(Player.Game game, int model, int more = 0, int maker = 0)
    {
        // A maker above zero first presses that maker's entry in the company list and waits thirty
        // frames for the model list to change; skipped steps stay in the script as empty strings.
        // The seat screen is tapped through only when PlaneInfo[model].classnum is above zero, so
        // a model without classes goes straight to upgrades.
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", maker > 0 ? "press rectTrCompanyScrollLayer/" + maker : "", maker > 0 ? "frame 30" : "",
            "press rectTrModelScrollLayer/" + model + "/front_view/buttonFrontCost", "tap BuyPlaneOverlay.buttonNext",
            SceneLoader.gl.PlaneInfo[model].classnum > 0 ? "tap SeatConfiguration.OnNext" : "", "tap UpgradePlane.OnNext");
        // Each plus adds one plane, so more = 3 orders four.
        for (int i = 0; i < more; i++) game.Run("tap ConfirmBuyPlane.OnQuantityPlus");
        Boot.Play(game, "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
    }

    /// <summary>
    /// Every live instance of T, in the order FindObjectsOfType returns them.
    /// </summary>
    static T[] All<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    /// <summary>
    /// Reads one Text field from the first T found; the tests call it only while one such screen is
    /// open.
    /// </summary>
    static string Text<T>(System.Func<T, Text> f) where T : Object => f(Object.FindObjectOfType<T>()).text;

    // At purchase: model, upgrades and quantity; cash falls by price and upgrades.
    [Fact]
    public void BuyPlaneOrdersUpgradedPlanes()
    {
        var (game, gl) = Boot.NewGame();
        // Button 11 opens the buy screen, and card 2 of the model list is the B707-320.
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "press rectTrModelScrollLayer/2/front_view/buttonFrontCost");
        Assert.Equal("B707-320", Text<BuyPlaneOverlay>(o => o.textPlaneName));
        Boot.Play(game, "tap BuyPlaneOverlay.buttonNext", "tap SeatConfiguration.OnNext", "tap UpgradePlane.OnSelectItem 2", "tap UpgradePlane.OnSelectItem 3");
        // Items 2 and 3 bring the per-plane total to 67,825K.
        Assert.Equal("$67,825K", Text<UpgradePlane>(u => u.textTotalCreditValue));
        Boot.Play(game, "tap UpgradePlane.OnNext", "tap ConfirmBuyPlane.OnQuantityPlus", "tap ConfirmBuyPlane.OnOrderNormal");
        Assert.Equal(25, gl.MessageIndex);
        // A new game starts with 300,000K; two planes at 67,825K leave 300,000 - 135,650 =
        // 164,350.
        Assert.Equal(300000 - 2 * 67825, gl.CompanyCash[0]);
        Assert.Equal(2, gl.PlaneNum[0]);
        var p = gl.Plane[0][1];
        // The second ordered plane carries the chosen model and upgrades, and the order_status 3
        // that the fleet list shows as Ordered.
        Assert.Equal((2, 3, 67825, 3, 1, 8880), (p.model, p.order_status, p.value, p.engine, p.coating, p.flight_range));
        Assert.Null(Object.FindObjectOfType<UpgradePlane>());
        Assert.Empty(Engine.Errors);
    }

    // The class split and the seat detail go into the ordered plane and are kept for the model.
    [Fact]
    public void SeatConfigurationGoesIntoThePlane()
    {
        var (game, gl) = Boot.NewGame();
        // Setting sliderFirst to 0.2 and firing the slider handler for index 0 resplits the cabin;
        // seat detail 2 is first class, as its title shows.
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "press rectTrModelScrollLayer/2/front_view/buttonFrontCost", "tap BuyPlaneOverlay.buttonNext",
            "set SeatConfiguration.sliderFirst 0.2", "tap SeatConfiguration.OnChangeSlider 0", "tap SeatConfiguration.OnSeatDetail 2");
        Assert.Equal("First", Text<SeatDetail>(d => d.textClass));
        int pitch = gl.BuyPlanePitch[2];
        Boot.Play(game, "hold buttonPitchPlus", "tap SeatDetail.OnConfirm");   // a finger on plus: one step
        Assert.Equal(pitch + 1, gl.BuyPlanePitch[2]);
        var seats = gl.BuyPlaneSeatNum.ToArray();
        // The seat text starts with the count followed by "(", so only that prefix is compared.
        Assert.Equal(seats[2] + "(", Text<SeatConfiguration>(s => s.textSeatNum[2]).Substring(0, seats[2].ToString().Length + 1));
        Assert.NotEqual(3, seats[2]);  // the default split gives first class 3 seats
        Boot.Play(game, "tap SeatConfiguration.OnNext", "tap UpgradePlane.OnNext", "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
        Assert.Equal(seats, gl.Plane[0][0].seat_num);
        // Buy moves no slider, so a matching seat_num on the second plane can only come from the
        // stored split.
        Buy(game, 2);  // the model's last configuration is offered again
        Assert.Equal(seats, gl.Plane[0][1].seat_num);
        Assert.Empty(Engine.Errors);
    }

    // Leasing needs an owned fleet (leased planes stay under 30%); the down payment is 15%.
    [Fact]
    public void LeasePlaneWithinTheLeaseLimit()
    {
        var (game, gl) = Boot.NewGame();
        // Button 12 opens the lease screen; with no owned plane the lease is refused with message
        // 104.
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 12", "press rectTrScrollLayer/0/front_view/buttonFrontLease");
        Assert.Equal(104, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap LeasePlane.OnClose");
        Buy(game, 0, 3);
        long cash = gl.CompanyCash[0];
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 12", "press rectTrScrollLayer/0/front_view/buttonFrontLease", "tap SeatConfiguration.OnNext");
        Assert.Equal("Lease Order", Text<ConfirmBuyPlane>(c => c.textTitle));
        // With four owned, one leased plane is 1 of 5 = 20%, but a second would make 2 of 6 = 33%,
        // over the limit. So the plus brings message 104, and the fleet later counts five.
        game.Run("tap ConfirmBuyPlane.OnQuantityPlus");
        Assert.Equal(104, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap ConfirmBuyPlane.OnOrderNormal");
        // 6,750 is 15% of 45,000; the leased plane carries value 0 and the same order_status 3 as
        // a bought order.
        Assert.Equal(cash - 6750, gl.CompanyCash[0]);
        Assert.Equal(5, gl.PlaneNum[0]);
        Assert.Equal((0, 3, 587), (gl.Plane[0][4].value, gl.Plane[0][4].order_status, gl.Plane[0][4].sell_price));
        Assert.Empty(Engine.Errors);
    }

    // The fleet by model (passenger and cargo tabs), a model's planes, sorting, a plane's detail.
    [Fact]
    public void FleetListsAndDetail()
    {
        var (game, gl) = Boot.NewGame();
        // Model 136 sits under maker 10 in the company list, hence the maker argument.
        Buy(game, 136, 0, 10);  // an AN-12 freighter
        Buy(game, 0, 1);
        game.Run("tap MainButtonManager.OnTouchButton 5");
        // The two B707-120 on order show in the order column, while the total stays 0 until
        // delivery.
        Assert.Equal(("B707-120", "0", "2"), (Text<PlaneListUnit>(u => u.textModel), Text<PlaneListUnit>(u => u.textTotal), Text<PlaneListUnit>(u => u.textOrder)));
        game.Run("tap PlaneList.Cargo");
        Assert.Equal("AN-12", Text<PlaneListUnit>(u => u.textModel));
        // The sort item is tapped twice; both ordered B707-120 rows must still be listed
        // afterwards.
        Boot.Play(game, "tap PlaneList.Passenger", "press scroll_content_0", "tap PlaneListDetail.SortItem 2", "tap PlaneListDetail.SortItem 2");
        Assert.Equal(2, All<PlaneListDetailUnit>().Count(u => u.textModel.text == "B707-120" && u.textRoute.text == "Ordered"));
        game.Run("press scroll_content_1");
        Assert.Equal(("B707-120", "Ordered"), (Text<PlaneDetail>(d => d.textName), Text<PlaneDetail>(d => d.textRoute)));
        Assert.False(Object.FindObjectOfType<PlaneDetail>().buttonSell.gameObject.activeSelf);
        Boot.Play(game, "tap PlaneDetail.Back", "tap PlaneListDetail.Back", "tap PlaneList.DetailAll");
        Assert.Equal(2, All<PlaneListDetailUnit>().Length);
        Boot.Play(game, "tap PlaneListDetail.Close");
        Assert.Null(Object.FindObjectOfType<PlaneListDetail>());
        Assert.Empty(Engine.Errors);
    }

    // Ordered planes arrive after three months; a leased plane goes back (64),
    // a plane sells for 60% of its value (45), with the option every unused plane no younger.
    [Fact]
    public void DeliveredPlanesSellAndReturn()
    {
        var (game, gl) = Boot.NewGame();
        Buy(game, 0, 3);
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 12", "press rectTrScrollLayer/0/front_view/buttonFrontLease", "tap SeatConfiguration.OnNext",
            "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
        // Three turn ends deliver both the bought and the leased orders, so order_status is 0 for
        // all five.
        Boot.EndTurns(game, 3);
        Assert.All(gl.Plane[0].Take(5), p => Assert.Equal(0, p.order_status));
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 5");
        Assert.Equal(("5", "1"), (Text<PlaneListUnit>(u => u.textTotal), Text<PlaneListUnit>(u => u.textLease)));
        // The model row, then its fifth plane, the leased one, whose sell button is labelled for
        // returning it.
        Boot.Play(game, "press scroll_content_0", "press scroll_content_4");
        Assert.Equal("Return This Plane", Object.FindObjectOfType<PlaneDetail>().buttonSell.GetComponentInChildren<Text>().text);
        Boot.Play(game, "tap PlaneDetail.SellThisPlane", "tap MessageMgr.buttonOk");
        // Confirming the return ends at message 65, and the plane list stays open with four
        // planes.
        Assert.Equal(65, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonMessage");
        Assert.Equal(4, gl.PlaneNum[0]);
        Assert.NotNull(Object.FindObjectOfType<PlaneListDetail>());
        long cash = gl.CompanyCash[0], value = gl.Plane[0][0].value;
        Boot.Play(game, "press scroll_content_0", "tap PlaneDetail.SellThisPlane");
        // The sell-now price is (int)(value * 0.6), formatted by Currency.currency with a K
        // suffix: a value of 50,000 would show 30,000K.
        Assert.Equal(Currency.currency((int)(value * 0.6)) + "K", Text<SellPlane>(s => s.textSellNowCost));
        // OK without the option sells this plane alone.
        Boot.Play(game, "tap SellPlane.SellNow", "tap SellPlane.SellNowOptionOK");
        Assert.Equal(45, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonMessage");
        Assert.Equal((3, cash + (int)(value * 0.6f)), (gl.PlaneNum[0], gl.CompanyCash[0]));
        // With SellNowOptionSelect the remaining three planes go at once. The expected cash takes
        // 60% of three times the first plane's value, so all three share that value.
        Boot.Play(game, "press scroll_content_0", "tap PlaneDetail.SellThisPlane", "tap SellPlane.SellNow", "tap SellPlane.SellNowOptionSelect",
            "tap SellPlane.SellNowOptionOK", "tap MessageMgr.buttonMessage");
        Assert.Equal((0, cash + (int)(value * 0.6f) + (int)(3 * value * 0.6f)), (gl.PlaneNum[0], gl.CompanyCash[0]));
        Assert.Empty(Engine.Errors);
    }

    // An owned plane's engine upgrade (21), its renovation (38); renovating a model
    // or all finds no plane below the standard (120) until planes are worn, then renovates those only.
    [Fact]
    public void UpgradeAndRenovateOwnedPlanes()
    {
        var (game, gl) = Boot.NewGame();
        Buy(game, 0, 2);
        Boot.EndTurns(game, 3);
        long cash = gl.CompanyCash[0];
        // The first press opens the model's planes and the second its first plane. Upgrade item 0
        // is the fuel-efficient engine, costing 4,500 and changing flight_range to 5,720.
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 5", "press scroll_content_0", "press scroll_content_0", "tap PlaneDetailOverlay.Upgrade",
            "tap UpgradePlane.OnSelectItem 0", "tap UpgradePlane.OnNext", "tap MessageMgr.buttonOk", "tap MessageMgr.buttonMessage");
        // SelectedPlaneIndex is set by opening the plane, which is how p finds the upgraded one.
        var p = gl.Plane[0][gl.SelectedPlaneIndex];
        Assert.Equal((1, 5720, cash - 4500), (p.engine, p.flight_range, gl.CompanyCash[0]));
        Assert.Equal("Fuel-Efficient Engine", Text<PlaneDetailOverlay>(o => o.textUpgrade));
        Boot.Play(game, "tap PlaneDetailOverlay.Renovation", "tap SeatConfiguration.OnNext");
        Assert.Equal(38, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonOk", "tap MessageMgr.buttonMessage");
        // Renovation costs 1,874 and records turn 3, the turn reached after three turn ends, in
        // renovated_turn.
        Assert.Equal((cash - 4500 - 1874, 3), (gl.CompanyCash[0], p.renovated_turn));
        // RenovationAll from a model's list asks first, and Minus lowers the standard, shown as
        // 55%.
        Boot.Play(game, "tap PlaneDetail.Back", "tap PlaneListDetail.RenovationAll", "tap MessageMgr.buttonOk", "tap SetRenovation.Minus");
        Assert.Equal("55%", Text<SetRenovation>(r => r.textRenovation));
        // No plane falls below even that standard, so OK only brings message 120.
        Boot.Play(game, "tap SetRenovation.OK");
        Assert.Equal(120, gl.MessageIndex);
        game.Run("tap MessageMgr.buttonMessage");
        gl.Plane[0][1].satisfaction = gl.Plane[0][2].satisfaction = 500;  // what some 170 months of wear do
        cash = gl.CompanyCash[0];
        // At the default standard the two worn planes qualify; they go through the seat screen and
        // cost 1,874 each.
        Boot.Play(game, "tap PlaneListDetail.RenovationAll", "tap MessageMgr.buttonOk", "tap SetRenovation.OK", "tap SeatConfiguration.OnNext", "tap MessageMgr.buttonOk");
        Assert.Equal(163, gl.MessageIndex);
        Assert.Equal(cash - 2 * 1874, gl.CompanyCash[0]);
        Assert.True(gl.Plane[0][1].satisfaction > 900 && gl.Plane[0][2].satisfaction > 900 && p.value == 50622);
        p.satisfaction = 500;  // and renovating all planes
        // From the list of all planes the same flow asks with message 121, and only p, just worn,
        // is charged when Ok is tapped.
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap PlaneListDetail.Back", "tap PlaneList.DetailAll", "tap PlaneListDetail.RenovationAll",
            "tap MessageMgr.buttonOk", "tap SetRenovation.OK");
        Assert.Equal(121, gl.MessageIndex);
        cash = gl.CompanyCash[0];
        game.Run("tap MessageMgr.buttonOk");
        Assert.Equal(cash - 1874, gl.CompanyCash[0]);
        Assert.True(p.satisfaction > 900);
        Assert.Empty(Engine.Errors);
    }

    // The order checks: cash for the quantity (44), credit for an urgent order (63, then 58 opens
    // the credit shop), cash for the model itself (44).
    [Fact]
    public void OrdersNeedCashAndCredit()
    {
        var (game, gl) = Boot.NewGame();
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "press rectTrModelScrollLayer/0/front_view/buttonFrontCost", "tap BuyPlaneOverlay.buttonNext",
            "tap SeatConfiguration.OnNext", "tap UpgradePlane.OnNext");
        // Nine plus taps make ten planes, more than the cash covers, so message 44 comes up and
        // nothing is ordered.
        for (int i = 0; i < 9; i++) game.Run("tap ConfirmBuyPlane.OnQuantityPlus");
        game.Run("tap ConfirmBuyPlane.OnOrderNormal");
        Assert.Equal((44, 0), (gl.MessageIndex, gl.PlaneNum[0]));
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap ConfirmBuyPlane.OnOrderUrgent");
        Assert.Equal(44, gl.MessageIndex);
        // Back at one plane, the urgent order asks for credit with message 63; its Ok leads to
        // message 58, whose Ok opens the InApp shop.
        for (int i = 0; i < 9; i++) game.Run("tap ConfirmBuyPlane.OnQuantityMinus");
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap ConfirmBuyPlane.OnOrderUrgent");
        Assert.Equal(63, gl.MessageIndex);
        game.Run("tap MessageMgr.buttonOk");
        Assert.Equal(58, gl.MessageIndex);
        game.Run("tap MessageMgr.buttonOk");
        Assert.NotNull(Object.FindObjectOfType<InApp>());
        // Closing each screen back out leaves no plane and the starting 300,000.
        Boot.Play(game, "tap InApp.OnClose", "tap ConfirmBuyPlane.OnClose", "tap UpgradePlane.OnClose", "tap MessageMgr.buttonOk");
        Assert.Equal((0, 300000L), (gl.PlaneNum[0], gl.CompanyCash[0]));
        // Six planes leave too little cash for a seventh, so the buy overlay's Next stops at
        // message 44 before the seat screen opens.
        Buy(game, 0, 5);
        game.Run("tap MainButtonManager.OnTouchButton 11");
        Boot.Play(game, "press rectTrModelScrollLayer/0/front_view/buttonFrontCost", "tap BuyPlaneOverlay.buttonNext");
        Assert.Equal(44, gl.MessageIndex);
        Assert.Null(Object.FindObjectOfType<SeatConfiguration>());
        Assert.Empty(Engine.Errors);
    }
}
