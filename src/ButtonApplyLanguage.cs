/*
 * Applies the language picked in ChangeLanguage. On a successful XML load it refreshes the listed
 * texts, records and saves the language, and disables itself. On failure it shows the warning.
 * Update keeps the button interactable only while a new choice is pending.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class ButtonApplyLanguage : MonoBehaviour {

    public ButtonNameTranslated backButton;
    public ButtonNameTranslated applyButton;

    public OutlinedTextTranslated txtChangeLanguage;
    public OutlinedTextTranslated txtPressForChange;
    public OutlinedTextTranslated txtError;

    public GameObject warningText; 
    public GameObject defaultSelectedButton;
    

    public Button button;
    public ChangeLanguage changeLanguage;

    private void Start()
    {
        warningText.SetActive(false);
    }

    public void ChangeLanguageByApply()
    {
        bool loaded = Languages.instance.LoadXmlData(changeLanguage.GetLanguageName());
        if (loaded)
        {
            // Cleared here so the next Update keeps the button disabled.
            changeLanguage.changed = false;
            warningText.SetActive(false);

            backButton.ChangeLanguage();
            applyButton.ChangeLanguage();

            txtChangeLanguage.ChangeLanguage();
            txtPressForChange.ChangeLanguage();
            txtError.ChangeLanguage();

            Languages.instance.currentLanguage = changeLanguage.GetLanguageName();

            ControlManager.controlManager.SaveIni();

            button.interactable = false;

            // Clearing first makes the event system select the default button afresh, moving focus
            // off this now non-interactable button.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
        }
        else
        {
            warningText.SetActive(true);
        }
    }

    private void OnEnable()
    {
        // Reopening the menu hides any earlier load warning.
        warningText.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        if (changeLanguage.changed)
        {
            if (!button.interactable)
            {
                button.interactable = true;
            }
        }
        else
        {
            if (button.interactable)
            {
                button.interactable = false;
            }
        }
	}
}
