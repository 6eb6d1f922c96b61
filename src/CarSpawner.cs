using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a car across the road from its own position and rotation every SpawnInterval seconds. Each car
/// knows the one before it, so a queue keeps its distance; with a Path the cars follow that curve instead.
/// </summary>
public class CarSpawner : MonoBehaviour
{
    public TargetWalker Car;
    public CrossingControl CC;
    public EnemyCarControl[] CarPrefabs;
    public FollowPath Path;
    public float SpawnInterval = 2.5f;
    public List<GameObject> SpawnedCars = new List<GameObject>();
    GameObject previousCar;

    IEnumerator Start()
    {
        while (true)
        {
            SpawnCar();
            yield return new WaitForSeconds(SpawnInterval);
        }
    }

    void SpawnCar()
    {
        EnemyCarControl car = Instantiate(CarPrefabs[Random.Range(0, CarPrefabs.Length)], transform.position, transform.rotation);
        car.CS = this;
        if (previousCar)
        {
            car.SetPreviousCar(previousCar);
        }
        car.followPath = Path != null;
        EnemyCarFollowScript follower = car.GetComponent<EnemyCarFollowScript>();
        follower.pathController = Path;
        follower.enabled = car.followPath;
        previousCar = car.gameObject;
        SpawnedCars.Add(car.gameObject);
    }
}
