/*
 * Sets the button's text to the localized value for buttonName on start, whenever the button is
 * enabled, and when ChangeLanguage is called after a language switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonNameTranslated : MonoBehaviour
{
    public Text buttonText;
    public string buttonName;

    void Start()
    {
        buttonText.text = Languages.instance.GetLocalizedValue(buttonName);
    }

    public void ChangeLanguage()
    {
        buttonText.text = Languages.instance.GetLocalizedValue(buttonName);
    }

    private void OnEnable()
    {
        // OnEnable can run before the Languages instance exists, hence the check.
        if (Languages.instance != null)
        {
            buttonText.text = Languages.instance.GetLocalizedValue(buttonName);
        }
    }
}
