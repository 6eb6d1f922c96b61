/*
 * setIndex copies this pickup point's IndexNumber onto its IndexControl.
 */
using UnityEngine;

public class PickUpLineControl : MonoBehaviour
{
    public IndexControl IC;
    public int IndexNumber;

    public void setIndex(){
        IC.IndexNumber = IndexNumber;
    }
}
