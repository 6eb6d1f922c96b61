/*
 * Central sound hub: one shared instance plays named one-shot effects, drives the car engine sound
 * from speed-up and speed-down input, and sets the background music volume. Every path checks
 * SettingsPanelControl.Instance.AudioOn first. That instance must therefore exist before this
 * Awake runs, because Awake already calls BGMusicActivity.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The Audio Manager controls the audios across the game from bg music to sound effects through a strict system of singleton for efficient programming. 
/// </summary>
public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, and a later instance replaces it; nothing here keeps the object across scene
    /// loads.
    /// </summary>
    public static AudioManager Instance;
    [SerializeField] public CarEngineSimulator carEngineSimulator;
    [SerializeField] public RealisticEngineSound_mobile resm;
    [SerializeField] public TargetWalker Car;
    /// <summary>
    /// AS plays every effect from playSFX, while BGMusicActivity sets the volume of ASBG.
    /// </summary>
    [SerializeField] public AudioSource AS;
    [SerializeField] public AudioSource ASCar;
    [SerializeField] public AudioSource ASBG;
    [SerializeField] public AudioClip PickUpSound;
    [SerializeField] public AudioClip DoorOpen;
    [SerializeField] public AudioClip DoorClose;
    [SerializeField] public AudioClip DropOffSound;
    [SerializeField] public AudioClip MoneySound;
    [SerializeField] public AudioClip PickUpPanelSound;
    [SerializeField] public AudioClip PopUpVanishText;
    [SerializeField] public AudioClip FinishSound;
    [SerializeField] public AudioClip BeepSound;
    [SerializeField] public AudioClip MoneyCollectSound;
    [SerializeField] public AudioClip RewardedButton;
    [SerializeField] public AudioClip CarCrash;
    [SerializeField] public AudioClip FireWork;
    [SerializeField] public AudioClip Button;
    [SerializeField] public AudioClip CarUnlock;
    [SerializeField] public AudioClip CarSelection;

    /// <summary>
    /// Main system controls all the sound played in the game
    /// </summary>
    public void playSFX(string SFXName, float volume = .5f)
    {
        // With audio off the call does nothing, and names not listed below are ignored. Clips
        // share AS through PlayOneShot, so effects can overlap.
        if (SettingsPanelControl.Instance.AudioOn)
        {
            switch (SFXName)
            {
                case "PickUp":
                    AS.PlayOneShot(PickUpSound, volume);
                    break;
                case "DoorOpen":
                    AS.PlayOneShot(DoorOpen, volume);
                    break;
                case "DoorClose":
                    AS.PlayOneShot(DoorClose, volume);
                    break;
                case "DropOff":
                    AS.PlayOneShot(DropOffSound, volume);
                    break;
                case "Money":
                    AS.PlayOneShot(MoneySound, volume);
                    break;
                case "PickUpPanel":
                    AS.PlayOneShot(PickUpPanelSound, volume);
                    break;
                case "PopUpVanish":
                    AS.PlayOneShot(PopUpVanishText, volume);
                    break;
                case "Finish":
                    AS.PlayOneShot(FinishSound, volume);
                    break;
                case "Beep":
                    AS.PlayOneShot(BeepSound, volume);
                    break;
                case "MoneyCollect":
                    AS.PlayOneShot(MoneyCollectSound, volume);
                    break;
                case "RewardedButton":
                    AS.PlayOneShot(RewardedButton, volume);
                    break;
                case "CarCrash":
                    AS.PlayOneShot(CarCrash, volume);
                    break;
                case "FireWork":
                    AS.PlayOneShot(FireWork, volume);
                    break;
                case "Button":
                    AS.PlayOneShot(Button, volume);
                    break;
                case "CarUnlock":
                    AS.PlayOneShot(CarUnlock, volume);
                    break;
                case "CarSelection":
                    AS.PlayOneShot(CarSelection, volume);
                    break;
            }
        }
    }

    public void PlayAfterDelay(float delay, string AudioName, float volume = .5f)
    {
        // The scale tween serves only as a timer. OnComplete runs after delay seconds and plays
        // the sound, checking AudioOn at that moment rather than when the call was made.
        transform.DOScale(1, delay).OnComplete(() =>
        {
            // Both branches play at the requested volume, since 0.5 is also playSFX's default.
            if (volume != 0.5f)
            {
                playSFX(AudioName, volume);

            }
            else
            {
                playSFX(AudioName);
            }
        });
    }


    private void Awake()
    {
        Instance = this;
        BGMusicActivity();
    }

    public void OnCarSpeedUp()
    {
        // Checks that the instance exists before reading AudioOn. Enabling resm turns on the
        // engine sound component, and OnCarSpeedDown leaves it enabled.
        if(SettingsPanelControl.Instance && SettingsPanelControl.Instance.AudioOn)
            {
            carEngineSimulator.onPointerDownRaceButton();
            resm.enabled = true;
        }
    }

    public void OnCarSpeedDown()
    {
        if (SettingsPanelControl.Instance && SettingsPanelControl.Instance.AudioOn)
        {
            carEngineSimulator.onPointerUpRaceButton();
        }
    }

    /// <summary>
    /// Switch on and off of bg music
    /// </summary>
    public void BGMusicActivity()
    {
        // Music plays at 0.15 only when audio is on, a car is assigned and the run is neither over
        // nor complete. Otherwise volume 0 mutes it; the source itself is not stopped.
        if (SettingsPanelControl.Instance.AudioOn && Car != null && !Car.GameOver && !Car.LevelComplete)
        {
            ASBG.volume = 0.15f;
        }
        else
        {
            ASBG.volume = 0.00f;
        }
    }
}
