using UnityEngine;

/// <summary>
/// The home panel's buttons (garage, leaderboard, rewarded cash), shown before the level starts. The garage
/// button's notice lights when a random car can be bought or VIP has just been given. Each check also shows
/// the saved cash on the top panel: it runs at level load, after the random unlock and after a cash reward.
/// </summary>
public class HomePanelControl : MonoBehaviour
{
    public static HomePanelControl Instance;
    public GameObject GarageButton;
    public GameObject GarageNotice;
    public GameObject LeaderboardButton;
    public RewardedVideoButtonControl RewardedButton;

    void Awake()
    {
        Instance = this;
    }

    public void EnableHomePanel()
    {
        GarageButton.SetActive(true);
        LeaderboardButton.SetActive(true);
        RewardedButton.gameObject.SetActive(true);
        CheckForButtonState();
    }

    public void DiableHomePanel()
    {
        GarageButton.SetActive(false);
        LeaderboardButton.SetActive(false);
        RewardedButton.DisableTheButton();
    }

    public void CheckForButtonState()
    {
        GarageNotice.SetActive(PlayerPrefs.GetInt("Cash") >= 1000 || PlayerPrefs.GetInt("IndicatorForVIP") == 1);
        GameCanvasControl.Instance.CashAmountText.text = PlayerPrefs.GetInt("Cash").ToString();
    }
}
