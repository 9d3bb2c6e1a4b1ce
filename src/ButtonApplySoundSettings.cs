/*
 * Keeps the button interactable only while soundOptions reports unapplied settings, and touches
 * the flag only when it needs to change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonApplySoundSettings : MonoBehaviour
{
    public Button button;
    public SoundOptions soundOptions;

    // Update is called once per frame
    void Update()
    {
        if (soundOptions.settingsApplied)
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
