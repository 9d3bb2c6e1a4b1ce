/*
 * Moves its object downward. The fall speed is randomised once by up to ±randomAddSpeed and grows
 * by speedIncrement every frame.
 */
using UnityEngine;

public class BaseBossBlood : MonoBehaviour
{
    public float speed;
    public float speedIncrement;
    public float randomAddSpeed;

    private Vector3 pos;

    void Start()
    {
        speed += Random.Range(-randomAddSpeed, randomAddSpeed);
    }

    void Update()
    {
        pos = transform.position;
        pos.y = pos.y - speed * Time.deltaTime;

        speed += speedIncrement;

        transform.position = pos;
    }
}
