/*
 * Drives levels through the Game test host and checks what the player sees and keeps: car motion
 * and engine rpm while the button is held, fares, the level summary and the next level, the VIP
 * and landmark fare multipliers, passenger destination pop-ups and the rotation of thank-you
 * texts. DestinationPopUp drives stop by stop up to the last pick-up and reads the last text line
 * from the screen dump. Tests pass a set-up action to Game.Start to seed PlayerPrefs, and a seed
 * where a random choice must be fixed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DriveTests
{
    /// <summary>Drives to the last passenger's pick-up and reads the destination pop-up on screen.</summary>
    static string DestinationPopUp()
    {
        // Pick-ups and drops alternate, so for n passengers the last pick-up is stop 2n - 1; with
        // 2 passengers the loop drives 3 stops.
        for (int i = 0; i < 2 * Game.Car.MenToPickUpList.Count - 1; i++) Game.DriveToNextStop();
        Game.Do("wait 1.5");
        // The pop-up is the last screen line beginning with "  text Text: "; if there is none,
        // Last throws and the test fails.
        return Game.Do("screen").Split('\n').Last(l => l.StartsWith("  text Text: ")).Substring("  text Text: ".Length);
    }

    [Fact]
    public void HoldingDrivesThroughTheLevelAndContinueSetsUpTheNext()
    {
        Game.Start();
        Game.Do("wait 4");
        // Holding for 0.5 s must lift the simulator above 1000 rpm, with the sound asset's rpm
        // matching it, and keep GameManager's MC 3 units above the car, to 3 decimals.
        Game.Do("hold 0.5");
        Assert.DoesNotContain("City Name Image", Game.Do("screen"));
        var audio = GameManager.Instance.AM;
        Assert.True(audio.carEngineSimulator.rpm > 1000);
        Assert.Equal((int)audio.carEngineSimulator.rpm, (int)audio.resm.engineCurrentRPM);
        Assert.Equal(Game.Car.transform.position.y + 3, GameManager.Instance.MC.transform.position.y, 3);
        // After release the car must come to rest within a second: its y stays the same over the
        // next second and is above -1.5.
        Game.Do("wait 1");
        float stoppedAt = Game.Car.transform.position.y;
        Game.Do("wait 1");
        Assert.Equal(stoppedAt, Game.Car.transform.position.y);
        Assert.True(stoppedAt > -1.5f);

        Game.PlayLevel();
        Assert.True(Game.Car.LevelComplete);
        // Level 1 has two passengers, each paying 20 to 44, and plays the door-open sound twice.
        Assert.Equal(2, Game.Fares.Count);
        Assert.All(Game.Fares, fare => Assert.InRange(fare, 20, 44));
        Assert.Equal(2, Debug.Lines.Count(l => l == "[sound] DoorOpen"));
        Assert.Equal(1f, Game.Canvas.PBC.Fill.fillAmount, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Game.Do("wait 3");
        string screen = Game.Do("screen");
        // By the time the summary shows, CurrentLevel is already 2, and the summary gives the
        // total of both fares.
        Assert.Contains("Complete Level: 关卡 1 完成", screen);
        Assert.Contains("Cash Earned: $" + Game.Fares.Sum(), screen);
        Assert.Contains("Button Text: 点击继续", screen);

        Game.Do("press continue");
        Game.Do("wait 1");
        // Continuing resets MenDropped and carries the earned cash into the shown total.
        Assert.Equal(0, Game.Car.MenDropped);
        screen = Game.Do("screen");
        Assert.Contains("Level: 关卡2", screen);
        Assert.Contains("Cash Amount: " + Game.Fares.Sum(), screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VipDoublesTheFareAndTheCitysLandmarkTriplesItNotSixTimesWithFireworks()
    {
        Game.Start(() => { PlayerPrefs.SetInt("VIP", 1); PlayerPrefs.SetInt("CurrentLevel", 5); }, seed: 6);
        Assert.Equal("自由女神像", DestinationPopUp());
        Game.PlayLevel();
        Assert.True(Game.Car.LevelComplete);
        // With VIP, every fare but the last is the normal 20 to 44 doubled, so it is even and
        // between 40 and 88; the landmark fare must be a multiple of 3 below 120, where 20 × 6 =
        // 120 would be the smallest fare multiplied six times.
        Assert.All(Game.Fares.Take(Game.Fares.Count - 1), fare => { Assert.InRange(fare, 40, 88); Assert.Equal(0, fare % 2); });
        Assert.InRange(Game.Fares.Last(), 60, 119);
        Assert.Equal(0, Game.Fares.Last() % 3);
        Game.Do("wait 1");
        Assert.Contains(Engine.Live(), go => go.name.StartsWith("Firework"));
        // A landmark drop does not advance NormalLocationCount.
        Assert.Equal(0, PlayerPrefs.GetInt("NormalLocationCount"));
    }

    [Fact]
    public void DrivingOnFromADropShowsTheNextPassengersCall()
    {
        Game.Start();
        Game.DriveToNextStop();
        // Right after the first drop no pick-up panel shows; after the next stop, a wait and a
        // hold, the panel text is pickUpStrings[1].
        Assert.DoesNotContain("Pick Up Panel", Game.Do("screen"));
        Game.DriveToNextStop();
        Game.Do("wait 2");
        Game.Do("hold 1");
        Game.Do("wait 0.5");
        Assert.Contains("text Pick Up Text: " + Game.Canvas.pickUpStrings[1], Game.Do("screen"));
    }

    [Fact]
    public void TheLastPickUpAsksForTheNormalLocationAndLevelsStepThroughThemAndWrap()
    {
        Game.Start();
        Assert.Equal("带我去邮局", DestinationPopUp());
        Game.PlayLevel();
        // Finishing a level advances NormalLocationCount, and at 9 the location text is 车站 and
        // finishing wraps the count to 0.
        Assert.Equal(1, PlayerPrefs.GetInt("NormalLocationCount"));

        Game.Start(() => PlayerPrefs.SetInt("NormalLocationCount", 2));
        // At count 2 the pop-up picks one of several phrasings, so any listed one passes.
        Assert.Contains(DestinationPopUp(), new[] { "送我去学校", "去学校", "快点!我上学要迟到了", "让我们去上学吧", "带我去学校" });
        Game.Start(() => PlayerPrefs.SetInt("NormalLocationCount", 5));
        Assert.Contains("超市", DestinationPopUp());

        Game.Start(() => PlayerPrefs.SetInt("NormalLocationCount", 9));
        Assert.Equal("车站", GameManager.Instance.LDC.LocationName.locationText.text);
        Game.PlayLevel();
        Assert.Equal(0, PlayerPrefs.GetInt("NormalLocationCount"));
    }

    [Fact]
    public void ThankYouTextsWrapAndReshuffleAfterTheLast()
    {
        // Starting at index 5, the passenger's text must be entry 5 followed by a sprite tag; the
        // index then wraps to 0 and the array is reshuffled into another order of the same
        // entries.
        Game.Start(() => PlayerPrefs.SetInt("inspireTextIndex", 5));
        string[] before = (string[])Game.Canvas.InspirationTexts.Clone();
        Game.DriveToNextStop();
        Game.DriveToNextStop();
        Game.Do("wait 3");
        var man = Game.Car.MenToPickUpList[0];
        string text = man.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshPro>().text;
        Assert.StartsWith(before[5] + " <sprite=", text);
        Assert.Equal(0, PlayerPrefs.GetInt("inspireTextIndex"));
        Assert.NotEqual(before, Game.Canvas.InspirationTexts);
        Assert.Equal(before.OrderBy(t => t), Game.Canvas.InspirationTexts.OrderBy(t => t));
        Assert.Contains("谢谢", before);
    }
}
