/*
 * Registers Interact as its Interactor's callback, so interacting pauses the game and opens the
 * shared note viewer with this object's text.
 */
using UnityEngine;

public class Note : MonoBehaviour {
    public string note;
    public bool isOver = false;

    // Use this for initialization
    void Start()
    {
        this.transform.GetComponent<Interactor>().myDelegate = Interact;
    }

    public void Interact(GameObject _go)
    {
        Manager.SetPauseOn();
        Manager.playerNote.gameObject.SetActive(true);
        Manager.playerNote.ReadNote(note);
    }

}
