using UnityEngine;
using UnityEngine.UI;

public class CheckResolution : MonoBehaviour {
    // Use this for initialization
    void Start() {
        // Forces a fixed 16:9 window size while keeping the current fullscreen state.
        Screen.SetResolution(1152, 648, Screen.fullScreen);
    }
}
