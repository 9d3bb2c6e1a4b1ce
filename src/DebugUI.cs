using UnityEngine;

/// <summary>
/// Counts the level time in seconds; a pause stops it, as Time.deltaTime is then 0.
/// </summary>
public class DebugUI : MonoBehaviour
{
    public static float timeCurrent;

    void Start()
    {
        timeCurrent = 0;
    }

    void Update()
    {
        timeCurrent += Time.deltaTime;
    }
}
