/*
 * Shows the language menu in place of the menu holder and focuses its default button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonLanguage : MonoBehaviour
{
    public GameObject languageMenu;
    public GameObject menuHolder;
    public GameObject deafaultSelectedButton;

    public void OpenLanguageMenu()
    {
        languageMenu.SetActive(true);
        menuHolder.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(deafaultSelectedButton);
    }
}
