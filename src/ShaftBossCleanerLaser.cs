/*
 * Shows or hides a damage object through ShowDamage and HideDamage.
 */
using UnityEngine;

public class ShaftBossCleanerLaser : MonoBehaviour
{
    public GameObject damageGO;

    void Start()
    {
        
    }

    public void ShowDamage()
    {
        damageGO.SetActive(true);
    }

    public void HideDamage()
    {
        damageGO.SetActive(false);
    }


}
