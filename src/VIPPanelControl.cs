using UnityEngine;

/// <summary>
/// The VIP offer panel. It only shows and closes: this build has no purchase flow.
/// </summary>
public class VIPPanelControl : MonoBehaviour
{
    public static VIPPanelControl Instance;

    void Awake()
    {
        Instance = this;
    }
}
