using UnityEngine;

/// <summary>
/// The game camera: keeps the car in view, a little below the centre, while followCamera is set.
/// </summary>
public class Cam : MonoBehaviour
{
    public TargetWalker Car;
    public bool followCamera = true;
    public float LeadY = 3f;

    void Update()
    {
        if (followCamera && Car)
        {
            transform.position = new Vector3(Car.transform.position.x, Car.transform.position.y + LeadY, transform.position.z);
        }
    }
}
