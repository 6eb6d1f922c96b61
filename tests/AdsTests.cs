/*
 * Exercises the game's ad and native-bridge handling through the Game test host: switches fetched
 * from a server and landing in Const flags, the back key, native messages paying a pending
 * callback, doubled run cash, the rewarded-video bonus and the pause timer after backgrounding.
 * StartAgainstServer runs a SwitchServer on a free local port with a JSON switch file and points
 * WWW_BASE_URL at it for one Game.Start, so the game's posts reach it. Every test starts the game
 * itself, and the checks read Const fields, PlayerPrefs, component state and logged lines.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class AdsTests
{
    static void StartAgainstServer(string switches)
    {
        // Port 0 lets the system pick a free port, and the probe is stopped at once so the switch
        // server can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string file = Path.GetTempFileName();
        File.WriteAllText(file, switches);
        var server = SwitchServer.Start(port, file);
        string before = Environment.GetEnvironmentVariable("WWW_BASE_URL");
        // The redirect lasts only for this Game.Start: the finally block restores the earlier
        // value (removing the variable if it was unset) and stops the server, even if Start
        // throws.
        Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:" + port);
        try { Game.Start(); }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_BASE_URL", before);
            server.Stop();
        }
    }

    [Fact]
    public void SwitchServerRepliesSetTheSwitchesAndInitIsSent()
    {
        // Each flag starts opposite to the value asserted after the first reply, so those asserts
        // show that the reply set the flags.
        Const.permanent_banner = false; Const.forceToExit = true; Const.autoVedio = false;
        StartAgainstServer("{\"1045\":{\"data\":{\"1002\":{\"status\":\"1\"},\"1011\":{\"status\":\"0\"},\"1014\":{\"status\":\"1\"}}}}");
        Assert.True(Const.adShow);
        Assert.True(Const.permanent_banner);
        Assert.False(Const.forceToExit);
        Assert.True(Const.autoVedio);
        Assert.True(Game.Logged("==================================sendToNative {\"cmd\":\"2\",\"exit\":\"0\"}"));

        // The later replies show which flags persist between starts: autoVedio stays true through
        // both, and permanent_banner stays false after the third reply, which nests its data under
        // a different top-level key.
        StartAgainstServer("{\"1045\":{\"data\":{\"1002\":{\"status\":\"0\"}}}}");
        Assert.False(Const.permanent_banner);
        Assert.True(Const.autoVedio);

        StartAgainstServer("{\"9999\":{\"data\":{\"1002\":{\"status\":\"1\"},\"1014\":{\"status\":\"0\"}}}}");
        Assert.False(Const.permanent_banner);
        Assert.True(Const.autoVedio);
    }

    [Fact]
    public void TheBackKeyQuits()
    {
        Game.Start();
        Game.Do("key escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ACloseWithFlagOnePaysThePendingCallbackOnce()
    {
        Game.Start();
        var ads = AdsManagerInfo.Instance;
        var listener = new ExActivityListener();
        int paid = 0;
        ads.ShowBanner(() => paid++);
        Assert.True(Game.Logged("==================================sendToNative {\"cmd\":\"10\"}"));
        // Order matters here: cmd 8 with flag 0 and cmd 1 with flag 1 leave paid at 0, then cmd 9
        // followed by cmd 8 with flag 1 raises it to exactly 1.
        listener.sendToUnity("{\"cmd\":\"8\",\"flag\":\"0\"}");
        listener.sendToUnity("{\"cmd\":\"1\",\"flag\":\"1\"}");
        Assert.Equal(0, paid);
        listener.sendToUnity("{\"cmd\":\"9\",\"flag\":\"1\"}");
        listener.sendToUnity("{\"cmd\":\"8\",\"flag\":\"1\"}");
        Assert.Equal(1, paid);
        // The bare text null is expected to end in a logged error line, not an exception that
        // would fail the test.
        listener.sendToUnity("null");
        Assert.True(Game.Logged("======================ReceiveJavaMessage erro null"));
    }

    [Fact]
    public void DoubleEarningsAddTheRunsCashAgainAndDisableTheButton()
    {
        Game.Start();
        Game.PlayLevel();
        Game.Do("wait 3");
        int run = Game.Canvas.CashCollectedInThisRun, cash = PlayerPrefs.GetInt("Cash");
        // Pressing the double button alone adds nothing, even after 3 s; Give2XMoney then adds the
        // run's cash again about 2 s later, so a run of 50 on 200 cash gives 250 stored and 100
        // collected.
        Game.Do("press double");
        Game.Do("wait 3");
        Assert.Equal(cash, PlayerPrefs.GetInt("Cash"));

        Game.Canvas.GOPC.Give2XMoney();
        Game.Do("wait 2.1");
        Assert.Equal(cash + run, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(2 * run, Game.Canvas.CashCollectedInThisRun);
        Assert.False(Game.Canvas.GOPC.DoubleEarningButton.GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void RewardedVideoAddsAHundred()
    {
        // Starting from 950, the bonus should give 1050 about 2 s after the coroutine starts, in
        // the stored cash, the Cash Amount text and the garage notice.
        Game.Start(() => PlayerPrefs.SetInt("Cash", 950));
        var button = UnityEngine.Object.FindObjectOfType<RewardedVideoButtonControl>();
        button.StartCoroutine(button.StartOnVideoAddCash());
        Game.Do("wait 2.1");
        Assert.Equal(1050, PlayerPrefs.GetInt("Cash"));
        Assert.Contains("text Cash Amount: 1050", Game.Do("screen"));
        Assert.True(HomePanelControl.Instance.GarageNotice.activeSelf);
    }

    [Fact]
    public void ComingBackAfterSixtySecondsOrMoreAsksForAnInterstitial()
    {
        Game.Start();
        // The 40 s of play before backgrounding must not count toward PauseTimer, or the first
        // check would fail (40 + 30 = 70); a 61 s absence brings it to 60 or more.
        Game.Do("wait 40");
        Game.Do("background 30");
        Assert.True(TimerManager.Instance.PauseTimer < 60);
        Game.Do("background 61");
        Assert.True(TimerManager.Instance.PauseTimer >= 60);
    }
}
