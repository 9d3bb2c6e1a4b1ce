using UnityEngine;
using UnityEngine.UI;

public class DialogueWindow : MonoBehaviour
{
    public Image avatarImage;
    public Text dialogueText;
    public Sprite[] avatars;
    public bool isTypewriterSkipped;
    public bool isWindowActive;

    void Awake()
    {
        // Registers before hiding, so actions can open the window while it is inactive.
        Manager.dialogueWindow = this;
        gameObject.SetActive(false);
    }

    // Runs while paused too; the first press shows the whole text, the next one closes the window.
    void Update()
    {
        if (ControlManager.controlManager.GetKeyJump() || ControlManager.controlManager.GetKeyFireDown())
        {
            if (!isTypewriterSkipped)
            {
                isTypewriterSkipped = true;
            }
            else
            {
                SetWindowActive(false);
            }
        }
    }

    public void SetWindowActive(bool _active)
    {
        isWindowActive = _active;
        gameObject.SetActive(_active);
    }

    public void SetAvatar(string _name)
    {
        foreach (Sprite avatar in avatars)
        {
            if (avatar.name == _name)
            {
                avatarImage.sprite = avatar;
                return;
            }
        }
    }

    public void SetText(string _text)
    {
        dialogueText.text = _text;
    }
}
