/*
 * Hooks Interact into the Interactor on the same object. Every interaction pauses the game through
 * Manager and shows note on the player display, and the first one also turns messageDisplay off
 * and ordinaryDisplay on.
 */
using UnityEngine;

public class ComputerDisplay : MonoBehaviour {
    public bool isReaded;

    public GameObject messageDisplay;
    public GameObject ordinaryDisplay;

    public string note;
    // Use this for initialization
    void Start() {
        transform.GetComponent<Interactor>().myDelegate = Interact;
        ordinaryDisplay.SetActive(false);
    }

    public void Interact(GameObject _go) {
        if (!isReaded) {
            isReaded = true;
            ordinaryDisplay.SetActive(true);
            messageDisplay.SetActive(false);
        }

        Manager.SetPauseOn();

        Manager.playerDisplay.gameObject.SetActive(true);
        Manager.playerDisplay.ReadNote(note);
        
    }
}
