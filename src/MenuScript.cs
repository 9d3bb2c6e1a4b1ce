using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Settings menu for keyboard remapping. Edits go into the ControlManager "Temp" fields and only
/// reach the live bindings when ApplySettings copies them over; backing out without applying copies
/// the live values back into the temps.
/// </summary>
public class MenuScript : MonoBehaviour
{
    public Button button;
    public string pressKey;
    public GameObject menuHolder, confirmChangesMenu, joystickMenu, defaultSelectedButtonGamepad, defaultSelectedButtonMainMenu, defaultSelectedButtonDialogWin, defaultSelectedApply;
    public Transform currentMenu;

    private Event keyEvent;
    private Text buttonText;
    private KeyCode newKey;
    private bool waitingForKey;

    /// <summary>
    /// Starts true in Awake so leaving the menu before any edit goes straight back without the
    /// confirm dialog. AssignKey and SetDefaultKeys set it false; applying or discarding sets it
    /// true again.
    /// </summary>
    public bool settingsApplied;  // use this to make sure if player has applied the settings or if wants to back without apply it 
    private string lastButtonText;
    private bool incorrectSettings;
    /// <summary>
    /// False while an AssignKey coroutine is running. Update checks it so the start key cannot
    /// leave the menu in the middle of a rebind.
    /// </summary>
    private bool waitingForKeyEnded;

    private void Awake()
    {
        settingsApplied = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        pressKey = Languages.instance.GetLocalizedValue("PressKey");
        waitingForKey = false;
        waitingForKeyEnded = true;
        NameButtons();
    }

    private void OnEnable()
    {
        // Read again on every enable so the prompt follows a language change made while this
        // object was inactive.
        pressKey = Languages.instance.GetLocalizedValue("PressKey");
    }

    /// <summary>
    /// Throws away pending edits by reloading the temps from the live bindings, then redraws the
    /// labels. Note that BackwardTemp maps to Left.
    /// </summary>
    public void SetTempControls()
    {
        // set the temps to current WASD values, but not the updated ones 
        ControlManager.controlManager.RightTemp = ControlManager.controlManager.Right;
        ControlManager.controlManager.BackwardTemp = ControlManager.controlManager.Left;
        ControlManager.controlManager.UpTemp = ControlManager.controlManager.Up;
        ControlManager.controlManager.DownTemp = ControlManager.controlManager.Down;
        ControlManager.controlManager.FireTemp = ControlManager.controlManager.Fire;
        ControlManager.controlManager.StopTemp = ControlManager.controlManager.Stop;
        ControlManager.controlManager.JumpTemp = ControlManager.controlManager.Jump;
        ControlManager.controlManager.inputTypeIsKeyboardTemp = ControlManager.controlManager.inputTypeIsKeyboard;

        NameButtons();
    }

    public void BackToMainMenu()
    {
        // With unapplied edits the confirm dialog opens instead, and the choice there goes to
        // BackToMainMenuApplied or BackToMainMenuUnapplied.
        if (settingsApplied)
        {
            currentMenu.gameObject.SetActive(false);
            menuHolder.SetActive(true);

            // solves the button stills for cursor problem 
            EventSystem.current.SetSelectedGameObject(null);
            // Clearing the selection first forces the EventSystem to treat the default button as a
            // new selection, so it is highlighted when the panel opens.
            EventSystem.current.SetSelectedGameObject(defaultSelectedButtonMainMenu);
        }
        else
        {
            confirmChangesMenu.SetActive(true);
            currentMenu.gameObject.SetActive(false);

            // THE PROBLEM WITH STILL BUTTON
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButtonDialogWin);
        }        
    }

    /// <summary>
    /// Discard path from the confirm dialog: the live bindings stay as they were and the temps are
    /// reset to match them, so reopening the menu shows no stale edits.
    /// </summary>
    public void BackToMainMenuUnapplied()
    {
        settingsApplied = true;

        currentMenu.gameObject.SetActive(false);
        menuHolder.SetActive(true);
        confirmChangesMenu.SetActive(false);

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButtonMainMenu);

        // set the temps to current WASD values, but not the updated ones 
        ControlManager.controlManager.RightTemp = ControlManager.controlManager.Right;
        ControlManager.controlManager.BackwardTemp = ControlManager.controlManager.Left;
        ControlManager.controlManager.UpTemp = ControlManager.controlManager.Up;
        ControlManager.controlManager.DownTemp = ControlManager.controlManager.Down;
        ControlManager.controlManager.FireTemp = ControlManager.controlManager.Fire;
        ControlManager.controlManager.StopTemp = ControlManager.controlManager.Stop;
        ControlManager.controlManager.JumpTemp = ControlManager.controlManager.Jump;
        ControlManager.controlManager.inputTypeIsKeyboardTemp = ControlManager.controlManager.inputTypeIsKeyboard;
    }

    public void BackToMainMenuApplied()
    {
        settingsApplied = true;

        currentMenu.gameObject.SetActive(false);
        menuHolder.SetActive(true);
        confirmChangesMenu.SetActive(false);

        // Applying after the panels switch still works, because ApplySettings only touches the
        // EventSystem, the button and ControlManager.
        ApplySettings();

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButtonMainMenu);
    }

    /// <summary>
    /// Writes only the temps and the labels, so the defaults do nothing until they are applied, and
    /// settingsApplied is cleared so that leaving asks for confirmation.
    /// </summary>
    public void SetDefaultKeys()
    {
        // also this function will be set when a weird value is detected 

        settingsApplied = false;

        // set TEMPS  
        ControlManager.controlManager.JumpTemp = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Space");
        ControlManager.controlManager.RightTemp = (KeyCode)System.Enum.Parse(typeof(KeyCode), "D");
        ControlManager.controlManager.BackwardTemp = (KeyCode)System.Enum.Parse(typeof(KeyCode), "A");
        ControlManager.controlManager.UpTemp = (KeyCode)System.Enum.Parse(typeof(KeyCode), "W");
        ControlManager.controlManager.DownTemp = (KeyCode)System.Enum.Parse(typeof(KeyCode), "S");
        ControlManager.controlManager.FireTemp = (KeyCode)System.Enum.Parse(typeof(KeyCode), "L");
        ControlManager.controlManager.StopTemp = (KeyCode)System.Enum.Parse(typeof(KeyCode), "LeftControl");

        // Labels are matched by child name. A child whose name is not in this list keeps its old
        // text.
        for (int i = 0; i < currentMenu.childCount; i++)
        {
            if (currentMenu.GetChild(i).name == "RightKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.RightTemp.ToString();
            else if (currentMenu.GetChild(i).name == "LeftKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.BackwardTemp.ToString();
            else if (currentMenu.GetChild(i).name == "UpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.UpTemp.ToString();
            else if (currentMenu.GetChild(i).name == "DownKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.DownTemp.ToString();
            else if (currentMenu.GetChild(i).name == "JumpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JumpTemp.ToString();
            else if (currentMenu.GetChild(i).name == "FireKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.FireTemp.ToString();
            else if (currentMenu.GetChild(i).name == "StopKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.StopTemp.ToString();
        }
    }

    /// <summary>
    /// Shows the live bindings, not the temps, and then resyncs the temps to them. Calling this
    /// drops any edit that has not been applied.
    /// </summary>
    public void NameButtons()
    {
        // Writes the KEY NAMES on text component 

        for (int i = 0; i < currentMenu.childCount; i++)
        {
            if (currentMenu.GetChild(i).name == "RightKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.Right.ToString();
            else if (currentMenu.GetChild(i).name == "LeftKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.Left.ToString();
            else if (currentMenu.GetChild(i).name == "UpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.Up.ToString();
            else if (currentMenu.GetChild(i).name == "DownKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.Down.ToString();
            else if (currentMenu.GetChild(i).name == "JumpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.Jump.ToString();
            else if (currentMenu.GetChild(i).name == "FireKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.Fire.ToString();
            else if (currentMenu.GetChild(i).name == "StopKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.Stop.ToString();
        }

        // Set temporals for if player comes back to this menu 
        ControlManager.controlManager.RightTemp = ControlManager.controlManager.Right;
        ControlManager.controlManager.BackwardTemp = ControlManager.controlManager.Left;
        ControlManager.controlManager.UpTemp = ControlManager.controlManager.Up;
        ControlManager.controlManager.DownTemp = ControlManager.controlManager.Down;
        ControlManager.controlManager.FireTemp = ControlManager.controlManager.Fire;
        ControlManager.controlManager.StopTemp = ControlManager.controlManager.Stop;
        ControlManager.controlManager.JumpTemp = ControlManager.controlManager.Jump;
    }
    
    /// <summary>
    /// Commits temps to live bindings, echoes them back into the temps so both sets agree, and
    /// persists through SaveIni. The input-type flag is copied here too.
    /// </summary>
    public void ApplySettings()
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedApply);
        // The Apply button is disabled after a commit. Nothing shown here enables it again.
        button.interactable = false;

        settingsApplied = true;

        ControlManager.controlManager.Right = ControlManager.controlManager.RightTemp;
        ControlManager.controlManager.Left = ControlManager.controlManager.BackwardTemp;
        ControlManager.controlManager.Up = ControlManager.controlManager.UpTemp;
        ControlManager.controlManager.Down = ControlManager.controlManager.DownTemp;
        ControlManager.controlManager.Fire = ControlManager.controlManager.FireTemp;
        ControlManager.controlManager.Stop = ControlManager.controlManager.StopTemp;
        ControlManager.controlManager.Jump = ControlManager.controlManager.JumpTemp;

        ControlManager.controlManager.RightTemp = ControlManager.controlManager.Right;
        ControlManager.controlManager.BackwardTemp = ControlManager.controlManager.Left;
        ControlManager.controlManager.UpTemp = ControlManager.controlManager.Up;
        ControlManager.controlManager.DownTemp = ControlManager.controlManager.Down;
        ControlManager.controlManager.FireTemp = ControlManager.controlManager.Fire;
        ControlManager.controlManager.StopTemp = ControlManager.controlManager.Stop;
        ControlManager.controlManager.JumpTemp = ControlManager.controlManager.Jump;

        ControlManager.controlManager.inputTypeIsKeyboard = ControlManager.controlManager.inputTypeIsKeyboardTemp;

        ControlManager.controlManager.SaveIni();
    }

    private void Update()
    {
        // Only the start key closes the menu, and only when this panel is active, so it does not
        // react while another menu is showing.
        if (ControlManager.controlManager.GetKeyStart())
        {
            // makes sure the menu is not pause menu 
            if (currentMenu.gameObject.activeSelf && waitingForKeyEnded)
            {
                BackToMainMenu();
            }
        }
    }

    public void SwitchToJoystick()
    {
        joystickMenu.SetActive(true);
        joystickMenu.GetComponent<JoystickSetup>().settingsApplied = false;
        ControlManager.controlManager.inputTypeIsKeyboardTemp = false;

        currentMenu.gameObject.SetActive(false);

        // Solves the still button problems
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButtonGamepad);
    }

    // Function to use GUI, in this case used to get a key. This function works kind of as a update function in this context
    private void OnGUI()
    {
        // OnGUI can run several times per frame, once per event. keyEvent holds whichever event
        // came last, and WaitForKey polls it.
        keyEvent = Event.current; // keyEvent is used to get the next key the player presses  

        // Captures only while an assignment is running, so key presses at other times never change
        // newKey.
        if (keyEvent.isKey && waitingForKey)  // checks if is waiting for a key an a key was pressed 
        {
            newKey = keyEvent.keyCode;   // sends the key to the variable newKey  
            waitingForKey = false;      
        }

        // This is just to tell player they can rearrange the controller buttons with mouse. That fun thing was caused when I created UI with mouse and wanted for myself to be user friendly.
        // These measurments are not exact because Unity UI system makes it difficult (more difficult than this function)
        GUI.Label(new Rect(50, 125, 300, 1000), "Use mouse to rearrange buttons");
        GUI.Label(new Rect(50, 150, 300, 1000), "(Temporal measurments)");
    }

    /// <summary>
    /// A second click while a key is being captured is ignored, so two AssignKey coroutines never
    /// run at once.
    /// </summary>
    public void StartAssignment(string keyName)  // This function is called when the user clicks the button / checks if the player isn't trying to reassign the key 
    {                                        

        if (!waitingForKey)                      
            StartCoroutine(AssignKey(keyName));            
    }

    /// <summary>
    /// Must be called before StartAssignment from the same click, because AssignKey reads and
    /// writes buttonText.
    /// </summary>
    public void SendText(Text text)   // Sends the text component receiven from button (has the key name in it) when user clicks a button
    {
        buttonText = text;
    }

    /// <summary>
    /// True if any temp binding is None, which happens when CheckIfKeyAlreadyInUse cleared a
    /// binding whose key was taken over.
    /// </summary>
    public bool CheckIfHasUnassignedKeys()
    {
        if (ControlManager.controlManager.RightTemp == KeyCode.None)
        {
            return true;
        }
        else if (ControlManager.controlManager.BackwardTemp == KeyCode.None)
        {
            return true;
        }
        else if (ControlManager.controlManager.UpTemp == KeyCode.None)
        {
            return true;
        }
        else if (ControlManager.controlManager.DownTemp == KeyCode.None)
        {
            return true;
        }
        else if (ControlManager.controlManager.FireTemp == KeyCode.None)
        {
            return true;
        }
        else if (ControlManager.controlManager.JumpTemp == KeyCode.None)
        {
            return true;
        }
        else if (ControlManager.controlManager.StopTemp == KeyCode.None)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Yields once per frame until keyEvent holds a key event or a mouse click arrives. A mouse
    /// click or Esc marks the attempt incorrect and restores the previous label.
    /// </summary>
    IEnumerator WaitForKey()  // called on AssignKey( this function will execute until a key is pressed 
    {
        bool cancelledByMouse = false;
        while (!keyEvent.isKey && !cancelledByMouse)
        {
            if (keyEvent.type == EventType.MouseDown) // Quit editing if user clicked with mouse 
            {
                incorrectSettings = true;
                buttonText.text = lastButtonText;
                Debug.Log("Cancelled due mouse click");
                cancelledByMouse = true;
                yield return null;
            }
            else
                yield return null;   // waits for a frame 
        }
        if (keyEvent.keyCode == KeyCode.Escape)  // Player can't re assign a control to "ESC" key 
        {
            incorrectSettings = true;
            buttonText.text = lastButtonText;
            Debug.Log("Can't set 'Esc' as control");
            yield break;
        }
    }

    /// <summary>
    /// Any other action that already uses newKey is set to None with a "None" label, so one key
    /// never drives two actions. The match is by child name.
    /// </summary>
    private void CheckIfKeyAlreadyInUse(string _keyName)
    {
        // check if any button was used with this key already 
        for (int i = 0; i < currentMenu.childCount; i++)
        {
            if (currentMenu.GetChild(i).name == "RightKey")
            {
                if (newKey == ControlManager.controlManager.RightTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.RightTemp = KeyCode.None;
                }
            }
            else if (currentMenu.GetChild(i).name == "LeftKey")
            {
                if (newKey == ControlManager.controlManager.BackwardTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.BackwardTemp = KeyCode.None;
                }
            }
            else if (currentMenu.GetChild(i).name == "UpKey")
            {
                if (newKey == ControlManager.controlManager.UpTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.UpTemp = KeyCode.None;
                }
            }
            else if (currentMenu.GetChild(i).name == "DownKey")
            {
                if (newKey == ControlManager.controlManager.DownTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.DownTemp = KeyCode.None;
                }
            }
            else if (currentMenu.GetChild(i).name == "JumpKey")
            {
                if (newKey == ControlManager.controlManager.JumpTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.JumpTemp = KeyCode.None;
                }
            }
            else if (currentMenu.GetChild(i).name == "FireKey")
            {
                if (newKey == ControlManager.controlManager.FireTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.FireTemp = KeyCode.None;
                }
            }
            else if (currentMenu.GetChild(i).name == "StopKey")
            {
                if (newKey == ControlManager.controlManager.StopTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.StopTemp = KeyCode.None;
                }
            }
        }
    }

    public IEnumerator AssignKey(string keyName)  // lets player type the new key 
    {
        Debug.Log("Start");
        // Reset each time, so one failed attempt does not block the next assignment.
        incorrectSettings = false;  // if player type another key will not be effective until assignment is done 
        waitingForKey = true;  // tell game that is waiting for a new key 
        waitingForKeyEnded = false;  
        // Saved before the prompt replaces it, so a cancel can restore the old key name.
        lastButtonText = buttonText.text;   // if the player messes up the setup, this will make the last key to reappear 
        buttonText.text = pressKey;  // tells the player to press the key he wants

        yield return WaitForKey();  // will wait for the player to type the new key 

        // keyName must be one of the cases below. Any other string changes no binding, yet
        // settingsApplied is still cleared.
        if (!incorrectSettings)
        {
            // checks if can use the key 
            CheckIfKeyAlreadyInUse(keyName);

            // Setting menu's new system ---------------
            switch (keyName)
            {
                case "forward":
                    ControlManager.controlManager.RightTemp = newKey;   // assign the key to right movement 
                    buttonText.text = ControlManager.controlManager.RightTemp.ToString();   // write the button text with the new key 
                    break;
                case "backward":
                    ControlManager.controlManager.BackwardTemp = newKey;
                    buttonText.text = ControlManager.controlManager.BackwardTemp.ToString();
                    break;
                case "up":
                    ControlManager.controlManager.UpTemp = newKey;
                    buttonText.text = ControlManager.controlManager.UpTemp.ToString();
                    break;
                case "down":
                    ControlManager.controlManager.DownTemp = newKey;
                    buttonText.text = ControlManager.controlManager.DownTemp.ToString();
                    break;
                case "jump":
                    ControlManager.controlManager.JumpTemp = newKey;
                    buttonText.text = ControlManager.controlManager.JumpTemp.ToString();
                    break;
                case "fire":
                    ControlManager.controlManager.FireTemp = newKey;
                    buttonText.text = ControlManager.controlManager.FireTemp.ToString();
                    break;
                case "stop":
                    ControlManager.controlManager.StopTemp = newKey;
                    buttonText.text = ControlManager.controlManager.StopTemp.ToString();
                    break;
            }
             
            settingsApplied = false;
        }
        else  // If player made something wrong the waitingForKey need to be false
        {
            // Cancelled by mouse or Esc: OnGUI may not have cleared the flag, so it is cleared
            // here so that StartAssignment accepts the next click.
            waitingForKey = false;
        }

        waitingForKeyEnded = true;  // waitingForKey's value does not matter anymore 

        Debug.Log("End");
    }
}
