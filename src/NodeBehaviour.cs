using UnityEngine;
using UnityEngine.U2D;

public class NodeBehaviour : MonoBehaviour
{
    public FollowPath path;

    public int node;
    public float waitTime;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {

        // Registers with its path at Start. A node with no path assigned is never added to any
        // path.
        if (path != null)
            path.nodesBehaviour.Add(this);
    }
}
