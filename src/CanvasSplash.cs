using System.Runtime.CompilerServices;
using UnityEngine;

public class CanvasSplash : MonoBehaviour
{
    private void Awake()
    {
        this.SetSplash();
        base.Invoke("LoadGame", 4f);
    }

    private void OnSdkInitializedEvent(string adUnitId)
    {
    }

    private void LoadGame()
    {
        base.gameObject.SetActive(false);
    }

    private void SetSplash()
    {
        float num = (float)Screen.height / (float)Screen.width;
        if (num < 1.5f)
        {
            this.iPadSplash.SetActive(true);
            this.iPhoneSplash.SetActive(false);
        }
        else
        {
            this.iPhoneSplash.SetActive(true);
            this.iPadSplash.SetActive(false);
        }
        this.SecondSplash.SetActive(true);
    }

    [SerializeField]
    private GameObject SecondSplash;

    [SerializeField]
    private GameObject iPhoneSplash;

    [SerializeField]
    private GameObject iPadSplash;
}
