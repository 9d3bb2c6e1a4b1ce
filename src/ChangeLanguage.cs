/*
 * Cycles a button through languagesList and marks a pending choice in changed, which the apply
 * button reads. The shown index starts from, and is reset to, the language that is active in
 * Languages.
 */
using UnityEngine.UI;
using UnityEngine;

public class ChangeLanguage : MonoBehaviour {

    public Text buttonText;
    public string[] languagesList;
    public int currentLanguage;
    private bool loaded;
    public bool changed;

    // Use this for initialization
    void Start ()
    {
        currentLanguage = SelectLanguageNumber();

        buttonText.text = languagesList[currentLanguage];
        loaded = true;
    }

    private int SelectLanguageNumber()
    {
        // The returned index is used into languagesList, so English must sit at 0 and the Russian
        // entry at 1; any other name falls back to 0.
        switch (Languages.instance.currentLanguage)
        {
            case "English":
                return 0;
            case "Русский":
                return 1;
            default:
                return 0;
        }
    }

    private void OnEnable()
    {
        // Reopening the menu discards an unapplied choice and shows the active language again.
        changed = false;

        // loaded is set at the end of Start, so OnEnable skips this on the first enable, which
        // runs before Start.
        if (loaded)
        {
            currentLanguage = SelectLanguageNumber();
            buttonText.text = languagesList[currentLanguage];
        }
    }

    public string GetLanguageName()
    {
        return languagesList[currentLanguage];
    }

    public void ChangeLanguageButton()
    {
        if(languagesList.Length == 0)
        {
            buttonText.text = "No languages";
        }
        else
        {
            changed = true;
            currentLanguage++;

            // Wraps around: with two languages, index 1 steps to 2 and wraps to 0.
            if (currentLanguage >= languagesList.Length)
            {
                currentLanguage = 0;
            }

            buttonText.text = languagesList[currentLanguage];
        }
    }

}
