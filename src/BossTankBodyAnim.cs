using UnityEngine;

public class BossTankBodyAnim : MonoBehaviour {

    public Animator animTrack;
    public Animator animBody;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The threshold of 0.1 in either direction keeps tiny track speed jitter from toggling the
        // body's Move state.
        if (Mathf.Abs(animTrack.GetFloat("Speed")) >= 0.1f)
        {
            animBody.SetBool("Move", true);
        }
        else
        {
            animBody.SetBool("Move", false);
        }
    }
}
