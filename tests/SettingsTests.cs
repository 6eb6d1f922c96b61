/*
 * Checks the settings panel's audio and vibration switches, its open and close animation, the
 * music volume over a level and the leaderboard button, each test starting a fresh game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// The 1-second wait lets the panel's animation finish before its buttons are pressed.
    /// </summary>
    static void OpenSettings()
    {
        Game.Do("press settings");
        Game.Do("wait 1");
    }

    [Fact]
    public void AudioAndVibrationSwitchOffAreSavedAndKeptOnTheNextLevel()
    {
        Game.Start();
        Game.Do("wait 4");
        OpenSettings();
        Game.Do("press audio");
        Game.Do("press vibration");
        // A saved 1 marks each switch as off; clearing the log just after means only sounds and
        // haptics from the played level are checked.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Audio"), PlayerPrefs.GetInt("Vibration")));
        Debug.Lines.Clear();
        Game.PlayLevel();
        Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("[sound]") || l.StartsWith("[haptic]"));

        // Continuing to the next level shows the off setting kept: music volume 0 until audio is
        // switched back on, which restores 0.15.
        Game.Do("wait 3");
        Game.Do("press continue");
        Game.Do("wait 1");
        Assert.False(SettingsPanelControl.Instance.AudioOn);
        Assert.Equal(0, GameManager.Instance.AM.ASBG.volume);
        OpenSettings();
        Game.Do("press audio");
        Assert.True(SettingsPanelControl.Instance.AudioOn);
        Assert.Equal(0.15f, GameManager.Instance.AM.ASBG.volume);
    }

    [Fact]
    public void MusicPlaysWhileTheLevelRunsAndStopsWhenItIsComplete()
    {
        Game.Start();
        var audio = GameManager.Instance.AM;
        Assert.Equal(0.15f, audio.ASBG.volume);
        Game.PlayLevel();
        Assert.Equal(0, audio.ASBG.volume);
    }

    [Fact]
    public void ASecondPressWhileThePanelAnimatesIsIgnored()
    {
        Game.Start();
        var settings = SettingsPanelControl.Instance;
        Game.Do("press settings");
        // The second press lands mid-animation and is dropped, so the panel ends open.
        Game.Do("press settings");
        Assert.True(settings.CloseOrOpen);
        Game.Do("wait 1");
        Assert.Equal(1f, settings.GDPRButton.transform.localScale.x, 3);
        Assert.False(settings.GDPRButton.GetComponent<UnityEngine.UI.Button>().interactable);
        Game.Do("press settings");
        Game.Do("wait 1");
        Assert.False(settings.CloseOrOpen);
        Assert.Equal(0f, settings.AudioButton.transform.localScale.x, 3);
    }

    [Fact]
    public void LeaderboardSignsInFirstAndReportsTheLastLevelDone()
    {
        Game.Start();
        Game.Do("wait 4");
        Game.Do("press leaderboard");
        Assert.True(Game.Logged("[leaderboard] signed in as Player"));
        Assert.Empty(Social.Scores);

        Game.Start(() => PlayerPrefs.SetInt("CurrentLevel", 7));
        Game.Do("wait 4");
        Game.Do("press leaderboard");
        // At level 7 the score sent is 6, the last level finished; at the starting level nothing
        // is reported.
        Assert.Equal(new[] { 6L }, Social.Scores.Select(s => s.score));
        Assert.True(Game.Logged("[leaderboard] board: Player 6"));
    }
}
