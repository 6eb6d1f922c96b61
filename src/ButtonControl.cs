using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One car of a garage panel: shows the car or its lock, the selected frame, the videos left and the VIP
/// badge. A tap selects an unlocked car, or asks its panel to unlock a locked one.
/// </summary>
public class ButtonControl : MonoBehaviour
{
    public int CarId;
    public SelectedCarPanelControl SCPC;
    public SubGarageControl SGC;
    public Sprite CarSprite, CarShadowSprite;
    public bool isUnlocked, isSelected;
    public int NumberOfVideoRemained;
    public bool isVideoButton, isVIPButton;
    public bool instaCar;

    public Image CarImage;
    public GameObject LockImage, SelectedFrame, VIPBadge;
    public Text VideoText;

    public void RepresentButton()
    {
        CarImage.sprite = CarSprite;
        CarImage.gameObject.SetActive(isUnlocked);
        LockImage.SetActive(!isUnlocked);
        SelectedFrame.SetActive(isSelected);
        VideoText.gameObject.SetActive(isVideoButton && !isUnlocked);
        VideoText.text = NumberOfVideoRemained.ToString();
        VIPBadge.SetActive(isVIPButton);
    }

    public void OnButtonPressed()
    {
        if (isUnlocked)
        {
            AudioManager.Instance.playSFX("CarSelection", 0.5f);
            SGC.UnlockCar(CarId, false);
            SCPC.showTheSelectedCar(CarSprite, CarShadowSprite, isVIPButton, CarId);
        }
        else
        {
            AudioManager.Instance.playSFX("Button", 0.5f);
            SGC.UnlockCar(CarId, instaCar);
        }
    }

    public void PlayUnlockAnimation()
    {
        AudioManager.Instance.playSFX("CarUnlock", 0.5f);
        transform.localScale = 1.2f * Vector3.one;
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }

    public void PlaySlectionAnimation()
    {
        AudioManager.Instance.playSFX("CarSelection", 0.25f);
        SelectedFrame.SetActive(true);
        SelectedFrame.transform.localScale = 1.1f * Vector3.one;
        SelectedFrame.transform.DOScale(1f, 0.08f).OnComplete(() => SelectedFrame.SetActive(isSelected));
    }
}
