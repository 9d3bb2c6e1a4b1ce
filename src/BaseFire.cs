/*
 * Keeps go1 and go2 hidden until this object's renderer first becomes visible, then shows them.
 * After having been seen, it destroys itself once it goes out of view.
 */
using UnityEngine;

public class BaseFire : MonoBehaviour
{
    public GameObject go1;
    public GameObject go2;

    private bool becameVisible;
    void Start()
    {
        go1.SetActive(false);
        go2.SetActive(false);
    }

    void OnBecameVisible()
    {
        becameVisible = true;

        go1.SetActive(true);
        go2.SetActive(true);
    }

    void OnBecameInvisible()
    {
        if (becameVisible)
        {
            Destroy(gameObject);
        }
    }
}
