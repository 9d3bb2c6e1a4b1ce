/*
 * Opens the pause menu when the start key is pressed during play, pausing the game and moving UI
 * focus to the default button; the cursor shows only while the game is paused.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class IngameMenuCall : MonoBehaviour
{
    public GameObject menuHolder;
    public GameObject defaultSelectedButton;

    
    void Start()
    {
        menuHolder.SetActive(false);
    }

    void Update()
    {
        if(Manager.GetPauseState()){
            Cursor.visible = true;
        }else{
            if(!menuHolder.activeSelf && ControlManager.controlManager.GetKeyStart()){
             
                Manager.SetPauseOn();
                menuHolder.SetActive(true);
                // Clearing the selection first makes the default button be selected afresh.
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(defaultSelectedButton);
            }else{
                Cursor.visible = false;
            }
        }
    }
}
