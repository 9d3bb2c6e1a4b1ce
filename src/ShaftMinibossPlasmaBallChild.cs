/*
 * Moves one part of a plasma ball up or down from its start height while following the parent's x.
 * When the parent sets isStarted, the part slides out to yPos and holds. When the parent sets
 * finishing, it slides back to its start height four times faster and stops for good.
 */
using UnityEngine;

public class ShaftMinibossPlasmaBallChild : MonoBehaviour
{
    Transform parentTrans;
    public bool isStarted;
    public bool up;
    public bool outside;
    public bool finishing;
    public bool fullStop;
    public float yPos;
    public float time;
    public float backSpeed;
    float speed;
    float startYPos;
    bool pause;
    Vector2 pos;

    // Start is called before the first frame update
    void Start()
    {
        startYPos = transform.position.y;
        if(up)
        {
            // yPos arrives as an offset and becomes an absolute target height here. For example, a
            // start y of 1 with an offset of 2 gives 3 when up, or -1 when down.
            yPos = transform.position.y + yPos;
        }
        else
        {
            yPos = transform.position.y - yPos;
        }
        outside = true;
        // Speed covers the offset in time seconds. For example, 2 units over 0.5 s gives 4
        // units/s, and backSpeed then becomes 16, replacing any inspector value.
        speed = Mathf.Abs((transform.position.y - yPos) / time);
        parentTrans = transform.parent;
        backSpeed = speed * 4;
    }

    // Update is called once per frame
    void Update()
    {
        // fullStop is final: once retracted, the child stops moving itself and only follows its
        // parent.
        if (fullStop) { }
        else if(finishing)
        {
            // Retracting does not wait for isStarted. A child that never extended reaches or
            // passes its start height on the first frame and is clamped there.
            pos = transform.position;
            pos.x = parentTrans.position.x;
            if(up)
            {
                pos.y -= backSpeed * Time.deltaTime;
                if(pos.y <= startYPos)
                {
                    pos.y = startYPos;
                    fullStop = true;
                }
            }
            else
            {
                pos.y += backSpeed * Time.deltaTime;
                if (pos.y >= startYPos)
                {
                    pos.y = startYPos;
                    fullStop = true;
                }
            }
            transform.position = pos;
        }
        else
        {
            // Nothing in this class clears pause. After reaching yPos, the child stays there,
            // carried by its parent, until finishing takes over.
            if (pause)
                return;
            if (isStarted)
            {
                pos.x = parentTrans.position.x;
                pos.y = transform.position.y;
                if (up)
                {
                    if (outside)
                    {
                        pos.y += speed * Time.deltaTime;
                        if (pos.y >= yPos)
                        {
                            pos.y = yPos;
                            outside = false;
                            pause = true;
                        }
                    }
                    else
                    {
                        pos.y -= speed * Time.deltaTime;
                        if (pos.y <= startYPos)
                        {
                            pos.y = startYPos;
                            outside = true;
                        }
                    }
                }
                else
                {
                    if (outside)
                    {
                        pos.y -= speed * Time.deltaTime;
                        if (pos.y <= yPos)
                        {
                            pos.y = yPos;
                            outside = false;
                            pause = true;
                        }
                    }
                    else
                    {
                        pos.y += speed * Time.deltaTime;
                        if (pos.y >= startYPos)
                        {
                            pos.y = startYPos;
                            outside = true;
                        }
                    }
                }
                transform.position = pos;
            }
        }
    }
}
