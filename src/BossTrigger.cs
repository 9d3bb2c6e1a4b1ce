/*
 * Plays a boss intro. After delayBeforeStartMax seconds it plays the audio source, sets
 * ChasePlayerCamera.inAction and starts shaking the main camera sideways around where it stands at
 * that moment. It takes one step every oneshakeTimeMax seconds for lifeTimeMax seconds. It then
 * puts the camera back, activates triggerGO, switches the music to the boss track and destroys
 * itself. Start only tells the music to roll off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossTrigger : MonoBehaviour {

    public bool xFreeze;
    public bool yFreeze;

    public float range;

    public float lifeTimeMax;
    public float oneshakeTimeMax;

    public float delayBeforeStartMax;

    private float lifeTimeCurrent;
    private float oneshakeTimeCurrent;
    private float delayBeforeStartCurrent;

    private Vector3 originalPosition;
    private Vector3 shakePos;

    private bool shake;
    private bool init;

    public GameObject triggerGO;

    public MusicController music;

    public AudioSource source;

    // Use this for initialization
    void Start () {
		if(music != null)
        {
            music.RollOff();
        }
	}
 
    private void ProperInit()
    {
        // Captured when the delay ends rather than in Start, so the shake centers on the camera's
        // position once shaking begins and the final reset returns it there.
        originalPosition = Camera.main.transform.position;   
    }
	
	// Update is called once per frame
	void Update () {

        if (!init)
        {
            delayBeforeStartCurrent += Time.deltaTime;
            if(delayBeforeStartCurrent > delayBeforeStartMax)
            {
                source.Play();
                ChasePlayerCamera.inAction = true;
                ProperInit();
                init = true;
            }
        }
        else
        {
            lifeTimeCurrent += Time.deltaTime;
            if (lifeTimeCurrent > lifeTimeMax)
            {
                Camera.main.transform.position = originalPosition;
                if (triggerGO != null)
                {
                    // inAction is only cleared when triggerGO is assigned.
                    ChasePlayerCamera.inAction = false;
                    triggerGO.SetActive(true);
                }

                if (music != null)
                {
                    music.ChangeMusicToBoss();
                }

                Destroy(this.gameObject);
            }
            else
            {
                oneshakeTimeCurrent += Time.deltaTime;
                if(oneshakeTimeCurrent > oneshakeTimeMax)
                {
                    // Reset to zero rather than reduced, so any time past the interval is dropped.
                    oneshakeTimeCurrent = 0f;

                    // shake starts false, so the first step goes left: with range 0.2 and the
                    // camera at x 5, positions run 4.8, 5.2, 4.8 and so on.
                    if (shake)
                    {
                        shakePos = originalPosition;
                        shakePos.x += range;
                        Camera.main.transform.position = shakePos;

                        shake = false;
                    }
                    else
                    {
                        shakePos = originalPosition;
                        shakePos.x -= range;
                        Camera.main.transform.position = shakePos;

                        shake = true;
                    }                 
                }
            }
        }
	}
}
