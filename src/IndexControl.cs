using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Plain data holder; right and middle are separate flags, so both can be set at the same time.
/// </summary>
public class IndexControl : MonoBehaviour {
    public bool right, middle;
    public int IndexNumber;
}
