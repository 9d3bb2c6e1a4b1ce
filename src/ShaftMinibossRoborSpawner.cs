/*
 * Acts as a door that opens through its Animator and can spawn an enemy at spawnPos. Spawn passes
 * the enemy dirX and the stop x, then parents it where ShaftMiniboss's hazard sweep looks.
 * ShaftMiniboss opens both doors when phase 3 starts, and the object destroys itself once no
 * camera renders it.
 */
using UnityEngine;

public class ShaftMinibossRoborSpawner : MonoBehaviour
{
    public Animator anim;
    public GameObject enemyPrefab;
    public GameObject destroyableParent;
    public Transform spawnPos;
    public Transform stopPos;
    public float dirX;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnBecameVisible()
    {
        this.enabled = true;
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    void Spawn()
    {
        GameObject enemy = Instantiate(enemyPrefab, spawnPos.position, Quaternion.identity);
        enemy.GetComponent<Shaft_Miniboss_Runner_To>().SetMeUp(dirX, stopPos.position.x);
        enemy.transform.parent = destroyableParent.transform;
    }

    public void OpenDoor()
    {
        anim.SetTrigger("Open");
    }

    // Update is called once per frame
    void Update()
    {
        if(Manager.GetPauseState())
        {

        }
    }
}
