using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game as a fresh process would: the game's own static state cleared, saves and
// PlayerPrefs in an empty folder, then the player's boot to the title.
public static class Boot
{
    public static (Player.Game, Global) Game(string dir = null)
    {
        // Each boot gets a new empty folder unless one is passed. A restart test passes the
        // previous folder to read its saves.
        dir ??= Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        // These statics outlive a test in one process. Without clearing them, the next boot would
        // see the previous game's state.
        typeof(Global).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var game = new Player.Game();
        game.Boot();
        return (game, SceneLoader.gl);
    }

    // A new game with the default settings, the tutorial skipped: ends in GameMain at turn 0.
    public static (Player.Game, Global) NewGame(string company = "MyAir")
    {
        var (game, gl) = Game();
        Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnNewGame", "tap GameSetting.OnNext",
            "tap SceneManager.OnNextByGameSetting", "tap SelectBackgroundCities.SelectNum 0",
            "tap SceneManager.OnNextBySelectBackgroundCities", "tap SelectMainHub.OnNext",
            "set RegisterCompany.inputCompanyName " + company, "tap RegisterCompany.OnInputCompanyName",
            "tap RegisterCompany.OnSelectCompanyLogo", "tap SelectCompanyLogo.OnSelectLogo 5",
            "tap RegisterCompany.OnNext", "tap Tutorial.Skip", "tap MessageMgr.buttonOk");
        return (game, gl);
    }

    // Ends turns as a person does: message 8 yes, the results pages as soon as they are up, the news closed.
    public static void EndTurns(Player.Game game, int n)
    {
        for (int i = 0; i < n; i++)
        {
            // frame 1 lets the results page come up before its OnNext taps.
            Play(game, "tap MainButtonManager.OnTouchButton 15", "tap MessageMgr.buttonOk", "frame 1", "tap TurnOverInfoVC.OnNext", "tap TurnOverInfoVC.OnNext");
            // News shows only on some turn-overs.
            if (UnityEngine.Object.FindObjectOfType<News>() != null) game.Run("tap News.OnTouchBack");
        }
    }

    // Runs typed commands; returns what the player printed.
    public static string Play(Player.Game game, params string[] lines)
    {
        var sb = new System.Text.StringBuilder();
        foreach (string line in lines) sb.Append(game.Run(line));
        return sb.ToString();
    }
}
