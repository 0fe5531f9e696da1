using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game as a fresh process would: the game's own static state cleared, saves and
// PlayerPrefs in an empty folder, then the player's boot to the title.
public static class Boot
{
    public static (Player.Game, Global) Game()
    {
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        typeof(Global).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var game = new Player.Game();
        game.Boot();
        return (game, SceneLoader.gl);
    }
}
