// The scenes, built as their scene files would build them: the game's own classes with their
// inspector fields set in code, and the buttons' OnClick lists wired as the editor wires them.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // The mixer is one asset that every build of "Start" shares.
    static AudioMixer masterMixer;

    /// <summary>
    /// Must run before any LoadScene: it creates the shared mixer, maps each scene name to its
    /// builder, and names layers 8, 9, 13, 14, 15 and 16.
    /// </summary>
    public static void Register()
    {
        masterMixer = new AudioMixer("SfxVolume", "MusicVolume");
        Host.sceneBuilders["Start"] = Start;
        Host.sceneBuilders["Level_Forest"] = LevelForest;
        Host.sceneBuilders["GameOver"] = GameOverScreen;
        LayerMask.SetLayerName(GroundLayer, "Ground");
        LayerMask.SetLayerName(PlayerLayer, "Player");
        LayerMask.SetLayerName(13, "PickUpRising");
        LayerMask.SetLayerName(14, "PickUp");
        LayerMask.SetLayerName(MiscLayer, "Misc");
        LayerMask.SetLayerName(EnemyLayer, "Enemy");
    }

    // The one helper: an object under parent with the given components.
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local transform, so a child starts at its parent's origin; a
        // null parent leaves the object at the scene root.
        go.transform.SetParent(parent, false);
        // Components are added in the given order, and Projectile relies on the last one being the
        // script.
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Builds the Start scene: the main menu plus panels for level select, exit confirmation,
    /// keyboard and pad bindings, sound and language, with every button's listeners added in code
    /// and each panel hidden at the end.
    /// </summary>
    public static void Start()
    {
        Make("EventSystem", null, typeof(EventSystem));
        ControlManager control = Make("ControlManager", null, typeof(ControlManager)).GetComponent<ControlManager>();
        // ControlManager gets the mixer from Register, which SoundOptions later also receives.
        control.masterMixer = masterMixer;
        Make("Languages", null, typeof(Languages));
        Make("CustomMusicLoader", null, typeof(CustomMusicLoader));
        Make("Statistic", null, typeof(Statisctic));
        GameObject music = Make("Music", null, typeof(AudioSource), typeof(MusicController));
        music.GetComponent<MusicController>().source = music.GetComponent<AudioSource>();
        music.GetComponent<MusicController>().levelNumber = -1;
        Make("StartScreen", null, typeof(StarScreenMenu), typeof(CursorVisible), typeof(CheckResolution));
        GameObject logo = Make("Logo", null, typeof(SpriteRenderer), typeof(LabelLanguageSwitch));
        logo.GetComponent<LabelLanguageSwitch>().spRenderer = logo.GetComponent<SpriteRenderer>();
        // LabelLanguageSwitch receives the renderer and a second logo sprite.
        logo.GetComponent<LabelLanguageSwitch>().rus = new Sprite("LogoRus", 4f, 1f);
        logo.GetComponent<SpriteRenderer>().sprite = new Sprite("Logo", 4f, 1f);
        Transform canvas = Make("Canvas", null).transform;

        // Each button: a Button with its label on a child Text, translated by ButtonNameTranslated.
        Transform mainMenu = Make("MainMenu", canvas).transform;
        // Each main menu button's object name is also its translation key, and the code below
        // finds the buttons by those names.
        foreach (string name in new[] { "Start", "SelectLevel", "Controls", "Sound", "Language", "Exit" })
            Label(Make(name, mainMenu, typeof(Button), typeof(ButtonNameTranslated)), name);
        GameObject loading = Make("LoadingScreen", canvas);
        Make("Text", loading.transform, typeof(Text)).GetComponent<Text>().text = "Loading";
        // ButtonStartGame receives the hidden loading screen as its loadingScreen.
        loading.SetActive(false);
        Button startButton = Find<Button>(mainMenu, "Start");
        ButtonStartGame startGame = startButton.gameObject.AddComponent<ButtonStartGame>();
        startGame.loadingScreen = loading;
        startButton.onClick.AddListener(startGame.StartNewGame);

        GameObject levelSelect = Panel("LevelSelect", canvas, "Back");
        Back(levelSelect, mainMenu);
        // Forest is a plain Text, not a button.
        Make("Forest", levelSelect.transform, typeof(Text)).GetComponent<Text>().text = "Level_Forest";
        ButtonSelectLevel selectLevel = Find<Button>(mainMenu, "SelectLevel").gameObject.AddComponent<ButtonSelectLevel>();
        selectLevel.levelSelectMenu = levelSelect;
        selectLevel.menuHolder = mainMenu.gameObject;
        // Back is the button selected when the level select opens.
        selectLevel.defaultSelectedButton = levelSelect.transform.Find("Back").gameObject;
        Find<Button>(mainMenu, "SelectLevel").onClick.AddListener(selectLevel.OpenLevelSelectMenu);

        GameObject exitConfirm = Panel("ExitConfirm", canvas, "Yes", "No");
        // On this panel No takes the place of Back.
        Back(exitConfirm, mainMenu, "No");
        ButtonExitGameConfirmed quit = exitConfirm.transform.Find("Yes").gameObject.AddComponent<ButtonExitGameConfirmed>();
        Find<Button>(exitConfirm.transform, "Yes").onClick.AddListener(quit.ExitGame);
        ButtonExitGame exit = Find<Button>(mainMenu, "Exit").gameObject.AddComponent<ButtonExitGame>();
        exit.confirmMenu = exitConfirm;
        exit.menuHolder = mainMenu.gameObject;
        exit.defaultSelectedButton = exitConfirm.transform.Find("No").gameObject;
        Find<Button>(mainMenu, "Exit").onClick.AddListener(exit.OpenConfirmMenu);

        // Keyboard bindings: the key buttons are found by their object names.
        GameObject keyboard = Panel("KeyboardMenu", canvas, "Apply", "Defaults", "Back", "Gamepad");
        // Together with the keyboard panel, these make the pad menu and a confirm dialog for each
        // of the two.
        GameObject keyboardConfirm = Panel("KeyboardConfirm", canvas, "ApplyChanges", "Discard");
        GameObject pad = Panel("PadMenu", canvas, "Apply", "Defaults", "Back", "Keyboard");
        GameObject padConfirm = Panel("PadConfirm", canvas, "ApplyChanges", "Discard");
        MenuScript menu = keyboard.AddComponent<MenuScript>();
        menu.currentMenu = keyboard.transform;
        menu.button = Find<Button>(keyboard.transform, "Apply");
        menu.menuHolder = mainMenu.gameObject;
        menu.confirmChangesMenu = keyboardConfirm;
        menu.joystickMenu = pad;
        menu.defaultSelectedButtonGamepad = pad.transform.Find("Back").gameObject;
        menu.defaultSelectedButtonMainMenu = mainMenu.Find("Start").gameObject;
        menu.defaultSelectedButtonDialogWin = keyboardConfirm.transform.Find("ApplyChanges").gameObject;
        menu.defaultSelectedApply = keyboard.transform.Find("Back").gameObject;
        // The two arrays run in parallel: index 0 pairs forward with RightKey, 1 pairs backward
        // with LeftKey, and so on through stop and StopKey.
        string[] keyActions = { "forward", "backward", "up", "down", "jump", "fire", "stop" };
        string[] keyButtons = { "RightKey", "LeftKey", "UpKey", "DownKey", "JumpKey", "FireKey", "StopKey" };
        for (int i = 0; i < keyActions.Length; i++)
        {
            Button key = Make(keyButtons[i], keyboard.transform, typeof(Button)).GetComponent<Button>();
            Text keyText = Make("Text", key.transform, typeof(Text)).GetComponent<Text>();
            // action and keyText are declared inside the loop, so each lambda captures its own
            // values and not the last iteration's.
            string action = keyActions[i];
            // Listeners run in the order added, so the key's Text reaches the menu before the
            // assignment for its action starts.
            key.onClick.AddListener(() => menu.SendText(keyText));
            key.onClick.AddListener(() => menu.StartAssignment(action));
        }
        Find<Button>(keyboard.transform, "Apply").onClick.AddListener(menu.ApplySettings);
        Find<Button>(keyboard.transform, "Defaults").onClick.AddListener(menu.SetDefaultKeys);
        Find<Button>(keyboard.transform, "Back").onClick.AddListener(menu.BackToMainMenu);
        Find<Button>(keyboard.transform, "Gamepad").onClick.AddListener(menu.SwitchToJoystick);
        Find<Button>(keyboardConfirm.transform, "ApplyChanges").onClick.AddListener(menu.BackToMainMenuApplied);
        Find<Button>(keyboardConfirm.transform, "Discard").onClick.AddListener(menu.BackToMainMenuUnapplied);
        ButtonApplySettings applyKeys = keyboard.transform.Find("Apply").gameObject.AddComponent<ButtonApplySettings>();
        applyKeys.button = menu.button;
        applyKeys.menuScript = menu;
        ButtonDefaultKeysSettings defaultKeys = keyboard.transform.Find("Defaults").gameObject.AddComponent<ButtonDefaultKeysSettings>();
        defaultKeys.button = Find<Button>(keyboard.transform, "Defaults");
        defaultKeys.menuScript = menu;
        // The eight lines from Warning fill warningText0 to warningText7 in order.
        Text[] warnings = Warning(keyboard.transform);
        KeyBindingWarningText warning = keyboard.AddComponent<KeyBindingWarningText>();
        warning.menuScript = menu;
        warning.warningText0 = warnings[0];
        warning.warningText1 = warnings[1];
        warning.warningText2 = warnings[2];
        warning.warningText3 = warnings[3];
        warning.warningText4 = warnings[4];
        warning.warningText5 = warnings[5];
        warning.warningText6 = warnings[6];
        warning.warningText7 = warnings[7];
        // Opaque white, red and transparent white; the pad warning copies these three later, so
        // they must be set first.
        warning.colorNormal = new Color(1f, 1f, 1f, 1f);
        warning.colorMain = new Color(1f, 0f, 0f, 1f);
        warning.colorTransparent = new Color(1f, 1f, 1f, 0f);

        // Pad bindings: buttons and axes.
        JoystickSetup padSetup = pad.AddComponent<JoystickSetup>();
        padSetup.currentMenu = pad.transform;
        padSetup.button = Find<Button>(pad.transform, "Apply");
        padSetup.menuHolder = mainMenu.gameObject;
        padSetup.confirmChangesMenu = padConfirm;
        padSetup.keyboardMenu = keyboard;
        padSetup.defaultSelectedButtonKeyboard = keyboard.transform.Find("Back").gameObject;
        padSetup.defaultSelectedButtonMenu = mainMenu.Find("Start").gameObject;
        padSetup.defaultSelectedButtonDialog = padConfirm.transform.Find("ApplyChanges").gameObject;
        padSetup.defaultSelectedApply = pad.transform.Find("Back").gameObject;
        string[] padActions = { "jump", "fire", "start", "stop", "up", "down", "left", "right" };
        string[] padButtons = { "JumpKey", "FireKey", "StartKey", "StopKey", "UpKey", "DownKey", "LeftKey", "RightKey" };
        for (int i = 0; i < padActions.Length; i++)
        {
            Button key = Make(padButtons[i], pad.transform, typeof(Button)).GetComponent<Button>();
            Text keyText = Make("Text", key.transform, typeof(Text)).GetComponent<Text>();
            string action = padActions[i];
            key.onClick.AddListener(() => padSetup.SendText(keyText));
            // The first four pad actions (jump, fire, start, stop) are bound as buttons, and the
            // other four (up, down, left, right) as axes.
            if (i < 4)
                key.onClick.AddListener(() => padSetup.StartBindingButton(action));
            else
                key.onClick.AddListener(() => padSetup.StartBindingAxes(action));
        }
        padSetup.toggleX = Make("InverseX", pad.transform, typeof(Toggle)).GetComponent<Toggle>();
        padSetup.toggleY = Make("InverseY", pad.transform, typeof(Toggle)).GetComponent<Toggle>();
        // Each toggle change sets the X or Y inversion.
        padSetup.toggleX.onValueChanged.AddListener(padSetup.SetXIversion);
        padSetup.toggleY.onValueChanged.AddListener(padSetup.SetYIversion);
        Find<Button>(pad.transform, "Apply").onClick.AddListener(padSetup.ApplySettings);
        Find<Button>(pad.transform, "Defaults").onClick.AddListener(padSetup.SetDefaultKeys);
        Find<Button>(pad.transform, "Back").onClick.AddListener(padSetup.BackToMainMenu);
        Find<Button>(pad.transform, "Keyboard").onClick.AddListener(padSetup.SwitchToKeyboard);
        Find<Button>(padConfirm.transform, "ApplyChanges").onClick.AddListener(padSetup.BackToMainMenuApplied);
        Find<Button>(padConfirm.transform, "Discard").onClick.AddListener(padSetup.BackToMainMenuUnapplied);
        ButtonApplySettingsJoystick applyPad = pad.transform.Find("Apply").gameObject.AddComponent<ButtonApplySettingsJoystick>();
        applyPad.button = padSetup.button;
        applyPad.joystickSetup = padSetup;
        warnings = Warning(pad.transform);
        KeyBindingWarningTextJoystick padWarning = pad.AddComponent<KeyBindingWarningTextJoystick>();
        padWarning.menuScript = padSetup;
        padWarning.warningText0 = warnings[0];
        padWarning.warningText1 = warnings[1];
        padWarning.warningText2 = warnings[2];
        padWarning.warningText3 = warnings[3];
        padWarning.warningText4 = warnings[4];
        padWarning.warningText5 = warnings[5];
        padWarning.warningText6 = warnings[6];
        padWarning.warningText7 = warnings[7];
        padWarning.colorNormal = warning.colorNormal;
        padWarning.colorMain = warning.colorMain;
        padWarning.colorTransparent = warning.colorTransparent;
        ButtonKeyConfigMenu keyConfig = Find<Button>(mainMenu, "Controls").gameObject.AddComponent<ButtonKeyConfigMenu>();
        keyConfig.keyConfigMenuKeyboard = keyboard;
        keyConfig.keyConfigMenuJoystick = pad;
        keyConfig.menuHolder = mainMenu.gameObject;
        keyConfig.defaultSelectedButton = keyboard.transform.Find("Back").gameObject;
        Find<Button>(mainMenu, "Controls").onClick.AddListener(keyConfig.OpenKeyConfigMenu);

        // Sound: the sliders set the mixer's volumes.
        GameObject sound = Panel("SoundMenu", canvas, "Apply", "Defaults", "Back", "Save");
        GameObject soundConfirm = Panel("SoundConfirm", canvas, "ApplyChanges", "Discard");
        SoundOptions soundOptions = sound.AddComponent<SoundOptions>();
        soundOptions.button = Find<Button>(sound.transform, "Apply");
        soundOptions.menuHolder = mainMenu.gameObject;
        soundOptions.currentMenu = sound;
        soundOptions.confirmChangesMenu = soundConfirm;
        soundOptions.defaultSelectedApply = sound.transform.Find("Back").gameObject;
        soundOptions.defaultSelectedMainMenu = mainMenu.Find("Start").gameObject;
        soundOptions.defaultSelectedDialog = soundConfirm.transform.Find("ApplyChanges").gameObject;
        // SoundOptions gets the same mixer as ControlManager.
        soundOptions.masterMixer = control.masterMixer;
        soundOptions.sfxSlider = Make("SfxSlider", sound.transform, typeof(Slider)).GetComponent<Slider>();
        soundOptions.musicSlider = Make("MusicSlider", sound.transform, typeof(Slider)).GetComponent<Slider>();
        // Each slider change calls the matching volume setter.
        soundOptions.sfxSlider.onValueChanged.AddListener(soundOptions.SetSfxVolume);
        soundOptions.musicSlider.onValueChanged.AddListener(soundOptions.SetMusicVolume);
        Find<Button>(sound.transform, "Apply").onClick.AddListener(soundOptions.ApplySettings);
        Find<Button>(sound.transform, "Defaults").onClick.AddListener(soundOptions.SetDefaultSettings);
        Find<Button>(sound.transform, "Back").onClick.AddListener(soundOptions.BackToMainMenu);
        Find<Button>(soundConfirm.transform, "ApplyChanges").onClick.AddListener(soundOptions.BackToMainMenuApplied);
        Find<Button>(soundConfirm.transform, "Discard").onClick.AddListener(soundOptions.BackToMainMenuUnapplied);
        SaveOptions save = sound.transform.Find("Save").gameObject.AddComponent<SaveOptions>();
        Find<Button>(sound.transform, "Save").onClick.AddListener(save.SaveOptionsToIni);
        ButtonApplySoundSettings applySound = sound.transform.Find("Apply").gameObject.AddComponent<ButtonApplySoundSettings>();
        applySound.button = soundOptions.button;
        applySound.soundOptions = soundOptions;
        ButtonSoundOptions soundButton = Find<Button>(mainMenu, "Sound").gameObject.AddComponent<ButtonSoundOptions>();
        soundButton.soundConfigMenu = sound;
        soundButton.menuHolder = mainMenu.gameObject;
        soundButton.deafultSelectedButton = sound.transform.Find("Back").gameObject;
        Find<Button>(mainMenu, "Sound").onClick.AddListener(soundButton.OpenSoundConfigMenu);
        // The Sound button has two listeners: the menu opens first, then SetTempValues runs.
        Find<Button>(mainMenu, "Sound").onClick.AddListener(soundOptions.SetTempValues);

        // Language: cycle the names, apply loads the file and relabels.
        GameObject language = Panel("LanguageMenu", canvas, "Apply", "Back");
        Back(language, mainMenu);
        ChangeLanguage change = language.AddComponent<ChangeLanguage>();
        // The nested Make builds the LanguageName button with a child Text, and that Text becomes
        // ChangeLanguage's buttonText.
        change.buttonText = Make("Text", Make("LanguageName", language.transform, typeof(Button)).transform, typeof(Text)).GetComponent<Text>();
        change.languagesList = new[] { "English", "Русский" };
        Find<Button>(language.transform, "LanguageName").onClick.AddListener(change.ChangeLanguageButton);
        ButtonApplyLanguage applyLanguage = language.transform.Find("Apply").gameObject.AddComponent<ButtonApplyLanguage>();
        applyLanguage.changeLanguage = change;
        applyLanguage.button = Find<Button>(language.transform, "Apply");
        applyLanguage.backButton = Find<ButtonNameTranslated>(language.transform, "Back");
        applyLanguage.applyButton = Find<ButtonNameTranslated>(language.transform, "Apply");
        // Each Outlined text gets eight outline children and a translation key equal to its object
        // name; the error text sits under the Error object, which is the warningText.
        applyLanguage.txtChangeLanguage = Outlined("ChangeLanguage", language.transform);
        applyLanguage.txtPressForChange = Outlined("PressForChange", language.transform);
        applyLanguage.warningText = Make("Error", language.transform);
        applyLanguage.txtError = Outlined("LanguageError", applyLanguage.warningText.transform);
        applyLanguage.defaultSelectedButton = language.transform.Find("Back").gameObject;
        applyLanguage.button.onClick.AddListener(applyLanguage.ChangeLanguageByApply);
        ButtonLanguage languageButton = Find<Button>(mainMenu, "Language").gameObject.AddComponent<ButtonLanguage>();
        languageButton.languageMenu = language;
        languageButton.menuHolder = mainMenu.gameObject;
        languageButton.deafaultSelectedButton = language.transform.Find("LanguageName").gameObject;
        Find<Button>(mainMenu, "Language").onClick.AddListener(languageButton.OpenLanguageMenu);

        // All nine panels are hidden at the end, after every lookup into them, so the main menu is
        // the menu left showing.
        foreach (GameObject panel in new[] { levelSelect, exitConfirm, keyboard, keyboardConfirm, pad, padConfirm, sound, soundConfirm, language })
            panel.SetActive(false);
    }

    /// <summary>
    /// A name without a slash matches only direct children; with no match Find gives null and
    /// GetComponent throws.
    /// </summary>
    static T Find<T>(Transform parent, string name)
    {
        return parent.Find(name).GetComponent<T>();
    }

    // A panel with a Button and its translated label for each name.
    static GameObject Panel(string name, Transform canvas, params string[] buttons)
    {
        // Each button's translation key is its object name.
        GameObject panel = Make(name, canvas);
        foreach (string button in buttons)
            Label(Make(button, panel.transform, typeof(Button)), button);
        return panel;
    }

    static ButtonNameTranslated Label(GameObject button, string key)
    {
        // Main menu buttons already have ButtonNameTranslated from Make and reuse it; panel
        // buttons get one added.
        ButtonNameTranslated label = button.GetComponent<ButtonNameTranslated>() ?? button.AddComponent<ButtonNameTranslated>();
        label.buttonText = Make("Text", button.transform, typeof(Text)).GetComponent<Text>();
        label.buttonName = key;
        return label;
    }

    /// <summary>
    /// The button defaults to Back; it gets the panel as currentMenu, the main menu as menuHolder
    /// and the main menu's Start as the button to select.
    /// </summary>
    static void Back(GameObject panel, Transform mainMenu, string button = "Back")
    {
        ButtonBackToMainMenu back = panel.transform.Find(button).gameObject.AddComponent<ButtonBackToMainMenu>();
        back.currentMenu = panel;
        back.menuHolder = mainMenu.gameObject;
        back.defaultSelectedButton = mainMenu.Find("Start").gameObject;
        Find<Button>(panel.transform, button).onClick.AddListener(back.BackToMainMenu);
    }

    // A translated text with its eight outline copies as children.
    static OutlinedTextTranslated Outlined(string key, Transform parent)
    {
        // key serves as both the object name and the textName.
        GameObject text = Make(key, parent, typeof(Text), typeof(OutlinedTextTranslated));
        for (int i = 0; i < 8; i++)
            Make("Outline", text.transform, typeof(Text));
        text.GetComponent<OutlinedTextTranslated>().textName = key;
        return text.GetComponent<OutlinedTextTranslated>();
    }

    /// <summary>
    /// Makes eight Text lines, Line0 to Line7, under one Warning object; only Line5 starts with a
    /// message.
    /// </summary>
    static Text[] Warning(Transform panel)
    {
        Text[] texts = new Text[8];
        GameObject warning = Make("Warning", panel);
        for (int i = 0; i < 8; i++)
            texts[i] = Make("Line" + i, warning.transform, typeof(Text)).GetComponent<Text>();
        texts[5].text = "Some actions have no key";
        return texts;
    }
}
