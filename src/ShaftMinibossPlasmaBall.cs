/*
 * Moves a plasma ball along x at a fixed speed and signals its ShaftMinibossPlasmaBallChild parts.
 * Crossing xPosToStart tells each child to extend, crossing xPosToFinish tells each to retract,
 * and crossing xPosDestroy removes the ball. The spawner calls SetUpFlyer right after Instantiate
 * and before Start, so starting comes from SetUpFlyer while Start arms finishing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaftMinibossPlasmaBall : MonoBehaviour
{
    Vector2 pos;
    public int damage;
    public int xDir;
    public float speed;
    public float xPosToStart;
    public float xPosToFinish;
    private float xPosDestroy;
    bool starting;
    bool finishing;
    public List<ShaftMinibossPlasmaBallChild> childrens;

    void Start()
    {
        pos = transform.position;
        finishing = true;
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    public void SetUpFlyer(int _xDir, float _xPosDestroy, float _xPosToStart, float _xPosToFinish)
    {
        xDir = _xDir;
        xPosDestroy = _xPosDestroy;
        xPosToStart = _xPosToStart;
        xPosToFinish = _xPosToFinish;
        starting = true;
    }
    void FixedUpdate()
    {
        // Each threshold is tested in the direction of travel. Each flag clears once its threshold
        // is crossed, so the children are signalled a single time; both signals can go out in the
        // same step if the thresholds lie close together.
        if(starting)
        {
            if (xDir > 0)
            {
                if (transform.position.x >= xPosToStart)
                {
                    starting = false;
                    foreach(ShaftMinibossPlasmaBallChild child in childrens)
                    {
                        child.isStarted = true;
                    }
                }
            }
            else
            {
                if (transform.position.x <= xPosToStart)
                {
                    starting = false;
                    foreach (ShaftMinibossPlasmaBallChild child in childrens)
                    {
                        child.isStarted = true;
                    }
                }
            }
        }
        if(finishing)
        {
            if (xDir > 0)
            {
                if (transform.position.x >= xPosToFinish)
                {
                    finishing = false;
                    foreach (ShaftMinibossPlasmaBallChild child in childrens)
                    {
                        child.finishing = true;
                    }
                }
            }
            else
            {
                if (transform.position.x <= xPosToFinish)
                {
                    finishing = false;
                    foreach (ShaftMinibossPlasmaBallChild child in childrens)
                    {
                        child.finishing = true;
                    }
                }
            }
        }
        pos = transform.position;
        // Position is set directly rather than through physics. Time.deltaTime inside FixedUpdate
        // is the fixed step, so the ball moves speed units per second.
        pos.x += xDir * speed * Time.deltaTime;
        transform.position = pos;
        if (xDir > 0)
        {
            
            if (transform.position.x >= xPosDestroy)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (transform.position.x <= xPosDestroy)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
