/*
 * Slides its object horizontally toward dockPosRight's x while autoDocking is set. It can also
 * spawn two columns of smoke below two fire points. The smoke is parented to this object so it
 * moves with it.
 */
using UnityEngine;

public class ShaftBossAutodocker : MonoBehaviour
{
    public Transform dockPosRight;
    public Transform firePosLight;
    public Transform firePosDark;
    public Transform floorLight;
    public Transform floorDark;
    public bool autoDocking;
    public float speed;
    public float minXDelta;
    public GameObject smoke;
    public int numberOfSmokes;
    void Update()
    {
        if (autoDocking)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(dockPosRight.position.x, transform.position.y), speed * Time.deltaTime);
            // Docking ends within minXDelta of the target. MoveTowards never overshoots, so
            // reaching the exact x also ends it.
            if(Mathf.Abs(dockPosRight.position.x - transform.position.x) <= minXDelta)
            {
                autoDocking = false;
            }
        }
    }

    public void SpawnSmoke()
    {
        Vector2 smokePos;
        smokePos = firePosLight.position;
        // The gap from fire point to floor is split into numberOfSmokes steps. With a fire point 3
        // units above its floor and 3 smokes, puffs land 1, 2 and 3 units lower, the last at floor
        // height.
        float stepY = Mathf.Abs(firePosLight.position.y - floorLight.position.y)/numberOfSmokes;
        for(int i = 0; i< numberOfSmokes; i++)
        {
            smokePos.y -= stepY;
            GameObject newSmoke = Instantiate(smoke, smokePos, transform.rotation);
            newSmoke.transform.parent = transform;
        }

        smokePos = firePosDark.position;
        stepY = Mathf.Abs(firePosDark.position.y - floorDark.position.y) / numberOfSmokes;
        for (int i = 0; i < numberOfSmokes; i++)
        {
            smokePos.y -= stepY;
            GameObject newSmoke = Instantiate(smoke, smokePos, transform.rotation);
            newSmoke.transform.parent = transform;
        }
    }
}
