/*
 * Keeps a consent button dimmed and non-interactable when enabled and clears its listeners when
 * disabled; OnGDPRVerifiedEvent restores full opacity and interaction only when the
 * isGDPRApplicable preference is 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 618
public class PrivacyButtonControl : MonoBehaviour
{
    [SerializeField] private Button btnManageGDPRConsent;

    private void OnEnable()
    {
        btnManageGDPRConsent = GetComponent<Button>();
        btnManageGDPRConsent.onClick.AddListener(delegate { });
        // A zero-length fade sets the image alpha to half at once.
        GetComponent<Image>().DOFade(0.5f, 0f);
        btnManageGDPRConsent.interactable = false;
        
    }

    private void OnDisable()
    {
        btnManageGDPRConsent.onClick.RemoveAllListeners();

    }

    private void OnGDPRVerifiedEvent(bool status)
    {
        if (PlayerPrefs.GetInt("isGDPRApplicable", 0) == 1)
        {
            GetComponent<Image>().DOFade(1f, 0f);
            btnManageGDPRConsent.interactable = true;

        }
        else
        {
            GetComponent<Image>().DOFade(0.5f, 0);
            btnManageGDPRConsent.interactable = false;
        }
      
    }
}
#pragma warning restore 618
