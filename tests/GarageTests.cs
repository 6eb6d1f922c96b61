/*
 * Restarts the game through OpenGarage for each case, with a hook that writes saved cash and
 * unlocks before start, then drives the garage with press, wait and swipe commands and checks
 * saved prefs, the sub-panels' button states and the taxi's sprite. As the swipes and saved car
 * types show, panel 0 holds normal cars, panel 1 video cars and panel 2 VIP cars.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests
{
    static SubGarageControl Panel(int i) => Scenes.Garage.SubGarages[i];
    static string CarSprite => Game.Car.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// The hook runs inside Game.Start before the program starts, so the garage reads those values
    /// on load; the 4-second wait lets the splash clear before the garage button is pressed.
    /// </summary>
    static void OpenGarage(System.Action prefs = null)
    {
        Game.Start(prefs);
        Game.Do("wait 4");
        Game.Do("press garage");
    }

    [Fact]
    public void UnlockRandomTakesAThousandAndSavesALockedNormalCar()
    {
        // 999 is one short of the 1000 price, so the press leaves cash unchanged and all five
        // normal cars locked.
        OpenGarage(() => PlayerPrefs.SetInt("Cash", 999));
        Game.Do("press unlock-random");
        Game.Do("wait 5");
        Assert.Equal(999, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(5, Panel(0).LockedCar.Count);

        OpenGarage(() => PlayerPrefs.SetInt("Cash", 1500));
        Game.Do("press unlock-random");
        // Scrolling is blocked while the random pick runs and is freed again once the 5-second
        // wait lets it finish.
        Assert.True(Scenes.Garage.disableScrolling);
        Game.Do("wait 5");
        int id = PlayerPrefs.GetInt("CarId");
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Assert.Contains("text Cash Amount: 500", Game.Do("screen"));
        Assert.Equal(4, Panel(0).LockedCar.Count);
        Assert.DoesNotContain(id, Panel(0).LockedCar);
        Assert.Equal(1, PlayerPrefs.GetInt("NormalCar" + id));
        Assert.Equal("NormalCar", PlayerPrefs.GetString("CarType"));
        Assert.True(Panel(0).CarButtons[id].isSelected && Panel(0).CarButtons[id].isUnlocked);
        Assert.False(Scenes.Garage.disableScrolling);

        // With cars 1 to 4 saved, car 5 is the only possible pick; exactly 1000 is enough, and
        // with no wait the save and the payment happen on the press itself.
        OpenGarage(() => { PlayerPrefs.SetInt("Cash", 1000); for (int i = 1; i < 5; i++) PlayerPrefs.SetInt("NormalCar" + i, 1); });
        Game.Do("press unlock-random");
        Assert.Equal(1, PlayerPrefs.GetInt("NormalCar5"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Assert.Empty(Panel(0).LockedCar);
    }

    [Fact]
    public void TappingAnUnlockedCarOfEachGroupSelectsIt()
    {
        OpenGarage(() => { PlayerPrefs.SetInt("NormalCar2", 1); PlayerPrefs.SetInt("VideoCar1", 1); PlayerPrefs.SetInt("VIP", 1); });
        Game.Do("press car 5");
        Assert.True(Game.Logged("OpenURL https://www.instagram.com/examplestudio/"));
        Game.Do("wait 0.6");
        Assert.True(Panel(0).CarButtons[5].isUnlocked && Panel(0).CarButtons[5].isSelected);
        Game.Do("press car 2");
        Assert.Equal("NormalCar2", CarSprite);
        Assert.Equal("NormalCar2", SelectedCarPanelControl.Instance.FirstCar.sprite.name);

        // One left swipe reaches the video panel; selecting a car there clears the selected frame
        // on the normal panel.
        Game.Do("swipe left");
        Game.Do("press car 1");
        Assert.Equal(("VideoCar", 1), (PlayerPrefs.GetString("CarType"), PlayerPrefs.GetInt("CarId")));
        Assert.Equal("VideoCar1", CarSprite);
        Assert.True(Panel(1).CarButtons[1].SelectedFrame.activeSelf);
        Assert.False(Panel(0).CarButtons[2].SelectedFrame.activeSelf);

        Game.Do("swipe left");
        Game.Do("press car 2");
        Assert.Equal("VIPCar2", CarSprite);
        Assert.True(SelectedCarPanelControl.Instance.VIPCarDisplay.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void AVideoCarUnlocksAfterFourVideos()
    {
        OpenGarage();
        var button = Panel(1).CarButtons[0];
        // The label counts the videos still needed: four at first, one after three rewards.
        Assert.Equal("4", button.VideoText.text);
        for (int i = 0; i < 3; i++) Scenes.Garage.OnReceivedCarReward(0);
        Assert.Equal("1", button.VideoText.text);
        Assert.False(button.isUnlocked);
        // The fourth reward goes through the panel's coroutine, which runs over game time, hence
        // the 2.1-second wait before the unlock is checked.
        Panel(1).StartCoroutine(Panel(1).StartOnReceivedCarReward(0));
        Game.Do("wait 2.1");
        Assert.True(button.isUnlocked && button.isSelected);
        Assert.Equal(1, PlayerPrefs.GetInt("VideoCar0"));
        Assert.Equal("VideoCar", PlayerPrefs.GetString("CarType"));
    }

    [Fact]
    public void VipAccessOpensTheVipCarsAndTakingItAwayFallsBackToTheFirstCar()
    {
        OpenGarage();
        Game.Do("swipe left");
        Game.Do("swipe left");
        Game.Do("press car 1");
        Assert.Contains("VIP Panel", Game.Do("screen"));
        Game.Do("press close-vip");

        // Granting access hides the garage and shows the activate panel at once, then the gift
        // panel and the garage notice after 1.5 seconds.
        GameManager.Instance.GiveVIPAccess();
        Assert.False(Scenes.Garage.gameObject.activeSelf);
        Assert.True(GameManager.Instance.VIPActivatePanel.activeSelf);
        Game.Do("wait 1.5");
        Assert.True(GameManager.Instance.VIPGiftPanel.activeSelf);
        Assert.True(HomePanelControl.Instance.GarageNotice.activeSelf);
        Game.Do("press garage");
        Assert.True(Panel(2).CarButtons[1].CarImage.gameObject.activeSelf);
        Game.Do("press car 1");
        Assert.Equal("VIPCar1", CarSprite);

        GameManager.Instance.TakeAwayVIPAccess();
        Assert.Equal(("NormalCar", 0), (PlayerPrefs.GetString("CarType"), PlayerPrefs.GetInt("CarId")));
        Assert.Equal("NormalCar0", CarSprite);
        Assert.Equal(0, PlayerPrefs.GetInt("VIPCar1"));
    }

    [Fact]
    public void AFlickStepsOnePanelWithinTheEndsAndASlowDragSettlesOnTheNearest()
    {
        OpenGarage();
        Assert.Equal("garage panel 0", Game.Do("swipe right"));
        Assert.Equal("garage panel 1", Game.Do("swipe left"));

        // A 300-pixel drag spread over half a second is not a flick, so on release the garage
        // settles on the nearest panel, still panel 1.
        var slowDrag = new UnityEngine.EventSystems.PointerEventData { pressPosition = new Vector2(540, 960), position = new Vector2(240, 960) };
        Scenes.Drag.OnDrag(slowDrag);
        Game.Do("wait 0.5");
        Scenes.Drag.OnEndDrag(slowDrag);
        Game.Do("wait 0.5");
        Assert.Equal(1, Scenes.Garage.SelectedSubPanelNumber);

        // Panel 2 is the last, so a further left swipe stays on it.
        Assert.Equal("garage panel 2", Game.Do("swipe left"));
        Assert.Equal("garage panel 2", Game.Do("swipe left"));
    }
}
