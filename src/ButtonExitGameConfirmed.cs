/*
 * Quits the application once the exit is confirmed.
 */
using UnityEngine;

public class ButtonExitGameConfirmed : MonoBehaviour
{

    public void ExitGame()
    {
        Application.Quit();
    }

}
