// The landing simulation, entered from a game (message 204, a landing trial used) or from
// the title, flown with FlightInfo's throttle, flap, gear and brake handlers until it is judged.
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LandingTests
{
    // A new game has no landing trial; the month's end gives one, which message 204 spends.
    static (Player.Game, Global) EnterFromGame()
    {
        // A new game starts with no landing trial, so the simulation button stays hidden until the
        // month ends.
        var (game, gl) = Boot.NewGame();
        Assert.False(Object.FindObjectOfType<MainButtonManager>().landing_simulation_button.gameObject.activeSelf);
        // Ending the month grants one trial: the next-turn message, its OK, then both pages of the
        // turn-over summary.
        Boot.Play(game, "tap MainButtonManager.ShowNextTurnMessage", "tap MessageMgr.buttonOk",
            "tap TurnOverInfoVC.OnNext", "tap TurnOverInfoVC.OnNext");
        Assert.True(Object.FindObjectOfType<MainButtonManager>().landing_simulation_button.gameObject.activeSelf);
        Boot.Play(game, "tap MainButtonManager.OnTouchLandingSimulation", "tap MessageMgr.buttonCancel");
        // Cancelling the confirmation leaves the trial unspent. The OK below spends it.
        Assert.Equal(1, gl.User[0].landing_trial);  // cancelled: nothing spent
        // Errors from reaching the game are dropped, so each test's final Assert.Empty covers only
        // the landing.
        Engine.Errors.Clear();  // the landing's own run is checked from here
        Boot.Play(game, "tap MainButtonManager.OnTouchLandingSimulation", "tap MessageMgr.buttonOk");
        Assert.Equal("LandingSimulator", Application.loadedLevelName);
        Assert.Equal(0, gl.User[0].landing_trial);
        return (game, gl);
    }

    /// <summary>
    /// Without gear, a one-frame step takes the gear tap's place and the sequence keeps its shape.
    /// Flaps and brake go to full and throttle to the given value, then 7000 frames let the flight
    /// be judged. The result screen's text is appended for the callers to search.
    /// </summary>
    static string Fly(Player.Game game, bool gear, float throttle) => Boot.Play(game,
        gear ? "tap FlightInfo.OnLandingGear" : "frame 1", "set FlightInfo.sliderFlaps 1", "tap FlightInfo.OnFlapChanged",
        "set FlightInfo.sliderThrottle " + throttle, "tap FlightInfo.OnThrottleChanged",
        "set FlightInfo.sliderBrake 1", "tap FlightInfo.OnBrakeChanged", "frame 7000") + game.Show();

    [Fact]
    public void GoodLandingEarns1000()
    {
        var (game, gl) = EnterFromGame();
        long cash = gl.CompanyCash[0], value = gl.CompanyValue[0];
        string shown = Fly(game, true, 0.2f);
        Assert.Contains("textCash: \"1,000K\"", shown);
        Assert.Equal(cash + 1000, gl.CompanyCash[0]);
        Assert.Equal(value + 1000, gl.CompanyValue[0]);
        Assert.Equal(1, gl.User[0].landing_success);
        game.Run("tap LandingResult.OnConfirm");
        Assert.Equal("GameMain", Application.loadedLevelName);
        // Cash is shown in thousands with group separators, so a cash of 301000 reads "301,000K".
        Assert.Contains($"cash: \"{cash + 1000:N0}K\"", game.Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TooFastLandingCosts100()
    {
        var (game, gl) = EnterFromGame();
        long cash = gl.CompanyCash[0], value = gl.CompanyValue[0];
        string shown = Fly(game, true, 0.5f);
        Assert.Contains("You landed too fast.", shown);
        Assert.Contains("textCash: \"-100K\"", shown);
        Assert.Equal(cash - 100, gl.CompanyCash[0]);
        Assert.Equal(value - 100, gl.CompanyValue[0]);
        Assert.Equal(0, gl.User[0].landing_success);
        Assert.Empty(Engine.Errors);
    }

    // From the title there is no trial to spend; the result still goes to the (blank) company.
    [Fact]
    public void LandingWithoutGearFailsFromTitle()
    {
        var (game, gl) = Boot.Game();
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnTouchLandingSimulation");
        Assert.Equal("LandingSimulator", Application.loadedLevelName);
        string shown = Fly(game, false, 0.2f);
        Assert.Contains("You landed without lowering the landing gear.", shown);
        // With no game loaded, the penalty still lands on company 0, whose cash is expected to
        // start at zero.
        Assert.Equal(-100, gl.CompanyCash[0]);
        Assert.Empty(Engine.Errors);
    }
}
