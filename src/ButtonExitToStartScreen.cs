/*
 * Shows the confirmation menu for leaving to the start screen in place of the menu holder and
 * focuses its default button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonExitToStartScreen : MonoBehaviour
{
    public GameObject confirmMenu;
    public GameObject menuHolder;
    public GameObject deafultSelectedButton;

    public void OpenConfirmMenu()
    {
        confirmMenu.SetActive(true);
        menuHolder.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(deafultSelectedButton);
    }

}
