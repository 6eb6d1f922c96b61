using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    static void StartWithCrossings()
    {
        Game.Start(() => PlayerPrefs.SetInt("CurrentLevel", 8));
        Game.Do("wait 1");
    }

    static EnemyCarControl NextCar()
    {
        var spawner = Object.FindObjectOfType<CarSpawner>();
        Game.Do("wait 3");
        return spawner.SpawnedCars.Last(c => c.activeSelf).GetComponent<EnemyCarControl>();
    }

    static void HitTaxi(EnemyCarControl vehicle)
    {
        vehicle.transform.position = Game.Car.transform.position;
        Engine.Step();
    }

    static void DropFirstPassenger()
    {
        Game.DriveToNextStop();
        Game.DriveToNextStop();
        Game.Do("wait 2");
        Assert.Equal(1, Game.Car.MenDropped);
    }

    [Fact]
    public void CrashOffersASecondChanceThenRestartsTheLevel()
    {
        StartWithCrossings();
        DropFirstPassenger();
        HitTaxi(NextCar());
        Assert.True(Game.Car.GameOver);
        Assert.True(Game.Logged("[sound] CarCrash"));
        Assert.False(GameManager.Instance.MC.followCamera);
        Game.Do("wait 2");
        Assert.Contains("Second Chance Panel", Game.Do("screen"));
        Game.Do("wait 6");
        string screen = Game.Do("screen");
        Assert.DoesNotContain("Second Chance Panel", screen);
        Assert.Contains("Button Text: 点击重新开始", screen);

        Game.Do("press continue");
        Game.Do("wait 1");
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.False(Game.Car.GameOver);
        Assert.Equal(0, Game.Car.MenDropped);
    }

    [Fact]
    public void CrashBeforeAnyDropOrAfterNoThanksGoesStraightToRestart()
    {
        StartWithCrossings();
        HitTaxi(NextCar());
        Game.Do("wait 2");
        string screen = Game.Do("screen");
        Assert.DoesNotContain("Second Chance Panel", screen);
        Assert.Contains("Button Text: 点击重新开始", screen);

        StartWithCrossings();
        DropFirstPassenger();
        HitTaxi(NextCar());
        Game.Do("wait 2");
        Game.Do("press no-thanks");
        Game.Do("wait 0.5");
        Assert.Contains("Button Text: 点击重新开始", Game.Do("screen"));
    }

    [Fact]
    public void SecondChanceClearsTheCrossingAndASecondCrashEndsTheRun()
    {
        StartWithCrossings();
        DropFirstPassenger();
        var hit = NextCar();
        HitTaxi(hit);
        Game.Do("wait 2");
        var crossing = GameManager.Instance.DeadCrossing;
        Assert.Same(hit.CS.CC, crossing);
        var crossingCars = crossing.CarSpawners.SelectMany(s => s.SpawnedCars).ToList();
        var panel = Game.Canvas.GOPC;
        panel.StartCoroutine(panel.StartOnSecondChance());
        Game.Do("wait 2.1");
        Assert.All(crossingCars, car => Assert.True(car == null));
        Assert.Empty(GameManager.Instance.HitByCarEnemy);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(Game.Car.m_running);
        Game.Do("wait 0.5");
        float y = Game.Car.transform.position.y;
        Game.Do("hold 0.5");
        Assert.True(Game.Car.transform.position.y > y);

        HitTaxi(NextCar());
        Assert.True(Game.Car.GameOver);
        Game.Do("wait 2");
        string screen = Game.Do("screen");
        Assert.DoesNotContain("Second Chance Panel", screen);
        Assert.Contains("Button Text: 点击重新开始", screen);
    }

    [Fact]
    public void ATrainHitStopsItsSpawnerAndItsHornFadesWithDistance()
    {
        StartWithCrossings();
        var spawner = Object.FindObjectOfType<TrainSpwaner>();
        var train = spawner.SpawnedTrains[0].GetComponent<EnemyCarControl>();
        Game.Do("wait 1");
        Assert.True(Game.Logged("[sound] TrainHorn"));
        float far = train.ASTrain.volume;
        Assert.True(far < 0.75f);

        train.transform.position = spawner.transform.parent.position + new Vector3(-4, 3, 0);
        Engine.Step();
        Assert.False(train.GetComponent<BoxCollider2D>().isTrigger);
        HitTaxi(train);
        Assert.True(Game.Car.GameOver);
        Assert.Equal(0.75f, train.ASTrain.volume);
        Assert.Same(spawner.CC, GameManager.Instance.DeadCrossing);
        Assert.Contains(train.gameObject, GameManager.Instance.HitByCarEnemy);
        int trains = spawner.SpawnedTrains.Count;
        Game.Do("wait 8");
        Assert.Equal(trains, spawner.SpawnedTrains.Count);
    }

    [Fact]
    public void AQueuedCarTakesTheSpeedOfTheCarAheadWithinTwoAndAHalfUnits()
    {
        StartWithCrossings();
        var prefab = Object.FindObjectOfType<CarSpawner>().CarPrefabs[0];
        prefab.speed = 2;
        var ahead = Object.Instantiate(prefab, new Vector3(100, 0, 0), new Quaternion { z = -90 });
        prefab.speed = 5;
        var behind = Object.Instantiate(prefab, new Vector3(98, 0, 0), new Quaternion { z = -90 });
        behind.SetPreviousCar(ahead.gameObject);
        Game.Do("wait 0.1");
        Assert.Equal(2, behind.speed);
        behind.transform.position = new Vector3(90, 0, 0);
        Game.Do("wait 0.1");
        Assert.Equal(5, behind.speed);
        Assert.Equal(new Vector2(5, 0).x, behind.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void ACarAheadBeepsOncePerCar()
    {
        StartWithCrossings();
        var prefab = Object.FindObjectOfType<CarSpawner>().CarPrefabs[0];
        var taxi = Game.Car.transform.position;
        var first = Object.Instantiate(prefab, taxi + new Vector3(0, 1.8f, 0), new Quaternion { z = -90 });
        first.speed = 0;
        Game.Do("wait 0.5");
        Assert.Single(Debug.Lines, "[sound] BeepSound");
        Object.Destroy(first.gameObject);
        var second = Object.Instantiate(prefab, taxi + new Vector3(0, 1.8f, 0), new Quaternion { z = -90 });
        second.speed = 0;
        Game.Do("wait 0.5");
        Assert.Equal(2, Debug.Lines.Count(l => l == "[sound] BeepSound"));
    }
}
