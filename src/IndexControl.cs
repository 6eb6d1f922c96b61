using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Plain data holder for a drop point's side; where middle is set, the drop pop-up ignores right.
/// </summary>
public class IndexControl : MonoBehaviour {
    public bool right, middle;
    public int IndexNumber;
}
