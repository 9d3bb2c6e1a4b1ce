/*
 * Drives the forest level through simulated key, axis and mouse input and fixed frame steps, then
 * checks movement, weapons, pickups, damage, menus, signs and the camera. LevelTest holds the
 * shared steps: entering from the start screen, holding a key for a number of frames, polling a
 * condition frame by frame, and recording the angle of each new player bullet. Most tests enter
 * through StartLevel. Tests that must set Statisctic before the level reads it load Start and
 * click themselves. Many tests end by asserting that Host.errors is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The level's tests enter it as the game does: the start screen's Start button loads it.
public abstract class LevelTest : GameTest
{
    protected static Transform Hero
    {
        get { return Manager.player.transform; }
    }

    protected static PlayerShooter Shooter
    {
        get { return Manager.playerWeapon.playerShooter; }
    }

    /// <summary>
    /// Loads the start scene and clicks its Start button, then steps three frames so the level is
    /// running before a test reads Manager.player or the HUD.
    /// </summary>
    protected static void StartLevel()
    {
        Load("Start");
        Click("MainMenu/Start");
        Host.Step(3);
    }

    protected static void Hold(string key, int frames)
    {
        Input.SetKey(key, true);
        Host.Step(frames);
        Input.SetKey(key, false);
        // The frame after release lets the key-up take effect, so a Hold of 30 frames advances 31
        // in all and the next step starts with the key up.
        Host.Step();
    }

    // Runs frames until done() holds, at most frames of them.
    protected static bool Until(Func<bool> done, int frames = 300)
    {
        // The condition is checked before every step, so no frame runs if it already holds; the
        // last call reports success rather than a timeout after the limit.
        for (int i = 0; i < frames && !done(); i++)
            Host.Step();
        return done();
    }

    // Holds fire for the given frames; the z rotation of each new player bullet as it is fired.
    protected static List<float> Fire(int frames)
    {
        // Bullets already alive are recorded first, so only those spawned during this call are
        // counted.
        List<PlayerBullet> seen = new List<PlayerBullet>(Object.FindObjectsOfType<PlayerBullet>());
        List<float> angles = new List<float>();
        Input.SetKey("L", true);
        for (int i = 0; i < frames; i++)
        {
            Host.Step();
            // Each live bullet is counted once, on the first frame it is found, so its angle is
            // read at firing before it can turn; a bullet created and destroyed within one frame
            // is never seen.
            foreach (PlayerBullet bullet in Object.FindObjectsOfType<PlayerBullet>())
            {
                if (!seen.Contains(bullet))
                {
                    seen.Add(bullet);
                    // eulerAngles.z lies in 0 to 360, so an upward shot reads 90 and a leftward
                    // one 180.
                    angles.Add(bullet.transform.eulerAngles.z);
                }
            }
        }
        Input.SetKey("L", false);
        Host.Step();
        return angles;
    }
}

// The forest level, built by the example's scene builders and driven by frames.
public class LevelTests : LevelTest
{
    [Fact]
    public void PlayerRunsTurnsCrouchesAndJumpsWithTheBoundKeys()
    {
        StartLevel();
        Assert.Equal("Player", Manager.player.name);
        Hold("D", 30);
        Assert.InRange(Hero.position.x, 2.3f, 2.6f);
        // Rebinding Left to J makes movement follow the ControlManager binding; the J presses
        // below rely on this line.
        ControlManager.controlManager.Left = KeyCode.J;
        Hold("J", 6);
        Assert.InRange(Hero.position.x, 1.9f, 2.1f);
        // Facing left shows as localScale.x of -1, facing right as 1.
        Assert.Equal(-1f, Hero.localScale.x);
        // A positive Axis6 value moves the player right about as far as D does in six frames, and
        // turns him back to face right.
        Input.SetAxis("Axis6", 1f);
        Host.Step(6);
        Input.SetAxis("Axis6", 0f);
        Host.Step();
        Assert.InRange(Hero.position.x, 2.4f, 2.6f);
        Assert.Equal(1f, Hero.localScale.x);

        // The stop key holds the player in place but lets him turn.
        Input.SetKey("left ctrl", true);
        Hold("J", 10);
        Input.SetKey("left ctrl", false);
        Assert.InRange(Hero.position.x, 2.4f, 2.6f);
        Assert.Equal(-1f, Hero.localScale.x);

        // While S is held the shooter sits at sitPos; after release and a jump it is back at
        // normalPos.
        Input.SetKey("S", true);
        Host.Step(2);
        Assert.True(Manager.player.GetComponent<PlayerController>().isSitting);
        Assert.Equal(Shooter.sitPos, (Vector2)Shooter.transform.localPosition);
        Input.SetKey("S", false);
        Press("Space");
        Host.Step(6);
        Assert.True(Hero.position.y > 0.5f);
        Assert.Equal(Shooter.normalPos, (Vector2)Shooter.transform.localPosition);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WeaponsFireAtTheirRateWhereAimedAndShowOnTheHud()
    {
        StartLevel();
        // 120 held frames giving five to seven bullets means one shot about every 17 to 24 frames
        // for the starting weapon.
        Assert.InRange(Fire(120).Count, 5, 7);
        Input.SetKey("W", true);
        // One frame with W held turns the aim up before firing, so the first bullet reads 90,
        // compared to three decimal places.
        Host.Step();
        Assert.Equal(90f, Fire(25)[0], 3);
        Input.SetKey("W", false);
        // Two frames of A turn the player to face left, so the next shots leave at 180.
        Hold("A", 2);
        Assert.Equal(180f, Fire(25)[0], 3);

        // Debug key 6 picks the burst slot: one press of fire gives three shots.
        Press("6");
        Assert.Equal(3, Fire(50).Count);
        // The HUD name, the avatar sprite and the last one-shot sound must all carry the weapon's
        // name.
        Assert.Equal("Burst", TextOf("HUD/WeaponName"));
        Assert.Equal("Burst", GameObject.Find("HUD/WeaponAvatar").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("Burst", Shooter.GetComponent<AudioSource>().lastOneShot.name);
        Assert.Empty(Host.errors);
    }

    // A crate that breaks into the weapon box's explosion and always drops a pickup.
    static Misc Crate(Vector3 at, Vector2 size)
    {
        // Reads the level's WeaponBox, so it must be called while that box still exists; health 1
        // makes one hit enough.
        Misc misc = Scenes.Make("Crate", null, typeof(BoxCollider2D), typeof(Misc)).GetComponent<Misc>();
        misc.gameObject.layer = Scenes.MiscLayer;
        misc.transform.position = at;
        misc.GetComponent<BoxCollider2D>().size = size;
        misc.health = 1;
        misc.go = misc.hit = Object.FindObjectOfType<WeaponBox>().explosion;
        // The first entry of the weapon box's random weapon list becomes the crate's drop.
        misc.weapon = Object.FindObjectOfType<WeaponBox>().randomWeaponList[0];
        misc.dropWeapon = true;
        misc.chanceToDropWeaponEasy = 100;
        return misc;
    }

    [Fact]
    public void ShotsKillEnemiesAndBreakPropsThatDropWeapons()
    {
        StartLevel();
        GameObject prop = Crate(new Vector3(2f, 0f, 0f), new Vector2(1f, 1f)).gameObject;
        Manager.Spawn("Runner", new Vector3(5f, 0f, 0f), -1, false);
        // Keeping the reference lets the later Unity null check see the runner destroyed.
        GameObject runner = GameObject.Find("Runner(Clone)");

        Input.SetKey("L", true);
        // The first wait proves a bullet hit something; the second waits until both targets are
        // destroyed, each wait allowing up to 300 frames.
        Assert.True(Until(() => GameObject.Find("Impact(Clone)") != null));
        Assert.True(Until(() => runner == null && prop == null));
        Input.SetKey("L", false);
        Assert.NotNull(GameObject.Find("Pickup(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ACrateBreaksOnceAndAShotStoppedByAWallSparesTheCrateBehindIt()
    {
        StartLevel();
        Misc crate = Crate(new Vector3(3f, -3f, 0f), new Vector2(1f, 1f));
        Host.Step();
        // Two hits in one frame: exactly one PickUp afterwards shows the crate drops only once.
        crate.Damage(1);
        crate.Damage(1);
        Host.Step();
        Assert.Single(Object.FindObjectsOfType<PickUp>());

        // The shot meets the wall's face (x 4.05) on its third frame; the crate lies just behind.
        GameObject wall = Scenes.Make("Wall", null, typeof(BoxCollider2D));
        wall.layer = Scenes.GroundLayer;
        // Centre 4.15 and width 0.2 put the faces at 4.05 and 4.25; the small crate at 4.4 lies
        // 0.15 past the far face, at the same height as the shot.
        wall.transform.position = new Vector3(4.15f, 2f, 0f);
        wall.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 1f);
        Misc hidden = Crate(new Vector3(4.4f, 2f, 0f), new Vector2(0.1f, 0.1f));
        // A bullet of the held weapon, unrotated and so moving right, starts at x 3.
        Object.Instantiate(Shooter.weaponInHands.bullet, new Vector3(3f, 2f, 0f), Quaternion.identity);
        Host.Step(10);
        // Health still 1 after ten frames means the shot never reached the crate.
        Assert.Equal(1, hidden.health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ShotWeaponBoxDropsAPickupThatGivesItsWeapon()
    {
        StartLevel();
        // At x 13.5 the weapon box is in the line of fire.
        Hero.position = new Vector3(13.5f, 0f, 0f);
        GameObject box = GameObject.Find("WeaponBox");
        Input.SetKey("L", true);
        Assert.True(Until(() => box == null));
        Input.SetKey("L", false);
        PickUpUnit unit = Object.FindObjectOfType<PickUpUnit>();
        Assert.True(Until(() => unit.transform.position.y > 1f));
        // The slot is read before contact because the unit is destroyed when taken.
        int slot = unit.weaponNumber;

        Input.SetKey("D", true);
        Assert.True(Until(() => Shooter.currentWeapon == slot));
        Input.SetKey("D", false);
        Host.Step();
        // Uses Unity's == null check for destroyed objects; the C# reference itself is still set.
        Assert.True(unit == null);
        Assert.Equal(Manager.playerWeapon.weapons[slot].weaponName, TextOf("HUD/WeaponName"));
        Assert.Empty(Host.errors);
    }

    // An enemy shot flying left at the player from x.
    static void EnemyShot(float x, int damage)
    {
        // Rotation 180 about z sends the shot toward negative x. At speed 10 with a 2 s life it
        // covers at most 20 units. The mask holds only the player layer's bit.
        EnemyBulletThick shot = Scenes.Make("EnemyShot", null, typeof(EnemyBulletThick)).GetComponent<EnemyBulletThick>();
        shot.transform.position = new Vector3(x, 0f, 0f);
        shot.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
        shot.speed = 10f;
        shot.maxLifeTime = 2f;
        shot.damage = damage;
        shot.sizeOfRaycastingShape = new Vector2(0.2f, 0.2f);
        shot.layerMask = 1 << Scenes.PlayerLayer;
    }

    [Fact]
    public void TouchingWhatIsTaggedDamageToPlayerHurtsThePlayer()
    {
        StartLevel();
        GameObject laser = Scenes.Make("Laser", null, typeof(BoxCollider2D));
        laser.tag = "DamageToPlayer";
        laser.GetComponent<BoxCollider2D>().isTrigger = true;
        laser.transform.position = Hero.position;
        Host.Step(5);
        // Within five frames the trigger has taken the player's health to 0.
        Assert.Equal(0, Manager.player.GetComponent<Health>().health);
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "GameOver", 130));
    }

    [Fact]
    public void KilledPlayerLeavesACorpseThenGameOverEndsAtTheStart()
    {
        StartLevel();
        Health health = Manager.player.GetComponent<Health>();
        // Waiting for health 3 after a damage 2 shot implies the player starts this test with 5.
        EnemyShot(3f, 2);
        Assert.True(Until(() => health.health == 3));
        // Ten damage against the remaining 3 leaves health at 0, not below.
        EnemyShot(3f, 10);
        Assert.True(Until(() => Object.FindObjectOfType<CustomDeadPlayer>() != null));
        Assert.Equal(0, health.health);
        Assert.True(Object.FindObjectOfType<CustomDeadPlayer>().source.isPlaying);
        Assert.True(Camera.main.GetComponent<ChasePlayerCamera>().playerIsDead);
        Assert.Equal(1, Statisctic.livesLost);

        Assert.True(Until(() => SceneManager.GetActiveScene().name == "GameOver", 130));
        // The step after GameOver loads lets it select Continue as the default button.
        Host.Step();
        Assert.Equal("Continue", EventSystem.current.currentSelectedGameObject.name);
        // Weapon 3 at level 2 is set just before End so the checks below show End resets both, to
        // the stick at level 1.
        Statisctic.weapon = 3;
        Statisctic.weaponLevel = 2;
        Click("End");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        Assert.Equal((int)Statisctic.Weapon.DefaultStick, Statisctic.weapon);
        Assert.Equal(1, Statisctic.weaponLevel);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void PauseMenuStopsThePlayerUntilResumedAndExitsToStart()
    {
        StartLevel();
        Press("Escape");
        Assert.True(Manager.GetPauseState());
        Assert.Equal("Resume", EventSystem.current.currentSelectedGameObject.name);
        Hold("D", 20);
        // The player starts at x 0; twenty held frames while paused leave him there to three
        // places.
        Assert.Equal(0f, Hero.position.x, 3);
        Click("PauseMenu/Resume");
        Assert.False(Manager.GetPauseState());
        Assert.Null(GameObject.Find("PauseMenu"));

        // The pointer over Resume and the mouse button released resume as well.
        Press("Escape");
        // OnPointerEnter(null) marks Resume as under the pointer without a real event, then a
        // press and release of button 0 acts on it.
        GameObject.Find("PauseMenu/Resume").GetComponent<CustomButton>().OnPointerEnter(null);
        Input.SetMouseButton(0, true);
        Host.Step();
        Input.SetMouseButton(0, false);
        Host.Step();
        Assert.False(Manager.GetPauseState());
        Assert.Null(GameObject.Find("PauseMenu"));

        Press("Escape");
        Click("PauseMenu/Exit");
        Host.Step();
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        // Leaving through Exit leaves Time.timeScale at 1 in the start scene.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TouchedSignShowsItsMessageAndANotePausesUntilClosed()
    {
        StartLevel();
        Hold("A", 45);
        Assert.True(Until(() => TextOf("HUD/MessagePanel") == "Forest. Keep to the right."));
        Assert.False(Manager.GetPauseState());

        // Placed at 10.5 and walking right, the player reaches the note; GetPauseState itself
        // serves as the wait condition.
        Hero.position = new Vector3(10.5f, 0f, 0f);
        Input.SetKey("D", true);
        Assert.True(Until(Manager.GetPauseState));
        Input.SetKey("D", false);
        Assert.Equal("Day 12. The runners come from the east after dark.", TextOf("HUD/NotePanel"));
        Click("NotePanel/Close");
        Assert.False(Manager.GetPauseState());
        Assert.Null(GameObject.Find("NotePanel"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CameraFollowsThePlayerForwardOnly()
    {
        StartLevel();
        Transform camera = Camera.main.transform;
        Hold("D", 30);
        // Compared to one decimal place: after walking right the camera is level with the player.
        Assert.Equal(Hero.position.x, camera.position.x, 1);
        Assert.Equal(-10f, camera.position.z);
        // Walking back and jumping leave the camera where the first walk put it, between 2.3 and
        // 2.6 and at y 0, so it follows neither backward nor upward.
        Hold("A", 30);
        Press("Space");
        Host.Step(6);
        Assert.InRange(camera.position.x, 2.3f, 2.6f);
        Assert.Equal(0f, camera.position.y);
        Assert.Empty(Host.errors);
    }

    // The rules under those tests.

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        StartLevel();
        Rigidbody2D body = Manager.player.GetComponent<Rigidbody2D>();
        Press("Space");
        Host.Step(6);
        Press("Space");
        // Six frames after the first jump the player is airborne, and the second press adds no
        // upward speed, so velocity stays below 8.
        Assert.True(body.velocity.y < 8f);
        // Grounded with zero vertical velocity, a press gives more than 8 upward.
        Assert.True(Until(() => Manager.player.GetComponent<PlayerController>().groundDetector.isGrounded && body.velocity.y == 0f));
        Press("Space");
        Assert.True(body.velocity.y > 8f);
    }

    [Fact]
    public void CarriedWeaponComesBackAsItsOwnSlot()
    {
        Load("Start");
        // Set between loading Start and clicking, so the level picks up slot 1 as it starts.
        Statisctic.weapon = 1;
        Click("MainMenu/Start");
        Host.Step(3);
        Assert.Equal(1, Shooter.currentWeapon);
        Assert.Equal("Machinegun", TextOf("HUD/WeaponName"));
    }

    [Fact]
    public void SameWeaponUpgradesThenGivesATimedSuperModeAndAnotherResets()
    {
        StartLevel();
        // Key 2 selects slot 3; pressing it again raises the level to 2, a third time to 3, each
        // shown by its icon's alpha of 1.
        Press("2");
        Press("2");
        Assert.Equal(3, Shooter.currentWeapon);
        Assert.Equal(2, Shooter.weaponLevel);
        Assert.Equal(1f, GameObject.Find("WeaponLevel/Level2").GetComponent<UnityEngine.UI.Image>().color.a);
        Press("2");
        Assert.Equal(3, Shooter.currentWeapon);
        Assert.Equal(3, Shooter.weaponLevel);
        Assert.Equal(1f, GameObject.Find("WeaponLevel/Level3").GetComponent<UnityEngine.UI.Image>().color.a);
        Host.Step(600); // superModeLifeTimeMax: 10 s
        // When the timed mode ends the level falls back to 2, not 1, and the slot is kept.
        Assert.Equal(2, Shooter.weaponLevel);
        Assert.Equal(3, Shooter.currentWeapon);
        // Key 3 picks slot 2, a different weapon, which resets the level to 1 and hides the Level2
        // icon with alpha 0.
        Press("3");
        Assert.Equal(2, Shooter.currentWeapon);
        Assert.Equal(1, Shooter.weaponLevel);
        Assert.Equal(0f, GameObject.Find("WeaponLevel/Level2").GetComponent<UnityEngine.UI.Image>().color.a);
    }

    [Fact]
    public void PickupIsEatenOnceWhenTwoPlayerCollidersTouchIt()
    {
        StartLevel();
        // A second collider on a child of the player, so two player colliders overlap the pickup
        // at once.
        Scenes.Make("HitBox", Hero, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 2f);
        Object.Instantiate(Object.FindObjectOfType<WeaponBox>().randomWeaponList[1], new Vector3(2f, 0f, 0f), Quaternion.identity);
        // Eighty frames let the spawned pickup settle before the player walks into it.
        Host.Step(80);
        Input.SetKey("D", true);
        Assert.True(Until(() => Object.FindObjectOfType<PickUp>() == null, 60));
        // Level 1 shows the pickup applied once; a repeat of the same weapon raises the level, as
        // key 2 does above.
        Assert.Equal(1, Shooter.currentWeapon);
        Assert.Equal(1, Shooter.weaponLevel);
    }

    [Fact]
    public void HealthScalesWithDifficulty()
    {
        // Set before StartLevel so the level reads it when the player and weapon box are created.
        Manager.difficulty = 1;
        StartLevel();
        Assert.Equal(7, Manager.player.GetComponent<Health>().health);
        Assert.Equal(3, Object.FindObjectOfType<WeaponBox>().health.health);
    }

    [Fact]
    public void RetryReloadsTheLevelThatNullStatisticNamedWithALevelOneStick()
    {
        Load("Start");
        Statisctic.weapon = 3;
        Statisctic.weaponLevel = 2;
        Click("MainMenu/Start");
        Host.Step(3);
        Assert.Equal("Level_Forest", Manager.levelName);
        // The level starts with the weapon level carried in Statisctic.
        Assert.Equal(2, Shooter.weaponLevel);
        EnemyShot(3f, 10);
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "GameOver", 200));
        Click("Continue");
        Host.Step(3);
        Assert.Equal("Level_Forest", SceneManager.GetActiveScene().name);
        // Continue reloads the level with the stick at level 1, not the weapon carried in.
        Assert.Equal((int)Statisctic.Weapon.DefaultStick, Shooter.currentWeapon);
        Assert.Equal(1, Shooter.weaponLevel);
    }

    [Fact]
    public void SetPositionGlidesTheCameraThereAndItStays()
    {
        StartLevel();
        Transform camera = Camera.main.transform;
        Camera.main.GetComponent<ChasePlayerCamera>().SetPosition(new Vector3(6f, 0f, 0f), false, 20f);
        Host.Step(5);
        // After five frames the camera is partway, between 1 and 5. After 60 more it sits at 6,
        // and it stays there though the player has not moved.
        Assert.InRange(camera.position.x, 1f, 5f);
        Host.Step(60);
        Assert.Equal(6f, camera.position.x, 3);
        Assert.Equal(-10f, camera.position.z);
    }
}
