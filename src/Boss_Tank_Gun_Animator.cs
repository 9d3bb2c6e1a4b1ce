using UnityEngine;

public class Boss_Tank_Gun_Animator : MonoBehaviour
{

    Animator gun;
    // Start is called before the first frame update
    void Start()
    {
        gun = GetComponent<Animator>();
    }

    /// <summary>
    /// Resets the Fire flag, called from outside this script.
    /// </summary>
    public void SetFireFalse() {
        gun.SetBool("Fire", false);
    }
}
