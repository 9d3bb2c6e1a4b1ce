/*
 * Registers Interact as the Interactor's callback. On interaction it queues the actions from the
 * optional XML script, calls any extra delegate with the interacting object, then destroys its own
 * object.
 */
using UnityEngine;

public class PickableTrigger : MonoBehaviour
{
    public delegate void Del(GameObject _go);

    public Del additionalDelegate;
    public TextAsset script;    
    
    // Use this for initialization
    void Start()
    {
        this.transform.GetComponent<Interactor>().myDelegate = Interact;
    }
    
    public void Interact(GameObject _go)
    {
        if (script != null)
        {
            Manager.actionQueue.LoadAction(Serializator.DeXml(script));
        }
        if(additionalDelegate != null)
        additionalDelegate(_go);

        Destroy(this.gameObject);
    }
}
