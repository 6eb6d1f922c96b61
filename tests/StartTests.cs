/*
 * Checks the first screen: the splash image chosen by the screen's shape, the version text, and
 * that the splash canvas is gone after 4 seconds.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartSceneLoadsTheGameWithTheSplashThatFitsAndTheVersion()
    {
        Game.Start();
        string screen = Game.Do("screen");
        Assert.StartsWith("scene 1", screen);
        Assert.Contains("iPhone Splash", screen);
        Assert.DoesNotContain("iPad Splash", screen);
        Assert.Contains("Version Text: 1.1.0", screen);

        Game.Do("wait 4");
        Assert.DoesNotContain("Canvas Splash", Game.Do("screen"));
    }

    [Fact]
    public void SquareScreenGetsTheIPadSplash()
    {
        // A 1536 by 2048 screen, set before start, gets the iPad splash in place of the iPhone
        // one.
        Game.Start(() => { Screen.width = 1536; Screen.height = 2048; });
        string screen = Game.Do("screen");
        Assert.Contains("iPad Splash", screen);
        Assert.DoesNotContain("iPhone Splash", screen);
    }
}
