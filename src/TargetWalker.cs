/*
 * Moves the taxi with its Rigidbody2D through the world positions of the children of Roads in
 * order, speeding up while TouchDetected is set and braking otherwise. Trigger lines halt it
 * through StopCar: the pick-up lines of men not yet picked, and the drop line of the man at
 * currentManIndex. Update ends the level once MenDropped reaches the passenger count, while a hit
 * from an EnemyCar sets GameOver. Either end freezes FixedUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's taxi. It drives along the children of Roads in order while held, stops at pick-up and drop
/// lines for its passengers, and ends the level when every passenger is dropped or a crossing car hits it.
/// </summary>
public class TargetWalker : MonoBehaviour
{
    public Transform Roads;
    public bool m_running = true;
    public float m_speed;
    public float TopSpeed = 5f;
    public float Acceleration = 5f;
    public float Brake = 10f;
    public bool TouchDetected;
    public int menPicked;
    /// <summary>
    /// Indexed by the lines' IndexNumber, so entries must be in man order.
    /// </summary>
    public List<ManController> MenToPickUpList = new List<ManController>();
    public int MenDropped;
    public int currentManIndex;
    public bool pickUpAction, stopAction;
    public bool DontShowLocation, DontShowTexting;
    public float DistanceTraveled;
    public GameObject lastLocationPopUp;
    public bool LevelComplete, GameOver;
    public bool DeadCrossingSet;
    public bool ContinueState;
    public ParticleSystem CarSmoke;

    Rigidbody2D rb;
    /// <summary>
    /// Index of the next child of Roads to drive toward.
    /// </summary>
    int nextRoadPoint;
    bool wasTouching, levelStarted;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Edge detection: the speed sounds play only when touching changes, and the first touch
        // hides the city panel once.
        if (TouchDetected != wasTouching)
        {
            wasTouching = TouchDetected;
            if (TouchDetected)
            {
                AudioManager.Instance.OnCarSpeedUp();
                if (!levelStarted)
                {
                    levelStarted = true;
                    GameCanvasControl.Instance.HideCityPanel();
                }
            }
            else
            {
                AudioManager.Instance.OnCarSpeedDown();
            }
        }

        // Fires once, after 1.5 units driven.
        if (!DontShowTexting && DistanceTraveled > 1.5f)
        {
            DontShowTexting = true;
            GameCanvasControl.Instance.showPickUpPanel(0.25f);
        }

        // The Count > 0 test keeps an empty list from finishing the level at 0 >= 0.
        if (!LevelComplete && MenToPickUpList.Count > 0 && MenDropped >= MenToPickUpList.Count)
        {
            FinishLevel();
        }
    }

    void FixedUpdate()
    {
        if (!m_running || GameOver || LevelComplete)
        {
            return;
        }
        // With Acceleration 5 and TopSpeed 5, holding reaches top speed in one second; braking at
        // 10 stops it in half a second.
        m_speed = Mathf.MoveTowards(m_speed, TouchDetected ? TopSpeed : 0f, (TouchDetected ? Acceleration : Brake) * Time.deltaTime);

        float step = m_speed * Time.deltaTime;
        Vector3 position = transform.position;
        // Spends the whole frame's step across road points. With a step of 0.3 and the next point
        // 0.1 away, the taxi reaches that point, advances nextRoadPoint and moves 0.2 toward the
        // following one. Movement stops when the points run out.
        while (step > 0 && nextRoadPoint < Roads.childCount)
        {
            Vector3 goal = Roads.GetChild(nextRoadPoint).position;
            // Keeping the taxi's own z makes the distance purely 2D.
            goal.z = position.z;
            float distance = Vector3.Distance(position, goal);
            if (distance > step)
            {
                // The negated Atan2(dx, dy) gives 0 degrees facing +y; a goal straight to the
                // right gives -90.
                rb.MoveRotation(-Mathf.Atan2(goal.x - position.x, goal.y - position.y) * Mathf.Rad2Deg);
                position = Vector3.MoveTowards(position, goal, step);
                DistanceTraveled += step;
                break;
            }
            nextRoadPoint++;
            DistanceTraveled += distance;
            step -= distance;
            position = goal;
        }
        rb.MovePosition(position);
    }

    void StopCar()
    {
        m_running = false;
        m_speed = 0;
        stopAction = true;
        pickUpAction = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        PickUpLineControl pickUpLine = collision.GetComponent<PickUpLineControl>();
        // PickedByCar keeps an already-picked man from stopping the car again.
        if (pickUpLine && !MenToPickUpList[pickUpLine.IndexNumber].PickedByCar)
        {
            StopCar();
            MenToPickUpList[pickUpLine.IndexNumber].walk();
        }

        DropLineControl dropLine = collision.GetComponent<DropLineControl>();
        // Only the carried man's own drop line stops the car.
        if (dropLine && MenToPickUpList[dropLine.IndexNumber].PickedByCar && currentManIndex == dropLine.IndexNumber)
        {
            StopCar();
            MenToPickUpList[dropLine.IndexNumber].walkTowardsDropPoint();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // ContinueState makes crashes ignored.
        if (collision.gameObject.CompareTag("EnemyCar") && !ContinueState && !GameOver && !LevelComplete)
        {
            GameOver = true;
            m_running = false;
            m_speed = 0;
            GameManager.Instance.MC.followCamera = false;
            AudioManager.Instance.playSFX("CarCrash", 0.5f);
            AudioManager.Instance.BGMusicActivity();
            GameCanvasControl.Instance.CarDieOrFinishActivity();
        }
    }

    public void GiveMoney(Vector3 position, int amount)
    {
        GameCanvasControl.Instance.updateCashAmount(amount);
        AudioManager.Instance.playSFX("Money", 0.5f);
    }

    void FinishLevel()
    {
        LevelComplete = true;
        m_running = false;
        m_speed = 0;
        // Advanced before the result screen, so LevelGenerator's next call reads the new level.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        LastDestinationControl LDC = GameManager.Instance.LDC;
        if (LDC.FinalorNormal == 0)
        {
            // Cycles through the normal landmarks: with 4 names, a count of 3 wraps to 0. Final
            // levels leave it unchanged.
            PlayerPrefs.SetInt("NormalLocationCount", (PlayerPrefs.GetInt("NormalLocationCount") + 1) % LDC.NormalMonumentName.Length);
        }
        AudioManager.Instance.playSFX("Finish", 0.5f);
        AudioManager.Instance.BGMusicActivity();
        GameCanvasControl.Instance.CarDieOrFinishActivity();
    }
}
