/*
 * On wake, shows one of two splash images chosen by screen shape plus a second splash, then hides
 * this object after four seconds.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class CanvasSplash : MonoBehaviour
{
    private void Awake()
    {
        SetSplash();
        // Invoke finds the method by its name string, so renaming LoadGame needs this string
        // changed too.
        Invoke("LoadGame", 4f);
    }

    private void OnSdkInitializedEvent(string adUnitId)
    {
    }

    private void LoadGame()
    {
        gameObject.SetActive(false);
    }

    private void SetSplash()
    {
        // A 1536x2048 portrait screen gives 1.33, below 1.5, so the iPad splash shows.
        float aspectRatio = (float)Screen.height / Screen.width;
        if (aspectRatio < 1.5f)
        {
            iPadSplash.SetActive(true);
            iPhoneSplash.SetActive(false);
        }
        else
        {
            iPhoneSplash.SetActive(true);
            iPadSplash.SetActive(false);
        }
        SecondSplash.SetActive(true);
    }

    [SerializeField]
    private GameObject SecondSplash;

    [SerializeField]
    private GameObject iPhoneSplash;

    [SerializeField]
    private GameObject iPadSplash;
}
