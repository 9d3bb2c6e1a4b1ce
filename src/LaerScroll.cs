using UnityEngine;

/// <summary>
/// Scrolls the sprite's texture offset each frame at speed (Y) and speedX (X), in texture units per
/// second.
/// </summary>
public class LaerScroll : MonoBehaviour
{
    private Material _material;
    private float currentscroll;
    private float currentscrollX;
    public float speed;
    public float speedX;
    // Start is called before the first frame update
    void Start()
    {
        // Accessing .material creates a per-renderer instance, so scrolling doesn't affect other
        // sprites sharing it.
        _material = GetComponent<SpriteRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        currentscroll += speed * Time.deltaTime;
        currentscrollX += speedX * Time.deltaTime;

        _material.mainTextureOffset = new Vector2(currentscrollX, currentscroll);

        // Only the Y offset wraps back below 1, e.g. 1.02 becomes 0.02; X grows unbounded, and
        // negative speed is never wrapped.
        if (currentscroll >= 1)
        {
            currentscroll--;
        }
    }
}
