/*
 * Opens the key configuration menu that matches the active input type, keyboard or joystick. It
 * copies the current controls into that menu's temporary set through SetTempControls, focuses the
 * default button and hides the menu holder.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonKeyConfigMenu : MonoBehaviour
{
    public GameObject keyConfigMenuKeyboard;
    public GameObject keyConfigMenuJoystick;
    public GameObject menuHolder;
    public GameObject defaultSelectedButton;

    public void OpenKeyConfigMenu()
    {
        if (ControlManager.controlManager.inputTypeIsKeyboard)
        {
            keyConfigMenuKeyboard.SetActive(true);
            keyConfigMenuKeyboard.GetComponent<MenuScript>().SetTempControls();
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
        }
        else
        {
            keyConfigMenuJoystick.SetActive(true);
            keyConfigMenuJoystick.GetComponent<JoystickSetup>().SetTempControls();
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
        }
        menuHolder.SetActive(false);
    }
}
