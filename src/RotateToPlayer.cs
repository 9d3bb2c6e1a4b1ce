using UnityEngine;

/// <summary>
/// Swaps between two sprites so the object faces the player along X.
/// </summary>
public class RotateToPlayer : MonoBehaviour
{
    float distance;
    bool showingLeft;
    public Sprite right;
    public Sprite left;
    public SpriteRenderer spRenderer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        distance = transform.position.x - Manager.player.transform.position.x;

        // At or left of the player's X uses the right sprite.
        if(distance <= 0)
        {
            // showingLeft starts false, so the right sprite is assumed at start and only changes
            // are written.
            if (showingLeft)
            {
                spRenderer.sprite = right;
                showingLeft = false;
            }
        }
        else
        {
            if (!showingLeft)
            {
                spRenderer.sprite = left;
                showingLeft = true;
            }
        }
    }
}
