/*
 * Checks three bosses and three forest heavies by driving each one frame by frame through its
 * fight. Each test builds a small scene inside Host.Build and sets every field a scene file would
 * set, then steps frames and checks positions, animator flags, object counts and health. Make,
 * Point, HitBox, EnemyBullet and ShrapnelShell build the parts and prefabs the scenes share, and
 * Shoot fires a player bullet that only hits BossLayer. Most waits go through StepUntil, so a test
 * waits for a state and not for a fixed number of frames. Where an animation event would call a
 * method, the test calls it with SendMessage before stepping on. Each test ends by asserting that
 * Host recorded no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The tank boss, boss 1, the forest heavies and the base walker boss, each fought in a
// small scene built as its scene file would build it. The bosses' hit boxes are on BossLayer, the
// layer the player's bullets hit; the enemies' bullets hit layer 0, the player's.
public class LevelBossTests : GameTest
{
    /// <summary>
    /// Boss hit boxes, the tank's laser and boss 1's shells go on this layer. Shoot builds its mask
    /// as 1 &lt;&lt; BossLayer, so player bullets test only this layer, while enemy bullets use
    /// mask 1, which is layer 0.
    /// </summary>
    const int BossLayer = Scenes.EnemyLayer;

    /// <summary>
    /// Holds the player's Health for the running test and is set inside each Host.Build. Tests read
    /// its health to count hits; for example, a default player at the origin drops from 100 to 90
    /// after one 10-damage bullet.
    /// </summary>
    Health player;

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        return Scenes.Make(name, parent, components);
    }

    /// <summary>
    /// Creates an empty child used as an anchor for a muzzle, spawn point or shrapnel point. The
    /// position is local, so the anchor moves with its parent; for example, PointerGun at (-2, 0.5)
    /// on a tank at (20, 0) starts at world (18, 0.5).
    /// </summary>
    static Transform Point(string name, Transform parent, float x, float y)
    {
        Transform point = Make(name, parent).transform;
        point.localPosition = new Vector3(x, y, 0f);
        return point;
    }

    /// <summary>
    /// Creates a static collider with no parent and no Rigidbody2D, so its position is in world
    /// space. Its top edge sits half the height above y; for example, the floor at y -1 with height
    /// 1 has its top at -0.5.
    /// </summary>
    static GameObject Solid(string name, float x, float y, float width, float height)
    {
        GameObject solid = Make(name, null, typeof(BoxCollider2D));
        solid.transform.position = new Vector3(x, y, 0f);
        solid.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        return solid;
    }

    // The part of a boss that the player's bullets hit.
    static BoxCollider2D HitBox(Transform parent, Health health, float width, float height)
    {
        // The HealthChild points at the boss's own Health, so hits on this child are read from
        // that one Health. The Enemy tag and BossLayer set here match what the player's bullets
        // test for.
        GameObject box = Make("HitBox", parent, typeof(BoxCollider2D), typeof(HealthChild));
        box.tag = "Enemy";
        box.layer = BossLayer;
        box.GetComponent<HealthChild>().health = health;
        box.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box.GetComponent<BoxCollider2D>();
    }

    // Death by EnemyHealth, its lists empty as the inspector leaves them: the wreck left in its
    // place, if any, and the enemy removed.
    static void Wreck(GameObject enemy, string wreck)
    {
        EnemyHealth death = enemy.AddComponent<EnemyHealth>();
        death.notDestroyingObject = new GameObject[0];
        death.listOfTagsToChangeAfterDeath = new List<Transform>();
        death.destroyWithoutCorpses = true;
        // A null wreck name, as used for boss 1's boxes, leaves corpses unset. Otherwise the wreck
        // becomes a prefab, and the tests count its clones by the name "<wreck>(Clone)".
        if (wreck != null)
            death.corpses = Host.MakePrefab(Make(wreck, null));
    }

    static ChasePlayerCamera ChaseCamera()
    {
        // The camera follows the player with its x held by xFreeze. The death checks for the tank,
        // the RSZO, the tiger and the cornet expect xFreeze to turn false while yFreeze is true.
        ChasePlayerCamera chase = Camera.main.gameObject.AddComponent<ChasePlayerCamera>();
        chase.target = Manager.player.transform;
        chase.smooth = 10f;
        chase.xFreeze = true;
        return chase;
    }

    static AudioClip Clip(string name)
    {
        // Makes 44100 samples at 44100 Hz on one channel, which is a one-second clip. The name
        // lets the tests tell the level music from the boss music through clip.name.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static MusicController Music()
    {
        // The source starts on the clip named Level. The tank and walker tests wait for the name
        // to become Boss and then watch the source's volume fall when the boss dies.
        MusicController music = Make("Music", null, typeof(AudioSource), typeof(MusicController)).GetComponent<MusicController>();
        music.source = music.GetComponent<AudioSource>();
        music.source.clip = Clip("Level");
        music.bossMusic = Clip("Boss");
        music.rollOffSpeed = 1f;
        return music;
    }

    static GameObject EnemyBullet(bool aimed)
    {
        // Each call makes a separate prefab. The aimed flag sets selfGuidedAtSpawn, which the
        // tank's phase 0 and the walker's tail shots use; the shrapnel and fan bullets are made
        // unaimed. Damage 10 is the unit every health check in this file counts in.
        EnemyBulletThick bullet = Make("EnemyBullet", null, typeof(EnemyBulletThick)).GetComponent<EnemyBulletThick>();
        bullet.speed = 20f;
        bullet.maxLifeTime = 3f;
        bullet.damage = 10;
        bullet.layerMask = 1;
        bullet.selfGuidedAtSpawn = aimed;
        bullet.sizeOfRaycastingShape = new Vector2(0.2f, 0.2f);
        return Host.MakePrefab(bullet.gameObject);
    }

    // A thrown shell that bursts into a fan of shrapnel.
    static GameObject ShrapnelShell()
    {
        // Used by the tank's phase 3 and by the cornet. The tests count the shells as
        // DetonatinBullet and the bullets of their bursts as EnemyBulletThick.
        GameObject shell = Make("Shell", null, typeof(Rigidbody2D), typeof(DetonatinBullet));
        shell.GetComponent<DetonatinBullet>().bulletPrefab = EnemyBullet(false);
        return Host.MakePrefab(shell);
    }

    static TextAsset Dialogue(string avatar, string message)
    {
        // Builds the XML for an ActionCollection holding one DialogueAction with pause set to
        // true. The avatar name and message go in as plain text; for example,
        // Dialogue("Commander", "Tank ahead!") produces the line the tank test reads from the
        // window's text.
        return new TextAsset("<ActionCollection xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Actions>"
            + "<Action xsi:type=\"DialogueAction\" name=\"" + avatar + "\"><message>" + message + "</message><pause>true</pause></Action>"
            + "</Actions></ActionCollection>");
    }

    static void MakeDialogueWindow()
    {
        // Creates the ControlManager, ActionQueue and DialogueWindow that a dialogue line needs.
        // The only avatar sprite is named Commander, which is the name every Dialogue call in this
        // file passes.
        Make("ControlManager", null, typeof(ControlManager));
        Make("ActionQueue", null, typeof(ActionQueue));
        DialogueWindow window = Make("DialogueWindow", null, typeof(DialogueWindow)).GetComponent<DialogueWindow>();
        window.avatarImage = Make("Avatar", window.transform, typeof(Image)).GetComponent<Image>();
        window.dialogueText = Make("Text", window.transform, typeof(Text)).GetComponent<Text>();
        window.avatars = new[] { new Sprite("Commander", 1f, 1f) };
    }

    // A bullet of the player's flying right from `from`.
    static void Shoot(Vector3 from)
    {
        // Damage 10 per bullet sets the shot counts below: four bullets for the tank's 40 health,
        // five for each half of boss 1's 100, and three each for the 30-health RSZO, cornet and
        // walker.
        GameObject go = new GameObject("PlayerBullet");
        go.transform.position = from;
        PlayerBullet bullet = go.AddComponent<PlayerBullet>();
        bullet.speed = 30f;
        bullet.maxLifeTime = 2f;
        bullet.damage = 10;
        bullet.layerMask = 1 << BossLayer;
        bullet.sizeOfRaycastingShape = new Vector2(0.2f, 0.2f);
    }

    static int Count(string name)
    {
        // Matches the exact name and counts only objects active in the hierarchy, so clones are
        // matched as "Name(Clone)" and deactivated objects are left out.
        return Host.SceneObjects().Count(go => go.name == name && go.activeInHierarchy);
    }

    static int Count<T>() where T : Object
    {
        // FindObjectsOfType returns only active objects, so destroyed instances and inactive ones
        // drop out of the count.
        return Object.FindObjectsOfType<T>().Length;
    }

    // Runs frames until the condition holds; false if it does not within max frames.
    static bool StepUntil(Func<bool> done, int max = 900)
    {
        // The condition is checked before every step and once more after the loop, so a condition
        // that is already true returns without stepping. A lambda with side effects, such as the
        // walker's FullStop messages, runs on every check. After max frames the method returns
        // false, and the Assert.True around the call fails.
        for (int i = 0; i < max && !done(); i++)
            Host.Step();
        return done();
    }

    // ---- the tank boss ----

    AI_BOSS_TANK tank;
    /// <summary>
    /// These four fields are set by BuildTank and read by both tank tests.
    /// </summary>
    MusicController music;
    GameObject runner;
    BOSS_TANK_LaserBeam skyLaser;

    // The tank arena: the player, a runner on screen, the dialogue window, the tank waiting at its
    // cover position and the boss trigger that brings it in.
    void BuildTank()
    {
        // Every test in this file sets difficulty 2 before building its scene.
        Manager.difficulty = 2;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            ChasePlayerCamera chase = ChaseCamera();
            // The camera's FindAllVisibleEnemies looks through layer 0. The runner is made below
            // on that layer, tagged Enemy, at (3, 3), and the tank test expects it to be destroyed
            // when the tank dies.
            chase.gameObject.AddComponent<FindAllVisibleEnemies>().layerMask = 1;
            runner = Make("Runner", null, typeof(BoxCollider2D), typeof(Health));
            runner.tag = "Enemy";
            runner.transform.position = new Vector3(3f, 3f, 0f);
            runner.GetComponent<Health>().health = 10;
            MakeDialogueWindow();
            music = Music();

            // Made before the tank, so that it has its emitters when the tank first sets them.
            BOSS_TANK_smoke smoke = Make("TankSmoke", null, typeof(BOSS_TANK_smoke)).GetComponent<BOSS_TANK_smoke>();
            smoke.part0 = Make("Smoke0", smoke.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            smoke.part1 = Make("Smoke1", smoke.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            smoke.emissionHightRate = 30f;
            smoke.emissionLowRate = 5f;

            GameObject root = Make("Tank", null, typeof(Health), typeof(AI_BOSS_TANK), typeof(AudioSource));
            // The tank starts at x 20, the cover position set below, to the right of the player at
            // the origin.
            root.transform.position = new Vector3(20f, 0f, 0f);
            Health health = root.GetComponent<Health>();
            // Health 40 takes four player bullets. The tank is immortal until its drive-in ends,
            // and the test reads immortal as false once the tank stands at x 10.
            health.health = health.healthMax = 40;
            health.immortal = true;
            HitBox(root.transform, health, 4f, 2f);
            tank = root.GetComponent<AI_BOSS_TANK>();
            tank.health = health;
            // These are the five stops from right to left: cover 20, cover mid 16, fire mid 14,
            // fire 10 and the farthest forward point 6. TankTracksRunTheWayTheTankDrives lists the
            // same values, and the first test expects the laser at 14, the fire position at 10 and
            // phase 5's end at 6.
            tank.coverPositionX = 20f;
            tank.coverMidPos = 16f;
            tank.fireMidPos = 14f;
            tank.firePositionX = 10f;
            tank.maxPosX = 6f;
            tank.speedForward = tank.speedBackward = 20f;
            // With startAnimation true the tank drives in from cover first. The first test waits
            // for startAnimation to turn false before it checks x 10 and immortal false.
            tank.startAnimation = tank.startDelay = true;
            tank.startAnimDelayMax = 0.1f;
            tank.delayAfterPhase0 = 0.5f;
            tank.delayAfterPhase11 = tank.delayAfterPhase3 = tank.delayAfterPhase4 = 0.2f;
            tank.phase0ShootDelayMax = 0.2f;
            // Phase 0 fires two shots, and the test reads 80 player health when the laser comes
            // on.
            tank.phase0NumberOfShotsMax = 2;
            tank.phase11TimeMax = 1;
            tank.phase3ShootDelayMax = 0.2f;
            // There is one shot per phase 3 round and four shrapnel pointers below. The test
            // counts four shells after phase 3 begins.
            tank.phase3NumberOfShotsMax = 1;
            tank.speedOfShrapnel = 10f;
            tank.animLeftTrack = Make("LeftTrack", root.transform, typeof(Animator)).GetComponent<Animator>();
            tank.animRightTrack = Make("RightTrack", root.transform, typeof(Animator)).GetComponent<Animator>();
            BossTankBodyAnim body = Make("Body", root.transform, typeof(Animator), typeof(BossTankBodyAnim)).GetComponent<BossTankBodyAnim>();
            // The body animator is given the left track's animator as its track.
            body.animTrack = tank.animLeftTrack;
            body.animBody = body.GetComponent<Animator>();
            // The gun also carries Boss_Tank_Gun_Animator, which receives the SetFireFalse message
            // the test sends.
            tank.gun = Make("Gun", root.transform, typeof(Animator), typeof(Boss_Tank_Gun_Animator)).GetComponent<Animator>();
            // All pointer offsets are local. The gun and core pointers sit on the tank's left
            // side, toward the player, and the four shrapnel points are spaced 0.5 apart at height
            // 1.
            tank.pointerGun = Point("PointerGun", root.transform, -2f, 0.5f);
            tank.pointerCore = Point("PointerCore", root.transform, -1.5f, 0f);
            tank.pointerShrapnel0 = Point("Shrapnel0", root.transform, -1f, 1f);
            tank.pointerShrapnel1 = Point("Shrapnel1", root.transform, -0.5f, 1f);
            tank.pointerShrapnel2 = Point("Shrapnel2", root.transform, 0f, 1f);
            tank.pointerShrapnel3 = Point("Shrapnel3", root.transform, 0.5f, 1f);
            // Both phase 0 barrels share one aimed bullet prefab.
            tank.phase0Bullet0 = tank.phase0Bullet1 = EnemyBullet(true);
            tank.phase3BulletPrefab = ShrapnelShell();
            tank.smokeParticles = smoke;
            tank.audioTrucks = Make("TracksSound", root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            // The gun sound uses the root's AudioSource, while the tracks get their own source on
            // a child.
            tank.audioGun = root.GetComponent<AudioSource>();
            tank.soundBlaster = Clip("Blaster");
            tank.musicController = music;
            tank.findAllVisibleEnemies = chase.GetComponent<FindAllVisibleEnemies>();
            tank.layerMask = 1;
            tank.laserParticleSystem = Make("LaserParticles", root.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            tank.startLaserParticleSystem = Make("LaserCharge", root.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

            // From the laser position the laser reaches over the player.
            tank.laser = Make("Laser", root.transform, typeof(BoxCollider2D), typeof(BOSS_TANK_Laser_Killer));
            // At local x -8, the laser's 14-wide box reaches 7 units to either side of its centre.
            // With the tank at 14 the centre is at x 6, so the laser spans -1 to 13 and covers the
            // player at 0.
            tank.laser.transform.localPosition = new Vector3(-8f, 0f, 0f);
            tank.laser.layer = BossLayer;
            tank.laser.GetComponent<BoxCollider2D>().isTrigger = true;
            tank.laser.GetComponent<BoxCollider2D>().size = new Vector2(14f, 1f);
            // The laser starts inactive, and the first test waits on laser.activeSelf to catch
            // phase 11.
            tank.laser.SetActive(false);
            tank.laserSmall = Make("LaserSmall", root.transform);
            tank.laserSmall.SetActive(false);

            Boss_Tank_Human human = Make("Human", root.transform, typeof(Animator), typeof(Boss_Tank_Human)).GetComponent<Boss_Tank_Human>();
            human.health = health;
            human.anim = human.GetComponent<Animator>();
            human.boss = tank;
            human.script = Dialogue("Commander", "Tank ahead!");
            // Boss_Tank_Human starts inactive, and the test finds it hidden again by the time the
            // tank stands at the fire position.
            human.gameObject.SetActive(false);
            tank.human = human.gameObject;

            Boss_Tank_Dialog dialog = Make("BossDefeated", null, typeof(Boss_Tank_Dialog)).GetComponent<Boss_Tank_Dialog>();
            dialog.time = 0.5f;
            dialog.deathDialog = Dialogue("Commander", "The tank is down.");
            // The defeat dialogue object starts inactive. The test expects it active right after
            // the tank dies, and expects its line in the window about half a second (time 0.5)
            // later.
            dialog.gameObject.SetActive(false);
            tank.bossDefeatTrigger = dialog.gameObject;

            skyLaser = Make("SkyLaser", root.transform, typeof(ParticleSystem), typeof(BOSS_TANK_LaserBeam)).GetComponent<BOSS_TANK_LaserBeam>();
            skyLaser.partSys = skyLaser.GetComponent<ParticleSystem>();
            skyLaser.pointer = Make("Pointer", skyLaser.transform).transform;
            skyLaser.spRenderer = Make("Beam", skyLaser.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // activeTimeMax 0.25 is how long the beam stays on after SetLaserActive. The test
            // steps 16 frames and then expects the beam to be off.
            skyLaser.activeTimeMax = 0.25f;

            BossTrigger trigger = Make("BossTrigger", null, typeof(AudioSource), typeof(BossTrigger)).GetComponent<BossTrigger>();
            trigger.source = trigger.GetComponent<AudioSource>();
            trigger.source.clip = Clip("Rumble");
            // The tank root is the trigger's target. After the first frame the test finds the tank
            // inactive and waits for the trigger to bring it back with the boss music.
            trigger.triggerGO = root;
            trigger.music = music;
            trigger.delayBeforeStartMax = 0.1f;
            trigger.lifeTimeMax = 0.3f;
            trigger.oneshakeTimeMax = 0.05f;
            trigger.range = 0.3f;
        });
    }

    [Fact]
    public void TankBossDrivesInFightsThroughItsPhasesAndDies()
    {
        BuildTank();
        // Body is the child named at creation in BuildTank. Its Move flag shows whether the tank
        // is driving.
        Animator body = tank.transform.Find("Body").GetComponent<Animator>();
        Host.Step();
        // Hidden at its cover until the boss trigger has shaken the camera and started the boss music.
        Assert.False(tank.gameObject.activeSelf);
        Assert.True(StepUntil(() => tank.gameObject.activeSelf));
        Assert.Equal("Boss", music.source.clip.name);
        Host.Step(5);
        Assert.Equal(1f, music.source.volume); // the level music's fade ends with it
        Assert.True(body.GetBool("Move"));

        // At the fire position the human shows and, in his Start, hides again and opens the fight.
        Assert.True(StepUntil(() => !tank.startAnimation));
        // Equal on exactly 10 expects the drive to end on firePositionX and not pass it.
        Assert.Equal(10f, tank.transform.position.x);
        Assert.False(tank.human.activeSelf);
        Assert.False(tank.health.immortal);
        // Hidden at once, his hide animation never calls HumanOut; called here, it plays the hide
        // and queues his line, which holds the fight until the player closes it.
        Boss_Tank_Human human = tank.human.GetComponent<Boss_Tank_Human>();
        human.HumanOut();
        Assert.True(human.anim.GetBool("Hide"));
        // Forty frames let the queued line reach the window, and the test expects no enemy bullets
        // while the line stands.
        Host.Step(40);
        Assert.Equal("Tank ahead!", Manager.dialogueWindow.dialogueText.text);
        Assert.Equal(0, Count<EnemyBulletThick>());
        Press("Space");
        Assert.False(Manager.dialogueWindow.gameObject.activeSelf);

        // Phase 0: blaster shots at the player from the gun and the core.
        Assert.True(StepUntil(() => tank.phaseCountAll == 1));
        Assert.True(tank.gun.GetBool("Fire"));
        // SetFireFalse is sent straight to the gun's object, and the test expects it to clear the
        // Fire flag.
        tank.gun.SendMessage("SetFireFalse");
        Assert.False(tank.gun.GetBool("Fire"));
        // Phases 1 and 11: back to cover, forward to the laser position; the laser burns the player.
        Assert.True(StepUntil(() => tank.laser.activeSelf));
        Assert.Equal(14f, tank.transform.position.x);
        Assert.Equal(80, player.health);
        // Two more frames inside the laser take the player's remaining 80 health to 0.
        Host.Step(2);
        Assert.Equal(0, player.health);
        // The sky laser's animation shows its pointer, then fires the beam for its time.
        skyLaser.SendMessage("SetPointerActive");
        Assert.True(skyLaser.pointer.gameObject.activeSelf);
        skyLaser.SendMessage("SetLaserActive");
        Assert.False(skyLaser.pointer.gameObject.activeSelf);
        Assert.True(skyLaser.spRenderer.gameObject.activeSelf);
        Host.Step(16);
        Assert.False(skyLaser.spRenderer.gameObject.activeSelf);

        // Phase 2 back to the fire position, phase 3 four shrapnel shells, phases 4 and 5 forward
        // to the end and back, and phase 0 again.
        Assert.True(StepUntil(() => tank.phaseCountAll == 3));
        Assert.Equal(10f, tank.transform.position.x);
        Assert.True(StepUntil(() => tank.phaseCountAll == 4));
        // Four shells fly, one from each shrapnel pointer. Once every shell has burst, the test
        // counts 20 enemy bullets on screen.
        Assert.Equal(4, Count<DetonatinBullet>());
        Assert.True(StepUntil(() => Count<DetonatinBullet>() == 0));
        Assert.Equal(20, Count<EnemyBulletThick>());
        Assert.True(StepUntil(() => tank.phaseCountAll == 5));
        Assert.Equal(6f, tank.transform.position.x);
        Assert.True(StepUntil(() => tank.phaseCountAll == 0));
        Assert.Equal(10f, tank.transform.position.x);

        // Shot down: it stops, clears the screen, frees the camera, fades the music and, after a
        // while, the defeat dialogue shows.
        for (int i = 0; i < 4; i++)
            Shoot(new Vector3(1f, 0f, 0f));
        // Four bullets from x 1 fly right into the tank's 4-by-2 hit box at x 10. Four hits of 10
        // take all 40 health.
        Assert.True(StepUntil(() => tank.health.health == 0));
        Host.Step(2);
        // A track Speed of 0 and Move false show the tank has stopped.
        Assert.Equal(0f, tank.animLeftTrack.GetFloat("Speed"));
        Assert.False(body.GetBool("Move"));
        // Unity's == operator reports a destroyed object as null, so this asserts that the runner
        // was destroyed.
        Assert.True(runner == null);
        ChasePlayerCamera chase = Camera.main.GetComponent<ChasePlayerCamera>();
        Assert.False(chase.xFreeze);
        Assert.True(chase.yFreeze);
        Assert.True(music.source.volume < 1f);
        Assert.True(tank.bossDefeatTrigger.activeSelf);
        // Ninety frames cover the dialog's 0.5 time before the defeat line is read.
        Host.Step(90);
        Assert.Equal("The tank is down.", Manager.dialogueWindow.dialogueText.text);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TankTracksRunTheWayTheTankDrives()
    {
        BuildTank();
        // These are the tank's five stops. A frame that lands exactly on a stop is skipped,
        // because the tank may be standing there with its tracks at rest.
        float[] stops = { 20f, 16f, 14f, 10f, 6f };
        float lastX = 20f;
        int forward = 0, backward = 0;
        bool cycled = false;
        // Every frame the tank moves between two stops, its tracks turn forward (-10) when it
        // drives to smaller x and backward (10) when it backs up, through a whole cycle.
        Assert.True(StepUntil(() =>
        {
            float x = tank.transform.position.x;
            // Only frames where x changed and is between stops are checked, which is mid-drive.
            if (x != lastX && Array.IndexOf(stops, x) < 0)
            {
                // Moving to a smaller x, for example from 20 toward 10, expects Speed -10 on both
                // tracks. Backing toward 20 expects 10.
                Assert.Equal(x < lastX ? -10f : 10f, tank.animLeftTrack.GetFloat("Speed"));
                Assert.Equal(x < lastX ? -10f : 10f, tank.animRightTrack.GetFloat("Speed"));
                if (x < lastX)
                    forward++;
                else
                    backward++;
            }
            lastX = x;
            // cycled stays true once phase 5 is seen, so the wait ends only when phaseCountAll
            // returns to 0 after it, which is one whole cycle.
            cycled |= tank.phaseCountAll == 5;
            return cycled && tank.phaseCountAll == 0;
        }, 1200));
        // Both directions must have been seen at least once, so the check cannot pass on forward
        // frames alone.
        Assert.True(forward > 0 && backward > 0);
        Assert.Empty(Host.errors);
    }

    // ---- boss 1 ----

    static readonly string[] Boss1Faces = { "redText", "greenText", "normalText", "smile100_80", "smile80_60", "smile60_40", "smile40_20", "smile20_0", "looseComponent", "happy", "greenGlass", "redGlass", "pain" };

    // Boss 1 at (8, 1): its face display with all its parts and its hit box.
    static AI_BOSS_1 Boss1()
    {
        GameObject root = Make("Boss1", null, typeof(Health), typeof(AI_BOSS_1));
        // The hit box is centred on the root at (8, 1). At 2 by 3 it spans x 7 to 9 and y -0.5 to
        // 2.5, so bullets shot at y 1.5 land in it.
        root.transform.position = new Vector3(8f, 1f, 0f);
        Health health = root.GetComponent<Health>();
        health.health = health.healthMax = 100;
        HitBox(root.transform, health, 2f, 3f);
        AI_BOSS_1 boss = root.GetComponent<AI_BOSS_1>();
        foreach (string face in Boss1Faces)
            typeof(AI_BOSS_1).GetField(face).SetValue(boss, Make(face, root.transform));
        boss.animationTimeMax = 0.2f;
        return boss;
    }

    // A gun of boss 1 that lobs shells left, at the player standing at the origin.
    static Boss_1_gun_1 ShellGun(AI_BOSS_1 boss, float y)
    {
        GameObject shell = Make("Shell", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BulletBallistic));
        shell.layer = BossLayer;
        shell.GetComponent<CircleCollider2D>().isTrigger = true;
        shell.GetComponent<CircleCollider2D>().radius = 0.1f;
        shell.GetComponent<BulletBallistic>().layerMask = 1;
        shell.GetComponent<BulletBallistic>().damage = 10;
        Boss_1_gun_1 gun = Make("ShellGun", boss.transform, typeof(Animator), typeof(Boss_1_gun_1)).GetComponent<Boss_1_gun_1>();
        // The gun's local x -1.5 puts its muzzle on the boss's left, toward the player. The
        // shooting position is the gun's own transform.
        gun.transform.localPosition = new Vector3(-1.5f, y, 0f);
        gun.boss = boss;
        gun.shootingPos = gun.transform;
        gun.bulletPrefab = Host.MakePrefab(shell);
        gun.shootingDealyMax = 0.5f;
        gun.startDelay = 0.3f;
        // The gun's own shell force range of 16 to 20 is what
        // GunPointerZoneSetsTheShellForceWhileThePlayerIsInIt expects the guns to return to.
        gun.minBulletForce = 16f;
        gun.maxBulletForce = 20f;
        return gun;
    }

    [Fact]
    public void Boss1ShowsItselfFiresDropsBoxesAndDies()
    {
        Manager.difficulty = 2;
        ChasePlayerCamera chase = null;
        AI_BOSS_1 boss = null;
        Boss_1_gun_2 laserGun = null;
        Boss_1_box_dropper dropper = null;
        GameObject show = null;
        Host.Build(() =>
        {
            // With 300 health the player survives the 10-damage shell and the box drop of at least
            // 100 that this test waits for.
            player = Player(Vector3.zero, 300);
            chase = ChaseCamera();
            Solid("Floor", 0f, -1f, 40f, 1f);
            boss = Boss1();
            // Boss 1 leaves a Boss1Wreck clone when it dies, which the test counts at the end.
            Wreck(boss.gameObject, "Boss1Wreck");
            ShellGun(boss, -0.2f);

            laserGun = Make("LaserGun", boss.transform, typeof(Boss_1_gun_2)).GetComponent<Boss_1_gun_2>();
            // At local (0, 1) on the boss at (8, 1), the laser gun sits at world (8, 2).
            laserGun.transform.localPosition = new Vector3(0f, 1f, 0f);
            laserGun.boss = boss;
            laserGun.aiming = true;
            laserGun.maxAllowedLowAngle = 30f;
            laserGun.maxAllowedUpAngle = 330f;
            laserGun.speed = 2f;
            laserGun.aimingTimeMax = laserGun.rechargingTimeMax = 0.3f;
            laserGun.fireTimeMax = 0.2f;
            // Six light children are made, named Light0 to Light5. The test reads Light1 soon
            // after aiming and Light5 while the beam fires.
            laserGun.lights = Enumerable.Range(0, 6).Select(i => Make("Light" + i, laserGun.transform)).ToArray();
            laserGun.heating = Make("Heating", laserGun.transform);
            laserGun.heating.SetActive(false);
            laserGun.laserBeam = Make("Laser", laserGun.transform);
            laserGun.laserBeam.SetActive(false);

            GameObject box = Make("Box", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Health), typeof(Boss_box));
            // The box has 100 health and no wreck. It is a trigger, and the test expects no
            // Boss_box left two frames after it hits.
            Wreck(box, null);
            box.GetComponent<BoxCollider2D>().isTrigger = true;
            box.GetComponent<Health>().health = 100;
            dropper = Make("Dropper", null, typeof(Boss_1_box_dropper), typeof(Boss_1_box_Anim)).GetComponent<Boss_1_box_dropper>();
            // The dropper starts at (14, 4), right of the boss. It reloads around x 12 between
            // spawnPos (12, 5) and reloadedPos (12, 3.2).
            dropper.transform.position = new Vector3(14f, 4f, 0f);
            Boss_1_box_Anim wheels = dropper.GetComponent<Boss_1_box_Anim>();
            wheels.isSpinning = true;
            wheels.spinningSpeed = 360f;
            wheels.wheel1 = Point("Wheel1", dropper.transform, -1f, -0.5f);
            wheels.wheel2 = Point("Wheel2", dropper.transform, 0f, -0.5f);
            wheels.wheel3 = Point("Wheel3", dropper.transform, 1f, -0.5f);
            // Both animator fields point at the one Boss_1_box_Anim, whose wheel1 the test reads
            // to see the wheels turning.
            dropper.anim1 = dropper.anim2 = wheels;
            dropper.boss = boss;
            dropper.box = Host.MakePrefab(box);
            dropper.reloadingPos = 12f;
            dropper.spawnPos = new Vector2(12f, 5f);
            dropper.reloadedPos = new Vector2(12f, 3.2f);
            dropper.speed = 6f;
            dropper.minDistanceToPlayer = dropper.minDistanceToReloading = 0.2f;
            dropper.reloadingTimeMax = 0.3f;
            dropper.attackingTimeMax = 1.5f;
            dropper.delayBetweenReloadingMax = 0.5f;

            show = Make("ShowBoss", null, typeof(Boss_1_ShowBoss));
            show.GetComponent<Boss_1_ShowBoss>().cam = chase;
            show.GetComponent<Boss_1_ShowBoss>().boss = boss.gameObject;
        });
        // Entering the arena, the camera glides over to show the boss; it wakes once it is there.
        chase.SetPosition(new Vector3(4f, 0f, -10f), false, 10f);
        Host.Step();
        Assert.False(boss.activated);
        Assert.True(StepUntil(() => boss.activated));
        Assert.Equal(4f, Camera.main.transform.position.x);
        // Boss_1_ShowBoss's object is expected to be destroyed once the boss is shown, and Unity's
        // == reports it as null.
        Assert.True(show == null);

        // The shell gun lobs shells onto the player.
        Assert.True(StepUntil(() => player.health < 300));
        // One shell of damage 10 takes 300 to 290.
        Assert.Equal(290, player.health);
        // The laser gun aims at the player, charges its lights, and fires; caught as it starts to
        // charge, since the shell's random force decides where in its cycle the gun is by now.
        Assert.True(StepUntil(() => laserGun.aiming));
        Assert.True(StepUntil(() => laserGun.recharging));
        // From the gun at (8, 2) to the player at (0, 0), the drop is 2 over a run of 8, and
        // atan(2/8) is about 14.04 degrees. That gives the z of 13.5 to 14.5 checked here, inside
        // the 30-degree low limit.
        Assert.InRange(laserGun.transform.eulerAngles.z, 13.5f, 14.5f);
        Host.Step();
        // One frame into recharging, the second light is already on.
        Assert.True(laserGun.lights[1].activeSelf);
        Assert.True(StepUntil(() => laserGun.laserBeam.activeSelf));
        Assert.True(laserGun.heating.activeSelf);
        Assert.False(laserGun.lights[5].activeSelf);
        // The dropper fetches a box, carries it over the player with its wheels turning, and drops
        // it on him; the box breaks.
        Assert.True(StepUntil(() => dropper.attacking));
        // While attacking, the dropper is within 0.3 of x 0, the player's x. Its
        // minDistanceToPlayer is 0.2.
        Assert.InRange(dropper.transform.position.x, -0.3f, 0.3f);
        Assert.NotEqual(0f, dropper.anim1.wheel1.eulerAngles.z);
        int health = player.health;
        // The drop must take at least 100, which is the box's health.
        Assert.True(StepUntil(() => player.health <= health - 100));
        Host.Step(2);
        Assert.Equal(0, Count<Boss_box>());

        // Hit, it shows pain, then the face for its health; shot down, it leaves its wreck.
        for (int i = 0; i < 5; i++)
            Shoot(new Vector3(1f, 1.5f, 0f));
        // Five bullets at y 1.5 hit the 2-by-3 box at x 7 to 9: five hits of 10 take 100 to 50.
        Assert.True(StepUntil(() => boss.pain.activeSelf));
        Assert.Equal(50, boss.health.health);
        Assert.True(StepUntil(() => !boss.pain.activeSelf));
        // 50 of 100 falls in the 60-to-40 band, so smile60_40 shows and smile80_60 does not.
        Assert.True(boss.smile60_40.activeSelf);
        Assert.False(boss.smile80_60.activeSelf);
        for (int i = 0; i < 5; i++)
            Shoot(new Vector3(1f, 1.5f, 0f));
        Assert.True(StepUntil(() => boss == null));
        // The Wreck call in this test's build makes the boss leave exactly one Boss1Wreck clone.
        Assert.Equal(1, Count("Boss1Wreck(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void GunPointerZoneSetsTheShellForceWhileThePlayerIsInIt()
    {
        Manager.difficulty = 2;
        Boss_1_gun_1 upper = null, lower = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            AI_BOSS_1 boss = Boss1();
            // activated is set directly, so the guns fire without the camera glide that
            // Boss1ShowsItselfFiresDropsBoxesAndDies waits for.
            boss.activated = true;
            upper = ShellGun(boss, 0f);
            lower = ShellGun(boss, -0.5f);
            GameObject zone = Make("GunPointer", null, typeof(BoxCollider2D), typeof(Boss_1_gun_pointer));
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            zone.layer = 2;
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            // A 3-by-3 zone at the origin spans -1.5 to 1.5 on both axes, so the player at (0, 0)
            // starts inside it.
            zone.GetComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
            Boss_1_gun_pointer pointer = zone.GetComponent<Boss_1_gun_pointer>();
            pointer.gun1 = upper;
            pointer.gun2 = lower;
            // The zone's range of 17 to 17.5 lies inside the guns' own 16 to 20, so shell speeds
            // show which range was used.
            pointer.min = 17f;
            pointer.max = 17.5f;
        });
        // While the player stands in the zone, both guns fire their shells at the zone's force.
        Assert.True(StepUntil(() => Count<BulletBallistic>() == 2));
        // velocity.x is negated because the shells fly left toward the player. The range checked
        // is the zone's 17 to 17.5.
        foreach (BulletBallistic shell in Object.FindObjectsOfType<BulletBallistic>())
            Assert.InRange(-shell.GetComponent<Rigidbody2D>().velocity.x, 17f, 17.5f);
        // Out of it, they go back to their own range.
        player.transform.position = new Vector3(-10f, 0f, 0f);
        Host.Step(2);
        // Both guns are expected back on 16 and 20 two frames after the player leaves.
        Assert.Equal(16f, upper.minBulletForce);
        Assert.Equal(20f, upper.maxBulletForce);
        Assert.Equal(16f, lower.minBulletForce);
        Assert.Equal(20f, lower.maxBulletForce);
        Assert.Empty(Host.errors);
    }

    // ---- the forest heavies ----

    [Fact]
    public void RszoFiresItsRocketsCallsRocketsDownOnThePlayerReloadsAndDies()
    {
        Manager.difficulty = 2;
        ChasePlayerCamera chase = null;
        Forest_RSZO rszo = null;
        Health sniper = null;
        BoxCollider2D hitBox = null;
        Host.Build(() =>
        {
            // The player at x -2 is where the RSZO's falling rockets are expected to land.
            player = Player(new Vector3(-2f, 0f, 0f));
            chase = ChaseCamera();
            GameObject unit = Make("RSZOUnit", null);
            // The unit at x 4 holds both the RSZO and its hit box. The 4-wide box spans x 2 to 6,
            // in the path of bullets shot right from x -1.
            unit.transform.position = new Vector3(4f, 0f, 0f);
            rszo = Make("RSZO", unit.transform, typeof(AudioSource), typeof(Animator), typeof(Health), typeof(Forest_RSZO)).GetComponent<Forest_RSZO>();
            rszo.health = rszo.GetComponent<Health>();
            rszo.health.health = 30;
            // The RSZO is immortal at first, and the test expects it mortal after 15 frames.
            rszo.health.immortal = true;
            hitBox = HitBox(unit.transform, rszo.health, 4f, 2f);
            rszo.anim = rszo.GetComponent<Animator>();
            rszo.source = rszo.GetComponent<AudioSource>();
            rszo.source.clip = Clip("Launch");
            // These are four launch points, two low and two high on each side, for the four
            // rockets the test counts.
            rszo.downLeft = Point("DownLeft", rszo.transform, -1f, 1f);
            rszo.upLeft = Point("UpLeft", rszo.transform, -1f, 1.5f);
            rszo.downRight = Point("DownRight", rszo.transform, 0f, 1f);
            rszo.upRight = Point("UpRight", rszo.transform, 0f, 1.5f);
            rszo.backFirePos = Point("BackFirePos", rszo.transform, 1.5f, 1f);
            rszo.background = Make("Launcher", rszo.transform);
            // The launcher starts hidden. ShowBackground and HideBackground are expected to toggle
            // it.
            rszo.background.SetActive(false);
            RSZO_rocket rocket = Make("Rocket", null, typeof(SpriteRenderer), typeof(RSZO_rocket)).GetComponent<RSZO_rocket>();
            rocket.GetComponent<SpriteRenderer>().sprite = new Sprite("Rocket", 0.5f, 0.5f);
            rocket.speed = 10f;
            rszo.rocket = Host.MakePrefab(rocket.gameObject);
            rszo.backFire = Host.MakePrefab(Make("BackFire", null));

            RSZO_Rocket_vertical falling = Make("FallingRocket", null, typeof(RSZO_Rocket_vertical)).GetComponent<RSZO_Rocket_vertical>();
            falling.speed = 12f;
            // detonatingPointY 0 is the player's height. The explosions are expected at the
            // player's x, -2.
            falling.detonatingPointY = 0f;
            falling.explosionPos = falling.transform;
            falling.pointer = Make("Marker", falling.transform);
            falling.explosion = Host.MakePrefab(Make("RocketExplosion", null));
            falling.explosionSound = Host.MakePrefab(Make("ExplosionSound", null, typeof(AudioSource), typeof(SelfDestroySound)));
            falling.explosionClip = Clip("Boom");
            RSZO_attack attack = Make("RocketAttack", null, typeof(RSZO_attack)).GetComponent<RSZO_attack>();
            attack.rocket = Host.MakePrefab(falling.gameObject);
            // numberOfRocketsMax 2 is why the test waits for exactly two RocketExplosion clones.
            attack.numberOfRocketsMax = 2;
            attack.shootDelayMax = 0.3f;
            // Falling rockets start at y 6, above the player.
            attack.startPosY = 6f;
            rszo.huntForPlayer = Host.MakePrefab(attack.gameObject);

            sniper = Make("Sniper", null, typeof(Health)).GetComponent<Health>();
            sniper.health = 10;
            // The sniper's Health starts at 10, and the test expects it at 0 once the RSZO dies.
            rszo.sniper = sniper.gameObject;
            rszo.startDelayMax = 0.2f;
            rszo.delayBetweenShootMax = 0.1f;
            rszo.delayAfterShootingToAttackMax = 0.2f;
            rszo.delayAfterShootingMax = 0.5f;
            rszo.waitingInReloadMax = 0.3f;
        });
        Host.Step(15);
        Assert.False(rszo.health.immortal);
        // Its animation raises the launcher with four rockets and fires them one after another.
        rszo.SendMessage("ShowBackground");
        Assert.True(rszo.background.activeSelf);
        // ShowBackground is expected to put one rocket on each of the four launch points.
        Assert.Equal(4, Count<RSZO_rocket>());
        rszo.SendMessage("FireAll");
        // Each of the four rockets leaves one BackFire clone when it flies.
        Assert.True(StepUntil(() => Count("BackFire(Clone)") == 4));
        Assert.All(Object.FindObjectsOfType<RSZO_rocket>(), r => Assert.True(r.flying));
        Assert.True(rszo.source.isPlaying);
        // Then it calls rockets down on the player's place, and closes.
        Assert.True(StepUntil(() => Count("FallingRocket(Clone)") == 1));
        // The falling rocket takes the player's x, -2, at the time it is called.
        Assert.Equal(-2f, GameObject.Find("FallingRocket(Clone)").transform.position.x);
        Assert.True(StepUntil(() => Count("RocketExplosion(Clone)") == 1));
        Assert.Equal(-2f, GameObject.Find("RocketExplosion(Clone)").transform.position.x);
        Assert.True(StepUntil(() => Count("RocketExplosion(Clone)") == 2));
        // After both explosions, the attack and its Marker children are expected to be gone.
        Assert.Equal(0, Count("RocketAttack(Clone)"));
        Assert.Equal(0, Count("Marker"));
        Assert.True(rszo.anim.GetBool("Close"));
        // The close animation hides the launcher and reloads; then it goes back to fire.
        rszo.SendMessage("HideBackground");
        // HideBackground and StartReloading are sent in the order the close animation is
        // described, then the test waits for GoToFire.
        rszo.SendMessage("StartReloading");
        Assert.True(StepUntil(() => rszo.anim.GetBool("GoToFire")));
        Assert.False(rszo.background.activeSelf);

        // Shot down with rockets on the launcher: they go, its sniper dies with it, the animation
        // stops, its colliders go off and the camera is freed.
        rszo.SendMessage("ShowBackground");
        // Rockets are put back on the launcher first, so the death check can show them removed.
        for (int i = 0; i < 3; i++)
            Shoot(new Vector3(-1f, 0f, 0f));
        // Three bullets from x -1 cross the hit box at x 2 to 6. Three hits of 10 take 30 to 0.
        Assert.True(StepUntil(() => rszo.health.health == 0));
        Host.Step(2);
        Assert.Equal(0, Count<RSZO_rocket>());
        Assert.Equal(0, sniper.health);
        // An animator speed of 0 stops the animation.
        Assert.Equal(0f, rszo.anim.speed);
        Assert.False(hitBox.enabled);
        Assert.False(chase.xFreeze);
        Assert.True(chase.yFreeze);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TigerCrusherShellsThePlayerRollsInStopsFiringOffScreenAndDies()
    {
        Manager.difficulty = 2;
        ChasePlayerCamera chase = null;
        AI_Tiger_Crusher tiger = null;
        Animator wheel = null;
        Health gunner = null;
        BoxCollider2D hitBox = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            chase = ChaseCamera();
            // The sprite lets the tiger be seen on camera, and with getAggroWhenVisible set,
            // AI_basic is expected to mark it aggred after one frame.
            GameObject root = Make("Tiger", null, typeof(SpriteRenderer), typeof(AI_basic), typeof(Health), typeof(AI_Tiger_Crusher));
            root.transform.position = new Vector3(8f, 0f, 0f);
            root.GetComponent<SpriteRenderer>().sprite = new Sprite("Tiger", 4f, 2f);
            root.GetComponent<AI_basic>().getAggroWhenVisible = true;
            Health health = root.GetComponent<Health>();
            health.health = 40;
            // The 4-by-2 hit box takes 40, that is four bullets.
            hitBox = HitBox(root.transform, health, 4f, 2f);
            Wreck(root, "TigerWreck");
            tiger = root.GetComponent<AI_Tiger_Crusher>();
            tiger.mainspRenderer = Make("Hull", root.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            tiger.normalSprite = new Sprite("Hull", 4f, 2f);
            // The normal and down sprites are swapped on the hull renderer, which the test watches
            // to see it bob.
            tiger.downSprite = new Sprite("HullDown", 4f, 2f);
            tiger.anim = Make("Gun", root.transform, typeof(Animator)).GetComponent<Animator>();
            // The gun's transform is the animator's own object, so its Fire flag and its position
            // come from one child.
            tiger.gun = tiger.anim.transform;
            tiger.gun.localPosition = new Vector3(-1f, 1f, 0f);
            tiger.gunFirePos = Point("Muzzle", tiger.gun, -1f, 0.5f);
            CollisionDetonatingBullet shell = Make("Shell", null, typeof(Rigidbody2D), typeof(CollisionDetonatingBullet)).GetComponent<CollisionDetonatingBullet>();
            shell.particles = Make("Trail", shell.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            shell.bulletPrefab = EnemyBullet(false);
            shell.speedOfShrapnel = 10f;
            tiger.bullet = Host.MakePrefab(shell.gameObject);
            tiger.shootDelayMax = 0.3f;
            tiger.waitingTimeMax = 1.5f;
            // speedHard is the speed the test watches x drop below 8 with.
            tiger.speedHard = 6f;
            tiger.movingUpTimeMax = 0.2f;
            tiger.movingDownTimeMax = 0.1f;
            tiger.upDownMovingDelta = 0.1f;
            gunner = Make("Gunner", root.transform, typeof(Health)).GetComponent<Health>();
            gunner.health = 10;
            tiger.shooterHealth = gunner;
            tiger.wheels = Make("Wheels", root.transform, typeof(AI_Tiger_Wheel_Master)).GetComponent<AI_Tiger_Wheel_Master>();
            for (int i = 0; i < 6; i++)
                typeof(AI_Tiger_Wheel_Master).GetField("anim" + i).SetValue(tiger.wheels, Make("Wheel" + i, tiger.wheels.transform, typeof(Animator)).GetComponent<Animator>());
            // The last wheel stands in for all six wheels in the Moving checks.
            wheel = tiger.wheels.anim5;
            ForestTigerCrusherGunStopper stopper = Make("GunStopper", root.transform, typeof(SpriteRenderer), typeof(ForestTigerCrusherGunStopper)).GetComponent<ForestTigerCrusherGunStopper>();
            // The stopper starts at local x -4, which is world x 4, and moves with the tiger.
            stopper.transform.localPosition = new Vector3(-4f, 0f, 0f);
            stopper.GetComponent<SpriteRenderer>().sprite = new Sprite("Stopper", 1f, 1f);
            stopper.tiger = tiger;
        });
        Host.Step();
        // Seen, it shells the player while it waits; each shell bursts on the ground.
        Assert.True(tiger.GetComponent<AI_basic>().aggred);
        Assert.True(StepUntil(() => player.health < 100));
        // One shell burst hit of 10 takes 100 to 90, while x stays at 8.
        Assert.Equal(90, player.health);
        Assert.Equal(8f, tiger.transform.position.x);
        Assert.True(tiger.anim.GetBool("Fire"));
        // Then it rolls in with its wheels turning and its hull bobbing.
        Assert.True(StepUntil(() => wheel.GetBool("Moving")));
        Assert.True(StepUntil(() => tiger.mainspRenderer.sprite == tiger.downSprite));
        Assert.True(StepUntil(() => tiger.mainspRenderer.sprite == tiger.normalSprite));
        Assert.True(tiger.transform.position.x < 8f);
        // Once its gun stopper has left the screen, it fires no more.
        Assert.True(StepUntil(() => !tiger.canSoot));
        // Fire is read with GetBool, which reports a trigger as set. Clearing it here lets the
        // next 20 frames show whether any new Fire is set.
        tiger.anim.ResetTrigger("Fire");
        Host.Step(20);
        Assert.False(tiger.anim.GetBool("Fire"));

        // Shot down: its colliders go off, the wheels stop, its gunner dies; it leaves its wreck
        // and, gone, frees the camera.
        for (int i = 0; i < 4; i++)
            Shoot(new Vector3(-14f, 0f, 0f));
        // Starting at x -14, far left of the player, the bullets reach the tiger wherever it has
        // rolled to. Four hits of 10 take its 40 health.
        Assert.True(StepUntil(() => tiger == null));
        Assert.False(hitBox.enabled);
        Assert.False(wheel.GetBool("Moving"));
        // The gunner's health is expected to go to 0 with the tiger.
        Assert.Equal(0, gunner.health);
        // The tiger's Wreck call leaves one TigerWreck clone in its place.
        Assert.Equal(1, Count("TigerWreck(Clone)"));
        Assert.False(chase.xFreeze);
        Assert.True(chase.yFreeze);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CornetLobsThreeVolleysRestsAndDies()
    {
        Manager.difficulty = 2;
        ChasePlayerCamera chase = null;
        AI_Cornet cornet = null;
        BoxCollider2D hitBox = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            chase = ChaseCamera();
            GameObject root = Make("Cornet", null, typeof(SpriteRenderer), typeof(AI_basic), typeof(Health), typeof(AI_Cornet));
            // The cornet at x 7 has a 2-by-2 sprite for AI_basic's visibility check and a 2-by-2
            // hit box centred there.
            root.transform.position = new Vector3(7f, 0f, 0f);
            root.GetComponent<SpriteRenderer>().sprite = new Sprite("Cornet", 2f, 2f);
            root.GetComponent<AI_basic>().getAggroWhenVisible = true;
            cornet = root.GetComponent<AI_Cornet>();
            cornet.health = root.GetComponent<Health>();
            cornet.health.health = 30;
            hitBox = HitBox(root.transform, cornet.health, 2f, 2f);
            cornet.parentTransform = root.transform;
            cornet.pointer = Point("Muzzle", root.transform, -1f, 1f);
            cornet.detonatingBulletPrefab = ShrapnelShell();
            cornet.speedOfShrapnel = 10f;
            // shootingDelayPhase3 spaces the shells, and delayAfterPhase3 is the rest between
            // rounds.
            cornet.shootingDelayPhase3 = 0.3f;
            cornet.delayAfterPhase3 = 1f;
        });
        // Seen, it lobs three volleys of four shells; the nearest of each bursts over the player.
        Host.Step();
        Assert.True(cornet.GetComponent<AI_basic>().aggred);
        // Three volleys of four shells make 12 shells.
        Assert.True(StepUntil(() => Count<DetonatinBullet>() == 12));
        // They burst while it rests; then it fires again.
        Assert.True(StepUntil(() => Count<DetonatinBullet>() == 0));
        // 70 or less means at least three hits of 10 from a start of 100.
        Assert.True(player.health <= 70);
        // Four shells mean the first volley of the next round.
        Assert.True(StepUntil(() => Count<DetonatinBullet>() == 4));

        // Shot down: its colliders go off, the camera is freed, and it fires no more.
        for (int i = 0; i < 3; i++)
            Shoot(new Vector3(1f, 0f, 0f));
        // Three bullets from x 1 cross the hit box at x 6 to 8. Three hits of 10 take 30 to 0.
        Assert.True(StepUntil(() => cornet.health.health == 0));
        Host.Step();
        Assert.False(hitBox.enabled);
        Assert.False(chase.xFreeze);
        Assert.True(chase.yFreeze);
        // 120 frames with no shells shows it has stopped firing.
        Host.Step(120);
        Assert.Equal(0, Count<DetonatinBullet>());
        Assert.Empty(Host.errors);
    }

    // ---- the base walker boss ----

    // The player holds weapon 2 at level 2; the remains read it for the score screen.
    static void ArmPlayer(Health player)
    {
        // The empty weapons array is set so that PlayerWeapon has a non-null list.
        player.gameObject.AddComponent<PlayerWeapon>().weapons = new Weapon[0];
        PlayerShooter shooter = player.gameObject.AddComponent<PlayerShooter>();
        // The shooter is disabled, so Unity calls none of its Update methods. Only its weapon and
        // level values matter here.
        shooter.enabled = false;
        shooter.currentWeapon = 2;
        shooter.weaponLevel = 2;
    }

    // The walker's remains: blood falls from each point under Front and Back, and a second after
    // they appear the level ends.
    static GameObject Remains()
    {
        // The remains are a prefab of their own.
        BaseBossCorpses remains = Make("Remains", null, typeof(BaseBossCorpses)).GetComponent<BaseBossCorpses>();
        BaseBossBlood blood = Make("Blood", null, typeof(BaseBossBlood)).GetComponent<BaseBossBlood>();
        blood.speed = 2f;
        blood.speedIncrement = 0.01f;
        blood.randomAddSpeed = 0.5f;
        remains.bloodGO = Host.MakePrefab(blood.gameObject);
        // Two blood points sit under Front and one under Back, so three Blood clones are expected.
        remains.explPos = Make("Front", remains.transform).transform;
        Point("Blood0", remains.explPos, -1f, 0f);
        Point("Blood1", remains.explPos, 1f, 0f);
        remains.explPosBack = Make("Back", remains.transform).transform;
        Point("Blood2", remains.explPosBack, 0f, 1f);
        // stopY -10 with speed 1, rising by 0.02, sets how the remains move.
        remains.stopY = -10f;
        remains.speed = 1f;
        remains.speedIncrement = 0.02f;
        remains.startScreenTimeMax = 1f;
        return remains.gameObject;
    }

    GameObject walker;
    BaseBoss0 arrival;
    BaseBoss acid;
    BaseBoss05 walk;
    BaseBoss1 tail;
    BaseBoss2 fan;

    // The walker, asleep below the bridge until the camera comes down: arrival, acid (phase 0),
    // walk, tail (phase 1), fan (phase 2) and death, all on one object as in the scene.
    void BuildWalker(MusicController music)
    {
        // All phase scripts share one object and one Animator, so every SendMessage below reaches
        // every phase.
        walker = Make("Walker", null, typeof(Animator), typeof(AudioSource), typeof(Health), typeof(BaseBoss0), typeof(BaseBoss), typeof(BaseBoss05), typeof(BaseBoss1), typeof(BaseBoss2), typeof(BaseBossHealth));
        Transform root = walker.transform;
        // The walker starts at (20, -8), at arena height and below the bridge at y -1.
        root.position = new Vector3(20f, -8f, 0f);
        Health health = walker.GetComponent<Health>();
        health.health = health.healthMax = 30;
        // The 4-by-6 hit box is centred on the walker at y -8, spanning y -11 to -5. Bullets shot
        // at y -10 reach it.
        HitBox(root, health, 4f, 6f);
        Animator anim = walker.GetComponent<Animator>();
        arrival = walker.GetComponent<BaseBoss0>();
        acid = walker.GetComponent<BaseBoss>();
        walk = walker.GetComponent<BaseBoss05>();
        tail = walker.GetComponent<BaseBoss1>();
        fan = walker.GetComponent<BaseBoss2>();

        arrival.audioSource = walker.GetComponent<AudioSource>();
        arrival.music = music;
        // Arrival starts active and hands over to the acid phase.
        arrival.phase = acid;
        arrival.phaseIsActive = true;
        arrival.speed = 8f;
        // The test expects the arrival to stop the walker at x 12.
        arrival.stopPosX = 12f;
        arrival.oneshakeTimeMax = 0.05f;
        arrival.range = 0.3f;
        arrival.rumblingTimeMax = 0.5f;
        // This is the camera position the test expects restored after the shake.
        arrival.originalPosition = new Vector3(0f, -8f, -10f);

        // One Animator and one Health serve every phase.
        acid.anim = walk.anim = tail.anim = fan.anim = anim;
        acid.health = walk.health = tail.health = fan.health = health;
        acid.audioSourceHeavyStep = Make("Steps", root, typeof(AudioSource)).GetComponent<AudioSource>();
        acid.audioSourceVomit = Make("Vomit", root, typeof(AudioSource)).GetComponent<AudioSource>();
        AcidFallBullet drop = Make("Acid", null, typeof(AcidFallBullet)).GetComponent<AcidFallBullet>();
        drop.speed = 5f;
        acid.acid = Host.MakePrefab(drop.gameObject);
        acid.acidSpawnPos = Point("AcidPos", root, -2f, 2f);
        // Acid hands over to the walk. The walk then goes on to tail, fan or acid, and the test
        // follows that order: acid, walk, tail, walk, fan, walk, acid.
        acid.phase05 = walk;
        // Two shots match the two SpawnAcid messages the test sends.
        acid.numberOfShotsMax = 2;

        walk.cameraMain = Camera.main.gameObject;
        walk.phase0 = acid;
        walk.phase1 = tail;
        walk.phase2 = fan;
        walk.walkTimeMax = 0.2f;
        walk.cameraSpeedMin = 1f;
        walk.cameraSpeedMax = 2f;
        // The normal and maximum camera distances are 11.8 and 12.
        walk.normalDistanceToCamera = 11.8f;
        walk.maxDistanceToCamera = 12f;
        walk.bossWalkSpeed = 2f;
        // snapValue 0.0625 is 1/16.
        walk.snapValue = 0.0625f;
        walk.boltSpawnPos = Point("BoltPos", root, -2f, 3f);
        BaseBossEnergyBolt bolt = Make("EnergyBolt", null, typeof(BaseBossEnergyBolt)).GetComponent<BaseBossEnergyBolt>();
        // The bolt's sparks use AcidFallBullet, and the test counts them as Spark(Clone).
        bolt.bolt = Host.MakePrefab(Make("Spark", null, typeof(AcidFallBullet)));
        bolt.speed = 6f;
        bolt.spawnTimeMax = 0.2f;
        walk.energyBolt = Host.MakePrefab(bolt.gameObject);

        tail.phase = walk;
        tail.numberOfTailAttackMax = 1;
        tail.tailFullMovingSpeed = 20f;
        tail.timeBetweenAttacksMax = 0.2f;
        tail.shootDelayMax = 0.3f;
        tail.startDelayMax = 0.1f;
        // The tail appears at y -12, below the lower floor.
        tail.tailSpawnY = -12f;
        tail.tailFull = Make("Tail", root);
        tail.startPos = Point("TailStart", root, 1f, -2f);
        tail.endPos = Point("TailEnd", root, 5f, -2f);
        tail.bulletPos1 = Point("BulletPos1", root, -2f, 1f);
        tail.bulletPos2 = Point("BulletPos2", root, -2f, 0f);
        tail.bullet = EnemyBullet(true);
        // The test expects the tail strike at the player's x and expects it to leave Debris.
        BaseBossTailAttack strike = Make("TailStrike", null, typeof(BaseBossTailAttack)).GetComponent<BaseBossTailAttack>();
        strike.rumblingSound = Make("Rumble", strike.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        strike.strikeSound = Make("Strike", strike.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        strike.posOfParticles = strike.transform;
        ExplosionParticles debris = Make("Debris", null, typeof(ExplosionParticles)).GetComponent<ExplosionParticles>();
        debris.yMin = 2f;
        debris.yMax = 4f;
        debris.gravity = 10f;
        strike.particles = new List<GameObject> { Host.MakePrefab(debris.gameObject) };
        strike.numberOfParticlesInBurst = 3;
        strike.particlesDelayMax = 0.1f;
        strike.speed = 20f;
        strike.waitTillAttackMax = 0.3f;
        // The strike height runs from -12 to -9.
        strike.heightMin = -12f;
        strike.heightMax = -9f;
        strike.waitToHideMax = 0.2f;
        tail.tailAttack = Host.MakePrefab(strike.gameObject);

        fan.phase = walk;
        fan.numberOfShotsMax = 2;
        // These are two volleys of angles in degrees. The fan test looks for 210 with 190, then
        // 200 with 180.
        fan.shot1 = new[] { 180f, 200f };
        fan.shot2 = new[] { 190f, 210f };
        fan.tailShootPos = Point("FanPos", root, -2f, -1f);
        fan.bullet = EnemyBullet(false);
        fan.delayFireMax = 0.2f;
        fan.phaseEndDelayMax = 0.3f;

        BaseBossHealth death = walker.GetComponent<BaseBossHealth>();
        death.health = health;
        death.music = music;
        death.corpsesPos = root;
        death.explosionTimeMax = 0.5f;
        death.explosionGO = Make("Explosions", root);
        // Explosions stays hidden until StartExplosions turns it on.
        death.explosionGO.SetActive(false);
        SoundOfManyExplosions sound = Make("ExplosionSound", root, typeof(AudioSource), typeof(SoundOfManyExplosions)).GetComponent<SoundOfManyExplosions>();
        sound.audioSource = sound.GetComponent<AudioSource>();
        sound.soundTimerMax = 0.1f;
        death.explosionSound = sound.gameObject;
        // The remains prefab is the corpses spawned at corpsesPos, which is the walker's own
        // transform.
        death.corpses = Host.MakePrefab(Remains());
        // The walker starts inactive, and BaseBossCamera is expected to wake it when the camera
        // comes down.
        walker.SetActive(false);
    }

    static float[] Angles()
    {
        // Rounds each z so float noise compares equal; for example, 209.9999 becomes 210.
        return Object.FindObjectsOfType<EnemyBulletThick>().Select(b => Mathf.Round(b.transform.eulerAngles.z)).ToArray();
    }

    [Fact]
    public void BaseWalkerBossArrivesFightsThroughItsPhasesAndEndsTheLevel()
    {
        Manager.difficulty = 2;
        int pointsCounterLoads = 0;
        // The builder counts loads of PointsCounter. The test expects exactly one load even after
        // 10 more frames.
        Host.sceneBuilders["PointsCounter"] = () => pointsCounterLoads++;
        MusicController music = null;
        GameObject bridge = null, cover = null, parallax = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            // Gravity 1 lets the player fall once the bridge floor goes.
            player.GetComponent<Rigidbody2D>().gravityScale = 1f;
            ArmPlayer(player);
            ChasePlayerCamera chase = ChaseCamera();
            // xFreeze false lets the camera follow the player's x.
            chase.xFreeze = false;
            // DebugUI supplies timeCurrent, which the score screen's timeT is expected to match as
            // an int.
            Make("DebugUI", null, typeof(DebugUI));
            music = Music();
            // The bridge floor spans x -10 to 10 at y -1. The lower floor spans x -30 to 30 at y
            // -11.
            GameObject bridgeFloor = Solid("BridgeFloor", 0f, -1f, 20f, 1f);
            Solid("Floor", 0f, -11f, 60f, 1f);
            bridge = Make("Bridge", null);
            cover = Make("Cover", null);
            cover.SetActive(false);
            BaseBridgeExplosion blast = Make("BridgeBlast", null, typeof(AudioSource), typeof(BaseBridgeExplosion)).GetComponent<BaseBridgeExplosion>();
            blast.audioSource = blast.GetComponent<AudioSource>();
            blast.chaseCam = chase;
            blast.explosionGO = Host.MakePrefab(Make("Explosion", null));
            blast.bridge = bridge;
            blast.cover = cover;
            blast.floor = bridgeFloor;
            // numberOfSteps 3 matches the three Explosion clones the test counts.
            blast.pos = new Vector2(-2f, -1f);
            blast.step = 2f;
            blast.numberOfSteps = 3;
            blast.yRandom = 0.5f;
            blast.pos2 = Vector2.zero;
            blast.changeCameraAfterDelayMax = 0.2f;
            blast.waitMax = 0.5f;
            BuildWalker(music);
            parallax = Make("Parallax", null);
            BaseBossCamera wake = Make("BossCamera", null, typeof(BaseBossCamera)).GetComponent<BaseBossCamera>();
            wake.boss = walker;
            wake.cameraMain = chase;
            wake.parallax = parallax;
            // yPos -8 is the arena height, matching the walker's y.
            wake.yPos = -8f;
        });
        Transform camera = Camera.main.transform;
        Animator anim = walker.GetComponent<Animator>();
        Host.Step();
        // The bridge blows up under the player, the cover takes its place and he falls; the camera
        // follows him down and, at the arena's height, holds there and wakes the walker.
        Assert.True(StepUntil(() => cover.activeSelf));
        Assert.False(bridge.activeSelf);
        Assert.Equal(3, Count("Explosion(Clone)"));
        Assert.True(StepUntil(() => walker.activeSelf));
        Assert.Equal(-8f, camera.position.y);
        // The parallax is expected to be parented to the camera once it holds.
        Assert.Same(camera, parallax.transform.parent);
        // Its arrival shakes the camera, puts it back and starts the boss music; it walks in.
        Assert.True(StepUntil(() => camera.position.x != 0f));
        Assert.True(StepUntil(() => music.source.clip.name == "Boss"));
        Assert.Equal(arrival.originalPosition, camera.position);
        Assert.True(StepUntil(() => acid.phaseIsActive));
        Assert.Equal(12f, walker.transform.position.x);
        // The player lands on the lower floor at y -10, compared to two decimals.
        Assert.Equal(-10f, player.transform.position.y, 2);

        // Acid (phase 0): its animation spits twice, then it walks. Walking, the animation drops
        // an energy bolt, lets the camera move and, at each step, asks to stop, which it does once
        // the camera has closed in.
        Host.Step();
        // The Phase1 flag shows the acid phase has started its animation.
        Assert.True(anim.GetBool("Phase1"));
        walker.SendMessage("SpawnAcid");
        walker.SendMessage("SpawnAcid");
        Host.Step();
        // Two acid clones exist, one per SpawnAcid message.
        Assert.Equal(2, Count("Acid(Clone)"));
        Assert.True(walk.phaseIsActive);
        walker.SendMessage("SpawnBolt");
        walker.SendMessage("CanMoveCam");
        // FullStop is sent every frame. The walk only stops once the camera has closed in, when
        // tail becomes active.
        Assert.True(StepUntil(() => { walker.SendMessage("FullStop"); return tail.phaseIsActive; }));
        Assert.True(camera.position.x < 0f);
        Assert.True(walker.transform.position.x < 12f);
        Assert.True(Count("Spark(Clone)") > 0);

        // Tail (phase 1): the tail sweeps out; the walker shoots at the player and strikes at him
        // from below; the tail comes back and its animation hands over to the walk.
        walker.SendMessage("HideTail");
        Assert.True(StepUntil(() => player.health < 100));
        Assert.True(StepUntil(() => Count("TailStrike(Clone)") == 1));
        // The strike comes up at the player's own x.
        Assert.Equal(player.transform.position.x, GameObject.Find("TailStrike(Clone)").transform.position.x);
        Assert.True(StepUntil(() => Count("Debris(Clone)") > 0));
        // ShowTail and HideTailPhase1 are sent each frame until the walk takes over.
        Assert.True(StepUntil(() => { walker.SendMessage("ShowTail"); walker.SendMessage("HideTailPhase1"); return walk.phaseIsActive; }));
        Assert.Equal(0, Count("TailStrike(Clone)"));
        walker.SendMessage("CanMoveCam");
        Assert.True(StepUntil(() => { walker.SendMessage("FullStop"); return fan.phaseIsActive; }));

        // Fan (phase 2): volleys at the two sets of angles, then the walk back to the acid.
        Assert.True(StepUntil(() => Angles().Contains(210f)));
        Assert.Contains(190f, Angles());
        Assert.True(StepUntil(() => Angles().Contains(200f)));
        Assert.Contains(180f, Angles());
        Assert.True(StepUntil(() => walk.phaseIsActive));
        walker.SendMessage("CanMoveCam");
        Assert.True(StepUntil(() => { walker.SendMessage("FullStop"); return acid.phaseIsActive; }));

        // Shot down: the death animation sets off the explosions, the music fades, the walker
        // gives way to its bleeding remains, and the level ends on the score screen, once.
        for (int i = 0; i < 3; i++)
            Shoot(new Vector3(1f, -10f, 0f));
        // Three bullets at y -10 hit the box spanning y -11 to -5. Three hits of 10 take 30 to 0.
        Assert.True(StepUntil(() => anim.GetBool("IsDead")));
        walker.SendMessage("StartExplosions");
        Assert.True(walker.transform.Find("Explosions").gameObject.activeSelf);
        SoundOfManyExplosions sound = walker.GetComponentInChildren<SoundOfManyExplosions>();
        Assert.True(StepUntil(() => walker == null));
        // The explosion sound is expected to stop and be detached from the walker before the
        // walker is destroyed.
        Assert.True(sound.stop);
        Assert.Null(sound.transform.parent);
        Assert.True(music.source.volume < 1f);
        // There are three blood points in the remains, and one Blood clone falls from each.
        Assert.Equal(3, Count("Blood(Clone)"));
        Assert.True(StepUntil(() => SceneManager.GetActiveScene().name == "PointsCounter"));
        Host.Step(10);
        Assert.Equal(1, pointsCounterLoads);
        Assert.Equal("Start", Statisctic.nextLevelName);
        Assert.True(Statisctic.timeT > 0);
        // timeT is compared against DebugUI.timeCurrent cast to int.
        Assert.Equal((int)DebugUI.timeCurrent, Statisctic.timeT);
        // The weapon values come from ArmPlayer: weapon 2 at level 2.
        Assert.Equal(2, Statisctic.weapon);
        Assert.Equal(2, Statisctic.weaponLevel);
        Assert.Empty(Host.errors);
    }
}
