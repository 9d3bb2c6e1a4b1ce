/*
 * Drives a sound-settings menu whose sliders write into two exposed AudioMixer parameters,
 * SfxVolume and MusicVolume. The sliders give linear levels that are converted to decibels, and
 * any change clears settingsApplied. The two temp fields hold the last applied decibel values.
 * Applying saves the ini through ControlManager and re-snapshots them, while leaving with
 * unapplied changes opens a confirmation dialog whose choices either save or restore that
 * snapshot. Each menu switch clears and then resets the EventSystem selection, so keyboard or pad
 * navigation lands on a known control.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundOptions : MonoBehaviour
{
    public Button button;
    public GameObject menuHolder;
    public GameObject currentMenu;
    public GameObject confirmChangesMenu;
    public GameObject defaultSelectedApply;
	public GameObject defaultSelectedMainMenu;
	public GameObject defaultSelectedDialog;

	public Slider sfxSlider;
    public Slider musicSlider; 

    public AudioMixer masterMixer;
    /// <summary>
    /// Holds the last applied SfxVolume in decibels; BackToMainMenuUnapplied writes it back to
    /// discard slider changes.
    /// </summary>
    private float sfxVolumeDBTemp;
    private float musicVolumeDBTemp;

    public bool settingsApplied;

    void Start()
    {
        masterMixer.GetFloat("SfxVolume", out sfxVolumeDBTemp);
        masterMixer.GetFloat("MusicVolume", out musicVolumeDBTemp);
        settingsApplied = true;
    }

    public void ApplySettings()
    {
		ControlManager.controlManager.SaveIni();
        masterMixer.GetFloat("SfxVolume", out sfxVolumeDBTemp);
        masterMixer.GetFloat("MusicVolume", out musicVolumeDBTemp);

		button.interactable = false;
        settingsApplied = true;
        // Clearing first makes the EventSystem send a fresh select even if the target is already
        // selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedApply);

	}

    public void BackToMainMenu()
    {
        // With unapplied changes, the player is sent to the confirmation dialog instead of the
        // main menu.
        if (settingsApplied)
        {
            currentMenu.gameObject.SetActive(false);
            menuHolder.SetActive(true);
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedMainMenu);
        }
        else
        {
            confirmChangesMenu.SetActive(true);
            currentMenu.gameObject.SetActive(false);
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedDialog);
		}
    }

    public void BackToMainMenuApplied()
    {
        ControlManager.controlManager.SaveIni();
        menuHolder.SetActive(true);
        currentMenu.SetActive(false);
        confirmChangesMenu.SetActive(false);
        settingsApplied = true;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedMainMenu);
        masterMixer.GetFloat("SfxVolume", out sfxVolumeDBTemp);
        masterMixer.GetFloat("MusicVolume", out musicVolumeDBTemp);
	}

    public void BackToMainMenuUnapplied()
    {       
        masterMixer.SetFloat("SfxVolume", sfxVolumeDBTemp);
        masterMixer.SetFloat("MusicVolume", musicVolumeDBTemp);
        menuHolder.SetActive(true);
        currentMenu.SetActive(false);
        confirmChangesMenu.SetActive(false);
        settingsApplied = true;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(defaultSelectedMainMenu);
	}

    public void SetDefaultSettings()
    {
        //TO SA VOLUMEN VALUES V DECIBELS
        masterMixer.SetFloat("SfxVolume", -6);
        masterMixer.SetFloat("MusicVolume", -6);
        // Reads the new values back so the sliders match them; -6 dB maps to a slider value of
        // about 0.5.
        SetActualVolume();
	}

    public void SetSfxVolume (float _sfxLevel)
    {
        masterMixer.SetFloat("SfxVolume", LinearToDecibel(_sfxLevel));
        settingsApplied = false;
    }

    public void SetMusicVolume (float _musicLevel)
    {
        masterMixer.SetFloat("MusicVolume", LinearToDecibel(_musicLevel));
        settingsApplied = false;
	}


    public void SetActualVolume()
    {
        float sfxLevel = 0;
        masterMixer.GetFloat("SfxVolume", out sfxLevel);
        sfxSlider.value = DecibelToLinear(sfxLevel);

        float musicLevel = 0;
        masterMixer.GetFloat("MusicVolume", out musicLevel);
        musicSlider.value = DecibelToLinear(musicLevel);

	}

    /// <summary>
    /// Makes the current mixer values the baseline that an unapplied exit restores, and syncs the
    /// sliders to them.
    /// </summary>
    public void SetTempValues ()
    {
        masterMixer.GetFloat("SfxVolume", out sfxVolumeDBTemp);
        masterMixer.GetFloat("MusicVolume", out musicVolumeDBTemp);

        SetActualVolume();
        settingsApplied = true;
    }


    #region helperfunctions
    private float LinearToDecibel(float linear)
    {
        float dB;

        // Log10 of 0 is negative infinity, so silence is clamped to -144 dB; a level of 0.5 gives
        // 20 × log10(0.5) ≈ -6.02 dB.
        if (linear != 0)
            dB = 20.0f * Mathf.Log10(linear);
        else
            dB = -144.0f;

        return dB;
    }

    private float DecibelToLinear(float dB)
    {
        // This is the inverse of LinearToDecibel: -6 dB gives 10^(-0.3) ≈ 0.50, and -144 dB gives
        // almost 0.
        return Mathf.Pow(10.0f, dB / 20.0f);
    }
    #endregion

    private void Update()
    {
        // The start key acts like the back button while this menu object is active.
        if (ControlManager.controlManager.GetKeyStart() && (gameObject.activeSelf))
        {
            BackToMainMenu();
        }
    }

}
