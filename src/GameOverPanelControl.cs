/*
 * Runs the end-of-run panel. When enabled, it waits 1.25 s, or 1.6 s after a completed level, and
 * then shows one of three things: the level-complete screen with a double-earnings button, a timed
 * second-chance offer if the car dropped men and none was offered yet, or the restart button.
 * Update drives the 5-second countdown ring and keeps the double-earnings button styled.
 * Rewarded-ad callbacks wait 2 s and then either add the run's cash again or revive the car
 * through GameManager. Disabling the panel resets its visuals, and the final button reloads the
 * active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameOverPanelControl : MonoBehaviour
{
    public static GameOverPanelControl Instance;
    public GameCanvasControl GCC;
    public TargetWalker Car;
    public GameObject SecondChancePanel;
    public GameObject NoThanksButton;
    public GameObject LevelCompleteButton;

    public Image FillCircle;
    /// <summary>
    /// Seconds elapsed on the offer countdown; fill = (5 − counter) / 5, so at 2 s the ring is 0.6
    /// full and at 5 s it is empty.
    /// </summary>
    public float SeceondChanceCounter = 0.0f;
    private float SecondChanceMaxTime = 5.0f;
    private bool activateTimer = false;
    /// <summary>
    /// Once set, later enables of this panel instance skip the offer and go to the restart button.
    /// </summary>
    private bool secondChanceTaken = false;

    public Text CompleteLevelText;
    public Text CashEarnedText;
    public Image TipsEarnedPanel;
    public Image DoubleEarningButton;
    public ParticleSystem MoneyParticle;
    public TextMeshPro MoneyText;
    public GameObject CashTextPanel;

    public Text RestartCollectedText;
    public Text RestratEarnedText;
    private bool Money2XCollected = false;

    public AudioSource ASContinue;

    void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        AdsManagerInfo.Instance.AddInsertScreenAds(() =>
        {
            return;
        });

        // Puts the ring at the value matching the current counter before the panel appears.
        FillCircle.fillAmount = (SecondChanceMaxTime - SeceondChanceCounter) / SecondChanceMaxTime;

        float delayOfAppearance = 1.25f;
        if (Car.LevelComplete)
        {
            delayOfAppearance = 1.6f;
        }

        // A zero-duration fade with a delay works as a timer. After the delay the backdrop jumps
        // to 0.75 alpha and the branch picks the screen to show.
        GetComponent<Image>().DOFade(0.75f, 0.0f).SetDelay(delayOfAppearance).OnComplete(()=>
        {
            if (Car.LevelComplete)
            {
                OpenLevelCompleteButton(true);
            }
            else if (Car.MenDropped > 0 && !secondChanceTaken)
            {
                if (GCC.CashCollectedInThisRun > 0)
                {
                    RestartCollectedText.text = "$" + GCC.CashCollectedInThisRun;
                    RestartCollectedText.DOFade(1.0f, 0.25f);
                    RestratEarnedText.DOFade(1.0f, 0.25f);
                }
                SecondChancePanel.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack).OnComplete(()=>
                {
                    // The countdown starts only after the offer has scaled in. The no-thanks
                    // tweens carry ids so that OpenLevelCompleteButton and ResetPanel can kill
                    // them if they are still pending.
                    activateTimer = true;
                    NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(1.0f, 0.5f).SetDelay(0.5f).SetId("NoThanksButtonFade");
                    NoThanksButton.transform.DOScale(1.0f, 0.0f).SetDelay(0.5f).SetId("NoThanksButtonBig");
                });
                secondChanceTaken = true;
            }
            else
            {
                OpenLevelCompleteButton(false);
            }
            CashTextPanel.SetActive(true);
        });
    }

    private void OnDisable()
    {
        ResetPanel();
    }

    // Update is called once per frame
    void Update()
    {
        // Re-applied every frame: the button stays opaque and clickable until Money2XCollected is
        // set, then stays half-faded and disabled.
        if (!Money2XCollected)
        {
            DoubleEarningButton.GetComponent<Button>().interactable = true;
            DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(1.0f, 0.0f);
            DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(1.0f, 0.0f);
        }
        else
        {
            DoubleEarningButton.GetComponent<Button>().interactable = false;
            DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0.0f);
            DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0.0f);
        }
        if (activateTimer)
        {
            // The countdown sound plays only while the timer runs with audio on; the else branch
            // turns it off again.
            if (SettingsPanelControl.Instance.AudioOn)
            {
                ASContinue.enabled = true;
            }
            SeceondChanceCounter += Time.deltaTime;
            FillCircle.fillAmount = (SecondChanceMaxTime - SeceondChanceCounter) / SecondChanceMaxTime;
            // On timeout the offer closes exactly as it does when No Thanks is pressed.
            if (SeceondChanceCounter >= SecondChanceMaxTime)
            {
                activateTimer = false;
                SecondChancePanel.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
                NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.0f, 0.25f).OnComplete(()=>
                {
                    NoThanksButton.transform.localScale = Vector3.zero;
                    OpenLevelCompleteButton(false);
                });
            }
        }
        else
        {
            ASContinue.enabled = false;
        }
    }

    /// <summary>
    /// Killing the pending no-thanks tweens first keeps a delayed scale or fade from bringing the
    /// button back after it is hidden. Each call also counts one more game, both in PlayerPrefs and
    /// in DeviceSupport.
    /// </summary>
    void OpenLevelCompleteButton(bool levelComplete)
    {
        DOTween.Kill("NoThanksButtonFade");
        DOTween.Kill("NoThanksButtonBig");

        LevelCompleteButton.transform.localScale = Vector3.one;
        LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().DOFade(1.0f, 0.25f);

        if (levelComplete)
        {
            LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().text = LangMgr.Instance().getWord("TAP TO CONTINUE");
            TipsEarnedPanel.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack);
            CashEarnedText.GetComponent<CashAnimation>().endValue = GCC.CashCollectedInThisRun;
            AudioManager.Instance.playSFX("MoneyCollect", 0.5f);

            DoubleEarningButton.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack);
            DoubleEarningButton.GetComponent<Button>().interactable = true;
            DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(1.0f, 0.0f);
            DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(1.0f, 0.0f);
            CompleteLevelText.DOFade(1.0f, 0.25f);
            // A stored CurrentLevel of 5 yields "LEVEL 4 COMPLETE".
            CompleteLevelText.text = LangMgr.Instance().getWord("LEVEL ") + (PlayerPrefs.GetInt("CurrentLevel") - 1) + LangMgr.Instance().getWord(" COMPLETE");
        }
        else
        {
            if (GCC.CashCollectedInThisRun > 0)
            {
                RestartCollectedText.text = "$" + GCC.CashCollectedInThisRun;
                RestartCollectedText.DOFade(1.0f, 0.25f);
                RestratEarnedText.DOFade(1.0f, 0.25f);
            }
            LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().text = LangMgr.Instance().getWord("TAP TO RESTART");
        }
        LevelCompleteButton.SetActive(true);

        int gamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
        PlayerPrefs.SetInt("GamesPlayed", gamesPlayed + 1);
        DeviceSupport.Instance.GamesPlayed += 1;
    }

    public void OnCollect2XbuttonPressed()
    {
        // Give2XMoney runs only as the ad callback that PlayAdsVideo receives.
        AdsManagerInfo.Instance.PlayAdsVideo(Instance.Give2XMoney);
    }

    /// <summary>
    /// After 2 s, this marks the bonus as taken so Update keeps the button disabled, passes the
    /// run's cash to updateCashAmount, and spawns a particle burst and a floating label at the
    /// button.
    /// </summary>
    public IEnumerator StartGive2XMoney()
    {
        yield return new WaitForSeconds(2.0f);

        Money2XCollected = true;

        DoubleEarningButton.transform.localScale = 0.9f * Vector3.one;
        DoubleEarningButton.GetComponent<Button>().interactable = false;
        DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0.0f);
        DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0.0f);

        GCC.updateCashAmount(GCC.CashCollectedInThisRun);
        CashEarnedText.GetComponent<CashAnimation>().endValue = GCC.CashCollectedInThisRun;
        
        ParticleSystem NewMoneyParticle = Instantiate(MoneyParticle);
        NewMoneyParticle.transform.position = DoubleEarningButton.transform.position;
        NewMoneyParticle.GetComponent<Renderer>().sortingOrder = 21;

        TextMeshPro newMoneyText = Instantiate(MoneyText);
        newMoneyText.transform.position = DoubleEarningButton.transform.position;
        // The label halves CashCollectedInThisRun as read at this point; for example, 40 shows
        // "+$20".
        newMoneyText.text = "+$" + GCC.CashCollectedInThisRun / 2;
        newMoneyText.DOFade(1.0f, 0.5f).OnComplete(()=>
        {
            newMoneyText.DOFade(0.0f, 0.25f).SetDelay(1.0f);
        });
        newMoneyText.transform.DOMoveY(newMoneyText.transform.position.y + 1.25f, 0.5f).SetEase(Ease.OutBack);
        if (SettingsPanelControl.Instance.VibrationOn)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }
    }

    public void Give2XMoney()
    {
        StartCoroutine(StartGive2XMoney());

    }

    /// <summary>
    /// Returns every element to hidden or zero scale and stops the countdown, so the next OnEnable
    /// animates from a known state. It runs on every disable.
    /// </summary>
    public void ResetPanel()
    {
        DOTween.Kill("NoThanksButtonFade");
        DOTween.Kill("NoThanksButtonBig");

        SecondChancePanel.transform.localScale = Vector3.zero;
        NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.0f, 0.0f);
        NoThanksButton.transform.localScale = Vector3.zero;
        LevelCompleteButton.transform.localScale = Vector3.zero;
        LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.0f, 0.0f);
        LevelCompleteButton.SetActive(false);
        GetComponent<Image>().DOFade(0.0f, 0.0f);
        RestartCollectedText.DOFade(0.0f, 0.0f);
        RestratEarnedText.DOFade(0.0f, 0.0f);
        CashTextPanel.SetActive(false);
        activateTimer = false;
    }

    public void OnNoThanksButtonPressed()
    {
        activateTimer = false;
        SecondChancePanel.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
        NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.0f, 0.25f).OnComplete(()=>
        {
            NoThanksButton.transform.localScale = Vector3.zero;
            OpenLevelCompleteButton(false);
        });
    }

    /// <summary>
    /// Rate-prompt bookkeeping before the reload. With a stored GamesPlayed of 20 and a
    /// DeviceSupport count of 4, only showRateOnNextSession is set. With 20 and any other count, or
    /// with that flag already set, AndroidReviewAppearNum grows by one when no review is recorded,
    /// fewer than 3 prompts have appeared and the network is reachable, and the flag is cleared.
    /// </summary>
    public void OnLevelCOmpleteButtonPressed()
    {
        int previousGamePlayed = DeviceSupport.Instance.GamesPlayed;
        int currentGamesPlayed = PlayerPrefs.GetInt("GamesPlayed");

        if (currentGamesPlayed % 10 == 0 && previousGamePlayed == 4)
        {
            DeviceSupport.Instance.showRateOnNextSession = true;
        }
        else if (currentGamesPlayed % 10 == 0 || DeviceSupport.Instance.showRateOnNextSession)
        {
            int rateCounter = PlayerPrefs.GetInt("AndroidReviewAppearNum");
            bool rateStatus = PlayerPrefs.GetInt("AndroidReviewGiven") == 1;
            bool internetStatus = Application.internetReachability != NetworkReachability.NotReachable;

            if ((!rateStatus && rateCounter < 3) && internetStatus)
            {
                PlayerPrefs.SetInt("AndroidReviewAppearNum", PlayerPrefs.GetInt("AndroidReviewAppearNum") + 1);
            }
            DeviceSupport.Instance.showRateOnNextSession = false;
        }
        // Reloading the active scene restarts the run and recreates every object, this panel
        // included.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void OnSecondChanceButtonPressed()
    {
        // Stopping the timer first keeps the offer from timing out while the ad plays.
        activateTimer = false;
        AdsManagerInfo.Instance.PlayAdsVideo(OnSecondChance);
    }

    public IEnumerator StartOnSecondChance()
    {
        // Two seconds after the ad reward, GameManager revives the car; it also hides this panel
        // through GCC.GOPC.
        yield return new WaitForSeconds(2.0f);
        GameManager.Instance.GiveSecondChance();
    }

    void OnSecondChance()
    {
        StartCoroutine(StartOnSecondChance());
    }
}
