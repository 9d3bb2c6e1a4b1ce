using UnityEngine;

public class Boss_Tank_Dialog : MonoBehaviour
{
    public float time;
    float timeCurrent;
    public TextAsset deathDialog;
    bool stop;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame

    void Update()
    {
        // Loads the death dialog once, time seconds after this object starts.
        if (stop) return;
        timeCurrent += Time.deltaTime;
        if (timeCurrent > time) {
            stop = true;
            Manager.actionQueue.LoadAction(Serializator.DeXml(deathDialog));
        }

    }
}
