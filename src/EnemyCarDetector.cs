/*
 * Beeps when another car is near the player. Each frame it casts three rays on the EnemyCar layer,
 * 1.5 units ahead and 1.0 to either side, and GiveBeep plays the sound unless the level is over.
 */
using UnityEngine;

public class EnemyCarDetector : MonoBehaviour
{
    bool activateRayCasting = true;



    GameObject RayCastHitCar;

    public TargetWalker Car;

    int layer_mask;
    void Start()
    {
        layer_mask = LayerMask.GetMask("EnemyCar");


    }


    void Update()
    {
        if (activateRayCasting)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, 1.5f, layer_mask);
            GiveBeep(hit);

            hit = Physics2D.Raycast(transform.position, -transform.right, 1.0f, layer_mask);
            GiveBeep(hit);

            hit = Physics2D.Raycast(transform.position, transform.right, 1.0f, layer_mask);
            GiveBeep(hit);


        }

    }

    public void GiveBeep(RaycastHit2D hit)
    {
        if (hit && !Car.LevelComplete && !Car.GameOver)
        {
            if (hit.collider.CompareTag("EnemyCar"))
            {
                // Remembering the last car heard keeps one car in range from beeping every frame;
                // only a different car beeps again.
                if (hit.collider.gameObject != RayCastHitCar)
                {
                    AudioManager.Instance.playSFX("Beep", 0.5f);
                    RayCastHitCar = hit.collider.gameObject;
                }
            }

        }
    }


}
