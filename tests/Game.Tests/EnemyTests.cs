/*
 * Builds each kind of enemy in code as its scene and prefabs would, with floors, walls, triggers
 * and a player around it, then advances frames and checks positions, tags, layers, sorting orders,
 * animator flags, spawned objects and the player's health. The static helpers supply the pieces:
 * Box and Child place colliders and positioned child transforms, while Runner, SniperPrefab and
 * TurretPrefab assemble enemies with their cross-references already wired. Pointers and Sectors
 * fill muzzle and sprite fields by reflection from the field names. Each test builds inside
 * Host.Build, moves time with Host.Step or StepUntil, and ends by asserting that Host.errors is
 * empty. The frame counts agree with sixty steps a second: the roof gun's bullet at speed 6 covers
 * three units in thirty steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Runners, snipers, turrets, flyers and grenade throwers, each built as its scene and
// prefabs would build it and driven through frames. Difficulty is hard (2), where the enemies'
// Start keeps the inspector numbers set here.
public class EnemyTests : GameTest
{
    /// <summary>
    /// GroundLayer serves both as a layer index (Box puts solids on it) and, shifted as 1 &lt;&lt;
    /// GroundLayer, as the raycast mask the runners and spawners search with.
    /// </summary>
    const int GroundLayer = Scenes.GroundLayer, EnemyLayer = Scenes.EnemyLayer;

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test's Host.Build and
    /// the enemies' Start sees difficulty 2 when they are created.
    /// </summary>
    public EnemyTests()
    {
        // At 2 the Hard variants set in the tests, such as speedHard, shootingDelayMaxHard and
        // startShootingDelayHard, are the values in play.
        Manager.difficulty = 2;
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Prefab(string name, params Type[] components)
    {
        // Makes a parentless object with the given components and registers it through
        // Host.MakePrefab. With no component types, as in Prefab("RunnerCorpse"), it yields a bare
        // object whose only use is to be found by name.
        return Host.MakePrefab(Scenes.Make(name, null, components));
    }

    // A solid on the Ground layer (floors, walls), or a trigger on the default layer.
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        GameObject box = Scenes.Make(name, null, typeof(BoxCollider2D));
        // Triggers go to layer 0, not the Ground layer, so the Ground masks used for walls and
        // floors ignore them, while the trigger still reports overlaps to the runners that touch
        // it.
        box.layer = trigger ? 0 : GroundLayer;
        box.transform.position = new Vector3(x, y, 0f);
        // The size is centred on (x, y). Box("Floor", 0, -1.5, 40, 1) spans x -20 to 20 with its
        // top at y -1, so a runner standing one unit above it sits at y 0, as the runner tests
        // assert.
        box.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        box.GetComponent<BoxCollider2D>().isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Places a named child under the given component's object at a local offset, so its world
    /// position follows the parent. A door at x -1 with Child(door, "LerpExitPos", 3f) has its exit
    /// at world x 2.
    /// </summary>
    static Transform Child(Component parent, string name, float x, float y = 0f)
    {
        // Taking a Component lets callers pass either a MonoBehaviour or a Transform, because
        // parent.transform resolves to the object's transform in both cases.
        Transform child = Scenes.Make(name, parent.transform).transform;
        child.localPosition = new Vector3(x, y, 0f);
        return child;
    }

    static T[] All<T>() where T : Object
    {
        // Returns the objects of type T that the scene holds at call time, so a count taken after
        // a Step reflects that frame's spawns and removals.
        return Object.FindObjectsOfType<T>();
    }

    // Runs frames until the condition holds, at most max; true if it came.
    static bool StepUntil(Func<bool> condition, int max)
    {
        // The condition is checked before each step, so no frame runs if it already holds, and at
        // most max frames run when it never does.
        for (int i = 0; i < max && !condition(); i++)
            Host.Step();
        // Re-evaluated after the loop, which makes the result true both when the condition held at
        // the start and when it came true on the last allowed step.
        return condition();
    }

    static GameObject[] Named(string name)
    {
        // Matching on a prefix also catches instances whose names carry a suffix after the given
        // name, and returns an empty array when nothing matches.
        return Array.FindAll(Host.SceneObjects(), go => go.name.StartsWith(name));
    }

    static AudioClip Clip(string name)
    {
        // A mono clip of 22050 samples at 44100 Hz, so half a second long and not streamed. The
        // name is what the tests compare against clip.name.
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }

    // A runner as its prefab is made: drawn, hittable through HealthChild, a kinematic body so
    // triggers see it, standing 1 unit above the floor it finds below.
    static GameObject Runner(float dirX, Vector3 exit, GameObject corpse = null)
    {
        // The full component set the runner AIs and spawners reach for: Health for hit points,
        // HealthChild as the part that takes Damage, EnemyHealth for death and corpses, AI_basic
        // for the spawn-exit positions and AI_Runner for movement.
        GameObject runner = Scenes.Make("Runner", null, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(Health), typeof(HealthChild), typeof(EnemyHealth), typeof(AI_basic), typeof(AI_Runner));
        // Starts tagged Enemy on the Enemy layer. The spawner test shows the spawner switching it
        // to Untagged and layer 0 while it comes out, and back to these once it is past its marks.
        runner.tag = "Enemy";
        runner.layer = EnemyLayer;
        runner.GetComponent<SpriteRenderer>().sprite = new Sprite("Runner", 1f, 2f);
        runner.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        runner.GetComponent<CapsuleCollider2D>().size = new Vector2(0.8f, 2f);
        // The capsule, 0.8 wide and 2 tall, is a trigger, so the runner never blocks other bodies
        // but still registers Jumper and other trigger contacts.
        runner.GetComponent<CapsuleCollider2D>().isTrigger = true;
        Health health = runner.GetComponent<Health>();
        // Three hit points, so Damage(3) in the tests is exactly a kill.
        health.health = health.healthMax = 3;
        EnemyHealth enemyHealth = runner.GetComponent<EnemyHealth>();
        // HealthChild and EnemyHealth share one Health, so damage dealt through HealthChild
        // reduces the same value that EnemyHealth watches for death.
        runner.GetComponent<HealthChild>().health = enemyHealth.health = health;
        // Empty collections rather than null give EnemyHealth's death handling nothing to skip or
        // retag.
        enemyHealth.notDestroyingObject = new GameObject[0];
        enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform>();
        // corpse may be null; only the spawner test passes one, and it checks that a RunnerCorpse
        // appears where the runner died.
        enemyHealth.corpses = corpse;
        enemyHealth.destroyWithoutCorpses = true;
        AI_basic basic = runner.GetComponent<AI_basic>();
        // One point serves as damageable mark, layer-change mark and exit of the entrance lerp.
        // The spawner test passes x 3.8 and asserts the tag and layer only after the runner is
        // beyond it.
        basic.damageablePos = basic.changeLayerPos = basic.lerpExitPos = exit;
        AI_Runner ai = runner.GetComponent<AI_Runner>();
        ai.aiBasic = basic;
        // dirX is the running direction as a sign; Runner(1f, ...) runs right and RunnerPrefab's
        // default of -1 runs left.
        ai.dirX = dirX;
        ai.speedEasy = 1f;
        ai.speedNormal = 1.5f;
        // With difficulty 2 this is the speed that applies, two units a second: the jumper
        // starting at x -4 reaches its jump point at -2 in about one second.
        ai.speedHard = 2f;
        ai.speedY = 1f;
        ai.localScaleModX = 1f;
        ai.wallDetectionWidth = 0.2f;
        // One unit down to the floor matches the standing height: on a floor whose top is at -1
        // the runner settles at y 0.
        ai.floorDetectionHeight = 1f;
        // Sorting order -1 draws the runner behind its spawner while it is being born and 5 draws
        // it in front afterwards; both values are asserted in the spawner tests.
        ai.borningSpriteLayer = -1;
        ai.normalSpriteLayer = 5;
        // Walls and floors are both looked for on the Ground layer only, so Box solids count and
        // trigger boxes on layer 0 do not.
        ai.layerObstacle = 1 << GroundLayer;
        ai.layerFloor = 1 << GroundLayer;
        return runner;
    }

    /// <summary>
    /// A left-running runner with its marks at the origin, registered as a prefab for spawners that
    /// set their own direction and positions.
    /// </summary>
    static GameObject RunnerPrefab(float dirX = -1f)
    {
        return Host.MakePrefab(Runner(dirX, Vector3.zero));
    }

    // The enemies' usual bullet: flies along its right axis and hurts what is tagged Player.
    static GameObject ThickBullet(float speed = 10f)
    {
        // Bullets found in the tests by EnemyBulletThick; the roof gun and the underground turret
        // pass a speed of 0 so that the speed they give the bullet is what moves it.
        GameObject bullet = Prefab("EnemyBullet", typeof(SpriteRenderer), typeof(EnemyBulletThick));
        EnemyBulletThick thick = bullet.GetComponent<EnemyBulletThick>();
        thick.speed = speed;
        thick.maxLifeTime = 3f;
        thick.damage = 1;
        // Mask 1 is bit 0 only, the default layer, and sizeOfRaycastingShape is the 0.2 by 0.2 box
        // the bullet sweeps for hits.
        thick.layerMask = 1;
        thick.sizeOfRaycastingShape = new Vector2(0.2f, 0.2f);
        return bullet;
    }

    static GameObject AngledBullet()
    {
        // The bullet type the wall cannon and round turrets fire, found in the tests by
        // EnemyBulletSelfAngled; it carries the same speed, lifetime, damage and mask as the thick
        // bullet but no sweep box.
        GameObject bullet = Prefab("AngledBullet", typeof(SpriteRenderer), typeof(EnemyBulletSelfAngled));
        EnemyBulletSelfAngled angled = bullet.GetComponent<EnemyBulletSelfAngled>();
        angled.speed = 10f;
        angled.maxLifeTime = 3f;
        angled.damage = 1;
        angled.layerMask = 1;
        return bullet;
    }

    // Fills the ten pointer_FROM_TO muzzle fields of a sniper with children half a unit out in the
    // middle of each sector.
    static void Pointers(MonoBehaviour sniper)
    {
        // GetFields with no binding flags returns the public fields, so only public pointer_
        // fields on the sniper script are filled.
        foreach (System.Reflection.FieldInfo field in sniper.GetType().GetFields())
        {
            if (!field.Name.StartsWith("pointer_"))
                continue;
            // "pointer_165_195" splits into "pointer", "165" and "195", giving the sector's start
            // and end in degrees.
            string[] sector = field.Name.Split('_');
            float from = float.Parse(sector[1]), to = float.Parse(sector[2]);
            // Angles count from the right, anticlockwise. pointer_165_195 gives a middle of 180
            // degrees; a wrapping sector such as 345_15 has from > to and takes (345 + 15 + 360) /
            // 2 = 360, pointing right again.
            float middle = (from < to ? (from + to) / 2f : (from + to + 360f) / 2f) * (float)Math.PI / 180f;
            // The muzzle sits half a unit from the sniper along the sector's middle; for
            // pointer_165_195 that is local (-0.5, 0), the muzzle the shaft test expects a shot at
            // a player on the left to come from.
            field.SetValue(sniper, Child(sniper, field.Name, 0.5f * (float)Math.Cos(middle), 0.5f * (float)Math.Sin(middle)));
        }
    }

    // Gives a round turret a sprite for each of its Sprite fields (named after the field) and a
    // muzzle half a unit out for each posANGLE field (angle 0 points up, as the turret aims).
    static void Sectors(MonoBehaviour turret)
    {
        foreach (System.Reflection.FieldInfo field in turret.GetType().GetFields())
        {
            // Each Sprite field receives a sprite named after the field, so assertions on
            // spRenderer.sprite.name such as "r45" or "r_90" read which sector sprite the turret
            // chose.
            if (field.FieldType == typeof(Sprite))
                field.SetValue(turret, new Sprite(field.Name, 1f, 1f));
            else if (field.FieldType == typeof(Transform) && field.Name.StartsWith("pos"))
            {
                // Underscores become decimal points before parsing, so pos22_5 reads as 22.5;
                // adding 90 makes angle 0 point up, and pos45 ends at 135 degrees, local (-0.354,
                // 0.354).
                float angle = (float.Parse(field.Name.Substring(3).Replace('_', '.'), System.Globalization.CultureInfo.InvariantCulture) + 90f) * (float)Math.PI / 180f;
                field.SetValue(turret, Child(turret, field.Name, 0.5f * (float)Math.Cos(angle), 0.5f * (float)Math.Sin(angle)));
            }
        }
    }

    // ---------------------------------------------------------------- runners

    [Fact]
    public void RunnersComeOutFromBehindTheSpawnerBecomeEnemiesAndDieIntoCorpses()
    {
        // Declared outside the build lambda so the assertions after Host.Build can still reach the
        // spawner.
        Spawner spawner = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            spawner = Scenes.Make("Spawner", null, typeof(SpriteRenderer), typeof(Spawner)).GetComponent<Spawner>();
            // The spawner stands at x 6, so the child offsets below put the spawn point at world x
            // 8 and the exit at world x 4.
            spawner.transform.position = new Vector3(6f, 0f, 0f);
            spawner.spawnPos = Child(spawner, "SpawnPos", 2f);
            spawner.exitPos = Child(spawner, "ExitPos", -2f);
            // The runner prefab itself says dirX 1, yet the test expects a localScale.x of -1
            // after 40 frames, matching the spawner's own dirX of -1 set below.
            spawner.enemyPrefab = Host.MakePrefab(Runner(1f, new Vector3(3.8f, 0f, 0f), Prefab("RunnerCorpse")));
            spawner.listOfSpawnedEnemies = new List<GameObject>();
            // One runner alive at a time out of two in all; the later assertions check that the
            // second comes only after the first dies and that hasTroopsToSpawn turns false
            // afterwards.
            spawner.hasTroopsToSpawn = true;
            spawner.numberOfActiveEnemies = 1;
            spawner.numberOfEnemiesToSpawn = 2;
            spawner.spawnDelayMax = 0.5f;
            spawner.dirX = -1f;
        });
        // Forty frames in, exactly one runner exists and it is still in its spawning state:
        // untagged, on layer 0 and sorted at -1 behind the spawner.
        Host.Step(40);
        AI_Runner runner = Assert.Single(All<AI_Runner>());
        Assert.Equal("Untagged", runner.tag);
        Assert.Equal(0, runner.gameObject.layer);
        Assert.Equal(-1, runner.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(-1f, runner.transform.localScale.x);

        // Past the exit (x 4) it is drawn in front, and past its damageable mark (x 3.8) it can be hit.
        Host.Step(150);
        // Between x 2 and 3.5 it has passed both the exit at 4 and the damageable mark at 3.8
        // while running left.
        Assert.InRange(runner.transform.position.x, 2f, 3.5f);
        Assert.Equal(0f, runner.transform.position.y, 3);
        Assert.Equal("Enemy", runner.tag);
        Assert.Equal(EnemyLayer, runner.gameObject.layer);
        Assert.Equal(5, runner.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Single(All<AI_Runner>());

        // The position is taken before the kill so the corpse can be checked against where the
        // runner died.
        Vector3 at = runner.transform.position;
        runner.GetComponent<HealthChild>().Damage(3);
        Host.Step();
        // runner still holds its reference, so this == null can only be true through the engine
        // Object equality, which reports a destroyed object as null.
        Assert.True(runner == null);
        GameObject corpse = Assert.Single(Named("RunnerCorpse"));
        // Compared to one decimal place, allowing for small differences in where the corpse is
        // placed.
        Assert.Equal(at.x, corpse.transform.position.x, 1);

        // The second and last runner comes once the first is gone; then the spawner is spent.
        Host.Step(40);
        runner = Assert.Single(All<AI_Runner>());
        runner.GetComponent<HealthChild>().Damage(3);
        // The second runner is killed straight away; forty more frames with no new runner and a
        // false hasTroopsToSpawn show both slots of numberOfEnemiesToSpawn used up.
        Host.Step(40);
        Assert.Empty(All<AI_Runner>());
        Assert.False(spawner.hasTroopsToSpawn);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void DoorSpawnerOpensBehindTheCameraAndItsRunnerFlashEndsAtTheExit()
    {
        Spawner_Runner door = null;
        Spawner_runner_Signal signal = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            // The wall spans x 5 to 6 on the Ground layer, the obstacle the runner turns at later
            // in the test.
            Box("Wall", 5.5f, 0f, 1f, 4f);
            door = Scenes.Make("Door", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Spawner_Runner)).GetComponent<Spawner_Runner>();
            // With the door at x -1, the children below are at world x -1 for the spawn point, 1
            // for the layer-change and damageable mark and 2 for the lerp exit.
            door.transform.position = new Vector3(-1f, 0f, 0f);
            door.anim = door.GetComponent<Animator>();
            door.audioSource = door.GetComponent<AudioSource>();
            door.audioSource.clip = Clip("Door");
            // The prefab runs left, but the door's dirX of 1 sends its runner right toward the
            // wall.
            door.enemyPrefab = RunnerPrefab();
            door.listOfSpawnedEnemies = new List<GameObject>();
            door.hasTroopsToSpawn = true;
            door.numberOfActiveEnemies = 1;
            door.numberOfEnemiesToSpawn = 1;
            door.numberOfEnemiesInPackMax = 1;
            door.enemyStartSpawnLayer = -1;
            // These are the sorting orders the runner moves between, -1 while inside the door and
            // 5 once out, and they match the Runner helper's own values.
            door.enemyEndSpawnLayer = 5;
            door.spawnPos = Child(door, "SpawnPos", 0f);
            door.changeLayerPos = door.damageablePos = Child(door, "ChangeLayerPos", 2f);
            door.lerpExitPos = Child(door, "LerpExitPos", 3f);
            door.packDelayMax = 0.5f;
            door.spawnDelayMax = 0.1f;
            door.dirX = 1f;
            // Opaque black; the test reads it back as the runner material's _FlashColor, and later
            // checks _FlashAmount falling back to 0.
            door.darknessColor = new Color(0f, 0f, 0f, 1f);
            signal = Scenes.Make("Signal", null, typeof(Animator), typeof(Spawner_runner_Signal)).GetComponent<Spawner_runner_Signal>();
            signal.spawner = door;
            signal.anim = signal.GetComponent<Animator>();
            signal.prespawnTime = 0.3f;
        });
        // Two frames suffice for the door to set Open and start its sound with the player at the
        // origin.
        Host.Step(2);
        Assert.True(door.anim.GetBool("Open"));
        Assert.True(door.audioSource.isPlaying);
        // Thirty frames later there is still no runner: the door waits for EndOpenDoor.
        Host.Step(30);
        Assert.Empty(All<AI_Runner>());

        // SendMessage calls EndOpenDoor by name on the door object's components, starting the
        // spawn countdown.
        door.SendMessage("EndOpenDoor");
        Host.Step(20);
        // The signal opens before the runner arrives, and after 20 more frames it is closed again
        // with the runner out.
        Assert.True(signal.anim.GetBool("Open"));
        Host.Step(20);
        AI_Runner runner = Assert.Single(All<AI_Runner>());
        Assert.False(signal.anim.GetBool("Open"));
        // The material is read once, and the same reference is checked again after the runner has
        // run out and back.
        Material material = runner.GetComponent<SpriteRenderer>().material;
        Assert.Equal(new Color(0f, 0f, 0f, 1f), material.GetColor("_FlashColor"));
        Host.Step(30);
        // Thirty frames after spawning the flash amount sits between 0.2 and 0.9, partway through
        // its fade.
        Assert.InRange(material.GetFloat("_FlashAmount"), 0.2f, 0.9f);

        // It runs out past the exit (x 2), turns at the wall and comes back: the flash stays off.
        Host.Step(150);
        // Running right, it meets the wall at x 5 and comes back with dirX -1, its entrance lerp
        // over.
        Assert.Equal(-1f, runner.dirX);
        Assert.False(runner.lerpIsActive);
        Host.Step(90);
        // Ninety frames later it is back between x -1 and 1.5 and its flash is still off, so
        // passing the door's marks again does not restart the effect.
        Assert.InRange(runner.transform.position.x, -1f, 1.5f);
        Assert.Equal(0f, material.GetFloat("_FlashAmount"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BreakableDoorReleasesPacksUntilDestroyedThenExplodesAndCloses()
    {
        Spawner_runner_normal door = null;
        Spawner_runner_normal_Signal signal = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            door = Scenes.Make("Door", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Health), typeof(Spawner_runner_normal)).GetComponent<Spawner_runner_normal>();
            // With the door at x 4, the hit box is at (4, 1), the explosion point at (4, 0.5) and
            // the shared exit at x 3.
            door.transform.position = new Vector3(4f, 0f, 0f);
            door.anim = door.GetComponent<Animator>();
            door.audioSource = door.GetComponent<AudioSource>();
            door.audioSource.clip = Clip("Door");
            door.enemyHealth = door.GetComponent<Health>();
            door.enemyHealth.health = door.enemyHealth.healthMax = 5;
            door.hitBox = Child(door, "HitBox", 0f, 1f).gameObject;
            door.explosionPos = Child(door, "ExplosionPos", 0f, 0.5f);
            GameObject explosion = Prefab("DoorExplosion", typeof(RandomExplosion));
            // startOnCommand is set on the explosion prefab; the test later reads corpsesPos from
            // the spawned RandomExplosion.
            explosion.GetComponent<RandomExplosion>().startOnCommand = true;
            door.corpsesPrefab = explosion;
            door.enemyPrefab = RunnerPrefab();
            door.numberOfEnemiesInPackMax = 2;
            door.spawnPos = Child(door, "SpawnPos", 0f);
            // One child serves as layer-change point, lerp exit and damageable mark, all at world
            // x 3.
            door.changeLayerPos = door.lerpExitPos = door.damageablePos = Child(door, "ExitPos", -1f);
            door.packDelayMax = 1f;
            door.spawnDelayMax = 0.2f;
            door.dirX = -1f;
            // The door at x 4 is within five units of the camera at the origin, so it opens within
            // the first three frames.
            door.distanceToCameraToOpen = 5f;
            // Half a second is 30 frames, which is why the door is not yet closing 21 frames after
            // its death but is by frame 41.
            door.delayBeforeDoorClosedMax = 0.5f;
            signal = Scenes.Make("Signal", null, typeof(Animator), typeof(Spawner_runner_normal_Signal)).GetComponent<Spawner_runner_normal_Signal>();
            signal.spawner = door;
            signal.anim = signal.GetComponent<Animator>();
            signal.prespawnTime = 0.3f;
        });
        Host.Step(3);
        Assert.True(door.anim.GetBool("Open"));
        Assert.True(door.audioSource.isPlaying);
        // The packs begin only after the door receives EndOpenDoor; SendMessage invokes it at
        // once.
        door.SendMessage("EndOpenDoor");
        Host.Step(50);
        Assert.Empty(All<AI_Runner>());
        Assert.True(signal.anim.GetBool("Open"));
        Host.Step(40);
        // The signal has closed again and the first pack of numberOfEnemiesInPackMax, two runners,
        // is out.
        Assert.Equal(2, All<AI_Runner>().Length);
        Assert.False(signal.anim.GetBool("Open"));

        // The next pack comes after the pack delay, whatever is still alive.
        Host.Step(85);
        // Four runners: the second pack arrived while the first was still alive.
        Assert.Equal(4, All<AI_Runner>().Length);

        // Five damage against five health destroys the door; the explosion is spawned at
        // explosionPos on the next frame.
        door.enemyHealth.Damage(5);
        Host.Step();
        RandomExplosion boom = Assert.Single(All<RandomExplosion>());
        Assert.Equal(new Vector3(4f, 0.5f, 0f), boom.transform.position);
        // corpsesPos is the hit box's world position (4, 1), and the hit box is switched off so
        // the broken door can no longer be hit.
        Assert.Equal(new Vector3(4f, 1f, 0f), boom.corpsesPos);
        Assert.False(door.hitBox.activeSelf);
        Host.Step(20);
        Assert.False(door.anim.GetBool("Close"));
        Host.Step(20);
        Assert.True(door.anim.GetBool("Close"));
        Host.Step(60);
        // The four runners from before the explosion remain and no new ones appear in the next 60
        // frames.
        Assert.Equal(4, All<AI_Runner>().Length);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void JumperSendsARunnerOverAGapAndATurningJumperSendsOneBack()
    {
        AI_Runner jumper = null, turner = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            // The left floor spans x -10 to 0 and the right floor 1.5 to 11.5, both with tops at y
            // -1, leaving a gap from 0 to 1.5.
            Box("FloorLeft", -5f, -1.5f, 10f, 1f);
            Box("FloorRight", 6.5f, -1.5f, 10f, 1f);
            // A trigger box with a Jumper at x -2, on layer 0 so runners still treat the floor as
            // continuous; jumpPowerX, jumpPowerY and dirX are the take-off values it hands to the
            // runner.
            Jumper jump = Box("JumpPoint", -2f, 0f, 0.2f, 2f, true).AddComponent<Jumper>();
            jump.jumpPowerX = 4f;
            jump.jumpPowerY = -0.3f;
            jump.dirX = 1f;
            // A second trigger at x -6 only reverses direction; the turner, starting at -7.2 and
            // running right, reaches it well within 50 frames.
            Box("TurnPoint", -6f, 0f, 0.2f, 2f, true).AddComponent<Jumper>().changeMovingDirection = true;
            jumper = Runner(1f, Vector3.zero).GetComponent<AI_Runner>();
            jumper.transform.position = new Vector3(-4f, 0f, 0f);
            turner = Runner(1f, Vector3.zero).GetComponent<AI_Runner>();
            turner.transform.position = new Vector3(-7.2f, 0f, 0f);
        });
        Host.Step(50);
        // The turner now runs left, and the jumper has touched its trigger and holds canJump
        // without having left the floor yet.
        Assert.Equal(-1f, turner.dirX);
        Assert.True(jumper.canJump);

        // It takes off at the edge (x 0), flies over the gap and lands on the far floor.
        Host.Step(80);
        // Mid-flight above y 1, then forty frames later it has landed on the far floor between x 2
        // and 5 at y 0.
        Assert.True(jumper.transform.position.y > 1f);
        Host.Step(40);
        Assert.InRange(jumper.transform.position.x, 2f, 5f);
        Assert.Equal(0f, jumper.transform.position.y, 3);
        Assert.False(jumper.jumping);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RandomSpawnerPutsRunnersOnEveryFloorAboveItsPointsUnlessBlocked()
    {
        Host.Build(() =>
        {
            Player(Vector3.zero);
            // Floor tops on the left: low at -2.75, high at 1.25, and the NonSpawnable roof at
            // 4.75. On the right a floor at -2.75 sits under a BlockSpawn ceiling.
            Box("LowFloor", -6f, -3f, 4f, 0.5f);
            Box("HighFloor", -6f, 1f, 4f, 0.5f);
            Box("Roof", -6f, 4.5f, 4f, 0.5f).tag = "NonSpawnable";
            Box("RightFloor", 6f, -3f, 4f, 0.5f);
            Box("Ceiling", 6f, 3f, 4f, 0.5f).tag = "BlockSpawn";
            RandomSpawner spawner = Scenes.Make("RandomSpawner", null, typeof(RandomSpawner)).GetComponent<RandomSpawner>();
            // The two spawn points sit at y -4, below every floor above them, at x -6 and 6.
            spawner.leftPos = Child(spawner, "Left", -6f, -4f);
            spawner.rightPos = Child(spawner, "Right", 6f, -4f);
            spawner.layerMaskRandomSpawner = 1 << GroundLayer;
            // One enemy type with a 100 percent share and chanceToSpawn of 100, so each of the
            // three tries yields a runner of this kind.
            spawner.goEnemyList = new[] { RunnerPrefab() };
            spawner.percentageList = new[] { 100 };
            spawner.numberOfTriesToSpawn = 3;
            spawner.chanceToSpawn = 100f;
            spawner.borningOffsetY = 1.5f;
            spawner.delayBetweenSpawnInOnePack = 0.1f;
            spawner.spawnDelayMinLeft = spawner.spawnDelayMinRight = 0.5f;
        });
        // The first pack is due after 0.5 s plus 0.1 s for each try; three tries 0.1 s apart.
        Host.Step(46);
        // At 46 frames, about 0.77 s, nothing has spawned; the first try falls at 0.8 s.
        Assert.Empty(All<AI_Runner>());
        Host.Step(20);
        AI_Runner[] runners = All<AI_Runner>();
        Assert.Equal(3, runners.Length);
        float[] heights = Array.ConvertAll(runners, r => r.transform.position.y);
        Array.Sort(heights);
        // A runner stands one unit above the floor top: two on the low floor at -2.75 + 1 = -1.75
        // and one on the high floor at 1.25 + 1 = 2.25. None appear on the roof or on the right
        // side.
        Assert.Equal(new[] { -1.75f, -1.75f, 2.25f }, heights);
        foreach (AI_Runner runner in runners)
        {
            // All three face right, stay within x -6 to -5 over the left spawn point, and are
            // drawn at order 5 in front.
            Assert.Equal(1f, runner.dirX);
            Assert.InRange(runner.transform.position.x, -6f, -5f);
            Assert.Equal(5, runner.GetComponent<SpriteRenderer>().sortingOrder);
        }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BossSpawnerFirstPackHasTheMinimumCount()
    {
        AI_BOSS_1 boss = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            RandomSpawnerCustom spawner = Scenes.Make("BossSpawner", null, typeof(SpriteRenderer), typeof(RandomSpawnerCustom)).GetComponent<RandomSpawnerCustom>();
            spawner.transform.position = new Vector3(-4f, 0f, 0f);
            spawner.goEnemy = RunnerPrefab();
            spawner.spawnDelayMinLeft = 0.5f;
            spawner.delayBetweenSpawnInOnePack = 0.1f;
            spawner.numberOfEnemiesToSpawnMinLeft = 2;
            // The boss's face display plays no part here; the spawner only reads its flag.
            spawner.boss = boss = Scenes.Make("Boss", null, typeof(AI_BOSS_1)).GetComponent<AI_BOSS_1>();
            // Disabled so its own update does not run; the test sets activated directly.
            boss.enabled = false;
        });
        // Thirty frames with the boss inactive give no runners, although the 0.5 s delay has
        // passed.
        Host.Step(30);
        Assert.Empty(All<AI_Runner>());
        boss.activated = true;
        // Forty-five frames after activation, 0.75 s, the first pack of
        // numberOfEnemiesToSpawnMinLeft, two runners, is out, both running right toward the player
        // from x -4.
        Host.Step(45);
        AI_Runner[] runners = All<AI_Runner>();
        Assert.Equal(2, runners.Length);
        Assert.All(runners, r => Assert.Equal(1f, r.dirX));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TouchedTriggerWakesAnOffscreenSpawnerThatStopsOnceSeen()
    {
        GameObject crawlerSpawner = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            // This floor spans x -14 to 26, so runners from the spawner at x 12 have ground to
            // walk on.
            Box("Floor", 6f, -1.5f, 40f, 1f);
            crawlerSpawner = Scenes.Make("CrawlerSpawner", null, typeof(SpriteRenderer), typeof(InvisibleSpawnerCrowler));
            crawlerSpawner.transform.position = new Vector3(12f, 0f, 0f);
            InvisibleSpawnerCrowler spawner = crawlerSpawner.GetComponent<InvisibleSpawnerCrowler>();
            spawner.go = RunnerPrefab();
            spawner.spawnDelayMin = spawner.spawnDelayMax = 0.5f;
            spawner.dirX = -1f;
            // Deactivated before the trigger is built; only SpawnerTrigger's reference can bring
            // it back.
            crawlerSpawner.SetActive(false);
            Box("Trigger", 3f, 0f, 1f, 2f, true).AddComponent<SpawnerTrigger>().go = crawlerSpawner;
        });
        // With the player at the origin, away from the trigger at x 3, the inactive spawner
        // produces nothing in a full second.
        Host.Step(60);
        Assert.Empty(All<AI_Runner>());

        // Moving the player onto the trigger box makes the contact that wakes the spawner.
        Manager.player.transform.position = new Vector3(3f, 0f, 0f);
        Host.Step(40);
        // GameObject.Find returns a plain null here, so Assert.Null works: the trigger object has
        // removed itself.
        Assert.Null(GameObject.Find("Trigger"));
        AI_Runner runner = Assert.Single(All<AI_Runner>());
        Assert.Equal(-1f, runner.dirX);
        // The first runner has come out at the spawner's x 12 and moved less than a unit left.
        Assert.InRange(runner.transform.position.x, 11f, 12f);

        // Moving the camera onto the spawner puts it in view, and the assertion after one frame
        // shows it destroys itself then.
        Camera.main.transform.position = new Vector3(12f, 0f, -10f);
        Host.Step();
        Assert.True(crawlerSpawner == null);
        // The count taken now must hold for a further second, showing no spawns continue once the
        // spawner is gone.
        int count = All<AI_Runner>().Length;
        Host.Step(60);
        Assert.Equal(count, All<AI_Runner>().Length);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ShaftAndSimpleSpawnersSpawnOnTimersWhileSeenAndGoWhenLeft()
    {
        SpawnerShaftEndless shaft = null;
        SimpleSpawner simple = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            shaft = Scenes.Make("Shaft", null, typeof(SpriteRenderer), typeof(SpawnerShaftEndless)).GetComponent<SpawnerShaftEndless>();
            shaft.transform.position = new Vector3(6f, 0f, 0f);
            // Both spawners use their own transform as the spawn point, the shaft at x 6 sending
            // runners left and the simple one at -6 sending them right.
            shaft.spawnPos = shaft.transform;
            shaft.enemyPrefab = RunnerPrefab();
            shaft.dirX = -1f;
            shaft.spawnDelayMax = 0.2f;
            shaft.numberOfEnemiesInPackMax = 2;
            shaft.packDelayMax = 1f;
            simple = Scenes.Make("SimpleSpawner", null, typeof(SpriteRenderer), typeof(SimpleSpawner)).GetComponent<SimpleSpawner>();
            simple.transform.position = new Vector3(-6f, 0f, 0f);
            simple.spawnPos = simple.transform;
            simple.listOfEnemies = new[] { RunnerPrefab(1f) };
            simple.spawnDelayMax = 0.5f;
        });
        // A pack of two 0.2 s apart, then a 1 s pause before the next pack.
        Host.Step(35);
        // At 35 frames the shaft has released its pack of two, and the simple spawner, on its 0.5
        // s timer, one runner.
        Assert.Equal(2, Array.FindAll(All<AI_Runner>(), r => r.dirX < 0f).Length);
        Assert.Single(Array.FindAll(All<AI_Runner>(), r => r.dirX > 0f));
        // At 95 frames the shaft is still in its pack pause with two runners out, while the simple
        // spawner is up to three.
        Host.Step(60);
        Assert.Equal(2, Array.FindAll(All<AI_Runner>(), r => r.dirX < 0f).Length);
        Assert.Equal(3, Array.FindAll(All<AI_Runner>(), r => r.dirX > 0f).Length);
        Host.Step(15);
        // Fifteen frames later the shaft's next pack has started.
        Assert.Equal(3, Array.FindAll(All<AI_Runner>(), r => r.dirX < 0f).Length);

        // Moving the camera twenty units up takes both spawners out of view, and both are
        // destroyed within one frame.
        Camera.main.transform.position = new Vector3(0f, 20f, -10f);
        Host.Step();
        Assert.True(shaft == null);
        Assert.True(simple == null);
        Assert.Empty(Host.errors);
    }

    // ---------------------------------------------------------------- snipers

    static GameObject SniperPrefab()
    {
        // A sniper built like the runner, but with a solid box collider, four hit points and no
        // movement; the shaft test's runner becomes this prefab.
        GameObject sniper = Scenes.Make("Sniper", null, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(Health), typeof(HealthChild), typeof(EnemyHealth), typeof(AI_Sniper));
        sniper.layer = EnemyLayer;
        sniper.GetComponent<SpriteRenderer>().sprite = new Sprite("Sniper", 1f, 2f);
        sniper.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 2f);
        Health health = sniper.GetComponent<Health>();
        health.health = health.healthMax = 4;
        EnemyHealth enemyHealth = sniper.GetComponent<EnemyHealth>();
        sniper.GetComponent<HealthChild>().health = enemyHealth.health = health;
        enemyHealth.notDestroyingObject = new GameObject[0];
        enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform>();
        AI_Sniper ai = sniper.GetComponent<AI_Sniper>();
        ai.anim = sniper.GetComponent<Animator>();
        // The sniper's bullet is the thick bullet at speed 10.
        ai.goBullet = ThickBullet();
        // Hard values: one second between shots and a 0.5 s start delay, which the shaft test
        // reads as half its delay already gone.
        ai.shootingDelayMaxHard = 1f;
        ai.startShootingDelayHard = 0.5f;
        // Fills the sniper's pointer_ muzzles, so the shot can be checked against pointer_165_195.
        Pointers(ai);
        return Host.MakePrefab(sniper);
    }

    [Fact]
    public void ShaftRunnerStopsAndTurnsIntoASniperThatShootsThePlayer()
    {
        SpawnerShaft shaft = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            shaft = Scenes.Make("Shaft", null, typeof(SpriteRenderer), typeof(Animator), typeof(Health), typeof(SpawnerShaft)).GetComponent<SpawnerShaft>();
            // Shaft at x 6 with its stop point at world x 4, where the runner turns into the
            // sniper.
            shaft.transform.position = new Vector3(6f, 0f, 0f);
            shaft.anim = shaft.GetComponent<Animator>();
            shaft.enemyHealth = shaft.GetComponent<Health>();
            shaft.enemyHealth.health = 5;
            shaft.spawnPos = shaft.transform;
            shaft.stopPos = Child(shaft, "StopPos", -2f);
            shaft.dirX = -1f;
            shaft.spawnDelayMax = 0.5f;
            // The shaft closes half a second after spawning, checked through its Close flag 30
            // frames after Spawn.
            shaft.stayOpenAfterSpawnMax = 0.5f;
            GameObject runner = Scenes.Make("RunnerToSniper", null, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Health), typeof(AI_RunnerToSniper));
            runner.layer = EnemyLayer;
            runner.GetComponent<SpriteRenderer>().sprite = new Sprite("Runner", 1f, 2f);
            // A dynamic body with rotation frozen, so it moves under the speed of 120 and cannot
            // tip over.
            runner.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            runner.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 2f);
            runner.GetComponent<Health>().health = 4;
            AI_RunnerToSniper ai = runner.GetComponent<AI_RunnerToSniper>();
            ai.speed = 120f;
            ai.localScaleModX = 1f;
            // newEnemy is the prefab created at the stop point; the test expects its health to be
            // the runner's remaining health, not the sniper's own four.
            ai.newEnemy = SniperPrefab();
            shaft.enemyPrefab = Host.MakePrefab(runner);
        });
        // Forty frames open the shaft but produce no runner: the runner appears only once Spawn is
        // sent.
        Host.Step(40);
        Assert.True(shaft.anim.GetBool("Open"));
        Assert.Empty(All<AI_RunnerToSniper>());

        shaft.SendMessage("Spawn");
        Host.Step(30);
        AI_RunnerToSniper runnerToSniper = Assert.Single(All<AI_RunnerToSniper>());
        // Thirty frames after Spawn the runner is between x 4.5 and 5.5, facing left, on its way
        // to the stop at 4.
        Assert.InRange(runnerToSniper.transform.position.x, 4.5f, 5.5f);
        Assert.Equal(-1f, runnerToSniper.transform.localScale.x);
        Assert.True(shaft.anim.GetBool("Close"));
        // One damage leaves 3 of 4, which the sniper must inherit.
        runnerToSniper.GetComponent<Health>().Damage(1);

        // At the stop point (x 4) the sniper takes its place with the health it had left.
        Host.Step(40);
        Assert.True(runnerToSniper == null);
        AI_Sniper sniper = Assert.Single(All<AI_Sniper>());
        Assert.Equal(4f, sniper.transform.position.x, 1);
        Assert.Equal(3, sniper.GetComponent<Health>().health);
        // The shaft records the sniper as its spawned child, which is how it tracks that an enemy
        // of its own is alive.
        Assert.Same(sniper.gameObject, shaft.spawnedChild);

        // Half its 1 s delay has passed at the start; the shot comes from the muzzle facing left.
        Assert.True(StepUntil(() => All<EnemyBulletThick>().Length > 0, 40));
        EnemyBulletThick bullet = Assert.Single(All<EnemyBulletThick>());
        // The bullet leaves from the left-facing muzzle, at the sniper's x 4 minus 0.5, and x is
        // compared to the nearest whole unit.
        Assert.Equal(sniper.pointer_165_195.position.x, bullet.transform.position.x, 0);
        Host.Step(30);
        // One hit of damage 1 takes the player from 100 to 99.
        Assert.Equal(99, player.health);

        // No new runner while the sniper lives; its death opens the shaft again.
        shaft.anim.ResetTrigger("Open");
        Host.Step(60);
        Assert.False(shaft.anim.GetBool("Open"));
        // Three damage kills the sniper with its three remaining hit points, after which the shaft
        // sets Open again.
        sniper.GetComponent<Health>().Damage(3);
        Host.Step(40);
        Assert.True(sniper == null);
        Assert.True(shaft.anim.GetBool("Open"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void NestRollsItsSniperOutToShootAndHidesItOnTimers()
    {
        AI_Sniper_In_Hideout sniper = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            GameObject nest = Scenes.Make("Nest", null, typeof(SpriteRenderer), typeof(AI_basic), typeof(AI_Sniper_Nest));
            // The nest is at (4, 1) and sorts at 3; the assertion below expects the body renderer
            // at 2 once the sniper rolls out.
            nest.transform.position = new Vector3(4f, 1f, 0f);
            nest.GetComponent<SpriteRenderer>().sortingOrder = 3;
            nest.GetComponent<AI_basic>().getAggroWhenVisible = true;
            AI_Sniper_Nest ai = nest.GetComponent<AI_Sniper_Nest>();
            ai.ai_basic = nest.GetComponent<AI_basic>();
            ai.passiveTimeMax = 1f;
            ai.activeTimeMax = 1f;
            ai.shootingDelayMaxHard = 0.5f;
            ai.startShootingDelayHard = 0.5f;
            // The hideout sniper is a child of the nest, shares its AI_basic and thus its aggro,
            // and carries its own bullet and start delay.
            sniper = Scenes.Make("Sniper", nest.transform, typeof(SpriteRenderer), typeof(Animator), typeof(AI_Sniper_In_Hideout)).GetComponent<AI_Sniper_In_Hideout>();
            ai.sniper = sniper;
            sniper.ai_basic = ai.ai_basic;
            sniper.goBullet = ThickBullet();
            sniper.startShootingDelay = 0.5f;
            sniper.spRenderer = sniper.GetComponent<SpriteRenderer>();
            sniper.bodySpRenderer = Scenes.Make("Body", sniper.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            sniper.scaler = Child(sniper, "Scaler", 0f);
            // The hiding animation object holds a back reference to the sniper, so messages sent
            // to that object reach the sniper's hiding logic.
            GameObject hiding = Scenes.Make("Hiding", sniper.transform, typeof(SpriteRenderer), typeof(Animator), typeof(Sniper_In_Hideout_Hiding_Anim));
            hiding.GetComponent<Sniper_In_Hideout_Hiding_Anim>().mainScript = sniper;
            sniper.hidingAnim = hiding.GetComponent<Animator>();
            sniper.hidingSniperSpRenderer = hiding.GetComponent<SpriteRenderer>();
            // Only the alpha differs; the test reads spRenderer.color.a as 0 while hidden and 1
            // once rolled out.
            sniper.colorVisible = new Color(1f, 1f, 1f, 1f);
            sniper.colorInvisible = new Color(1f, 1f, 1f, 0f);
            Pointers(sniper);
        });
        Host.Step(2);
        // After two frames the sniper is hiding, its scaler is off and its sprite fully
        // transparent.
        Assert.True(sniper.hidingAnim.GetBool("Hiding"));
        Assert.False(sniper.scaler.gameObject.activeSelf);
        Assert.Equal(0f, sniper.spRenderer.color.a);

        // Half the passive second has run at the start; then it rolls out.
        Host.Step(35);
        // Thirty-seven frames in, the half second left of the passive time has run out: RollingOut
        // is set, but no shot yet.
        Assert.True(sniper.hidingAnim.GetBool("RollingOut"));
        Assert.Empty(All<EnemyBulletThick>());
        // SendMessage on the Animator component reaches every script on the Hiding object, so
        // RollOut completes the roll-out without any animation clip playing.
        sniper.hidingAnim.SendMessage("RollOut");
        Host.Step();
        Assert.True(sniper.scaler.gameObject.activeSelf);
        Assert.Equal(1f, sniper.spRenderer.color.a);
        // Rolled out: scaler on, sprite opaque, body drawn at order 2 and facing with scale x 1.
        Assert.Equal(2, sniper.bodySpRenderer.sortingOrder);
        Assert.Equal(1f, sniper.bodySpRenderer.transform.localScale.x);

        // A shot every 0.5 s, the first after 0.25 s, for the active time (1 s + 1 on any
        // difficulty); then it hides and stops.
        Host.Step(45);
        // Forty-five frames after rolling out, one shot has hit.
        Assert.Equal(99, player.health);
        // The Hiding trigger is still set from the start, so it is cleared here for the next
        // assertion to see a new hide.
        sniper.hidingAnim.ResetTrigger("Hiding");
        Host.Step(100);
        Assert.True(sniper.hidingAnim.GetBool("Hiding"));
        // Four hits over the active time before it hides, and sixty frames more add none.
        Assert.Equal(96, player.health);
        Host.Step(60);
        Assert.Equal(96, player.health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TrainDoorOpensNearTheCameraAndLeavesItsSniper()
    {
        SniperInTrain train = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            train = Scenes.Make("TrainDoor", null, typeof(Animator), typeof(SniperInTrain)).GetComponent<SniperInTrain>();
            // The door at x 10 is ten units from the camera at the origin, beyond its opening
            // distance of 8, so it stays closed.
            train.transform.position = new Vector3(10f, 0f, 0f);
            train.anim = train.GetComponent<Animator>();
            train.spawnPos = Child(train, "SpawnPos", 0f, 0.5f);
            train.sniperGO = SniperPrefab();
            train.distanceToCameraToOpen = 8f;
        });
        Host.Step(10);
        Assert.False(train.anim.GetBool("Open"));
        // With the camera at x 3 the door is seven units away, within 8, and it opens on the next
        // frame.
        Camera.main.transform.position = new Vector3(3f, 0f, -10f);
        Host.Step();
        Assert.True(train.anim.GetBool("Open"));
        // SpawnEnemy places the sniper at the spawn point (10, 0.5); a frame later the door object
        // is gone.
        train.SendMessage("SpawnEnemy");
        Host.Step();
        Assert.True(train == null);
        Assert.Equal(new Vector3(10f, 0.5f, 0f), Assert.Single(All<AI_Sniper>()).transform.position);
        Assert.Empty(Host.errors);
    }

    // ---------------------------------------------------------------- turrets

    // The armed turret that a pseudo box turns into (through TurretSpawn's unarmed one).
    static GameObject BoxTurret(GameObject armed)
    {
        // The unarmed turret is an intermediate stage: TurretSpawn holds the armed prefab that
        // later replaces it.
        GameObject unarmed = Prefab("UnarmedTurret", typeof(SpriteRenderer), typeof(TurretSpawn));
        unarmed.GetComponent<TurretSpawn>().turretArmed = armed;
        return unarmed;
    }

    static GameObject TurretPrefab()
    {
        // Three hit points, a death sprite named TurretDead for the dead-state check, and a muzzle
        // half a unit to the left.
        GameObject turret = Scenes.Make("Turret", null, typeof(SpriteRenderer), typeof(Animator), typeof(Health), typeof(AI_Turret));
        turret.GetComponent<SpriteRenderer>().sprite = new Sprite("Turret", 1f, 1f);
        turret.GetComponent<Health>().health = 3;
        AI_Turret ai = turret.GetComponent<AI_Turret>();
        ai.spRenderer = turret.GetComponent<SpriteRenderer>();
        ai.deathSprite = new Sprite("TurretDead", 1f, 1f);
        // The still and shooting times of 0.5 s and walking time of 1 s at speed 1 set the timings
        // the pseudo box test steps through.
        ai.stillTimeMax = 0.5f;
        ai.shootingTimeMax = 0.5f;
        ai.walkTimeMax = 1f;
        ai.speed = 1f;
        ai.bulletPrefab = ThickBullet();
        ai.shootingPos = Child(turret.transform, "Muzzle", -0.5f);
        return Host.MakePrefab(turret);
    }

    [Fact]
    public void PseudoBoxBreaksIntoATurretThatShootsWalksAndDies()
    {
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            PseudoBoxes box = Scenes.Make("PseudoBox", null, typeof(SpriteRenderer), typeof(PseudoBoxes)).GetComponent<PseudoBoxes>();
            // The box at x 7 is seven units from the camera at the origin, beyond lenghtToCam of
            // 5, so it stays whole.
            box.transform.position = new Vector3(7f, 0f, 0f);
            box.lenghtToCam = 5f;
            box.startDelay = 0.5f;
            box.explosions = Prefab("BoxExplosion");
            box.turretUnarmed = BoxTurret(TurretPrefab());
        });
        Host.Step(10);
        Assert.NotNull(GameObject.Find("PseudoBox"));
        // With the camera at x 2 the box is five units away, and on the next frame it has broken
        // into an explosion and the unarmed turret.
        Camera.main.transform.position = new Vector3(2f, 0f, -10f);
        Host.Step();
        Assert.Null(GameObject.Find("PseudoBox"));
        Assert.Single(Named("BoxExplosion"));
        Assert.Single(All<TurretSpawn>());
        // The 0.5 s start delay is 30 frames; at 31 the unarmed turret has been replaced by the
        // armed one at the box's position.
        Host.Step(31);
        Assert.Empty(All<TurretSpawn>());
        AI_Turret turret = Assert.Single(All<AI_Turret>());
        Assert.Equal(new Vector3(7f, 0f, 0f), turret.transform.position);

        // Still for 0.5 s, then a shot 0.5 s later: the bullet flies left at 20 a second.
        Host.Step(55);
        Assert.Equal(100, player.health);
        Assert.True(StepUntil(() => player.health < 100, 30));
        Assert.True(turret.GetComponent<Animator>().GetBool("Shoot"));
        Assert.Equal(99, player.health);

        // The test sends ReadyForWalk to start the walk phase directly.
        turret.SendMessage("ReadyForWalk");
        Host.Step(30);
        Assert.True(turret.GetComponent<Animator>().GetBool("Walk"));
        // The walk lasts one second at speed 1, so 62 frames after ReadyForWalk it has stopped one
        // unit left, at x 6.
        Host.Step(32);
        Assert.False(turret.GetComponent<Animator>().GetBool("Walk"));
        Assert.Equal(6f, turret.transform.position.x, 1);

        // Three damage kills it; 120 frames later it shows the dead sprite, its animator is
        // disabled and the player has taken no further hits.
        turret.GetComponent<Health>().Damage(3);
        Host.Step(120);
        Assert.Equal("TurretDead", turret.spRenderer.sprite.name);
        Assert.False(turret.GetComponent<Animator>().enabled);
        Assert.Equal(99, player.health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BackwardPseudoBoxTurretFacesAndShootsThePlayerBehindIt()
    {
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            PseudoBoxesBackward box = Scenes.Make("PseudoBox", null, typeof(SpriteRenderer), typeof(PseudoBoxesBackward)).GetComponent<PseudoBoxesBackward>();
            // The box is at x -5, behind the player, and lenghtToPlayer of 0 with a 0.1 s start
            // delay makes it open within ten frames.
            box.transform.position = new Vector3(-5f, 0f, 0f);
            box.lenghtToPlayer = 0f;
            box.startDelay = 0.1f;
            box.explosions = Prefab("BoxExplosion");
            box.turretUnarmed = BoxTurret(TurretPrefab());
        });
        Host.Step(10);
        AI_Turret turret = Assert.Single(All<AI_Turret>());
        // Its x scale of -1 turns the turret toward the player on its right, and a hit follows
        // within 90 frames.
        Assert.Equal(-1f, turret.transform.localScale.x);
        Assert.True(StepUntil(() => player.health < 100, 90));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WallCannonMuzzlesFireOnTheirOwnTimersWithTheirOwnAnimations()
    {
        WallCannon cannon = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            cannon = Scenes.Make("WallCannon", null, typeof(SpriteRenderer), typeof(Health), typeof(WallCannon)).GetComponent<WallCannon>();
            cannon.transform.position = new Vector3(5f, 0f, 0f);
            cannon.GetComponent<Health>().health = 10;
            cannon.anim1 = Scenes.Make("Gun1", cannon.transform, typeof(Animator)).GetComponent<Animator>();
            cannon.anim2 = Scenes.Make("Gun2", cannon.transform, typeof(Animator)).GetComponent<Animator>();
            // With the cannon at x 5, muzzle 1 is at (4.5, 0.3) and muzzle 2 at (4.5, -0.3).
            cannon.shootingPos1 = Child(cannon, "Muzzle1", -0.5f, 0.3f);
            cannon.shootingPos2 = Child(cannon, "Muzzle2", -0.5f, -0.3f);
            // Muzzle 1 fires every 0.5 s and muzzle 2 every 2 s, so they are expected at separate
            // times.
            cannon.shootingTimeMax1Hard = 0.5f;
            cannon.shootingTimeMax2Hard = 2f;
            cannon.bulletSpeedHard = 10f;
            cannon.bulletPrefab = AngledBullet();
        });
        // Muzzle 1 starts a tenth into its 0.5 s.
        Assert.True(StepUntil(() => All<EnemyBulletSelfAngled>().Length > 0, 30));
        EnemyBulletSelfAngled bullet = Assert.Single(All<EnemyBulletSelfAngled>());
        // The first bullet comes from muzzle 1, and only that gun's animator has Shoot set.
        Assert.Equal(new Vector3(4.5f, 0.3f, 0f), bullet.transform.position);
        Assert.True(cannon.anim1.GetBool("Shoot"));
        Assert.False(cannon.anim2.GetBool("Shoot"));
        Host.Step(30);
        // Thirty frames later a bullet has hit the player.
        Assert.Equal(99, player.health);

        Host.Step(65);
        Assert.True(cannon.anim2.GetBool("Shoot"));
        // After 65 more frames muzzle 2 has fired too; its bullet is identified by its y of -0.3.
        Assert.Contains(All<EnemyBulletSelfAngled>(), b => b.transform.position.y == -0.3f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TrainRoofGunBulletsFlyAtTheGunsBulletSpeedUntilItIsKilled()
    {
        AI_train_roof_gun gun = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            gun = Scenes.Make("RoofGun", null, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(Health), typeof(AI_train_roof_gun)).GetComponent<AI_train_roof_gun>();
            gun.transform.position = new Vector3(4f, 0f, 0f);
            gun.gameObject.layer = EnemyLayer;
            gun.GetComponent<Health>().health = 2;
            gun.shootingTimeMax = 1f;
            gun.bulletSpeed = 6f;
            gun.bulletPrefab = ThickBullet(0f);
            // The muzzle is at world x 3.5, half a unit left of the gun at 4.
            gun.shootingPos = Child(gun, "Muzzle", -0.5f);
        });
        // Half the period has passed at the start.
        Assert.True(StepUntil(() => All<EnemyBulletThick>().Length > 0, 35));
        Assert.True(gun.anim.GetBool("Shooting"));
        EnemyBulletThick bullet = Assert.Single(All<EnemyBulletThick>());
        Host.Step(30);
        // Thirty frames from the muzzle at 3.5 to x 0.5 is three units at 6 a second, the gun's
        // bulletSpeed rather than the prefab's 0.
        Assert.Equal(0.5f, bullet.transform.position.x, 1);
        Host.Step(5);
        // Five frames later the bullet has reached the player at the origin.
        Assert.Equal(99, player.health);

        gun.GetComponent<Health>().Damage(2);
        Host.Step(120);
        // Killed, the gun keeps its object but turns off its collider and animator, and fires no
        // more for 120 frames.
        Assert.False(gun.GetComponent<BoxCollider2D>().enabled);
        Assert.False(gun.anim.enabled);
        Assert.Equal(99, player.health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RoundTurretRollsOutTracksThePlayerInStepsAndShootsWhenOnTarget()
    {
        AI_Turret_Round turret = null;
        PseudoShadow shadow = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            GameObject go = Scenes.Make("RoundTurret", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Health), typeof(EnemyHealth), typeof(AI_Turret_Round), typeof(PseudoShadow));
            go.transform.position = new Vector3(4f, 0f, 0f);
            go.layer = EnemyLayer;
            go.GetComponent<Health>().health = 2;
            EnemyHealth enemyHealth = go.GetComponent<EnemyHealth>();
            enemyHealth.notDestroyingObject = new GameObject[0];
            enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform>();
            // The object stays after death, so the test can check the turret's collider
            // afterwards.
            enemyHealth.doNotDestroyAfterDeath = true;
            turret = go.GetComponent<AI_Turret_Round>();
            turret.parentTransform = go.transform;
            turret.enemyHealth = enemyHealth;
            turret.rollout = Child(turret, "Rollout", 0f).gameObject;
            turret.bulletPrefab = AngledBullet();
            turret.shootDelayMax = 1f;
            // 90 degrees a second toward the target, with attackAngle 10 given as its firing
            // tolerance.
            turret.rotationSpeed = 90f;
            turret.attackAngle = 10f;
            turret.currentRotation = Quaternion.identity;
            // Fills the turret's r sprites and pos muzzles from their field names; r0 is then set
            // as its starting sprite.
            Sectors(turret);
            go.GetComponent<SpriteRenderer>().sprite = turret.r0;
            shadow = go.GetComponent<PseudoShadow>();
            shadow.spriteTop = Scenes.Make("Top", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            shadow.spriteBottom = Scenes.Make("Bottom", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        });
        Host.Step();
        // One frame in, the roll-out child is active, but the turret does not turn until rolledOut
        // is set.
        Assert.True(turret.rollout.activeSelf);
        Host.Step(30);
        Assert.Equal("r0", turret.spRenderer.sprite.name);

        // Its roll-out animation sets rolledOut; it turns at 90 degrees a second toward the
        // player on its left (z 90), showing the nearest of its sixteen steps.
        turret.rolledOut = true;
        // Thirty frames at 90 degrees a second is 45 degrees, which is one of the sixteen
        // 22.5-degree steps, hence r45 and the pos45 muzzle.
        Host.Step(30);
        Assert.Equal("r45", turret.spRenderer.sprite.name);
        Assert.Same(turret.pos45, turret.shootingPos);
        Assert.Empty(All<EnemyBulletSelfAngled>());
        // The shadow's top sprite is at two-thirds alpha at this rotation.
        Assert.Equal(2f / 3f, shadow.spriteTop.material.color.a, 3);
        // Another 45 degrees takes a further 30 frames, the limit StepUntil is given; the first
        // bullet comes with the r90 sprite.
        Assert.True(StepUntil(() => All<EnemyBulletSelfAngled>().Length > 0, 30));
        Assert.Equal("r90", turret.spRenderer.sprite.name);
        Assert.True(StepUntil(() => player.health < 100, 30));

        turret.GetComponent<Health>().Damage(2);
        Host.Step(2);
        // Two damage kills it; within two frames its collider is off while the object remains.
        Assert.False(turret.GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SimpleRoundTurretWaitsForAggroAndLeavesAnExplosionAndACorpseSprite()
    {
        AI_Turret_Round_Simple turret = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject go = Scenes.Make("RoundTurret", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AI_basic), typeof(Health), typeof(EnemyHealth), typeof(AI_Turret_Round_Simple));
            // At x 12 it is outside the view of the camera at the origin, so getAggroWhenVisible
            // keeps it still.
            go.transform.position = new Vector3(12f, 0f, 0f);
            go.layer = EnemyLayer;
            go.GetComponent<AI_basic>().getAggroWhenVisible = true;
            go.GetComponent<Health>().health = 2;
            EnemyHealth enemyHealth = go.GetComponent<EnemyHealth>();
            enemyHealth.notDestroyingObject = new GameObject[0];
            enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform>();
            enemyHealth.doNotDestroyAfterDeath = true;
            turret = go.GetComponent<AI_Turret_Round_Simple>();
            turret.parentTransform = go.transform;
            turret.enemyHealth = enemyHealth;
            turret.ai_basic = go.GetComponent<AI_basic>();
            turret.bulletPrefab = AngledBullet();
            turret.explosion = Prefab("TurretExplosion");
            // A five-second shot delay keeps it from firing during this test.
            turret.shootDelayMax = 5f;
            turret.rotationSpeed = 360f;
            turret.attackAngle = 10f;
            turret.currentRotation = Quaternion.identity;
            Sectors(turret);
            go.GetComponent<SpriteRenderer>().sprite = turret.r_0;
        });
        Host.Step(30);
        Assert.Equal("r_0", turret.spRenderer.sprite.name);
        // With the camera at x 8 it comes into view; at 360 degrees a second the 90-degree turn
        // takes a quarter second, so r_90 holds after 30 frames.
        Camera.main.transform.position = new Vector3(8f, 0f, -10f);
        Host.Step(30);
        Assert.Equal("r_90", turret.spRenderer.sprite.name);

        turret.GetComponent<Health>().Damage(2);
        Host.Step(2);
        Assert.Equal(new Vector3(12f, 0f, 0f), Assert.Single(Named("TurretExplosion")).transform.position);
        // The corpse sprite matches the last rotation, 90, and the explosion appears at the
        // turret's position.
        Assert.Equal("corpses90", turret.spRenderer.sprite.name);
        Assert.False(turret.GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void UndergroundTurretFiresOnceSeenAndFreezesWhenKilled()
    {
        AI_Turret_Underground turret = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            turret = Scenes.Make("UndergroundTurret", null, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(Health), typeof(AI_Turret_Underground)).GetComponent<AI_Turret_Underground>();
            turret.transform.position = new Vector3(4f, 0f, 0f);
            turret.gameObject.layer = EnemyLayer;
            turret.GetComponent<Health>().health = 2;
            turret.grassAnim = Scenes.Make("Grass", turret.transform, typeof(Animator)).GetComponent<Animator>();
            // One second between shots, with the bullet moved at the turret's own 8 a second,
            // since the prefab speed is 0.
            turret.shootingDelayMaxHard = 1f;
            turret.bulletSpeed = 8f;
            turret.bulletPrefab = ThickBullet(0f);
            turret.shootingPos = Child(turret, "Muzzle", -0.5f);
        });
        Assert.True(StepUntil(() => player.health < 100, 60));
        Animator anim = turret.GetComponent<Animator>();
        // Firing sets Shooting on both the turret's and the grass animator.
        Assert.True(anim.GetBool("Shooting") && turret.grassAnim.GetBool("Shooting"));
        // SendMessage runs ShootAnimEnd before returning, so both flags are already cleared with
        // no frame stepped.
        turret.SendMessage("ShootAnimEnd");
        Assert.False(anim.GetBool("Shooting") || turret.grassAnim.GetBool("Shooting"));

        turret.GetComponent<Health>().Damage(2);
        Host.Step(90);
        // Killed, it disables both animators and its collider and causes no further damage in 90
        // frames.
        Assert.False(anim.enabled || turret.grassAnim.enabled);
        Assert.False(turret.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(99, player.health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SwarmAggroWakesAnOffscreenRobotGunnerThatTurnsAndShoots()
    {
        AI_RobotGunner gunner = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            GameObject leader = Scenes.Make("SwarmLeader", null, typeof(SpriteRenderer), typeof(AI_basic), typeof(SwarmAggression));
            // The leader at x 3 is in view and gains aggro by being visible, passing it to the
            // rest of its swarm.
            leader.transform.position = new Vector3(3f, 0f, 0f);
            leader.GetComponent<AI_basic>().getAggroWhenVisible = true;
            gunner = Scenes.Make("RobotGunner", null, typeof(Animator), typeof(AI_basic), typeof(Health), typeof(EnemyHealth), typeof(AI_RobotGunner)).GetComponent<AI_RobotGunner>();
            // The gunner at x -12 is out of view and faces left, away from the player.
            gunner.transform.position = new Vector3(-12f, 0f, 0f);
            gunner.transform.localScale = new Vector3(-1f, 1f, 1f);
            gunner.enemyHealth = gunner.GetComponent<EnemyHealth>();
            gunner.goBullet = ThickBullet(20f);
            gunner.shootingDelayMax = 0.5f;
            gunner.shootingPos = Child(gunner, "Muzzle", 0.5f);
            leader.GetComponent<SwarmAggression>().listOfSwarm.Add(gunner.gameObject);
        });
        Host.Step(2);
        // Two frames later the swarm has given it aggro and it has started turning.
        Assert.True(gunner.GetComponent<AI_basic>().aggred);
        Assert.True(gunner.GetComponent<Animator>().GetBool("Turning"));
        // EndRotateTowardsPlayer completes the turn at once: scale x becomes 1, facing the player,
        // and Turning is cleared.
        gunner.SendMessage("EndRotateTowardsPlayer");
        Assert.Equal(1f, gunner.transform.localScale.x);
        Assert.False(gunner.GetComponent<Animator>().GetBool("Turning"));
        Assert.True(StepUntil(() => player.health < 100, 90));
        Assert.Empty(Host.errors);
    }

    // ---------------------------------------------------------------- flyers

    [Fact]
    public void FlyingBotChasesThePlayerAndShootsAtIt()
    {
        AI_FlyingBot bot = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            bot = Scenes.Make("FlyingBot", null, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(AI_FlyingBot)).GetComponent<AI_FlyingBot>();
            bot.transform.position = new Vector3(6f, 2f, 0f);
            // Gravity off so only its chasing moves it, starting at (6, 2) up and to the right of
            // the player.
            bot.GetComponent<Rigidbody2D>().gravityScale = 0f;
            bot.speed = 10f;
            bot.velocityMax = 2f;
            bot.shootingDelayMax = 1f;
            bot.goBullet = ThickBullet();
            bot.shootingPos = Child(bot, "Muzzle", 0f, -0.3f);
        });
        Host.Step(30);
        // After thirty frames it has moved toward the player, less than a unit in x and under half
        // a unit in y, capped at velocityMax 2.
        Assert.InRange(bot.transform.position.x, 5f, 5.8f);
        Assert.InRange(bot.transform.position.y, 1.5f, 1.95f);
        // It faces left toward the player, and its Mid flag is off at this height.
        Assert.Equal(-1f, bot.transform.localScale.x);
        Assert.False(bot.GetComponent<Animator>().GetBool("Mid"));
        Assert.True(StepUntil(() => player.health < 100, 60));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FlyerTopSpeedsAreSpreadByTheirRandomizer()
    {
        AI_FlyingBot bot = null;
        AI_FlyingBotCloser closer = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            bot = Scenes.Make("FlyingBot", null, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(AI_FlyingBot)).GetComponent<AI_FlyingBot>();
            bot.transform.position = new Vector3(8f, 0f, 0f);
            bot.GetComponent<Rigidbody2D>().gravityScale = 0f;
            // Huge accelerations and a 100-second shot delay, so within ten frames each flyer is
            // at its speed cap and has not fired.
            bot.speed = 100f;
            bot.velocityMax = 2f;
            // A randomizer of 1 spreads the cap of 2 to a value between 1 and 3, which the
            // assertions check.
            bot.velocityMaxRandomizer = 1f;
            bot.shootingDelayMax = 100f;
            closer = Scenes.Make("Closer", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Health), typeof(AI_FlyingBotCloser)).GetComponent<AI_FlyingBotCloser>();
            closer.transform.position = new Vector3(-8f, 0f, 0f);
            closer.GetComponent<Rigidbody2D>().gravityScale = 0f;
            closer.GetComponent<Health>().health = 1;
            closer.speedHard = 100f;
            closer.velocityMax = 2f;
            closer.velocityMaxRandomizer = 1f;
        });
        Host.Step(10);
        Assert.NotEqual(2f, bot.velocityMax);
        Assert.InRange(bot.velocityMax, 1f, 3f);
        // The bot left of its start moves left at exactly its randomized cap, and the closer from
        // x -8 moves right at its own.
        Assert.Equal(-bot.velocityMax, bot.velocity.x);
        Assert.NotEqual(2f, closer.velocityMax);
        Assert.InRange(closer.velocityMax, 1f, 3f);
        Assert.Equal(closer.velocityMax, closer.velocity.x);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FlyerSpawnerSendsOneChaserAtATimeAndLeavesItsGateWhenDestroyed()
    {
        Spawner_Flyer spawner = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject closer = Scenes.Make("Closer", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Health), typeof(EnemyHealth), typeof(AI_FlyingBotCloser));
            closer.GetComponent<SpriteRenderer>().sprite = new Sprite("Closer", 1f, 1f);
            closer.GetComponent<Rigidbody2D>().gravityScale = 0f;
            closer.GetComponent<Health>().health = 2;
            closer.GetComponent<EnemyHealth>().notDestroyingObject = new GameObject[0];
            closer.GetComponent<EnemyHealth>().listOfTagsToChangeAfterDeath = new List<Transform>();
            AI_FlyingBotCloser ai = closer.GetComponent<AI_FlyingBotCloser>();
            ai.speedHard = 20f;
            ai.velocityMax = 3f;
            ai.distToExitPos = 0.3f;
            // rotateScaleToPlayer makes it flip toward the player; the test expects scale x 1
            // while it chases.
            ai.rotateScaleToPlayer = true;
            // The list of renderers whose mask interaction changes as it leaves the hatch.
            ai.listOfSpRend = new List<SpriteRenderer> { closer.GetComponent<SpriteRenderer>() };

            GameObject go = Scenes.Make("FlyerSpawner", null, typeof(SpriteRenderer), typeof(Health), typeof(EnemyHealth), typeof(Spawner_Flyer));
            // The spawner at (4, 3) spawns at its own position and sends the flyer to the exit
            // child at (4, 1).
            go.transform.position = new Vector3(4f, 3f, 0f);
            go.GetComponent<Health>().health = 5;
            EnemyHealth enemyHealth = go.GetComponent<EnemyHealth>();
            enemyHealth.notDestroyingObject = new GameObject[0];
            enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform>();
            enemyHealth.destroyWithoutCorpses = true;
            GameObject corpse = Scenes.Make("GateCorpse", null, typeof(SpecialDeath), typeof(Spawner_Flyer_1_Destroyer));
            corpse.GetComponent<Spawner_Flyer_1_Destroyer>().lowGate = Prefab("LowGate");
            enemyHealth.corpses = Host.MakePrefab(corpse);
            // The Gate child is at world (4.5, 2), the position where the test expects the LowGate
            // after the spawner dies.
            Child(go.transform, "Gate", 0.5f, -1f);
            spawner = go.GetComponent<Spawner_Flyer>();
            spawner.listOfEnemies = new[] { Host.MakePrefab(closer) };
            spawner.spawnPos = go.transform;
            spawner.exitPos = Child(go.transform, "ExitPos", 0f, -2f);
            spawner.spawnDelayMax = 0.5f;
        });
        Assert.True(StepUntil(() => All<AI_FlyingBotCloser>().Length > 0, 40));
        AI_FlyingBotCloser flyer = Assert.Single(All<AI_FlyingBotCloser>());
        SpriteRenderer sprite = flyer.GetComponent<SpriteRenderer>();
        // While inside the hatch the flyer is drawn only outside masks.
        Assert.Equal(SpriteMaskInteraction.VisibleOutsideMask, sprite.maskInteraction);

        // Down out of the hatch to the exit point (4, 1), where it shows unmasked, then after the
        // player.
        Assert.True(StepUntil(() => sprite.maskInteraction == SpriteMaskInteraction.None, 90));
        // At the exit point, to the nearest unit, it switches to an unmasked sprite.
        Assert.Equal(4f, flyer.transform.position.x, 0);
        Assert.Equal(1f, flyer.transform.position.y, 0);
        Host.Step(40);
        // Forty frames later it has moved left of x 3.5 toward the player and is still the only
        // flyer.
        Assert.True(flyer.transform.position.x < 3.5f);
        Assert.Equal(1f, flyer.transform.localScale.x);
        Assert.Single(All<AI_FlyingBotCloser>());

        flyer.GetComponent<Health>().Damage(2);
        Host.Step(2);
        Assert.True(flyer == null);
        // Two frames after its death a replacement flyer is already out, keeping one at a time.
        Assert.Single(All<AI_FlyingBotCloser>());

        spawner.GetComponent<Health>().Damage(5);
        Host.Step();
        Assert.True(spawner == null);
        // Killing the spawner leaves one LowGate at (4.5, 2).
        Assert.Equal(new Vector3(4.5f, 2f, 0f), Assert.Single(Named("LowGate")).transform.position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FlyingCarCrossesTheScreenAndItsBombsBlowUpOnThePlayer()
    {
        FlyingCar car = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            car = Scenes.Make("FlyingCar", null, typeof(SpriteRenderer), typeof(FlyingCar)).GetComponent<FlyingCar>();
            // The car starts at (-1, 3) and travels between the screen points of world x -1 and 3.
            car.transform.position = new Vector3(-1f, 3f, 0f);
            car.startScreenPos = ScreenX(-1f);
            car.endScreenPos = ScreenX(3f);
            car.speedX = 2f;
            car.waitingTimeMax = 0.5f;
            car.bombingDelayMax = 0.5f;
            car.delayBetweenBombsMax = 0.2f;
            // Two bombs per run, 0.2 s apart, the first after 0.5 s.
            car.numberOfBombsMax = 2;
            car.period = 1f;
            car.shootingPos = Child(car, "BombBay", 0f, -0.5f);
            GameObject bomb = Scenes.Make("Bomb", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Bomb));
            bomb.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            bomb.GetComponent<BoxCollider2D>().isTrigger = true;
            Bomb b = bomb.GetComponent<Bomb>();
            b.maxLifeTime = 3f;
            b.velocityY = 10f;
            b.explosion = Prefab("BombExplosion");
            // Each bomb spawns a sound object playing the Boom clip when it explodes.
            b.soundObj = Prefab("BombSound", typeof(AudioSource), typeof(SelfDestroySound));
            b.sound = Clip("Boom");
            car.bomb = Host.MakePrefab(bomb);
        });
        // After 100 frames the player's health is at 0, bomb explosions are in the scene and the
        // Boom sound is playing.
        Host.Step(100);
        Assert.Equal(0, player.health);
        Assert.NotEmpty(Named("BombExplosion"));
        AudioSource sound = Assert.Single(Named("BombSound")).GetComponent<AudioSource>();
        Assert.Equal("Boom", sound.clip.name);
        Assert.True(sound.isPlaying);

        // At the end point (x 3) it waits half a second, then heads back.
        Host.Step(40);
        // Four units at 2 a second is 120 frames, so by frame 140 it is waiting at x 3, still at y
        // 3.
        Assert.Equal(3f, car.transform.position.x, 1);
        Assert.Equal(3f, car.transform.position.y, 3);
        Host.Step(60);
        // After the half-second wait it heads back; about 30 frames at 2 a second leave it near x
        // 2, in the range 1 to 2.5.
        Assert.InRange(car.transform.position.x, 1f, 2.5f);
        Assert.Empty(Host.errors);
    }

    // The screen point of world x (y 0) for the test camera at the origin.
    static Vector2 ScreenX(float x)
    {
        // Valid only while the camera is at the origin; the flying car tests call it inside
        // Host.Build.
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, 0f));
        return new Vector2(screen.x, screen.y);
    }

    [Fact]
    public void FlyingCarSniperShootsFromTheMuzzleFacingThePlayer()
    {
        FlyingCarSniper car = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            car = Scenes.Make("FlyingCarSniper", null, typeof(Animator), typeof(FlyingCarSniper)).GetComponent<FlyingCarSniper>();
            // At (-3, 3) the car is up and to the left of the player, so it starts with the down
            // sprite showing and the left one hidden.
            car.transform.position = new Vector3(-3f, 3f, 0f);
            car.anim = car.GetComponent<Animator>();
            car.spriteLeft = Scenes.Make("Left", car.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            car.spriteDown = Scenes.Make("Down", car.transform, typeof(SpriteRenderer), typeof(Animator)).GetComponent<SpriteRenderer>();
            car.animDown = car.spriteDown.GetComponent<Animator>();
            car.startScreenPos = ScreenX(-3f);
            car.endScreenPos = ScreenX(4f);
            car.speedX = 2f;
            car.waitingTimeMax = 1f;
            car.bombingDelayMax = 0.5f;
            car.delayBetweenBombsMax = 0.1f;
            car.numberOfBombsMax = 2;
            car.period = 1f;
            car.shootingPosDown = Child(car, "MuzzleDown", 0f, -0.5f);
            car.shootingPosLeft = Child(car, "MuzzleLeft", -0.5f, 0f);
            car.bomb = ThickBullet();
            // The bullet used as its bomb aims itself at spawn.
            car.bomb.GetComponent<EnemyBulletThick>().selfGuidedAtSpawn = true;
        });
        Host.Step();
        Assert.Equal(1f, car.spriteDown.color.a);
        Assert.Equal(0f, car.spriteLeft.color.a);
        Assert.True(StepUntil(() => All<EnemyBulletThick>().Length > 0, 40));
        Assert.True(car.anim.GetBool("Firing") && car.animDown.GetBool("Firing"));
        // The first bullet starts within 0.1 left of the down muzzle, and both animators have
        // Firing set.
        Assert.InRange(Assert.Single(All<EnemyBulletThick>()).transform.position.x - car.shootingPosDown.position.x, -0.1f, 0f);
        Assert.True(StepUntil(() => player.health < 100, 30));

        // Once it has passed over the player (left of it and below, under 255 degrees), the left
        // muzzle fires.
        Assert.True(StepUntil(() => car.transform.position.x > 1f, 120));
        Host.Step();
        Assert.Equal(1f, car.spriteLeft.color.a);
        Assert.Same(car.shootingPosLeft, car.shootingPos);
        Assert.Empty(Host.errors);
    }

    // ---------------------------------------------------------------- grenades

    [Fact]
    public void GrenadeThrowerLobsAGrenadeThatBouncesTowardThePlayerAndExplodes()
    {
        AI_Grenade_Thrower thrower = null;
        Health player = null;
        Host.Build(() =>
        {
            // A thousand hit points, so the 500 the explosion takes can be checked without killing
            // the player.
            player = Player(new Vector3(0f, -0.5f, 0f), 1000);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            thrower = Scenes.Make("GrenadeThrower", null, typeof(SpriteRenderer), typeof(Animator), typeof(AI_Grenade_Thrower)).GetComponent<AI_Grenade_Thrower>();
            // At x 5 it faces the player on its left, scale x -1, which sets the horizontal sign
            // of the throw.
            thrower.transform.position = new Vector3(5f, 0f, 0f);
            thrower.shootingDelayMaxHard = 2f;
            thrower.startShootingDelayHard = 0.75f;
            thrower.throwPoint = Child(thrower, "ThrowPoint", 0f, 0.5f);
            thrower.throwPower = 3f;
            thrower.gravityScale = 1f;
            GameObject grenade = Scenes.Make("Grenade", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(EnemyGrenade));
            grenade.layer = EnemyLayer;
            grenade.GetComponent<CircleCollider2D>().radius = 0.2f;
            EnemyGrenade enemyGrenade = grenade.GetComponent<EnemyGrenade>();
            enemyGrenade.lifeTimeMax = 2f;
            enemyGrenade.forceAddedAtCollision = 2f;
            enemyGrenade.soundsToPlay = new[] { Clip("Bounce") };
            GameObject explosion = Scenes.Make("GrenadeExplosion", null, typeof(ExplosionDamageableAll));
            // The explosion reaches two units on the default layer, and the player takes half its
            // health from it.
            explosion.GetComponent<ExplosionDamageableAll>().radius = 2f;
            explosion.GetComponent<ExplosionDamageableAll>().layerMask = 1;
            enemyGrenade.goExplosions = new[] { Host.MakePrefab(explosion) };
            thrower.grenade = Host.MakePrefab(grenade);
        });
        // A quarter of the 2 s delay is left at the start; the throw itself is the animation's event.
        Assert.True(StepUntil(() => thrower.GetComponent<Animator>().GetBool("Shooting"), 40));
        Assert.Equal(-1f, thrower.transform.localScale.x);
        // Shoot creates the grenade and EndShoot clears Shooting; both run within SendMessage,
        // with no frame stepped.
        thrower.SendMessage("Shoot");
        thrower.SendMessage("EndShoot");
        Assert.False(thrower.GetComponent<Animator>().GetBool("Shooting"));
        EnemyGrenade thrown = Assert.Single(All<EnemyGrenade>());
        // Throw power 3 on both axes with the leftward facing gives (-3, 3).
        Assert.Equal(new Vector2(-3f, 3f), thrown.GetComponent<Rigidbody2D>().velocity);

        // A bounce plays the Bounce clip and adds forceAddedAtCollision, leaving x velocity faster
        // than -3 toward the player.
        Assert.True(StepUntil(() => thrown.source != null && thrown.source.isPlaying, 90));
        Assert.Equal("Bounce", thrown.source.clip.name);
        Assert.True(thrown.GetComponent<Rigidbody2D>().velocity.x < -3f);
        Assert.Equal(1000, player.health);

        // After about two seconds the grenade is gone, and one frame later its explosion has taken
        // 500 of the 1000.
        Assert.True(StepUntil(() => thrown == null, 90));
        Host.Step();
        Assert.Single(Named("GrenadeExplosion"));
        Assert.Equal(500, player.health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HiddenThrowersWakeWhenSeenThrowLeftAndGoWhenLeftBehind()
    {
        GameObject holder = null, invisThrower = null, multiple = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject grenade = Prefab("Grenade", typeof(SpriteRenderer), typeof(Rigidbody2D));
            invisThrower = Scenes.Make("InvisThrower", null, typeof(GrenadeThrowerInvis));
            // The hidden thrower starts inactive at (12, 2); the holder at the same spot, out of
            // view, can activate it, and the destroyer can remove it.
            invisThrower.transform.position = new Vector3(12f, 2f, 0f);
            GrenadeThrowerInvis invis = invisThrower.GetComponent<GrenadeThrowerInvis>();
            invis.grenade = grenade;
            invis.attackDelayMax = 1f;
            invis.startShootingDelay = 0.5f;
            invis.throwPowerX = 4f;
            invis.throwPowerY = 2f;
            invis.gravityScale = 0.5f;
            // The two throwers sort their grenades at 7 and 8, which tells their grenades apart in
            // the assertions.
            invis.grenadeOrderInLayer = 7;
            invisThrower.SetActive(false);
            holder = Scenes.Make("ThrowerHolder", null, typeof(SpriteRenderer), typeof(InvisGrenadeThrowerHolder), typeof(InvisGrenadeThrowerDestroyer));
            holder.transform.position = new Vector3(12f, 2f, 0f);
            holder.GetComponent<InvisGrenadeThrowerHolder>().holder = invisThrower;
            holder.GetComponent<InvisGrenadeThrowerDestroyer>().go = invisThrower;
            multiple = Scenes.Make("MultipleThrower", null, typeof(SpriteRenderer), typeof(MultipleInvisGrenadeThrower));
            // The burst thrower at (12, 0) throws three grenades 0.2 s apart.
            multiple.transform.position = new Vector3(12f, 0f, 0f);
            MultipleInvisGrenadeThrower burst = multiple.GetComponent<MultipleInvisGrenadeThrower>();
            burst.grenade = grenade;
            burst.stillMax = 1f;
            burst.startStillTime = 0.5f;
            burst.fireDelayMax = 0.2f;
            burst.numberOfThrowsMax = 3;
            burst.throwPowerX = 4f;
            burst.throwPowerY = 2f;
            burst.gravityScale = 0.5f;
            burst.grenadeOrderInLayer = 8;
        });
        // Grenades are recorded as they appear, before they move.
        List<Rigidbody2D> thrown = new List<Rigidbody2D>();
        List<Vector3> from = new List<Vector3>();
        // Runs frames, recording each new Grenade body once and checking on its first frame that
        // it leaves leftward at (-4, 2) with gravity 0.5.
        Action<int> run = frames =>
        {
            for (int i = 0; i < frames; i++)
            {
                Host.Step();
                foreach (Rigidbody2D body in All<Rigidbody2D>())
                {
                    if (body.name.StartsWith("Grenade") && !thrown.Contains(body))
                    {
                        thrown.Add(body);
                        from.Add(body.transform.position);
                        Assert.Equal(new Vector2(-4f, 2f), body.velocity);
                        Assert.Equal(0.5f, body.gravityScale);
                    }
                }
            }
        };
        // With the camera at the origin, twelve units away, neither thrower throws in a second.
        run(60);
        Assert.Empty(thrown);

        Camera.main.transform.position = new Vector3(8f, 0f, -10f);
        // With the camera at x 8 both are in view; in 75 frames the hidden thrower, now active,
        // throws once from y 2 and the burst thrower three times from y 0.
        run(75);
        Assert.True(invisThrower.activeSelf);
        Assert.Single(from, p => p.y == 2f);
        Assert.Equal(3, from.FindAll(p => p.y == 0f).Count);
        for (int i = 0; i < thrown.Count; i++)
            Assert.Equal(from[i].y == 2f ? 7 : 8, thrown[i].GetComponent<SpriteRenderer>().sortingOrder);

        // Moving the camera to x -10 leaves both throwers behind, and within one frame both are
        // destroyed.
        Camera.main.transform.position = new Vector3(-10f, 0f, -10f);
        run(1);
        Assert.True(invisThrower == null);
        Assert.True(multiple == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TopGunDropsGrenadeBurstsWhileAggroedWithTheCustomWhistleAndImpactSounds()
    {
        // Set before Build so the grenade, when created, finds the custom whistle and explosion
        // clips.
        CustomMusicLoader.grenadeWhistle = Clip("CustomWhistle");
        CustomMusicLoader.largeExplosion = Clip("CustomBoom");
        Host.Build(() =>
        {
            Player(Vector3.zero);
            Box("Floor", 0f, -1.5f, 40f, 1f);
            GameObject topGun = Scenes.Make("TopGun", null, typeof(SpriteRenderer), typeof(AI_basic), typeof(AI_TopGun));
            topGun.transform.position = new Vector3(3f, 4f, 0f);
            topGun.GetComponent<AI_basic>().getAggroWhenVisible = true;
            // The launch point sits half a unit under the gun, with a GrenadeSprite child of its
            // own.
            Child(Child(topGun.transform, "Launch", 0f, -0.5f), "GrenadeSprite", 0f);
            AI_TopGun ai = topGun.GetComponent<AI_TopGun>();
            ai.reloadTimeMax = 0.5f;
            ai.shortDelayMax = 0.2f;
            ai.numberOfGrenadesInShootMax = 2;
            ai.grenadeSpeed = 2f;
            ai.grenadeSpriteHeight = 0.5f;
            GameObject grenade = Scenes.Make("TopGrenade", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(GrenadeContact), typeof(CustomGrenadeWhistle));
            grenade.layer = EnemyLayer;
            grenade.GetComponent<CircleCollider2D>().radius = 0.2f;
            // The default Whistle clip is replaced on spawn; the assertion below expects
            // CustomWhistle.
            grenade.GetComponent<AudioSource>().clip = Clip("Whistle");
            grenade.GetComponent<GrenadeContact>().sound = Clip("Impact");
            CustomGrenadeWhistle whistle = grenade.GetComponent<CustomGrenadeWhistle>();
            whistle.source = grenade.GetComponent<AudioSource>();
            whistle.grenadeContact = grenade.GetComponent<GrenadeContact>();
            ai.projectile = Host.MakePrefab(grenade);
        });
        // Reload 0.5 s, then a grenade every 0.2 s, two in a burst, and one more tick to end it.
        Host.Step(50);
        // After 50 frames one grenade has been fired straight down from x 3, falling at 2 or
        // faster.
        GrenadeContact first = Assert.Single(All<GrenadeContact>());
        Assert.Equal(3f, first.transform.position.x, 3);
        Assert.True(first.GetComponent<Rigidbody2D>().velocity.y <= -2f);
        Assert.Equal("CustomWhistle", first.GetComponent<AudioSource>().clip.name);
        Host.Step(10);
        // Ten frames later the second of the burst is out; the count then stays at two through the
        // reload.
        Assert.Equal(2, All<GrenadeContact>().Length);
        Host.Step(45);
        Assert.Equal(2, All<GrenadeContact>().Length);
        Host.Step(15);
        // Fifteen frames later the next burst has begun.
        Assert.Equal(3, All<GrenadeContact>().Length);

        // The first one has landed by now.
        AudioSource source = first.GetComponent<AudioSource>();
        // On landing the first grenade's source switches to the custom explosion clip and plays
        // it.
        Assert.Equal("CustomBoom", source.clip.name);
        Assert.True(source.isPlaying);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WomitersLobBulletsOnTheirFireEventAndTheBulletsHurtThePlayer()
    {
        Womiter womiter = null;
        WomiterMultiple multiple = null;
        Health player = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            GameObject bullet = Scenes.Make("Spit", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BulletBallistic));
            bullet.layer = EnemyLayer;
            bullet.GetComponent<CircleCollider2D>().radius = 0.2f;
            // Damage 2 on the default layer, leaving a SpitImpact object when it hits.
            bullet.GetComponent<BulletBallistic>().layerMask = 1;
            bullet.GetComponent<BulletBallistic>().damage = 2;
            bullet.GetComponent<BulletBallistic>().impactDefault = Prefab("SpitImpact");
            Host.MakePrefab(bullet);
            womiter = Scenes.Make("Womiter", null, typeof(Animator), typeof(Womiter)).GetComponent<Womiter>();
            womiter.transform.position = new Vector3(4f, 1f, 0f);
            womiter.animator = womiter.GetComponent<Animator>();
            womiter.delayMax = 1f;
            womiter.gravityScale = 0.5f;
            womiter.throwPower = 6f;
            // A sign of -1 with throw power 6 gives a flat leftward shot of (-6, 0).
            womiter.sign = -1f;
            womiter.bullet = bullet;
            womiter.firePos = womiter.transform;
            multiple = Scenes.Make("WomiterMultiple", null, typeof(SpriteRenderer), typeof(Animator), typeof(WomiterMultiple)).GetComponent<WomiterMultiple>();
            multiple.transform.position = new Vector3(-6f, -3f, 0f);
            multiple.animator = multiple.GetComponent<Animator>();
            multiple.numberOfBullets = 3;
            multiple.delayMax = 1f;
            multiple.startShootingDelay = 0.5f;
            multiple.gravityScale = 0.5f;
            // Min and max set equal so the powers are fixed. The asserted velocities match 4 for
            // the middle, 4 - 1 = 3 for the left and 4 + 1 = 5 for the right, with y taken from
            // midY, leftY and rightY.
            multiple.minThrowPower = multiple.maxThrowPower = 4f;
            multiple.minThrowPowerLeft = multiple.maxThrowPowerLeft = 1f;
            multiple.minThrowPowerRight = multiple.maxThrowPowerRight = 1f;
            multiple.midY = 1f;
            multiple.leftY = 2f;
            multiple.rightY = 3f;
            multiple.sign = 1f;
            multiple.bullet = bullet;
            multiple.firePos = multiple.transform;
        });
        // The multiple one starts half way into its delay once seen; the single one after 1 s.
        Assert.True(StepUntil(() => multiple.animator.GetBool("Fire"), 35));
        // The multiple womiter has set Fire while the single one has not.
        Assert.False(womiter.animator.GetBool("Fire"));
        // SendMessage runs Fire at once, so the three bullets exist with no frame stepped.
        multiple.SendMessage("Fire");
        BulletBallistic[] spits = All<BulletBallistic>();
        Assert.Equal(new[] { new Vector2(4f, 1f), new Vector2(3f, 2f), new Vector2(5f, 3f) }, Array.ConvertAll(spits, b => b.GetComponent<Rigidbody2D>().velocity));
        Assert.All(spits, b => Assert.Equal(0.5f, b.GetComponent<Rigidbody2D>().gravityScale));
        foreach (BulletBallistic spit in spits)
            Object.Destroy(spit.gameObject);

        Assert.True(StepUntil(() => womiter.animator.GetBool("Fire"), 35));
        womiter.SendMessage("Fire");
        Assert.Equal(new Vector2(-6f, 0f), Assert.Single(All<BulletBallistic>()).GetComponent<Rigidbody2D>().velocity);
        Assert.True(StepUntil(() => player.health < 100, 60));
        // A bullet hit costs the player 2, and one frame later the bullet is gone and a SpitImpact
        // remains.
        Assert.Equal(98, player.health);
        Host.Step();
        Assert.Empty(All<BulletBallistic>());
        Assert.Single(Named("SpitImpact"));
        Assert.Empty(Host.errors);
    }
}
