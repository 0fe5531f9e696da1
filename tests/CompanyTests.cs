// Investment and advertising, fuel trading, staff, the report and the
// money view, another airline's view, M&A, options, company info and renaming.
using UnityEngine;
using Xunit;

public class CompanyTests
{
    // Service and advertising levels; advertising is only bought where the company is present.
    [Fact]
    public void InvestmentAndAdvertising()
    {
        var (game, gl) = Boot.NewGame();
        // (home + 1) % 6 is always another of the six continents. For example, home 5 gives 0.
        int home = gl.CountryContinent[gl.City[gl.MainCity[0]].country], away = (home + 1) % 6;
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 1", "tap InvestmentVC.OnTouchPlusButton", "tap InvestmentVC.OnTouchPlusButton",
            "tap InvestmentVC.OnTouchModify", "tap AdvertisementVC.OnTouchPlusButton " + home, "tap AdvertisementVC.OnTouchPlusButton " + away);
        // Two plus taps from the starting level 3.
        Assert.Equal(5, gl.InvestService[0]);   // a new airline starts at level 3
        Assert.Equal(4, gl.InvestAdv[0, home]);
        // The company has no presence on the other continent yet, so the tap there is refused.
        Assert.Equal(0, gl.InvestAdv[0, away]);
        Assert.Contains("namevalueCost: \"80K/month\"", Boot.Play(game, "tap AdvertisementVC.OnTouchClose", "show"));
        Assert.Empty(Engine.Errors);
    }

    // A tank rented at the hub; fuel bought by a long press and to the brim, then some sold.
    [Fact]
    public void FuelTrade()
    {
        var (game, gl) = Boot.NewGame();
        // Fuel held is capped by the tanks rented, so a tank at the hub is rented first.
        Boot.Play(game, "tap PlanetManager.TouchCitySymbol " + gl.MainCity[0], "tap PlanetManager.OnTouchAirport 0",
            "tap AirportUIManager.RequestSub buttonTank", "hold buttonPlus", "tap RequestSubManager.RequestSub", "tap AirportUIManager.Back",
            "tap MainButtonManager.OnTouchButton 1", "tap InvestmentVC.OnTouchTrade", "tap FuelTradeLongClick.btnEntered 1",
            "hold FuelTradeVC(Clone)/panel0/fuelPurchasePlus 2", "tap FuelTradeVC.OnTouchPurchase", "tap MessageMgr.buttonMessage");
        // A held press buys a varying amount, so only a range below the 40 Ml cap is checked.
        Assert.InRange(gl.HoldingFuel[0], 10, 39);
        long cash = gl.CompanyCash[0];
        Boot.Play(game, "tap FuelTradeVC.OnTouchFull 0", "tap FuelTradeVC.OnTouchPurchase", "tap MessageMgr.buttonMessage");
        Assert.Equal(40, gl.HoldingFuel[0]);   // one tank holds 40 Ml
        Assert.True(gl.CompanyCash[0] < cash);
        // With the tank full, the purchase plus button is disabled.
        Assert.Contains("fuelPurchasePlus [button] (disabled)", game.Show());
        cash = gl.CompanyCash[0];
        Boot.Play(game, "tap FuelTradeVC.SelectTab 1", "tap FuelTradeVC.OnTouchPlus 1", "tap FuelTradeVC.OnTouchSell", "tap MessageMgr.buttonMessage");
        Assert.Equal(39, gl.HoldingFuel[0]);
        // One Ml sells at 0.75 × 0.98 of the price, rounded half up. For example, a price of 1,000
        // gives 735.
        Assert.Equal(cash + (int)(gl.FuelPriceHistory[0] * 0.75f * 0.98f + 0.5f), gl.CompanyCash[0]);
        Boot.Play(game, "tap FuelTradeVC.OnTouchClose", "tap InvestmentVC.OnTouchClose");
        Assert.Empty(Engine.Errors);
    }

    // Staffing and salary levels; a salary above the usual level asks first (message 99).
    [Fact]
    public void StaffAndSalaries()
    {
        var (game, gl) = Boot.NewGame();
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 0", "tap HumanVC.OnTouchRateButton 1", "tap HumanVC.OnTouchSalaryButton 1");
        Assert.Equal(1, gl.EmployeeRate[0]);
        // The staffing rate changed without asking; only the salary raise stops at message 99.
        Assert.Equal(99, gl.MessageIndex);
        // Cancel leaves the salary rate unchanged at 0.
        Boot.Play(game, "tap MessageMgr.buttonCancel");
        Assert.Equal(0, gl.SalaryRate[0]);
        Boot.Play(game, "tap HumanVC.OnTouchSalaryButton 1", "tap MessageMgr.buttonOk");
        Assert.Equal(1, gl.SalaryRate[0]);
        Assert.Contains("empSalary0: \"9,020/month\"", game.Show());
        Assert.Empty(Engine.Errors);
    }

    // The report's tabs and a graph; the money view's credit, menu and message screens.
    [Fact]
    public void ReportAndMoneyView()
    {
        var (game, gl) = Boot.NewGame();
        Assert.Contains("currentCash: \"$ 300,000K\"", Boot.Play(game, "tap MainButtonManager.OnTouchButton 8", "show"));
        string shown = Boot.Play(game, "tap ReportVC.selectTab 1", "tap ReportVC.OnTouchGraph 2", "show");
        Assert.Contains("opened: GraphVC", shown);
        Assert.Contains("netProfit: ", shown);
        // Only the open tab's fields are printed.
        Assert.DoesNotContain("currentCash", shown);   // the other tab's
        Assert.Contains("tabBtn1 [button] (disabled)", shown);
        Assert.Equal(2, gl.GraphIndex);
        shown = Boot.Play(game, "tap ReportVC.OnTouchClose", "tap MoneyVC.OnTouchOption", "tap MoneyVC.OnTouchCredit", "tap MoneyVC.OnTouchOtherCompanyNotify", "show");
        Assert.True(SceneLoader.MoneyVCmgr.isOptionShow);
        Assert.Contains("opened: InAppVC", shown);
        Assert.Contains("textReceiver: \"admin\"", shown);
        Assert.True(Object.FindObjectOfType<SendMessageVC>().IsFromOtherCompany);
        Assert.Empty(Engine.Errors);
    }

    // An airline a turn-over marked as for sale (User.CheckMnACompany) is listed in the M&A screen.
    static (Player.Game, Global) ForSale(int user)
    {
        var (game, gl) = Boot.NewGame();
        // Setting mna to -1 marks the airline for sale at once instead of waiting for a turn-over.
        gl.User[user].mna = -1;
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 14");
        return (game, gl);
    }

    // Another airline's view from the M&A list, and back.
    [Fact]
    public void AnotherAirlinesView()
    {
        var (game, gl) = ForSale(3);
        // While another airline is viewed, CompanyIndex points to it and the M&A button is
        // disabled.
        Assert.Contains("MainUI/M&A Button [button] (disabled)", Boot.Play(game, "press unit_0/ButtonView", "show"));
        Assert.Equal(3, gl.CompanyIndex);
        Assert.Contains("user_name: \"" + gl.CompanyName[3] + "\"", game.Show());
        Assert.NotNull(Object.FindObjectOfType<OtherCompanyAirplanePainting>());
        Boot.Play(game, "tap MainButtonManager.OnTouchChangeCompany");
        Assert.Equal(0, gl.CompanyIndex);
        Assert.Null(Object.FindObjectOfType<OtherCompanyAirplanePainting>());
        Assert.Empty(Engine.Errors);
    }

    // Taking an airline over (message 182): it stops running and its value x 1.1 is paid.
    [Fact]
    public void TakeOver()
    {
        var (game, gl) = ForSale(5);
        Assert.Contains(gl.CompanyName[5], game.Show());
        // The price is computed in float and truncated. For example, a value of 1,000,000 gives
        // 1,100,000.
        long cash = gl.CompanyCash[0], price = (long)(gl.CompanyValue[5] * 1.1f);
        Boot.Play(game, "press unit_0/ButtonBuy", "tap MessageMgr.buttonOk");
        Assert.Equal(0, gl.User[5].running);
        Assert.Equal(cash - price, gl.CompanyCash[0]);
        // Dismissing message 26 also closes the M&A screen.
        Assert.Contains("closed: MnAVC", Boot.Play(game, "tap MessageMgr.buttonMessage"));   // message 26
        Assert.Empty(Engine.Errors);
    }

    // Options are saved on closing and read back at the next start; route display too.
    [Fact]
    public void OptionsAreKeptAcrossARestart()
    {
        var (game, gl) = Boot.NewGame();
        Boot.Play(game, "tap MoneyVC.OnTouchOptionMenuItem 0", "tap OptionVC.OnTouchMusic", "set OptionVC.soundVolumeSlider 8",
            "tap OptionVC.OnSoundValueChanged", "set OptionVC.distanceToggle[0] false", "set OptionVC.distanceToggle[1] true",
            "tap OptionVC.OnDistanceValueChanged", "set OptionVC.incrementToggle[1] true", "tap OptionVC.OnIncrementValueChanged",
            "hold OptionVC(Clone)/_AutoSaveMinusPlusManager/buttonPlus", "tap OptionVC.updateAutoSave", "tap OptionVC.OnTouchClose",
            "tap MainButtonManager.OnTouchRouteCategory", "tap MainButtonManager.OnTouchShowOtherRoute");
        Assert.Empty(Engine.Errors);
        // A second boot on the same folder reads the saved options, as a restart does.
        var (again, gl2) = Boot.Game(Application.persistentDataPath);
        // Slider value 8 is stored as volume 0.8.
        Assert.Equal((0, 1, 0.8f, 1, 1, 5, true), (gl2.MusicOn, gl2.SoundOn, gl2.SoundVolume, gl2.DistanceUnits, gl2.IncrementRoutes, gl2.SavePeriod, gl2.ShowOtherRoute));
        // ShowCargoRoute is checked after a new game starts, since that game's data reset must
        // keep it.
        Boot.Play(again, "tap TitleManager.OnNewGame");   // a new game's data reset keeps the route category
        Assert.Equal(1, gl2.ShowCargoRoute);
    }

    // Company info: a new name, logo and livery colour.
    [Fact]
    public void CompanyInfoAndLivery()
    {
        var (game, gl) = Boot.NewGame();
        int logo = gl.CompanyLogoIndex[0];
        Boot.Play(game, "tap MoneyVC.OnTouchOptionMenuItem 1", "tap UserInfomationVC.OnTouchChangeInfo",
            "set ChangeInfoVC.inputfield_newCompanyName Sky Line", "tap ChangeInfoVC.OnTouchRegister", "tap MessageMgr.buttonMessage",
            "tap UserInfomationVC.OnSelectCompanyLogo", "tap SelectCompanyLogo.OnSelectLogo 9",
            "set UserInfomationVC.colorSlider[0] 200", "tap UserInfomationVC.OnValueChanged",
            "tap UserInfomationLongClick.btnEntered 2", "hold colorMinusButton1 1", "tap UserInfomationVC.OnValueChanged");
        Assert.Equal("Sky Line", gl.CompanyName[0]);
        Assert.NotEqual(logo, gl.CompanyLogoIndex[0]);
        Assert.Equal(200, gl.CompanyPlaneColor[0, 0, 0]);   // part 0 is selected on opening
        Assert.InRange(gl.CompanyPlaneColor[0, 0, 1], 240, 253);   // green held down from 255
        Assert.Contains("user_name: \"Sky Line\"", Boot.Play(game, "tap UserInfomationVC.OnTouchClose", "show"));
        Assert.Empty(Engine.Errors);
    }

    // Renaming refuses an empty name (message 198) and another airline's name (message 89).
    [Fact]
    public void RenameRefusals()
    {
        var (game, gl) = Boot.NewGame();
        Boot.Play(game, "tap MoneyVC.OnTouchOptionMenuItem 1", "tap UserInfomationVC.OnTouchChangeInfo",
            "set ChangeInfoVC.inputfield_newCompanyName ", "tap ChangeInfoVC.OnTouchRegister");
        Assert.Equal(198, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "set ChangeInfoVC.inputfield_newCompanyName " + gl.CompanyName[4], "tap ChangeInfoVC.OnTouchRegister");
        Assert.Equal(89, gl.MessageIndex);
        Assert.Equal("MyAir", gl.CompanyName[0]);
        Assert.Empty(Engine.Errors);
    }
}
