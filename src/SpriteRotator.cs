/*
 * Chooses one of sixteen directional sprites for an angle, each sprite covering a 22.5 degree band
 * centred on the angle in its field name.
 */
using UnityEngine;

public class SpriteRotator : MonoBehaviour {

    public SpriteRenderer spRenderer;

    public Sprite r_0;
    public Sprite r22_5;
    public Sprite r45;
    public Sprite r67_5;
    public Sprite r_90;
    public Sprite r112_5;
    public Sprite r135;
    public Sprite r157_5;
    public Sprite r_180;
    public Sprite r202_5;
    public Sprite r225;
    public Sprite r247_5;
    public Sprite r_270;
    public Sprite r292_5;
    public Sprite r315;
    public Sprite r337_5;

    // Use this for initialization
    void Start () {
		
	}
	
    /// <summary>
    /// Takes an angle in degrees, wraps it once into range and sets the matching sprite on
    /// spRenderer; angles near 0 and near 360 both map to r_0.
    /// </summary>
    public void RotateToPlayer(float _angle)
    {
        // Angles are wrapped into 0 to 360, so -90 picks the 270 sprite.
        if(_angle <0)
        {
            _angle += 360;
        }
        // Only one 360 is removed, so 400 becomes 40.
        if (_angle > 360)
        {
            _angle -= 360;
        }
        // Band edges lie halfway between neighbouring sprites: 40 falls in 33.75 to 56.25 and gets
        // r45, 100 gets r_90, and 350 is above 348.75 and gets r_0.
        if (_angle < 11.25)
        {
            spRenderer.sprite = r_0;
        }
        if (_angle > 11.25 && _angle < 33.75)
        {
            spRenderer.sprite = r22_5;
        }
        if (_angle > 33.75 && _angle < 56.25)
        {
            spRenderer.sprite = r45;
        }
        if (_angle > 56.25 && _angle < 78.75)
        {
            spRenderer.sprite = r67_5;
        }
        if (_angle > 78.75 && _angle < 101.25)
        {
            spRenderer.sprite = r_90;
        }
        if (_angle > 101.25 && _angle < 123.75)
        {
            spRenderer.sprite = r112_5;
        }
        if (_angle > 123.75 && _angle < 146.25)
        {
            spRenderer.sprite = r135;
        }
        if (_angle > 146.25 && _angle < 168.75)
        {
            spRenderer.sprite = r157_5;
        }
        if (_angle > 168.75 && _angle < 191.25)
        {
            spRenderer.sprite = r_180;
        }
        if (_angle > 191.25 && _angle < 213.75)
        {
            spRenderer.sprite = r202_5;
        }
        if (_angle > 213.75 && _angle < 236.25)
        {
            spRenderer.sprite = r225;
        }
        if (_angle > 236.25 && _angle < 258.75)
        {
            spRenderer.sprite = r247_5;
        }
        if (_angle > 258.75 && _angle < 281.25)
        {
            spRenderer.sprite = r_270;
        }
        if (_angle > 281.25 && _angle < 303.75)
        {
            spRenderer.sprite = r292_5;
        }
        if (_angle > 303.75 && _angle < 326.25)
        {
            spRenderer.sprite = r315;
        }
        if (_angle > 326.25  && _angle < 348.75)
        {
            spRenderer.sprite = r337_5;
        }
        if (_angle > 348.75)
        {
            spRenderer.sprite = r_0;
        }
    }
}
