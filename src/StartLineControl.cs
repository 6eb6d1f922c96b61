/*
 * When the car crosses, fades the start line and its linked fade object and shrinks the first
 * child's text. Update copies the fade object's colour to that text each frame, so the text fades
 * with it.
 */
using UnityEngine;
using DG.Tweening;

public class StartLineControl : MonoBehaviour
{
    public GameObject FadeObject;
    public float TimeToAnimate = 0.5f;
    void Start()
    {
        
    }

    void Update()
    {
        transform.GetChild(0).GetComponent<TextMesh>().color = FadeObject.GetComponent<SpriteRenderer>().color;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Car"))
        {
            GetComponent<SpriteRenderer>().DOFade(0, TimeToAnimate);
            FadeObject.GetComponent<SpriteRenderer>().DOFade(0, TimeToAnimate);
            transform.GetChild(0).DOScale(0.25f, TimeToAnimate);
        }
    }
}
