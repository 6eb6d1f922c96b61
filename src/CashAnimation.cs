using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts its Text up to endValue.
/// </summary>
public class CashAnimation : MonoBehaviour
{
    public int endValue;
    public float CountSpeed = 100f;
    float shownValue;

    void Update()
    {
        shownValue = Mathf.MoveTowards(shownValue, endValue, CountSpeed * Time.deltaTime);
        GetComponent<Text>().text = "$" + (int)shownValue;
    }
}
