using UnityEngine;

/// <summary>
/// Screen shape, games played this session and the rate prompt flag; it survives scene loads.
/// </summary>
public class DeviceSupport : Singleton<DeviceSupport>
{
    public GameCanvasControl GCC;
    public bool longDevice;
    public int GamesPlayed;
    public bool showRateOnNextSession;

    void OnEnable()
    {
        setUpDeviceSupport();
    }

    public void setUpDeviceSupport()
    {
        longDevice = (float)Screen.height / Screen.width >= 2f;
    }

    public void SaveCurrentTime()
    {
        PlayerPrefs.SetString("SavedTime", System.DateTime.Now.ToBinary().ToString());
    }

    public void ReshuffleInspireText()
    {
        GCC.ReshuffleInspireText(GCC.InspirationTexts);
    }
}
