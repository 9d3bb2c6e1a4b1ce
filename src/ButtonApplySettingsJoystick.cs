using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enables the joystick apply button only while joystick changes remain unapplied.
/// </summary>
public class ButtonApplySettingsJoystick : MonoBehaviour
{
    public Button button;
    public JoystickSetup joystickSetup;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (joystickSetup.settingsApplied)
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
