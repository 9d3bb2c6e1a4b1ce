using UnityEngine;

public class Stairs : MonoBehaviour {

    public float height;
    public Transform otherPartOfStairs; //something helpful for adequate camera lock on stairs

	// Use this for initialization
	void Start () {
        // height is measured once and is negative when the other part sits lower. Moving either
        // part later does not update it.
        height = otherPartOfStairs.position.y - transform.position.y;	
	}
}
