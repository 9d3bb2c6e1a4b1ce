/*
 * Resets the carried weapon to the default stick at level 1, then loads the Start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonGameOverEnd : MonoBehaviour {

    public void ExitToStartScreen()
    {
        Statisctic.weapon = (int)Statisctic.Weapon.DefaultStick;
        Statisctic.weaponLevel = 1;
        SceneManager.LoadScene("Start");
    }
}
