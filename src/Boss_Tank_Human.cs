/*
 * Start immediately makes the health mortal, clears the boss's startAnimation flag and deactivates
 * this object. HumanOut triggers the Hide animation and queues the dialog read from script.
 */
using UnityEngine;

public class Boss_Tank_Human : MonoBehaviour
{
    public Health health;
    public Animator anim;
    public AI_BOSS_TANK boss;
    public TextAsset script;
    // Start is called before the first frame update
    void Start()
    {
        StartBattle();
    }

    public void HumanOut() {
        anim.SetTrigger("Hide");
        Manager.actionQueue.LoadAction(Serializator.DeXml(script));
    }


    public void StartBattle()
    {
        health.immortal = false;
        boss.startAnimation = false;
        gameObject.SetActive(false);
    }

}
