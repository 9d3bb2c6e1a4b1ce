/*
 * Shows a timed message on a Text by typing it out one character at a time, holding it for its
 * lifetime, then clearing it and hiding the parent's background image. Each Message call starts a
 * new coroutine. A newer coroutine asks the running one to stop through needToBreakCoroutine, and
 * waits for it to clear coroutineInAction before typing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RegistratorMessage : MonoBehaviour
{
    public float currentTime;
    public float maxTime;
    public string message;
    Text messageText;
    Text noteText;
    Image messageImage;
    Image noteImage;
    bool coroutineInAction;
    bool needToBreakCoroutine;

    // Start is called before the first frame update
    void Start()
    {
        messageText = transform.GetComponent<Text>();
        messageImage = transform.parent.transform.GetComponent<Image>();
        Manager.playerMessage = this;
        // An empty message with zero lifetime types nothing, skips the hold, and hides the
        // background at start.
        Message("", 0);
    }

    public IEnumerator SetMessage(string _message, float _lifeTime)
    {
        currentTime = 0;
        messageImage.enabled = true;
        message = _message;
        maxTime = _lifeTime;
        yield return null;
        // Waits until the running coroutine notices needToBreakCoroutine and clears
        // coroutineInAction.
        while (coroutineInAction)
        {
            needToBreakCoroutine = true;
            yield return null;
        }
        // The bound of Length + 1 lets the last step show the whole string. For "Hi" the text goes
        // "", "H", "Hi".
        for (int i = 0; i < message.Length + 1; i++)
        {
            if(needToBreakCoroutine)
            {
                needToBreakCoroutine = false;
                coroutineInAction = false;
                yield break;
            }
            coroutineInAction = true;
            messageText.text = message.Substring(0, i);
            // A wait this short still resumes no earlier than the next frame, so at most one
            // character appears per frame.
            yield return new WaitForSeconds(0.001f);
        }
        while (currentTime < maxTime)
        {
            if (needToBreakCoroutine)
            {
                needToBreakCoroutine = false;
                coroutineInAction = false;
                yield break;
            }
            currentTime += Time.deltaTime;
            yield return null;
        }
        coroutineInAction = false;
        messageImage.enabled = false;
        messageText.text = "";
    }
    public void Message(string _text, float _lifeTime)
    {
        StartCoroutine(SetMessage(_text, _lifeTime));
    }
}
