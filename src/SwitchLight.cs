/*
 * Flickers a group of train window lights by alternating lit and dark periods. Each period lasts a
 * random time between its min and max. On every change, each TrainWindowLightChild is told to
 * switch on or off.
 */
using UnityEngine;

public class SwitchLight : MonoBehaviour {

    public TrainWindowLightChild[] childs;
    public float minRandomTimeLighted;
    public float maxRandomTimeLighted;
    public float minRandomTimeDark;
    public float maxRandomTimeDark;
    float currentTimeLight;
    float currentTimeDark;
    float currentTimeLightMax;
    float currentTimeDarkMax;
    bool lighted;

	// Use this for initialization
	void Start () {
        // Starts in a lit period; the children are told to switch only when a period ends.
        lighted = true;
        currentTimeLightMax = Random.Range(minRandomTimeLighted, maxRandomTimeLighted);
	}
	
	public void SwitchLights(bool _isLightEnabled) {

        foreach(TrainWindowLightChild window in childs)
        {
            window.SwitchLight(_isLightEnabled);
        }
    }

    void Update()
    {
        if(lighted)
        {
            currentTimeLight += Time.deltaTime;
            if(currentTimeLight >= currentTimeLightMax)
            {
                lighted = false;
                currentTimeLight = 0;
                // The length of the next dark period is drawn when the lights go out, so each
                // cycle can differ.
                currentTimeDarkMax = Random.Range(minRandomTimeDark, maxRandomTimeDark);
                SwitchLights(false);
            }
        }
        else
        {
            currentTimeDark += Time.deltaTime;
            if (currentTimeDark >= currentTimeDarkMax)
            {
                lighted = true;
                currentTimeDark = 0;
                currentTimeLightMax = Random.Range(minRandomTimeLighted, maxRandomTimeLighted);
                SwitchLights(true);
            }
        }
    }
}
