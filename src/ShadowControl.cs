/*
 * Moves a shadow object under a 2D car body so its offset follows the car's rotation. Start
 * derives a slope of shadowMagnitude per 90 degrees, and Update folds the angle and sets the
 * shadow's local position each frame.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour
{
    Rigidbody2D Rb;
    public GameObject CarShadow;

    float ShadowXPosition, shadowYPosition, CarRotation, Slope,mulitplier,CarRotationAbs;
    public float shadowMagnitude=0.25f;

    void Start()
    {
        Rb = GetComponent<Rigidbody2D>();
        // With the default 0.25, Slope is about 0.00278 per degree.
        Slope = shadowMagnitude / 90f;
        mulitplier = 1;
    }

    void Update()
    {
        CarRotation = Mathf.Repeat(Rb.rotation, 360f);

        if (CarRotation>0)
        {
            // Folds the wrapped angle into roughly -180..180; for example, 200 gives n = 2 and
            // becomes -180 + 20 = -160, and 270 becomes -90.
            int n = ((int)CarRotation / 90) % 4;

            if (n < 1) { CarRotation %= 90f; }
            if (1 <= n && n < 2) { CarRotation =  90 +CarRotation % 90f; }
            if (2 <= n && n < 3) { CarRotation = -180 +CarRotation % 90f; }
            if (3 <= n && n < 4){ CarRotation = -90 + CarRotation % 90f; }
        }

      CarRotationAbs = Mathf.Abs(CarRotation);

        if (CarRotation < 0)
        {
            mulitplier = -1;
        }
        else
        {
            mulitplier = 1;
        }


        if((CarRotationAbs>=0)&&(CarRotationAbs<=90f))
        {
            // At 0 degrees the shadow sits at (0, -0.25); at 90 degrees, x is -0.25 and y is 0.25
            // - 0.25 = 0.
            ShadowXPosition = -Slope * CarRotation;
            shadowYPosition = mulitplier * Slope * CarRotation - shadowMagnitude;
        }
        
        if((CarRotationAbs>90f)&&(CarRotationAbs<=180))
        {
            ShadowXPosition = Slope * CarRotation - mulitplier * shadowMagnitude*2f;
            shadowYPosition = mulitplier * Slope * CarRotation - shadowMagnitude;
        }


        CarShadow.transform.localPosition = new Vector3(ShadowXPosition, shadowYPosition, 0);
    }
}
