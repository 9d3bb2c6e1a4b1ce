/*
 * Enables the default-keys button only while menuScript has unapplied settings, the same rule the
 * apply button follows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonDefaultKeysSettings : MonoBehaviour {

    public Button button;
    public MenuScript menuScript;

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        if (menuScript.settingsApplied)
        {
            if (button.interactable)
            {
                button.interactable = false;
            }
        }
        else
        {
            if (!button.interactable)
            {
                button.interactable = true;
            }
        }
    }
}
