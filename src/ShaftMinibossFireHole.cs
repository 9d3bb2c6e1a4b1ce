/*
 * Opens a fire hole through Animator triggers, either until Close is called or for a set time,
 * after which Update calls Close itself. The hole opens in Start.
 */
using UnityEngine;

public class ShaftMinibossFireHole : MonoBehaviour
{
    private Animator anim;
    bool closeAfterDelay;
    float currentCloseAfterDelayTimer;
    float currentCloseAfterDelayMax;
    // Start is called before the first frame update
    void Start()
    {
        // anim is fetched only here, so Open and Close depend on Start having run.
        anim = GetComponent<Animator>();
        Open();
    }

    public void Open()
    {
        anim.SetTrigger("Open");
        // A plain Open cancels any pending timed close.
        closeAfterDelay = false;
    }

    public void Open(float _closeDelay)
    {
        closeAfterDelay = true;
        currentCloseAfterDelayTimer = 0;
        currentCloseAfterDelayMax = _closeDelay;
        anim.SetTrigger("Open");
    }

    public void Close()
    {
        anim.SetTrigger("Close");
    }

    // Update is called once per frame
    void Update()
    {
        if(closeAfterDelay)
        {
            currentCloseAfterDelayTimer += Time.deltaTime;
            if(currentCloseAfterDelayTimer >= currentCloseAfterDelayMax)
            {
                closeAfterDelay = false;
                currentCloseAfterDelayTimer = 0;
                Close();
            }
        }
    }
}
