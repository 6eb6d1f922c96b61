using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's progress bar: one step for each pick-up and each drop.
/// </summary>
public class ProgresBarControl : MonoBehaviour
{
    public static ProgresBarControl Instance;
    public TargetWalker Car;
    public Image Fill;
    int stepsDone;

    void Awake()
    {
        Instance = this;
    }

    public void StartProgressBarActivity()
    {
        stepsDone = 0;
        Fill.fillAmount = 0;
    }

    public void ProgressBarActivity(bool dropped)
    {
        stepsDone++;
        Fill.fillAmount = (float)stepsDone / (2 * Car.MenToPickUpList.Count);
    }
}
