using UnityEngine;
using UnityEngine.UI;

public class WeaponAvatar : MonoBehaviour
{
    public Image image;
	// Use this for initialization
	void Awake ()
    {
        // Registers itself globally so weapon pickups can reach it. Only the last one to wake is
        // kept.
        Manager.weaponAvatar = this;
	}

    /// <summary>
    /// Shows the new weapon at full opacity. Update then fades it out.
    /// </summary>
    public void ChangeAvatar(Sprite _image)
    {
        image.sprite = _image;
        image.color = new Color(1, 1, 1, 1);
    }

    // Update is called once per frame
    void Update ()
    {
        if (image.color.a > 0)
        {
            // Fades at 0.25 alpha per second, so it is gone about 4 s after a change.
            image.color = new Color(1, 1, 1, image.color.a - (0.25f * Time.deltaTime));
        }
	}
}
