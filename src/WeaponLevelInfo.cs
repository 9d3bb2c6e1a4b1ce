using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives weapon UI. SetWeaponLevel colours the level 2 and level 3 icons, and Update slides the
/// super weapon bar along x each frame, toward its shown or hidden position, depending on the
/// static movingOut flag.
/// </summary>
public class WeaponLevelInfo : MonoBehaviour
{
    public RectTransform superWeaponBar;

    public Image level2Image, level3Image, superWeaponImage;

    public Color normal, transparent;

    public Vector2 fullSuperPos, emptySuperPos;

    public float speedSuper;

    private Vector2 superBarPos;

    /// <summary>
    /// Static, so all instances share one flag and other code can set it without a reference to any
    /// instance.
    /// </summary>
    public static bool movingOut;

    private void MoveSuperBarToShow()
    {
        superBarPos = superWeaponBar.anchoredPosition;
        // Moves a fixed speedSuper per frame, not scaled by deltaTime, and clamps at
        // fullSuperPos.x so the bar stops there; y keeps its current anchored value.
        superBarPos.x += speedSuper;

        if (superBarPos.x > fullSuperPos.x)
        {
            superBarPos.x = fullSuperPos.x;
        }

        superWeaponBar.anchoredPosition = superBarPos;
    }

    private void MoveSuperBarToHide()
    {
        superBarPos = superWeaponBar.anchoredPosition;
        // Mirrors the show step in the other direction and clamps at emptySuperPos.x, so repeated
        // calls settle there.
        superBarPos.x -= speedSuper;

        if (superBarPos.x < emptySuperPos.x)
        {
            superBarPos.x = emptySuperPos.x;
        }

        superWeaponBar.anchoredPosition = superBarPos;
    }

    public void SetWeaponLevel(int _level)
    {
        switch (_level)
        {
            case 1:
                level2Image.color = transparent;
                level3Image.color = transparent;
                break;

            case 2:
                level2Image.color = normal;
                level3Image.color = transparent;
                break;

            case 3:
                level2Image.color = normal;
                level3Image.color = normal;
                break;

            // Any level outside 1 to 3, such as 0 or a negative value, looks the same as level 1.
            default:
                level2Image.color = transparent;
                level3Image.color = transparent;
                break;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (movingOut)
        {
            MoveSuperBarToShow();
        }
        else
        {
            MoveSuperBarToHide();
        }
	}
}
