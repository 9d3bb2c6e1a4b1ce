/*
 * Writes the same localized string into nine Text components: the one on this object and those on
 * its first eight children. Start caches the components and sets their text. OnEnable rewrites the
 * text each time the object is enabled while Languages.instance exists, and ChangeLanguage can
 * also be called directly. On first activation OnEnable runs before Start, so ChangeLanguage
 * builds the cache through SetUpText when it is still null.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutlinedTextTranslated : MonoBehaviour {

    Text[] outlinedText;
    public string textName;
	
	void Start () {
        // The object needs at least eight children. GetChild throws for a missing index, and a
        // child without a Text leaves a null entry that fails when its text is set.
        outlinedText = new Text[9];

        outlinedText[0] = GetComponent<Text>();
        outlinedText[1] = transform.GetChild(0).GetComponent<Text>();
        outlinedText[2] = transform.GetChild(1).GetComponent<Text>();
        outlinedText[3] = transform.GetChild(2).GetComponent<Text>();
        outlinedText[4] = transform.GetChild(3).GetComponent<Text>();
        outlinedText[5] = transform.GetChild(4).GetComponent<Text>();
        outlinedText[6] = transform.GetChild(5).GetComponent<Text>();
        outlinedText[7] = transform.GetChild(6).GetComponent<Text>();
        outlinedText[8] = transform.GetChild(7).GetComponent<Text>();

        // Every element uses the same textName key, so all nine show an identical string.
        outlinedText[0].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[1].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[2].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[3].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[4].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[5].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[6].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[7].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[8].text = Languages.instance.GetLocalizedValue(textName);
    }

    void SetUpText()
    {
        outlinedText = new Text[9];

        outlinedText[0] = GetComponent<Text>();
        outlinedText[1] = transform.GetChild(0).GetComponent<Text>();
        outlinedText[2] = transform.GetChild(1).GetComponent<Text>();
        outlinedText[3] = transform.GetChild(2).GetComponent<Text>();
        outlinedText[4] = transform.GetChild(3).GetComponent<Text>();
        outlinedText[5] = transform.GetChild(4).GetComponent<Text>();
        outlinedText[6] = transform.GetChild(5).GetComponent<Text>();
        outlinedText[7] = transform.GetChild(6).GetComponent<Text>();
        outlinedText[8] = transform.GetChild(7).GetComponent<Text>();
    }

    public void ChangeLanguage()
    {
        // Covers the case where OnEnable fires before Start has filled the array.
        if(outlinedText == null)
        {
            SetUpText();
        }
        
        outlinedText[0].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[1].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[2].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[3].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[4].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[5].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[6].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[7].text = Languages.instance.GetLocalizedValue(textName);
        outlinedText[8].text = Languages.instance.GetLocalizedValue(textName);
    }

    private void OnEnable()
    {
        // With no language singleton this is skipped, so no lookup is attempted.
        if (Languages.instance != null)
            ChangeLanguage();
    }
}
