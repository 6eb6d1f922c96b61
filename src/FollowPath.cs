using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A curve for crossing cars: its nodes (NodeBehaviour, registered at their Start) are the control points
/// of a Bezier curve, taken in node order.
/// </summary>
public class FollowPath : MonoBehaviour
{
    public List<NodeBehaviour> nodesBehaviour = new List<NodeBehaviour>();
    public int segmentsForCurve = 10;

    public List<Vector3> GetBerzierPoints(int segments)
    {
        List<Vector3> nodes = nodesBehaviour.OrderBy(n => n.node).Select(n => n.transform.position).ToList();
        List<Vector3> points = new List<Vector3>();
        for (int i = 1; i <= segments; i++)
        {
            points.Add(BezierPoint(nodes, (float)i / segments));
        }
        return points;
    }

    Vector3 BezierPoint(List<Vector3> nodes, float t)
    {
        Vector3[] points = nodes.ToArray();
        for (int level = points.Length - 1; level > 0; level--)
        {
            for (int i = 0; i < level; i++)
            {
                points[i] = Vector3.LerpUnclamped(points[i], points[i + 1], t);
            }
        }
        return points[0];
    }
}
