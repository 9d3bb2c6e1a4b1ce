/*
 * On start, records levelName, zeroes both Statisctic counters, then destroys its own object.
 */
using UnityEngine;

public class NullStatistic : MonoBehaviour {
    public string levelName;

	void Start () {
        Manager.levelName = levelName;
        Statisctic.timeT = 0;
        Statisctic.livesLost = 0;
        Destroy(this.gameObject);
    }

}
