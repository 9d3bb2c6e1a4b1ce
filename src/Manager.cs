using UnityEngine;

/// <summary>
/// Game state shared by the scripts of a level. Components register themselves here in their
/// Awake or Start.
/// </summary>
public static class Manager
{
    public static int difficulty; // 0 easy, 1 normal, 2 hard
    public static GameObject player;
    public static bool isPlayerLocked;
    public static string levelName;

    public static ActionQueue actionQueue;
    public static GlobalAudio globalAudio, globalAudio2;
    public static PlayerWeapon playerWeapon;
    public static WeaponAvatar weaponAvatar;
    public static RegistratorNote playerNote;
    public static RegistratorDisplay playerDisplay;
    public static RegistratorMessage playerMessage;
    public static DialogueWindow dialogueWindow;

    static bool isPaused;

    public static bool GetPauseState()
    {
        return isPaused;
    }

    public static void SetPauseOn()
    {
        isPaused = true;
        Time.timeScale = 0f;
    }

    public static void SetPauseOff()
    {
        isPaused = false;
        Time.timeScale = 1f;
    }

    public static void Spawn(string prefabName, Vector3 pos, int lookDir, bool aggr)
    {
        GameObject spawned = Object.Instantiate(Resources.Load(prefabName) as GameObject, pos, Quaternion.identity);
        Vector3 scale = spawned.transform.localScale;
        spawned.transform.localScale = new Vector3(Mathf.Abs(scale.x) * lookDir, scale.y, scale.z);
        // A runner sets its facing from dirX in Start.
        AI_Runner runner = spawned.GetComponent<AI_Runner>();
        if (runner != null)
        {
            runner.dirX = lookDir;
        }
        if (aggr)
        {
            spawned.GetComponent<AI_basic>().aggred = true;
        }
    }
}
