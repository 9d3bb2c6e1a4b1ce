/*
 * Plays out the boss's death. The corpse spawns blood at every child of explPos and explPosBack,
 * then falls faster and faster until it rests at stopY. Meanwhile a timer runs. After
 * startScreenTimeMax it stores the level statistics and loads the PointsCounter scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseBossCorpses : MonoBehaviour
{
    public GameObject bloodGO;
    public Transform explPos;
    public Transform explPosBack;

    public float stopY;

    public float speed;
    public float speedIncrement;

    public float startScreenTimeMax;
    private float startScreenTimeCurrent;

    private Vector3 pos;

    private bool stop;

    void Start()
    {
        // Iterating a Transform yields its direct children, so one blood object spawns at each
        // child point.
        foreach (Transform point in explPos)
        {
            Instantiate(bloodGO, point.position, point.rotation);
        }

        foreach (Transform point in explPosBack)
        {
            Instantiate(bloodGO, point.position, point.rotation);
        }
    }

    void EndLevel()
    {
        startScreenTimeCurrent += Time.deltaTime;
        if (startScreenTimeCurrent >= startScreenTimeMax)
        {
            Statisctic.nextLevelName = "Start";
            Statisctic.timeT = (int)DebugUI.timeCurrent;
            Statisctic.weapon = Manager.playerWeapon.playerShooter.currentWeapon;
            Statisctic.weaponLevel = Manager.playerWeapon.playerShooter.weaponLevel;


            // Asked for once: this component stops here.
            SceneManager.LoadSceneAsync("PointsCounter");
            enabled = false;
        }
    }

    void Update()
    {
        // Called before the stop check so the end-of-level timer keeps running after the corpse
        // has landed.
        EndLevel();
        if (stop) return;

        pos = transform.position;
        pos.y = pos.y - speed * Time.deltaTime;

        speed += speedIncrement;

        if(pos.y <= stopY)
        {
            stop = true;
            pos.y = stopY;
        }

        transform.position = pos;
    }
}
