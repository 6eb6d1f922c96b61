using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a train across the track every SpawnInterval seconds until a train hits the taxi.
/// </summary>
public class TrainSpwaner : MonoBehaviour
{
    public TargetWalker Car;
    public CrossingControl CC;
    public EnemyCarControl TrainPrefab;
    public float SpawnInterval = 6f;
    public List<GameObject> SpawnedTrains = new List<GameObject>();
    bool stopped;

    IEnumerator Start()
    {
        while (!stopped)
        {
            EnemyCarControl train = Instantiate(TrainPrefab, transform.position, transform.rotation);
            train.TS = this;
            SpawnedTrains.Add(train.gameObject);
            yield return new WaitForSeconds(SpawnInterval);
        }
    }

    public void StopSpawnTrain()
    {
        stopped = true;
    }
}
