using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;

public class Temp : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Logs the difficulty once at start.
        Debug.Log(Manager.difficulty);
	}
	
}
