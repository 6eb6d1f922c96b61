/*
 * Starts at level 8, whose road has crossings, drives the taxi with hold commands to drop the
 * first passenger, then crashes it at a crossing to check the second-chance panel, its countdown
 * and the restart. Other tests watch the crossing traffic itself: trains, speed matching between
 * spawned cars and the warning beep. Helpers share the static Game state, so each test begins with
 * StartWithCrossings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    static void StartWithCrossings(int seed = 1)
    {
        Game.Start(() => PlayerPrefs.SetInt("CurrentLevel", 8), seed);
        Game.Do("wait 1");
    }

    /// <summary>
    /// Two stops and a 2-second wait bring MenDropped to 1; the assert stops later steps from
    /// running on a taxi that already crashed.
    /// </summary>
    static void DropFirstPassenger()
    {
        Game.DriveToNextStop();
        Game.DriveToNextStop();
        Game.Do("wait 2");
        Assert.Equal(1, Game.Car.MenDropped);
    }

    /// <summary>The first crossing ahead of the taxi.</summary>
    static CrossingControl NextCrossing() =>
        GameManager.Instance.RG.transform.Cast<Transform>().Select(t => t.GetComponent<CrossingControl>())
            .First(c => c != null && c.transform.position.y > Game.Car.transform.position.y);

    /// <summary>Drives onto the next crossing's road, stops there and waits for its traffic.</summary>
    static CrossingControl CrashAtTheNextCrossing()
    {
        var crossing = NextCrossing();
        // Holding until 1.45 units past the crossing's centre, then letting go, leaves the taxi
        // stopped on that road, and it waits up to 10 seconds to be hit.
        Game.HoldUntil(() => Game.Car.transform.position.y >= crossing.transform.position.y + 1.45f);
        Game.RunUntil(() => Game.Car.GameOver, 10);
        Assert.True(Game.Car.GameOver);
        return crossing;
    }

    static void AssertOnlyTheRestartIsOffered()
    {
        string screen = Game.Do("screen");
        Assert.DoesNotContain("Second Chance Panel", screen);
        Assert.Contains("Button Text: 点击重新开始", screen);
    }

    [Fact]
    public void CrashOffersASecondChanceForFiveSecondsThenRestartsTheLevel()
    {
        StartWithCrossings();
        DropFirstPassenger();
        CrashAtTheNextCrossing();
        Assert.True(Game.Logged("[sound] CarCrash"));
        Assert.False(GameManager.Instance.MC.followCamera);
        // The panel appears 2 seconds after the crash; 4 seconds later its countdown fill reads
        // 0.1, and one more second ends the offer, so the countdown lasts about five seconds.
        Game.Do("wait 2");
        Assert.Contains("Second Chance Panel", Game.Do("screen"));
        Game.Do("wait 4");
        string screen = Game.Do("screen");
        Assert.Contains("Second Chance Panel", screen);
        Assert.Contains("fill Countdown: 0.1", screen);
        Game.Do("wait 1");
        AssertOnlyTheRestartIsOffered();

        // Restarting keeps the same level and resets the crash and the dropped count.
        Game.Do("press continue");
        Game.Do("wait 1");
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.False(Game.Car.GameOver);
        Assert.Equal(0, Game.Car.MenDropped);
    }

    [Fact]
    public void NoThanksGoesStraightToRestart()
    {
        StartWithCrossings();
        DropFirstPassenger();
        CrashAtTheNextCrossing();
        Game.Do("wait 2");
        Game.Do("press no-thanks");
        Game.Do("wait 0.5");
        AssertOnlyTheRestartIsOffered();
    }

    [Fact]
    public void PressingSecondChanceStopsTheCountdown()
    {
        StartWithCrossings();
        DropFirstPassenger();
        CrashAtTheNextCrossing();
        Game.Do("wait 2");
        // Pressing second chance halts the countdown, so the restart is still not offered 5
        // seconds later.
        Game.Do("press second-chance");
        Game.Do("wait 5");
        string screen = Game.Do("screen");
        Assert.Contains("Second Chance Panel", screen);
        Assert.DoesNotContain("Button Text: 点击重新开始", screen);
    }

    [Fact]
    public void SecondChanceClearsTheCrossingAndASecondCrashEndsTheRun()
    {
        StartWithCrossings();
        DropFirstPassenger();
        var crossing = CrashAtTheNextCrossing();
        Game.Do("wait 2");
        Assert.Same(crossing, GameManager.Instance.DeadCrossing);
        // The crossing's cars and trains are collected before the revive; afterwards each compares
        // equal to null because Unity's equality treats destroyed objects as null.
        var crossingCars = crossing.CarSpawners.SelectMany(s => s.SpawnedCars).Concat(crossing.TrainSpawners.SelectMany(s => s.SpawnedTrains)).ToList();
        Assert.NotEmpty(crossingCars);
        var panel = Game.Canvas.GOPC;
        panel.StartCoroutine(panel.StartOnSecondChance());
        Game.Do("wait 2.1");
        Assert.All(crossingCars, car => Assert.True(car == null));
        Assert.Empty(GameManager.Instance.HitByCarEnemy);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(Game.Car.m_running);
        // After a short wait, one second of holding must move the taxi more than a unit, so the
        // road is clear.
        Game.Do("wait 0.3");
        float y = Game.Car.transform.position.y;
        Game.Do("hold 1");
        Assert.True(Game.Car.transform.position.y > y + 1);
        Assert.False(Game.Car.GameOver);

        // Only one second chance is given: a second crash goes straight to restart.
        CrashAtTheNextCrossing();
        Game.Do("wait 2");
        AssertOnlyTheRestartIsOffered();
    }

    [Fact]
    public void ATrainHitStopsItsSpawnerAndItsHornFadesWithDistance()
    {
        // Seed 3 lays out a train crossing; the first train's horn is quieter than full while far
        // off.
        StartWithCrossings(seed: 3);
        var spawner = Object.FindObjectOfType<TrainSpwaner>();
        Assert.True(Game.Logged("[sound] TrainHorn"));
        Assert.True(spawner.SpawnedTrains[0].GetComponent<AudioSource>().volume < 0.75f);
        Game.RunUntil(() => spawner.SpawnedTrains.Count > 1, 6);
        var train = spawner.SpawnedTrains[1].GetComponent<EnemyCarControl>();
        Assert.True(train.GetComponent<BoxCollider2D>().isTrigger);
        // A train's collider stays a trigger until it comes within 3 units of its spawner's
        // parent, then turns solid.
        Game.RunUntil(() => train.transform.position.x > spawner.transform.parent.position.x - 3, 5);
        Assert.False(train.GetComponent<BoxCollider2D>().isTrigger);

        DropFirstPassenger();
        Assert.Same(spawner.CC, CrashAtTheNextCrossing());
        Assert.Same(spawner.CC, GameManager.Instance.DeadCrossing);
        // The hitting train plays its horn at the full 0.75, and its spawner makes no more trains
        // after the crash.
        var hit = GameManager.Instance.HitByCarEnemy.Single().GetComponent<EnemyCarControl>();
        Assert.True(hit.isTrain);
        Assert.Equal(0.75f, hit.ASTrain.volume);
        int trains = spawner.SpawnedTrains.Count;
        Game.Do("wait 8");
        Assert.Equal(trains, spawner.SpawnedTrains.Count);
    }

    [Fact]
    public void ASpawnedCarTakesTheSpeedOfTheCarAheadWithinTwoAndAHalfUnits()
    {
        StartWithCrossings();
        var spawner = Object.FindObjectOfType<CarSpawner>();
        var cars = spawner.SpawnedCars;
        int queued = 0;
        for (int frame = 0; frame < 1000; frame++)
        {
            int count = cars.Count;
            // Gaps are measured before the step, so the rule is checked against the frame's
            // starting positions: e.g. a gap of 2.0 makes the car behind take the speed of the car
            // ahead, and a gap of 3.0 keeps its prefab's own speed.
            var gaps = Enumerable.Range(1, count - 1).Select(i => Vector3.Distance(cars[i].transform.position, cars[i - 1].transform.position)).ToList();
            Engine.Step();
            for (int i = 1; i < count; i++)
            {
                if (!cars[i].activeSelf) continue;
                var behind = cars[i].GetComponent<EnemyCarControl>();
                float ahead = cars[i - 1].GetComponent<EnemyCarControl>().speed;
                float own = spawner.CarPrefabs.Single(p => behind.name == p.name + "(Clone)").speed;
                Assert.Equal(gaps[i - 1] < 2.5f ? ahead : own, behind.speed);
                Assert.Equal(behind.speed, behind.GetComponent<Rigidbody2D>().velocity.x);
                if (gaps[i - 1] < 2.5f && ahead != own) queued++;
            }
        }
        // queued counts frames where matching changed a speed, so the test fails if no queue ever
        // formed.
        Assert.True(queued > 0);
    }

    [Fact]
    public void ACarCrossingJustAheadBeepsOncePerCar()
    {
        StartWithCrossings();
        DropFirstPassenger();
        var crossing = NextCrossing();
        Assert.NotEmpty(crossing.CarSpawners);
        // The taxi stops half a unit short of the crossing; the 0.2-second wait shows one car
        // beeps only once, and the next car adds exactly one more.
        Game.HoldUntil(() => Game.Car.transform.position.y >= crossing.transform.position.y - 0.5f);
        int Beeps() => Debug.Lines.Count(l => l == "[sound] BeepSound");
        Game.RunUntil(() => Beeps() > 0, 5);
        Game.Do("wait 0.2");
        Assert.Equal(1, Beeps());
        Game.RunUntil(() => Beeps() > 1, 5);
        Assert.Equal(2, Beeps());
        Assert.False(Game.Car.GameOver);
    }
}
