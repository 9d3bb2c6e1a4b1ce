/*
 * Drives a joystick rebinding menu that edits a staged copy of the bindings held on the
 * ControlManager singleton. The *Temp fields are what the menu shows and changes; the live fields
 * change only when ApplySettings copies the temps over and calls SaveIni. Clicking a binding first
 * hands its label to SendText, then StartBindingButton or StartBindingAxes arms a listen state.
 * Update polls that state each frame until a joystick button, a moved axis, Escape or a left click
 * ends it. Any staged edit clears settingsApplied, and BackToMainMenu uses that flag to choose
 * between closing at once and opening the confirm dialog, after which BackToMainMenuApplied or
 * BackToMainMenuUnapplied commits or discards the staged values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JoystickSetup : MonoBehaviour
{
    public Button button;

    /// <summary>
    /// Prompt shown on a label while it listens; Start and OnEnable reload it from Languages, so
    /// any value set in the Inspector is replaced.
    /// </summary>
    public string pressKey;
    /// <summary>
    /// Mirror the inversion flags; NameButtons sets their isOn from the live values and
    /// SetDefaultKeys sets them to false.
    /// </summary>
    public Toggle toggleX;
    public Toggle toggleY;
    public GameObject menuHolder;
    /// <summary>
    /// Dialog that BackToMainMenu opens when settingsApplied is false.
    /// </summary>
    public GameObject confirmChangesMenu;
    public GameObject keyboardMenu;
    public GameObject defaultSelectedButtonKeyboard;
    public GameObject defaultSelectedButtonMenu;
    public GameObject defaultSelectedButtonDialog;
    public GameObject defaultSelectedApply;
    /// <summary>
    /// Panel whose direct children are matched by name (JumpKey, FireKey, UpKey, DownKey, LeftKey,
    /// RightKey, StartKey, StopKey) to find binding labels; Update also checks whether it is active
    /// before honouring the Start shortcut.
    /// </summary>
    public Transform currentMenu;

    Event keyEvent;

    /// <summary>
    /// Label of the binding being edited, set by SendText; StartBindingButton and StartBindingAxes
    /// dereference it, so SendText must run first.
    /// </summary>
    Text buttonText;

    /// <summary>
    /// Last joystick button captured by GetJoystickButton; CheckIfKeyAlreadyInUse compares against
    /// it.
    /// </summary>
    KeyCode newKey;

    /// <summary>
    /// True from StartBindingButton until a joystick button is captured or the listen is cancelled;
    /// while true, Update ignores the Start shortcut.
    /// </summary>
    bool waitingForKey;
    /// <summary>
    /// Cleared by every staged edit (rebinding, defaults, inversion toggles) and set by
    /// ApplySettings and both back-to-menu paths; BackToMainMenu reads it to decide whether to show
    /// the dialog.
    /// </summary>
    public bool settingsApplied;

    /// <summary>
    /// Label text saved just before the prompt replaces it, and restored on cancel.
    /// </summary>
    string lastButtonText;
    /// <summary>
    /// Name passed to a start method: jump, fire, start or stop for buttons, and up, down, left or
    /// right for axes; any other value matches no case.
    /// </summary>
    string buttonListeningName;

    bool incorrectSettings;

    /// <summary>
    /// Axis counterpart of waitingForKey, set by StartBindingAxes and cleared when BindAxes binds
    /// or the listen is cancelled.
    /// </summary>
    bool waitingForAxis;
    /// <summary>
    /// Snapshot of raw readings for Axis3 to Axis28 taken by StartBindingAxes; indices 0 to 2 are
    /// allocated but stay at zero and are never compared.
    /// </summary>
    public float[] rawAxisValues;

    void Awake()
    {
        // Starts as applied, so leaving an untouched menu closes it without the confirm dialog.
        settingsApplied = true;
        Debug.Log("JoystickSetup");
    }

    void Start()
    {
        // Both singletons must exist before this runs; NameButtons then fills the labels from the
        // live bindings and syncs the temps.
        pressKey = Languages.instance.GetLocalizedValue("PressKey");
        waitingForKey = false;
        NameButtons();
    }

    void OnEnable()
    {
        // Runs every time the menu is enabled, so the prompt follows a language change made while
        // the menu was hidden.
        pressKey = Languages.instance.GetLocalizedValue("PressKey");
    }

    /// <summary>
    /// Copies every live value into its staged field, including input type and inversion, then
    /// relabels; NameButtons repeats the joystick copies and also resets the toggles.
    /// </summary>
    public void SetTempControls()
    {
        ControlManager.controlManager.JoystickFireTemp = ControlManager.controlManager.JoystickFire;
        ControlManager.controlManager.JoystickJumpTemp = ControlManager.controlManager.JoystickJump;
        ControlManager.controlManager.JoystickLeftTemp = ControlManager.controlManager.JoystickLeft;
        ControlManager.controlManager.JoystickRightTemp = ControlManager.controlManager.JoystickRight;
        ControlManager.controlManager.JoystickUpTemp = ControlManager.controlManager.JoystickUp;
        ControlManager.controlManager.JoystickDownTemp = ControlManager.controlManager.JoystickDown;
        ControlManager.controlManager.JoystickStartTemp = ControlManager.controlManager.JoystickStart;
        ControlManager.controlManager.JoystickStopTemp = ControlManager.controlManager.JoystickStop;
        ControlManager.controlManager.inputTypeIsKeyboardTemp = ControlManager.controlManager.inputTypeIsKeyboard;
        ControlManager.controlManager.inverseXTemp = ControlManager.controlManager.inverseX;
        ControlManager.controlManager.inverseYTemp = ControlManager.controlManager.inverseY;
        NameButtons();
    }

    public void BackToMainMenu()
    {
        // Abandon any pending listen first, so the label shows its previous text rather than the
        // prompt.
        if (waitingForKey)
        {
            buttonText.text = lastButtonText;
            waitingForKey = false;
        }

        if (waitingForAxis)
        {
            buttonText.text = lastButtonText;
            waitingForAxis = false;
        }

        // With nothing staged the panel closes directly; otherwise the confirm dialog replaces it
        // and the staged values stay in place until a choice is made.
        if (settingsApplied)
        {
            currentMenu.gameObject.SetActive(false);
            menuHolder.SetActive(true);
            // Clearing the selection first turns the next call into a real selection change even
            // when the target was already selected, so controller focus lands on it.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButtonMenu);
        }
        else
        {
            confirmChangesMenu.SetActive(true);
            currentMenu.gameObject.SetActive(false);
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButtonDialog);
        }
    }

    /// <summary>
    /// Discard path: closes the panel and the dialog, then copies the live values back over every
    /// staged field, so the next visit starts from the saved bindings.
    /// </summary>
    public void BackToMainMenuUnapplied()
    {
        settingsApplied    = true;
        currentMenu.gameObject.SetActive(false);
        menuHolder.SetActive(true);
        confirmChangesMenu.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButtonMenu);
        
        //Reset Temps
        ControlManager.controlManager.JoystickFireTemp = ControlManager.controlManager.JoystickFire;
        ControlManager.controlManager.JoystickJumpTemp = ControlManager.controlManager.JoystickJump;
        ControlManager.controlManager.JoystickLeftTemp = ControlManager.controlManager.JoystickLeft;
        ControlManager.controlManager.JoystickRightTemp = ControlManager.controlManager.JoystickRight;
        ControlManager.controlManager.JoystickUpTemp = ControlManager.controlManager.JoystickUp;
        ControlManager.controlManager.JoystickDownTemp = ControlManager.controlManager.JoystickDown;
        ControlManager.controlManager.JoystickStartTemp = ControlManager.controlManager.JoystickStart;
        ControlManager.controlManager.JoystickStopTemp = ControlManager.controlManager.JoystickStop;
        ControlManager.controlManager.inputTypeIsKeyboardTemp = ControlManager.controlManager.inputTypeIsKeyboard;
        ControlManager.controlManager.inverseYTemp = ControlManager.controlManager.inverseY;
        ControlManager.controlManager.inverseXTemp = ControlManager.controlManager.inverseX;
    }

    /// <summary>
    /// Accept path: closes the panel and dialog, then ApplySettings commits and saves; the
    /// selection ApplySettings makes is then replaced by the main-menu default below.
    /// </summary>
    public void BackToMainMenuApplied()
    {
        settingsApplied    = true;
        currentMenu.gameObject.SetActive(false);
        menuHolder.SetActive(true);
        confirmChangesMenu.SetActive(false);
        ApplySettings();
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButtonMenu);
    }

    /// <summary>
    /// Stages the default layout without applying it: four button codes, an axis name for each
    /// direction where each pair of opposite directions shares one name, and both inversions off.
    /// </summary>
    public void SetDefaultKeys()
    {
        settingsApplied = false;
        ControlManager.controlManager.JoystickJumpTemp = KeyCode.JoystickButton0;
        ControlManager.controlManager.JoystickFireTemp = KeyCode.JoystickButton2;
        ControlManager.controlManager.JoystickStartTemp = KeyCode.JoystickButton7;
        ControlManager.controlManager.JoystickStopTemp = KeyCode.JoystickButton4;
        ControlManager.controlManager.JoystickUpTemp = "Axis7";
        ControlManager.controlManager.JoystickDownTemp = "Axis7";
        ControlManager.controlManager.JoystickLeftTemp = "Axis6";
        ControlManager.controlManager.JoystickRightTemp = "Axis6";
        ControlManager.controlManager.inverseYTemp     = false;
        ControlManager.controlManager.inverseXTemp     = false;

        // Keeps the toggles in step with the staged false values.
        toggleX.isOn = false;
        toggleY.isOn = false;

        // Relabels from the staged values rather than the live ones, since nothing is applied yet;
        // children with other names are skipped.
        for (int i = 0; i < currentMenu.childCount; i++)
        {
            if (currentMenu.GetChild(i).name == "JumpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickJumpTemp.ToString();
            else if (currentMenu.GetChild(i).name == "FireKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickFireTemp.ToString();
            else if (currentMenu.GetChild(i).name == "UpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickUpTemp;
            else if (currentMenu.GetChild(i).name == "DownKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickDownTemp;
            else if (currentMenu.GetChild(i).name == "LeftKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickLeftTemp;
            else if (currentMenu.GetChild(i).name == "RightKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickRightTemp;
            else if (currentMenu.GetChild(i).name == "StartKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickStartTemp.ToString();
            else if (currentMenu.GetChild(i).name == "StopKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickStopTemp.ToString();
        }

        
        
    }

    /// <summary>
    /// Labels every binding from the live values, then resets the joystick and inversion temps to
    /// those live values and syncs the toggles, so a call here drops any staged joystick edits.
    /// </summary>
    public void NameButtons()
    {
        for (int i = 0; i < currentMenu.childCount; i++)
        {
            if (currentMenu.GetChild(i).name == "JumpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickJump.ToString();
            else if (currentMenu.GetChild(i).name == "FireKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickFire.ToString();
            else if (currentMenu.GetChild(i).name == "UpKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickUp;
            else if (currentMenu.GetChild(i).name == "DownKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickDown;
            else if (currentMenu.GetChild(i).name == "LeftKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickLeft;
            else if (currentMenu.GetChild(i).name == "RightKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickRight;
            else if (currentMenu.GetChild(i).name == "StartKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickStart.ToString();
            else if (currentMenu.GetChild(i).name == "StopKey")
                currentMenu.GetChild(i).GetComponentInChildren<Text>().text = ControlManager.controlManager.JoystickStop.ToString();
        }

        // The temps are reset after labelling, so the labels and the staged values agree.
        ControlManager.controlManager.JoystickStopTemp = ControlManager.controlManager.JoystickStop;
        ControlManager.controlManager.JoystickStartTemp = ControlManager.controlManager.JoystickStart;
        ControlManager.controlManager.JoystickFireTemp = ControlManager.controlManager.JoystickFire;
        ControlManager.controlManager.JoystickJumpTemp = ControlManager.controlManager.JoystickJump;
        ControlManager.controlManager.JoystickUpTemp = ControlManager.controlManager.JoystickUp;
        ControlManager.controlManager.JoystickDownTemp = ControlManager.controlManager.JoystickDown;
        ControlManager.controlManager.JoystickLeftTemp = ControlManager.controlManager.JoystickLeft;
        ControlManager.controlManager.JoystickRightTemp = ControlManager.controlManager.JoystickRight;
        ControlManager.controlManager.inverseYTemp = ControlManager.controlManager.inverseY;
        ControlManager.controlManager.inverseXTemp = ControlManager.controlManager.inverseX;

        toggleX.isOn = ControlManager.controlManager.inverseX;
        toggleY.isOn = ControlManager.controlManager.inverseY;
    }

    /// <summary>
    /// Commits staged values to live and persists them through SaveIni; settingsApplied becomes
    /// true, so a later BackToMainMenu closes without the dialog.
    /// </summary>
    public void ApplySettings()
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedApply);
        // Applying leaves button non-interactable.
        button.interactable = false;

        settingsApplied                                             = true;
        ControlManager.controlManager.JoystickFire                  = ControlManager.controlManager.JoystickFireTemp;
        ControlManager.controlManager.JoystickStop = ControlManager.controlManager.JoystickStopTemp;
        ControlManager.controlManager.JoystickJump                  = ControlManager.controlManager.JoystickJumpTemp;
        ControlManager.controlManager.JoystickUp                = ControlManager.controlManager.JoystickUpTemp;
        ControlManager.controlManager.JoystickDown              = ControlManager.controlManager.JoystickDownTemp;
        ControlManager.controlManager.JoystickLeft              = ControlManager.controlManager.JoystickLeftTemp;
        ControlManager.controlManager.JoystickRight             = ControlManager.controlManager.JoystickRightTemp;
        ControlManager.controlManager.JoystickStart = ControlManager.controlManager.JoystickStartTemp;

        ControlManager.controlManager.JoystickFireTemp                  = ControlManager.controlManager.JoystickFire;
        ControlManager.controlManager.JoystickStopTemp = ControlManager.controlManager.JoystickStop;
        ControlManager.controlManager.JoystickJumpTemp                  = ControlManager.controlManager.JoystickJump;
        ControlManager.controlManager.JoystickUpTemp                = ControlManager.controlManager.JoystickUp;
        ControlManager.controlManager.JoystickDownTemp              = ControlManager.controlManager.JoystickDown;
        ControlManager.controlManager.JoystickLeftTemp              = ControlManager.controlManager.JoystickLeft;
        ControlManager.controlManager.JoystickRightTemp             = ControlManager.controlManager.JoystickRight;
        ControlManager.controlManager.JoystickStartTemp             = ControlManager.controlManager.JoystickStart;
        
        // Input type and inversion are committed here as well, so a keyboard choice staged by
        // SwitchToKeyboard takes effect only on apply.
        ControlManager.controlManager.inputTypeIsKeyboard           = ControlManager.controlManager.inputTypeIsKeyboardTemp;
        ControlManager.controlManager.inverseY                      = ControlManager.controlManager.inverseYTemp;
        ControlManager.controlManager.inverseX                      = ControlManager.controlManager.inverseXTemp;

        // Writes the now-live bindings out through ControlManager.
        ControlManager.controlManager.SaveIni();
    }
    

    /// <summary>
    /// Toggle callback: stages the new X inversion only; the live inverseX changes in
    /// ApplySettings.
    /// </summary>
    public void SetXIversion(bool _toggleValue)
    {
        ControlManager.controlManager.inverseXTemp = _toggleValue;
        settingsApplied = false;
        Debug.Log("11111");
    }

    /// <summary>
    /// Y counterpart of SetXIversion.
    /// </summary>
    public void SetYIversion(bool _toggleValue)
    {
        ControlManager.controlManager.inverseYTemp = _toggleValue;
        settingsApplied = false;
        Debug.Log("11111");
    }


    /// <summary>
    /// Arms button listening for _name; buttonText must already be set by SendText, or reading its
    /// text below throws.
    /// </summary>
    public void StartBindingButton(string _name)
    {
        waitingForKey = true;
        // Set the button text to say "Press a Key", wait for input then change text back to key name
        // Hold the button text for use later when resetting it
        buttonListeningName = _name;
        lastButtonText = buttonText.text;
        buttonText.text = pressKey;

    }

    void Update()
    {
        // Start acts as a back shortcut only while this panel is active and not listening, so
        // pressing Start in order to bind it is captured rather than closing the menu.
        if (ControlManager.controlManager.GetKeyStart() && currentMenu.gameObject.activeSelf && !waitingForKey && !waitingForAxis)
        {
            BackToMainMenu();
        }

        if (waitingForKey) // If we have clicked a button to make it listen...
        {
            // Escape or a left mouse click cancels the listen and restores the previous label.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
            {
                buttonText.text = lastButtonText;
                waitingForKey = false;
            }
            // A cancel on the same frame as a joystick press binds nothing.
            else if (ListenForJoystickButton())
            {
                // ListenForJoystickButton has confirmed a press on one of buttons 0 to 19, and
                // GetJoystickButton tests the same range, so this call always ends the listen.
                GetJoystickButton(buttonListeningName);
            }
        }

        if (waitingForAxis) // If we have clicked a button to make it listen...
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
            {
                buttonText.text = lastButtonText;
                waitingForAxis = false;
            }
            // Runs every frame while waiting and not cancelled; any axis that moved away from its
            // snapshot value is bound.
            else
            {
                BindAxes(buttonListeningName);
            }
        }
    }

    /// <summary>
    /// Snapshots every axis from Axis3 to Axis28 before arming, so BindAxes reacts to a change
    /// rather than to an absolute reading; a stick already held off-centre does not bind until it
    /// moves.
    /// </summary>
    public void StartBindingAxes(string _name)
    {
        buttonListeningName = _name;
        lastButtonText = buttonText.text;
        buttonText.text = pressKey;

        rawAxisValues = new float[29];

        for (int i = 3; i <= 28; i++)
        {

            // GetAxisRaw needs each of these names to exist as an input axis; Unity throws for a
            // name that is not defined.
            rawAxisValues[i] = Input.GetAxisRaw("Axis" + i);
        }

        waitingForAxis = true;
    }

    /// <summary>
    /// Compares each axis with its snapshot, and any difference, however small, binds that axis
    /// name to the staged direction and ends the listen. The loop does not stop at a match, so if
    /// Axis6 and Axis7 both change in one frame, Axis7 is bound. A name outside the four cases
    /// binds nothing and listening continues.
    /// </summary>
    void BindAxes(string _keyName)
    {
        //dpad1x = Axis6
        //dpad1y = Axis7

        for (int i = 3; i <= 28; i++){

            if (rawAxisValues[i] != Input.GetAxisRaw("Axis" + i))
            {
                switch (_keyName){
                    case "up":
                        ControlManager.controlManager.JoystickUpTemp = "Axis" + i;
                        buttonText.text = ControlManager.controlManager.JoystickUpTemp;
                        waitingForAxis = false;
                        settingsApplied = false;
                        break;
                    case "down":
                        ControlManager.controlManager.JoystickDownTemp = "Axis" + i;
                        buttonText.text = ControlManager.controlManager.JoystickDownTemp;
                        waitingForAxis = false;
                        settingsApplied = false;
                        break;
                    case "left":
                        ControlManager.controlManager.JoystickLeftTemp = "Axis" + i;
                        buttonText.text = ControlManager.controlManager.JoystickLeftTemp;
                        waitingForAxis = false;
                        settingsApplied = false;
                        break;
                    case "right":
                        ControlManager.controlManager.JoystickRightTemp = "Axis" + i;
                        buttonText.text = ControlManager.controlManager.JoystickRightTemp;
                        waitingForAxis = false;
                        settingsApplied = false;
                        break;
                }
            }

        }
    }

    /// <summary>
    /// Reports whether any of joystick buttons 0 to 19 went down this frame; Update uses it as the
    /// gate before GetJoystickButton.
    /// </summary>
    bool ListenForJoystickButton()
    {
        for (int i = 0; i < 20; i++)
        {
            if (Input.GetKeyDown("joystick button " + i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps the pressed button to its KeyCode. The checks are independent ifs, so with buttons 2
    /// and 5 pressed in the same frame, newKey ends as JoystickButton5.
    /// </summary>
    void GetJoystickButton(string keyName)
    {

        if (Input.GetKeyDown("joystick button 0"))
        {
            newKey = KeyCode.JoystickButton0;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 1"))
        {
            newKey = KeyCode.JoystickButton1;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 2"))
        {
            newKey = KeyCode.JoystickButton2;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 3"))
        {
            newKey = KeyCode.JoystickButton3;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 4"))
        {
            newKey = KeyCode.JoystickButton4;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 5"))
        {
            newKey = KeyCode.JoystickButton5;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 6"))
        {
            newKey = KeyCode.JoystickButton6;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 7"))
        {
            newKey = KeyCode.JoystickButton7;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 8"))
        {
            newKey = KeyCode.JoystickButton8;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 9"))
        {
            newKey = KeyCode.JoystickButton9;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 10"))
        {
            newKey = KeyCode.JoystickButton10;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 11"))
        {
            newKey = KeyCode.JoystickButton11;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 12"))
        {
            newKey = KeyCode.JoystickButton12;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 13"))
        {
            newKey = KeyCode.JoystickButton13;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 14"))
        {
            newKey = KeyCode.JoystickButton14;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 15"))
        {
            newKey = KeyCode.JoystickButton15;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 16"))
        {
            newKey = KeyCode.JoystickButton16;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 17"))
        {
            newKey = KeyCode.JoystickButton17;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 18"))
        {
            newKey = KeyCode.JoystickButton18;
            waitingForKey = false;
        }
        if (Input.GetKeyDown("joystick button 19"))
        {
            newKey = KeyCode.JoystickButton19;
            waitingForKey = false;
        }

        // waitingForKey can only be false here through one of the matches above, because Update
        // calls this method only while it is true; the capture is then staged under the requested
        // name and shown on the label.
        if (waitingForKey == false){
            // The flag is cleared even for a name outside the four cases, which stages nothing.
            settingsApplied = false;
            switch (keyName){
                case "jump":
                    ControlManager.controlManager.JoystickJumpTemp = newKey;
                    buttonText.text = ControlManager.controlManager.JoystickJumpTemp.ToString();
                    break;
                case "fire":
                    ControlManager.controlManager.JoystickFireTemp = newKey;
                    buttonText.text = ControlManager.controlManager.JoystickFireTemp.ToString();
                    break;
                case "start":
                    ControlManager.controlManager.JoystickStartTemp = newKey;
                    buttonText.text = ControlManager.controlManager.JoystickStartTemp.ToString();
                    break;
                case "stop":
                    ControlManager.controlManager.JoystickStopTemp = newKey;
                    buttonText.text = ControlManager.controlManager.JoystickStopTemp.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Hands off to the keyboard menu, which must carry a MenuScript whose settingsApplied is
    /// cleared; the input type is only staged as keyboard until ApplySettings copies it to live.
    /// </summary>
    public void SwitchToKeyboard()
    {
        keyboardMenu.SetActive(true);
        keyboardMenu.GetComponent<MenuScript>().settingsApplied = false;
        ControlManager.controlManager.inputTypeIsKeyboardTemp = true;
        currentMenu.gameObject.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedButtonKeyboard);
    }

    /// <summary>
    /// Receives the label of the binding about to be edited; the start methods and every later
    /// label update write through this reference.
    /// </summary>
    public void SendText(Text text)
    {
        buttonText = text;
    }

    /// <summary>
    /// Returns true when either staged binding is KeyCode.None; directions and start/stop are not
    /// checked. KeyBindingWarningTextJoystick polls it every frame.
    /// </summary>
    public bool CheckIfHasUnassignedKeys()
    {
        //warning for fire and jump - gameplay critical
        if (ControlManager.controlManager.JoystickFireTemp == KeyCode.None) return true;
        else if (ControlManager.controlManager.JoystickJumpTemp == KeyCode.None) return true;
        else return false;
    }

    /// <summary>
    /// Clears jump or fire when its staged code equals newKey and writes None to its label. For
    /// example, with newKey JoystickButton0 and jump staged as JoystickButton0, jump becomes
    /// KeyCode.None and CheckIfHasUnassignedKeys then returns true. Only the JumpKey and FireKey
    /// children are examined.
    /// </summary>
    void CheckIfKeyAlreadyInUse(string _keyName)
    {
        for (int i = 0; i < currentMenu.childCount; i++)
        {
            if (currentMenu.GetChild(i).name == "JumpKey")
            {
                if (newKey == ControlManager.controlManager.JoystickJumpTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.JoystickJumpTemp = KeyCode.None;
                }
            }
            else if (currentMenu.GetChild(i).name == "FireKey")
            {
                if (newKey == ControlManager.controlManager.JoystickFireTemp)
                {
                    currentMenu.GetChild(i).GetComponentInChildren<Text>().text = "None";
                    ControlManager.controlManager.JoystickFireTemp = KeyCode.None;
                }
            }
        }
    }

    /// <summary>
    /// Immediate-mode labels drawn at fixed screen pixels on every GUI event while this component
    /// is enabled.
    /// </summary>
    void OnGUI()
    {
        GUI.Label(new Rect(50, 125, 300, 1000), "Use mouse to rearrange buttons");
        GUI.Label(new Rect(50, 150, 300, 1000), "(Temporal measurments)");
    }
}
