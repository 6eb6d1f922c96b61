using UnityEngine;

public class RotateGameObject : MonoBehaviour
{
    public float speed = 70f;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));

    }
}
