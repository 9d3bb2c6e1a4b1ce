/*
 * Every frame, asks MenuScript whether a critical key is unassigned. If one is, it shows eight
 * warning texts, with warningText5 highlighted in colorMain and the rest in colorNormal; otherwise
 * it hides them all with colorTransparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyBindingWarningText : MonoBehaviour
{
    public MenuScript menuScript;

    public Text warningText0;
    public Text warningText1;
    public Text warningText2;
    public Text warningText3;
    public Text warningText4;
    public Text warningText5;
    public Text warningText6;
    public Text warningText7;

    public Color colorNormal;
    public Color colorMain;
    public Color colorTransparent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (menuScript.CheckIfHasUnassignedKeys())
        {
            warningText0.color = colorNormal;
            warningText1.color = colorNormal;
            warningText2.color = colorNormal;
            warningText3.color = colorNormal;
            warningText4.color = colorNormal;
            // Only this text receives the highlight color.
            warningText5.color = colorMain;
            warningText6.color = colorNormal;
            warningText7.color = colorNormal;
        }
        else
        {
            // Colors are rewritten every frame, so a color set on these texts elsewhere is
            // replaced on the next frame.
            warningText0.color = colorTransparent;
            warningText1.color = colorTransparent;
            warningText2.color = colorTransparent;
            warningText3.color = colorTransparent;
            warningText4.color = colorTransparent;
            warningText5.color = colorTransparent;
            warningText6.color = colorTransparent;
            warningText7.color = colorTransparent;
        }
    }
}	
