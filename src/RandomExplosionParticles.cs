/*
 * Spawns a random number of particle prefabs at its position in Start, picking each one from
 * listOfParticles and passing every one the same x, y and rotation-speed ranges through
 * ExplosionParticles.Setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomExplosionParticles : MonoBehaviour {

    public float xMin;
    public float xMax;
    public float yMin;
    public float yMax;


    public float rotationSpeedMin;
    public float rotationSpeedMax;


    public float numberOfParticlesMin;
    public float numberOfParticlesMax;
    float numberOfParticles;


    public List<GameObject> listOfParticles;

	void Start () 
    {
        // The float overload of Random.Range is used, so the count can be fractional and the loop
        // rounds it up: 3.2 gives four spawns (i = 0 to 3).
        numberOfParticles = Random.Range(numberOfParticlesMin, numberOfParticlesMax);


        for(int i = 0; i < numberOfParticles; i++)
        {
            GameObject go = Instantiate(GetRandomExplosion(), transform.position, transform.rotation);
            go.GetComponent<ExplosionParticles>().Setup(xMin, xMax, yMin, yMax, rotationSpeedMin, rotationSpeedMax);
        }
    }

    GameObject GetRandomExplosion()
    {
        // An empty list throws here, because Range(0, 0) returns 0.
        return listOfParticles[Random.Range(0, listOfParticles.Count)];
    }
}
