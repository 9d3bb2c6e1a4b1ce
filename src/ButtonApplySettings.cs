/*
 * Keeps the apply button interactable only while menuScript has unapplied settings; Update writes
 * interactable only when it must change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonApplySettings : MonoBehaviour {

    public Animator applyAnimator;
    public Button button;
    public MenuScript menuScript;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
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
