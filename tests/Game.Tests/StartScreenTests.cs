/*
 * Drives the Start scene through simulated clicks, key presses, axis input and frame steps, then
 * checks what the game holds and what it writes to Options.ini under dataPath. Settings go through
 * pending values such as RightTemp and JumpTemp until Apply copies them into
 * ControlManager.controlManager and writes the file, while Discard restores the applied state.
 * Several tests reload the scene or reset the host, so the file on disk is the state that carries
 * over between starts. Each test begins with Load("Start") before touching any menu object.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start screen and its settings, driven through the Start scene.
public class StartScreenTests : GameTest
{
    /// <summary>
    /// Reads Options.ini from disk on every access, so each assertion sees the file as it stands
    /// after the preceding click rather than a cached copy.
    /// </summary>
    string Ini
    {
        get { return File.ReadAllText(Path.Combine(dataPath, "Options.ini")); }
    }

    [Fact]
    public void OptionsFileIsWrittenAndReadAtTheNextStart()
    {
        // The unparsable backward and stop entries must fall back to defaults (A and LeftControl),
        // while the valid forward, volume and inverseX entries are taken as written; the test
        // shows forwardKey loading into Right.
        File.WriteAllText(Path.Combine(dataPath, "Options.ini"), "forwardKey=K\nbackwardKey=Bogus\nstopKey=Bogus\nsfxVolume=-20\ninverseX=True\nlanguage=English\n");
        Load("Start");
        ControlManager control = ControlManager.controlManager;
        Assert.Equal(KeyCode.K, control.Right);
        Assert.Equal(KeyCode.A, control.Left);
        Assert.Equal(KeyCode.LeftControl, control.Stop);
        Assert.True(control.inverseX);
        control.masterMixer.GetFloat("SfxVolume", out float sfx);
        Assert.Equal(-20f, sfx);

        // Only jumpKey is changed here, so finding forwardKey=K after saving shows the save writes
        // every binding, not just the edited one.
        control.Jump = KeyCode.J;
        Click("Sound");
        Click("SoundMenu/Save");
        Assert.Contains("jumpKey=J", Ini);
        Assert.Contains("forwardKey=K", Ini);
    }

    [Fact]
    public void KeyboardRebindingCapturesAKeyAndAppliesIt()
    {
        Load("Start");
        Click("Controls");
        Click("KeyboardMenu/RightKey");
        Assert.Equal("Press a key", TextOf("KeyboardMenu/RightKey"));
        Press("K");
        Assert.Equal("K", TextOf("KeyboardMenu/RightKey"));
        // Capturing K only changes the pending binding and button text; the live Right key stays D
        // until Apply.
        Assert.Equal(KeyCode.D, ControlManager.controlManager.Right);

        // A key that another action holds moves to the new action; the old one is left unbound.
        Click("KeyboardMenu/LeftKey");
        Press("W");
        // W was held by Up, so binding it to Left leaves Up showing None, and the warning line
        // becomes fully opaque (alpha 1).
        Assert.Equal("None", TextOf("KeyboardMenu/UpKey"));
        Assert.Equal(1f, GameObject.Find("KeyboardMenu/Warning/Line5").GetComponent<Text>().color.a);

        Click("KeyboardMenu/Apply");
        Assert.Equal(KeyCode.K, ControlManager.controlManager.Right);
        Assert.Equal(KeyCode.W, ControlManager.controlManager.Left);
        Assert.Contains("forwardKey=K", Ini);
        Assert.False(GameObject.Find("KeyboardMenu/Apply").GetComponent<Button>().interactable);
    }

    [Fact]
    public void CancelledCaptureKeepsTheOtherBindings()
    {
        Load("Start");
        Click("Controls");
        Click("KeyboardMenu/RightKey");
        Press("W");
        Click("KeyboardMenu/LeftKey");
        Press("Escape");
        Assert.Equal("A", TextOf("KeyboardMenu/LeftKey"));
        // Escape cancels only the Left capture, leaving its text at A, while the earlier pending
        // Right=W stays in RightTemp.
        Assert.Equal(KeyCode.W, ControlManager.controlManager.RightTemp);
    }

    [Fact]
    public void LeavingWithUnappliedKeysAsksAndDiscardRestoresThem()
    {
        Load("Start");
        Click("Controls");
        // With nothing changed yet, Defaults starts disabled.
        Assert.False(GameObject.Find("KeyboardMenu/Defaults").GetComponent<Button>().interactable);
        Click("KeyboardMenu/RightKey");
        Press("K");
        Click("KeyboardMenu/Defaults");
        Assert.Equal("D", TextOf("KeyboardMenu/RightKey"));
        Click("KeyboardMenu/JumpKey");
        Press("J");
        Click("KeyboardMenu/Back");
        Assert.NotNull(GameObject.Find("KeyboardConfirm"));
        Click("KeyboardConfirm/Discard");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Equal(KeyCode.Space, ControlManager.controlManager.JumpTemp);
        // Discard neither applies the pending Jump key nor creates Options.ini, because nothing
        // was ever applied.
        Assert.False(File.Exists(Path.Combine(dataPath, "Options.ini")));
    }

    [Fact]
    public void PadRebindingCapturesButtonsAndAxesAndTheMenuChoiceSticks()
    {
        Load("Start");
        Click("Controls");
        Click("KeyboardMenu/Gamepad");
        Click("PadMenu/JumpKey");
        Press("joystick button 3");
        Assert.Equal("JoystickButton3", TextOf("PadMenu/JumpKey"));
        Click("PadMenu/UpKey");
        // The axis is held for exactly one Step and then released, so the capture must pick it up
        // within that frame.
        Input.SetAxis("Axis5", 1f);
        Host.Step();
        Input.SetAxis("Axis5", 0f);
        Assert.Equal("Axis5", TextOf("PadMenu/UpKey"));
        Click("PadMenu/InverseX");
        Click("PadMenu/Apply");
        ControlManager control = ControlManager.controlManager;
        Assert.Equal(KeyCode.JoystickButton3, control.JoystickJump);
        Assert.Equal("Axis5", control.JoystickUp);
        Assert.True(control.inverseX);
        Assert.False(control.inputTypeIsKeyboard);
        Assert.Contains("jumpKeyJoystick=JoystickButton3", Ini);

        Click("PadMenu/Back");
        Click("Controls");
        // After applying with the gamepad chosen, reopening Controls goes straight to the pad
        // menu.
        Assert.NotNull(GameObject.Find("PadMenu"));
        Click("PadMenu/Keyboard");
        Click("KeyboardMenu/Apply");
        Assert.True(control.inputTypeIsKeyboard);
    }

    [Fact]
    public void SoundSlidersSetTheMixerAndDiscardGoesBackToTheAppliedVolume()
    {
        Load("Start");
        ControlManager control = ControlManager.controlManager;
        Click("Sound");
        GameObject.Find("SoundMenu/SfxSlider").GetComponent<Slider>().value = 0.5f;
        control.masterMixer.GetFloat("SfxVolume", out float sfx);
        // The asserted values fit twenty times the base-10 log of the slider value: 0.5 gives
        // about -6.02 dB, checked to 2 decimals.
        Assert.Equal(-6.02f, sfx, 2);
        // The Apply button is checked only after a Step, so its enabled state is asserted as of
        // the next frame.
        Host.Step();
        Assert.True(GameObject.Find("SoundMenu/Apply").GetComponent<Button>().interactable);
        Click("SoundMenu/Apply");
        Assert.Contains("sfxVolume=-6.0", Ini);

        GameObject.Find("SoundMenu/SfxSlider").GetComponent<Slider>().value = 0.1f;
        Click("SoundMenu/Back");
        // Discarding the unapplied 0.1 must put the mixer back at the applied -6.02, not at the
        // default.
        Click("SoundConfirm/Discard");
        control.masterMixer.GetFloat("SfxVolume", out sfx);
        Assert.Equal(-6.02f, sfx, 2);

        Click("Sound");
        Click("SoundMenu/Defaults");
        control.masterMixer.GetFloat("MusicVolume", out float music);
        Assert.Equal(-6f, music);
        // Music defaults to -6 dB, and the slider shows the inverse mapping: 10 to the power -6/20
        // is about 0.501.
        Assert.Equal(0.501f, GameObject.Find("SoundMenu/MusicSlider").GetComponent<Slider>().value, 3);
    }

    [Fact]
    public void BackFromTheLevelTheSoundMenuShowsTheSavedVolumeAndTheArrowKeysMoveIt()
    {
        Load("Start");
        Click("Sound");
        GameObject.Find("SoundMenu/SfxSlider").GetComponent<Slider>().value = 0.5f;
        Host.Step();
        Click("SoundMenu/Apply");
        Click("SoundMenu/Back");
        Click("MainMenu/Start");
        // Several frames are stepped so the level load and the return to Start can finish before
        // the next input.
        Host.Step(3);
        Press("Escape");
        Click("PauseMenu/Exit");
        Host.Step(3);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);

        Click("Sound");
        // Clicking the slider selects it, so the following arrow press moves it by 0.1, from 0.5
        // to 0.4.
        Click("SoundMenu/SfxSlider");
        Assert.Equal(0.5f, GameObject.Find("SoundMenu/SfxSlider").GetComponent<Slider>().value, 3);
        Press("LeftArrow");
        Assert.Equal(0.4f, GameObject.Find("SoundMenu/SfxSlider").GetComponent<Slider>().value, 3);
        Click("SoundMenu/Apply");
        // 0.4 maps to about -7.96 dB, so the file text starts with -7.9.
        Assert.Contains("sfxVolume=-7.9", Ini);
    }

    [Fact]
    public void LanguageIsAppliedSavedAndLoadedAtTheNextStart()
    {
        Load("Start");
        Assert.Equal("Start game", TextOf("MainMenu/Start"));
        Click("Language");
        Click("LanguageMenu/LanguageName");
        Assert.Equal("Русский", TextOf("LanguageMenu/LanguageName"));
        Click("LanguageMenu/Apply");
        Assert.Equal("Назад", TextOf("LanguageMenu/Back"));
        Assert.Equal("Сменить язык", TextOf("LanguageMenu/ChangeLanguage"));
        Assert.Contains("language=Русский", Ini);
        Click("LanguageMenu/Back");
        Assert.Equal("Начать игру", TextOf("MainMenu/Start"));

        // Resetting the host and registering scenes again simulates a fresh start; only the
        // Options.ini on disk carries the language over, including the matching logo sprite.
        Host.Reset();
        Scenes.Register();
        Load("Start");
        Assert.Equal("Русский", Languages.instance.currentLanguage);
        Assert.Equal("Начать игру", TextOf("MainMenu/Start"));
        Assert.Equal("LogoRus", GameObject.Find("Logo").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void MissingLanguageFileShowsTheWarningAndKeepsTheLanguage()
    {
        Load("Start");
        // The language file is deleted after the scene has loaded, so the menu can still offer the
        // language but applying it fails.
        File.Delete(Path.Combine(dataPath, "Resources", "Русский.xml"));
        Click("Language");
        Click("LanguageMenu/LanguageName");
        Click("LanguageMenu/Apply");
        Assert.NotNull(GameObject.Find("LanguageMenu/Error"));
        Assert.Equal("English", Languages.instance.currentLanguage);
    }

    [Fact]
    public void MainMenuStartsTheGameAndExitAsksFirst()
    {
        Load("Start");
        Click("Exit");
        // Opening the exit prompt hides the main menu until Yes or No is chosen.
        Assert.Null(GameObject.Find("MainMenu"));
        Click("ExitConfirm/Yes");
        Assert.True(Application.quitRequested);
        Click("ExitConfirm/No");

        Click("MainMenu/Start");
        // The loading screen appears at once, and the level is active after a single Step with
        // ControlManager.controlManager still present.
        Assert.NotNull(GameObject.Find("LoadingScreen"));
        Host.Step();
        Assert.Equal("Level_Forest", SceneManager.GetActiveScene().name);
        Assert.NotNull(ControlManager.controlManager);
    }

    [Fact]
    public void CustomMusicIsLoadedAndPlayedOnTheStartScreen()
    {
        Directory.CreateDirectory(Path.Combine(dataPath, "Music", "Levels"));
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "data", "StartMenu.ogg"), Path.Combine(dataPath, "Music", "Levels", "StartMenu.ogg"));
        // Three bytes are not a playable clip, so level1 must stay null while the valid copies
        // load.
        File.WriteAllBytes(Path.Combine(dataPath, "Music", "Levels", "01-forest.ogg"), new byte[] { 1, 2, 3 });
        Directory.CreateDirectory(Path.Combine(dataPath, "Music", "Sfx", "BossShaft"));
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "data", "StartMenu.ogg"), Path.Combine(dataPath, "Music", "Sfx", "BossShaft", "FireCornerGun.ogg"));
        Load("Start", 4);
        Assert.NotNull(CustomMusicLoader.startMenu);
        Assert.Equal(0.5f, CustomMusicLoader.startMenu.length, 2);
        Assert.Null(CustomMusicLoader.level1);
        Assert.NotNull(CustomMusicLoader.bossShaftFireCornerGun);
        // Only FireCornerGun is supplied in the BossShaft folder, so FireRoof stays null.
        Assert.Null(CustomMusicLoader.bossShaftFireRoof);
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        // The start screen plays the custom clip under its startMenuMusic name rather than a
        // built-in track.
        Assert.Equal("startMenuMusic", music.clip.name);
        Assert.True(music.isPlaying);
    }
}
