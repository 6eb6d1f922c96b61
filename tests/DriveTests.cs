using System.Linq;
using UnityEngine;
using Xunit;

public class DriveTests
{
    [Fact]
    public void HoldingDrivesThroughTheLevelAndContinueSetsUpTheNext()
    {
        Game.Start();
        Game.Do("wait 4");
        Game.Do("hold 0.5");
        Assert.DoesNotContain("City Name Image", Game.Do("screen"));
        var audio = GameManager.Instance.AM;
        Assert.True(audio.carEngineSimulator.rpm > 1000);
        Assert.Equal((int)audio.carEngineSimulator.rpm, (int)audio.resm.engineCurrentRPM);
        Assert.Equal(Game.Car.transform.position.y + 3, GameManager.Instance.MC.transform.position.y, 3);
        Game.Do("wait 1");
        float stoppedAt = Game.Car.transform.position.y;
        Game.Do("wait 1");
        Assert.Equal(stoppedAt, Game.Car.transform.position.y);
        Assert.True(stoppedAt > -1.5f);

        Game.PlayLevel();
        Assert.True(Game.Car.LevelComplete);
        Assert.Equal(2, Game.Fares.Count);
        Assert.All(Game.Fares, fare => Assert.InRange(fare, 20, 44));
        Assert.Equal(2, Debug.Lines.Count(l => l == "[sound] DoorOpen"));
        Assert.Equal(1f, Game.Canvas.PBC.Fill.fillAmount, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Game.Do("wait 3");
        string screen = Game.Do("screen");
        Assert.Contains("Complete Level: 关卡 1 完成", screen);
        Assert.Contains("Cash Earned: $" + Game.Fares.Sum(), screen);
        Assert.Contains("Button Text: 点击继续", screen);

        Game.Do("press continue");
        Game.Do("wait 1");
        Assert.Equal(0, Game.Car.MenDropped);
        Assert.Contains("Level: 关卡2", Game.Do("screen"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VipDoublesTheFareAndTheCitysLandmarkTriplesItWithFireworks()
    {
        Game.Start(() => PlayerPrefs.SetInt("VIP", 1));
        Game.PlayLevel();
        Assert.All(Game.Fares, fare => { Assert.InRange(fare, 40, 88); Assert.Equal(0, fare % 2); });

        Game.Start(() => PlayerPrefs.SetInt("CurrentLevel", 5));
        Game.PlayLevel();
        Assert.All(Game.Fares.Take(Game.Fares.Count - 1), fare => Assert.InRange(fare, 20, 44));
        Assert.InRange(Game.Fares.Last(), 60, 132);
        Assert.Equal(0, Game.Fares.Last() % 3);
        Game.Do("wait 1");
        Assert.Contains(Engine.Live(), go => go.name.StartsWith("Firework"));
        Assert.Equal(0, PlayerPrefs.GetInt("NormalLocationCount"));
    }

    [Fact]
    public void PickUpPanelShowsOnlyTheNextPassengersCall()
    {
        Game.Start();
        var canvas = Game.Canvas;
        canvas.showPickUpPanel(0);
        Assert.False(canvas.PickUpPanel.activeSelf);
        Game.Car.menPicked = 2;
        canvas.showPickUpPanel(0);
        Assert.False(canvas.PickUpPanel.activeSelf);
        Game.Car.menPicked = 1;
        canvas.showPickUpPanel(0);
        Assert.True(canvas.PickUpPanel.activeSelf);
        Assert.Equal(canvas.pickUpStrings[1], canvas.PickUpText.text);
    }

    [Fact]
    public void NormalLevelsStepThroughTheNormalLocationsAndWrap()
    {
        Game.Start();
        Game.PlayLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("NormalLocationCount"));
        var landmark = GameManager.Instance.LDC;
        Assert.Equal("快点，我上班要迟到了!", landmark.LastLocationString());
        PlayerPrefs.SetInt("NormalLocationCount", 0);
        Assert.Equal("带我去邮局", landmark.LastLocationString());
        PlayerPrefs.SetInt("NormalLocationCount", 2);
        Assert.Contains(landmark.LastLocationString(), new[] { "送我去学校", "去学校", "快点!我上学要迟到了", "让我们去上学吧", "带我去学校" });
        PlayerPrefs.SetInt("NormalLocationCount", 5);
        Assert.Contains("超市", landmark.LastLocationString());

        Game.Start(() => PlayerPrefs.SetInt("NormalLocationCount", 9));
        Assert.Equal("车站", GameManager.Instance.LDC.LocationName.locationText.text);
        Game.PlayLevel();
        Assert.Equal(0, PlayerPrefs.GetInt("NormalLocationCount"));
    }

    [Fact]
    public void ThankYouTextsWrapAndReshuffleAfterTheLast()
    {
        Game.Start(() => PlayerPrefs.SetInt("inspireTextIndex", 5));
        string[] before = (string[])Game.Canvas.InspirationTexts.Clone();
        Game.DriveToNextStop();
        Game.DriveToNextStop();
        Game.Do("wait 3");
        var man = Game.Car.MenToPickUpList[0];
        string text = man.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshPro>().text;
        Assert.StartsWith(before[5] + " <sprite=", text);
        Assert.Equal(0, PlayerPrefs.GetInt("inspireTextIndex"));
        Assert.Equal(before.OrderBy(t => t), Game.Canvas.InspirationTexts.OrderBy(t => t));
        Assert.Contains("谢谢", before);
    }
}
