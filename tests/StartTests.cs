using UnityEngine;
using Xunit;

public class StartTests
{
    // Job 1-3: the new-game path from the title ends in GameMain with the chosen company.
    [Fact]
    public void NewGameEndsInGameMain()
    {
        var (game, gl) = Boot.NewGame("Blue Air");
        Assert.Equal("GameMain", Application.loadedLevelName);
        Assert.Equal("Blue Air", gl.CompanyName[0]);
        Assert.Equal(10, gl.AIPlayerNum);
        Assert.Contains("300,000K", game.Show());
        Assert.Empty(Engine.Errors);
    }
}
