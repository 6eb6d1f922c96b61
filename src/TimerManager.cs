/*
 * Keeps one timer object across scene loads that measures real time for ads. A recordTime call
 * followed by IncreaseTime adds the elapsed span to AdTimer. Losing focus and regaining it 60
 * seconds or more later shows an interstitial ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimerManager : MonoBehaviour
{
    public static TimerManager Instance;

    public float AdTimer;
    
    public float PauseTimer;
    private float recordedTime;
    private float currentTime;
    private float TimeAtPause, TimeAtFocus;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void recordTime()
    {
        recordedTime = Time.realtimeSinceStartup;
    }

    public void IncreaseTime()
    {
       currentTime = Time.realtimeSinceStartup;
       AdTimer += currentTime - recordedTime;
    }
    
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            TimeAtFocus = Time.realtimeSinceStartup;
            // At the first focus gain TimeAtPause is still 0, so PauseTimer equals the time since
            // startup.
            PauseTimer = TimeAtFocus - TimeAtPause;
            if (PauseTimer >= 60.0f)
            {
                AdsManagerInfo.Instance.AddInsertScreenAds(delegate
                {
                    
                });
            }
        }
        else
        {
            TimeAtPause = Time.realtimeSinceStartup;
        }
    }
}
