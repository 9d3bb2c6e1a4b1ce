using UnityEngine;
using UnityEngine.UI;

public class RegistratorNote : MonoBehaviour
{
    Text noteText;

    // Start is called before the first frame update
    void Start()
    {
        // Expects the Text on the first child.
        noteText = transform.GetChild(0).GetComponent<Text>();
        Manager.playerNote = this;
        // Registers with the manager, then hides until a note is shown.
        gameObject.SetActive(false);
    }

    public void ReadNote(string _text)
    {
        noteText.text = _text;
    }
}
