using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fields mirror the top level of the switch reply, with status kept as a string.
/// </summary>
public class ServerData : MonoBehaviour {

	public string gameid;
	public string gamename;
	public string platid;
	public string platname;
	public string status;
	public Dictionary<string, PlatData> data;
	public string Versionnumber;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
