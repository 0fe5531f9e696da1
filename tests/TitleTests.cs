/*
 * Tests of the title screen cover three things: the first-run language prompt, the stored choice
 * read back when a second Boot.Game starts from the same persistentDataPath, and the graphics,
 * emission, credits and quit controls.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
    // The first run asks for a language; the choice is applied, kept, and not asked again.
    [Fact]
    public void FirstRunLanguageChoiceIsKept()
    {
        var (game, gl) = Boot.Game();
        Assert.Contains("Select Language", game.Show());
        Boot.Play(game, "tap SelectLanguageVC.OnTouchSelectLanguage 2", "tap SelectLanguageVC.OnTouchApply");
        Assert.Equal(2, gl.Language);
        Assert.Contains("\"New Game\"", game.Show());   // Spanish is not shipped: English texts
        // The second game reuses the first run's data path, so the language must come back as 2
        // without the prompt.
        var (again, gl2) = Boot.Game(Application.persistentDataPath);
        Assert.Equal(2, gl2.Language);
        Assert.DoesNotContain("Select Language", again.Show());
    }

    [Fact]
    public void GraphicsCreditsAndQuit()
    {
        var (game, gl) = Boot.Game();
        Boot.Play(game, "tap TitleManager.OnGraphicSetting", "tap GraphicSetting.setGraphic 2",
            "tap GraphicSetting.OnTouchEmission", "tap GraphicSetting.Close");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // The default of 1 means this check fails if the emission key was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("EARTH_EMISSION", 1));
        Assert.Contains("V1.2.0 free", Boot.Play(game, "tap TitleManager.OnCredit", "show"));
        // Pressing Escape opens the quit screen, and its quit button sets game.Quit.
        Assert.Contains("QuitVC", Boot.Play(game, "key Escape"));
        Boot.Play(game, "tap QuitVC.OnTouchQuit");
        Assert.True(game.Quit);
    }
}
