/*
 * Shows the level select menu in place of the menu holder and focuses its default button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSelectLevel : MonoBehaviour
{
    public GameObject levelSelectMenu;
    public GameObject menuHolder;
    public GameObject defaultSelectedButton;

    public void OpenLevelSelectMenu()
    {
        levelSelectMenu.SetActive(true);
        menuHolder.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
    }
}
