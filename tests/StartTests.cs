/*
 * Each test drives the start-of-game screens through the player with tap, hold, drag and set
 * commands, then checks the Global state left behind. NewGameEndsInGameMain uses Boot.NewGame's
 * defaults. OtherSettingsAndAnEmptyName works each setting control, and an empty company name is
 * refused before a named company is registered. TutorialAndMap finishes a default setup by hand,
 * then exercises the tutorial and map controls. Each test ends by requiring Engine.Errors to be
 * empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    // With the default settings: GameMain with the company, its hub and 10 AI airlines.
    [Fact]
    public void NewGameEndsInGameMain()
    {
        var (game, gl) = Boot.NewGame("Blue Air");
        Assert.Equal("GameMain", Application.loadedLevelName);
        Assert.Equal("Blue Air", gl.CompanyName[0]);
        Assert.Equal(10, gl.AIPlayerNum);
        // Hubs are gathered for every player, the company and the AI airlines, so the checks below
        // require that no two airlines share a hub and that each hub city is among the selected
        // cities.
        var hubs = Enumerable.Range(0, gl.TotalPlayerNum).Select(u => gl.MainCity[u]).ToList();
        Assert.Equal(hubs.Count, hubs.Distinct().Count());
        Assert.All(hubs, c => Assert.Equal(1, gl.CitySelection[c]));
        // Only indices 1 to 10, the AI airlines, are compared, so the company's own name may
        // repeat one of theirs.
        Assert.Equal(10, Enumerable.Range(1, 10).Select(u => gl.CompanyName[u]).Distinct().Count());
        Assert.Contains("300,000K", game.Show());
        Assert.Empty(Engine.Errors);
    }

    // Other settings through the screen's controls: 10 AI less five, hard (a third plus refused), free
    // mode with 2 years passing and +$300M, the period's handles dragged to 1970 - 2010; 200 cities (a
    // second press unticks them), a hub on the globe kept while a list folds; colours 10/20/30, blue
    // held one down; an empty company name is refused (message 11).
    [Fact]
    public void OtherSettingsAndAnEmptyName()
    {
        var (game, gl) = Boot.Game();
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame");
        // Five holds take the AI count from the default 10 down to 5, which the final tuple
        // checks.
        for (int i = 0; i < 5; i++) game.Run("hold buttonMinusComputerPlayer");
        Assert.Contains("buttonPlusLevel is disabled", Boot.Play(game, "hold buttonPlusLevel", "hold buttonPlusLevel", "hold buttonPlusLevel"));
        Assert.Contains("no active button buttonPlusYears", game.Run("hold buttonPlusYears"));   // competition mode's frame is off
        // The play-mode press turns on free mode (GameMode 1), after which the years button
        // answers; two year holds give the head start, and three money holds give the cash checked
        // below. The update taps come after all the holds, so the settings are applied in one
        // batch.
        Boot.Play(game, "hold buttonPlusPlayMode", "tap GameSetting.updateMode", "hold buttonPlusYears", "hold buttonPlusYears", "hold buttonPlusMoney",
            "hold buttonPlusMoney", "hold buttonPlusMoney", "drag buttonLeftHandle 100", "drag rectRightHandle -200", "tap GameSetting.updateComputerPlayer", "tap GameSetting.updateLevel",
            "tap GameSetting.updateYears", "tap GameSetting.updateMoney", "tap GameSetting.updateGamePeriod");
        Assert.Contains("textGamePeriod: \"1970 - 2010\"", game.Show());
        Assert.DoesNotContain("button_next", Boot.Play(game, "tap GameSetting.OnNext", "tap SceneManager.OnNextByGameSetting",
            "tap SelectBackgroundCities.SelectRegion 5", "show"));   // 25 cities, under 100
        Assert.Contains("button_next [button]", Boot.Play(game, "tap SelectBackgroundCities.SelectNum 1", "show"));
        Assert.DoesNotContain("button_next", Boot.Play(game, "tap SelectBackgroundCities.SelectNum 1", "show"));   // pressed again: unticked
        // A third press ticks the choice again, so the game is set up with 200 cities, as checked
        // below.
        game.Run("tap SelectBackgroundCities.SelectNum 1");
        // The hub is picked by touching city 6 on the globe. Scroll view 2 is opened and folded
        // again, and MainCity[0] must still be 6 afterwards.
        Boot.Play(game, "tap SceneManager.OnNextBySelectBackgroundCities",
            "tap PlanetManager.TouchCitySymbolInSelectMainHubScene 6", "tap SelectMainHub.OnShowScrollView 2", "tap SelectMainHub.OnShowScrollView 2");
        Assert.Equal(6, gl.MainCity[0]);
        // The sliders are set before either OnChangeColor tap, so each tap reads the new value.
        // The single minus hold between the taps lowers the third component from 30 to 29.
        Boot.Play(game, "tap SelectMainHub.OnNext", "set RegisterCompany.sliderColors[0] 10", "set RegisterCompany.sliderColors[1] 20",
            "set RegisterCompany.sliderColors[2] 30", "tap RegisterCompany.OnChangeColor 0", "hold buttonColorMinus2", "tap RegisterCompany.OnChangeColor 2");
        Assert.Equal(new[] { 10, 20, 29 }, Enumerable.Range(0, 3).Select(k => gl.CompanyPlaneColor[0, 0, k]));
        // No name has been entered yet, so the next step is refused with message 11, and the
        // loaded level is still SelectMainHub.
        game.Run("tap RegisterCompany.OnNext");
        Assert.Equal(11, gl.MessageIndex);
        Assert.Equal("SelectMainHub", Application.loadedLevelName);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "set RegisterCompany.inputCompanyName Second Air",
            "tap RegisterCompany.OnInputCompanyName", "tap RegisterCompany.OnSelectCompanyLogo",
            "tap SelectCompanyLogo.OnSelectLogo 7", "tap RegisterCompany.OnNext");
        Assert.Equal("GameMain", Application.loadedLevelName);
        Assert.Equal("Second Air", gl.CompanyName[0]);
        Assert.Equal(200, gl.SelectedCityNum);
        Assert.Equal((6, 5, 2, 1), (gl.MainCity[0], gl.AIPlayerNum, gl.GameLevel, gl.GameMode));
        Assert.Equal(600000, gl.CompanyCash[0]);
        // This fits one turn per month counted from 1960. A 1970 start is turn 120, two years of
        // head start add 24, and the end turn is 600, that is, (2010 - 1960) * 12.
        Assert.Equal((1970, 120 + 24, 600), (gl.StartYear, gl.TurnNum, gl.EndTurnNum));   // two years run before the player starts
        // The AI airlines bought planes during the head start, but the player's company did not,
        // because the player had not yet had a turn.
        Assert.True(Enumerable.Range(1, 5).Sum(u => gl.PlaneNum[u]) > 0);
        Assert.Equal(0, gl.PlaneNum[0]);
        Assert.Empty(Engine.Errors);
    }

    // The tutorial advances and can be skipped; the map: a city, the search, the toggles.
    [Fact]
    public void TutorialAndMap()
    {
        var (game, gl) = Boot.Game();
        // This is the default setup: cities choice 0, the suggested hub, and logo 5. It is needed
        // because Boot.NewGame is not used here.
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame", "tap GameSetting.OnNext",
            "tap SceneManager.OnNextByGameSetting", "tap SelectBackgroundCities.SelectNum 0",
            "tap SceneManager.OnNextBySelectBackgroundCities", "tap SelectMainHub.OnNext",
            "set RegisterCompany.inputCompanyName MyAir", "tap RegisterCompany.OnInputCompanyName",
            "tap RegisterCompany.OnSelectCompanyLogo", "tap SelectCompanyLogo.OnSelectLogo 5", "tap RegisterCompany.OnNext");
        Assert.True(gl.TutorialOn);
        Boot.Play(game, "tap Tutorial.Next");
        Assert.True(gl.TutorialIdx > 0);
        // Skipping needs the OK confirmation; only then is the tutorial off and marked as done.
        Boot.Play(game, "tap Tutorial.Skip", "tap MessageMgr.buttonOk");
        Assert.False(gl.TutorialOn);
        Assert.Equal(1, gl.TutorialDone);

        Boot.Play(game, "tap PlanetManager.TouchCitySymbol 6");
        Assert.Equal(6, gl.SelectedCity);
        // The search for "tok" must list Tokyo in the results, shown with two leading spaces.
        Assert.Contains("\"  Tokyo\"", Boot.Play(game, "set CitySearch.input_search tok", "tap CitySearch.OnInputFinished", "show"));
        // Two presses on the route category leave the stored setting at 2, while the single toggle
        // for other routes sets ShowOtherRoute.
        Boot.Play(game, "tap MainButtonManager.OnTouchRouteCategory", "tap MainButtonManager.OnTouchRouteCategory", "tap MainButtonManager.OnTouchShowOtherRoute");
        Assert.Equal(2, PlayerPrefs.GetInt("SHOW_CARGO_ROUTE"));   // the third of three states
        Assert.True(gl.ShowOtherRoute);
        Assert.Empty(Engine.Errors);
    }
}
