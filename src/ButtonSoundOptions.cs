/*
 * Shows the sound settings menu in place of the menu holder and focuses its default button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSoundOptions : MonoBehaviour
{
    public GameObject soundConfigMenu;
    public GameObject menuHolder;
    public GameObject deafultSelectedButton;

    public void OpenSoundConfigMenu()
    {
        soundConfigMenu.SetActive(true);
        menuHolder.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(deafultSelectedButton);
    }
}
