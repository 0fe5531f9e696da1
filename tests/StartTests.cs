using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    // Jobs 1-3 with the default settings: GameMain with the company, its hub and 10 AI airlines.
    [Fact]
    public void NewGameEndsInGameMain()
    {
        var (game, gl) = Boot.NewGame("Blue Air");
        Assert.Equal("GameMain", Application.loadedLevelName);
        Assert.Equal("Blue Air", gl.CompanyName[0]);
        Assert.Equal(10, gl.AIPlayerNum);
        var hubs = Enumerable.Range(0, gl.TotalPlayerNum).Select(u => gl.MainCity[u]).ToList();
        Assert.Equal(hubs.Count, hubs.Distinct().Count());
        Assert.All(hubs, c => Assert.Equal(1, gl.CitySelection[c]));
        Assert.Equal(10, Enumerable.Range(1, 10).Select(u => gl.CompanyName[u]).Distinct().Count());
        Assert.Contains("300,000K", game.Show());
        Assert.Empty(Engine.Errors);
    }

    // Other settings: 5 AI, hard, free mode with 2 years passing and +$300M, 1970, 200 cities, hub on the globe;
    // an empty company name is refused (message 11).
    [Fact]
    public void OtherSettingsAndAnEmptyName()
    {
        var (game, gl) = Boot.Game();
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame",
            "set GameSetting.computerPlayerNum 5", "set GameSetting.gameLevel 2", "set GameSetting.gameMode 1",
            "set GameSetting.timePassing 2", "set GameSetting.playerCash 3",
            "set GameSetting.startTurnNum 120", "tap GameSetting.OnNext", "tap SceneManager.OnNextByGameSetting",
            "tap SelectBackgroundCities.SelectNum 1", "tap SceneManager.OnNextBySelectBackgroundCities",
            "tap PlanetManager.TouchCitySymbolInSelectMainHubScene 0", "tap SelectMainHub.OnNext", "tap RegisterCompany.OnNext");
        Assert.Equal(11, gl.MessageIndex);
        Assert.Equal("SelectMainHub", Application.loadedLevelName);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "set RegisterCompany.inputCompanyName Second Air",
            "tap RegisterCompany.OnInputCompanyName", "tap RegisterCompany.OnSelectCompanyLogo",
            "tap SelectCompanyLogo.OnSelectLogo 7", "tap RegisterCompany.OnNext");
        Assert.Equal("GameMain", Application.loadedLevelName);
        Assert.Equal("Second Air", gl.CompanyName[0]);
        Assert.Equal(200, gl.SelectedCityNum);
        Assert.Equal(0, gl.MainCity[0]);
        Assert.Equal(5, gl.AIPlayerNum);
        Assert.Equal(2, gl.GameLevel);
        Assert.Equal(600000, gl.CompanyCash[0]);
        Assert.Equal(120 + 24, gl.TurnNum);          // two years run before the player starts
        Assert.True(Enumerable.Range(1, 5).Sum(u => gl.PlaneNum[u]) > 0);
        Assert.Equal(0, gl.PlaneNum[0]);
        Assert.Empty(Engine.Errors);
    }

    // Jobs 4-5: the tutorial advances and can be skipped; the map: a city, the search, the toggles.
    [Fact]
    public void TutorialAndMap()
    {
        var (game, gl) = Boot.Game();
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame", "tap GameSetting.OnNext",
            "tap SceneManager.OnNextByGameSetting", "tap SelectBackgroundCities.SelectNum 0",
            "tap SceneManager.OnNextBySelectBackgroundCities", "tap SelectMainHub.OnNext",
            "set RegisterCompany.inputCompanyName MyAir", "tap RegisterCompany.OnInputCompanyName",
            "tap RegisterCompany.OnSelectCompanyLogo", "tap SelectCompanyLogo.OnSelectLogo 5", "tap RegisterCompany.OnNext");
        Assert.True(gl.TutorialOn);
        Boot.Play(game, "tap Tutorial.Next");
        Assert.True(gl.TutorialIdx > 0);
        Boot.Play(game, "tap Tutorial.Skip", "tap MessageMgr.buttonOk");
        Assert.False(gl.TutorialOn);
        Assert.Equal(1, gl.TutorialDone);

        Boot.Play(game, "tap PlanetManager.TouchCitySymbol 6");
        Assert.Equal(6, gl.SelectedCity);
        Assert.Contains("\"  Tokyo\"", Boot.Play(game, "set CitySearch.input_search tok", "tap CitySearch.OnInputFinished", "show"));
        Boot.Play(game, "tap MainButtonManager.OnTouchRouteCategory", "tap MainButtonManager.OnTouchShowOtherRoute");
        Assert.Equal(1, PlayerPrefs.GetInt("SHOW_CARGO_ROUTE"));
        Assert.True(gl.ShowOtherRoute);
        Assert.Empty(Engine.Errors);
    }
}
