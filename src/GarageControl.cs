/*
 * Keeps the garage's cash text and panel strip in step every frame and passes unlock and
 * video-reward events to the sub-panels. The first enable draws each sub-panel's buttons for the
 * first time, and every later enable redraws them from saved state. The strip eases toward
 * -SelectedSubPanelNumber * PanelWidth unless a drag is in progress, and GetCurrentSubPanelNumber
 * picks the panel to settle on. A random unlock sets disableScrolling, which stays set until
 * EndOfCharacterUlock clears it.
 */
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The garage: the Normal, Video and VIP car panels side by side on a strip that eases to the selected
/// panel, the random unlock for 1000 and the video car rewards.
/// </summary>
public class GarageControl : MonoBehaviour
{
    public static GarageControl Instance;
    public SubGarageControl[] SubGarages;
    public Transform Strip;
    public float PanelWidth = 1080f;
    public TextMeshProUGUI CashText;
    public bool dragging;
    public bool startComplete;
    public bool disableScrolling;
    public int SelectedSubPanelNumber;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // startComplete makes the first-time drawing run once for the lifetime of this component.
        if (!startComplete)
        {
            foreach (SubGarageControl subGarage in SubGarages)
            {
                subGarage.RepresentButtonForFirstTime();
            }
            startComplete = true;
        }
        else
        {
            represetAllTheButtons();
        }
    }

    void Update()
    {
        CashText.text = PlayerPrefs.GetInt("Cash").ToString();
        if (!dragging)
        {
            // The factor 10 * deltaTime closes that fraction of the remaining gap each frame, so
            // the strip slows as it nears its target; panel 2 at width 1080 targets x = -2160.
            float x = Mathf.Lerp(Strip.localPosition.x, -SelectedSubPanelNumber * PanelWidth, 10f * Time.deltaTime);
            Strip.localPosition = new Vector3(x, Strip.localPosition.y, Strip.localPosition.z);
        }
    }

    public int GetCurrentSubPanelNumber(bool flick, int step)
    {
        // A flick moves by step from the selected panel; otherwise the nearest panel wins, e.g. x
        // = -1500 gives 1500 / 1080 ≈ 1.39, which rounds to 1. The clamp keeps the result within 0
        // to SubGarages.Length - 1.
        int panel = flick ? SelectedSubPanelNumber + step : Mathf.RoundToInt(-Strip.localPosition.x / PanelWidth);
        return Mathf.Clamp(panel, 0, SubGarages.Length - 1);
    }

    public void represetAllTheButtons()
    {
        foreach (SubGarageControl subGarage in SubGarages)
        {
            subGarage.RepresentAllButtons();
        }
    }

    public void OnUnlockRandomCarPressed()
    {
        // Enumerable.First throws if no sub-garage has Normal set.
        SubGarageControl normal = SubGarages.First(s => s.Normal);
        // While disableScrolling is set, a second purchase is refused until EndOfCharacterUlock
        // clears it.
        if (PlayerPrefs.GetInt("Cash") >= 1000 && normal.LockedCar.Count > 0 && !disableScrolling)
        {
            AudioManager.Instance.playSFX("Button", 0.5f);
            disableScrolling = true;
            normal.UnlockRandomCar();
        }
    }

    public void EndOfCharacterUlock()
    {
        disableScrolling = false;
    }

    public void OnReceivedCarReward(int carId)
    {
        // Each reward takes one video off that car's saved count. A count of 3 becomes 2 with no
        // unlock; at zero or below, the car is saved as unlocked and becomes the current car that
        // CarChanger reads.
        int remained = PlayerPrefs.GetInt("VideoRemained" + carId) - 1;
        PlayerPrefs.SetInt("VideoRemained" + carId, remained);
        if (remained <= 0)
        {
            PlayerPrefs.SetInt("VideoCar" + carId, 1);
            PlayerPrefs.SetString("CarType", "VideoCar");
            PlayerPrefs.SetInt("CarId", carId);
            AudioManager.Instance.playSFX("CarUnlock", 0.5f);
        }
        represetAllTheButtons();
    }

    public void GiveDollar(int amount)
    {
        AudioManager.Instance.playSFX("MoneyCollect", 0.5f);
    }
}
