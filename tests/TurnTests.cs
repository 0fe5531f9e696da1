// Ending the turn (the turn-over screens, the AI airlines, autosave, the full-version
// check, the game's end), news, alarms and quests, played through the player; and the turn model's rules.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class TurnTests
{
    static string Text<T>(System.Func<T, Text> f) where T : Object => f(Object.FindObjectOfType<T>()).text;

    // A B707-120 on normal order (three months) and slots with counters and offices at Seoul and Tokyo.
    static void BuyPlaneAndSlots(Player.Game game)
    {
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "tap BuyPlane.OnSelectModel", "tap SeatConfiguration.OnNext",
            "tap UpgradePlane.OnNext", "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
        Boot.Play(game, "tap PlanetManager.TouchCitySymbol 0", "tap PlanetManager.TouchCitySymbol 6", "tap PlanetManager.OnTouchAirportInfoPanel 0",
            "tap PlanetManager.OnTouchReadyToMakeRoute 0");
        for (int i = 0; i < 2; i++)
            Boot.Play(game, "tap MakeRoute.AirportFromMakeRoute " + i, "tap AirportUIManager.Slot", "tap SlotManager.MaxSlot", "tap SlotManager.RequestSlot", "tap AirportUIManager.Back");
        game.Run("tap MakeRoute.Close");
    }

    // Seoul - Tokyo with the delivered plane, default fares and service.
    static void OpenRoute(Player.Game game) =>
        Boot.Play(game, "tap PlanetManager.TouchCitySymbol 0", "tap PlanetManager.TouchCitySymbol 6", "tap PlanetManager.OnTouchAirportInfoPanel 0",
            "tap PlanetManager.OnTouchReadyToMakeRoute 0", "tap MakeRoute.OpenRoute", "press scroll_content_0/ButtonCheck", "tap SelectPlanes.Next",
            "tap ScheduleFare.Next", "tap MessageMgr.buttonMessage", "tap SelectService.Next", "tap MessageMgr.buttonOk", "tap AirportUIManager.BackForRouteOpen");

    // Msg 8 (cancel keeps the month), the results pages, the new month, autosave to slot 5,
    // the AI airlines buying planes and opening routes, and cash moving by the report's net profit.
    [Fact]
    public void EndTurnRunsTheMonth()
    {
        var (game, gl) = Boot.NewGame();
        long start = gl.CompanyCash[0];
        BuyPlaneAndSlots(game);
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 15", "tap MessageMgr.buttonCancel");
        Assert.Equal((8, 0), (gl.MessageIndex, gl.TurnNum));
        long cash = gl.CompanyCash[0];
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 15", "tap MessageMgr.buttonOk", "frame 70");  // the cash counts up
        Assert.Equal("$" + Currency.currencyL(gl.CompanyCash[0]), Text<TurnOverInfoState>(s => s.textCash));
        Assert.Equal(Currency.currencyL(start - gl.CompanyCash[0]), Text<TurnOverInfoState>(s => s.textCashVariation));  // the month's fall
        game.Run("tap TurnOverInfoVC.OnNext");
        var info = Object.FindObjectOfType<TurnOverInfoVC>();
        Assert.True(info.objectAllRoute.activeSelf);
        Assert.Contains("Company_1/textCompanyName: \"" + gl.CompanyName[1], game.Show());
        game.Run("tap TurnOverInfoVC.OnBack");
        Assert.True(info.objectState.activeSelf && !info.objectAllRoute.activeSelf);
        Boot.Play(game, "tap TurnOverInfoVC.OnNext", "tap TurnOverInfoVC.OnNext");
        Assert.Null(Object.FindObjectOfType<TurnOverInfoVC>());
        Assert.Equal((1, "1960", "2"), (gl.TurnNum, Text<TurnOverVC>(v => v.text_date[0]), Text<TurnOverVC>(v => v.text_date[1])));
        Assert.True(gl.CompanyCash[0] < cash);
        Assert.True(File.Exists(Application.persistentDataPath + "/savedgame_5.dat"));

        Boot.EndTurns(game, 3);
        Assert.True(Enumerable.Range(1, gl.AIPlayerNum).All(i => gl.PlaneNum[i] > 0));
        Assert.True(Enumerable.Range(1, gl.AIPlayerNum).Sum(i => gl.RouteNum[i]) > 0);
        OpenRoute(game);
        Assert.Equal(1, gl.RouteNum[0]);
        cash = gl.CompanyCash[0];
        Boot.EndTurns(game, 1);
        game.Run("tap MainButtonManager.OnTouchButton 8");
        Assert.Equal(Currency.currencyL(gl.CompanyCash[0] - cash), Text<ReportVC>(r => r.netProfit));
        Assert.NotEqual("$ 0K", Text<ReportVC>(r => r.passengerIncome));
        Assert.Equal(5, gl.TurnNum);
        Assert.Empty(Engine.Errors);
    }

    // From turn 24 the turn goes through the full-version check (a 2-year head start puts the
    // game there); closing the month's view levels up a company worth 500K, with a 50K bonus; the
    // last month ends the game (EndingVC); without the full version the store opens.
    [Fact]
    public void FullVersionCheckAndGameEnd()
    {
        var (game, gl) = Boot.Game();
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame", "hold buttonPlusPlayMode 0.2", "tap GameSetting.updateMode",
            "hold buttonPlusYears 0.2", "hold buttonPlusYears 0.2", "tap GameSetting.updateYears",
            "hold buttonPlusMoney 0.05", "hold buttonPlusMoney 0.05", "tap GameSetting.updateMoney", "tap GameSetting.OnNext",
            "tap SceneManager.OnNextByGameSetting", "tap SelectBackgroundCities.SelectNum 0", "tap SceneManager.OnNextBySelectBackgroundCities",
            "tap SelectMainHub.OnNext", "set RegisterCompany.inputCompanyName MyAir", "tap RegisterCompany.OnInputCompanyName", "tap RegisterCompany.OnSelectCompanyLogo",
            "tap SelectCompanyLogo.OnSelectLogo 5", "tap RegisterCompany.OnNext",
            "tap Tutorial.Skip", "tap MessageMgr.buttonOk");
        Assert.Equal((24, 1), (gl.TurnNum, gl.FullVersion));
        gl.EndTurnNum = 25;  // the game's last month
        Boot.Play(game, "tap TurnOverVC.OnTouchDestroy");
        Assert.Equal((1, 550000L), (gl.User[0].level, gl.CompanyCash[0]));
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 15");
        Assert.Equal(8, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonOk", "frame 10", "tap TurnOverInfoVC.OnNext", "tap TurnOverInfoVC.OnNext");
        Assert.True(gl.IsEndTurn);
        Assert.Null(Object.FindObjectOfType<News>());
        Assert.Equal("End Turn", Text<TurnOverVC>(v => v.text_left_turn));
        Assert.Contains("opened: EndingVC(Clone)", game.Run("tap TurnOverVC.OnTouchDestroy"));

        gl.FullVersion = 0;
        gl.MessageIndex = -1;
        Assert.Contains("opened: InAppVC", game.Run("tap MainButtonManager.OnTouchButton 15"));
        Assert.Equal((25, true), (gl.TurnNum, gl.MessageIndex != 8));
        Assert.Empty(Engine.Errors);
    }

    // News of the month opens after the turn (a model on sale in April 1960), closes, and
    // reopens from the money bar with the traveler index and the fuel price.
    [Fact]
    public void NewsAfterTheTurn()
    {
        var (game, gl) = Boot.NewGame();
        Boot.EndTurns(game, 2);
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 15", "tap MessageMgr.buttonOk", "frame 1", "tap TurnOverInfoVC.OnNext", "tap TurnOverInfoVC.OnNext");
        Assert.NotNull(Object.FindObjectOfType<News>());
        Assert.Contains("The DC-8-30 is now on sale. Take a look in the plane catalogue.", game.Show());
        Assert.Equal(0, gl.NewNewsCount);
        game.Run("tap News.OnTouchBack");
        Assert.Equal((null, 3), (Object.FindObjectOfType<News>(), PlayerPrefs.GetInt("NEWS_TURN")));
        game.Run("tap MoneyVC.OnTouchButton 1");
        Assert.Equal(("1960.04", "$" + gl.FuelPriceHistory[0].ToString("F1") + "K"), (Text<News>(n => n.news_date), Text<News>(n => n.fuel_price)));
        Assert.Contains("NewsVC(Clone)/NewsScroll/scrolling_layer/scroll_content_0/textNewsDate: \"1960.04\"", game.Show());
        Assert.Empty(Engine.Errors);
    }

    // A plane's lifetime: deliveries and a plane at the end of its life (taken off its
    // route, alarm 2 whose button opens that model's planes); delete one, remove all (msg 53; cancel keeps them).
    [Fact]
    public void AlarmsOpenGoDeleteAndRemoveAll()
    {
        var (game, gl) = Boot.NewGame();
        BuyPlaneAndSlots(game);
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "press rectTrModelScrollLayer/2/front_view/buttonFrontCost", "tap BuyPlaneOverlay.buttonNext",
            "tap SeatConfiguration.OnNext", "tap UpgradePlane.OnNext", "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
        Boot.EndTurns(game, 3);
        OpenRoute(game);
        Assert.True(gl.Plane[0][0].route_idx > 0);
        gl.Plane[0][0].lifetime_left = 1;  // the B707-120's last month of service
        Boot.EndTurns(game, 1);
        Assert.Equal((0, -1), (gl.Plane[0][0].lifetime_left, gl.Plane[0][0].route_idx));
        Assert.Equal(new[] { 2, 17, 17 }, gl.Alarm.Select(a => a.msg_index));
        game.Run("tap MoneyVC.OnTouchButton 2");
        string screen = game.Show();
        Assert.Contains("alarm0/alarmMsg: \"A B707-120 has reached the end of its service life. Replace it soon.\"", screen);
        Assert.Contains("alarm2/alarmMsg: \"Delivery complete: B707-120\"", screen);
        Assert.DoesNotContain("No alarms.", screen);
        Assert.Contains("opened: PlaneListDetailVC(Clone)", game.Run("press alarm0/goBtn"));
        Assert.Equal((0, true), (gl.SelectedModelIndex, gl.IsPlaneListDetailFromAlarm));
        Boot.Play(game, "tap PlaneListDetail.Close", "press alarm1/deleteBtn");
        Assert.Equal(new[] { 2, 17 }, gl.Alarm.Select(a => a.msg_index));
        Boot.Play(game, "tap AlarmVC.OnRemoveAll", "tap MessageMgr.buttonCancel");
        Assert.Equal((53, 2), (gl.MessageIndex, gl.AlarmNum));
        Boot.Play(game, "tap AlarmVC.OnRemoveAll", "tap MessageMgr.buttonOk");
        Assert.Equal((0, 0), (gl.AlarmNum, gl.Alarm.Count));
        Assert.Contains("No alarms.", game.Show());
        game.Run("tap AlarmVC.OnTouchClose");
        Assert.Null(Object.FindObjectOfType<AlarmVC>());
        Assert.Empty(Engine.Errors);
    }

    // The first route completes the route quest; its reward is claimed once; an unmet quest offers none.
    [Fact]
    public void QuestRewardForTheFirstRoute()
    {
        var (game, gl) = Boot.NewGame();
        BuyPlaneAndSlots(game);
        Boot.EndTurns(game, 3);
        OpenRoute(game);
        Assert.True(gl.IsNewQuestComplete);
        game.Run("tap MainButtonManager.OnTouchButton 9");
        var accept = Object.FindObjectsOfType(typeof(Button)).Cast<Button>().Where(b => b.name == "ButtonAccept" && b.gameObject.activeInHierarchy).ToList();
        Assert.Equal("quest0/ImageLevel0", accept.Single().transform.parent.parent.name + "/" + accept.Single().transform.parent.name);
        long cash = gl.CompanyCash[0], value = gl.CompanyValue[0];
        Boot.Play(game, "press quest0/ImageLevel0/ButtonAccept", "tap Quest.Accept 0");  // the button's click calls Accept(0)
        Assert.Equal((cash + 10000, value + 10000, 1), (gl.CompanyCash[0], gl.CompanyValue[0], gl.QuestComplete[0]));
        Assert.Contains("no active button", game.Run("press quest0/ImageLevel0/ButtonAccept"));
        Assert.False(gl.IsNewQuestComplete);
        game.Run("tap Quest.Close");
        Assert.Null(Object.FindObjectOfType<Quest>());
        Assert.Empty(Engine.Errors);
    }

    // The model: a route's demand falls as its fare rises; an airline three months in debt goes
    // bankrupt (news 21), loses its fleet and routes, and stops acting.
    [Fact]
    public void DemandFallsWithFareAndBankruptAirlineStops()
    {
        var (game, gl) = Boot.NewGame();
        Boot.EndTurns(game, 5);
        var (u, r) = Enumerable.Range(1, gl.AIPlayerNum).SelectMany(i => gl.Route[i].Take(gl.RouteNum[i]).Select(x => (i, x)))
            .First(p => p.x.classify == 0 && p.x.schedule > 0 && p.x.total_seat[0] > 0);
        int basic = gl.GetBasicFare(r.city[0], r.city[1], 0);
        int Passengers(float fare) { r.fare[0] = (int)(basic * fare); Passenger.CalcPassengerNum(0); return r.passenger_class[0]; }
        int low = Passengers(0.8f), mid = Passengers(1.5f), high = Passengers(3f);
        Assert.True(low >= mid && mid > high && high > 0, low + " " + mid + " " + high);

        gl.CompanyCash[u] = -5000000;
        gl.User[u].cash_history[0] = gl.User[u].cash_history[1] = -1;  // two months in debt already
        Boot.EndTurns(game, 1);
        Assert.Equal((0, 0, 0), (gl.User[u].running, gl.PlaneNum[u], gl.RouteNum[u]));
        Assert.Contains(gl.News.Take(gl.NewsNum), n => n.msg_index == 21 && n.arg[0] == u);
        long cash = gl.CompanyCash[u];
        Boot.EndTurns(game, 1);
        Assert.Equal((0, cash), (gl.PlaneNum[u], gl.CompanyCash[u]));
        Assert.Empty(Engine.Errors);
    }
}
