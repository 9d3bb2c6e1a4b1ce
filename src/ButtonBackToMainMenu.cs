/*
 * Closes the current submenu and shows the menu holder again, either from a click through
 * BackToMainMenu or when the Start key is pressed. It then hands focus to the default button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonBackToMainMenu : MonoBehaviour
{
    public GameObject currentMenu;
    public GameObject menuHolder;
    public GameObject defaultSelectedButton;


    public void BackToMainMenu()
    {
        currentMenu.SetActive(false);
        menuHolder.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
    }

    private void Update()
    {
        if (ControlManager.controlManager.GetKeyStart())
        {
            // The Start key only acts while this submenu is open.
            if (currentMenu.activeSelf)
            {
                menuHolder.SetActive(true);
                currentMenu.SetActive(false);
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
            }
        }
    }
}
