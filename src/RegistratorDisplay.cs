/*
 * Registers itself with Manager as the player display, then hides its object. ReadNote shows a
 * fixed header line followed by the given text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistratorDisplay : MonoBehaviour
{
    string defaultText;
    public Text displayText;

    // Start is called before the first frame update
    void Start()
    {
        defaultText = "Операционная система 'Спутник'\n";
        Manager.playerDisplay = this;
        gameObject.SetActive(false);
    }
    public void ReadNote(string _text)
    {
        displayText.text = defaultText + _text;
    }
}
