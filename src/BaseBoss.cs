/*
 * Runs one boss phase. While phaseIsActive is true, it holds Phase1 on the animator and counts
 * acid spawns made through SpawnAcid. After numberOfShotsMax spawns it deactivates itself and
 * calls phase05.Restart(1). Restart reactivates the phase and clears Phase2 and Phase3, while zero
 * health sets IsDead instead.
 */
using UnityEngine;

public class BaseBoss : MonoBehaviour
{
    public AudioSource audioSourceHeavyStep;
    public AudioSource audioSourceVomit;
    public GameObject acid;
    public Animator anim;
    public Transform acidSpawnPos;
    public Health health;
    public bool phaseIsActive;
    public BaseBoss05 phase05;
    public int numberOfShotsMax;
    int numberOfShots;
    void Start()
    {
        numberOfShots = 0;
    }
    void PlayStepSound()
    {
        audioSourceHeavyStep.Play();
    }
    void PlayVomitSound()
    {
        audioSourceVomit.Play();
    }
    public void Restart()
    {
        phaseIsActive = true;
        numberOfShots = 0;
        anim.SetBool("Phase2", false);
        anim.SetBool("Phase3", false);
    }
    public void SpawnAcid()
    {
        Instantiate(acid, acidSpawnPos.position, acidSpawnPos.rotation);
        numberOfShots += 1;
    }
    void Update()
    {
        if (!phaseIsActive)
            return;

        if (health.health <= 0)
        {
            anim.SetBool("Phase1", false);
            anim.SetBool("IsDead", true);
            phaseIsActive = false;
        }
        else
        {
            //Start phase 1
            anim.SetBool("Phase1", true);
            //Check if phase 1 is complete
            if (numberOfShots >= numberOfShotsMax)
            {
                phaseIsActive = false;
                phase05.Restart(1);
                // The counter is cleared here and again by Restart, so a reactivated phase counts
                // from zero.
                numberOfShots = 0;
            }
        }
    }
}
