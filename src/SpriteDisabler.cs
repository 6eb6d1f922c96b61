/*
 * Either hides its sprite at start or, when disableOnColllide is set, keeps it visible and fades
 * and rescales it when the car enters its trigger. Optional X or Y flags start an endless 0.3-unit
 * bob.
 */
using UnityEngine;
using DG.Tweening;

public class SpriteDisabler : MonoBehaviour
{
    public bool disableOnColllide;
    public bool UpdownAnimationX;
    public bool UpdownAnimationY;
    void Start()
    {
        if (disableOnColllide==false) { GetComponent<SpriteRenderer>().enabled = false; }

        if (UpdownAnimationX==true)
            {
            // The bob moves outward on the side of the origin the object sits on; x = -2 swings
            // between -2 and -2.3 every 0.5 s. X takes precedence if both flags are set.
            if (transform.localPosition.x<0)
            {
                transform.DOLocalMoveX(transform.localPosition.x - 0.3f, 0.5f, false).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

            }
            else{
                transform.DOLocalMoveX(transform.localPosition.x + 0.3f, 0.5f, false).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
            
        }

        else if (UpdownAnimationY == true)
        {
            if (transform.localPosition.y < 0)
            {
                transform.DOLocalMoveY(transform.localPosition.y - 0.3f, 0.5f, false).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

            }
            else
            {
                transform.DOLocalMoveY(transform.localPosition.y + 0.3f, 0.5f, false).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }

        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Car")&&(disableOnColllide==true))
        {
            GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
            if (transform.localScale.x < 1)
            {

                // Small objects are scaled until x is 0.5 in magnitude: a localScale x of 0.25 is
                // multiplied by 2 to give 0.5. Others grow by 1.6.
                transform.DOScale(0.5f / Mathf.Abs(transform.localScale.x) * transform.localScale, 0.5f);
            }
            else
            {
                transform.DOScale(1.6f * transform.localScale, 0.5f);
            }
        }

    }
}
