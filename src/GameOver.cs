using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{

    public GameObject defaultSelectedButton;
    
    // Start is called before the first frame update
    void Start()
    {
        // The game-over menu needs the cursor back and a selected button so keyboard and gamepad
        // can navigate at once.
        Cursor.visible = true;
        EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
    }
}
