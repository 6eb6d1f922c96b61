/*
 * Runs a settings panel whose audio and vibration toggles are stored in PlayerPrefs, with 0
 * meaning on and 1 meaning off. ButtonDisplayActivity reads those values, sets each button to full
 * or half alpha, copies them into AudioOn and VibrationOn, and asks AudioManager to apply the
 * music setting. The settings button opens or closes the panel with staggered tweens, and a flag
 * ignores further presses until the last tween ends. DisableSettingButton fades everything out and
 * deactivates the object half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingsPanelControl : MonoBehaviour
{


    public static SettingsPanelControl Instance;

    public Image settingsButton;
    public Image SettingsBG;
    public Image AudioButton;
    public Image VibrationButton;
    public Image RestorePurchaseButton;
    public Image GDPRButton;

    public bool CloseOrOpen;
    bool animmationRunning;

    public bool AudioOn, VibrationOn;

    void Awake()
    {
        Instance = this;
        // Runs in Awake so the buttons show the saved state before the first frame; a missing key
        // reads as 0, so audio and vibration start on.
        ButtonDisplayActivity();

    }

    public void ButtonDisplayActivity()
    {
        if (AudioManager.Instance)
            AudioManager.Instance.BGMusicActivity();

        if (PlayerPrefs.GetInt("Audio") == 0)
        {
            AudioButton.DOFade(1, 0);
            AudioOn = true;
        }
        else
        {
            AudioButton.DOFade(0.5f, 0);
            AudioOn = false;
        }

        if (PlayerPrefs.GetInt("Vibration") == 0)
        {
            VibrationButton.DOFade(1, 0);
            VibrationOn = true;
        }
        else
        {
            VibrationButton.DOFade(0.5f, 0);
            VibrationOn = false;
        }
    }

    public void OnAudioButtonPressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);


        // Flips the stored value and then redraws; for example, 0 becomes 1, AudioOn becomes false
        // and the button fades to 0.5 alpha.
        if (PlayerPrefs.GetInt("Audio") == 0)
        {
            PlayerPrefs.SetInt("Audio", 1);
            AudioOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("Audio", 0);
            AudioOn = true;
        }
        ButtonDisplayActivity();
    }

    public void OnVibrationButtonPressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);
        if (PlayerPrefs.GetInt("Vibration") == 0)
        {
            PlayerPrefs.SetInt("Vibration", 1);
            VibrationOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("Vibration", 0);
            VibrationOn = true;
        }
        ButtonDisplayActivity();
    }

    public void OnGDPRButtonPressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);
    }
    public void OnRestoreButtonPressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);
    }



    public void OnSettingsButtonPressed()
    {
        // Presses made while a tween is running are dropped, so opening and closing cannot
        // overlap.
        if (animmationRunning == false)
        {
            AudioManager.Instance.playSFX("Button", 0.5f);
            if (CloseOrOpen == false)
            {
                animmationRunning = true;

                settingsButton.transform.DORotate(new Vector3(0, 0, -90), 0.5f);
                SettingsBG.transform.DOScaleX(1, 0.5f).SetEase(Ease.OutQuart);
                // Each button starts 0.1 s after the one before it, so the last one starts at 0.3
                // s and ends at 0.5 s, the same time as the background and the rotation.
                var delay = 0f;
                AudioButton.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuart).SetDelay(delay);
                delay += 0.1f;
                VibrationButton.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuart).SetDelay(delay);
                delay += 0.1f;
                RestorePurchaseButton.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuart).SetDelay(delay);
                delay += 0.1f;
                // Only this last tween clears the flag, because it ends last at 0.3 + 0.2 = 0.5 s.
                GDPRButton.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuart).SetDelay(delay).OnComplete(delegate () { animmationRunning = false; }); ;

            }
            else
            {
                animmationRunning = true;

                settingsButton.transform.DORotate(new Vector3(0, 0, 0), 0.5f);
                SettingsBG.transform.DOScaleX(0, 0.5f).SetEase(Ease.InQuart);

                var delay = 0f;
                GDPRButton.transform.DOScale(0, 0.2f).SetEase(Ease.InQuart).SetDelay(delay);
                delay += 0.1f;
                RestorePurchaseButton.transform.DOScale(0, 0.2f).SetEase(Ease.InQuart).SetDelay(delay);
                delay += 0.1f;
                VibrationButton.transform.DOScale(0, 0.2f).SetEase(Ease.InQuart).SetDelay(delay);
                delay += 0.1f;
                AudioButton.transform.DOScale(0, 0.2f).SetEase(Ease.InQuart).SetDelay(delay).OnComplete(delegate () { animmationRunning = false; }); ;


            }
            // Toggled at once, so CloseOrOpen tells which way the next press goes, not whether the
            // animation has finished.
            CloseOrOpen = !CloseOrOpen;
        }


    }

    public void DisableSettingButton()
    {
        settingsButton.DOFade(0, 0.25f);
        SettingsBG.DOFade(0, 0.25f);

        AudioButton.DOFade(0, 0.25f);
        VibrationButton.DOFade(0, 0.25f);
        RestorePurchaseButton.DOFade(0, 0.25f);
        GDPRButton.DOFade(0, 0.25f);

        // Half a second is twice the 0.25 s fade, so the panel is already transparent when it is
        // deactivated.
        Invoke("DisableSettings", 0.5f);
    }
    void DisableSettings()
    {
        gameObject.SetActive(false);
    }
}
