/*
 * On any 2D collision, tells the linked RandomExplosion to destroy, then removes this object.
 */
using UnityEngine;

public class ParticleDestroyOnCollision : MonoBehaviour {

    public RandomExplosion randomExplosion;

	void Start () {
		
	}

    void OnCollisionEnter2D()
    {
        randomExplosion.CommandToDestroy();
        Destroy(gameObject);
    }
}
