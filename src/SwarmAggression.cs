/*
 * Spreads aggression through a swarm: when this object's AI_basic becomes aggred, every listed
 * member that still exists is set to aggred as well.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwarmAggression : MonoBehaviour {

    AI_basic ai_basic;
    bool lastState;
    public List<GameObject> listOfSwarm = new List<GameObject>();

	// Use this for initialization
	void Start () {
        ai_basic = GetComponent<AI_basic>();
	}
	
	// Update is called once per frame
	void Update () {
        if(ai_basic.aggred)
        {
            // Comparing with the last frame's state means the members are set only on the frame
            // aggression turns on, not on every frame.
            if(lastState != ai_basic.aggred)
            {
                foreach(GameObject go in listOfSwarm)
                {
                    if (go != null)
                        go.GetComponent<AI_basic>().aggred = true;
                }
            }
        }
        lastState = ai_basic.aggred;
	}
}
