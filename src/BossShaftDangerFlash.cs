/*
 * Fades three sprite layers in, pulses them, and fades them out as a danger warning. Play starts a
 * fade-in that raises each alpha at flashSpeed per second to its own cap of 1, 0.8 or 0.6. Once
 * all three reach their caps, the pulse state moves each alpha between minAlfa and 1. Stop hides
 * the stripes object and fades all layers to zero, while Restart clears the alphas at once.
 */
using UnityEngine;

public class BossShaftDangerFlash : MonoBehaviour
{
    public GameObject stripes;
    public SpriteRenderer spRen;
    public SpriteRenderer spRen1;
    public SpriteRenderer spRen2;
    public float flashSpeed;
    public float minAlfa;
    Color color;
    Color color1;
    Color color2;
    bool plus;
    bool plus1;
    bool plus2;
    bool play;
    bool stopping;
    bool starting;
    // Start is called before the first frame update
    void Start()
    {
        Restart();
    }

    public void Play() {
        // Ignored while pulsing or fading in, so repeated calls do not restart the fade-in; a call
        // during a fade-out snaps the alphas to zero and fades in again.
        if (play == true) return;
        if (starting) return;
        stripes.SetActive(true);
        color = new Color(1, 1, 1, 0);
        color1 = new Color(1, 1, 1, 0);
        color2 = new Color(1, 1, 1, 0);
        spRen.color = color;
        spRen1.color = color1;
        spRen2.color = color2;
        starting = true;
        play = false;
        stopping = false;
    }

    public void Stop() {
        stripes.SetActive(false);
        play = false;
        starting = false;
        // Update fades the layers out from whatever alpha they had when Stop was called.
        stopping = true;
    }

    void Starting() {
        // Layers with lower caps finish first and hold there until spRen reaches 1; with
        // flashSpeed 2 the whole fade-in takes 0.5 seconds.
        var done = LerpToStart(ref color, 100f/100);
        var done1 = LerpToStart(ref color1, 80f/100);
        var done2 = LerpToStart(ref color2, 60f / 100);

        if (done && done1 && done2) {
            stopping = false;
            starting = false;
            play = true;
        }

        spRen.color = color;
        spRen1.color = color1;
        spRen2.color = color2;
    }

    /// <summary>
    /// Adds flashSpeed per second to the alpha, clamps it at _stop and returns true once clamped.
    /// </summary>
    bool LerpToStart(ref Color _color, float _stop) {
        _color.a += flashSpeed * Time.deltaTime;
        if (_color.a >= _stop) {
            _color.a = _stop;
            return true;
        }
        return false;
    }

    public void Restart() {
        stripes.SetActive(false);
        color = new Color(1, 1, 1, 0);
        color1 = new Color(1, 1, 1, 0);
        color2 = new Color(1, 1, 1, 0);
        spRen.color = color;
        spRen1.color = color1;
        spRen2.color = color2;
        play = false;
        // starting is left unchanged, so a fade-in already running continues after Restart.
        stopping = false;
    }

    void Stopping() {
        var done = LerpToStop(ref color);
        var done1 = LerpToStop(ref color1);
        var done2 = LerpToStop(ref color2);

        if (done && done1 && done2)
        {
            stopping = false;
        }

        spRen.color = color;
        spRen1.color = color1;
        spRen2.color = color2;
    }
    
    bool LerpToStop(ref Color _color) {
        _color.a -= flashSpeed * Time.deltaTime;
        if (_color.a <= 0) {
            _color.a = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pulses the alpha up to 1 and down to minAlfa, flipping the direction flag at each end. The
    /// plus flags default to false and are not reset by Play or Restart, so the direction carries
    /// over between plays. Example: alpha 0.6, minAlfa 0.3 and flashSpeed 1 take 0.3 seconds to
    /// reach the bottom.
    /// </summary>
    void LerpColor(ref Color _color, ref bool _plus) {
        if (_plus)
        {
            _color.a += flashSpeed * Time.deltaTime;
            if (_color.a >= 1)
            {
                _color.a = 1;
                _plus = false;
            }
        }
        else
        {
            _color.a -= flashSpeed * Time.deltaTime;
            if (_color.a <= minAlfa)
            {
                _color.a = minAlfa;
                _plus = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (play) {
            LerpColor(ref color, ref plus);
            LerpColor(ref color1, ref plus1);
            LerpColor(ref color2, ref plus2);

            spRen.color = color;
            spRen1.color = color1;
            spRen2.color = color2;
        }

        if (stopping) {
            Stopping();
        }

        if (starting) {
            Starting();
        }
        
    }
}
