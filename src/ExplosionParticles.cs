/*
 * Debris piece launched with a random velocity drawn from the x and y ranges, then pulled down by
 * gravity every frame and destroyed three seconds after Start. Setup only changes the ranges if it
 * is called before Start picks the velocity.
 */
using UnityEngine;

public class ExplosionParticles : MonoBehaviour
{
    public float xMin;
    public float xMax;

    public float yMin;
    public float yMax;

    public float rotationSpeedMin;
    public float rotationSpeedMax;

    Vector3 velo;
    public float gravity;

    Vector3 pos;


    private void Start()
    {
        velo = RandomDirection();

        // Three-second timer starts in Start, independent of where the piece lands.
        Destroy(this.gameObject, 3);
    }

    public void Setup(float _xMin,float _xMax,float _yMin,float _yMax, float _rotationSpeedMin, float _rotationSpeedMax)
    {
        xMin = _xMin;
        xMax = _xMax;

        yMin = _yMin;
        yMax = _yMax;

        rotationSpeedMin = _rotationSpeedMin;
        rotationSpeedMax = _rotationSpeedMax;
    }


    public Vector3 RandomDirection()
    {
        return new Vector3(Random.Range(xMin,xMax), Random.Range(yMin, yMax), 0);
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;
        // Moves with the velocity from before this frame's gravity step, e.g. velo.y 5, gravity
        // 10, deltaTime 0.1: it rises 0.5, then velo.y becomes 4.
        pos += velo * Time.deltaTime;
        velo += -Vector3.up * (gravity * Time.deltaTime);
        transform.position = pos;
        
    }


}
