/*
 * Tints a button's child text while the pointer is over it, and on a left mouse release over it
 * unpauses the game and hides the button's parent object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CustomButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
{
    public Color hoverColor;
	private Color originalColor;
	private GameObject go ;

    public bool isOver = false;

    private Text buttonText;


    void Start()
    {
        // Needs a Text on the first child and a parent object, or later calls fail.
        buttonText = transform.GetChild(0).GetComponent<Text>();
		go = transform.parent.gameObject; 
		originalColor = buttonText.color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isOver = true;
        buttonText.color = hoverColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isOver = false;
		buttonText.color = originalColor;
    }

    void Update()
    {
        // Reacts to any left release while hovered, even if the press began elsewhere.
        if (Input.GetMouseButtonUp(0))
        {

            if (isOver)
            {
				Manager.SetPauseOff ();
                // Resets hover state and colour so the button looks normal when shown again.
                isOver = false;
				buttonText.color = originalColor;
                go.SetActive(false);
            }
        }
    }
}
