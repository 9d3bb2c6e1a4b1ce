using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    // Counts real time, so it also runs out while Time.timeScale is 0.
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
