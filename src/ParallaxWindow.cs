using UnityEngine;

[ExecuteInEditMode]
public class ParallaxWindow : MonoBehaviour
{

    //ширина объекта на котором размещён спрайт
    public float windowWidth;
    //множитель перемещения по сравнению с вычисленным
    public float speedMultiplier;


    private Vector2 pos;
    private Vector2 startPos;


    public float snapValue = 0.0625f;
    /// <summary>
    /// Snaps x and y to multiples of snapValue and keeps z. With 0.0625, 1.03 becomes 1.0.
    /// </summary>
    private Vector3 RoundTransform(Vector3 v, float snapValue)
    {
        return new Vector3(
                     snapValue * Mathf.Round((v.x / snapValue)),
                     snapValue * Mathf.Round((v.y / snapValue)),
                     v.z
                );
    }

    //ширина текстуры
    public float textureSizeX;
    //высчитывание скорости смещения по иксу
    private float speed;
    private float deltaX;

    private Transform parallax;
    // Use this for initialization
    void Start()
    {
        // Requires a first child; that child is the layer being moved.
        parallax = transform.GetChild(0).transform;
        startPos = parallax.position;

        // Half the visible width in world units: size 5 at 16:9 gives about 8.89.
        float cameraHalfWidth = Camera.main.orthographicSize * Screen.width / Screen.height;
        // With speed 1 the layer stays at its start; any other value shifts it by (speed - 1)
        // times the camera's distance from the start.
        speed = (textureSizeX + cameraHalfWidth * 2) / (windowWidth + cameraHalfWidth*2);
    }

    // Update is called once per frame
    void Update()
    {

        deltaX = startPos.x - Camera.main.transform.position.x;
        // Only x follows the camera; y stays at the start height.
        pos = new Vector2(startPos.x + deltaX * (speed - 1)*speedMultiplier, startPos.y );

        parallax.position = pos;
    }
}
