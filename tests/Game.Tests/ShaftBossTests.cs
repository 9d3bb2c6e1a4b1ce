/*
 * Builds the mid-boss laser arena, the shaft boss room and the shaft miniboss room in code, object
 * by object, with timers cut to fractions of a second. It then steps frames and asserts what each
 * phase spawns, shows and hides. The builders return small room classes holding the references the
 * facts inspect. Small helpers make prefabs, count live clones by their "(Clone)" name, and step
 * until a condition holds or a frame limit runs out. After the full fights, narrower facts pin
 * single rules: the danger flash, cluster bursts, miniboss laser shutdown, bullet timing and
 * plasma sparks. Every fact ends by asserting that no errors were logged.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The mid-boss laser walls, the shaft boss and the shaft miniboss, each built as its
// scene builds it and fought through its phases; then the rules their phase ends rest on.
public class ShaftBossTests : GameTest
{
    /// <summary>
    /// These layers are turned into single-bit masks with 1 &lt;&lt; layer for the lasers' and
    /// bullets' layerMask fields.
    /// </summary>
    const int PlayerLayer = Scenes.PlayerLayer, EnemyLayer = Scenes.EnemyLayer;

    /// <summary>
    /// The position set here is the world position, set after parenting. A Point made under a
    /// parent therefore keeps the given coordinates, not offsets from the parent: Mid under the
    /// boss at x 9 sits at world x 8, not 17.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        GameObject go = Scenes.Make(name, parent, components);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// Created and then deactivated, so the code under test has to switch it on. The facts read
    /// activeSelf to see that happen.
    /// </summary>
    static GameObject Inactive(string name, Transform parent, float x, float y, params Type[] components)
    {
        GameObject go = Make(name, parent, x, y, components);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// An empty marker transform, used only for its position.
    /// </summary>
    static Transform Point(string name, Transform parent, float x, float y)
    {
        return Make(name, parent, x, y).transform;
    }

    /// <summary>
    /// Built unparented and handed to Host.MakePrefab; the facts later count its instances with All
    /// and Count.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        return Host.MakePrefab(Scenes.Make(name, null, components));
    }

    /// <summary>
    /// Matches only names with Unity's "(Clone)" suffix, which Instantiate adds. An object named
    /// exactly after the prefab is not counted.
    /// </summary>
    static GameObject[] All(string prefab)
    {
        return Host.SceneObjects().Where(go => go.name == prefab + "(Clone)").ToArray();
    }

    static int Count(string prefab)
    {
        return All(prefab).Length;
    }

    /// <summary>
    /// The condition is checked before every frame, so no frame is stepped if it already holds. It
    /// is evaluated once more after the loop, so a predicate with side effects runs one extra time.
    /// </summary>
    static void StepUntil(Func<bool> done, int maxFrames = 900)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
            Host.Step();
        // Fails the fact if the condition still does not hold after maxFrames frames, 900 by
        // default.
        Assert.True(done());
    }

    static AudioClip Clip(string name)
    {
        // A one-second mono clip: 44100 samples at 44100 Hz, not streamed.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static ParticleSystem Particles(string name, Transform parent)
    {
        ParticleSystem particles = Scenes.Make(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        var main = particles.main;
        // With playOnAwake off, isPlaying becomes true only when the code under test calls Play.
        // This is what the fire and smoke assertions in the shaft fight rely on.
        main.playOnAwake = false;
        return particles;
    }

    static GameObject Sound(string name)
    {
        // A sound prefab. Its clones are found by name, so the shaft fight can read the clip set
        // on a "HopSound" clone.
        return Prefab(name, typeof(AudioSource), typeof(SelfDestroySound));
    }

    // ---------------------------------------------------------------- the mid-boss lasers

    static GameObject MidBossLaser(string name, float speed, float destroyAfterX)
    {
        // The same speed goes into the field for every difficulty, so the hard and easy mid-boss
        // facts move their lasers alike.
        GameObject go = Prefab(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BaseMidBossLaser));
        BaseMidBossLaser laser = go.GetComponent<BaseMidBossLaser>();
        laser.spRenderer = go.GetComponent<SpriteRenderer>();
        laser.coll = go.GetComponent<BoxCollider2D>();
        laser.coll.isTrigger = true;
        // The collider starts off. The mid-boss fact expects it to stay off while the laser fades
        // in and to be on once phase 2 has started.
        laser.coll.enabled = false;
        laser.speed = laser.speedEasy = laser.speedNormal = speed;
        laser.startTimeMax = laser.fadingTimeMax = 0.1f;
        laser.destroyAfterX = destroyAfterX;
        return go;
    }

    // A wall of three beams: the low one rises to the centre or the two upper ones come down.
    static GameObject WallLaser(string name, bool up)
    {
        // The three beams are placed with the low one below the two upper ones. The mid-boss fact
        // expects the low beam of a WallLow to end up level with the wall's own position.
        GameObject go = Prefab(name, typeof(BoxCollider2D), typeof(ComplexLaser));
        ComplexLaser laser = go.GetComponent<ComplexLaser>();
        laser.lowLaser = Beam("Low", go, -3f, out laser.coll1);
        laser.upLaser = Beam("Up", go, 3f, out laser.coll2);
        laser.topLaser = Beam("Top", go, 6f, out laser.coll3);
        laser.coll4 = go.GetComponent<BoxCollider2D>();
        // The wall's own collider starts off like the beam colliders, so nothing hurts the player
        // before the wall has shown itself.
        laser.coll4.enabled = false;
        // The wall root has no SpriteRenderer, so this collects the three beam renderers.
        laser.spRenderers = go.GetComponentsInChildren<SpriteRenderer>();
        laser.up = up;
        laser.speed = laser.speedEasy = laser.speedNormal = 1f;
        laser.startTimeMax = laser.fadingTimeMax = laser.timeToShowMax = 0.1f;
        laser.showingSpeed = 20f;
        return go;
    }

    // A wall whose beams sweep out from the centre to their ends and back.
    static GameObject SweepLaser(string name, bool up)
    {
        // All three beams start at y 0, and the end markers mark how far each sweeps. The mid-boss
        // fact steps until the low beam's y equals LowEnd's exactly.
        GameObject go = Prefab(name, typeof(BoxCollider2D), typeof(ComplexMovingLaser));
        ComplexMovingLaser laser = go.GetComponent<ComplexMovingLaser>();
        laser.lowLaser = Beam("Low", go, 0f, out laser.coll1);
        laser.upLaser = Beam("Up", go, 0f, out laser.coll2);
        laser.topLaser = Beam("Top", go, 0f, out laser.coll3);
        laser.coll4 = go.GetComponent<BoxCollider2D>();
        laser.coll4.enabled = false;
        laser.lowPos = Point("LowEnd", go.transform, 0f, -3f);
        laser.upPos = Point("UpEnd", go.transform, 0f, 3f);
        laser.topPos = Point("TopEnd", go.transform, 0f, 6f);
        laser.spRenderers = go.GetComponentsInChildren<SpriteRenderer>();
        laser.up = up;
        laser.speed = laser.speedEasy = laser.speedNormal = 1f;
        // Four timers, including the wait before the sweep, are all set to 0.1 so a sweep finishes
        // in a few frames.
        laser.startTimeMax = laser.fadingTimeMax = laser.timeToShowMax = laser.waitingToAttackMax = 0.1f;
        laser.showingSpeed = 20f;
        return go;
    }

    /// <summary>
    /// The out parameter writes straight into the wall's collider field. One call therefore returns
    /// the beam's transform and also assigns its collider, which starts as a disabled trigger.
    /// </summary>
    static Transform Beam(string name, GameObject wall, float y, out Collider2D collider)
    {
        GameObject beam = Make(name, wall.transform, 0f, y, typeof(SpriteRenderer), typeof(BoxCollider2D));
        collider = beam.GetComponent<BoxCollider2D>();
        collider.isTrigger = true;
        collider.enabled = false;
        return beam.transform;
    }

    /// <summary>
    /// The references the mid-boss facts read after building, so they need not search the scene.
    /// </summary>
    sealed class MidBossRoom
    {
        public BaseMidBoss boss;
        public BaseMidBossPhase2 phase2;
        public BaseMidBossPhase3 phase3;
        public BaseMidBossPhase4 phase4;
        public ChasePlayerCamera camera;
        public GameObject spawnerUp, spawnerDown;
    }

    // The boss sits right of the arena; its lasers come in at four heights and slide left across
    // it, the back ones come from the left. The camera is frozen on the fight.
    static MidBossRoom BuildMidBoss()
    {
        // The fields are filled inside the build callback and read by the facts right after Build
        // returns.
        MidBossRoom room = new MidBossRoom();
        Host.Build(() =>
        {
            // The player stands at the origin, between the front laser points at x 8 and the back
            // ones at x -8.
            Player(Vector3.zero);
            room.camera = GameObject.Find("Camera").AddComponent<ChasePlayerCamera>();
            room.camera.target = Manager.player.transform;
            // Both axes start frozen; the mid-boss fact expects the stopper to release x and keep
            // y frozen.
            room.camera.xFreeze = room.camera.yFreeze = true;
            GameObject laser = MidBossLaser("Laser", 10f, 100f);
            // The pusher is given no speed of its own and ignores difficulty; it is set in motion
            // by the stopper, whose pusherSpeed is set below.
            GameObject pusher = MidBossLaser("Pusher", 0f, 100f);
            pusher.GetComponent<BaseMidBossLaser>().doNotUseDifficultySettings = true;

            // One object carries the boss, all three later phases and the stopper, so each phase
            // finds its partners on the same object.
            GameObject go = Make("MidBoss", null, 9f, 0f, typeof(SpriteRenderer), typeof(BaseMidBoss), typeof(BaseMidBossPhase2),
                typeof(BaseMidBossPhase3), typeof(BaseMidBossPhase4), typeof(BaseMidBossStopper));
            // Front lasers start at x 8 at heights 0, -2, 2 and 4; the back points mirror them at
            // x -8.
            Transform mid = Point("Mid", go.transform, 8f, 0f), low = Point("Low", go.transform, 8f, -2f);
            Transform top = Point("Top", go.transform, 8f, 2f), endTop = Point("EndTop", go.transform, 8f, 4f);
            Transform midBack = Point("MidBack", go.transform, -8f, 0f), lowBack = Point("LowBack", go.transform, -8f, -2f);
            Transform topBack = Point("TopBack", go.transform, -8f, 2f), endTopBack = Point("EndTopBack", go.transform, -8f, 4f);

            BaseMidBoss boss = room.boss = go.GetComponent<BaseMidBoss>();
            BaseMidBossPhase2 phase2 = room.phase2 = go.GetComponent<BaseMidBossPhase2>();
            BaseMidBossPhase3 phase3 = room.phase3 = go.GetComponent<BaseMidBossPhase3>();
            BaseMidBossPhase4 phase4 = room.phase4 = go.GetComponent<BaseMidBossPhase4>();
            BaseMidBossStopper stopper = go.GetComponent<BaseMidBossStopper>();
            boss.phase2 = phase2;
            boss.simpleLaser = laser;
            // Phase 1 and the three later phases share the same mid point.
            boss.midPos = phase2.midPos = phase3.midPos = phase4.midPos = mid;
            boss.lowPos = phase4.lowPos = low;
            boss.topPos = phase4.topPos = top;
            boss.endTopPos = phase4.endTopPos = endTop;
            // The delay is equal at every difficulty, so the easy and hard facts differ only where
            // difficulty changes which phases run.
            boss.phaseDelayMax = boss.phaseDelayMaxEasy = boss.phaseDelayMaxNormal = 0.1f;
            boss.phaseStartWaitngMax = 0.2f;
            // Every part starts stopped. StartPhase begins phase 1, and the facts follow the fight
            // by watching each stopped flag flip.
            boss.stopped = phase2.stopped = phase3.stopped = phase4.stopped = true;

            // Phase 2 holds both phase 3 and phase 4. On easy, the fact expects phase 4 to start
            // while phase 3 stays stopped and no sweeping wall appears.
            phase2.phase3 = phase3;
            phase2.phase4 = phase4;
            // goLow is built with up false and goUp with up true; the hard fact expects two
            // WallLow and three WallUp by the time phase 3 starts.
            phase2.goLow = WallLaser("WallLow", false);
            phase2.goUp = WallLaser("WallUp", true);
            phase2.delayMax = phase2.delayMaxEasy = phase2.delayMaxNormal = 0.1f;
            phase2.phaseStartWaitngMax = 0.1f;

            phase3.phase4 = phase4;
            phase3.goLow = SweepLaser("SweepLow", false);
            phase3.goUp = SweepLaser("SweepUp", true);
            phase3.delayMax = phase3.phaseStartWaitngMax = 0.1f;
            phase3.huy1 = phase3.huy2 = phase3.huy3 = phase3.huy4 = phase3.huy5 = 0.05f;

            // Phase 4 reuses phase 1's "Laser" prefab for its front lasers and gets the stopper,
            // which ends the fight.
            phase4.bossStopper = stopper;
            phase4.simpleLaser = laser;
            // The back lasers move at -10, where the front ones move at 10, and use 8 where the
            // front ones use 100.
            phase4.simpleLaserBack = MidBossLaser("LaserBack", -10f, 8f);
            phase4.midPosBack = midBack;
            phase4.lowPosBack = lowBack;
            phase4.topPosBack = topBack;
            phase4.endTopPosBack = endTopBack;
            phase4.phaseDelayMax = phase4.phaseStartWaitngMax = 0.1f;

            stopper.lowPosBack = lowBack;
            stopper.midPosBack = midBack;
            stopper.topPosBack = topBack;
            stopper.endTopPosBack = endTopBack;
            stopper.goPusher = pusher;
            // Both spawners start inactive; the hard fact expects the stopper to have activated
            // them by the time four pushers exist.
            stopper.ivisibleSpawnerUp = room.spawnerUp = Inactive("SpawnerUp", null, 6f, 4f);
            stopper.invisibleSpawnerDown = room.spawnerDown = Inactive("SpawnerDown", null, 6f, -4f);
            stopper.spriteRenderer = go.GetComponent<SpriteRenderer>();
            stopper.speed = 5f;
            stopper.timeToSpawnKillerMax = 0.2f;
            stopper.waitTillStopMax = 0.4f;
            stopper.pusherSpeed = -20f;
        });
        return room;
    }

    [Fact]
    public void MidBossLaserPhasesSweepTheArenaAndTheStopperEndsThem()
    {
        // Difficulty 2 is the setting where the hard fact expects phase 3's sweeping walls.
        Manager.difficulty = 2;
        MidBossRoom room = BuildMidBoss();
        room.boss.StartPhase(); // what the arena's trigger does when the player walks in

        // Phase 1: after the start wait, volleys of two or three lasers at the player's heights.
        StepUntil(() => Count("Laser") == 2);
        // The first volley holds exactly two lasers, one at the low point and one at the mid
        // point.
        Assert.Equal(new[] { -2f, 0f }, All("Laser").Select(l => l.transform.position.y).OrderBy(y => y));
        GameObject first = All("Laser")[0];
        // It appears at the front points' x of 8.
        Assert.Equal(8f, first.transform.position.x);
        Host.Step();
        Assert.False(first.GetComponent<BoxCollider2D>().enabled); // harmless while it fades in
        Assert.True(first.GetComponent<SpriteRenderer>().material.color.a < 1f);
        // Phase 2 takes over, and phase 1's flag must be stopped again.
        StepUntil(() => !room.phase2.stopped);
        Assert.True(room.boss.stopped);
        Assert.Equal(12, Count("Laser")); // five volleys: 2, 3, 2, 2, 3
        Assert.True(first.GetComponent<BoxCollider2D>().enabled);
        // The lasers travel left from x 8 until they pass the player at x 0.
        StepUntil(() => first.transform.position.x < Manager.player.transform.position.x);

        // Phase 2: five walls; on hard phase 3's sweeping walls follow.
        StepUntil(() => !room.phase3.stopped);
        Assert.Equal(2, Count("WallLow"));
        Assert.Equal(3, Count("WallUp"));
        StepUntil(() => !room.phase4.stopped);
        // Five sweeping walls appear in total, split between SweepLow and SweepUp.
        Assert.Equal(5, Count("SweepLow") + Count("SweepUp"));
        Transform wall = All("WallLow")[0].transform;
        Assert.Equal(wall.position.y, wall.Find("Low").position.y); // the gap has closed
        Assert.True(wall.Find("Low").GetComponent<BoxCollider2D>().enabled);
        Transform sweep = All("SweepLow")[0].transform;
        // Exact float equality: the beam must land precisely on its end point rather than pass it.
        StepUntil(() => sweep.Find("Low").position.y == sweep.Find("LowEnd").position.y);

        // Phase 4: walls from both sides, then the stopper frees the camera, sends its pushers and
        // fades the boss out.
        StepUntil(() => room.phase4.stopped);
        // Phase 4 fires twelve back lasers before the stopper takes over.
        Assert.Equal(12, Count("LaserBack"));
        Assert.False(room.camera.xFreeze);
        Assert.True(room.camera.yFreeze);
        // Four pushers are expected once the stopper has run.
        StepUntil(() => Count("Pusher") == 4);
        Assert.True(room.spawnerUp.activeSelf && room.spawnerDown.activeSelf);
        GameObject pusher = All("Pusher")[0];
        Host.Step(10);
        Assert.True(pusher.transform.position.x > -8f); // pushed from behind at pusherSpeed
        // The boss object is destroyed once it has faded out.
        StepUntil(() => room.boss == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MidBossOnEasySkipsTheSweepingWalls()
    {
        // Difficulty 0, the easy setting, where phase 2 must hand straight to phase 4.
        Manager.difficulty = 0;
        MidBossRoom room = BuildMidBoss();
        room.boss.StartPhase();
        StepUntil(() => !room.phase4.stopped);
        Assert.True(room.phase3.stopped);
        Assert.Equal(0, Count("SweepLow") + Count("SweepUp"));
        Assert.Empty(Host.errors);
    }

    // ---------------------------------------------------------------- the shaft boss

    static BossShaftDangerFlash DangerFlash(string name)
    {
        // Built directly in the scene rather than as a prefab. It has a stripes child and three
        // glow renderers whose alphas the danger flash fact reads. minAlfa is the low point of the
        // flashing.
        GameObject go = Scenes.Make(name, null, typeof(BossShaftDangerFlash));
        BossShaftDangerFlash flash = go.GetComponent<BossShaftDangerFlash>();
        flash.stripes = Scenes.Make("Stripes", go.transform);
        flash.spRen = Scenes.Make("Glow", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        flash.spRen1 = Scenes.Make("Glow1", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        flash.spRen2 = Scenes.Make("Glow2", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        flash.flashSpeed = 5f;
        flash.minAlfa = 0.4f;
        return flash;
    }

    static GameObject FloorFire()
    {
        // The fire's harmful area is a child tagged DamageToPlayer. The shaft fight expects that
        // child to be deactivated on both fires when phase 1 ends.
        GameObject go = Prefab("FloorFire", typeof(Health), typeof(ShaftBossFloorFire));
        ShaftBossFloorFire fire = go.GetComponent<ShaftBossFloorFire>();
        fire.health = go.GetComponent<Health>();
        fire.health.health = 10;
        // Flames gets a ParticleSystemRenderer because Particles adds only the ParticleSystem.
        fire.particles = Particles("Flames", go.transform);
        fire.particles.gameObject.AddComponent<ParticleSystemRenderer>();
        fire.damageGO = Scenes.Make("Damage", go.transform, typeof(BoxCollider2D));
        fire.damageGO.tag = "DamageToPlayer";
        fire.damageGO.GetComponent<BoxCollider2D>().isTrigger = true;
        fire.speed = 20f;
        // At -2.5, the same as the shaft floor; the fight steps until the fire's y is exactly this
        // value.
        fire.yImpactPos = -2.5f;
        return go;
    }

    // Two parts that slide out from the centre and then turn around it.
    static void Parts(GameObject parent)
    {
        // Two parts per cluster, one horizontal and one not, each with its own Health of 3 wired
        // into its EnemyHealth. With the centre that makes three burst points per cluster.
        foreach (bool horizontal in new[] { true, false })
        {
            GameObject go = Scenes.Make("Part", parent.transform, typeof(SpriteRenderer), typeof(Health), typeof(EnemyHealth), typeof(ShaftBossBulletRotChild));
            ShaftBossBulletRotChild part = go.GetComponent<ShaftBossBulletRotChild>();
            part.parentGO = parent;
            part.horizontal = horizontal;
            part.lenght = 1f;
            part.startTime = 0.1f;
            part.speed = 180f;
            part.layerAfterStart = 5;
            part.enemyHealth = go.GetComponent<EnemyHealth>();
            part.enemyHealth.health = go.GetComponent<Health>();
            part.enemyHealth.health.health = 3;
        }
    }

    // The big gun's cluster: it glides to its exit point, opens and falls toward the player.
    static GameObject Cluster(GameObject burst)
    {
        // exitPos is left unset here. The cluster-bursting fact sets it on its own instance.
        GameObject go = Prefab("Cluster", typeof(Health), typeof(ShaftBossBulletRot));
        ShaftBossBulletRot cluster = go.GetComponent<ShaftBossBulletRot>();
        cluster.health = go.GetComponent<Health>();
        cluster.health.health = 10;
        cluster.go = burst;
        cluster.ySpeed = 5f;
        cluster.xSpeed = 2f;
        cluster.minXDelta = 0.1f;
        cluster.yDestroyPos = -2.5f;
        cluster.startSpeed = 20f;
        cluster.starting = true;
        Parts(go);
        return go;
    }

    // The roof gun's cluster: it drops startY below the muzzle, opens and falls.
    static GameObject RoofBullet(GameObject burst)
    {
        // Unlike Cluster, the roof bullet is itself a harmful trigger, tagged DamageToPlayer on
        // the enemy layer.
        GameObject go = Prefab("RoofBullet", typeof(BoxCollider2D), typeof(Health), typeof(BossShaftBulletRotRoof));
        go.tag = "DamageToPlayer";
        go.layer = EnemyLayer;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        BossShaftBulletRotRoof bullet = go.GetComponent<BossShaftBulletRotRoof>();
        bullet.health = go.GetComponent<Health>();
        bullet.health.health = 5;
        bullet.go = burst;
        bullet.ySpeed = 3f;
        bullet.minDeltaToStart = 0.1f;
        bullet.yDestroyPos = -2.5f;
        bullet.startSpeed = 20f;
        // With the muzzle at y 2, this opens the cluster at y 1.
        bullet.startY = -1f;
        bullet.starting = true;
        Parts(go);
        return go;
    }

    static GameObject JumpingBall()
    {
        // Both bullet scripts sit on one ball, and CustomBoss2JumpingBullet is pointed at
        // BossShaftJumpingBullet. The shaft fight sets a custom hop clip and expects the HopSound
        // clone to play "CustomHop", not "Hop".
        GameObject go = Prefab("Ball", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Health), typeof(ParticleSystem),
            typeof(BossShaftJumpingBullet), typeof(CustomBoss2JumpingBullet));
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        BossShaftJumpingBullet ball = go.GetComponent<BossShaftJumpingBullet>();
        ball.health = go.GetComponent<Health>();
        ball.health.health = 5;
        ball.particles = go.GetComponent<ParticleSystem>();
        // The ball starts at x 6 on the player's height of -2.
        ball.startPos = new Vector2(6f, -2f);
        ball.speed = 6f;
        ball.startSpeed = 30f;
        ball.height = 1.5f;
        ball.deltaX = 0.5f;
        ball.minDeltaToStartPos = 0.1f;
        // HUY is -1, so the fight expects the second ball's start x to be 6 + -1 = 5.
        ball.HUY = -1f;
        ball.sound = Sound("HopSound");
        ball.audioClip = Clip("Hop");
        ball.explosion = Prefab("BallBlast");
        go.GetComponent<CustomBoss2JumpingBullet>().jumping = ball;
        return go;
    }

    static ShaftBossBigLaser BigLaser(string name, float x)
    {
        // The big laser's damage collider is an inactive child. Its activeSelf is what the shaft
        // fight watches to know this laser is firing.
        GameObject go = Make(name, null, x, 0f, typeof(AudioSource), typeof(ShaftBossBigLaser));
        ShaftBossBigLaser laser = go.GetComponent<ShaftBossBigLaser>();
        laser.source = go.GetComponent<AudioSource>();
        laser.source.clip = Clip("Beam");
        laser.particles = Particles("Beam", go.transform);
        laser.sparks = Particles("Sparks", go.transform);
        laser.smokeParticles = Particles("Smoke", go.transform);
        laser.particleRenderer = laser.particles.gameObject.AddComponent<ParticleSystemRenderer>();
        // Both materials use the built-in "Particles/Standard Unlit" shader.
        laser.normalMaterial = new Material(Shader.Find("Particles/Standard Unlit"));
        laser.smokeMaterial = new Material(Shader.Find("Particles/Standard Unlit"));
        laser.numberOfTilesXNormal = 1;
        laser.numberOfTilesXSmoke = 4;
        laser.damageCollider = Inactive("Damage", go.transform, x, 0f, typeof(BoxCollider2D));
        laser.damageCollider.tag = "DamageToPlayer";
        return laser;
    }

    static Animator Anim(string name, Transform parent)
    {
        return Scenes.Make(name, parent, typeof(Animator)).GetComponent<Animator>();
    }

    /// <summary>
    /// The references the shaft fight reads after building: the intro objects, the boss logic and
    /// each phase.
    /// </summary>
    sealed class ShaftBossRoom
    {
        public BossShaftStartEffect fire;
        public GameObject fireTrigger, intro, leftWall, solidFloor, jumpableFloor, helpPhrase, tempHitBox;
        public BossShaft boss;
        public HealthChild hitBox;
        public ShaftBossPhase1 phase1;
        public ShaftBossPhase2 phase2;
        public ShaftBossPhase3 phase3;
        public ShaftBossPhase4 phase4;
    }

    // The shaft's floor is at y -2.5, the roof gun rides at y 2.5 and starts at the right.
    static ShaftBossRoom BuildShaftBoss()
    {
        ShaftBossRoom room = new ShaftBossRoom();
        Host.Build(() =>
        {
            // The player stands at y -2 on the player layer, half a unit above the floor line of
            // -2.5.
            Health player = Player(new Vector3(0f, -2f, 0f));
            player.gameObject.layer = PlayerLayer;
            // The fight expects the level-end statistics to record weapon 7 at level 2. These
            // values are set only here, on the shooter.
            PlayerShooter shooter = Scenes.Make("Shooter", player.transform, typeof(PlayerWeapon), typeof(PlayerShooter)).GetComponent<PlayerShooter>();
            shooter.currentWeapon = 7;
            shooter.weaponLevel = 2;
            shooter.enabled = false; // only the weapon in hands is read here
            // The fight compares Statisctic.timeT with DebugUI.timeCurrent, so a DebugUI must
            // exist in the scene.
            Scenes.Make("DebugUI", null, typeof(DebugUI));
            // Cluster and RoofBullet share this Burst prefab, so Count("Burst") adds up the bursts
            // of both guns.
            GameObject burst = Prefab("Burst");

            // The intro: the player walks into the fire, it dies down to smoke, the helper speaks,
            // then the boss wakes.
            GameObject fireObject = Make("Fire", null, 0f, -2.5f, typeof(BossShaftStartEffect));
            // The fire sits at the player's feet. The 2 by 2 trigger box around the player means
            // the first frame already starts it, and the fight expects the trigger object to be
            // gone after that frame.
            BossShaftStartEffect fire = room.fire = fireObject.GetComponent<BossShaftStartEffect>();
            fire.particles = Particles("Flames", fireObject.transform);
            fire.sparks = Particles("Sparks", fireObject.transform);
            fire.smokeParticles = Particles("Smoke", fireObject.transform);
            fire.fakeAftersmoke = Particles("Aftersmoke", fireObject.transform);
            fire.particleRenderer = fire.particles.gameObject.AddComponent<ParticleSystemRenderer>();
            fire.smokeMaterial = new Material(Shader.Find("Particles/Standard Unlit"));
            fire.fireParticles = Scenes.Make("Glow", fireObject.transform);
            fire.numberOfTilesXSmoke = 4;
            fire.numOfTilesY = 2;
            room.fireTrigger = Make("FireTrigger", null, 0f, -2f, typeof(BoxCollider2D), typeof(ShaftBossFireTrigger));
            room.fireTrigger.GetComponent<BoxCollider2D>().isTrigger = true;
            room.fireTrigger.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            room.fireTrigger.GetComponent<ShaftBossFireTrigger>().particles = fire;

            // The boss's body on the roof, and its logic with a phase on each child.
            Transform body = Make("BossBody", null, 0f, 3.5f).transform;
            SpriteRenderer damageRenderer = Scenes.Make("DamageSprite", body, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // The real hit box starts inactive while the temporary one is active. The fight
            // expects the intro to swap them.
            GameObject hitBox = Inactive("HitBox", body, 0f, 3.5f, typeof(BoxCollider2D), typeof(HealthChild));
            hitBox.tag = "Enemy";
            room.tempHitBox = Make("TempHitBox", body, 0f, 3.5f, typeof(BoxCollider2D));
            // The boss logic starts inactive, and the intro trigger is given it as bossLogic. The
            // fight waits for it to become active.
            GameObject logic = Inactive("ShaftBoss", null, 0f, 2f, typeof(Health), typeof(BossShaft));
            BossShaft boss = room.boss = logic.GetComponent<BossShaft>();
            boss.health = logic.GetComponent<Health>();
            // 40 HP against thresholds of 30, 20 and 10. Hits of 15, 10 and 20 take it to 25
            // (phrase 1, damage1), then 15 (damage2), then -5 (death).
            boss.health.health = boss.health.healthMax = 40;
            room.hitBox = hitBox.GetComponent<HealthChild>();
            // The hit box forwards to the boss's Health, so damage dealt to room.hitBox in the
            // fight is what moves the boss through its thresholds.
            room.hitBox.health = boss.health;
            boss.hitBox = hitBox;
            boss.destroyedHitBox = Inactive("DestroyedHitBox", body, 0f, 3.5f);
            boss.mysteryShadow = Scenes.Make("MysteryShadow", body);
            boss.explosion = Inactive("Explosion", body, 0f, 3.5f);
            boss.damageRenderer = damageRenderer;
            boss.damage1 = new Sprite("Damaged1", 4f, 2f);
            boss.damage2 = new Sprite("Damaged2", 4f, 2f);
            boss.damage3 = new Sprite("Damaged3", 4f, 2f);
            // A single-bit mask for the enemy layer.
            boss.layerMask = 1 << EnemyLayer;
            boss.phaseDelay = 0.3f;
            boss.phrase1HP = 30f;
            boss.phrase2HP = 20f;
            boss.phrase3HP = 10f;
            boss.phrase1GO = Inactive("Phrase1", body, 0f, 0f);
            boss.phrase2GO = Inactive("Phrase2", body, 0f, 0f);
            boss.phrase3GO = Inactive("Phrase3", body, 0f, 0f);
            boss.startScreenTimeMax = 1f;

            GameObject intro = room.intro = Make("BossIntro", null, 0f, 0f, typeof(Shaft_boss_trigger));
            Shaft_boss_trigger trigger = intro.GetComponent<Shaft_boss_trigger>();
            trigger.smokeDissaperSpeed = 2f;
            trigger.somkeSR = Scenes.Make("SmokeCloud", intro.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            trigger.particles = fire;
            trigger.bossLogic = logic;
            // The jumpable floor starts active and the solid floor inactive. The fight expects the
            // first frame to show the solid floor and hide the left wall.
            trigger.jumpableFloor = room.jumpableFloor = Make("JumpableFloor", null, 0f, -3f);
            trigger.solidFloor = room.solidFloor = Inactive("SolidFloor", null, 0f, -3f);
            trigger.helpPhrase = room.helpPhrase = Inactive("HelpPhrase", null, 0f, 0f);
            trigger.leftWall = room.leftWall = Make("LeftWall", null, -8f, 0f);
            trigger.rightWall = Make("RightWall", null, 8f, 0f);
            trigger.hitBox = hitBox;
            trigger.tempHitBox = room.tempHitBox;
            // All three intro timers are 0.2.
            trigger.timeFireOffMax = trigger.timeAfterFireMax = trigger.timeAfterPhraseMax = 0.2f;

            // The roof gun all phases move, with its muzzle and the smoke points of its dock.
            GameObject gun = Make("RoofGun", null, 5f, 2.5f, typeof(ShaftBossAutodocker));
            // The muzzle is half a unit below the gun. The gun starts on the right at x 5.
            Transform muzzle = Point("Muzzle", gun.transform, 5f, 2f);
            Animator gun1 = Anim("Gun1", gun.transform), gun1Cover = Anim("Gun1Cover", gun.transform);
            // The dock point at x -6 is shared by phases 1, 3 and 4.
            Transform dock = Point("Dock", null, -6f, 2.5f);
            ShaftBossAutodocker docker = gun.GetComponent<ShaftBossAutodocker>();
            docker.dockPosRight = Point("DockRight", null, 7f, 2.5f);
            // Light and dark variants share one muzzle and one floor point.
            docker.firePosLight = docker.firePosDark = muzzle;
            docker.floorLight = docker.floorDark = Point("DockFloor", null, 7f, -2.5f);
            docker.speed = 20f;
            docker.minXDelta = 0.1f;
            docker.smoke = Prefab("GunSmoke");
            docker.numberOfSmokes = 3;

            // Each phase is an inactive child of the boss logic. The fight waits for each to
            // become inactive again as the sign that it has ended.
            ShaftBossPhase1 phase1 = room.phase1 = Inactive("Phase1", logic.transform, 0f, 0f, typeof(ShaftBossPhase1)).GetComponent<ShaftBossPhase1>();
            phase1.bossShaft = boss;
            phase1.gun1 = gun1;
            phase1.gun1Cover = gun1Cover;
            phase1.gun2 = Anim("Gun2", gun.transform);
            phase1.gun2Cover = Anim("Gun2Cover", gun.transform);
            phase1.gunHolder = gun;
            phase1.bulletPrefab = FloorFire();
            phase1.complexBulletPrefab = Cluster(burst);
            phase1.fireSound = Sound("FireSound");
            phase1.firePos1 = phase1.firePos2 = muzzle;
            phase1.dockingPos = dock;
            // The big-gun positions are at x -4 and 4 on the roof line, and their exits one and a
            // half units lower.
            phase1.bigGunFirePosLeft = Point("BigGunLeft", null, -4f, 2.5f);
            phase1.bigGunFirePosRight = Point("BigGunRight", null, 4f, 2.5f);
            phase1.bigGunFirePosExitLeft = Point("BigGunExitLeft", null, -4f, 1f);
            phase1.bigGunFirePosExitRight = Point("BigGunExitRight", null, 4f, 1f);
            phase1.speedChase = phase1.speedDocking = 30f;
            phase1.minDeltaToFire = 0.1f;
            phase1.firingPauseTimeMax = 0.2f;
            // Two floor fires per pass; the fight expects two FloorFire clones when phase 1 ends.
            phase1.fireCounterMax = 2;
            phase1.audioClip1 = phase1.audioClip2 = Clip("Shot");
            phase1.volume = 1f;

            ShaftBossPhase2 phase2 = room.phase2 = Inactive("Phase2", logic.transform, 0f, 0f, typeof(ShaftBossPhase2)).GetComponent<ShaftBossPhase2>();
            phase2.bossShaft = boss;
            phase2.ballGO = JumpingBall();
            // Spawn points 1 and 3 share the right-hand door at x 7.
            phase2.spawnPose1 = phase2.spawnPose3 = Point("SpiderDoor", null, 7f, -2f);
            phase2.spawnPose2 = Point("BallDrop", null, 6f, 2.5f);
            phase2.ballDelayMax = 0.5f;
            phase2.additionalTime = 0.1f;
            phase2.spiderDelayMaxControl = 100f; // no spider in this fight
            phase2.phaseActiveTimeMax = 1.2f;

            ShaftBossPhase3 phase3 = room.phase3 = Inactive("Phase3", logic.transform, 0f, 0f, typeof(AudioSource), typeof(ShaftBossPhase3)).GetComponent<ShaftBossPhase3>();
            phase3.source = phase3.GetComponent<AudioSource>();
            phase3.source.clip = Clip("RapidFire");
            // One danger flash per side; the fight waits for the left one's stripes as the start
            // of phase 3.
            phase3.dangerLeft = DangerFlash("DangerLeft");
            phase3.dangerRight = DangerFlash("DangerRight");
            phase3.docker = docker;
            phase3.bossShaft = boss;
            phase3.gunHolder = gun;
            // Starts inactive; the fight waits for it as the sign that the sweep is running.
            phase3.gunHolderTargetingLaser = Inactive("TargetingLaser", gun.transform, 5f, 0f);
            phase3.bigLaserWarmingUpLeft = Particles("WarmingLeft", null);
            phase3.bigLaserWarmingUpRight = Particles("WarmingRight", null);
            // The big lasers sit at x -5 and 5; the fight expects the left one off by the time the
            // right one fires.
            phase3.bigLaserFireLeft = BigLaser("BigLaserLeft", -5f);
            phase3.bigLaserFireRight = BigLaser("BigLaserRight", 5f);
            phase3.dockingPos = dock;
            phase3.endFirePos = Point("SweepEnd", null, 6f, 2.5f);
            phase3.speedDocking = 30f;
            phase3.speed = 10f;
            phase3.minDeltaToTarget = 0.1f;
            // The warning, the warm-up and the firing time are all 0.3.
            phase3.dangerShowMax = phase3.bigLaserWarminUpMax = phase3.bigLaserFireMax = 0.3f;
            phase3.fasterLeftBigGunFire = 0.1f;

            ShaftBossPhase4 phase4 = room.phase4 = Inactive("Phase4", logic.transform, 0f, 0f, typeof(ShaftBossPhase4)).GetComponent<ShaftBossPhase4>();
            phase4.bossShaft = boss;
            phase4.gun1 = gun1;
            phase4.gun1Cover = gun1Cover;
            phase4.gunHolder = gun;
            phase4.bulletPrefab = RoofBullet(burst);
            phase4.firePos1 = muzzle;
            phase4.dockingPos = dock;
            phase4.minDeltaToFire = 0.1f;
            phase4.speed = 10f;
            phase4.firingPauseTimeMax = 0.1f;
            // Five drop x positions from 4 down to -4, two units apart, running right to left.
            phase4.bulletPos1 = 4f;
            phase4.bulletPos2 = 2f;
            phase4.bulletPos3 = 0f;
            phase4.bulletPos4 = -2f;
            phase4.bulletPos5 = -4f;
            // The boss gets its phase references only after every phase has been built and wired.
            boss.phase1 = phase1;
            boss.phase2 = phase2;
            boss.phase3 = phase3;
            boss.phase4 = phase4;
        });
        return room;
    }

    [Fact]
    public void ShaftBossFightGoesThroughItsPhasesDiesAndEndsTheLevelOnce()
    {
        Manager.difficulty = 2;
        CustomMusicLoader.bossShaftJumpingBullet = Clip("CustomHop");
        int pointsCounterLoads = 0;
        // Each load of "PointsCounter" calls this builder. The fight counts the calls to check
        // that the level end asks for the scene exactly once.
        Host.sceneBuilders["PointsCounter"] = () => pointsCounterLoads++;
        ShaftBossRoom room = BuildShaftBoss();
        BossShaft boss = room.boss;

        // The intro: fire where the player stands, smoke, the helper's words, then the boss.
        Host.Step();
        Assert.True(room.fire.particles.isPlaying);
        Assert.True(room.fireTrigger == null);
        Assert.False(room.leftWall.activeSelf);
        Assert.True(room.solidFloor.activeSelf);
        StepUntil(() => room.helpPhrase.activeSelf);
        Assert.False(room.fire.particles.isPlaying);
        Assert.True(room.fire.smokeParticles.isPlaying);
        StepUntil(() => boss.gameObject.activeSelf);
        Assert.True(room.hitBox.gameObject.activeSelf);
        Assert.False(room.tempHitBox.activeSelf);
        Assert.False(room.helpPhrase.activeSelf);

        // Phase 1: the roof gun lines up over the player and drops fire on him, twice; then the
        // big gun's clusters fall and burst, and the phase puts its fires out.
        StepUntil(() => Count("FloorFire") == 1);
        GameObject fire = All("FloorFire")[0];
        // The first fire lands within 0.1 of the player's x of 0, matching phase 1's
        // minDeltaToFire.
        Assert.InRange(fire.transform.position.x, -0.1f, 0.1f);
        StepUntil(() => fire.transform.position.y == -2.5f);
        // 40 - 15 = 25, below phrase1HP of 30.
        room.hitBox.Damage(15); // the player's shots
        Host.Step();
        Assert.True(boss.phrase1GO.activeSelf);
        Assert.Same(boss.damage1, boss.damageRenderer.sprite);
        StepUntil(() => Count("Cluster") == 2);
        StepUntil(() => Count("Cluster") == 0);
        // Two clusters, each bursting at its centre and at its two parts: 2 × 3 = 6.
        Assert.Equal(6, Count("Burst"));
        StepUntil(() => !room.phase1.gameObject.activeSelf);
        Assert.Equal(2, Count("FloorFire"));
        Assert.All(All("FloorFire"), f => Assert.False(f.transform.Find("Damage").gameObject.activeSelf));

        // Phase 2: bouncing balls, every second one starting HUY further left, hop at the player.
        StepUntil(() => Count("Ball") == 2);
        GameObject ball = All("Ball")[0];
        // The second ball's start x is 6 + HUY (-1) = 5.
        Assert.Equal(5f, All("Ball")[1].GetComponent<BossShaftJumpingBullet>().startPos.x);
        StepUntil(() => ball.transform.position.x < Manager.player.transform.position.x);
        // While hopping over the player, the ball never drops below the player's height of -2.
        Assert.True(ball.transform.position.y >= -2f);
        Assert.Equal("CustomHop", All("HopSound")[0].GetComponent<AudioSource>().clip.name);
        StepUntil(() => !room.phase2.gameObject.activeSelf);

        // Phase 3: a warning, a sweep with the targeting laser, then the big lasers left and right.
        StepUntil(() => room.phase3.dangerLeft.stripes.activeSelf);
        StepUntil(() => room.phase3.gunHolderTargetingLaser.activeSelf);
        StepUntil(() => room.phase3.bigLaserFireLeft.damageCollider.activeSelf);
        // Six smokes is twice the docker's numberOfSmokes of 3.
        Assert.Equal(6, Count("GunSmoke"));
        // 25 - 10 = 15, below phrase2HP of 20.
        room.hitBox.Damage(10);
        StepUntil(() => room.phase3.bigLaserFireRight.damageCollider.activeSelf);
        Assert.False(room.phase3.bigLaserFireLeft.damageCollider.activeSelf);
        Assert.Same(boss.damage2, boss.damageRenderer.sprite);
        StepUntil(() => !room.phase3.gameObject.activeSelf);
        Assert.False(room.phase3.bigLaserFireRight.damageCollider.activeSelf);

        // Phase 4: the gun crosses the roof dropping clusters; the killing shot comes while three
        // are in the air, and the boss's death blows them up.
        StepUntil(() => Count("RoofBullet") == 3);
        // 15 - 20 = -5, so the boss dies while three roof bullets are in flight.
        room.hitBox.Damage(20);
        Host.Step(2);
        Assert.True(boss.explosion.activeSelf);
        Assert.True(boss.destroyedHitBox.activeSelf);
        Assert.False(room.hitBox.gameObject.activeSelf);
        Assert.False(boss.mysteryShadow.activeSelf);
        Assert.False(boss.damageRenderer.gameObject.activeSelf);
        Host.Step();
        Assert.Equal(0, Count("RoofBullet"));
        // The earlier 6 bursts plus 3 roof bullets × 3 burst points each: 6 + 9 = 15.
        Assert.Equal(15, Count("Burst"));
        Host.Step(30);
        Assert.Equal(0, Count("RoofBullet")); // the gun fires no more

        // The level end: the statistics, then "PointsCounter", asked for once.
        StepUntil(() => pointsCounterLoads > 0);
        Assert.Equal("Start", Statisctic.nextLevelName);
        // timeT must lie within one second below DebugUI's current time, truncated to an int.
        Assert.InRange(Statisctic.timeT, (int)DebugUI.timeCurrent - 1, (int)DebugUI.timeCurrent);
        Assert.True(Statisctic.timeT > 0);
        Assert.Equal(7, Statisctic.weapon);
        Assert.Equal(2, Statisctic.weaponLevel);
        Assert.Equal("PointsCounter", SceneManager.GetActiveScene().name);
        Host.Step(5);
        // Five more frames after the load must not trigger a second one.
        Assert.Equal(1, pointsCounterLoads);
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Both of the cleaner's guns share one bullet prefab; the right flag alone sets which way each
    /// fires.
    /// </summary>
    static ShaftBossCleanerGun CleanerGun(string name, Transform cleaner, bool right, GameObject bullet)
    {
        ShaftBossCleanerGun gun = Scenes.Make(name, cleaner, typeof(ShaftBossCleanerGun)).GetComponent<ShaftBossCleanerGun>();
        gun.right = right;
        gun.bulletGO = bullet;
        gun.shotDelayMax = 0.3f;
        gun.bulletSpeed = 10f;
        return gun;
    }

    [Fact]
    public void ShaftBossCleanerLandsAndItsGunsFireBothWays()
    {
        Manager.difficulty = 2;
        ShaftBossCleaner cleaner = null;
        ShaftBossCleanerLaser laser = null;
        Health player = null;
        Host.Build(() =>
        {
            // The player is at the cleaner's landing height of -1, to its left.
            player = Player(new Vector3(-4f, -1f, 0f));
            player.gameObject.layer = PlayerLayer;
            GameObject bullet = Prefab("CleanerBullet", typeof(EnemyBulletSelfAngled));
            bullet.GetComponent<EnemyBulletSelfAngled>().maxLifeTime = 2f;
            bullet.GetComponent<EnemyBulletSelfAngled>().damage = 5;
            // The bullet hits only the player layer for 5, so the player's health falling below
            // 100 shows a hit.
            bullet.GetComponent<EnemyBulletSelfAngled>().layerMask = 1 << PlayerLayer;
            GameObject go = Make("Cleaner", null, 0f, 3f, typeof(ShaftBossCleaner), typeof(ShaftBossCleanerLaser));
            cleaner = go.GetComponent<ShaftBossCleaner>();
            cleaner.speed = 10f;
            cleaner.yImpactPos = -1f;
            cleaner.laserLeft = CleanerGun("GunLeft", go.transform, false, bullet);
            cleaner.laserRight = CleanerGun("GunRight", go.transform, true, bullet);
            laser = go.GetComponent<ShaftBossCleanerLaser>();
            laser.damageGO = Inactive("Beam", go.transform, 0f, 3f, typeof(BoxCollider2D));
        });
        // Ten frames into the drop, no bullet may exist yet.
        Host.Step(10);
        Assert.Equal(0, Count("CleanerBullet")); // no shots while it drops
        // Exact equality: the cleaner must stop precisely at yImpactPos.
        StepUntil(() => cleaner.transform.position.y == -1f);
        StepUntil(() => Count("CleanerBullet") == 2);
        GameObject[] shots = All("CleanerBullet");
        Host.Step(5);
        Assert.True(shots[0].transform.position.x < 0f); // the left gun fires left, at the player
        Assert.True(shots[1].transform.position.x > 0f);
        // The bullet fired to the left reaches the player at x -4.
        StepUntil(() => player.health < 100);
        laser.ShowDamage(); // its animation's events
        Assert.True(laser.damageGO.activeSelf);
        laser.HideDamage();
        Assert.False(laser.damageGO.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void DangerFlashFadesInFlashesAndStopsEvenWhileFadingIn()
    {
        BossShaftDangerFlash flash = null;
        Host.Build(() => flash = DangerFlash("Danger"));
        Host.Step();
        flash.Play();
        // Exact equality: the fade-in must stop at full alpha, not overshoot.
        StepUntil(() => flash.spRen.color.a == 1f);
        Assert.True(flash.stripes.activeSelf);
        // At full glow the two other renderers stand at 0.8 and 0.6.
        Assert.Equal(0.8f, flash.spRen1.color.a, 3);
        Assert.Equal(0.6f, flash.spRen2.color.a, 3);
        // It then falls exactly to minAlfa of 0.4.
        StepUntil(() => flash.spRen.color.a == flash.minAlfa); // then it flashes
        flash.Stop();
        Assert.False(flash.stripes.activeSelf);
        // Thirty frames after Stop, the glow is fully out.
        Host.Step(30);
        Assert.Equal(0f, flash.spRen.color.a);

        // Stopped while it is still fading in: it fades out and stays out.
        flash.Play();
        Host.Step(3);
        flash.Stop();
        Host.Step(30);
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { flash.spRen.color.a, flash.spRen1.color.a, flash.spRen2.color.a });
        Assert.False(flash.stripes.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BulletClustersBurstOnceAtEachPart()
    {
        Manager.difficulty = 2;
        GameObject cluster = null, roof = null;
        Transform exit = null;
        Host.Build(() =>
        {
            Player(new Vector3(0f, -2f, 0f));
            cluster = Cluster(Prefab("Burst"));
            // A separate burst prefab for the roof bullet, so each kind's bursts are counted
            // apart.
            roof = RoofBullet(Prefab("RoofBurst"));
            exit = Point("Exit", null, -3f, 1f);
        });

        // Each falls to the floor line and bursts: one effect at the centre and at each part.
        GameObject bigGun = Object.Instantiate(cluster, new Vector3(-3f, 2.5f, 0f), Quaternion.identity);
        // The direct spawn needs its exit point set on the instance before the first frame.
        bigGun.GetComponent<ShaftBossBulletRot>().exitPos = exit;
        GameObject roofGun = Object.Instantiate(roof, new Vector3(3f, 2f, 0f), Quaternion.identity);
        StepUntil(() => bigGun == null && roofGun == null);
        // Three bursts each: the centre plus two parts.
        Assert.Equal(3, Count("Burst"));
        Assert.Equal(3, Count("RoofBurst"));

        // One shot dead on the frame it is found below the line bursts once too.
        GameObject shot = Object.Instantiate(roof, new Vector3(3f, 2f, 0f), Quaternion.identity);
        // The roof bullet is stopped as soon as it is at or below the floor line of -2.5, before
        // anything else happens to it.
        StepUntil(() => shot.transform.position.y <= -2.5f);
        shot.GetComponent<Health>().Damage(5);
        Host.Step();
        Assert.True(shot == null);
        // 3 + 3 = 6: dying below the line gives one burst of three effects, not two.
        Assert.Equal(6, Count("RoofBurst"));
        Assert.Empty(Host.errors);
    }

    // ---------------------------------------------------------------- the shaft miniboss

    sealed class MinibossRoom
    {
        /// <summary>
        /// The references the miniboss facts read after building.
        /// </summary>
        public Health player;
        public ChasePlayerCamera camera;
        public ShaftMiniboss boss;
        public HealthChild hitBox;
        public GameObject destroyable, phase2, turret1, fakeTurrets, phase3Laser, phase4, block, afterTrigger, playerKiller;
        public GameObject[] ballSpawners;
        public ShaftMinibossRoborSpawner leftDoor, rightDoor;
        public ShaftMinibossFireHole fireHole;
    }

    static GameObject MinibossBall(string name)
    {
        // Gravity is off, so the ball's own speed alone moves it along its row.
        GameObject go = Prefab(name, typeof(Rigidbody2D), typeof(Health), typeof(ShaftMinibossBall), typeof(ShaftMinibossDestroyByCommand));
        go.GetComponent<Rigidbody2D>().gravityScale = 0f;
        go.GetComponent<Health>().health = 5;
        go.GetComponent<ShaftMinibossBall>().speed = 300f;
        go.GetComponent<ShaftMinibossDestroyByCommand>().explosion = Prefab("BallPop");
        return go;
    }

    // A ball whose spark goes yPos down from it once it passes its start point and comes back
    // when it passes its finish point.
    static GameObject PlasmaBall()
    {
        // A single spark child with a yPos of 2 and a time of 0.5.
        GameObject go = Prefab("PlasmaBall", typeof(ShaftMinibossPlasmaBall), typeof(ShaftMinibossDestroyByCommand));
        ShaftMinibossPlasmaBall ball = go.GetComponent<ShaftMinibossPlasmaBall>();
        ball.speed = 3f;
        ShaftMinibossPlasmaBallChild spark = Scenes.Make("Spark", go.transform, typeof(ShaftMinibossPlasmaBallChild)).GetComponent<ShaftMinibossPlasmaBallChild>();
        spark.yPos = 2f;
        spark.time = 0.5f;
        ball.childrens = new System.Collections.Generic.List<ShaftMinibossPlasmaBallChild> { spark };
        go.GetComponent<ShaftMinibossDestroyByCommand>().explosion = Prefab("BallPop");
        return go;
    }

    static ShaftMinibossBallSpawner BallSpawner(GameObject go, GameObject ball, GameObject destroyable, int dirX, float destroyX)
    {
        // The component is added to an object that already exists. Its spawn delay is equal at
        // every difficulty, and dirX gives the roll direction.
        ShaftMinibossBallSpawner spawner = go.AddComponent<ShaftMinibossBallSpawner>();
        spawner.spawnDelayMax = spawner.spawnDelayMaxEasy = spawner.spawnDelayMaxNormal = 0.3f;
        spawner.ballPrefab = ball;
        spawner.destroyableParent = destroyable;
        spawner.dirX = dirX;
        // The end marker is at the given x on the floor row, y -2.
        spawner.destroyPosX = Point("BallEnd", go.transform, destroyX, -2f);
        return spawner;
    }

    static ShaftMinibossRoborSpawner Door(string name, float x, float stopX, float dirX, GameObject runner, GameObject destroyable)
    {
        // A door on the floor row with a post at stopX. The runner it sends to that post is
        // expected to turn into a Gunner.
        GameObject go = Make(name, null, x, -2f, typeof(Animator), typeof(ShaftMinibossRoborSpawner));
        ShaftMinibossRoborSpawner door = go.GetComponent<ShaftMinibossRoborSpawner>();
        door.anim = go.GetComponent<Animator>();
        door.enemyPrefab = runner;
        door.destroyableParent = destroyable;
        door.spawnPos = go.transform;
        door.stopPos = Point("Post", go.transform, stopX, -2f);
        door.dirX = dirX;
        return door;
    }

    // The miniboss hangs over the shaft at y 2; the player stands below at y -2. laserDelay and
    // bulletDelay are phase 1's timers for laser and bullet volleys.
    static MinibossRoom BuildMiniboss(int startPhase, float laserDelay, float bulletDelay)
    {
        // The facts read the filled room right after Build returns.
        MinibossRoom room = new MinibossRoom();
        Host.Build(() =>
        {
            room.player = Player(new Vector3(0f, -2f, 0f));
            room.player.gameObject.layer = PlayerLayer;
            GameObject camera = GameObject.Find("Camera");
            room.camera = camera.AddComponent<ChasePlayerCamera>();
            room.camera.target = Manager.player.transform;
            room.camera.xFreeze = room.camera.yFreeze = true;
            // The camera starts frozen on both axes, with its last y set to the player's height of
            // -2.
            room.camera.lastPosY = -2f;
            ChangeScreenSize zoom = camera.AddComponent<ChangeScreenSize>();
            // The player killer starts inactive. The main miniboss fact expects it active once the
            // camera has zoomed back in after the fight.
            zoom.playerKiller = room.playerKiller = Inactive("PlayerKiller", null, 0f, -20f);
            zoom.maxTime = 0.2f;
            GameObject blast = Prefab("Blast");
            // Bullets, balls and gunners are parented here. The facts expect them gone when a
            // phase ends.
            GameObject destroyable = room.destroyable = Make("Destroyable", null, 0f, 0f);

            GameObject go = Make("Miniboss", null, 0f, 2f, typeof(SpriteRenderer), typeof(Health), typeof(ShaftMiniboss));
            ShaftMiniboss boss = room.boss = go.GetComponent<ShaftMiniboss>();
            boss.health = go.GetComponent<Health>();
            // 100 HP against stage thresholds of 90, 80, 60, 40 and 20.
            boss.health.health = boss.health.healthMax = 100;
            GameObject hitBox = Make("HitBox", go.transform, 0f, 2f, typeof(BoxCollider2D), typeof(HealthChild));
            hitBox.tag = "Enemy";
            hitBox.layer = EnemyLayer;
            boss.healthChild = room.hitBox = hitBox.GetComponent<HealthChild>();
            room.hitBox.health = boss.health;
            boss.spRenderer = go.GetComponent<SpriteRenderer>();
            // Five named stage sprites; the facts compare the renderer's sprite with entries 0 and
            // 1.
            boss.spritesStages = new[] { "Cracked", "Broken", "Burning", "Wrecked", "Dying" }.Select(n => new Sprite(n, 4f, 2f)).ToArray();
            boss.ironCurtain = Anim("Curtain", go.transform);
            // Three inactive platforms at x -3, 0 and 3 on y -4. Only the first two go into
            // platformAnim.
            boss.movingPlatform = Enumerable.Range(0, 3).Select(i => Inactive("Platform" + i, null, 3f * i - 3f, -4f, typeof(Animator))).ToArray();
            boss.platformAnim = boss.movingPlatform.Take(2).Select(p => p.GetComponent<Animator>()).ToArray();
            boss.explosion = blast;
            boss.parentOfDestroyable = destroyable;
            boss.corpses = Prefab("Remains");

            // The bullet flies at 8 and hits only the player layer for 5. It is parented under
            // Destroyable when fired.
            GameObject bullet = Prefab("MiniBullet", typeof(ShaftMiniBossBullet), typeof(ShaftMinibossDestroyByCommand));
            ShaftMiniBossBullet shot = bullet.GetComponent<ShaftMiniBossBullet>();
            shot.speed = shot.speedEasy = shot.speedNormal = 8f;
            shot.maxLifeTime = 3f;
            shot.stopDistance = 0.2f;
            shot.damage = 5;
            shot.layerMask = 1 << PlayerLayer;
            bullet.GetComponent<ShaftMinibossDestroyByCommand>().explosion = Prefab("Pop");
            boss.bulletPrefab = bullet;
            // Six start points along the boss's row at x -2.5 to 2.5, one unit apart, each with a
            // middle point below at y 0.5.
            boss.bulletStart = Enumerable.Range(0, 6).Select(i => Point("BulletStart" + i, go.transform, i - 2.5f, 2f)).ToArray();
            boss.bulletMiddle = Enumerable.Range(0, 6).Select(i => Point("BulletMiddle" + i, go.transform, i - 2.5f, 0.5f)).ToArray();
            // Three lane lasers at x -3, 0 and 3, each inactive with an inactive hit zone at y -1.
            // Phase 1 is expected to light two of them.
            boss.lasers = new[] { -3f, 0f, 3f }.Select(x =>
            {
                GameObject laser = Inactive("Laser" + x, null, x, 0f, typeof(Animator), typeof(ShaftMinibossLaser));
                laser.GetComponent<ShaftMinibossLaser>().anim = laser.GetComponent<Animator>();
                laser.GetComponent<ShaftMinibossLaser>().hitZone = Inactive("HitZone", laser.transform, x, -1f, typeof(BoxCollider2D));
                return laser.GetComponent<ShaftMinibossLaser>();
            }).ToArray();

            GameObject ball = MinibossBall("Ball");
            // Phase 2 is a spawner at the left end that rolls balls right to x 8. Every
            // plasmaBallNumber-th ball, here the third, is a plasma ball, and its spark runs
            // between x -4 and 4.
            boss.phase2 = room.phase2 = Inactive("Phase2", null, -8f, -2f);
            ShaftMinibossBallSpawner rolling = BallSpawner(room.phase2, ball, destroyable, 1, 8f);
            rolling.plasmaBallPrefab = PlasmaBall();
            rolling.plasmaBallNumber = 3;
            rolling.startPosX = Point("SparkStart", room.phase2.transform, -4f, -2f);
            rolling.finishPosX = Point("SparkFinish", room.phase2.transform, 4f, -2f);
            // Three more spawners at x 8, at y -1, 0 and 1, rolling left to x -8 with plasma
            // banned. Phase 4 is expected to switch on exactly one of them.
            room.ballSpawners = Enumerable.Range(1, 3).Select(i => Inactive("BallSpawner" + i, null, 8f, -2f + i)).ToArray();
            foreach (GameObject spawner in room.ballSpawners)
                BallSpawner(spawner, ball, destroyable, -1, -8f).plasmaBanned = true;
            boss.ballSpawner1 = room.ballSpawners[0];
            boss.ballSpawner2 = room.ballSpawners[1];
            boss.ballSpawner3 = room.ballSpawners[2];

            boss.phase3turret1 = room.turret1 = Inactive("Turret1", null, -3f, 1f, typeof(ShaftMinibossDestroyByCommand));
            boss.phase3turret2 = Inactive("Turret2", null, 3f, 1f, typeof(ShaftMinibossDestroyByCommand));
            boss.phase3turret1.GetComponent<ShaftMinibossDestroyByCommand>().explosion = blast;
            boss.phase3turret2.GetComponent<ShaftMinibossDestroyByCommand>().explosion = blast;
            // The fake turrets are active from the start. Phase 3 is expected to hide them and
            // show the real ones.
            boss.phase3fake = room.fakeTurrets = Make("FakeTurrets", null, 0f, 1f);
            boss.phase3Laser = room.phase3Laser = Inactive("Phase3Laser", null, 0f, 0f, typeof(Animator), typeof(ShaftMinibossLaserForever));
            ShaftMinibossLaserForever forever = room.phase3Laser.GetComponent<ShaftMinibossLaserForever>();
            forever.anim = room.phase3Laser.GetComponent<Animator>();
            forever.hitZone = Inactive("HitZone", room.phase3Laser.transform, 0f, -1f, typeof(BoxCollider2D));
            forever.warmingTime = 0.5f;
            GameObject runner = Prefab("Runner", typeof(Rigidbody2D), typeof(Health), typeof(Shaft_Miniboss_Runner_To), typeof(ShaftMinibossDestroyByCommand));
            runner.GetComponent<Rigidbody2D>().gravityScale = 0f;
            runner.GetComponent<Health>().health = 3;
            runner.GetComponent<Shaft_Miniboss_Runner_To>().speed = 300f;
            // A runner that reaches its post becomes a Gunner, parented under Destroyable.
            runner.GetComponent<Shaft_Miniboss_Runner_To>().localScaleModX = 1f;
            runner.GetComponent<Shaft_Miniboss_Runner_To>().newEnemy = Prefab("Gunner", typeof(Health), typeof(ShaftMinibossDestroyByCommand));
            runner.GetComponent<Shaft_Miniboss_Runner_To>().newEnemy.GetComponent<ShaftMinibossDestroyByCommand>().explosion = blast;
            runner.GetComponent<ShaftMinibossDestroyByCommand>().explosion = blast;
            // The doors sit at x -6 and 6 with posts at -3 and 3, each sending runners toward the
            // centre.
            boss.leftDoor = room.leftDoor = Door("LeftDoor", -6f, -3f, 1f, runner, destroyable);
            boss.rightDoor = room.rightDoor = Door("RightDoor", 6f, 3f, -1f, runner, destroyable);

            // Phase 4 holds the red lasers and the fly spawner together, so activating it starts
            // both.
            boss.phase4 = room.phase4 = Inactive("Phase4", null, 0f, 3f, typeof(ShaftMinibossRedLaserSPawner), typeof(ShaftMinibossFlySpawner));
            ShaftMinibossRedLaserSPawner redLasers = room.phase4.GetComponent<ShaftMinibossRedLaserSPawner>();
            redLasers.spawnPos = room.phase4.transform;
            redLasers.delayMax = 0.3f;
            // Five separate prefabs share the name "RedLaser", so Count("RedLaser") counts clones
            // of any of them.
            redLasers.lasers = Enumerable.Range(0, 5).Select(i =>
            {
                GameObject red = Prefab("RedLaser", typeof(ShaftMinibossRedLaser));
                red.GetComponent<ShaftMinibossRedLaser>().speed = 5f;
                return red;
            }).ToArray();
            ShaftMinibossFlySpawner flies = room.phase4.GetComponent<ShaftMinibossFlySpawner>();
            flies.maxDelay = 0.3f;
            flies.prefab = Prefab("Fly");

            room.fireHole = Make("FireHole", null, 0f, -3f, typeof(Animator), typeof(ShaftMinibossFireHole)).GetComponent<ShaftMinibossFireHole>();
            boss.fireHoles = new[] { room.fireHole };
            boss.floorByTrigger = Inactive("FloorByTrigger", null, 0f, -3f);
            boss.floorToHidden = Make("FloorToHidden", null, 0f, -3f);
            // With 0 the fight opens with phase 0 and its floor and fire-hole setup; the shorter
            // facts pass 1 to begin at phase 1.
            boss.currentPhase = startPhase;
            boss.phase0Max = 0.5f;
            // The laser and bullet delays come from the parameters and are equal at every
            // difficulty.
            boss.phase1Sub1Delay = boss.phase1Sub1DelayEasy = boss.phase1Sub1DelayNormal = laserDelay;
            boss.phase1Sub2Delay = boss.phase1Sub2DelayEasy = boss.phase1Sub2DelayNormal = bulletDelay;
            boss.phaseDelay = 0.5f;
            boss.healthStage1_1 = 90;
            boss.healthStage1 = 80;
            boss.healthStage2 = 60;
            boss.healthStage3 = 40;
            boss.healthStage4 = 20;

            // The trigger sits at y -8, where the main fact moves the player after the boss dies.
            room.afterTrigger = Make("AfterMidboss", null, 0f, -8f, typeof(BoxCollider2D), typeof(ShaftAfterMidboss));
            room.afterTrigger.GetComponent<BoxCollider2D>().isTrigger = true;
            room.afterTrigger.GetComponent<ShaftAfterMidboss>().block = room.block = Inactive("Block", null, 0f, -1f);
        });
        return room;
    }

    // Hits the boss once the pause between phases is over, as the player's shots would.
    static void HitAfterThePause(MinibossRoom room, int damage)
    {
        // The multiplier is back at 1 once the pause between phases is over. Damage before then is
        // ignored, as the main fact shows when health stays at 80.
        StepUntil(() => room.hitBox.multiplier == 1f);
        room.hitBox.Damage(damage);
        Host.Step();
    }

    static int ActiveLasers(MinibossRoom room)
    {
        // Counts the lane lasers whose objects are active.
        return room.boss.lasers.Count(l => l.gameObject.activeSelf);
    }

    [Fact]
    public void ShaftMinibossFightsThroughItsPhasesAndOpensTheWayDown()
    {
        Manager.difficulty = 2;
        // A laser volley every 1.5 and a bullet volley every 3.
        MinibossRoom room = BuildMiniboss(0, 1.5f, 3f);
        Host.Step();
        Assert.True(room.boss.floorByTrigger.activeSelf);
        Assert.False(room.boss.floorToHidden.activeSelf);
        Assert.True(room.fireHole.GetComponent<Animator>().GetBool("Open"));

        // Phase 1: two of the three lanes burn; between volleys six bullets fan out, wait and fly
        // at the player.
        StepUntil(() => room.boss.ironCurtain.GetBool("Open"));
        Host.Step();
        // Two of the three lanes are lit.
        Assert.Equal(2, ActiveLasers(room));
        StepUntil(() => Count("MiniBullet") == 6);
        Assert.All(All("MiniBullet"), b => Assert.Same(room.destroyable.transform, b.transform.parent));
        StepUntil(() => room.boss.lasers.Any(l => l.hitZone.activeSelf));
        StepUntil(() => room.player.health < 100);
        // 100 - 15 = 85, below 90, which shows the first stage sprite.
        room.hitBox.Damage(15);
        Host.Step();
        Assert.Same(room.boss.spritesStages[0], room.boss.spRenderer.sprite);
        // 85 - 5 = 80, reaching healthStage1 and ending phase 1 with one blast.
        room.hitBox.Damage(5);
        Host.Step();
        Assert.Equal(1, Count("Blast"));
        Assert.Equal(0, Count("MiniBullet")); // the bullets still out blow up on the boss's command
        Host.Step();
        room.hitBox.Damage(30);
        Host.Step();
        Assert.Equal(80, room.boss.health.health); // no damage in the pause between phases

        // Phase 2: balls and, every third, a plasma ball roll across the floor.
        StepUntil(() => Count("PlasmaBall") == 1);
        // Two ordinary balls come before the first plasma ball, since the third one is plasma.
        Assert.Equal(2, Count("Ball"));
        Assert.True(All("Ball")[0].transform.position.x > -7f);
        Assert.Same(room.boss.spritesStages[1], room.boss.spRenderer.sprite);
        // 80 - 20 = 60 ends phase 2.
        HitAfterThePause(room, 20);
        Assert.False(room.phase2.activeSelf);
        Host.Step();
        Assert.Equal(0, Count("Ball") + Count("PlasmaBall"));

        // Phase 3: the doors open and let runners out, the turrets come down and a laser burns.
        StepUntil(() => room.phase3Laser.activeSelf);
        Assert.True(room.leftDoor.anim.GetBool("Open") && room.rightDoor.anim.GetBool("Open"));
        Assert.True(room.turret1.activeSelf);
        Assert.False(room.fakeTurrets.activeSelf);
        room.leftDoor.gameObject.SendMessage("Spawn"); // the door's opening animation
        StepUntil(() => Count("Gunner") == 1); // the runner reaches its post and takes it
        Assert.Equal(0, Count("Runner"));
        Assert.True(All("Gunner")[0].transform.position.x >= -3f);
        Assert.Same(room.destroyable.transform, All("Gunner")[0].transform.parent);
        StepUntil(() => room.phase3Laser.GetComponent<ShaftMinibossLaserForever>().hitZone.activeSelf);
        // 60 - 20 = 40 ends phase 3, destroying its turrets and gunners.
        HitAfterThePause(room, 20);
        Assert.False(room.phase3Laser.activeSelf);
        Host.Step();
        Assert.True(room.turret1 == null);
        Assert.Equal(0, Count("Gunner"));

        // Phase 4: red lasers rain, a fly comes on hard, and the lanes burn with one ball spawner.
        StepUntil(() => room.phase4.activeSelf);
        StepUntil(() => Count("Fly") == 1 && Count("RedLaser") > 0);
        StepUntil(() => ActiveLasers(room) == 2);
        // Exactly one of the three right-hand spawners is active.
        Assert.Equal(1, room.ballSpawners.Count(s => s.activeSelf));
        // 40 - 20 = 20 ends phase 4.
        HitAfterThePause(room, 20);
        Assert.False(room.phase4.activeSelf);

        // Death: the camera lets go, the platforms move in and the remains fall.
        StepUntil(() => room.boss == null);
        Assert.False(room.camera.yFreeze);
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(GameObject.Find("Platform" + i).activeSelf));
        Assert.True(GameObject.Find("Platform0").GetComponent<Animator>().GetBool("Move"));
        Assert.Equal(1, Count("Remains"));

        // Below, the trigger after the midboss closes the shaft and zooms the camera back in.
        room.player.transform.position = new Vector3(0f, -8f, 0f);
        Host.Step(2);
        Assert.True(room.block.activeSelf);
        // The trigger object destroys itself after closing the block.
        Assert.True(room.afterTrigger == null);
        StepUntil(() => room.playerKiller.activeSelf);
        Assert.Equal(6.75f, Camera.main.orthographicSize);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MinibossPhaseEndLeavesTheLasersOffAndFiresNoMore()
    {
        Manager.difficulty = 2;
        // A volley is due every frame, so the frame a phase ends is one where the next is due too.
        MinibossRoom room = BuildMiniboss(1, Host.FrameTime, Host.FrameTime);
        Host.Step(3);
        Assert.True(ActiveLasers(room) >= 2);
        // 100 - 20 = 80 ends phase 1 on a frame where the next volley is due.
        room.hitBox.Damage(20);
        Host.Step();
        // Every lane must be off and no bullet left.
        Assert.Equal(0, ActiveLasers(room));
        Assert.Equal(0, Count("MiniBullet"));

        // Two more hits take health to 60 and then 40, passing phases 2 and 3.
        HitAfterThePause(room, 20);
        HitAfterThePause(room, 20);
        StepUntil(() => room.phase4.activeSelf && ActiveLasers(room) >= 2);
        // 40 - 20 = 20 ends phase 4 while at least two lanes are lit.
        room.hitBox.Damage(20);
        Host.Step();
        Assert.False(room.phase4.activeSelf);
        Assert.Equal(0, ActiveLasers(room));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MinibossBulletsComeOnTheirOwnDelayBesideTheLasers()
    {
        Manager.difficulty = 2;
        // Bullets come every 0.5 and lasers every 1, so their timers run apart.
        MinibossRoom room = BuildMiniboss(1, 1f, 0.5f);
        Host.Step(3);
        Assert.Equal(2, ActiveLasers(room));
        // The first bullet volley, one bullet per start point, comes alongside the first lasers.
        Assert.Equal(6, Count("MiniBullet"));
        Host.Step(30);
        // Thirty more frames bring exactly one more volley of six.
        Assert.Equal(12, Count("MiniBullet"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void PlasmaBallSparksComeBackFromWhereTheyAre()
    {
        GameObject plasma = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            plasma = PlasmaBall();
        });
        // As a ball spawner sends them: one passes its start point first, the other its finish.
        ShaftMinibossPlasmaBall early = Object.Instantiate(plasma, new Vector3(-3f, 1f, 0f), Quaternion.identity).GetComponent<ShaftMinibossPlasmaBall>();
        // The early ball sits at y 1 and the late one at y 3.
        early.SetUpFlyer(1, 20f, -2f, 1f);
        ShaftMinibossPlasmaBall late = Object.Instantiate(plasma, new Vector3(-3f, 3f, 0f), Quaternion.identity).GetComponent<ShaftMinibossPlasmaBall>();
        late.SetUpFlyer(1, 20f, 2f, -1f);
        Transform earlySpark = early.childrens[0].transform, lateSpark = late.childrens[0].transform;

        // Tracks the lowest y each spark reaches. The extra evaluation of the predicate at
        // StepUntil's end reads the same positions and changes nothing.
        float earlyLowest = earlySpark.position.y, lateLowest = lateSpark.position.y;
        StepUntil(() =>
        {
            earlyLowest = Math.Min(earlyLowest, earlySpark.position.y);
            lateLowest = Math.Min(lateLowest, lateSpark.position.y);
            return early.childrens[0].fullStop;
        });
        // The early ball at y 1 minus the spark's yPos of 2 gives -1.
        Assert.Equal(-1f, earlyLowest); // out to its far end
        Assert.Equal(1f, earlySpark.position.y); // and back where it started
        Assert.True(late.childrens[0].fullStop);
        // 3 is the late ball's own y.
        Assert.Equal(3f, lateLowest); // finished before it moved: it never left the ball
        Assert.Empty(Host.errors);
    }
}
