/*
 * Runs the in-game HUD through a static Instance set in Awake. ActivateGameCanvas prepares a run:
 * it wires the game-over panel and progress bar to the car, shuffles the pickup texts and emoji,
 * and fills the city panel from arrays indexed by cityInfoIndex. HideCityPanel later fades that
 * panel out and starts the progress bar. During play the class shows pickup banners, adds cash to
 * the saved total, and forwards touch state to the car while permitTouching allows it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
public class GameCanvasControl : MonoBehaviour
{
    public static GameCanvasControl Instance;

    public TargetWalker Car;

    public GameObject PickUpPanel;
    public Image PikUpManImage;
    public Text PickUpText;
    /// <summary>
    /// Filled from LangMgr when the component instance is created, so LangMgr must be usable by
    /// then.
    /// </summary>
    public string[] InspirationTexts = new string[] { LangMgr.Instance().getWord("Thanks"), LangMgr.Instance().getWord("Excellent"), LangMgr.Instance().getWord("Nice Driving"), LangMgr.Instance().getWord("5 Star"), LangMgr.Instance().getWord("Professoinal"), LangMgr.Instance().getWord("Worth it") };
    public int[] inspireEmoji = new int[] { 0, 2, 3, 4, 7, 12, 14 };

    public Sprite[] PickUpManSprite = new Sprite[5];
    public string[] pickUpStrings = new string[5];

    public Text currentLevelText, nexLevelText;

    public bool SpwanDitermine;

    public Image CityNameImage;
    public Text CityNameText ;
    public Text CurrentLevelText;
    public Text CompletionText ;

    /// <summary>
    /// These per-city arrays are parallel: cityInfoIndex picks the same entry from each, so it must
    /// stay within their ten entries.
    /// </summary>
    public Sprite[] cityNameSprites = new Sprite[10];
    public Color[] cityNameColor = new Color[10];
    public string[] cityName = new string[10];

    public string[] lastLocation = new string[11];

    public Color[] cityNameBGColor = new Color[10];
    public bool permitTouching;
    public GameOverPanelControl GOPC;
    public ProgresBarControl PBC;

    public TextMeshProUGUI CashAmountText;

    public GameObject Garage;

    public SettingsPanelControl SPC;

    public CityName City;

    public int cityInfoIndex;
    bool longDeviceSet;
    public GameObject StartText;

    public RectTransform TopPanel;

    public Image OverlayImage;
    public int CashCollectedInThisRun;
    public void OnGarageButtonpressed()
    {
        AdsManagerInfo.Instance.AddInsertScreenAds(() => { });
        AudioManager.Instance.playSFX("Button", 0.5f);
        Garage.SetActive(true);
    }
    /// <summary>
    /// Adds the amount to both this run's total and the Cash value stored in PlayerPrefs, then
    /// shows the stored total; a negative amount subtracts.
    /// </summary>
    public void updateCashAmount(int cash)
    {
        CashCollectedInThisRun += cash;

        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + cash);
        CashAmountText.text = PlayerPrefs.GetInt("Cash").ToString();
    }
    public Text CityNameTextUI;

    public Image cityNameBG;
    public void ActivateGameCanvas()
    {
        GOPC.ResetPanel();
        GOPC.GCC = this;
        GOPC.Car = Car;

        PBC.Car = Car;

        ReshuffleInspireEmoji(inspireEmoji);
        ReshuffleInspireText(pickUpStrings);


        // The index is cast straight to CityName, so 0 is NewYorkCity and 9 is Brazil.
        City = (CityName)cityInfoIndex;
        cityNameBG.color = cityNameBGColor[cityInfoIndex];
        // Names longer than eight characters get a smaller font, while shorter ones keep whatever
        // size the text already has.
        if (cityName[cityInfoIndex].Length > 8)
        {
            CityNameTextUI.fontSize = 50;
        }
        CityNameTextUI.text = cityName[cityInfoIndex];
        OverlayImage.gameObject.SetActive(true);
        // The overlay is shown, faded to clear over 0.25 s, then deactivated so it no longer
        // covers the canvas.
        OverlayImage.DOFade(0, 0.25f).OnComplete(()=> {
            OverlayImage.gameObject.SetActive(false);
        }
            );
       permitTouching = true;
        
        currentLevelText.text = PlayerPrefs.GetInt("CurrentLevel").ToString();
        nexLevelText.text = (PlayerPrefs.GetInt("CurrentLevel") + 1).ToString();

        CityNameImage.sprite = cityNameSprites[cityInfoIndex];
        CityNameText.text = cityName[cityInfoIndex].ToUpper();
        CurrentLevelText.text = LangMgr.Instance().getWord("LEVEL") + PlayerPrefs.GetInt("CurrentLevel").ToString();

        if (cityName[cityInfoIndex].Length > 8)
        {
            CityNameText.fontSize = 75;
        }

        CurrentLevelText.color = cityNameColor[cityInfoIndex];
        CityNameText.color = cityNameColor[cityInfoIndex];

        setCompletionText();

        if (DeviceSupport.Instance.longDevice)
        {
            CityNameImage.transform.localScale = 0.8f * Vector3.one;
            RectTransform temp1 = PickUpPanel.GetComponent<RectTransform>();
            temp1.anchoredPosition = new Vector2(temp1.anchoredPosition.x, 692);
        }
    }

    private void OnEnable()
    {
        // longDeviceSet makes the 50-unit downward shift of the top panel happen only once, even
        // though OnEnable runs on every activation.
        if (DeviceSupport.Instance.longDevice && !longDeviceSet)
        {
            longDeviceSet = true;
            TopPanel.anchoredPosition = new Vector2(TopPanel.anchoredPosition.x, TopPanel.anchoredPosition.y-50);
            TopPanel.GetChild(0).localScale = 0.8f * Vector3.one;
            RectTransform temp1 = TopPanel.GetChild(0).GetComponent<RectTransform>();
            temp1.anchoredPosition = new Vector2(temp1.anchoredPosition.x+5, temp1.anchoredPosition.y);
        }
        HomePanelControl.Instance.EnableHomePanel();
    }
    public void setCompletionText()
    {
        int currLevel = PlayerPrefs.GetInt("CurrentLevel");
        if (currLevel >= 1 && currLevel <= 5)
        {
            CompletionText.text = LangMgr.Instance().getWord("NEXT CITY ON LEVEL 6");
        }
        else if (currLevel >= 6 && currLevel <= 12)
        {
            CompletionText.text = "NEXT CITY ON LEVEL 13";
        }
        else if (currLevel >= 13 && currLevel <= 20)
        {
            CompletionText.text = "NEXT CITY ON LEVEL 21";

        }

        else
        {
            // Past level 20, the next city is the first level of the next block of ten. Level 21
            // gives (20/10+1)*10+1 = 31, level 30 also gives 31, and level 31 gives 41.
            int NewLevel = (((currLevel - 1) / 10 + 1) * 10) + 1;
            CompletionText.text = LangMgr.Instance().getWord("NEXT CITY ON LEVEL ") + NewLevel.ToString();
        }
    }

    public enum CityName
    {
        NewYorkCity, London, Egypt, Italy, Paris, Sydney, Moscow, India, SanFrancisco, Brazil
    }
    void Awake()
    {
        Instance = this;
    }


    public void HideCityPanel()
    {
        TimerManager.Instance.recordTime();
        HomePanelControl.Instance.DiableHomePanel();

        // The start text fades in at once, while the city panel parts fade out after a 0.25 s
        // delay.
        StartText.GetComponent<SpriteRenderer>().DOFade(1f, 0.25f);
        
        SPC.DisableSettingButton();
        float delay = 0.25f;
        CityNameImage.DOFade(0f, 0.25f).SetDelay(delay).OnComplete(()=> {
            CityNameImage.gameObject.SetActive(false);
            });

        CityNameText.DOFade(0f, 0.25f).SetDelay(delay);
        CurrentLevelText.DOFade(0f, 0.25f).SetDelay(delay);
        CompletionText.DOFade(0f, 0.25f).SetDelay(delay);

       
        // The progress bar fades in over the same 0.25 s and starts its activity only once that
        // fade completes.
        PBC.GetComponent<Image>().DOFade(1f, delay).OnComplete(() => {
            PBC.StartProgressBarActivity();
        });
    }
    public void showPickUpPanel(float delay)
    {
        // No banner is shown when menPicked is 0 or has reached the list size; otherwise menPicked
        // indexes the sprite and text arrays.
        if (Car.menPicked >= Car.MenToPickUpList.Count || Car.menPicked==0) return;
        PikUpManImage.sprite = PickUpManSprite[Car.menPicked];
        string text = pickUpStrings[Car.menPicked];
        // Texts over 18 characters drop to size 60 to fit.
        if (text.Length > 18)
        {
            PickUpText.fontSize = 60;
        }
        else
        {
            PickUpText.fontSize = 70;
        }
        PickUpText.text = text;
        float scale = 0.9f;
        if (DeviceSupport.Instance.longDevice) scale = 0.8f;
        // This tween to scale 0 over delay acts as a timer whose completion plays the sound as the
        // banner appears.
        PickUpPanel.transform.DOScale(0f, delay).OnComplete(()=> { AudioManager.Instance.playSFX("PickUpPanel", 0.5f); });
        // The grow tween waits the same delay and is tagged so HidePickUpPanel can kill it. When
        // done, it hides the banner again one second later.
        PickUpPanel.transform.DOScale(scale, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).SetId("CallForRideAnimation").OnComplete(()=> {  HidePickUpPanel(1f); });
        PickUpPanel.SetActive(true);
        if (SettingsPanelControl.Instance.VibrationOn)
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
    }

    public void HidePickUpPanel(float delay)
    {
        // Killing the tagged tween first keeps a grow that is still running from fighting the
        // shrink.
        DOTween.Kill("CallForRideAnimation");
        PickUpPanel.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetDelay(delay);
    }

    public void CarDieOrFinishActivity()
    {
        GOPC.gameObject.SetActive(true);
    }

    public void TouchDetected()
    {
        if (permitTouching)
            Car.TouchDetected = true;
    }

    public void NotTouching()
    {
        if (permitTouching)
            Car.TouchDetected = false;
        
    }

    /// <summary>
    /// Pausing clears touch input so the car does not keep acting on a finger that was held when
    /// the app left the foreground.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            permitTouching = false;
            Car.TouchDetected = false;
        }
        else
        {
            permitTouching = true;
            
        }
    }

    /// <summary>
    /// These shuffles are in-place Fisher–Yates. Random.Range with int bounds excludes the max, so
    /// r lies between t and the last index.
    /// </summary>
    void ReshuffleSprites(Sprite[] sprites)
    {
        for (int t = 0; t < sprites.Length; t++)
        {
            Sprite tmp = sprites[t];
            int r = Random.Range(t, sprites.Length);
            sprites[t] = sprites[r];
            sprites[r] = tmp;
        }
    }
    public void ReshuffleInspireText(string [] texts)
    {
        for (int t = 0; t < texts.Length; t++)
        {
            string tmp = texts[t];
            int r = Random.Range(t, texts.Length);
            texts[t] = texts[r];
            texts[r] = tmp;
        }
    }
    void ReshuffleInspireEmoji(int[] texts)
    {
        for (int t = 0; t < texts.Length; t++)
        {
            int tmp = texts[t];
            int r = Random.Range(t, texts.Length);
            texts[t] = texts[r];
            texts[r] = tmp;
        }
    }
}
