using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StarScreenMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Shows the cursor when this screen starts. Nothing here hides it again.
        Cursor.visible = true;
	}
}
