/*
 * Hides all three splash images and loads the scene at build index 1 straight away from Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartSceneControl : MonoBehaviour
{
    bool isTabletDevice = false;

    [SerializeField] Image splash_iPhoneX;
    [SerializeField] Image splash_iPhone;
    [SerializeField] Image splash_iPad;

    void Awake()
    {

        splash_iPhoneX.gameObject.SetActive(false);
        splash_iPhone.gameObject.SetActive(false);
        splash_iPad.gameObject.SetActive(false);


        LoadGame();
        SetSplash();
    }
    void SetSplash()
    {
    }

    void LoadGame()
    {
        // Cancels any pending Invoke calls on this component before the load.
        CancelInvoke();

        SceneManager.LoadScene(1);


    }
}
