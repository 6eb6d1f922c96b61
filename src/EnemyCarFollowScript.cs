/*
 * Moves a car along a list of points, taken from pathController's Bezier points when one is set.
 * It lerps from the last reached position to the next point while turning toward it, and clearing
 * running stops the motion.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCarFollowScript : MonoBehaviour
{
    public float speed = 5;
    public List<Vector3> PointList = new List<Vector3>();

    public FollowPath pathController;

    public int currentNode;

    Vector3 lastStartPoint;

    public bool running =true;
    private float currentDistance = 1;

    public Rigidbody2D rb;


    private float time;
    float rotationSpeed = 25;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (pathController != null)
        {
            PointList = pathController.GetBerzierPoints(pathController.segmentsForCurve);
        }
        lastStartPoint = transform.position;
        currentDistance = Vector3.Distance(lastStartPoint, PointList[0]);
    }

    void FixedUpdate()
    {

        if (!running) return;

        // time grows by deltaTime*speed/distance, so a segment takes distance/speed seconds: 2
        // units at speed 5 take 0.4 s.
        time = Mathf.Clamp01(Time.deltaTime * speed / currentDistance + time);


        if (time == 1)
        {
          
            time = 0;
            lastStartPoint = transform.position;
            Vector3 point = PointList[currentNode];
            rb.MovePosition(new Vector2(point.x, point.y));
            currentNode++;
            // running is cleared once the last point has been reached.
            if (currentNode > PointList.Count - 1)
            {
                running = false;
                return;
            }

            currentDistance = Vector3.Distance(lastStartPoint, PointList[currentNode]);
        }
        
        
        // Angle returns 0 to 180 with no sign, so it is negated when the target lies to the right,
        // matching 2D rotation where negative turns clockwise.
        float newRot = Vector2.Angle((PointList[currentNode] - transform.position).normalized, Vector2.up);

        if (transform.position.x < PointList[currentNode].x)
        {
            newRot = -1f * newRot;
        }
        rb.MoveRotation(Mathf.LerpAngle(rb.rotation, newRot, Time.deltaTime* rotationSpeed));
        rb.MovePosition(Vector2.Lerp(new Vector2(lastStartPoint.x, lastStartPoint.y), new Vector2(PointList[currentNode].x, PointList[currentNode].y), time));
    }

}
