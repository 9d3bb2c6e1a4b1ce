/*
 * Forwards a save request to SaveIni on the shared ControlManager instance.
 */
using UnityEngine;

public class SaveOptions : MonoBehaviour
{
    public void SaveOptionsToIni() {
        ControlManager.controlManager.SaveIni();
    }
}
