// Opening routes (direct, stop-over, cargo), their planes, schedule and fares, service,
// the route list and route screen, closing a route, and the competitors on a city pair, played
// through the player from a new game.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RouteTests
{
    const int Montreal = 457, Toronto = 455, NewYork = 403, Miami = 409, Philadelphia = 418, Frankfurt = 174, Bangkok = 65;

    // Orders planes of a model from its family's tab, default seats, normal order.
    static void Buy(Player.Game game, int model, int more = 0)
    {
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "tap BuyPlane.OnSelectFamily PanelFrame/" + SceneLoader.gl.PlaneInfo[model].family, "frame 30",
            "press rectTrModelScrollLayer/" + model + "/front_view/buttonFrontCost", "tap BuyPlane.OnSelectModel",
            SceneLoader.gl.PlaneInfo[model].classnum > 0 ? "tap SeatConfiguration.OnNext" : "", "tap UpgradePlane.OnNext");
        for (int i = 0; i < more; i++) game.Run("tap ConfirmBuyPlane.OnQuantityPlus");
        Boot.Play(game, "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
    }

    static string Pick(params int[] cities) =>
        string.Join("\n", cities.Select(c => c < 0 ? "tap PlanetManager.OnTouchStopOver" : "tap PlanetManager.TouchCitySymbol " + c));

    static string Play(Player.Game game, params string[] lines) => Boot.Play(game, string.Join("\n", lines).Split('\n'));

    // A stop-over route picked on the map: the map turns its passenger button on only for a route
    // that passes its checks (total and end-to-end distance), then that button's handler.
    static void StopOver(Player.Game game, int start, int stop, int end)
    {
        Play(game, Pick(start, stop, -1, end));
        Assert.True(Screen<PlanetManager>().make_route_passenger.interactable, Screen<PlanetManager>().so_notice.text);
        Play(game, "tap PlanetManager.OnTouchReadyToMakeRoute 0");
    }

    // From a new-route screen: the airport of one of its cities, slots (with counter and office,
    // and a warehouse if asked) and back to the route screen.
    static string Slots(Player.Game game, string screen, int idx, bool warehouse = false) =>
        Play(game, "tap " + screen + ".AirportFromMakeRoute " + idx, "tap AirportUIManager.Slot", warehouse ? "tap SlotManager.updateSubRequest 2" : "",
            "tap SlotManager.MaxSlot", "tap SlotManager.RequestSlot", "tap AirportUIManager.Back");

    // A 1960 game with two B707-120 delivered and a Montreal - New York route flown by the first
    // (the plane screen's Back visited on the way).
    static (Player.Game, Global, string) WithRoute()
    {
        var (game, gl) = Boot.NewGame();
        Buy(game, 0, 1);
        Boot.EndTurns(game, 3);
        Play(game, Pick(Montreal, NewYork), "tap PlanetManager.OnTouchReadyToMakeRoute 0");
        Slots(game, "MakeRoute", 1);
        string log = Play(game, "tap MakeRoute.OpenRoute", "tap SelectPlanes.Back", "tap MakeRoute.OpenRoute", "press scroll_content_0/ButtonCheck", "tap SelectPlanes.Next", "tap ScheduleFare.Next",
            "tap MessageMgr.buttonMessage", "tap SelectService.Next", "tap MessageMgr.buttonOk");
        game.Run("tap AirportUIManager.BackForRouteOpen");
        return (game, gl, log);
    }

    // The route screen of the list's first row.
    static void Manage(Player.Game game) => Play(game, "tap MainButtonManager.OnTouchButton 4", "hold scroll_content_0");

    static T Screen<T>() where T : Object => Object.FindObjectOfType<T>();

    // A direct route from the map through planes, schedule and service; it is flown and
    // carries passengers at the next turn.
    [Fact]
    public void OpenedRouteCarriesPassengersNextTurn()
    {
        var (game, gl, log) = WithRoute();
        Assert.Contains("opened: MakeRouteVC(Clone) (MakeRoute)", log);
        Assert.Contains("opened: AirportScene (AirportObjectManager, AirportManager, RouteOpenAnimation", log);
        Assert.Equal(1, gl.RouteNum[0]);
        var r = gl.Route[0][0];
        Assert.Equal((Montreal, NewYork, 0, 0, 0), (r.city[0], r.city[1], r.classify, r.stop_over, gl.TurnNum - r.start_turn));
        Assert.Equal(new[] { gl.Plane[0][0].idx, -1, -1, -1, -1 }, r.plane_idx);
        Assert.Equal((r.idx, -1), (gl.Plane[0][0].route_idx, gl.Plane[0][1].route_idx));
        Assert.Equal(20, r.schedule);
        Assert.Equal((20, 20), (gl.UserAirport[0, Montreal].used_slot, gl.UserAirport[0, NewYork].used_slot));
        Assert.True(gl.RouteSum[NewYork, Montreal].company_num[0] > 0);
        Assert.True(r.fare[0] > 0 && r.fare[1] > 0 && r.fare[2] == 0);
        Boot.EndTurns(game, 1);
        Assert.True(Function.GetRoutePassenger(false, gl.Route[0][0].passenger[0]) > 0);
        Assert.True(Function.GetRoutePassenger(true, gl.Route[0][0].passenger[0]) > 0);
        Assert.Empty(Engine.Errors);
    }

    // A stop-over route (two legs on one long-range plane; a first try left at the plane
    // screen, message 191, makes nothing; declining it on the second leg's fares stays on that
    // leg; the same cities again, message 187) and a cargo route
    // (warehouses at both ends, no service screen), in a game started in 1970; then Set All
    // Routes from the stop-over list leaves a direct route alone.
    [Fact]
    public void OpensStopOverAndCargoRoutes()
    {
        var (game, gl) = Boot.Game();
        Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame", "drag buttonLeftHandle 100", "tap GameSetting.updateGamePeriod",
            "tap GameSetting.OnNext", "tap SceneManager.OnNextByGameSetting", "tap SelectBackgroundCities.SelectNum 0", "tap SceneManager.OnNextBySelectBackgroundCities",
            "tap SelectMainHub.OnNext", "set RegisterCompany.inputCompanyName MyAir", "tap RegisterCompany.OnInputCompanyName", "tap RegisterCompany.OnSelectCompanyLogo",
            "tap SelectCompanyLogo.OnSelectLogo 5", "tap RegisterCompany.OnNext", "tap Tutorial.Skip", "tap MessageMgr.buttonOk");
        Assert.Equal(120, gl.TurnNum);
        Buy(game, 23);
        Buy(game, 4);
        Buy(game, 3);
        Boot.EndTurns(game, 3);

        StopOver(game, Montreal, Frankfurt, Bangkok);
        Slots(game, "MakeRouteStopOver", 1);
        Slots(game, "MakeRouteStopOver", 2);
        Play(game, "tap MakeRouteStopOver.OpenRoute", "tap SelectPlanes.Close");
        Assert.Equal(191, gl.MessageIndex);
        Play(game, "tap MessageMgr.buttonOk");
        Assert.Equal((0, false), (gl.RouteNum[0], gl.IsNewRoute));
        Play(game, "tap PlanetManager.OnTouchReadyToMakeRoute 0", "tap MakeRouteStopOver.OpenRoute", "press scroll_content_0/ButtonCheck", "tap SelectPlanes.Next",
            "tap ScheduleFare.Next", "tap MessageMgr.buttonMessage", "tap SelectService.Next", "tap ScheduleFare.Close", "tap MessageMgr.buttonCancel",
            "tap ScheduleFare.Next", "tap MessageMgr.buttonMessage", "tap SelectService.Next", "tap MessageMgr.buttonOk", "tap AirportUIManager.BackForRouteOpen");
        Assert.Equal(2, gl.RouteNum[0]);
        var (a, b) = (gl.Route[0][0], gl.Route[0][1]);
        Assert.Equal((Montreal, Frankfurt, 1, Bangkok, 2), (a.city[0], a.city[1], a.stop_over, b.city[1], b.stop_over));
        Assert.Equal((a.plane_idx[0], a.idx), (b.plane_idx[0], gl.Plane[0][0].route_idx));
        Assert.Equal(2 * a.schedule, gl.UserAirport[0, Frankfurt].used_slot);
        StopOver(game, Montreal, Frankfurt, Bangkok);
        Assert.Equal(187, gl.MessageIndex);
        Assert.Null(Screen<MakeRouteStopOver>());
        Play(game, "tap MessageMgr.buttonMessage", "tap PlanetManager.OnTouchStopOver");

        Play(game, Pick(Montreal, Toronto), "tap PlanetManager.OnTouchReadyToMakeRoute 1",
            "tap MakeRoute.AirportFromMakeRoute 0", "tap AirportUIManager.BuildSub buttonCargo", "tap BuildSubManager.Build", "tap AirportUIManager.Back");
        Slots(game, "MakeRoute", 1, warehouse: true);
        Assert.True(Screen<MakeRoute>().buttonOpen.interactable);
        Play(game, "tap MakeRoute.OpenRoute", "press scroll_content_0/ButtonCheck", "tap SelectPlanes.Next", "tap ScheduleFare.Next", "tap MessageMgr.buttonMessage");
        Assert.Equal(31, gl.MessageIndex);
        Play(game, "tap MessageMgr.buttonOk", "tap AirportUIManager.BackForRouteOpen");
        var c = gl.Route[0][2];
        Assert.Equal((Montreal, Toronto, 1, 0, c.idx), (c.city[0], c.city[1], c.classify, c.fare[1], gl.Plane[0][1].route_idx));
        Assert.Equal((1, 1), (gl.UserAirport[0, Montreal].warehouse, gl.UserAirport[0, Toronto].warehouse));

        // all routes at once from the stop-over list: its two legs change, a direct route does not
        Play(game, Pick(Montreal, Miami), "tap PlanetManager.OnTouchReadyToMakeRoute 0", "tap MakeRoute.OpenRoute", "press scroll_content_0/ButtonCheck",
            "tap SelectPlanes.Next", "tap ScheduleFare.Next", "tap MessageMgr.buttonMessage", "tap SelectService.Next", "tap MessageMgr.buttonOk", "tap AirportUIManager.BackForRouteOpen");
        var d = gl.Route[0][3];
        Assert.Equal((Montreal, Miami, 0, d.idx), (d.city[0], d.city[1], d.stop_over, gl.Plane[0][2].route_idx));
        Boot.EndTurns(game, 1);
        int fare = d.fare[0];
        Play(game, "tap MainButtonManager.OnTouchButton 4", "tap RouteList.Next", "tap RouteList.Next", "tap RouteList.Next");
        Assert.Equal(("Stopover Routes", "2 Routes"), (Screen<RouteList>().textRouteType.text, Screen<RouteList>().textRouteNum.text));
        Play(game, "tap RouteList.SetAllRoute", "tap SetAllRoute.FareChangeLevel 0", "tap SetAllRoute.Confirm", "tap MessageMgr.buttonOk", "frame 30");
        Assert.Equal(37, gl.MessageIndex);
        Assert.Equal(((int)(gl.GetBasicFare(Montreal, Frankfurt, 0) * 0.4f), (int)(gl.GetBasicFare(Frankfurt, Bangkok, 0) * 0.4f), fare), (a.fare[0], b.fare[0], d.fare[0]));
        Assert.Empty(Engine.Errors);
    }

    // The route screen's plane button adds the second plane to the route; unticking the
    // first frees it. The schedule follows the planes and the free slots; with no plane left it
    // can't be set.
    [Fact]
    public void AssignsPlanesToRoute()
    {
        var (game, gl, _) = WithRoute();
        Manage(game);
        Play(game, "tap RouteManagement.SetAirplanes", "press scroll_content_1/ButtonCheck", "tap SelectPlanes.Back");
        var r = gl.Route[0][0];
        Assert.Equal(new[] { gl.Plane[0][0].idx, gl.Plane[0][1].idx, -1, -1, -1 }, r.plane_idx);
        Assert.Equal((r.idx, r.idx), (gl.Plane[0][0].route_idx, gl.Plane[0][1].route_idx));
        Assert.Equal("2", Screen<RouteManagement>().textAirplaneSquad.text);
        Play(game, "tap RouteManagement.SetAirplanes", "press scroll_content_0/ButtonCheck", "tap SelectPlanes.Back");
        Assert.Equal(new[] { gl.Plane[0][1].idx, -1, -1, -1, -1 }, r.plane_idx);
        Assert.Equal((-1, r.idx), (gl.Plane[0][0].route_idx, gl.Plane[0][1].route_idx));
        Assert.Equal(20, r.schedule);
        Play(game, "tap RouteManagement.SetAirplanes", "press scroll_content_0/ButtonCheck", "tap SelectPlanes.Back");
        Assert.Equal(new[] { -1, -1, -1, -1, -1 }, r.plane_idx);
        Assert.Contains("buttonSetSchedules [button] (disabled)", game.Show());   // no plane to schedule
        Assert.Empty(Engine.Errors);
    }

    // Schedule and fares of one route (slots follow the schedule), then all routes at once
    // (routes with some load: the filter's lower bound of 0% leaves out empty ones).
    [Fact]
    public void ChangesScheduleAndFares()
    {
        var (game, gl, _) = WithRoute();
        Boot.EndTurns(game, 1);
        var r = gl.Route[0][0];
        int economy = r.fare[0], flights = gl.RouteSum[Montreal, NewYork].schedule_num[0];
        Manage(game);
        Assert.DoesNotContain("Newly Opened Route", game.Show());   // it has flown
        string fares = Play(game, "tap RouteManagement.SetSchedules", "show");
        Assert.Contains("groupClass1/textClassValue1", fares);
        Assert.DoesNotContain("groupClass2", fares);                // the B707-120 has no first class
        Play(game, "tap ScheduleFare.MinusPlus 6", "tap ScheduleFare.MinusPlus 6", "tap ScheduleFare.MinusPlus 0");
        Assert.Equal("18", Screen<ScheduleFare>().textWeekValue.text);
        game.Run("tap ScheduleFare.Back");
        Assert.Equal((18, economy - 1), (r.schedule, r.fare[0]));
        Assert.Equal((18, 18, flights - 2), (gl.UserAirport[0, Montreal].used_slot, gl.UserAirport[0, NewYork].used_slot, gl.RouteSum[Montreal, NewYork].schedule_num[0]));
        Assert.Equal("18", Screen<RouteManagement>().textSchedules.text);

        Play(game, "tap RouteManagement.Back", "tap RouteList.SetAllRoute", "tap SetAllRoute.FareChangeLevel 1", "tap SetAllRoute.Confirm");
        Assert.Equal(36, gl.MessageIndex);
        Play(game, "tap MessageMgr.buttonOk", "frame 30");
        Assert.Equal(37, gl.MessageIndex);
        Assert.Equal(gl.GetBasicFare(Montreal, NewYork, 0), r.fare[0]);
        Assert.Equal(18, r.schedule);
        Assert.Empty(Engine.Errors);
    }

    // Duty-free sales (an international route: asks, then costs 300K) and a meal change
    // the route keeps, with a higher service level.
    [Fact]
    public void ChangesServiceAndDutyFree()
    {
        var (game, gl, _) = WithRoute();
        var r = gl.Route[0][0];
        long cash = gl.CompanyCash[0];
        Manage(game);
        game.Run("tap RouteManagement.SetService");
        Assert.True(Screen<SelectService>().buttonDutyFree.gameObject.activeInHierarchy);
        game.Run("tap SelectService.SelectDutyFree");
        Assert.Equal((76, "$ 300K"), (gl.MessageIndex, gl.MessageAdd));
        game.Run("tap MessageMgr.buttonOk");
        Assert.Equal(cash - 300, gl.CompanyCash[0]);
        Assert.DoesNotContain("ImageSelectMeal", game.Show());
        string menu = Play(game, "tap SelectService.Menu 0", "show");
        Assert.Contains("ImageSelectMeal1/Food9", menu);
        Assert.DoesNotContain("ImageSelectMeal2", menu);
        Play(game, "press ButtonFood9", "tap SelectService.Back");
        Assert.Equal((1, 9 * 312500000L), (r.cabin_service % 2, r.meal));
        Assert.True(r.service_level > 20);
        Assert.NotNull(Screen<RouteManagement>());
        Assert.Empty(Engine.Errors);
    }

    // The route list (type tabs, cargo/passenger, sorting), the trend, swapping the cities
    // and closing the route (asks; frees its plane and slots).
    [Fact]
    public void ListsSwapsAndClosesRoute()
    {
        var (game, gl, _) = WithRoute();
        Boot.EndTurns(game, 1);
        game.Run("tap MainButtonManager.OnTouchButton 4");
        var list = Screen<RouteList>();
        var row = Object.FindObjectsOfType(typeof(RouteListUnit)).Cast<RouteListUnit>().Single();
        Assert.Equal(("1 Routes", "Montreal - ", " New York", "20"), (list.textRouteNum.text, row.textCity0.text, row.textCity1.text, row.textSchedule.text));
        Play(game, "tap RouteList.Next");
        bool competed = gl.RouteSum[Montreal, NewYork].company_num[0] > 1;
        Assert.Equal(("Competing Routes", competed ? "1 Routes" : "0 Routes"), (list.textRouteType.text, list.textRouteNum.text));
        Play(game, "tap RouteList.Next", "tap RouteList.Next", "tap RouteList.Cargo");
        Assert.Equal(("All Routes", "0 Routes"), (list.textRouteType.text, list.textRouteNum.text));
        Play(game, "tap RouteList.Passenger", "tap RouteList.SortItem 2", "tap RouteList.SortItem 2", "tap RouteList.Fare");
        Assert.Equal("1 Routes", list.textRouteNum.text);

        Play(game, "hold scroll_content_0", "tap RouteManagement.RouteTrend");
        Assert.Equal(Currency.currency(Function.GetRoutePassenger(false, gl.Route[0][0].passenger[0])), Screen<RouteTrend>().textPassenger.text);
        Play(game, "tap RouteTrend.Close", "tap RouteManagement.Swap");
        Assert.Equal(new[] { NewYork, Montreal }, gl.Route[0][0].city);
        Assert.Equal("New York", Screen<RouteManagement>().textStartCity.text);
        game.Run("tap RouteManagement.CloseRoute");
        Assert.Equal(34, gl.MessageIndex);
        Play(game, "tap MessageMgr.buttonOk", "frame 30");
        Assert.Equal(35, gl.MessageIndex);
        Assert.Equal((0, -1, 0, 0), (gl.RouteNum[0], gl.Plane[0][0].route_idx, gl.UserAirport[0, Montreal].used_slot, gl.UserAirport[0, NewYork].used_slot));
        game.Run("tap MessageMgr.buttonMessage");
        Assert.Equal("0 Routes", Screen<RouteList>().textRouteNum.text);
        Assert.Empty(Engine.Errors);
    }

    // A city pair another airline flies: the new-route screen's competitor button lists it.
    [Fact]
    public void ShowsCompetitorsOnCityPair()
    {
        var (game, gl) = Boot.NewGame();
        Boot.EndTurns(game, 5);
        var (ai, r) = Enumerable.Range(1, gl.AIPlayerNum).SelectMany(u => gl.Route[u].Take(gl.RouteNum[u]).Select(x => (u, x)))
            .First(x => x.x.classify == 0 && x.x.stop_over == 0 && x.x.schedule > 0);
        Play(game, Pick(r.city[0], r.city[1]), "tap PlanetManager.OnTouchReadyToMakeRoute 0");
        Assert.True(Screen<MakeRoute>().buttonCompetitor.interactable);
        Play(game, "tap MakeRoute.ViewCompetitor", "frame 10");
        var rows = Object.FindObjectsOfType(typeof(CompetitorListUnit)).Cast<CompetitorListUnit>().ToList();
        var row = rows.Single(u => u.textCompany.text == gl.CompanyName[ai]);
        Assert.Equal((r.schedule.ToString(), r.fare[0] + "/" + r.fare[1] + "/" + r.fare[2]), (row.textSchedule.text, row.textFare.text));
        game.Run("tap CompetitorList.Fare");
        Assert.StartsWith((r.fare[0] / (float)gl.GetBasicFare(r.city[0], r.city[1], 0)).ToString("0.00"), row.textFare.text);
        game.Run("tap CompetitorList.Back");
        Assert.Equal(gl.City[r.city[0]].name, Screen<MakeRoute>().textCity[0].text);
        Assert.Empty(Engine.Errors);
    }

    // The limits: cities under 150 km (direct, and either leg of a stop-over route: message 61),
    // and a new-route screen whose Open stays off with no delivered plane and no slots.
    [Fact]
    public void RefusesShortRoutesAndUnreadyOnes()
    {
        var (game, gl) = Boot.NewGame();
        const string refused = "opened: MessageVC(Clone) (MessageMgr)";
        Assert.Contains(refused, Play(game, Pick(NewYork, Philadelphia), "tap PlanetManager.OnTouchReadyToMakeRoute 0"));
        Assert.Equal(61, gl.MessageIndex);
        Assert.Null(Screen<MakeRoute>());
        Assert.Contains(refused, Play(game, "tap MessageMgr.buttonMessage", "tap PlanetManager.OnTouchStopOver"));
        Assert.Equal(61, gl.MessageIndex);
        Assert.Contains(refused, Play(game, "tap MessageMgr.buttonMessage", "tap PlanetManager.OnTouchRouteInfoClear 0",
            Pick(Montreal, NewYork, -1, Philadelphia), "tap PlanetManager.OnTouchReadyToMakeRoute 0"));
        Assert.Equal(61, gl.MessageIndex);
        Assert.Null(Screen<MakeRouteStopOver>());

        Play(game, "tap MessageMgr.buttonMessage", "tap PlanetManager.OnTouchStopOver", Pick(Toronto), "tap PlanetManager.OnTouchReadyToMakeRoute 0");
        var make = Screen<MakeRoute>();
        Assert.Equal(("Montreal", "Toronto", "None", "None"), (make.textCity[0].text, make.textCity[1].text, make.textPlaneValue.text, make.textSlotValue[1].text));
        Assert.False(make.buttonOpen.interactable);
        Assert.Empty(Engine.Errors);
    }
}
