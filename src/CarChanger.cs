using UnityEngine;

/// <summary>
/// Gives the taxi the sprite of the saved car (CarType and CarId).
/// </summary>
public class CarChanger : MonoBehaviour
{
    public Sprite[] NormalCars, VideoCars, VIPCars;

    void Start()
    {
        ChangeCar();
    }

    public void ChangeCar()
    {
        string carType = PlayerPrefs.GetString("CarType");
        Sprite[] cars = carType == "VideoCar" ? VideoCars : carType == "VIPCar" ? VIPCars : NormalCars;
        GetComponent<SpriteRenderer>().sprite = cars[PlayerPrefs.GetInt("CarId")];
    }
}
