/*
 * Shows the chosen car in one of two displays and spins two decorations at opposite rates; Awake
 * stores the instance so other code can call showTheSelectedCar.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class SelectedCarPanelControl : MonoBehaviour
{
    public static SelectedCarPanelControl Instance;

    public GameObject FirstCarDisplay, VIPCarDisplay;
    public Image FirstCarShadow, FirstCar;

    public GameObject RotateDeco1, rotateDeco2;


    public float[] NomralCarLightPositionY;
    public float[] NormalCarightScalle;

    public float[] VideoCarLightPositionY;
    public float[] VideoCarLightScale;



    public void Update()
    {
        var roundSpeed = 50f;

        RotateDeco1.transform.Rotate(0f, 0f, roundSpeed * Time.deltaTime);
        // The second decoration turns the other way at 1.5 times the speed, 75 degrees per second
        // against 50.
        rotateDeco2.transform.Rotate(0f, 0f, -1.5f * roundSpeed * Time.deltaTime);
    }
    public void showTheSelectedCar(Sprite carSprite, Sprite shadowSprite, bool isVIP, int carId)
    {
        if (!isVIP)
        {
            VIPCarDisplay.SetActive(false);
            FirstCarDisplay.SetActive(true);
            FirstCarShadow.sprite = shadowSprite;
            FirstCar.sprite = carSprite;
            GameObject.FindGameObjectWithTag("Car").GetComponent<CarChanger>().ChangeCar();
        }


        else if (isVIP)
        {
            VIPCarDisplay.SetActive(true);
            FirstCarDisplay.SetActive(false);
            // Hides the first three children and then shows the one at carId, so carId must be a
            // valid child index. Both branches then ask the object tagged "Car" to run ChangeCar.
            for (int i = 0; i < 3; i++)
            {
                VIPCarDisplay.transform.GetChild(i).gameObject.SetActive(false);
            }
            VIPCarDisplay.transform.GetChild(carId).gameObject.SetActive(true);

            GameObject.FindGameObjectWithTag("Car").GetComponent<CarChanger>().ChangeCar();
        }
    }

    void Awake()
    {
        Instance = this;
    }
}
