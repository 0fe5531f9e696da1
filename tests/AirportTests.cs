// The airport view (from the map, a route's planning and the lists), slots,
// counters/offices/tanks, warehouses/depots/lounges, hotels/limousines/travel agencies, buying,
// upgrading (the level rises at the turn-over the code sets), managing and selling an airport.
using UnityEngine;
using Xunit;

/// <summary>
/// Every test drives the game only through typed player commands (tap, hold, set, press, frame) via
/// Boot.Play or game.Run, then checks the shared Global state and the printed screen text. Each
/// test builds its own game and ends by asserting Engine.Errors is empty, so an error logged at any
/// step fails it.
/// </summary>
public class AirportTests
{
    /// <summary>
    /// These are indexes into gl.City and gl.AirportInfo, passed as the city argument of
    /// TouchCitySymbol.
    /// </summary>
    const int Seoul = 0, Boston = 414, Whitehorse = 464, Montreal = 457;  // Montreal: the default hub

    /// <summary>
    /// Selects the city's symbol, then taps the airport button with argument 0. It returns the
    /// printed text so callers can join it with game.Show(). For a city without an airport the
    /// second tap opens nothing, as RefusedWithoutCashOrAirport checks.
    /// </summary>
    static string Open(Player.Game game, int city) =>
        Boot.Play(game, "tap PlanetManager.TouchCitySymbol " + city, "tap PlanetManager.OnTouchAirport 0");

    // A free-play game started with 1,000,000K and every city on the map (the hub is then city 478).
    static (Player.Game, Global) RichGame()
    {
        // Boot.Game is used instead of NewGame because the setup screens must be changed before
        // the game starts.
        var (game, gl) = Boot.Game();
        // The play mode is stepped by holding its plus button, then applied with updateMode.
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame",
            "hold buttonPlusPlayMode", "tap GameSetting.updateMode");
        // Seven holds of the money plus button raise the starting money. The assertion after setup
        // pins the result, so a change in step size or count fails here rather than deep inside a
        // later test.
        for (int i = 0; i < 7; i++) game.Run("hold buttonPlusMoney");
        // SelectAll puts every city on the map, where NewGame's SelectNum 0 does not; that is what
        // makes Whitehorse available and moves the hub.
        Boot.Play(game, "tap GameSetting.updateMoney", "tap GameSetting.OnNext", "tap SceneManager.OnNextByGameSetting",
            "tap SelectBackgroundCities.SelectAll", "tap SceneManager.OnNextBySelectBackgroundCities", "tap SelectMainHub.OnNext",
            "set RegisterCompany.inputCompanyName MyAir", "tap RegisterCompany.OnInputCompanyName", "tap RegisterCompany.OnSelectCompanyLogo",
            "tap SelectCompanyLogo.OnSelectLogo 5", "tap RegisterCompany.OnNext", "tap Tutorial.Skip", "tap MessageMgr.buttonOk");
        // This is the precondition for the cash sums in AirportBoughtManagedUpgradedAndSold, which
        // all start from 1,000,000.
        Assert.Equal(1000000, gl.CompanyCash[0]);
        return (game, gl);
    }

    // A touched city's airport opens over the map and Back returns to it.
    [Fact]
    public void AirportViewOpensAndCloses()
    {
        var (game, gl) = Boot.NewGame();
        // Show is appended to the tap's output, so both the printed reply and the current screen
        // are searched.
        string shown = Open(game, Seoul) + game.Show();
        Assert.True(gl.IsAirportView);
        Assert.Equal(Seoul, gl.SelectedCityforAirport);
        Assert.Contains("textAirportName: \"Incheon International Airport(ICN)\"", shown);
        Assert.Contains("textCity: \"Seoul, South Korea\"", shown);
        Assert.Contains("textOwner: \"National\"", shown);
        Assert.DoesNotContain("Open a route", shown);
        // The map's main object manager is absent while the airport view is up; the check after
        // Back confirms it comes back.
        Assert.False(Object.FindObjectOfType<GameMainObjectManager>());
        game.Run("tap AirportUIManager.Back");
        Assert.False(gl.IsAirportView);
        Assert.True(Object.FindObjectOfType<GameMainObjectManager>());
        Assert.False(Object.FindObjectOfType<AirportUIManager>());
        Assert.Empty(Engine.Errors);
    }

    // Slots with the counter/office/warehouse options (kept in PlayerPrefs), then more
    // counters and a fuel tank, a maintenance depot and a lounge.
    [Fact]
    public void SlotsAndFacilities()
    {
        var (game, gl) = Boot.NewGame();
        Open(game, Seoul);
        // With no slot owned, the counter button is disabled; owning a slot is what opens the
        // facilities.
        Assert.Contains("buttonCounter [button] (disabled)", game.Show());
        // Two holds ask for two slots, and updateSubRequest 2 picks the option that is stored as
        // SLOT_SUB_CARGO = 1. The granted request also brings one counter, one office and one
        // warehouse.
        Boot.Play(game, "tap AirportUIManager.Slot", "hold buttonPlus", "hold buttonPlus", "tap SlotManager.updateSubRequest 2", "tap SlotManager.RequestSlot");
        var ua = gl.UserAirport[0, Seoul];
        Assert.Equal((2, 1, 1, 1), (ua.owned_slot, ua.counter, ua.office, ua.warehouse));
        Assert.Equal(1, PlayerPrefs.GetInt("SLOT_SUB_CARGO"));
        // used_slot lives on the airport's shared info and rises by the slots this airline now
        // holds.
        Assert.Equal(2, gl.AirportInfo[Seoul].used_slot);
        // Two more counters make 1 + 2 = 3. BuildSub toggles a single facility, so the depot and
        // the lounge are each built once.
        Boot.Play(game, "tap AirportUIManager.RequestSub buttonCounter", "hold buttonPlus", "hold buttonPlus", "tap RequestSubManager.RequestSub",
            "tap AirportUIManager.RequestSub buttonTank", "hold buttonPlus", "tap RequestSubManager.RequestSub",
            "tap AirportUIManager.BuildSub buttonMaintenance", "tap BuildSubManager.Build", "tap AirportUIManager.BuildSub buttonLounge", "tap BuildSubManager.Build");
        ua = gl.UserAirport[0, Seoul];
        Assert.Equal((3, 1, 1, 1), (ua.counter, ua.fuel_tank, ua.mnt_depot, ua.lounge));
        Assert.Contains("textCounterNum: \"3\"", game.Show());
        Boot.Play(game, "tap AirportUIManager.BuildSub buttonLounge", "tap BuildSubManager.Build");  // a built one is removed
        Assert.Equal(0, gl.UserAirport[0, Seoul].lounge);
        Assert.Empty(Engine.Errors);
    }

    // A hotel is bought at the city's price (message 30) and sold for 90% (message 105).
    [Fact]
    public void HotelBoughtAndSold()
    {
        var (game, gl) = Boot.NewGame();
        Open(game, Seoul);
        // A slot is taken first, since without one the airport's other options are unavailable.
        Boot.Play(game, "tap AirportUIManager.Slot", "hold buttonPlus", "tap SlotManager.RequestSlot", "tap AirportUIManager.SubBusiness", "tap SubBusinessManager.SetHotel");
        // Price and cash are read before confirming, so the later sums are exact.
        int price = gl.City[Seoul].hotel_price;
        long cash = gl.CompanyCash[0];
        Assert.Contains($"${price:N0}K", game.Show());
        // buttonOk accepts the offer and buttonMessage dismisses the reply that follows.
        Boot.Play(game, "tap MessageMgr.buttonOk", "tap MessageMgr.buttonMessage");
        Assert.Equal(1, gl.UserAirport[0, Seoul].hotel);
        Assert.Equal(cash - price, gl.CompanyCash[0]);
        // A second SetHotel on a hotel already owned offers to sell it.
        game.Run("tap SubBusinessManager.SetHotel");
        Assert.Equal(105, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonOk", "tap MessageMgr.buttonMessage", "tap SubBusinessManager.Close");
        Assert.Equal(0, gl.UserAirport[0, Seoul].hotel);
        // The refund is 90% of the price, with the fraction dropped by the (int) cast.
        Assert.Equal(cash - price + (int)(price * 0.9f), gl.CompanyCash[0]);
        Assert.Empty(Engine.Errors);
    }

    // An airport (and the player's own airport list): buy, rename, set fees, upgrade - the
    // level rises at the third turn-over - and sell for 90%.
    [Fact]
    public void AirportBoughtManagedUpgradedAndSold()
    {
        // RichGame is needed because this purchase costs 614,400K, and a default game is refused a
        // purchase for lack of cash.
        var (game, gl) = RichGame();
        Open(game, Whitehorse);
        Boot.Play(game, "tap AirportUIManager.BuyAirport", "tap BuyAirportManager.BuyAirport");
        Assert.Equal(124, gl.MessageIndex);
        game.Run("tap MessageMgr.buttonOk");
        Assert.Equal(1, gl.AirportInfo[Whitehorse].own);
        Assert.Equal(1000000 - 614400, gl.CompanyCash[0]);
        Assert.Contains("textOwner: \"MyAir\"", game.Show());

        // The two holds of buttonsPlusMinus1 change the airport's slot cost, which is later read
        // back as 4.
        Boot.Play(game, "tap AirportUIManager.AirportManagement", "hold buttonsPlusMinus1", "hold buttonsPlusMinus1", "tap AirportManagement.SetAirportName",
            "set AirportManagement.inputAirportName Yuk", "tap AirportManagement.Ok");
        Assert.Equal(201, gl.MessageIndex);  // a name under 4 letters
        Boot.Play(game, "tap MessageMgr.buttonMessage", "set AirportManagement.inputAirportName Yukon Gate", "set AirportManagement.inputAirportCode YK",
            "tap AirportManagement.Ok");
        Assert.Equal(203, gl.MessageIndex);  // a code not of 3
        // With a valid name and code, Ok succeeds. Close then raises one more message, which
        // buttonMessage dismisses.
        Boot.Play(game, "tap MessageMgr.buttonMessage", "set AirportManagement.inputAirportCode YKG", "tap AirportManagement.Ok",
            "tap MessageMgr.buttonMessage", "tap AirportManagement.Close", "tap MessageMgr.buttonMessage");
        Assert.Equal(("Yukon Gate", "YKG", 4), (gl.AirportInfo[Whitehorse].name, gl.AirportInfo[Whitehorse].code, gl.AirportInfo[Whitehorse].slot_cost));

        // On an airport the player owns, the same BuyAirport button leads to the upgrade screen.
        // The upgrade's 300,000K is paid at once, although the level rises later.
        Boot.Play(game, "tap AirportUIManager.BuyAirport", "tap UpgradeAirportManager.UpgradeAirport", "tap MessageMgr.buttonOk");
        Assert.Equal(116, gl.MessageIndex);
        Assert.Equal(1000000 - 614400 - 300000, gl.CompanyCash[0]);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap AirportUIManager.Back", "tap MainButtonManager.OnTouchButton 3");
        // The list shows the stored level plus one (stored 0 appears as 1) and marks the pending
        // upgrade with (UP).
        Assert.Contains("textLevel: \"1 (UP)\"", game.Show());
        Boot.Play(game, "tap UserAirportList.CloseUserAirportList");
        // The level is checked before each turn ends, so it must still be 0 after the first and
        // second turn-overs; it reaches 1 only after the third.
        for (int turn = 1; turn <= 3; turn++)
        {
            Assert.Equal(0, gl.AirportInfo[Whitehorse].level);
            Boot.EndTurns(game, 1);
        }
        Assert.Equal((1, 400), (gl.AirportInfo[Whitehorse].level, gl.AirportInfo[Whitehorse].total_slot));

        // Opening the airport from the player's own list selects it exactly as a tap on the map
        // does.
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 3", "tap UserAirportList.SelectUnit scroll_content_0");
        Assert.Equal(Whitehorse, gl.SelectedCityforAirport);
        long cash = gl.CompanyCash[0];
        Boot.Play(game, "tap AirportUIManager.AirportManagement", "tap AirportManagement.SellAirport", "tap MessageMgr.buttonOk", "tap MessageMgr.buttonMessage");
        Assert.Equal(0, gl.AirportInfo[Whitehorse].own);
        // The expected sale price is 600,000 plus (busi_level * 2 + tour_level) * 400 plus the
        // 300,000 upgrade, times 0.9 and truncated. For example, levels 3 and 2 give (6 + 2) * 400
        // = 3,200, a total of 903,200, so about 812,880 is paid back.
        Assert.Equal(cash + (int)((600000 + (int)(gl.City[Whitehorse].busi_level * 2 + gl.City[Whitehorse].tour_level) * 400 + 300000) * 0.9f), gl.CompanyCash[0]);
        // A completed sale also closes the management screen.
        Assert.False(Object.FindObjectOfType<AirportManagement>());
        Assert.Empty(Engine.Errors);
    }

    // The airport list sorts and opens an airport; the airport's company list.
    [Fact]
    public void AirportListAndCompanyList()
    {
        var (game, gl) = Boot.NewGame();
        Open(game, Seoul);
        // Holding a slot is what puts this airline in the airport's company list.
        Boot.Play(game, "tap AirportUIManager.Slot", "hold buttonPlus", "tap SlotManager.RequestSlot", "tap AirportUIManager.CompanyList");
        Assert.Contains("textCompany: \"MyAir\"", game.Show());
        Boot.Play(game, "tap CompanyList.CloseCompanyList", "tap AirportUIManager.Back", "tap MainButtonManager.OnTouchButton 2", "tap AirportList.SortUnit buttonSorts2");
        string shown = game.Show();
        Assert.True(shown.IndexOf("textCity: \"Montreal\"") < shown.IndexOf("textCity: \"Seoul\""));  // 50 hub slots before 1
        // scroll_content_1 is the second row, which the sort order checked above makes Seoul.
        Boot.Play(game, "tap AirportList.SelectUnit scroll_content_1");
        Assert.True(gl.IsAirportView);
        Assert.Equal(Seoul, gl.SelectedCityforAirport);
        Boot.Play(game, "tap AirportUIManager.Back", "tap AirportList.CloseAirportList");
        Assert.False(Object.FindObjectOfType<AirportList>());
        Assert.True(Object.FindObjectOfType<GameMainObjectManager>());
        Assert.Empty(Engine.Errors);
    }

    // Refusals: buying without the cash (message 44), an airport-less city (nothing opens).
    [Fact]
    public void RefusedWithoutCashOrAirport()
    {
        var (game, gl) = Boot.NewGame();
        Open(game, Seoul);
        // The buy screen opens even without enough cash; only its buy button is disabled.
        game.Run("tap AirportUIManager.BuyAirport");
        Assert.Contains("BuyAirportManager.buttonBuy is disabled", game.Run("tap BuyAirportManager.buttonBuy"));
        // Calling the handler directly still runs and answers with the refusal, leaving ownership
        // unchanged.
        string shown = game.Run("tap BuyAirportManager.BuyAirport") + game.Show();
        Assert.Equal(44, gl.MessageIndex);
        Assert.Contains("You don't have enough cash.", shown);
        Assert.Equal(0, gl.AirportInfo[Seoul].own);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap BuyAirportManager.Close", "tap AirportUIManager.Back");
        // The airport-less city is the first entry whose level is negative. FindIndex gives -1 if
        // there is none, which would make Open tap city -1.
        int none = System.Array.FindIndex(gl.AirportInfo, a => a.level < 0);
        Open(game, none);
        Assert.False(gl.IsAirportView);
        Assert.False(Object.FindObjectOfType<AirportUIManager>());
        Assert.Empty(Engine.Errors);
    }

    // Refusal: a warehouse a cargo route uses cannot be removed (message 59). The route is made
    // through the airports opened from the route's planning screen.
    [Fact]
    public void WarehouseInUseStays()
    {
        var (game, gl) = Boot.NewGame();
        // A plane is ordered first so the route's planning has a plane to assign. frame 30 lets
        // thirty frames pass before the model row is pressed.
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "press rectTrCompanyScrollLayer/10", "frame 30",
            "press rectTrModelScrollLayer/136/front_view/buttonFrontCost", "tap BuyPlaneOverlay.buttonNext", "tap UpgradePlane.OnNext",
            "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
        Boot.EndTurns(game, 3);
        // Montreal then Boston picks the route's two ends. AirportFromMakeRoute 1 opens Boston,
        // where MaxSlot takes the most slots under option 2, the option that grants a warehouse.
        // AirportFromMakeRoute 0 opens the hub so its cargo facility can be built.
        Boot.Play(game, "tap PlanetManager.TouchCitySymbol " + Montreal, "tap PlanetManager.TouchCitySymbol " + Boston, "tap PlanetManager.OnTouchReadyToMakeRoute 1",
            "tap MakeRoute.AirportFromMakeRoute 1", "tap AirportUIManager.Slot", "tap SlotManager.updateSubRequest 2", "tap SlotManager.MaxSlot",
            "tap SlotManager.RequestSlot", "tap AirportUIManager.Back", "tap MakeRoute.AirportFromMakeRoute 0", "tap AirportUIManager.BuildSub buttonCargo",
            "tap BuildSubManager.Build", "tap AirportUIManager.Back");
        // Back from an airport opened during planning returns to the route's planning screen, not
        // to the map.
        Assert.True(Object.FindObjectOfType<MakeRoute>());
        // ButtonCheck on the first plane row assigns that plane. After the two messages, frame 60
        // lets frames pass before BackForRouteOpen leaves the airport view shown with the new
        // route.
        Boot.Play(game, "tap MakeRoute.OpenRoute", "press scroll_content_0/ButtonCheck", "tap SelectPlanes.Next", "tap ScheduleFare.Next",
            "tap MessageMgr.buttonMessage", "tap MessageMgr.buttonOk", "frame 60", "tap AirportUIManager.BackForRouteOpen");
        // The player's first route must have classify 1, which is the route the warehouse refusal
        // below depends on.
        Assert.Equal(1, gl.Route[0][0].classify);
        Open(game, Boston);
        // Build on a warehouse already built would normally remove it, as the lounge is removed in
        // SlotsAndFacilities; here the route blocks that.
        string shown = Boot.Play(game, "tap AirportUIManager.BuildSub buttonCargo", "tap BuildSubManager.Build") + game.Show();
        Assert.Equal(59, gl.MessageIndex);
        Assert.Contains("A cargo route uses this warehouse", shown);
        Assert.Equal(1, gl.UserAirport[0, Boston].warehouse);
        Assert.Empty(Engine.Errors);
    }
}
