using UnityEngine;

/// <summary>
/// Turns the weapon to the held direction keys and kicks it back after each shot. Facing left the
/// angle is negated, as PlayerShooter fires a left-facing shot at the pointer's angle + 180.
/// </summary>
public class LookAtArrows : MonoBehaviour
{
    public PlayerController playerController;
    public float recoilDistance;

    Vector3 startPos;
    float recoilTimeMax;
    float recoilTimeCurrent;

    void Start()
    {
        startPos = transform.localPosition;
    }

    public void SetRecoilOn()
    {
        recoilTimeCurrent = recoilTimeMax;
    }

    public void SetRecoilTimes(float _time)
    {
        recoilTimeMax = _time;
    }

    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        if (Manager.isPlayerLocked)
        {
            return;
        }

        bool sideways = ControlManager.controlManager.GetKeyRight() || ControlManager.controlManager.GetKeyLeft();
        float angle = 0;

        if (ControlManager.controlManager.GetKeyUp())
        {
            angle = sideways ? 45 : 90;
        }
        else if (ControlManager.controlManager.GetKeyDown() && !playerController.isSitting)
        {
            // Down alone on the ground is a crouch, which keeps the aim straight.
            angle = sideways ? -45 : -90;
        }

        transform.localRotation = Quaternion.Euler(0, 0, angle * playerController.transform.localScale.x);

        Vector3 pos = startPos;
        if (recoilTimeCurrent > 0)
        {
            recoilTimeCurrent -= Time.deltaTime;
            // Back along the aim: down and to the rear while aiming diagonally up.
            pos -= transform.localRotation * Vector3.right * recoilDistance;
        }
        transform.localPosition = pos;
    }
}
