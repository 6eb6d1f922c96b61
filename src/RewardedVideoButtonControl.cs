/*
 * Drives a rewarded-video button. Pointer down and up squeeze the button and pause or resume its
 * looping pulse tween, and a press asks AdsManagerInfo to play a video. When the video finishes, a
 * callback starts a coroutine that adds 100 to the stored "Cash" value after two seconds and
 * refreshes the home panel and garage if they exist. Update reads the stored cash every frame,
 * greys the overlay while clicks are blocked, and builds the pulse once per enable when cash is
 * under 1000. OnDisable kills that tween and clears the flag so the next enable can build it
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class RewardedVideoButtonControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float InitialScale;
    public bool hasCash, animationSet;
    public Image OverlayImage;
    public bool stopClickActivity;
    bool disabling;

    public GarageControl Garage;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!stopClickActivity)
        {
            // Pausing by id stops the pulse so it does not fight the pressed scale while the
            // finger is down.
            DOTween.Pause("RVBAnimation");
            transform.localScale = InitialScale * Vector3.one;
            transform.localScale = 0.95f * InitialScale * Vector3.one;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!stopClickActivity)
        {
            DOTween.Play("RVBAnimation");
            transform.localScale = InitialScale * Vector3.one;
        }
    }
    public void OnButtonPressed()
    {
        if (!stopClickActivity)
        {
            AdsManagerInfo.Instance.PlayAdsVideo(OnVideoAddCash);
        }
    }

    public IEnumerator StartOnVideoAddCash()
    {
        // Waits two seconds in scaled time before crediting; if the object is deactivated during
        // the wait, Unity stops the coroutine and no cash is added.
        yield return new WaitForSeconds(2);
           PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
            if (HomePanelControl.Instance)
                HomePanelControl.Instance.CheckForButtonState();
            if (GarageControl.Instance)
                GarageControl.Instance.GiveDollar(100);
        


    }

    void OnVideoAddCash()
    {
        StartCoroutine(StartOnVideoAddCash());
    }

    void OnEnable()
    {
        transform.DOScale(InitialScale, 0.5f).SetEase(Ease.OutQuart).OnComplete(delegate () { });
        disabling = false;
    }

    public void DisableTheButton()
    {
        if (disabling == false)
        {
            // Set before the shrink starts, so repeated calls during the 0.25 s shrink start only
            // one tween; OnEnable clears it.
            disabling = true;
            DOTween.Kill("RVBAnimation", false);
            transform.DOScale(0, 0.25f).SetEase(Ease.InQuart).OnComplete(delegate () { gameObject.SetActive(false); });

        }

    }

    void OnDisable()
    {
        DOTween.Kill("RVBAnimation", false);
        animationSet = false;

        // Zero scale makes the next OnEnable grow the button from nothing up to InitialScale.
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("Cash") >= 1000)
        {
            hasCash = true;
        }
        else
        {
            hasCash = false;
        }

        if (stopClickActivity)
        {
            OverlayImage.DOFade(0.5f, 0);
        }
        else if (hasCash)
        {
            OverlayImage.DOFade(0, 0);
        }

        if (!stopClickActivity)
        {
            OverlayImage.DOFade(0, 0);
            // The one-shot flag stops a new sequence being built every frame. The sequence waits
            // 1.5 s, grows to 105% and back, and loops yoyo forever under the id that pause, play
            // and kill use.
            if (animationSet == false && hasCash == false)
            {
                animationSet = true;
                Sequence seq = DOTween.Sequence();

                seq.Append(transform.DOScale(1.05f * InitialScale, 0.25f).SetEase(Ease.OutQuart));
                seq.Append(transform.DOScale(InitialScale, 0.25f));
                seq.PrependInterval(1.5f);
                seq.SetLoops(-1, LoopType.Yoyo).SetId("RVBAnimation");
            }

        }

    }
}
