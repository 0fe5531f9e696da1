// Save, load, continue and delete games, played through the player.
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// The save is made through the in-game option menu (item 3), then the slot is picked,
    /// confirmed with OK, and the closing message is tapped, in that order.
    /// </summary>
    static void Save(Game g, int slot) => Boot.Play(g, "tap MoneyVC.OnTouchOptionMenuItem 3", "tap SaveLoadMgr.SelectSlot " + slot,
        "tap MessageMgr.buttonOk", "tap MessageMgr.buttonMessage");

    /// <summary>
    /// The last tap, SaveLoadMgr.Next, completes the load. The player's output is returned so that
    /// callers can check which screen opened. Passing "frame" as open skips the menu tap, for when
    /// the slot list is already on screen.
    /// </summary>
    static string Load(Game g, int slot, string open = "tap MoneyVC.OnTouchOptionMenuItem 4") =>
        Boot.Play(g, open, "tap SaveLoadMgr.SelectSlot " + slot, "tap MessageMgr.buttonOk", "tap MessageMgr.buttonMessage", "tap SaveLoadMgr.Next");

    /// <summary>
    /// The test below expects the Title level after this.
    /// </summary>
    static void Logout(Game g) => Boot.Play(g, "tap MoneyVC.OnTouchOptionMenuItem 5", "tap MessageMgr.buttonOk");

    /// <summary>
    /// Tests use this path to check that a slot file exists, or to rewrite its bytes directly.
    /// </summary>
    static string SlotFile(int slot) => Application.persistentDataPath + "/savedgame_" + slot + ".dat";

    // The turn, the company, every company's cash, planes and routes (the saved fields), as one string.
    static string State(Global gl)
    {
        // F reads each public field of a plane or route record by reflection. Arrays are joined
        // with spaces, other values use ToString, and the fields are joined with commas;
        // passenger_class and total_seat are left out of the comparison.
        string F(object o) => string.Join(",", o.GetType().GetFields().Where(f => f.Name != "passenger_class" && f.Name != "total_seat")
            .Select(f => f.GetValue(o) is System.Array a ? string.Join(" ", a.Cast<object>()) : f.GetValue(o)?.ToString()));
        // Only the first PlaneNum[i] planes and RouteNum[i] routes of each company count, so
        // unused entries never affect the string. For example, a company with cash 5 and no planes
        // or routes adds "|5||".
        return gl.TurnNum + "|" + gl.CompanyName[0] + "|" + gl.CompanyLogoIndex[0] + "|" + gl.MainCity[0] + string.Concat(Enumerable.Range(0, gl.TotalPlayerNum)
            .Select(i => "|" + gl.CompanyCash[i] + "|" + string.Join(";", gl.Plane[i].Take(gl.PlaneNum[i]).Select(F)) + "|" + string.Join(";", gl.Route[i].Take(gl.RouteNum[i]).Select(F))));
    }

    [Fact]
    public void SavedGameComesBackAfterMoreTurns()
    {
        var (game, gl) = Boot.NewGame();
        Boot.Play(game, "tap MainButtonManager.OnTouchButton 11", "tap BuyPlane.OnSelectModel", "tap SeatConfiguration.OnNext",
            "tap UpgradePlane.OnNext", "tap ConfirmBuyPlane.OnOrderNormal", "tap MessageMgr.buttonMessage");
        // The loop ends at the first turn with any route, but runs no more than 12 turns.
        for (int i = 0; i < 12 && gl.RouteNum.Sum() == 0; i++) Boot.EndTurns(game, 1);  // until the AI airlines fly routes
        Assert.NotEqual(0, gl.RouteNum.Sum());
        // The snapshot is taken right after saving, so it matches what slot 0 holds.
        Save(game, 0);
        string saved = State(gl);
        Boot.EndTurns(game, 2);
        // The state must change after the two turns; otherwise, the equality after loading would
        // prove nothing.
        Assert.NotEqual(saved, State(gl));
        Load(game, 0);
        Assert.Equal(saved, State(gl));
        Assert.Equal(1, gl.PlaneNum[0]);
        Assert.Equal("GameMain", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SlotLabelDeleteAndBugReport()
    {
        var (game, gl) = Boot.NewGame();
        Save(game, 1);
        string screen = game.Show();
        Assert.Contains("buttonSlots1/TextTime: \"1960.1\"", screen);
        Assert.Contains("buttonSlots1/TextCompanyName: \"MyAir\"", screen);
        Assert.Contains("buttonSlots1/Text: \"Easy\t", screen);
        Assert.Contains("buttonSlots5 [button] (disabled)", screen);  // the autosave slot is not for saving
        // The first BugReport-then-delete pass sends one mail with the data path and slot 1 and
        // leaves the file in place. Repeating the same taps brings up message 6 instead, and the
        // file is deleted only after OK.
        Boot.Play(game, "tap SaveLoadMgr.BugReport", "tap SaveLoadMgr.SelectDelete 1");
        Assert.Equal((Application.persistentDataPath, 1), Device.Mails.Single());
        Assert.True(File.Exists(SlotFile(1)));
        Boot.Play(game, "tap SaveLoadMgr.BugReport", "tap SaveLoadMgr.SelectDelete 1");
        Assert.Equal(6, gl.MessageIndex);
        game.Run("tap MessageMgr.buttonOk");
        Assert.False(File.Exists(SlotFile(1)));
        Assert.Contains("buttonSlots1/TextEmpty: \"Empty\"", game.Show());
        Assert.Empty(Engine.Errors);
    }

    // The autosave (slot 5, at the turn-over) loaded from the title; then the logout save (slot 6) continued.
    [Fact]
    public void AutosaveLoadAndContinueFromTheTitle()
    {
        var (game, gl) = Boot.NewGame();
        Boot.EndTurns(game, 1);
        Assert.True(File.Exists(SlotFile(5)));
        // The snapshot is taken after the turn ends, which is when the autosave is written.
        string saved = State(gl);
        Logout(game);
        Assert.Equal("Title", Application.loadedLevelName);
        // The slot list must show slot 5 one month after the 1960.1 start.
        Assert.Contains("buttonSlots5/TextTime: \"1960.2\"", Boot.Play(game, "tap TitleManager.OnLoadGame", "show"));
        Load(game, 5, "frame");
        Assert.Equal("GameMain", Application.loadedLevelName);
        Assert.Equal(saved, State(gl));
        // Logging out again writes the logout save, which enables the previous-game button on the
        // title.
        Logout(game);
        Assert.DoesNotContain("buttonPreGame [button] (disabled)", game.Show());
        game.Run("tap TitleManager.OnPreviousGame");
        Assert.Equal(saved, State(gl));
        Assert.Empty(Engine.Errors);
    }

    // Missing saves cannot be picked; a save whose version key is under 100 counts as none; a cut-off
    // save is refused with message 3 (after the running game was already cleared, as the code does).
    [Fact]
    public void MissingAndCorruptSavesAreRefused()
    {
        // A fresh game with no saves: both load buttons are disabled.
        var (game, gl) = Boot.Game();
        string title = game.Show();
        Assert.Contains("buttonLoadGame [button] (disabled)", title);
        Assert.Contains("buttonPreGame [button] (disabled)", title);
        (game, gl) = Boot.NewGame();
        Save(game, 0);
        byte[] bytes = File.ReadAllBytes(SlotFile(0));
        // Slot 0 is cut to half its length.
        File.WriteAllBytes(SlotFile(0), bytes.Take(bytes.Length / 2).ToArray());
        // Slot 1 gets a payload whose first backtick-separated field is 99.
        File.WriteAllBytes(SlotFile(1), System.Convert.FromBase64String(TGlib.TGEncode.Encode("99`x`0`0`Old")));
        // The load screen is closed and reopened so that the slot list reflects the files changed
        // above.
        string screen = Boot.Play(game, "tap SaveLoadMgr.Close", "tap MoneyVC.OnTouchOptionMenuItem 4", "show");
        // The cut-off save still shows its company name, so it is refused only when it is loaded.
        Assert.Contains("buttonSlots0/TextCompanyName: \"MyAir\"", screen);
        Assert.Contains("buttonSlots1 [button] (disabled)", screen);
        Assert.Contains("buttonSlots1/TextEmpty: \"Empty\"", screen);
        Boot.Play(game, "tap SaveLoadMgr.SelectSlot 0", "tap MessageMgr.buttonOk");
        Assert.Equal(3, gl.MessageIndex);
        Assert.DoesNotContain("buttonNext", game.Show());
        Assert.Empty(Engine.Errors);
    }

    // At turn 24 or later the load goes through the full-version check: refused in a free game.
    [Fact]
    public void LoadAtTurn24GoesThroughTheFullVersionCheck()
    {
        var (game, gl) = Boot.NewGame();
        gl.TurnNum = 24;  // stands for 24 turns played
        Save(game, 2);
        // The full version is turned off only after saving, so the load itself is what opens the
        // store.
        gl.FullVersion = 0;
        Assert.Contains("opened: InAppVC", Load(game, 2));
        Assert.Equal("GameMain", Application.loadedLevelName);
        gl.FullVersion = 1;  // as Global.Start sets it
        // After the store is closed, Next completes the load: turn 24 comes back and the save
        // screen is gone.
        Boot.Play(game, "tap InApp.OnClose", "tap SaveLoadMgr.Next");
        Assert.Equal(24, gl.TurnNum);
        Assert.Null(Object.FindObjectOfType<SaveLoadMgr>());
        Assert.Empty(Engine.Errors);
    }
}
