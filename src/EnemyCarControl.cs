/*
 * Drives one enemy car or train. Straight movers set their own Rigidbody2D velocity each physics
 * step from a direction fixed in Start, and slow to the speed of the car ahead when close; cars
 * with followPath leave movement to another script. Trains also fade their horn by distance to the
 * player car and switch collider solidity at tagged zones. A collision with the player car records
 * the crossing on GameManager once and adds this object to HitByCarEnemy.
 */
using UnityEngine;
public class EnemyCarControl : MonoBehaviour
{
    Rigidbody2D rb;
    public bool hitByCar;
    public bool followPath;
    public float speed = 5;

    public bool isTrain;
    [SerializeField]
    GameObject PreviousCar;

    Transform PreviousCarTransform;
    EnemyCarControl previousCarEnemyControl;

    /// <summary>
    /// Cruise speed, captured from speed in Start and restored whenever the car is not bunched up
    /// behind another.
    /// </summary>
    private float FixedSpeed = 5f;

    Transform thisCar;

    public CarSpawner CS;
    public TrainSpwaner TS;

    public AudioSource ASTrain;
    public AudioClip TrainHorn;

    public Sprite[] TrainSprite = new Sprite[2];

    public TargetWalker Car;
    void Awake()
    {
        thisCar = transform;
        
    }


    /// <summary>
    /// Trains get one of two sprites and start as triggers so they pass through until an enabler
    /// zone. They sound the horn 0.75 s after enabling.
    /// </summary>
    void OnEnable()
    {
        if (isTrain)
        {
            GetComponent<SpriteRenderer>().sprite = TrainSprite[Random.Range(0,2)];
            GetComponent<BoxCollider2D>().isTrigger = true;
            Invoke("BlowHorn", 0.75f);
            Car = GameManager.Instance.Car;

        }
    }
    public void SetPreviousCar(GameObject _previousCar)
    {
        PreviousCar = _previousCar;
        PreviousCarTransform = PreviousCar.transform;
        previousCarEnemyControl = PreviousCar.GetComponent<EnemyCarControl>();
    }

    public Vector2 directionVector;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Rotation must match exactly: -90 moves right, 90 moves left, -180 moves down, and any
        // other angle falls back to up.
        if (rb.rotation == -90)
        {
            directionVector = Vector2.right;
        }
        else if (rb.rotation == 90)
        {
            directionVector = Vector2.left;
        }
        else if (rb.rotation == -180)
        {
            directionVector = Vector2.down;
        }
        else
        {
            directionVector = Vector2.up;
        }
        FixedSpeed = speed;
    }


    public void BlowHorn()
    {
        ASTrain.PlayOneShot(TrainHorn);
    }
    void FixedUpdate()
    {
        if (isTrain)
        {
            float distance = Vector3.Distance(thisCar.position, Car.transform.position);
            if (!SettingsPanelControl.Instance.AudioOn)
            {
                ASTrain.volume = 0;
            }
            else
            {
                if (distance < 13f)
                {
                    ASTrain.volume = 0.75f;
                }
                else
                {
                    // Beyond 13 units the volume drops by half a unit per second, so 0.75 reaches
                    // 0 after 1.5 s and is clamped there.
                    float currentVolume = ASTrain.volume;
                    currentVolume -= Time.deltaTime / 2;
                    if (currentVolume <= 0)
                        currentVolume = 0f;
                    ASTrain.volume = currentVolume;

                }
            }
            
        }
        if (!followPath)
        {
            if (PreviousCar)
            {
                // Within 2.5 units of the car set by SetPreviousCar, this car copies that car's
                // speed, so a queue moves at the leader's pace instead of closing in.
                if (Mathf.Abs(Vector3.Distance(PreviousCarTransform.position, thisCar.position)) < 2.5f)
                {
                    speed = previousCarEnemyControl.speed;
                }
                else
                {
                    speed = FixedSpeed;
                }
            }
            else
            {
                speed = FixedSpeed;
            }
        }
        
        if (!hitByCar  &&!followPath)
            rb.velocity = directionVector * speed;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("EnemyCarDestroyer"))
        {
            if(followPath)
                Destroy(gameObject);

            gameObject.SetActive(false);
            
        }

        if (collision.gameObject.CompareTag("TrainCollisionEnabler"))
        {
            GetComponent<BoxCollider2D>().isTrigger = false;
        }
        if (collision.gameObject.CompareTag("TrainCollisionDisabler"))
        {
            GetComponent<BoxCollider2D>().isTrigger = true;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Car"))
        {
            // The DeadCrossingSet flag lets only the first hit store the crossing, and the train
            // spawner is checked before the car spawner.
            if (TS && !TS.Car.DeadCrossingSet)
            {
                TS.Car.DeadCrossingSet = true;
                GameManager.Instance.DeadCrossing = TS.CC;
            }
            else if (CS && !CS.Car.DeadCrossingSet)
            {
                CS.Car.DeadCrossingSet = true;
                GameManager.Instance.DeadCrossing = CS.CC;
            }


            if (!isTrain)
            {
                GetComponent<EnemyCarFollowScript>().running = false;
            }
            // hitByCar keeps the same object from being added twice and also stops FixedUpdate
            // from overwriting velocity after the crash.
            if (!hitByCar)
            {
                hitByCar = true;
                if (isTrain)
                {
                    TS.StopSpawnTrain();
                }
                GameManager.Instance.HitByCarEnemy.Add(gameObject); 
            }
        }
    }

}
