/*
 * Once at Start, swaps the sprite to rus when the current language equals the literal shown.
 */
using UnityEngine;

public class LabelLanguageSwitch : MonoBehaviour
{
    public SpriteRenderer spRenderer;
    public Sprite rus;

    void Start()
    {
        if (Languages.instance.currentLanguage == "Русский")
        {
            spRenderer.sprite = rus;
        }
    }
}
