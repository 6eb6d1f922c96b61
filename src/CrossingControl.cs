using UnityEngine;

/// <summary>
/// A crossing road piece: its spawners send cars or trains across the road.
/// </summary>
public class CrossingControl : MonoBehaviour
{
    public CarSpawner[] CarSpawners = new CarSpawner[0];
    public TrainSpwaner[] TrainSpawners = new TrainSpwaner[0];

    public void destoryTheCrossingCar()
    {
        foreach (CarSpawner spawner in CarSpawners)
        {
            spawner.SpawnedCars.ForEach(car => Destroy(car));
            spawner.SpawnedCars.Clear();
        }
        foreach (TrainSpwaner spawner in TrainSpawners)
        {
            spawner.SpawnedTrains.ForEach(train => Destroy(train));
            spawner.SpawnedTrains.Clear();
        }
    }
}
