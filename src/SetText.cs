/*
 * Writes the same string to a main Text and eight border Text copies. After each SetNewText call,
 * all nine labels show identical content.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetText : MonoBehaviour
{
    public Text mainText;

    public Text borderText1;
    public Text borderText2;
    public Text borderText3;
    public Text borderText4;
    public Text borderText5;
    public Text borderText6;
    public Text borderText7;
    public Text borderText8;

    public void SetNewText(string _text)
    {
        mainText.text = _text;

        borderText1.text = _text;
        borderText2.text = _text;
        borderText3.text = _text;
        borderText4.text = _text;
        borderText5.text = _text;
        borderText6.text = _text;
        borderText7.text = _text;
        borderText8.text = _text;
    }
}
