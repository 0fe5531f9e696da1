// In-app credit and the full version, the online parts, the platform services, played
// through the player against the server stand-in (started in-process) and the device stand-in.
using System;
using System.Linq;
using Player;
using Server;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineTests
{
    /// <summary>
    /// Starts a GameServer and puts its Url in GAME_SERVER_URL; both server tests call it before
    /// Boot.Game, and their using declarations dispose it when the test ends.
    /// </summary>
    static GameServer Serve()
    {
        var s = new GameServer().Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", s.Url);
        return s;
    }

    // The store fails the purchase; a purchase the store takes fails the receipt check.
    [Fact]
    public void CreditPurchaseIsRefused()
    {
        using var server = Serve();
        var (game, gl) = Boot.Game();
        long cash = gl.CompanyCash[0];
        gl.FullVersion = 0;  // a free game: the title's full-version button opens the store
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnFullVersion");
        // Each server.Log entry reads "path [arguments] -> reply"; opening the store has already
        // asked for the version.
        Assert.Contains("version.php [] -> 1.0.0", server.Log);
        Assert.Equal("$1.09", Object.FindObjectOfType<InApp>().textCost[0].text);
        // The device still fails purchases here, so buying item 0 ends at message 84.
        game.Run("tap InApp.OnBuyCredit 0");
        Assert.Equal(84, gl.MessageIndex);
        Device.PurchaseSucceeds = true;
        // Once the device takes the purchase, the receipt goes to the Android verify call and the
        // reply is receipt_refused. The thirty frames let that reply come back before message 85
        // and the unchanged cash are checked.
        Boot.Play(game, "tap InApp.OnBuyCredit 1", "frame 30");
        Assert.Contains(server.Log, l => l.StartsWith("in_app/verify_receipt_android.php [signature-1` ") && l.EndsWith("-> receipt_refused"));
        Assert.Equal(85, gl.MessageIndex);
        Assert.Equal(cash, gl.CompanyCash[0]);
        server.Stop();  // no answer: the game's own message 15
        Boot.Play(game, "tap InApp.OnClose", "tap TitleManager.OnFullVersion");
        Assert.Equal(15, gl.MessageIndex);
    }

    // Channel list and choice, nickname check, withdrawal, side status.
    [Fact]
    public void ChannelsAndOtherServerCalls()
    {
        using var server = Serve();
        var (game, gl) = Boot.Game();
        game.Run("tap SelectLanguageVC.OnTouchApply");
        // A nickname holding a backquote is refused on input with message 152.
        Boot.Play(game, "open TitleVC/RegisterNickname", "set RegisterNickname.inputNickname a`b", "tap RegisterNickname.OnInputEnded");
        Assert.Equal(152, gl.MessageIndex);
        Boot.Play(game, "tap MessageMgr.buttonMessage", "tap RegisterNickname.OnClose");
        gl.UserID = "pilot"; gl.Passwd = "secret";
        game.Run("open TitleVC/SelectChannel");
        Assert.Equal("Ch.3", Object.FindObjectOfType<SelectChannel>().textChannel[2].text);
        // Picking the third channel, shown as Ch.3, stores 3 under SAVE_CH; after its message the
        // game moves to RegisterCompany.
        Boot.Play(game, "tap SelectChannel.OnShowChannelInfo 2", "tap SelectChannel.OnConfirmOk");
        Assert.Equal(87, gl.MessageIndex);
        Assert.Equal(3, PlayerPrefs.GetInt("SAVE_CH"));
        game.Run("tap MessageMgr.buttonMessage");
        Assert.Equal("RegisterCompany", Application.loadedLevelName);

        (game, gl) = Boot.NewGame();
        Boot.Play(game, "tap SideStatusManager.OnTouchAirportCancel", "tap MessageMgr.buttonOk");
        // UserID and Passwd are not yet set in this new game, and the server answers invalid_user.
        Assert.Contains("airport/cancel_airport_build.php [` ] -> invalid_user", server.Log);  // no reply handler: nothing shown
        gl.UserID = "pilot"; gl.Passwd = "secret";
        Boot.Play(game, "tap MainButtonManager.OnTouchWithdrawChannelForEnding", "tap MessageMgr.buttonOk", "frame 10");
        Assert.Equal(23, gl.MessageIndex);
        // Withdrawing sets SAVE_CH to -1; the ten frames give the reply time to arrive before
        // message 23 is checked.
        Assert.Equal(-1, PlayerPrefs.GetInt("SAVE_CH"));
        game.Run("tap MessageMgr.buttonMessage");
        Assert.Equal("Title", Application.loadedLevelName);
    }

    // The phone's clipboard, notifications and links; Game Center not signed in.
    [Fact]
    public void PlatformServicesAnswerAsAPhone()
    {
        var (game, gl) = Boot.Game();
        Assert.Contains("javaCancelNotification()", Device.Log);  // NotificationManager.Start
        ClipboardManager.clipboard = "ATC-42";
        Assert.Equal("ATC-42", ClipboardManager.clipboard);
        NotificationManager.createLocalNotification(3600, "Your planes have landed");
        // The device records scheduled notifications as (text, seconds) pairs, and exactly one
        // must be there.
        Assert.Equal(("Your planes have landed", 3600), Device.Notifications.Single());
        Boot.Play(game, "tap SelectLanguageVC.OnTouchApply", "tap TitleManager.OnTips", "tap TitleManager.OnFaceBook", "tap TitleManager.OnLeaderBoard");
        // Three taps add only two entries to Device.OpenedUrls, while Application.lastOpenedURL
        // holds a profile link with a scheme of its own.
        Assert.Equal(new[] { "http://studio.example:8081/at4_tips/at4_manual_en.html", "http://facebook.com/examplegamestudio" }, Device.OpenedUrls);
        Assert.Equal("fb://profile/100000000000001", Application.lastOpenedURL);
        // Registering the prefab path lets Resources.Load find the NotificationVC; TryAdd keeps an
        // entry that is already there.
        Table.Prefabs.TryAdd("SubView/Option/NotificationVC", "=NotificationVC");  // nothing in the code opens it
        Object.Instantiate(Resources.Load<GameObject>("SubView/Option/NotificationVC"));
        // One frame lets the view start before its all-on/off toggle is tapped.
        Boot.Play(game, "frame", "tap NotificationVC.OnTouchAllOnOff");
        Assert.Equal("Notifications", Object.FindObjectOfType<NotificationVC>().notificationTitle.text);
        game.Run("tap NotificationVC.OnTouchClose");
        Assert.Null(Object.FindObjectOfType<NotificationVC>());
        Assert.Empty(Engine.Errors);
    }
}
