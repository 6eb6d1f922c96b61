/*
 * Swaps the sprite on this object's SpriteRenderer to the assigned one when ChangeSprite is
 * called.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour
{


    public Sprite sprite;

    SpriteRenderer sp;
    public void ChangeSprite()
    {
        sp= GetComponent<SpriteRenderer>();  
        sp.sprite = sprite;
    }


}
