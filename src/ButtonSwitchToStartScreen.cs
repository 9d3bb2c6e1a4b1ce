/*
 * Unpauses, resets the weapon to the default stick at level 1 and loads the Start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonSwitchToStartScreen : MonoBehaviour
{

    public void ExitToStartScreen()
    {

        Manager.SetPauseOff();

        Statisctic.weapon = (int)Statisctic.Weapon.DefaultStick;
        Statisctic.weaponLevel = 1;
        SceneManager.LoadScene("Start");

    }
}
