/*
 * Holds placement offsets, two fixed points and four pointer positions for a path;
 * DestroyTheFollowPath removes the linked FollowPath's GameObject.
 */
using UnityEngine;

public class PathPoints : MonoBehaviour
{
    public FollowPath m_pathController;
    public Vector3 placeGap;
    public Vector3 nextPlaceGap;
    public Vector3[] FixedPoints = new Vector3[2];
    public int[] FixedPointTypeIndex = new int[2];
    [Header("Location Pointer Parameter")]
    public Vector3 PointerPositionLeft;
    public Vector3 PointerPositionRight;
    public Vector3 PointerPositionLeftCrossing;
    public Vector3 PointerPositionRightCrossing;
    [Header("Fixed Pointer Locatoin")]
    public bool FixedLocationPointters = false;
    public void DestroyTheFollowPath()
    {
        Destroy(this.m_pathController.gameObject);
    }
    /// <summary>
    /// Picks by the two flags: left without crossing gives PointerPositionLeft, left with crossing
    /// the left crossing value, right without crossing PointerPositionRight, and right with
    /// crossing the right crossing value.
    /// </summary>
    public Vector3 ReturnPointerPositioin(bool Left,bool Crossing)
    {
        if(Left && !Crossing)
        {
            return PointerPositionLeft;
        }else if(Left & Crossing)
        {
            return PointerPositionLeftCrossing;
        }else if(!Left && !Crossing)
        {
            return PointerPositionRight;
        }else
        {
            return PointerPositionRightCrossing;
        }
        
    }
        
            
   

}
