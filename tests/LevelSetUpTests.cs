/*
 * Starts the game with chosen saved levels, seeds and screen sizes and checks the start panel
 * text, where passengers, drop points and the landmark are laid, and which city and ending each
 * level gets.
 */
using UnityEngine;
using Xunit;

public class LevelSetUpTests
{
    [Fact]
    public void FirstLevelShowsTheCityPanelAndLaysTheRoadWithItsPassengersAndLandmark()
    {
        Game.Start();
        Game.Do("wait 5");
        string screen = Game.Do("screen");
        Assert.Contains("City Name: 纽约", screen);
        Assert.Contains("Level: 关卡1", screen);
        Assert.Contains("Next City: 第6关前往下一座城市", screen);
        Assert.Contains("Garage Button", screen);

        var spawner = GameManager.Instance.MS;
        // Each passenger stands at the pick-up point of the same index and is bound to that
        // index's drop-off.
        Assert.Equal(2, Game.Car.MenToPickUpList.Count);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(spawner.PickUpPoints[i].IC.transform.position, Game.Car.MenToPickUpList[i].transform.position);
            Assert.Same(spawner.DropOffPoints[i].IG, Game.Car.MenToPickUpList[i].ManDropPoint);
        }
        var landmark = GameManager.Instance.LDC;
        Assert.Equal("邮局", landmark.LocationName.locationText.text);
        // The landmark stands at the second drop point shifted by the first normal gap.
        Assert.Equal(spawner.DropOffPoints[1].DropPoint.transform.position + landmark.NormalLocationGap[0], landmark.transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LevelChoosesTheCityAndWhetherItEndsAtTheCitysLandmark()
    {
        // Each row restarts at one level; e.g. level 12 maps to city 1 and ends at its landmark,
        // level 13 starts city 2, and level 91 is back to city 0 and saves NewYorkShown.
        foreach (var (level, city, final) in new[] { (1, 0, 0), (4, 0, 0), (5, 0, 1), (6, 1, 0), (12, 1, 1), (13, 2, 0), (21, 3, 0), (30, 3, 1), (91, 0, 0) })
        {
            Game.Start(() => PlayerPrefs.SetInt("CurrentLevel", level));
            Assert.Equal(city, Game.Canvas.cityInfoIndex);
            Assert.Equal(final, GameManager.Instance.LDC.FinalorNormal);
            Assert.Equal(level >= 91 ? 1 : 0, PlayerPrefs.GetInt("NewYorkShown"));
        }
    }

    [Fact]
    public void CompletionTextNamesTheLevelOfTheNextCity()
    {
        foreach (var (level, text) in new[] { (6, "NEXT CITY ON LEVEL 13"), (20, "NEXT CITY ON LEVEL 21"), (21, "下一座城市在关卡 31") })
        {
            Game.Start(() => PlayerPrefs.SetInt("CurrentLevel", level));
            Assert.Contains("Next City: " + text, Game.Do("screen"));
        }
    }

    [Fact]
    public void DropPointsStayOnThePlatformSideAndALandmarkBesideTheRoadStandsOffIt()
    {
        // Five seeds vary the layout; each drop point must share its platform's x to three
        // decimals.
        for (int seed = 1; seed <= 5; seed++)
        {
            Game.Start(() => PlayerPrefs.SetInt("NormalLocationCount", 1), seed);
            foreach (var drop in GameManager.Instance.MS.DropOffPoints)
                Assert.Equal(drop.Platfrom.transform.position.x, drop.DropPoint.transform.position.x, 3);
            Assert.True(GameManager.Instance.LDC.transform.position.x > 1.5f);
        }
    }

    [Fact]
    public void LongScreenMovesTheTopPanelAndShrinksTheCityBanner()
    {
        // The size is set in the hook, so the canvas lays out for it on start.
        Game.Start(() => { Screen.width = 1080; Screen.height = 2340; });
        var canvas = Game.Canvas;
        Assert.Equal(850, canvas.TopPanel.anchoredPosition.y);
        Assert.Equal(0.8f, canvas.TopPanel.GetChild(0).localScale.x, 3);
        Assert.Equal(0.8f, canvas.CityNameImage.transform.localScale.x, 3);
        Assert.Equal(692, canvas.PickUpPanel.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
