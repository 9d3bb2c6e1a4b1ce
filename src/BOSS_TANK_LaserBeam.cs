/*
 * Runs a timed laser. SetPointerActive shows an aiming pointer, and SetLaserActive swaps it for
 * the beam sprite and particles. Update then turns everything off once activeTimeMax seconds of
 * unpaused time have passed. Frames where Manager reports a pause add nothing to the timer, so the
 * beam lasts longer in real time when the game is paused.
 */
using UnityEngine;

public class BOSS_TANK_LaserBeam : MonoBehaviour
{
    public Transform pointer;
    public SpriteRenderer spRenderer;
    public ParticleSystem partSys;
    public float activeTimeMax;
    /// <summary>
    /// Counts seconds since SetLaserActive and is reset to zero when the beam switches off.
    /// </summary>
    float activeTimeCurrent;

    bool laserActivated;
    // Start is called before the first frame update
    void Start()
    {
        SetAllInactive();
    }

    public void SetLaserActive() {
        laserActivated = true;
        partSys.Play();
        spRenderer.gameObject.SetActive(true);
        pointer.gameObject.SetActive(false);
    }

    public void SetPointerActive() {
        pointer.gameObject.SetActive(true);
    }

    void SetAllInactive() {
        partSys.Stop();
        spRenderer.gameObject.SetActive(false);
        pointer.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState()) return;

        if (laserActivated) {
            activeTimeCurrent += Time.deltaTime;
            if (activeTimeCurrent >= activeTimeMax) {
                SetAllInactive();
                activeTimeCurrent = 0;
                laserActivated = false;
            }
        }
    }
}
