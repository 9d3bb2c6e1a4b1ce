/*
 * Drives enemy behaviours through the host's simulated frames: crawler spawners and a cocoon, the
 * hell hound, missiles, enemy bullets and shrapnel, and the deaths of enemies and a barrel. Each
 * test builds its objects inside Host.Build, setting fields as the inspector would, then advances
 * with Host.Step or StepUntil and asserts positions, angles, health, tags and which objects
 * remain. Copies made from a Prefab are looked up by their name plus "(Clone)", and a destroyed
 * object is checked with == null. Every test ends by asserting that Host.errors is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Crawlers, the hell hound, missiles, enemy projectiles and enemy deaths, each built as
// its scene or prefab would be and driven through frames. Difficulty 2 keeps the inspector numbers.
public class EnemyDeathTests : GameTest
{
    /// <summary>
    /// Layer numbers become masks as 1 &lt;&lt; layer; the mask 1 | 1 &lt;&lt; GroundLayer used
    /// below takes layer 0 and the ground layer.
    /// </summary>
    const int GroundLayer = Scenes.GroundLayer, EnemyLayer = Scenes.EnemyLayer;

    /// <summary>
    /// xUnit makes a new instance of the class for each test, so this runs before every test in it.
    /// </summary>
    public EnemyDeathTests()
    {
        Manager.difficulty = 2;
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        // The object is built with no parent and the given components, then handed to
        // Host.MakePrefab; its copies show up in the scene under the name followed by "(Clone)".
        return Host.MakePrefab(Scenes.Make(name, null, components));
    }

    static AudioClip Clip(string name)
    {
        // 4410 samples of one channel at 44100 Hz make a clip of 0.1 s.
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }

    static GameObject SoundPrefab()
    {
        // The death tests find a copy of this by its SelfDestroySound and check the clip its
        // AudioSource is playing.
        return Prefab("Sound", typeof(AudioSource), typeof(SelfDestroySound));
    }

    static int Count(string name)
    {
        // Names are matched exactly, so a prefab's copies are counted under "Name(Clone)" and the
        // prefab, named without the suffix, is left out.
        return Host.SceneObjects().Count(go => go.name == name);
    }

    // EnemyHealth as the inspector leaves it: its lists empty, not missing.
    static EnemyHealth Mortal(GameObject go, GameObject corpses)
    {
        EnemyHealth enemyHealth = go.GetComponent<EnemyHealth>();
        enemyHealth.corpses = corpses;
        enemyHealth.notDestroyingObject = new GameObject[0];
        enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform>();
        return enemyHealth;
    }

    static void StepUntil(Func<bool> done, int maxFrames)
    {
        // done() is checked before each frame, so no frame runs when it already holds, and after
        // maxFrames frames the loop stops without failing; callers assert the condition again
        // afterwards.
        for (int i = 0; i < maxFrames && !done(); i++)
            Host.Step();
    }

    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    // A crawler that walks upside down along the roof; a kinematic body so triggers see it.
    static GameObject CrawlerPrefab()
    {
        GameObject crawler = Prefab("Crawler", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Health), typeof(RoofCrawler));
        crawler.GetComponent<Rigidbody2D>().isKinematic = true;
        crawler.GetComponent<Health>().health = 20;
        // The prefab heads right at 3 units per second with 20 health; the cocoon test expects its
        // hatched copy to head left and take the cocoon's health instead.
        crawler.GetComponent<RoofCrawler>().dirX = 1f;
        crawler.GetComponent<RoofCrawler>().speed = 3f;
        return crawler;
    }

    // Crawlers
    [Fact]
    public void UndergroundSpawnerWakesWhenSeenAndItsCrawlerTurnsAtTheReturn()
    {
        // Kept outside the build lambda so that, after frames, the test can check the hole has
        // been destroyed.
        GameObject hole = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject crawler = CrawlerPrefab();
            hole = Scenes.Make("Hole", null, typeof(SpriteRenderer), typeof(CrawlerUndergroundSpawner));
            // At (-12, 3) the hole is out of view while the camera is at x = 0; the camera is
            // moved to x = -6 to bring it in and back to 0 to leave it.
            hole.transform.position = new Vector3(-12f, 3f, 0f);
            CrawlerUndergroundSpawner spawner = hole.GetComponent<CrawlerUndergroundSpawner>();
            // Disabled, so nothing spawns until the Starter child wakes it.
            spawner.enabled = false;
            spawner.spawnDelayMax = 10f;
            spawner.spawningEnemyGOLeft = spawner.spawningEnemyGORight = crawler;
            spawner.spawnPosLeft = Scenes.Make("Left", hole.transform).transform;
            spawner.spawnPosLeft.localPosition = new Vector3(-1f, 0f, 0f);
            spawner.spawnPosRight = Scenes.Make("Right", hole.transform).transform;
            spawner.spawnPosRight.localPosition = new Vector3(1f, 0f, 0f);
            // The right spawn point is (1, 0) from the hole, world (-11, 3), turned 30 degrees;
            // the first crawler is expected there with the same z angle, on the side facing the
            // player at x = 0.
            spawner.spawnPosRight.localRotation = Quaternion.Euler(0f, 0f, 30f);
            Scenes.Make("Starter", hole.transform, typeof(SpriteRenderer), typeof(CrawlerSpawnerStarter)).GetComponent<CrawlerSpawnerStarter>().parentGO = spawner;
            GameObject turn = Scenes.Make("Return", null, typeof(BoxCollider2D), typeof(CrawlerUpReturn));
            // A trigger at x = -7, four units right of the spawn point, where the crawler is
            // expected to turn back.
            turn.transform.position = new Vector3(-7f, 3f, 0f);
            turn.GetComponent<BoxCollider2D>().isTrigger = true;
        });
        Host.Step(30);
        // After 30 frames with the hole unseen and the spawner disabled, no crawler exists.
        Assert.Null(Find<RoofCrawler>());

        // The camera moves left until the hole is on screen: the starter wakes the spawner, which
        // sends its first crawler out at once on the player's side.
        Camera.main.transform.position = new Vector3(-6f, 0f, -10f);
        Host.Step(3);
        // Three frames after the hole comes into view the crawler is out, barely moved from x =
        // -11; localScale (1, -1, 1) is it walking upside down on the roof.
        RoofCrawler first = Find<RoofCrawler>();
        Assert.NotNull(first);
        Assert.Equal(30f, first.transform.eulerAngles.z, 3);
        Assert.InRange(first.transform.position.x, -11f, -10.9f);
        Assert.Equal(new Vector3(1f, -1f, 1f), first.transform.localScale);

        Host.Step(60);
        // After 60 more frames it has reached the Return at x = -7 and turned: dirX and the x
        // scale are both -1 and it is walking back, now between x = -9.5 and -8.3.
        Assert.Equal(-1f, first.dirX);
        Assert.Equal(-1f, first.transform.localScale.x);
        Assert.InRange(first.transform.position.x, -9.5f, -8.3f);

        // Walking back off the screen removes it; the hole goes once the camera leaves it.
        Host.Step(150);
        // 150 more frames take it back off screen, where it is gone; with the camera back at x = 0
        // the hole is unseen again and goes in the next frame.
        Assert.True(first == null);
        Camera.main.transform.position = new Vector3(0f, 0f, -10f);
        Host.Step();
        Assert.True(hole == null);
        Assert.Equal(0, Count("Crawler(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void InvisibleSpawnerSendsPacksFromOffScreenUntilItIsSeen()
    {
        // Kept to check that the spawner removes itself once it comes into view.
        GameObject spawnerGo = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            spawnerGo = Scenes.Make("InvisibleSpawner", null, typeof(SpriteRenderer), typeof(InvisibleSpawner));
            // At (12, 3) it is out of view while the camera is at x = 0; moving the camera to x =
            // 6 below brings it in.
            spawnerGo.transform.position = new Vector3(12f, 3f, 0f);
            InvisibleSpawner spawner = spawnerGo.GetComponent<InvisibleSpawner>();
            spawner.go = CrawlerPrefab();
            spawner.dirX = -1f;
            // With both delays 0.2 and packSize 2, a pack is two crawlers heading left, followed
            // by a pause of at most pauseTimeMax 1.
            spawner.spawnDelayMin = spawner.spawnDelayMax = 0.2f;
            spawner.packSize = 2;
            spawner.pauseTimeMax = 1f;
        });
        Host.Step(40);
        // After 40 frames the first pack of two is out and walking left from x = 12.
        RoofCrawler[] pack = Object.FindObjectsOfType<RoofCrawler>();
        Assert.Equal(2, pack.Length);
        Assert.All(pack, c => Assert.Equal(-1f, c.dirX));
        Assert.True(pack[0].transform.position.x < 12f);
        Host.Step(40);
        // 40 frames later there are still two, so the pause holds; 20 more bring the third, the
        // first of the next pack.
        Assert.Equal(2, Object.FindObjectsOfType<RoofCrawler>().Length);
        Host.Step(20);
        Assert.Equal(3, Object.FindObjectsOfType<RoofCrawler>().Length);

        // Once the camera is at x = 6 the spawner is seen and destroyed within a frame, and the
        // count stays at 3 through 60 more frames.
        Camera.main.transform.position = new Vector3(6f, 0f, -10f);
        Host.Step();
        Assert.True(spawnerGo == null);
        Host.Step(60);
        Assert.Equal(3, Object.FindObjectsOfType<RoofCrawler>().Length);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CocoonHatchesACrawlerWithItsHealthAndLightsOneColliderPerStage()
    {
        GameObject cocoon = null;
        // The four stage colliders start inactive; each hatching event is expected to switch on
        // its own one.
        GameObject[] colliders = new GameObject[4];
        Host.Build(() =>
        {
            Player(Vector3.zero);
            cocoon = Scenes.Make("Cocoon", null, typeof(Health), typeof(CrawlerSpawner));
            cocoon.transform.position = new Vector3(3f, 3f, 0f);
            cocoon.GetComponent<Health>().health = 40;
            CrawlerSpawner spawner = cocoon.GetComponent<CrawlerSpawner>();
            // spawner.health is the cocoon's own Health, so the damage done to the cocoon decides
            // the hatched crawler's health.
            spawner.health = cocoon.GetComponent<Health>();
            spawner.enemyGO = CrawlerPrefab();
            // With left set the crawler is expected to head left (dirX -1) and appear left of x =
            // 3.
            spawner.left = spawner.up = true;
            spawner.spawnPos = Scenes.Make("SpawnPos", cocoon.transform).transform;
            // Half a unit above the cocoon: world (3, 3.5).
            spawner.spawnPos.localPosition = new Vector3(0f, 0.5f, 0f);
            for (int i = 0; i < 4; i++)
            {
                colliders[i] = Scenes.Make("Collider" + (i + 1), cocoon.transform, typeof(BoxCollider2D));
                colliders[i].SetActive(false);
            }
            spawner.colliderGO1 = colliders[0];
            spawner.colliderGO2 = colliders[1];
            spawner.colliderGO3 = colliders[2];
            spawner.colliderGO4 = colliders[3];
        });
        Host.Step();
        // 40 - 15 leaves 25, the health the hatched crawler is expected to carry.
        cocoon.GetComponent<Health>().Damage(15);
        // The hatching animation's events.
        cocoon.SendMessage("BecomeVisible1");
        cocoon.SendMessage("BecomeVisible2");
        // After BecomeVisible1 then BecomeVisible2 only the second collider is active, so each
        // stage also switches the previous one off.
        Assert.Equal(new[] { false, true, false, false }, colliders.Select(c => c.activeSelf).ToArray());
        cocoon.SendMessage("Spawn");
        Host.Step();
        // Spawn hatches the crawler, and by the next frame the cocoon has been destroyed.
        Assert.True(cocoon == null);
        RoofCrawler crawler = Find<RoofCrawler>();
        Assert.Equal(25, crawler.GetComponent<Health>().health);
        Assert.Equal(-1f, crawler.dirX);
        Assert.True(crawler.transform.position.x < 3f);
        Assert.Empty(Host.errors);
    }

    // The hell hound
    static HellHoundAI Hound(Vector3 position, float jumpLength)
    {
        // Builds a hound whose animator has one clip, "Hell_Hound_Jump", lasting jumpLength
        // seconds; the tests time the jump by that length.
        GameObject go = Scenes.Make("HellHound", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(Health), typeof(AI_basic), typeof(HellHoundAI));
        go.layer = EnemyLayer;
        go.tag = "Enemy";
        go.transform.position = position;
        go.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("Hell_Hound_Jump", jumpLength));
        BoxCollider2D body = go.GetComponent<BoxCollider2D>();
        body.isTrigger = true;
        // A trigger 1.5 wide and 1 high, lifted by half its height so its bottom is at the hound's
        // position.
        body.size = new Vector2(1.5f, 1f);
        body.offset = new Vector2(0f, 0.5f);
        go.GetComponent<Health>().health = go.GetComponent<Health>().healthMax = 40;
        HellHoundAI hound = go.GetComponent<HellHoundAI>();
        // Mask 1 takes layer 0 only; the obstacle mask takes the ground layer.
        hound.layerPlayerObstacles = 1;
        hound.layerObstacles = 1 << GroundLayer;
        hound.runSpeed = 4f;
        hound.walkSpeed = 1f;
        // The first hound test expects the jump to start between 1.5 and 2.5 from the player,
        // inside this distance.
        hound.jumpDistance = 2.5f;
        hound.afterJumpRunTimeMax = 0.1f;
        hound.walkingRandomTimeMin = 1f;
        hound.walkingRandomTimeMax = 2f;
        hound.idleTimeMax = 1f;
        hound.soundRandomDelayMin = 1f;
        hound.soundRandomDelayMax = 2f;
        hound.breatheDelayMax = 1f;
        hound.breatheSounds = hound.sniffingSounds = new[] { Clip("Sniff") };
        hound.attackSound = Clip("Bite");
        return hound;
    }

    [Fact]
    public void HellHoundSpotsThePlayerRunsUpAndBitesOnItsJump()
    {
        Health player = null;
        HellHoundAI hound = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            // Six units right of the player, with a 0.5 s jump.
            hound = Hound(new Vector3(6f, 0f, 0f), 0.5f);
        });
        Animator anim = hound.GetComponent<Animator>();
        Host.Step(2);
        // Two frames are enough for it to see the player 6 units away and become aggressive.
        Assert.True(hound.GetComponent<AI_basic>().aggred);

        StepUntil(() => anim.GetBool("Attacking"), 120);
        Assert.True(anim.GetBool("Attacking"));
        // It runs in and starts its jump between 1.5 and 2.5 from the player, its x scale still 1.
        Assert.InRange(hound.transform.position.x, 1.5f, 2.5f);
        Assert.Equal(1f, hound.transform.localScale.x);

        // The jump animation's event opens the bite; the lunge reaches the player.
        hound.SendMessage("StartAttack");
        // Within 20 frames of the jump's StartAttack event the bite takes 10 of the player's 100
        // health and plays "Bite" as a one-shot.
        Host.Step(20);
        Assert.Equal(90, player.health);
        Assert.Equal("Bite", hound.source.lastOneShot.name);
        // 35 frames after StartAttack the 0.5 s jump is over and health is still 90, so one jump
        // bites once.
        Host.Step(15);
        Assert.False(anim.GetBool("Attacking"));
        Assert.Equal(90, player.health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HellHoundOutOfSightStaysCalmUntilItIsHurt()
    {
        HellHoundAI hound = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            // At x = 15 the player is too far for the hound to notice in 30 frames.
            hound = Hound(new Vector3(15f, 0f, 0f), 0.5f);
        });
        Host.Step(30);
        Assert.False(hound.GetComponent<AI_basic>().aggred);

        float x = hound.transform.position.x;
        // Damage alone is enough to make it aggressive.
        hound.GetComponent<Health>().Damage(5);
        Host.Step(10);
        Assert.True(hound.GetComponent<AI_basic>().aggred);
        // More than 0.4 left in 10 frames is beyond the walk speed (1 × 10/60 ≈ 0.17) but within
        // the run speed (4 × 10/60 ≈ 0.67), so it has run toward the player.
        Assert.True(hound.transform.position.x < x - 0.4f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HellHoundJumpCutShortByItsEventLeavesTheNextJumpWhole()
    {
        HellHoundAI hound = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            // 2.4 from the player, inside jumpDistance, and already aggressive, it jumps on the
            // first frame; the clip lasts 1 s.
            hound = Hound(new Vector3(2.4f, 0f, 0f), 1f);
            hound.runSpeed = 2f;
            hound.GetComponent<AI_basic>().aggred = true;
        });
        Animator anim = hound.GetComponent<Animator>();
        Host.Step();
        Assert.True(anim.GetBool("Attacking"));
        Host.Step(30);
        // StopAttack ends the jump at 30 frames, about halfway through the 1 s clip.
        hound.SendMessage("StopAttack");
        Assert.False(anim.GetBool("Attacking"));

        StepUntil(() => anim.GetBool("Attacking"), 30);
        Assert.True(anim.GetBool("Attacking"));
        // The next jump, started within 30 frames, is still on after 36 and over after 66 (1.1 s);
        // had it kept the first jump's 30 elapsed frames it would have ended before 36, so its
        // timer starts afresh.
        Host.Step(36);
        Assert.True(anim.GetBool("Attacking"));
        Host.Step(30);
        Assert.False(anim.GetBool("Attacking"));
        Assert.Empty(Host.errors);
    }

    // Missiles
    [Fact]
    public void BazookerWaitsToBeSeenThenItsRocketHomesOnThePlayer()
    {
        Health player = null;
        GameObject bazooker = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            GameObject rocket = Prefab("Rocket", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(HomingMissleSimple));
            rocket.GetComponent<Rigidbody2D>().gravityScale = 0f;
            rocket.GetComponent<CircleCollider2D>().isTrigger = true;
            rocket.GetComponent<CircleCollider2D>().radius = 0.2f;
            bazooker = Scenes.Make("Bazooker", null, typeof(SpriteRenderer), typeof(Animator), typeof(AI_Bazooker));
            // At x = 12 it is out of view while the camera is at x = 0.
            bazooker.transform.position = new Vector3(12f, 0f, 0f);
            AI_Bazooker ai = bazooker.GetComponent<AI_Bazooker>();
            ai.rocket = rocket;
            ai.shootingDelayMax = 0.5f;
            ai.shootPos = Scenes.Make("ShootPos", bazooker.transform).transform;
            // shootPos is one above the bazooker, world (12, 1); firstTargetPos is (3, 3) locally,
            // which becomes world (9, 3) once the bazooker faces left with x scale -1.
            ai.shootPos.localPosition = new Vector3(0f, 1f, 0f);
            ai.firstTargetPos = Scenes.Make("FirstTarget", bazooker.transform).transform;
            ai.firstTargetPos.localPosition = new Vector3(3f, 3f, 0f);
        });
        // 60 frames unseen: no rocket yet, but it has already turned to face the player on its
        // left.
        Host.Step(60);
        Assert.Null(Find<HomingMissleSimple>());
        Assert.Equal(-1f, bazooker.transform.localScale.x);

        // With the camera at x = 4 the bazooker is in view and fires within 60 frames.
        Camera.main.transform.position = new Vector3(4f, 0f, -10f);
        StepUntil(() => Find<HomingMissleSimple>() != null, 60);
        HomingMissleSimple missile = Find<HomingMissleSimple>();
        Assert.NotNull(missile);
        Assert.True(bazooker.GetComponent<Animator>().GetBool("Shoot"));
        // The rocket leaves shootPos pointing straight up (90 degrees) and keeps (9, 3), three
        // toward the player and three up, as its first target.
        Assert.Equal(new Vector3(12f, 1f, 0f), missile.transform.position);
        Assert.Equal(90f, missile.transform.eulerAngles.z, 3);
        Assert.Equal(new Vector2(9f, 3f), missile.firstPos);

        // top keeps the rocket's highest y; once it is destroyed missile tests false and top stays
        // as it was.
        float top = 0f;
        StepUntil(() => { top = Math.Max(top, missile ? missile.transform.position.y : top); return player.health == 0; }, 300);
        Assert.Equal(0, player.health);
        // It climbed above y = 2 toward its first target before reaching the player, whose health
        // is now 0, and is gone two frames later.
        Assert.True(top > 2f);
        Host.Step(2);
        Assert.True(missile == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SuperBazookerRocketDropsBombletsThenBlowsUp()
    {
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject dropping = Prefab("Bomblet", typeof(ShittingMissleBullet));
            // Bomblets move at 4; the rocket flies at 6, drops one every 0.2 s and lasts 1 s
            // before blowing up as "Bang".
            dropping.GetComponent<ShittingMissleBullet>().speed = 4f;
            GameObject rocket = Prefab("BomberRocket", typeof(ShittingMissle));
            ShittingMissle missile = rocket.GetComponent<ShittingMissle>();
            missile.speed = 6f;
            missile.spawnTimeMax = 0.2f;
            missile.lifeTimeMax = 1f;
            missile.bullet = dropping;
            missile.explosion = Prefab("Bang", typeof(SpriteRenderer));
            GameObject shooter = Scenes.Make("SuperBazooker", null, typeof(SpriteRenderer), typeof(Animator), typeof(Shaft_Miniboss_SuperBazooker));
            shooter.transform.position = new Vector3(6f, 3f, 0f);
            Shaft_Miniboss_SuperBazooker ai = shooter.GetComponent<Shaft_Miniboss_SuperBazooker>();
            ai.rocket = rocket;
            ai.shootingDelayMax = 0.5f;
            // shootPos sits at the shooter itself, (6, 3).
            ai.shootPos = Scenes.Make("ShootPos", shooter.transform).transform;
        });
        StepUntil(() => Find<ShittingMissle>() != null, 60);
        ShittingMissle rocketOut = Find<ShittingMissle>();
        Assert.NotNull(rocketOut);
        // 180 degrees: it flies left, toward the player.
        Assert.Equal(180f, rocketOut.transform.eulerAngles.z, 3);

        Host.Step(30);
        // 30 frames at 6 units per second is 3 units, from x = 6 to about 3.
        Assert.InRange(rocketOut.transform.position.x, 2.5f, 3.5f);
        ShittingMissleBullet[] bomblets = Object.FindObjectsOfType<ShittingMissleBullet>();
        // Two bomblets in that half second, one per 0.2 s, both already below the rocket's height
        // of 3.
        Assert.Equal(2, bomblets.Length);
        Assert.All(bomblets, b => Assert.True(b.transform.position.y < 3f));

        Host.Step(32);
        // After 62 frames, just past its 1 s life, it has blown up; 6 units per second for 1 s
        // from x = 6 puts the "Bang" copy near x = 0.
        Assert.True(rocketOut == null);
        GameObject bang = GameObject.Find("Bang(Clone)");
        Assert.InRange(bang.transform.position.x, -0.5f, 0.5f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HomingMissileLeavesItsLauncherClimbsThenDivesOnThePlayer()
    {
        Health player = null;
        GameObject missile = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            GameObject launcher = Scenes.Make("Launcher", null);
            launcher.transform.position = new Vector3(6f, 0f, 0f);
            // The missile starts as a child of the launcher at (6, 0), with its Trail as its own
            // child.
            missile = Scenes.Make("Missile", launcher.transform, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(HomingMissle), typeof(HomingMissleSecondAtack));
            missile.GetComponent<Rigidbody2D>().gravityScale = 0f;
            missile.GetComponent<CircleCollider2D>().isTrigger = true;
            missile.GetComponent<CircleCollider2D>().radius = 0.2f;
            HomingMissle homing = missile.GetComponent<HomingMissle>();
            homing.maxHeight = 4f;
            homing.partSystem = Scenes.Make("Trail", missile.transform, typeof(ParticleSystem)).transform;
        });
        Host.Step();
        // After one frame it has left its launcher.
        Assert.Null(missile.transform.parent);

        float top = 0f;
        StepUntil(() => { top = Math.Max(top, missile.transform.position.y); return player.health == 0; }, 300);
        Assert.Equal(0, player.health);
        // It climbs above 2.5, toward maxHeight 4, before diving onto the player, whose health
        // reaches 0, and is gone two frames later.
        Assert.True(top > 2.5f);
        Host.Step(2);
        Assert.True(missile == null);
        Assert.Empty(Host.errors);
    }

    // Enemy projectiles
    [Fact]
    public void EnemyBulletsHurtThePlayerAndStopAtWalls()
    {
        Health player = null;
        GameObject thick = null, angled = null, bullet = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            GameObject impact = Prefab("Impact", typeof(SpriteRenderer));
            int mask = 1 | 1 << GroundLayer;
            GameObject wall = Scenes.Make("Wall", null, typeof(BoxCollider2D));
            wall.layer = GroundLayer;
            wall.transform.position = new Vector3(-5f, 2f, 0f);
            // The wall covers x -5.5 to -4.5 and y 0 to 4, so a bullet flying left along y = 2
            // strikes its right face at x = -4.5.
            wall.GetComponent<BoxCollider2D>().size = new Vector2(1f, 4f);

            thick = Scenes.Make("ThickBullet", null, typeof(EnemyBulletThick));
            thick.transform.position = new Vector3(4f, 3f, 0f);
            EnemyBulletThick aimed = thick.GetComponent<EnemyBulletThick>();
            // selfGuidedAtSpawn aims it at the player when it appears.
            aimed.selfGuidedAtSpawn = true;
            aimed.speed = 12f;
            aimed.maxLifeTime = 3f;
            aimed.damage = 15;
            aimed.layerMask = mask;
            aimed.sizeOfRaycastingShape = new Vector2(0.2f, 0.2f);
            aimed.impactDefault = impact;

            angled = Scenes.Make("AngledBullet", null, typeof(EnemyBulletSelfAngled));
            angled.transform.position = new Vector3(-1f, 2f, 0f);
            // Turned 180 degrees and not aimed, it flies left along y = 2 toward the wall.
            angled.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            EnemyBulletSelfAngled straight = angled.GetComponent<EnemyBulletSelfAngled>();
            straight.selfGuidedAtSpawn = false;
            straight.SetSpeed(12f);
            straight.maxLifeTime = 3f;
            straight.damage = 15;
            straight.layerMask = mask;
            straight.impactDefault = impact;

            bullet = Scenes.Make("Bullet", null, typeof(LineRenderer), typeof(Bullet));
            bullet.transform.position = new Vector3(3f, 0f, 0f);
            // Flies left at 30 from x = 3 straight at the player; its damage is not set here.
            bullet.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            bullet.GetComponent<Bullet>().speed = 30f;
            bullet.GetComponent<Bullet>().layerMask = mask;
            bullet.GetComponent<Bullet>().impactDefault = impact;
        });
        Host.Step();
        // From (4, 3) to the player at the origin the direction is (-4, -3), whose angle is 180 +
        // atan(3/4) = 180 + 36.87 degrees.
        Assert.Equal(180f + 36.87f, thick.transform.eulerAngles.z, 1);
        Host.Step(30);

        // The aimed thick bullet takes 15 and the plain Bullet 10; the angled one meets only the
        // wall.
        Assert.Equal(100 - 15 - 10, player.health);
        Assert.True(thick == null && angled == null && bullet == null);
        GameObject[] impacts = Host.SceneObjects().Where(go => go.name == "Impact(Clone)").ToArray();
        Assert.Equal(3, impacts.Length);
        // One impact on the wall's face at (-4.5, 2) and one at (0.5, 0), where the plain Bullet
        // met the player; the third is the thick bullet's.
        Assert.Contains(impacts, i => i.transform.position == new Vector3(-4.5f, 2f, 0f));
        Assert.Contains(impacts, i => i.transform.position == new Vector3(0.5f, 0f, 0f));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ShellsBurstIntoShrapnelAtTheirAngles()
    {
        GameObject shell = null, bomb = null, burst = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject shard = Prefab("Shard", typeof(EnemyBulletThick));
            // The shard prefab is self-guided at speed 1 and the splinter is not, at speed 2;
            // shards fired by the shells are expected to move at speedOfShrapnel 6 instead.
            shard.GetComponent<EnemyBulletThick>().selfGuidedAtSpawn = true;
            shard.GetComponent<EnemyBulletThick>().speed = 1f;
            shard.GetComponent<EnemyBulletThick>().maxLifeTime = 5f;
            GameObject splinter = Prefab("Splinter", typeof(EnemyBulletThick));
            splinter.GetComponent<EnemyBulletThick>().speed = 2f;
            splinter.GetComponent<EnemyBulletThick>().maxLifeTime = 5f;

            shell = Scenes.Make("Shell", null, typeof(DetonatinBullet));
            shell.transform.position = new Vector3(6f, 4f, 0f);
            DetonatinBullet timed = shell.GetComponent<DetonatinBullet>();
            timed.particles = Scenes.Make("Trail", shell.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            timed.bulletPrefab = shard;
            timed.speedOfShrapnel = 6f;
            timed.detonatingTimeMax = 0.5f;
            // The timed shell bursts 0.5 s after it appears, sending shards at 225, 270 and 315
            // degrees.
            timed.angles = new[] { 225f, 270f, 315f };

            bomb = Scenes.Make("Bomb", null, typeof(Rigidbody2D), typeof(CollisionDetonatingBullet));
            bomb.transform.position = new Vector3(-6f, 2f, 0f);
            CollisionDetonatingBullet falling = bomb.GetComponent<CollisionDetonatingBullet>();
            falling.particles = Scenes.Make("Trail", bomb.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            falling.bulletPrefab = shard;
            falling.speedOfShrapnel = 6f;
            // The bomb falls under its Rigidbody2D and bursts at height 1.
            falling.heightOfDetonating = 1f;

            burst = Scenes.Make("Shrapnel", null, typeof(Shrapnel));
            burst.transform.position = new Vector3(0f, 4f, 0f);
            burst.GetComponent<Shrapnel>().bulletPrefab = splinter;
            burst.GetComponent<Shrapnel>().angles = new[] { 90f, 180f };
        });
        Host.Step();
        // The Shrapnel burst fires its two splinters at 90 and 180 degrees and is destroyed within
        // one frame; only splinters exist yet, in the order of their angles.
        Assert.True(burst == null);
        Assert.Equal(new[] { 90f, 180f }, Object.FindObjectsOfType<EnemyBulletThick>().Select(b => Mathf.Round(b.transform.eulerAngles.z)).ToArray());
        ParticleSystem trail = shell.GetComponent<DetonatinBullet>().particles;

        Host.Step(40);
        Assert.True(shell == null && bomb == null);
        // After 41 frames the shell and bomb are gone; the shell's trail was detached first and is
        // stopped, not destroyed.
        Assert.Null(trail.transform.parent);
        Assert.True(trail.isStopped);
        EnemyBulletThick[] shards = Object.FindObjectsOfType<EnemyBulletThick>().Where(b => b.name == "Shard(Clone)").ToArray();
        // Five shards: three from the timed shell and two from the bomb, each at speed 6 rather
        // than the prefab's 1.
        Assert.Equal(5, shards.Length);
        Assert.All(shards, s => Assert.Equal(6f, s.speed));
        EnemyBulletThick[] timedShards = shards.Where(s => s.transform.position.x > 3f).ToArray();
        Assert.Equal(new[] { 225f, 270f, 315f }, timedShards.Select(s => Mathf.Round(s.transform.eulerAngles.z)).ToArray());
        // The 270 degree shard heads straight down, so it is already below y = 4, where the shell
        // burst.
        Assert.True(timedShards[1].transform.position.y < 4f);
        EnemyBulletThick[] bombShards = shards.Where(s => s.transform.position.x < -3f).OrderBy(s => s.transform.position.x).ToArray();
        // The bomb's two shards, ordered left to right, fly at 180 and 0 degrees, the right one
        // mirrored with x scale -1, and both stay at y = 1, where the bomb burst.
        Assert.Equal(new[] { 180f, 0f }, bombShards.Select(s => Mathf.Round(s.transform.eulerAngles.z)).ToArray());
        Assert.Equal(-1f, bombShards[1].transform.localScale.x);
        Assert.All(bombShards, s => Assert.Equal(1f, s.transform.position.y, 3));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AcidDropsHurtThePlayerAndSplashWhereTheyLand()
    {
        Health player = null;
        GameObject splash = null, acidBullet = null, roofShot = null;
        Host.Build(() =>
        {
            // 1000 health, so the drops cannot kill the player.
            player = Player(Vector3.zero, 1000);
            GameObject drop = Prefab("Drop", typeof(CircleCollider2D), typeof(FallInLiquid));
            drop.GetComponent<CircleCollider2D>().isTrigger = true;
            drop.GetComponent<CircleCollider2D>().radius = 0.1f;
            drop.GetComponent<FallInLiquid>().speed = 6f;
            // Each drop falls at 6 over a height of 5.
            drop.GetComponent<FallInLiquid>().height = 5f;
            splash = Scenes.Make("Splash", null, typeof(SpriteRenderer));
            splash.transform.position = new Vector3(0f, -2f, 0f);
            // The splash starts inactive at (0, -2); the rain is expected to show it and hide it
            // again.
            splash.SetActive(false);
            GameObject tank = Scenes.Make("AcidTank", null);
            GameObject emitter = Scenes.Make("AcidRain", tank.transform, typeof(AcidRain));
            emitter.transform.position = new Vector3(0f, 3f, 0f);
            AcidRain rain = emitter.GetComponent<AcidRain>();
            rain.acidPrefab = drop;
            rain.splash = splash;
            rain.delayBetweenSpawnMax = 0.2f;
            rain.delayBetweenParticlesMax = 0.3f;
            // Up to 0.2 s between bursts, 0.3 s between drops and 0.4 s of spawning.
            rain.spawnTimeMax = 0.4f;

            acidBullet = Scenes.Make("AcidBullet", null, typeof(SpriteRenderer), typeof(AcidFallBullet));
            acidBullet.transform.position = new Vector3(4f, 4f, 0f);
            acidBullet.GetComponent<AcidFallBullet>().speed = 10f;
            roofShot = Scenes.Make("RoofShot", null, typeof(RoofGunBullet));
            roofShot.transform.position = new Vector3(-4f, 4f, 0f);
            roofShot.GetComponent<RoofGunBullet>().speed = 10f;
            // From y = 4 at 10 units per second it reaches y = 1, where it is to go off, after 3
            // units or 0.3 s.
            roofShot.GetComponent<RoofGunBullet>().yDetonatingPos = 1f;
        });
        Host.Step(30);
        // 30 frames at 10 units per second is 5 units, from y = 4 to -1; the roof shot, which
        // needed only 0.3 s, is gone.
        Assert.Equal(-1f, acidBullet.transform.position.y, 3);
        Assert.True(roofShot == null);

        // A burst is a drop and the closing drop; both fall through the player.
        Host.Step(42);
        // 42 more frames: the player has lost 200 of 1000, and the acid bullet is gone.
        Assert.Equal(800, player.health);
        Assert.True(acidBullet == null);
        // The splash is switched on and later off again, each within 60 frames.
        StepUntil(() => splash.activeSelf, 60);
        Assert.True(splash.activeSelf);
        StepUntil(() => !splash.activeSelf, 60);
        Assert.False(splash.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BallisticBulletIsHeldToItsTopSpeedAndHurtsOnContact()
    {
        Health player = null;
        GameObject ball = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            ball = Scenes.Make("Ball", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BulletBallistic));
            ball.layer = EnemyLayer;
            // On the enemy layer at x = -4, four units left of the player.
            ball.transform.position = new Vector3(-4f, 0f, 0f);
            ball.GetComponent<CircleCollider2D>().isTrigger = true;
            ball.GetComponent<CircleCollider2D>().radius = 0.2f;
            ball.GetComponent<BulletBallistic>().layerMask = 1 | 1 << GroundLayer;
            ball.GetComponent<BulletBallistic>().damage = 20;
            ball.GetComponent<BulletBallistic>().impactDefault = Prefab("Impact", typeof(SpriteRenderer));
        });
        Host.Step();
        // A push of (500, 180) with a limit of 6: one frame later the horizontal speed is held at
        // 6.
        ball.GetComponent<BulletBallistic>().AddLimitedForce(new Vector2(500f, 180f), 6f);
        Host.Step();
        Assert.Equal(6f, ball.GetComponent<Rigidbody2D>().velocity.x, 3);

        // It flies into the player, costing 20 of 100 health, and is destroyed, leaving one
        // impact.
        StepUntil(() => ball == null, 60);
        Assert.True(ball == null);
        Assert.Equal(80, player.health);
        Assert.Equal(1, Count("Impact(Clone)"));
        Assert.Empty(Host.errors);
    }

    // Enemy deaths
    [Fact]
    public void ShotEnemyFlashesThenDiesIntoItsExplosionAndFallingCorpse()
    {
        AudioClip boom = Clip("Boom");
        GameObject enemy = null, gun = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject corpse = Prefab("Corpse", typeof(SpriteRenderer), typeof(FallingCorpses));
            // The corpse starts 1 above where it is placed and falls at 6 units per second.
            corpse.GetComponent<FallingCorpses>().height = 1f;
            corpse.GetComponent<FallingCorpses>().fallingSpeed = 6f;
            RandomExplosion death = Prefab("Death", typeof(RandomExplosion)).GetComponent<RandomExplosion>();
            death.soundObject = SoundPrefab();
            death.sound = boom;
            death.goExplosions = new[] { Prefab("Explosion", typeof(SpriteRenderer)) };
            death.corpses = corpse;
            // Expected to become the explosion copy's sortingOrder.
            death.sortingLayer = 9;
            death.lifeTimeMax = 0.5f;

            enemy = Scenes.Make("Enemy", null, typeof(SpriteRenderer), typeof(Animator), typeof(Health), typeof(EnemyHealth), typeof(ColorDamageDetector), typeof(Animation_stopper));
            enemy.tag = "Enemy";
            enemy.transform.position = new Vector3(3f, 0f, 0f);
            // Facing left with x scale -1; the death object is expected to copy the mirror.
            enemy.transform.localScale = new Vector3(-1f, 1f, 1f);
            Health health = enemy.GetComponent<Health>();
            health.health = health.healthMax = 30;
            gun = Scenes.Make("Gun", enemy.transform, typeof(SpriteRenderer));
            Transform corpsesPos = Scenes.Make("CorpsesPos", enemy.transform).transform;
            // Half a unit below the enemy, world (3, -0.5), where the death object is placed.
            corpsesPos.localPosition = new Vector3(0f, -0.5f, 0f);
            EnemyHealth enemyHealth = Mortal(enemy, death.gameObject);
            enemyHealth.corpsesPos = corpsesPos;
            // The gun is kept when the enemy is destroyed, and the enemy's tag becomes "Untagged"
            // on death.
            enemyHealth.notDestroyingObject = new[] { gun };
            enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform> { enemy.transform };
            enemyHealth.newTagName = "Untagged";
            enemy.GetComponent<ColorDamageDetector>().health = health;
            enemy.GetComponent<ColorDamageDetector>().lerpSpeed = 4f;
            enemy.GetComponent<Animation_stopper>().health = health;
            enemy.GetComponent<Animation_stopper>().anim = enemy.GetComponent<Animator>();
        });
        Host.Step();
        Health enemyHealthPoints = enemy.GetComponent<Health>();
        Material material = enemy.GetComponent<SpriteRenderer>().material;
        enemyHealthPoints.Damage(10);
        Host.Step();
        // A 10 damage hit (30 to 20) flashes the sprite near 1 in the next frame; at lerpSpeed 4
        // it has faded to 0 within 20 frames.
        Assert.InRange(material.GetFloat("_FlashAmount"), 0.9f, 1f);
        Host.Step(20);
        Assert.Equal(0f, material.GetFloat("_FlashAmount"));

        // 100 damage kills it: the animator stops, the tag changes, the gun is unparented, and the
        // death object sits at CorpsesPos with the enemy's x scale.
        enemyHealthPoints.Damage(100);
        Host.Step();
        Assert.False(enemy.GetComponent<Animator>().enabled);
        Assert.Equal("Untagged", enemy.tag);
        Assert.Null(gun.transform.parent);
        RandomExplosion explosion = Find<RandomExplosion>();
        Assert.Equal(new Vector3(3f, -0.5f, 0f), explosion.transform.position);
        Assert.Equal(-1f, explosion.transform.localScale.x);

        // One frame later the explosion copy has sortingOrder 9 at CorpsesPos and the sound copy
        // is playing Boom.
        Host.Step();
        GameObject blast = GameObject.Find("Explosion(Clone)");
        Assert.Equal(9, blast.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(new Vector3(3f, -0.5f, 0f), blast.transform.position);
        AudioSource sound = Find<SelfDestroySound>().GetComponent<AudioSource>();
        Assert.Same(boom, sound.clip);
        Assert.True(sound.isPlaying);
        Transform corpseLeft = GameObject.Find("Corpse(Clone)").transform;
        // One frame after it appears the corpse is still above y = 0, having started 1 above
        // CorpsesPos.
        Host.Step();
        Assert.True(corpseLeft.position.y > 0f);

        // 40 frames later the enemy and the 0.5 s death object are gone, the gun remains, the
        // corpse has come down to about y = -0.5, and there is one explosion and one corpse.
        Host.Step(40);
        Assert.True(enemy == null);
        Assert.Null(Find<RandomExplosion>());
        Assert.True(gun != null);
        Assert.InRange(corpseLeft.position.y, -0.5f, -0.4f);
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.Equal(1, Count("Corpse(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void DelayedDeathExplosionGoesOffOnce()
    {
        GameObject enemy = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            RandomExplosion death = Prefab("Death", typeof(RandomExplosion)).GetComponent<RandomExplosion>();
            death.soundObject = SoundPrefab();
            death.sound = Clip("Boom");
            death.goExplosions = new[] { Prefab("Explosion", typeof(SpriteRenderer)) };
            death.corpses = Prefab("Corpse", typeof(SpriteRenderer));
            // With startAfterTime nothing is expected to go off within 20 frames of the kill, and
            // one explosion by 50 frames, after lifeTimeMax 0.5 s.
            death.startAfterTime = true;
            death.lifeTimeMax = 0.5f;
            enemy = Scenes.Make("Enemy", null, typeof(Health), typeof(EnemyHealth));
            enemy.GetComponent<Health>().health = 10;
            Mortal(enemy, death.gameObject);
        });
        Host.Step();
        enemy.GetComponent<Health>().Damage(10);
        Host.Step(20);
        Assert.True(enemy != null);
        Assert.Equal(0, Count("Explosion(Clone)"));

        // After 50 frames in all the enemy is gone and exactly one explosion and one corpse were
        // made.
        Host.Step(30);
        Assert.True(enemy == null);
        Assert.Null(Find<RandomExplosion>());
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.Equal(1, Count("Corpse(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HeavyEnemyGoesUpInABurstOfExplosionsAndLeavesItsWreck()
    {
        AudioClip boom = Clip("Boom");
        GameObject tank = null;
        AudioSource global = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject audio = Scenes.Make("GlobalAudio", null, typeof(AudioSource), typeof(GlobalAudio));
            global = audio.GetComponent<AudioSource>();
            audio.GetComponent<GlobalAudio>().source = global;
            // The burst's sound is expected as a one-shot on this GlobalAudio's source.
            audio.GetComponent<GlobalAudio>().number = 1;
            ComplexExplosion burst = Prefab("Burst", typeof(ComplexExplosion)).GetComponent<ComplexExplosion>();
            burst.goExplosionsHalfed = new[] { Prefab("SmallExplosion", typeof(SpriteRenderer)) };
            burst.goExplosions = new[] { Prefab("BigExplosion", typeof(SpriteRenderer)) };
            burst.corpses = Prefab("Wreck", typeof(SpriteRenderer));
            burst.sound = boom;
            // 5 s is longer than the test runs after the first sound, so the boom is expected only
            // once.
            burst.soundDelayMin = 5f;
            burst.numberOfExplosions = 3;
            // Three small explosions up to 0.2 s apart, each within 1 of the tank in x and y, then
            // one big explosion and the wreck.
            burst.delayMax = 0.2f;
            // The big explosion is expected at sortingOrder 5, one above this value.
            burst.sortingLayer = 4;
            burst.xRandomPosMin = burst.yRandomPosMin = -1f;
            burst.xRandomPosMax = burst.yRandomPosMax = 1f;
            tank = Scenes.Make("Tank", null, typeof(Health), typeof(EnemyHealth));
            tank.transform.position = new Vector3(4f, 0f, 0f);
            tank.transform.localScale = new Vector3(-1f, 1f, 1f);
            tank.GetComponent<Health>().health = 50;
            Mortal(tank, burst.gameObject);
        });
        Host.Step(5);
        // Killed after five frames; 18 frames later one small explosion and the boom have happened
        // and the tank still stands.
        tank.GetComponent<Health>().Damage(50);
        Host.Step(18);
        Assert.Equal(1, Count("SmallExplosion(Clone)"));
        Assert.Same(boom, global.lastOneShot);
        Assert.True(tank != null);
        // Cleared so the check below can show the sound was not played again.
        global.lastOneShot = null;

        Host.Step(30);
        GameObject[] small = Host.SceneObjects().Where(go => go.name == "SmallExplosion(Clone)").ToArray();
        Assert.Equal(3, small.Length);
        // All three small explosions lie within 1 of the tank's x = 4.
        Assert.All(small, s => Assert.InRange(s.transform.position.x, 3f, 5f));
        Assert.Null(global.lastOneShot);
        GameObject big = GameObject.Find("BigExplosion(Clone)");
        // The big explosion is at the tank's own position, and the wreck keeps the tank's x scale
        // of -1.
        Assert.Equal(new Vector3(4f, 0f, 0f), big.transform.position);
        Assert.Equal(5, big.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.True(tank == null);
        Assert.Null(Find<ComplexExplosion>());
        Assert.Equal(-1f, GameObject.Find("Wreck(Clone)").transform.localScale.x);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EnemyWithAnInstantCorpseIsSwappedAtOnceAndAKeptOneStays()
    {
        GameObject soldier = null, turret = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject swap = Prefab("Swap", typeof(ExplosionInstantDestroy));
            // The soldier is expected to be swapped for "Remains" at its own position within one
            // frame.
            swap.GetComponent<ExplosionInstantDestroy>().corpses = Prefab("Remains", typeof(SpriteRenderer));
            soldier = Scenes.Make("Soldier", null, typeof(Health), typeof(EnemyHealth));
            soldier.transform.position = new Vector3(2f, 0f, 0f);
            soldier.GetComponent<Health>().health = 10;
            Mortal(soldier, swap);
            turret = Scenes.Make("Turret", null, typeof(Health), typeof(EnemyHealth));
            turret.tag = "Enemy";
            turret.GetComponent<Health>().health = 10;
            // corpses is null here; with doNotDestroyAfterDeath the turret stays in the scene,
            // marked dead and retagged.
            EnemyHealth kept = Mortal(turret, null);
            kept.doNotDestroyAfterDeath = true;
            // Mortal has already given an empty list, so the turret's own transform can be added.
            kept.listOfTagsToChangeAfterDeath.Add(turret.transform);
            kept.newTagName = "Untagged";
        });
        Host.Step();
        soldier.GetComponent<Health>().Damage(10);
        turret.GetComponent<Health>().Damage(10);
        Host.Step();
        Assert.True(soldier == null);
        Assert.Equal(new Vector3(2f, 0f, 0f), GameObject.Find("Remains(Clone)").transform.position);
        Assert.True(turret != null);
        Assert.True(turret.GetComponent<EnemyHealth>().isDead);
        Assert.Equal("Untagged", turret.tag);
        Host.Step(5);
        // Five more frames still show one Remains, so the swap is not repeated.
        Assert.Equal(1, Count("Remains(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ShotBarrelBlowsUpAndItsBlastHurtsWhatStandsNear()
    {
        AudioClip crash = Clip("Crash");
        GameObject barrel = null;
        Health near = null, far = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject blast = Prefab("Blast", typeof(ExplosionDamageableAll), typeof(CircleCollider2D), typeof(ExplosionDamageable), typeof(BoxCollider2D), typeof(BigExplosionCollider));
            blast.GetComponent<ExplosionDamageableAll>().radius = 2f;
            // The blast hurts within radius 2, on the enemy layer only.
            blast.GetComponent<ExplosionDamageableAll>().layerMask = 1 << EnemyLayer;
            blast.GetComponent<ExplosionDamageable>().circleCollider = blast.GetComponent<CircleCollider2D>();
            blast.GetComponent<BigExplosionCollider>().coll = blast.GetComponent<BoxCollider2D>();
            GameObject sound = Prefab("CrashSound", typeof(BoxesExplosion));
            sound.GetComponent<BoxesExplosion>().sound = SoundPrefab();
            sound.GetComponent<BoxesExplosion>().audioClip = crash;

            barrel = Scenes.Make("Barrel", null, typeof(SpriteRenderer), typeof(Health), typeof(Barrel));
            barrel.transform.position = new Vector3(4f, 0f, 0f);
            // Expected to carry over to the staves.
            barrel.GetComponent<SpriteRenderer>().sortingOrder = 3;
            barrel.GetComponent<Health>().health = 10;
            Barrel b = barrel.GetComponent<Barrel>();
            b.health = barrel.GetComponent<Health>();
            b.corpses = Prefab("Staves", typeof(SpriteRenderer));
            b.explosion = blast;
            b.soundAndParticles = sound;

            // Two enemies of 600 health, 1 and 4 units right of the barrel at x = 4; only the
            // first is within the blast radius of 2.
            foreach (float x in new[] { 5f, 8f })
            {
                GameObject enemy = Scenes.Make("Enemy", null, typeof(BoxCollider2D), typeof(Health), typeof(HealthChild));
                enemy.layer = EnemyLayer;
                enemy.transform.position = new Vector3(x, 0f, 0f);
                enemy.GetComponent<Health>().health = 600;
                enemy.GetComponent<HealthChild>().health = enemy.GetComponent<Health>();
                if (x == 5f)
                    near = enemy.GetComponent<Health>();
                else
                    far = enemy.GetComponent<Health>();
            }
        });
        Host.Step();
        barrel.GetComponent<Health>().Damage(10);
        Host.Step();
        // The 10 damage kills the barrel and it is gone a frame later.
        Assert.True(barrel == null);
        Assert.Equal(3, GameObject.Find("Staves(Clone)").GetComponent<SpriteRenderer>().sortingOrder);

        Host.Step();
        // The near enemy drops from 600 to 100, a loss of 500, the far one is untouched, and the
        // crash sound copy is playing.
        Assert.Equal(100, near.health);
        Assert.Equal(600, far.health);
        AudioSource source = Find<SelfDestroySound>().GetComponent<AudioSource>();
        Assert.Same(crash, source.clip);
        Assert.True(source.isPlaying);

        // The blast animation's events switch its hit areas off.
        GameObject blastOut = GameObject.Find("Blast(Clone)");
        blastOut.SendMessage("Harmless");
        blastOut.SendMessage("NoMoreDamage");
        Assert.False(blastOut.GetComponent<CircleCollider2D>().enabled);
        Assert.False(blastOut.GetComponent<BoxCollider2D>().enabled);

        // After 300 frames the CrashSound copy has removed itself.
        Host.Step(300);
        Assert.Equal(0, Count("CrashSound(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ScreenClearRemovesEnemiesAndTheirShotsOnly()
    {
        FindAllVisibleEnemies cleaner = null;
        GameObject runner = null, shot = null, crate = null, distant = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            cleaner = Scenes.Make("Cleaner", null, typeof(FindAllVisibleEnemies)).GetComponent<FindAllVisibleEnemies>();
            // Only objects on the enemy layer are considered.
            cleaner.layerMask = 1 << EnemyLayer;
            // Makes an object with a box collider on the enemy layer, with the given tag, at (x,
            // 0).
            GameObject Put(string name, string tag, float x)
            {
                GameObject go = Scenes.Make(name, null, typeof(BoxCollider2D));
                go.tag = tag;
                go.layer = EnemyLayer;
                go.transform.position = new Vector3(x, 0f, 0f);
                return go;
            }
            runner = Put("Runner", "Enemy", 10f);
            shot = Put("Shot", "EnemyProjectile", -5f);
            crate = Put("Crate", "Untagged", 3f);
            // Runner at x = 10 and Shot at x = -5 are expected in view and Distant at x = 20 not;
            // Crate is in view but tagged "Untagged".
            distant = Put("Distant", "Enemy", 20f);
        });
        Host.Step();
        cleaner.FindAllEnemiesOnScreen();
        Host.Step();
        // Only the in-view objects tagged "Enemy" or "EnemyProjectile" are destroyed, one frame
        // after the call.
        Assert.True(runner == null && shot == null);
        Assert.True(crate != null && distant != null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ExplosionScattersDebrisThatFallsAndBurnsOutWhereItLands()
    {
        GameObject burning = null, wreck = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            GameObject piece = Prefab("Debris", typeof(SpriteRenderer), typeof(ExplosionParticles));
            piece.GetComponent<ExplosionParticles>().gravity = 10f;
            RandomExplosionParticles scatter = Scenes.Make("Scatter", null, typeof(RandomExplosionParticles)).GetComponent<RandomExplosionParticles>();
            scatter.transform.position = new Vector3(2f, 0f, 0f);
            scatter.xMin = 1f;
            scatter.xMax = 2f;
            scatter.yMin = 4f;
            scatter.yMax = 5f;
            // Exactly three pieces, each thrown from (2, 0) with an x speed of 1 to 2 and a y
            // speed of 4 to 5.
            scatter.numberOfParticlesMin = scatter.numberOfParticlesMax = 3f;
            scatter.listOfParticles = new List<GameObject> { piece };

            GameObject ground = Scenes.Make("Ground", null, typeof(BoxCollider2D));
            ground.transform.position = new Vector3(0f, -3f, 0f);
            // The ground spans x -10 to 10 with its top at y = -2.5.
            ground.GetComponent<BoxCollider2D>().size = new Vector2(20f, 1f);
            burning = Scenes.Make("BurningPart", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(RandomExplosion), typeof(ParticleDestroyOnCollision));
            burning.transform.position = new Vector3(-3f, 0f, 0f);
            RandomExplosion fire = burning.GetComponent<RandomExplosion>();
            fire.startOnCommand = true;
            fire.lifeTimeMax = 10f;
            fire.soundObject = SoundPrefab();
            fire.sound = Clip("Fire");
            fire.goExplosions = new[] { Prefab("Fire", typeof(SpriteRenderer)) };
            burning.GetComponent<ParticleDestroyOnCollision>().randomExplosion = fire;

            wreck = Scenes.Make("Wreck", null, typeof(CarExplosion));
            wreck.transform.position = new Vector3(5f, -2f, 0f);
            // Moves left at 3 units per second.
            wreck.GetComponent<CarExplosion>().speedX = 3f;
        });
        Host.Step();
        ExplosionParticles[] debris = Object.FindObjectsOfType<ExplosionParticles>();
        Assert.Equal(3, debris.Length);
        Host.Step(18);
        // At frame 19, about 0.32 s, x speeds of 1 to 2 give x from about 2.32 to 2.63, and y
        // speeds of 4 to 5 less 10 × 0.32² / 2 ≈ 0.5 give y from about 0.77 to 1.08; the ranges
        // leave some slack.
        Assert.All(debris, d => Assert.InRange(d.transform.position.x, 2.25f, 2.7f));
        Assert.All(debris, d => Assert.InRange(d.transform.position.y, 0.5f, 1.5f));
        // 19 frames at 3 units per second and 60 frames per second: 5 - 0.95 = 4.05.
        Assert.Equal(5f - 3f * 19f / 60f, wreck.transform.position.x, 3);

        Host.Step(60);
        // The burning part has fallen, met the ground and been destroyed, leaving its fire at x =
        // -3, y ≈ -2, above the ground's top.
        Assert.True(burning == null);
        GameObject fireOut = GameObject.Find("Fire(Clone)");
        Assert.Equal(-3f, fireOut.transform.position.x, 3);
        Assert.Equal(-2f, fireOut.transform.position.y, 1);

        Host.Step(120);
        // 120 frames later every debris piece is gone.
        Assert.Empty(Object.FindObjectsOfType<ExplosionParticles>());
        Assert.Empty(Host.errors);
    }
}
