using UnityEngine;

/// <summary>
/// Forwards animation events to the main sniper script.
/// </summary>
public class Sniper_In_Hideout_Hiding_Anim : MonoBehaviour
{
    public AI_Sniper_In_Hideout mainScript;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void RollOut()
    {
        mainScript.RollOut();
    }

    public void Hide()
    {
        mainScript.Hide();
    }

}
