/*
 * A one-shot camera rule marker. It stays disabled until it becomes visible, then checks each
 * frame whether the player has passed xZone to the right or yZone above or below, as the check
 * flags choose. The first pass pushes its freeze, heading, spawn and block settings to
 * ChasePlayerCamera, optionally moves the camera, activates triggerGO, resizes the view through
 * ChangeScreenSize and destroys the marker.
 */
using UnityEngine;

public class CameraDot : MonoBehaviour
{
    public bool xFreeze;
    public bool yFreeze;

    public bool checkX;
    public bool checkYPlus;
    public bool checkYMinus;

    public bool changePos;
    public bool changePosYOnly;
    public bool ySpawnMoveUp;
    public bool block;

    public bool changeToBiggerScreen;
    public bool changeToSmallerScreen;

    public float yHeading;
    public float xZone;
    public float yZone;

    public float newScreenSizeX;
    public float newScreenSizeY;

    public float cameraSpeed;

    public Vector3 pos;

    public GameObject triggerGO;

    // Use this for initialization
    void Start()
    {
        // Disabled so the zone checks cost nothing until the marker is on screen.
        this.enabled = false;
    }

    private void OnBecameVisible()
    {
        this.enabled = true;
    }

    private void SetNewRules()
    {
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeXFreeze(xFreeze);
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeYFreeze(yFreeze);
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeYHeading(yHeading);
        Camera.main.GetComponent<ChasePlayerCamera>().ySpawnMoveUp = ySpawnMoveUp;
        Camera.main.GetComponent<ChasePlayerCamera>().blocked = block;

        // Runs when either flag is set, passing changePosYOnly and cameraSpeed along with pos.
        if (changePos || changePosYOnly)
        {
            Camera.main.GetComponent<ChasePlayerCamera>().SetPosition(pos, changePosYOnly, cameraSpeed);
        }

        if(triggerGO != null)
        {
            triggerGO.SetActive(true);
        }


        // changeToBiggerScreen calls Change(false), which is the growing direction.
        if (changeToBiggerScreen)
        {
            changeToBiggerScreen = false;
            Camera.main.GetComponent<ChangeScreenSize>().Change(false);
        }

        if (changeToSmallerScreen)
        {
            changeToSmallerScreen = false;
            Camera.main.GetComponent<ChangeScreenSize>().Change(true);
        }

        // Destroyed after one application, so the rules fire once.
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if(checkX)
        {
            if(Manager.player.transform.position.x > xZone)
            {
                SetNewRules();
            }
        }

        if (checkYPlus)
        {
            if (Manager.player.transform.position.y > yZone)
            {
                SetNewRules();
            }
        }

        if (checkYMinus)
        {
            if (Manager.player.transform.position.y < yZone)
            {
                SetNewRules();
            }
        }
    }
}
