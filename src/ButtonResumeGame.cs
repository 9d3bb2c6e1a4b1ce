/*
 * Unpauses the game and hides the pause menu.
 */
using UnityEngine;

public class ButtonResumeGame : MonoBehaviour
{
    public GameObject menuHolder;

    public void ResumeGame()
    {
        Manager.SetPauseOff();
        menuHolder.SetActive(false);
    }
}
