/*
 * Randomizes a drop point's look on Awake by picking one shade sprite and placing the platform at
 * local y +0.65 or -0.65 with even odds. setIndex copies IndexNumber into IG, and
 * SpawnLastPosition hides the shade, platform and joining path.
 */
using UnityEngine;
public class DropLineControl : MonoBehaviour
{
    public GameObject Shade, Platfrom,DropPoint;

    public GameObject joiningPath;

    public IndexControl IG;
    public int IndexNumber;
    public GameObject lastDestiation;
    public Sprite[] shadeSprites = new Sprite[4];

    void Awake()
    {
        Shade.GetComponent<SpriteRenderer>().sprite = shadeSprites[Random.Range(0,shadeSprites.Length)];
        if (Random.Range(0, 2) == 0)
            Platfrom.transform.localPosition = new Vector3(Platfrom.transform.localPosition.x, 0.65f, 0);
        else
            Platfrom.transform.localPosition = new Vector3(Platfrom.transform.localPosition.x, -0.65f, 0);
    }
    
    
    public void setIndex()
    {
        IG.IndexNumber = IndexNumber;
    }

    public void SpawnLastPosition()
    {
        Shade.SetActive(false);
        Platfrom.SetActive(false);
        joiningPath.SetActive(false);
    }
}
