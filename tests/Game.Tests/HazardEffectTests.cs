/*
 * Tests that hazards and visual effects in the game's scenes behave correctly as frames run. Each
 * test builds its objects inside Host.Build, then runs Host.Step for a set number of frames and
 * checks health, active flags, positions, sprites and particle states. The static helpers build
 * the parts that several tests share, such as the dripping pipe, the acid fall, the shaft laser
 * and the fog areas. Each test ends by asserting that Host.errors is empty, so an exception thrown
 * inside the engine also fails the test. The GameTest base class gives each test a fresh engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

// Hazards and visual effects, built as their scenes hold them and run through frames.
public class HazardEffectTests : GameTest
{
    /// <summary>
    /// Creates the object through Scenes.Make and then places it, so every helper below can set a
    /// world position in the same call.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject go = Scenes.Make(name, parent, components);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// T is appended after the extra components, so it is added last. GetComponent&lt;T&gt; then
    /// returns the component of that type.
    /// </summary>
    static T Make<T>(string name, Transform parent, Vector3 position, params Type[] components) where T : Component
    {
        return Make(name, parent, position, components.Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    /// <summary>
    /// The bound is inclusive. For example, Near(0.51f, 0.5f) holds with the default 0.01
    /// tolerance, up to float rounding.
    /// </summary>
    static bool Near(float actual, float expected, float tolerance = 0.01f)
    {
        return Math.Abs(actual - expected) <= tolerance;
    }

    // The names of the effects whose check fails.
    static List<string> Failing(Dictionary<string, Func<bool>> checks)
    {
        // Every check is run rather than stopping at the first false one, so Assert.Empty on the
        // result names all the failing effects in one message.
        return checks.Where(c => !c.Value()).Select(c => c.Key).ToList();
    }

    /// <summary>
    /// The system is created at the parent's position and does not play on its own. Whether it
    /// plays or stops in a later check therefore comes from the component that owns it.
    /// </summary>
    static ParticleSystem Particles(string name, Transform parent)
    {
        ParticleSystem particles = Make<ParticleSystem>(name, parent, parent.position);
        var main = particles.main;
        main.playOnAwake = false;
        return particles;
    }

    // A dripping pipe's emitter: one drop a burst (the closing one), 100 damage to the player.
    static AcidRain Drip(Transform pipe, float gap)
    {
        // The drop is built once as a prefab, and AcidRain clones it. Its small trigger collider
        // is what reaches the player.
        FallInLiquid drop = Make<FallInLiquid>("AcidDrop", null, Vector3.zero, typeof(BoxCollider2D));
        drop.GetComponent<BoxCollider2D>().isTrigger = true;
        drop.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        drop.speed = 6f;
        drop.height = 6f;
        Host.MakePrefab(drop.gameObject);
        AcidRain rain = Make<AcidRain>("Drip", pipe, pipe.position);
        rain.acidPrefab = drop.gameObject;
        // The splash sits 6 units below the pipe, which matches the 6-unit drop height set above.
        rain.splash = Make("Splash", null, pipe.position + new Vector3(0f, -6f, 0f));
        rain.delayBetweenSpawnMax = gap;
        rain.spawnTimeMax = 0.1f;
        rain.delayBetweenParticlesMax = 10f;
        return rain;
    }

    // Acid from the ceiling: particles warn, then drops fall, each one sorting order above the last.
    static AcidFall AcidFallAt(Vector3 position)
    {
        // The audio clip is one second long (44100 samples at 44100 Hz). The test reads
        // AudioSource.isPlaying to tell when firing has started.
        AcidFall fall = Make<AcidFall>("AcidFall", null, position, typeof(SpriteRenderer), typeof(AudioSource));
        fall.audioSource = fall.GetComponent<AudioSource>();
        fall.audioSource.playOnAwake = false;
        fall.audioSource.clip = AudioClip.Create("acid", 44100, 1, 44100, false);
        fall.particles = Particles("Warning", fall.transform);
        AcidFallBullet acid = Make<AcidFallBullet>("Acid", null, Vector3.zero, typeof(SpriteRenderer));
        acid.speed = 5f;
        // Only the prefab returned by Host.MakePrefab is given to the fall, so the template object
        // is never moved by the test.
        fall.acid = Host.MakePrefab(acid.gameObject);
        fall.firePos = fall.transform;
        fall.delayFiringMax = 0.5f;
        // The drops are expected to take sorting orders counted up from this value. The first test
        // expects 11 and 12 for two drops.
        fall.layerOfAcidSprite = 10;
        return fall;
    }

    // The shaft's wall laser: seen -> waits, opens both holes, warms up, fires, closes.
    static ShaftOrdinaryLaser ShaftLaser(Vector3 position)
    {
        ShaftOrdinaryLaser shaft = Make<ShaftOrdinaryLaser>("ShaftLaser", null, position, typeof(SpriteRenderer));
        shaft.laser = Make("Beam", shaft.transform, position);
        // The beam starts inactive, so an active beam in a check can only come from the laser's
        // own cycle.
        shaft.laser.SetActive(false);
        shaft.holeLeft = Make<Animator>("HoleLeft", shaft.transform, position);
        shaft.holeRight = Make<Animator>("HoleRight", shaft.transform, position);
        shaft.timeActiveMax = 0.8f;
        shaft.warmingTimeMax = 0.5f;
        shaft.timePassiveMax = 1.5f;
        return shaft;
    }

    static VisibilityTrigger FogArea(Transform fog, Vector3 position, params GameObject[] enemies)
    {
        // The 2 x 2 trigger reaches one unit on each side of the given position. Every area passed
        // the same fog transform belongs to one room.
        VisibilityTrigger area = Make<VisibilityTrigger>("Area", fog, position, typeof(SpriteRenderer), typeof(BoxCollider2D));
        area.GetComponent<BoxCollider2D>().isTrigger = true;
        area.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        area.enemies = enemies;
        return area;
    }

    [Fact]
    public void HazardsHurtThePlayerAndSwitchOnTheirTimers()
    {
        // Set before building so the hazards read this difficulty when they start. The last test
        // leaves it at the constructor's reset value instead.
        Manager.difficulty = 2;
        Health player = null;
        MinedPlatform[] plates = new MinedPlatform[5];
        AcidFall acidFall = null;
        ShaftOrdinaryLaser shaft = null;
        VisibilityTrigger fogArea = null;
        TrainWindowLightChild window = null;
        BaseFire fire = null;
        Rigidbody2D guard = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero, 2000);
            // Layer 10 is the one in the mine explosion's layerMask (1 << 10), so the blasts can
            // reach the player.
            player.gameObject.layer = 10;
            Drip(Make("Pipe", null, new Vector3(0f, 4f, 0f)).transform, 2f);

            // The bridge under the player: plates fall after their timers, blow up on the ground
            // and hurt what stands near.
            BoxCollider2D ground = Make<BoxCollider2D>("Ground", null, new Vector3(0f, -3.5f, 0f));
            ground.gameObject.layer = Scenes.GroundLayer;
            ground.size = new Vector2(30f, 1f);
            ExplosionDamageableAll explosion = Make<ExplosionDamageableAll>("MineExplosion", null, Vector3.zero);
            explosion.radius = 4f;
            // Only objects on layer 10 are hit; the plates are on layer 9 and are left out.
            explosion.layerMask = 1 << 10;
            Host.MakePrefab(explosion.gameObject);
            MinedBridge bridge = Make<MinedBridge>("Bridge", null, Vector3.zero, typeof(BoxCollider2D));
            bridge.GetComponent<BoxCollider2D>().isTrigger = true;
            for (int i = 0; i < 5; i++)
            {
                // The plates are spaced 1.5 units apart going left: x = -2, -3.5, -5, -6.5 and -8,
                // at a height of -1.
                plates[i] = Make<MinedPlatform>("Plate" + i, null, new Vector3(-2f - 1.5f * i, -1f, 0f), typeof(Rigidbody2D), typeof(BoxCollider2D));
                plates[i].gameObject.layer = 9;
                plates[i].rgBody = plates[i].GetComponent<Rigidbody2D>();
                // The bodies start unsimulated, so a plate falls only when the bridge lets it go.
                plates[i].rgBody.simulated = false;
                plates[i].boxCollider2D = plates[i].GetComponent<BoxCollider2D>();
                plates[i].boxCollider2D.isTrigger = true;
                plates[i].layerMask = 1 << Scenes.GroundLayer;
                plates[i].explosion = explosion.gameObject;
            }
            bridge.plate0 = plates[0];
            bridge.plate1 = plates[1];
            bridge.plate2 = plates[2];
            bridge.plate3 = plates[3];
            bridge.plate4 = plates[4];
            bridge.timer1 = 1f;
            // Timers 2 to 4 are far longer than the test runs. The checks below expect only plate0
            // and plate1 to be gone, and plate2 to remain.
            bridge.timer2 = bridge.timer3 = bridge.timer4 = 30f;

            acidFall = AcidFallAt(new Vector3(-4f, 4f, 0f));
            acidFall.delayWaitingMax = 1.2f;
            acidFall.timeParticlesMax = 0.5f;
            acidFall.delaySubFiringMax = 0.2f;

            shaft = ShaftLaser(new Vector3(4f, 2f, 0f));

            // A dark room: its running guard waits switched off, keeping its run for when it is shown.
            guard = Make<Rigidbody2D>("Guard", null, new Vector3(8f, 0f, 0f), typeof(KinematicKeeper));
            guard.gravityScale = 0f;
            fogArea = FogArea(Make<BlackFog>("Fog", null, new Vector3(8f, 0f, 0f)).transform, new Vector3(8f, 0f, 0f), guard.gameObject);

            SwitchLight lights = Make<SwitchLight>("Train", null, new Vector3(0f, 20f, 0f));
            window = Make<TrainWindowLightChild>("Window", lights.transform, lights.transform.position);
            window.windowLighted = Make("Lit", window.transform, lights.transform.position);
            window.windowDark = Make("Dark", window.transform, lights.transform.position);
            window.windowDark.SetActive(false);
            lights.childs = new[] { window };
            // Equal minimum and maximum times make the random switching fixed. The checks expect
            // the window lit, then dark, then lit again, at 60, 120 and 180 steps.
            lights.minRandomTimeLighted = lights.maxRandomTimeLighted = 1.5f;
            lights.minRandomTimeDark = lights.maxRandomTimeDark = 1f;

            fire = Make<BaseFire>("Fire", null, new Vector3(6f, -2f, 0f), typeof(SpriteRenderer));
            fire.go1 = Make("Flames", fire.transform, fire.transform.position);
            fire.go2 = Make("Smoke", fire.transform, fire.transform.position);
        });
        // Set after building, while the guard is already switched off by its fog area. The later
        // check expects this same (1, 0) run back once the guard is shown.
        guard.velocity = new Vector2(1f, 0f);
        Host.Step(60);
        // The player started at 2000, so 500 health is lost in the first 60 steps. Another 500 is
        // lost by step 120, and 100 more by step 180.
        Assert.Equal(1500, player.health);
        Assert.True(plates[0] == null);
        Assert.True(plates[1] != null);
        Assert.True(acidFall.particles.isPlaying);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AcidFallBullet>());
        Assert.True(shaft.holeLeft.GetBool("Fire") && shaft.holeRight.GetBool("Fire"));
        Assert.False(shaft.laser.activeSelf);
        Assert.True(window.windowLighted.activeSelf);
        Assert.True(fire.go1.activeSelf && fire.go2.activeSelf);
        Assert.True(fogArea.GetComponent<SpriteRenderer>().enabled);
        Assert.False(guard.gameObject.activeSelf);

        Host.Step(60);
        Assert.Equal(1000, player.health);
        Assert.True(plates[1] == null);
        Assert.True(plates[2] != null);
        AcidFallBullet[] drops = UnityEngine.Object.FindObjectsOfType<AcidFallBullet>();
        // The order is sorted because FindObjectsOfType gives no guaranteed order. Each drop is
        // one above the last, counting from layerOfAcidSprite 10.
        Assert.Equal(new[] { 11, 12 }, drops.Select(d => d.GetComponent<SpriteRenderer>().sortingOrder).OrderBy(o => o));
        // The drops started at a height of 4, so a height below 3 shows they are falling.
        Assert.All(drops, d => Assert.True(d.transform.position.y < 3f));
        Assert.True(acidFall.particles.isStopped);
        Assert.True(acidFall.audioSource.isPlaying);
        Assert.True(shaft.laser.activeSelf);
        Assert.False(window.windowLighted.activeSelf);
        Assert.True(window.windowDark.activeSelf);

        Host.Step(60);
        Assert.Equal(900, player.health);
        Assert.False(shaft.laser.activeSelf);
        Assert.True(shaft.holeLeft.GetBool("Close"));
        Assert.True(window.windowLighted.activeSelf);

        // The player walks into the dark room and out again. Unity drops a body's velocity while
        // its object is off; the engine here keeps it, so the test clears it as Unity would.
        guard.velocity = Vector2.zero;
        // The player is now inside the 2 x 2 fog area around (8, 0), so the fog is hidden and the
        // guard is switched on.
        player.transform.position = new Vector3(8f, 0f, 0f);
        Host.Step(2);
        Assert.False(fogArea.GetComponent<SpriteRenderer>().enabled);
        Assert.True(guard.gameObject.activeSelf);
        // The body's velocity was cleared above, so this (1, 0) must be put back by
        // KinematicKeeper.
        Assert.Equal(new Vector2(1f, 0f), guard.velocity);
        player.transform.position = Vector3.zero;
        Host.Step(2);
        Assert.True(fogArea.GetComponent<SpriteRenderer>().enabled);
        Assert.False(guard.gameObject.activeSelf);

        // Off screen, the seen fire and the timed hazards are gone for good.
        Camera.main.transform.position = new Vector3(100f, 0f, -10f);
        Host.Step();
        Assert.True(fire == null);
        Assert.True(acidFall == null);
        Assert.True(shaft == null);
        // With these objects destroyed in the same frame, an empty error list shows that nothing
        // left behind still used them.
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EffectsChangeWhatTheyShowAsFramesRun()
    {
        // A 16:9 screen with orthographicSize 5 gives a view 17.78 units wide. The ParallaxWindow
        // figure below uses that width.
        Screen.SetResolution(1920, 1080, true);
        Transform cam = null;
        SpriteRenderer sky = null, hills = null, glow = null, beam = null, mist = null, turret = null;
        Transform view = null, rocket = null, label = null, vent = null, spinner = null, hook = null, riser = null;
        ParticleSystem fps = null, railA = null, railB = null, embers = null;
        GameObject timed = null, commanded = null, ember = null, stump = null, mirror = null, trigger = null, far = null, seen = null, unseen = null, blast = null;
        Transform[] chips = null;
        Animator animator = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            cam = Camera.main.transform;
            ParallaxScroll scroll = Make<ParallaxScroll>("Sky", null, Vector3.zero, typeof(SpriteRenderer));
            scroll.scrollSpeedX = scroll.scrollSpeedY = 0.5f;
            scroll.textureWidth = scroll.textureHeight = 64f;
            sky = scroll.GetComponent<SpriteRenderer>();
            SpriteParallaxScroll spriteScroll = Make<SpriteParallaxScroll>("Hills", null, Vector3.zero, typeof(SpriteRenderer));
            spriteScroll.scrollSpeedX = spriteScroll.scrollSpeedY = 1f;
            spriteScroll.textureWidth = spriteScroll.textureHeight = 256f;
            hills = spriteScroll.GetComponent<SpriteRenderer>();
            ParallaxWindow window = Make<ParallaxWindow>("Window", null, Vector3.zero);
            window.windowWidth = 4f;
            window.textureSizeX = 8f;
            window.speedMultiplier = 1f;
            view = Make("View", window.transform, Vector3.zero).transform;
            glow = Make<SpriteRenderer>("Glow", null, Vector3.zero, typeof(Glow));
            glow.color = new Color(1f, 0f, 0f, 1f);
            glow.GetComponent<Glow>().glowSpeed = 0.5f;
            beam = Make<SpriteRenderer>("LaserBeam", null, Vector3.zero, typeof(LaerScroll));
            beam.GetComponent<LaerScroll>().speed = 0.5f;
            beam.GetComponent<LaerScroll>().speedX = 0.25f;
            ParticlesFPS stutter = Make<ParticlesFPS>("Stutter", null, Vector3.zero, typeof(ParticleSystem));
            stutter.particle = fps = stutter.GetComponent<ParticleSystem>();
            stutter.delayMax = 0.3f;
            rocket = Make("Rocket", null, new Vector3(1f, 1f, 0f)).transform;
            rocket.rotation = Quaternion.Euler(0f, 0f, 45f);
            label = Make("Label", rocket, rocket.position, typeof(Billboard)).transform;
            mist = Make<SpriteRenderer>("BloodMist", null, Vector3.zero, typeof(BloodMistBlend));
            mist.GetComponent<BloodMistBlend>().spRenderer = mist;
            mist.GetComponent<BloodMistBlend>().speed = 0.5f;
            SparkeSpawner sweep = Make<SparkeSpawner>("Sweep", null, Vector3.zero);
            sweep.minDelay = sweep.maxDelay = 0.5f;
            sweep.speed = 20f;
            railA = Particles("SparksA", Make<RailSparks>("RailA", null, new Vector3(5f, 0f, 0f)).transform);
            railA.transform.parent.GetComponent<RailSparks>().particlesGO = railA;
            railB = Particles("SparksB", Make<RailSparks>("RailB", null, new Vector3(-5f, 0f, 0f)).transform);
            railB.transform.parent.GetComponent<RailSparks>().particlesGO = railB;
            vent = Make<SpinningVent>("Vent", null, Vector3.zero).transform;
            vent.GetComponent<SpinningVent>().rotationSpeed = 90f;
            spinner = Make("Coin", null, Vector3.zero, typeof(Spin)).transform;
            timed = Make<SelfDestroy>("Timed", null, Vector3.zero).gameObject;
            timed.GetComponent<SelfDestroy>().lifeTime = 0.5f;
            commanded = Make<SelfDestroy>("Commanded", null, Vector3.zero).gameObject;
            commanded.GetComponent<SelfDestroy>().lifeTime = 0.5f;
            commanded.GetComponent<SelfDestroy>().destroyByCommand = true;
            ember = Make<SelfDestroyRandom>("Ember", null, Vector3.zero).gameObject;
            embers = Make<ParticleSystem>("EmberParticles", ember.transform, Vector3.zero);
            ember.GetComponent<SelfDestroyRandom>().childGO = embers.gameObject;
            ember.GetComponent<SelfDestroyRandom>().lifeTimeMin = ember.GetComponent<SelfDestroyRandom>().lifeTimeMax = 0.5f;
            hook = Make("Hook", Make("Crane", null, new Vector3(3f, 3f, 0f)).transform, new Vector3(3f, 2f, 0f), typeof(SetParent)).transform;
            stump = Make("Stump", null, Vector3.zero, typeof(StumpParticlesHolder));
            chips = new[] { Make("Chips", stump.transform, Vector3.zero).transform, Make("Dust", stump.transform, Vector3.zero).transform };
            riser = Make<SlowUp>("Riser", null, Vector3.zero).transform;
            riser.GetComponent<SlowUp>().speed = 2f;
            riser.GetComponent<SlowUp>().minus = 2f;
            // For each of the 16 link masks, the name is "_" followed by the sides of URDL whose
            // bit is set. For example, 5 (binary 0101) gives "_UD" and 0 gives "_".
            List<string> tiles = new List<string> { "_F_0", "_F_1", "Corner_L", "Corner_R", "Corner_U", "Corner_D", "Empty" };
            for (int links = 0; links < 16; links++)
                tiles.Add("_" + string.Concat("URDL".Where((side, i) => (links >> i & 1) == 1)));
            foreach (string tile in tiles)
                Host.resources["SpritePrefabs/" + tile] = Host.MakePrefab(Scenes.Make(tile, null));
            Make<WireGenerator>("Wires", null, Vector3.zero);
            RotateToPlayer facing = Make<RotateToPlayer>("Turret", null, new Vector3(3f, 0f, 0f), typeof(SpriteRenderer));
            turret = facing.spRenderer = facing.GetComponent<SpriteRenderer>();
            facing.left = new Sprite("left", 1f, 1f);
            // The turret starts on the right sprite at x = 3, with the player at the origin. A
            // left sprite at the check must therefore be the component's choice.
            facing.right = turret.sprite = new Sprite("right", 1f, 1f);
            animator = Make<Animator>("Conveyor", null, Vector3.zero, typeof(AnimationOffset));
            animator.GetComponent<AnimationOffset>().offset = 0.3f;
            mirror = Make("MirrorCamera", null, Vector3.zero);
            mirror.SetActive(false);
            trigger = Make<MirrorTriggerOn>("MirrorTrigger", null, Vector3.zero, typeof(BoxCollider2D)).gameObject;
            trigger.GetComponent<BoxCollider2D>().isTrigger = true;
            trigger.GetComponent<MirrorTriggerOn>().go = mirror;
            trigger.GetComponent<MirrorTriggerOn>().mirrorCamera = true;
            // At x = -17, the object is outside the 17.78-unit-wide view around the camera at the
            // origin when it starts.
            far = Make<CheckVisibilityOnStart>("Far", null, new Vector3(-17f, 0f, 0f)).gameObject;
            far.GetComponent<CheckVisibilityOnStart>().go = far;
            seen = Make<CheckVisibilityOverLifetime>("Seen", null, Vector3.zero, typeof(SpriteRenderer)).gameObject;
            seen.GetComponent<CheckVisibilityOverLifetime>().spRenderer = seen.GetComponent<SpriteRenderer>();
            // At x = 30, the object stays out of view through all of this test's camera positions.
            unseen = Make<CheckVisibilityOverLifetime>("Unseen", null, new Vector3(30f, 0f, 0f), typeof(SpriteRenderer)).gameObject;
            unseen.GetComponent<CheckVisibilityOverLifetime>().spRenderer = unseen.GetComponent<SpriteRenderer>();
            blast = Make("Blast", null, Vector3.zero);
            ParticleSystem blastParticles = Make<ParticleSystem>("BlastParticles", blast.transform, Vector3.zero, typeof(ExplsionDestroyAfterEmitEnds));
            var main = blastParticles.main;
            main.duration = 1f;
            // Emission ends after 1 unit of duration, but particles live for 2 more. The first
            // check expects the blast to still exist, and the second expects it gone.
            main.startLifetime = 2f;
            blastParticles.GetComponent<ExplsionDestroyAfterEmitEnds>().objectToDestroy = blast;
        });
        // One frame runs with the camera at the origin, so the effects record that start before
        // the camera moves to (2, 1).
        Host.Step();
        cam.position = new Vector3(2f, 1f, -10f);
        Host.Step(59);

        Assert.Empty(Failing(new Dictionary<string, Func<bool>>
        {
            // Camera travel (2, 1) times speed times 16 / texture size in pixels.
            ["ParallaxScroll"] = () => sky.sharedMaterial.GetTextureOffset("_MainTex") == new Vector2(0.25f, 0.125f),
            ["SpriteParallaxScroll"] = () => hills.sharedMaterial.GetTextureOffset("_MainTex") == new Vector2(0.125f, 0.0625f),
            // speed (8 + 17.78) / (4 + 17.78) on a 16:9 screen: the layer trails the camera by 0.18 of its travel.
            ["ParallaxWindow"] = () => Near(view.position.x, -0.367f, 0.001f) && view.position.y == 0f,
            ["Glow"] = () => Near(glow.color.a, 0.5f) && glow.color.r == 1f && glow.color.g == 0f,
            ["LaerScroll"] = () => Near(beam.material.mainTextureOffset.x, 0.25f) && Near(beam.material.mainTextureOffset.y, 0.5f),
            ["ParticlesFPS"] = () => fps.isPaused,
            ["Billboard"] = () => Near(label.eulerAngles.z, 0f),
            ["BloodMistBlend"] = () => Near(mist.material.color.a, 0.5f),
            ["SparkeSpawner/RailSparks"] = () => SparkeSpawner.activeNow && SparkeSpawner.currentPos < 5f && railA.isPlaying && railB.isStopped,
            ["SpinningVent"] = () => Near(vent.eulerAngles.z, 90f, 3f),
            ["Spin"] = () => Near(spinner.eulerAngles.y, 90f, 1f),
            ["SelfDestroy"] = () => timed == null && commanded != null,
            ["SelfDestroyRandom"] = () => ember == null && embers != null && embers.transform.parent == null && embers.isStopped,
            ["SetParent"] = () => hook.parent == null && hook.position == new Vector3(3f, 2f, 0f),
            ["StumpParticlesHolder"] = () => stump == null && chips.All(c => c != null && c.parent == null),
            ["SlowUp"] = () => Near(riser.position.y, 1f, 0.05f),
            // 18 x 18 inner tiles, 4 x 18 edges and 4 corners fill a 20 x 20 grid of half units.
            ["WireGenerator"] = () => Host.SceneObjects().Where(go => go.name.EndsWith("(Clone)"))
                .Select(go => (Math.Round(go.transform.position.x * 2), Math.Round(-go.transform.position.y * 2)))
                .Where(p => p.Item1 >= 0 && p.Item1 < 20 && p.Item2 >= 0 && p.Item2 < 20).Distinct().Count() == 400,
            ["RotateToPlayer"] = () => turret.sprite.name == "left",
            ["AnimationOffset"] = () => animator.GetFloat("Offset") == 0.3f,
            ["MirrorTriggerOn"] = () => mirror.activeSelf && trigger == null,
            ["CheckVisibilityOnStart"] = () => far == null,
            ["CheckVisibilityOverLifetime"] = () => unseen != null,
            ["ExplsionDestroyAfterEmitEnds"] = () => blast != null,
        }));

        // The factory keeps one material per shader name: asking twice returns the same instance,
        // and a different shader gets a new one.
        MaterialFactory factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Fog"));
        factory.Dispose();
        // After Dispose the material is destroyed. Unity's overloaded == then treats the reference
        // as null.
        Assert.True(bloom == null);

        // 180 more steps give the slower effects time to finish. For example, the blast's
        // particles must die out and the unseen object must be removed.
        Host.Step(180);
        Assert.Empty(Failing(new Dictionary<string, Func<bool>>
        {
            ["CheckVisibilityOverLifetime"] = () => unseen == null && seen != null,
            ["ExplsionDestroyAfterEmitEnds"] = () => blast == null,
            ["SlowUp"] = () => riser.position.y < -7f,
        }));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void OnEasyTheHazardsStayOffUntilSeenAndThenWaitLonger()
    {
        AcidFall acidFall = null;
        ShaftOrdinaryLaser shaft = null;
        Host.Build(() =>
        {
            // The difficulty here is the value left by the GameTest constructor's reset, and the
            // test name treats it as easy.
            Player(Vector3.zero);
            // Both hazards are placed around x = 20, out of the camera's view at the origin. The
            // first 120 steps check that they stay idle while unseen.
            acidFall = AcidFallAt(new Vector3(20f, 4f, 0f));
            acidFall.delayWaitingMax = 0.75f;
            acidFall.delaySubFiringMax = 0.05f;
            shaft = ShaftLaser(new Vector3(22f, 2f, 0f));
            shaft.timePassiveMaxEasy = 1.5f;
        });
        Host.Step(120);
        Assert.True(acidFall.particles.isStopped);
        Assert.False(shaft.holeLeft.GetBool("Fire"));

        // Seen: on easy acid waits twice its 0.75 s and the laser its easy 1.5 s (not 0.8 s).
        Camera.main.transform.position = new Vector3(20f, 0f, -10f);
        // The 84- and 96-step checks fall on either side of the expected easy waits. This pins the
        // wait to within 12 steps.
        Host.Step(84);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AcidFallBullet>());
        Assert.False(shaft.holeLeft.GetBool("Fire"));
        Host.Step(12);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<AcidFallBullet>());
        Assert.True(shaft.holeLeft.GetBool("Fire"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FogStaysOffWhileThePlayerIsInAnyAreaOfTheRoom()
    {
        Health player = null;
        GameObject guard = null;
        VisibilityTrigger near = null;
        Host.Build(() =>
        {
            player = Player(new Vector3(-3f, 0f, 0f));
            // The guard is a bare object; the test checks only its active flag.
            guard = Make("Guard", null, new Vector3(2f, 0f, 0f));
            Transform fog = Make<BlackFog>("Fog", null, new Vector3(2f, 0f, 0f)).transform;
            near = FogArea(fog, new Vector3(1f, 0f, 0f), guard);
            // The second area, around x = 2.5, overlaps the first, which covers x from 0 to 2.
            // Both share one fog, so they form one room.
            FogArea(fog, new Vector3(2.5f, 0f, 0f));
        });
        Host.Step();
        Assert.False(guard.activeSelf);

        // Into both areas, out of the first one only, then out of the room.
        foreach (float x in new[] { 1.75f, 2.9f })
        {
            // At x = 1.75 the player is in both areas; at x = 2.9 the player is only in the
            // second.
            player.transform.position = new Vector3(x, 0f, 0f);
            Host.Step();
            Assert.True(guard.activeSelf);
            Assert.False(near.GetComponent<SpriteRenderer>().enabled);
        }
        // The first area no longer holds the player, yet the guard stays on. The room stays lit
        // while any of its areas holds the player.
        Assert.False(near.isPlayerInRoom);
        player.transform.position = new Vector3(6f, 0f, 0f);
        Host.Step();
        Assert.False(guard.activeSelf);
        Assert.True(near.GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void DripLeftByItsDeadPipeDropsOnceMoreKillingItsSplashAndStops()
    {
        Manager.difficulty = 2;
        Health player = null, pipe = null;
        AcidRain rain = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero, 1000);
            // With a health of 1, the single Damage(1) call below kills the pipe.
            pipe = Make<Health>("Pipe", null, new Vector3(0f, 4f, 0f), typeof(EnemyHealth));
            pipe.health = 1;
            rain = Drip(pipe.transform, 1f);
            // Listing the drip here keeps it alive after the pipe dies. The check below expects it
            // unparented rather than destroyed.
            pipe.GetComponent<EnemyHealth>().notDestroyingObject = new[] { rain.gameObject };
            pipe.GetComponent<EnemyHealth>().listOfTagsToChangeAfterDeath = new List<Transform>();
        });
        Host.Step();
        pipe.Damage(1);
        Host.Step(210);
        Assert.True(pipe == null);
        Assert.True(rain.transform.parent == null);
        // 1000 down to 900 is exactly one drop of 100 damage after the pipe's death, with none
        // after that.
        Assert.Equal(900, player.health);
        Assert.True(rain.splash == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ParticleParallaxFollowsTheCameraOnBothAxesAndWrapsAtItsWidth()
    {
        ParticleParallax dust = null;
        Host.Build(() =>
        {
            Player(Vector3.zero);
            // The dust is a child of the camera, so its localPosition shows how far it moves
            // against the camera.
            dust = Make<ParticleParallax>("Dust", Camera.main.transform, Camera.main.transform.position);
            dust.speed = 0.5f;
            dust.moveX = dust.moveY = true;
            dust.parallaxWidth = dust.parallaxHeight = 10f;
        });
        Host.Step();
        Camera.main.transform.position = new Vector3(2f, 4f, -10f);
        Host.Step();
        // Camera travel (2, 4) times speed 0.5 is (1, 2). The layer moves opposite that, to (-1,
        // -2).
        Assert.Equal(new Vector3(-1f, -2f, 0f), dust.transform.localPosition);
        Camera.main.transform.position = new Vector3(20f, 4f, -10f);
        Host.Step();
        // A camera x of 20 would put the layer at -10, the full 10-unit width. The test expects it
        // shifted to 24 instead.
        Assert.Equal(new Vector3(24f, -2f, 0f), dust.transform.localPosition);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SpriteRotatorPicksTheSpriteOfTheAngleWrappedByAFullTurn()
    {
        SpriteRotator rotator = null;
        Host.Build(() =>
        {
            rotator = Make<SpriteRotator>("Turret", null, Vector3.zero, typeof(SpriteRenderer));
            rotator.spRenderer = rotator.GetComponent<SpriteRenderer>();
            // Each Sprite field gets a sprite named after the field, so the rendered sprite's name
            // shows which field was chosen.
            foreach (var field in typeof(SpriteRotator).GetFields().Where(f => f.FieldType == typeof(Sprite)))
                field.SetValue(rotator, new Sprite(field.Name, 1f, 1f));
        });
        Host.Step();
        // On a boundary no sprite matches and the last one stays.
        foreach ((float angle, string sprite) in new[] { (100f, "r_90"), (-90f, "r_270"), (-150f, "r202_5"), (370f, "r_0"), (33.75f, "r_0") })
        {
            rotator.RotateToPlayer(angle);
            Assert.Equal(sprite, rotator.spRenderer.sprite.name);
        }
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Counts the OnEnable calls on an anchor, so the test can tell a single switch-on from one
    /// repeated every frame.
    /// </summary>
    public class EnableCount : MonoBehaviour
    {
        public int enables;

        void OnEnable()
        {
            enables++;
        }
    }

    [Fact]
    public void RocketRotatorShowsItsStartSectorAndSwitchesEachSectorOnce()
    {
        Transform rocket = null, smoke = null;
        BillboardRocketRotator rotator = null;
        Host.Build(() =>
        {
            rocket = Make("Rocket", null, Vector3.zero).transform;
            // Billboard is added with the rotator, and the rocket transform is the one whose
            // rotation picks the sector.
            rotator = Make<BillboardRocketRotator>("RocketSprite", rocket, Vector3.zero, typeof(SpriteRenderer), typeof(Billboard));
            rotator.trackedTransform = rocket;
            rotator.particlesPos = smoke = Make("Smoke", null, Vector3.zero).transform;
            for (int angle = 0; angle < 360; angle += 45)
            {
                // The sprite and anchor fields are found by name, from sprite0 and particles0
                // through sprite315 and particles315 in steps of 45.
                typeof(BillboardRocketRotator).GetField("sprite" + angle).SetValue(rotator, new Sprite("sprite" + angle, 1f, 1f));
                // Each anchor sits at x = angle / 100, so the smoke's position shows which anchor
                // it was moved to.
                Transform anchor = Make("Anchor" + angle, rotator.transform, new Vector3(angle / 100f, 1f, 0f), typeof(EnableCount)).transform;
                typeof(BillboardRocketRotator).GetField("particles" + angle).SetValue(rotator, anchor);
            }
        });
        Host.Step();
        Assert.Equal("sprite0", rotator.GetComponent<SpriteRenderer>().sprite?.name);
        // Only Anchor0 is active after the first frame, so the rotator switches off the anchors of
        // the other sectors.
        Assert.Equal(new[] { "Anchor0" }, rotator.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal(rotator.particles0.position, smoke.position);

        // Turned into the 45 sector: its sprite and anchor are switched on once, not every frame.
        rocket.rotation = Quaternion.Euler(0f, 0f, 45f);
        EnableCount anchor45 = rotator.particles45.GetComponent<EnableCount>();
        // The count is taken before the five steps, so the next check sees only the enables caused
        // by the turn to 45.
        int enables = anchor45.enables;
        Host.Step(5);
        Assert.Equal("sprite45", rotator.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(enables + 1, anchor45.enables);
        Assert.Equal(rotator.particles45.position, smoke.position);
        Assert.Empty(Host.errors);
    }
}
