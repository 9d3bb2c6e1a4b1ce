/*
 * Swaps the menu holder for the exit confirmation menu and focuses its default button, clearing
 * the selection first so it is set afresh.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonExitGame : MonoBehaviour
{
    public GameObject confirmMenu;
    public GameObject menuHolder;
    public GameObject defaultSelectedButton;

    public void OpenConfirmMenu()
    {
        confirmMenu.SetActive(true);
        menuHolder.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
    }


}
