using UnityEngine;

/// <summary>
/// Holds one status string, the shape of each value in ServerData.data.
/// </summary>
public class PlatData : MonoBehaviour {

	public string status;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
