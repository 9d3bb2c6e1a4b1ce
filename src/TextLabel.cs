/*
 * Registers Interact as the Interactor's callback, so interacting shows label as a player message
 * with the value 1.
 */
using UnityEngine;

public class TextLabel : MonoBehaviour {

    public string label;
	// Use this for initialization
	void Start () {
        transform.GetComponent<Interactor>().myDelegate = Interact;
	}
	
	public void Interact(GameObject _go)
    {
        Manager.playerMessage.Message(label, 1f);
    }
}
