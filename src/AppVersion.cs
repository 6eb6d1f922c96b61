/*
 * Shows Application.version in txtVersion when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppVersion : MonoBehaviour
{
    public Text txtVersion;
    void Awake()
    {
        txtVersion.text = Application.version;
    }
}
