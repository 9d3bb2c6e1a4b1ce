/*
 * Handles the player's firing. It tracks the weapon in hands, a weapon level from 1 to 3, a
 * fire-rate timer and an optional burst sequence, and it spawns bullet prefabs at the pointer.
 * ChangeWeapon handles weapon switches and pickups. Picking up a weapon whose name matches the one
 * in hands moves to that weapon's next-level entry at level 2. A further matching pickup starts a
 * timed super mode at level 3. Update counts super mode down and calls DowngradeWeapon, which
 * returns to the weapon stored in lastWeapon. Update also runs the shot timer, reads the fire key
 * and fires bursts one shot at a time, and ShowSuperBar mirrors the remaining super time into the
 * UI.
 */
using UnityEngine;

public class PlayerShooter : MonoBehaviour
{
    /// <summary>
    /// Seconds that the level-3 super mode lasts before Update calls DowngradeWeapon.
    /// </summary>
    public float superModeLifeTimeMax;
    public WeaponLevelInfo weaponLevelInfo;
    public SetText setTextToInfoWeapon;
    public AudioSource source;
    public Transform pointer;
    public Transform wholePlayer;
    /// <summary>
    /// Becomes true once the shot delay has elapsed; the next fire press consumes it.
    /// </summary>
    public bool canShoot;
    public bool burstIsActive;
    float currentShootDelay;
    float currentBurstDelay;
    float superModeLifeTimeCurrent;
    public PlayerController playerController;
    public Vector2 sitPos;
    public Vector2 normalPos;
    public Weapon weaponInHands;
    PlayerWeapon playerWeapon;
    int currentNumberOfShotsInBurst;
    /// <summary>
    /// Index of the weapon that super mode falls back to, stored on the first upgrade.
    /// </summary>
    int lastWeapon;

    public LookAtArrows lookAtArrows;

    Vector2 superBarPos;

    public int weaponLevel;
    public int currentWeapon;


    void Start()
    {
        weaponLevel = 1;

        source = transform.GetComponent<AudioSource>();

        // normalPos is the starting local position and sitPos is the same point 0.5 units lower;
        // for example, (0.2, 1.0) gives (0.2, 0.5).
        normalPos = transform.localPosition;
        sitPos = normalPos;
        sitPos.y -= 0.5f;

        // ChangeWeapon reads playerWeapon.weapons, so this lookup must come before the call below.
        playerWeapon = transform.GetComponent<PlayerWeapon>();




        // Runs the full switch to slot 4 first, which resets the timers. The weapon, its slot, the
        // avatar, the recoil and the level are then overwritten from Statisctic.
        ChangeWeapon((int)Statisctic.Weapon.DefaultStick);

        weaponInHands = playerWeapon.weapons[Statisctic.weapon];
        currentWeapon = lastWeapon = Statisctic.weapon;
        Manager.weaponAvatar.ChangeAvatar(weaponInHands.image);
        lookAtArrows.SetRecoilTimes(weaponInHands.shootingSpeed / 8);
        weaponLevel = Statisctic.weaponLevel;
        weaponLevelInfo.SetWeaponLevel(weaponLevel);

        setTextToInfoWeapon.SetNewText(weaponInHands.weaponName);
    }

    void Shoot()
    {
        if (source.isPlaying)
        {
            source.Stop();
        }

        source.PlayOneShot(weaponInHands.shootSound);

        lookAtArrows.SetRecoilOn();

        // A scale.x of -1 mirrors the player. Adding 180 degrees to the pointer's z angle turns
        // the bullet's right axis the other way; for example, a pointer at 30 degrees fires at
        // 210.
        if (wholePlayer.localScale.x == -1)
        {
            Quaternion newQuat = Quaternion.Euler(0, 0, pointer.rotation.eulerAngles.z + 180);
            Instantiate(weaponInHands.bullet, pointer.position, newQuat);
        }
        else
        {
            Instantiate(weaponInHands.bullet, pointer.position, pointer.rotation);
        }
    }

    /// <summary>
    /// One shot of a burst: the same spawn and recoil as Shoot but with no sound, because the
    /// burst's sound plays once when Update starts the burst.
    /// </summary>
    void ShootBurst()
    {
        if (wholePlayer.localScale.x == -1)
        {
            Quaternion newQuat = Quaternion.Euler(0, 0, pointer.rotation.eulerAngles.z + 180);
            Instantiate(weaponInHands.bullet, pointer.position, newQuat);
        }
        else
        {
            Instantiate(weaponInHands.bullet, pointer.position, pointer.rotation);
        }
        lookAtArrows.SetRecoilOn();
    }

    public void SetDefaultWeapon()
    {
        ChangeWeapon((int)Statisctic.Weapon.DefaultStick);
    }
    public void ChangeWeapon(int _number)
    {
        Manager.weaponAvatar.ChangeAvatar(playerWeapon.weapons[_number].image);

        // A pickup counts as the same weapon when its name matches the weapon in hands.
        if (playerWeapon.weapons[_number].weaponName == weaponInHands.weaponName)
        {
            if (weaponLevel == 1)
            {
                // On the first upgrade the next-level index is stored so that DowngradeWeapon can
                // return to it later.
                lastWeapon = weaponInHands.nextLevelOfWeapon;
            }
            weaponLevel++;

            // Past level 2 the weapon enters the timed super mode, level 3, and another pickup only
            // restarts the super timer. Both return early, so the weapon and shot timers stay as
            // they were.
            if (weaponLevel > 2)
            {
                superModeLifeTimeCurrent = 0;
                weaponLevel = 3;
                weaponLevelInfo.SetWeaponLevel(weaponLevel);
                return;
            }
            else
            {
                // A weapon with no next level (0 or less) stays at level 1, so a repeat pickup
                // only resets its shot state.
                if (weaponInHands.nextLevelOfWeapon > 0)
                {
                    _number = weaponInHands.nextLevelOfWeapon;
                }
                else
                {
                    weaponLevel = 1;
                }
            }
        }

        else
        {
            // A different weapon cancels super mode and any upgrade level.
            superModeLifeTimeCurrent = 0;
            weaponLevel = 1;
        }

        currentWeapon = _number;

        weaponLevelInfo.SetWeaponLevel(weaponLevel);

        weaponInHands = playerWeapon.weapons[_number];

        setTextToInfoWeapon.SetNewText(weaponInHands.weaponName);

        // Shot and burst state start fresh, so the new weapon does not continue a burst that was
        // running; canShoot is left as it was.
        currentShootDelay = 0;
        burstIsActive = false;
        currentNumberOfShotsInBurst = 0;
        currentBurstDelay = 0;

        // Recoil time is an eighth of the shot interval; for example, 0.4 s between shots gives
        // 0.05 s of recoil.
        lookAtArrows.SetRecoilTimes(playerWeapon.weapons[_number].shootingSpeed / 8);
    }

    /// <summary>
    /// Ends super mode by returning to level 2 with the stored weapon, and clears the timer for the
    /// next super mode.
    /// </summary>
    void DowngradeWeapon()
    {
        superModeLifeTimeCurrent = 0;
        weaponLevel = 2;

        weaponLevelInfo.SetWeaponLevel(weaponLevel);


        weaponInHands = playerWeapon.weapons[lastWeapon];

        currentWeapon = lastWeapon;
    }

    void ShowSuperBar()
    {
        // The fill counts down from 1 to 0 as super time runs out; for example, 3 s used of 10
        // gives 0.7. Below level 3 the bar is empty.
        float fill = superModeLifeTimeCurrent / superModeLifeTimeMax;
        fill = 1 - fill;
        if (weaponLevel < 3)
        {
            fill = 0;
            WeaponLevelInfo.movingOut = false;
        }
        else
        {
            WeaponLevelInfo.movingOut = true;
        }
        weaponLevelInfo.superWeaponImage.fillAmount = fill;
    }


    void Update()
    {
        // While the game is paused or the player is locked nothing below runs, so super time and
        // the shot delay freeze too.
        if (Manager.GetPauseState())
        {
            return;
        }

        if (Manager.isPlayerLocked)
        {
            return;
        }

        if (weaponLevel >= 3)
        {
            superModeLifeTimeCurrent += Time.deltaTime;

            if (superModeLifeTimeCurrent >= superModeLifeTimeMax)
            {
                DowngradeWeapon();
            }
        }

        ShowSuperBar();

        if (!canShoot)
        {
            if (!burstIsActive)
            {
                // The delay builds only while no burst is running, so the next shot's wait starts
                // after the burst ends.
                currentShootDelay += Time.deltaTime;
                if (currentShootDelay > weaponInHands.shootingSpeed)
                {

                    // Subtracting instead of zeroing keeps the fire rate steady: with a 0.25 s
                    // interval and 0.26 s accumulated, 0.01 s carries into the next wait.
                    currentShootDelay -= weaponInHands.shootingSpeed;
                    if (currentShootDelay < 0) //if delta time is too big
                    {
                        currentShootDelay = 0;
                    }
                    canShoot = true;

                }
            }
        }
        else
        {
            if (ControlManager.controlManager.GetKeyFire())
            {
                if (canShoot)
                {
                    // A burst weapon plays its sound once here; its bullets come from the burst
                    // block below, one per birstDelay.
                    if (weaponInHands.burst)
                    {
                        if (source.isPlaying)
                        {
                            source.Stop();
                        }

                        source.PlayOneShot(weaponInHands.shootSound);
                        burstIsActive = true;
                        currentNumberOfShotsInBurst = 0;
                    }
                    else
                    {
                        Shoot();
                    }

                    canShoot = false;

                }
            }
        }

        if (burstIsActive)
        {
            currentBurstDelay += Time.deltaTime;
            // With numberOfShotsInBurst 3 and birstDelay 0.1, shots fire after roughly 0.1, 0.2
            // and 0.3 s, and then the shot delay starts counting again.
            if (currentBurstDelay > weaponInHands.birstDelay)
            {
                ShootBurst();
                currentBurstDelay = 0;
                currentNumberOfShotsInBurst++;
                if (currentNumberOfShotsInBurst >= weaponInHands.numberOfShotsInBurst)
                {
                    currentNumberOfShotsInBurst = 0;
                    burstIsActive = false;
                }
            }
        }
    }
}
