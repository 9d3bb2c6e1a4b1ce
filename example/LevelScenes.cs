// The level scenes, built as their scene files would build them: "Level_Forest" (camera, floor,
// the player with his weapons, HUD, pause menu, notes, the scripted intro, a weapon box and a
// runner spawner) and "GameOver". Prefabs are made here too and marked with Host.MakePrefab.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Layer numbers that the objects below are put on; Register names them, together with layers
    /// 13 and 14, which have no constant here.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9, MiscLayer = 15, EnemyLayer = 16;
    /// <summary>
    /// Since &lt;&lt; binds tighter than |, Ground is 1 &lt;&lt; 8 = 256 and Shootable is 256 | (1
    /// &lt;&lt; 16) = 65792, the ground layer plus the enemy layer; player projectiles take
    /// Shootable, while the feet sensor and the runner's checks take Ground.
    /// </summary>
    const int Ground = 1 << GroundLayer, Shootable = Ground | 1 << EnemyLayer;

    /// <summary>
    /// Builds the scene that Register stores under Level_Forest. Make only adds components, so
    /// every reference between components, even on one object, is set by hand, and objects read
    /// later (the floor, player, shooter and the spawner's exit point) are made and placed before
    /// the code that reads them.
    /// </summary>
    public static void LevelForest()
    {
        Make("EventSystem", null, typeof(EventSystem));
        // The level name matches the key under which Register stores this builder.
        Make("NullStatistic", null, typeof(NullStatistic)).GetComponent<NullStatistic>().levelName = "Level_Forest";
        Make("DebugUI", null, typeof(DebugUI));
        // The AudioSource sits next to GlobalAudio on one object and is then handed to it
        // explicitly; the music, the dead player and the explosion sound repeat this pattern.
        GlobalAudio globalAudio = Make("GlobalAudio", null, typeof(AudioSource), typeof(GlobalAudio)).GetComponent<GlobalAudio>();
        globalAudio.source = globalAudio.GetComponent<AudioSource>();
        globalAudio.number = 1;
        Make("ActionQueue", null, typeof(ActionQueue));
        MusicController music = Make("Music", null, typeof(AudioSource), typeof(MusicController)).GetComponent<MusicController>();
        music.source = music.GetComponent<AudioSource>();
        // The Start scene's MusicController gets -1 instead of 1.
        music.levelNumber = 1;

        // Centred at (50, -1.5) and 120 by 1 units, the floor spans x -10 to 110 with its top
        // surface at y -1, so anything at y 0 with a height of 2 stands on it.
        GameObject floor = Make("Floor", null, typeof(BoxCollider2D));
        // On layer 8 the floor falls inside both the Ground and the Shootable masks.
        floor.layer = GroundLayer;
        floor.transform.position = new Vector3(50f, -1.5f, 0f);
        floor.GetComponent<BoxCollider2D>().size = new Vector2(120f, 1f);

        // The player stands at x 0 with his feet on the floor (y -1).
        GameObject player = Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Health), typeof(HealthChild), typeof(PlayerController), typeof(SpriteRenderer));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.GetComponent<Rigidbody2D>().gravityScale = 3f;
        // Frozen rotation keeps the box upright when it collides, so the feet child stays directly
        // under it.
        player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        // Half of the height 2 is 1, so with the player at y 0 the box's bottom edge is at y -1,
        // the floor's top.
        player.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 2f);
        player.GetComponent<SpriteRenderer>().sprite = new Sprite("Player", 1f, 2f);
        Health health = player.GetComponent<Health>();
        // The chained assignment starts the player at full health, 10 of 10.
        health.health = health.healthMax = 10;
        // HealthChild is pointed at the Health on the same object, so both work on one health
        // value.
        player.GetComponent<HealthChild>().health = health;

        // The feet sensor is a child at local y -1, the bottom edge of the body, with a 0.7 by 0.1
        // box a little narrower than the body's 0.8.
        GameObject feet = Make("GroundDetector", player.transform, typeof(BoxCollider2D), typeof(GroundDetector));
        feet.transform.localPosition = new Vector3(0f, -1f, 0f);
        feet.GetComponent<BoxCollider2D>().size = new Vector2(0.7f, 0.1f);
        feet.GetComponent<BoxCollider2D>().enabled = false;
        // The mask is Ground (256), which covers both the floor and the weapon box, since both are
        // on layer 8.
        feet.GetComponent<GroundDetector>().groundLayerAll = Ground;

        GameObject shooterObject = Make("Shooter", player.transform, typeof(PlayerShooter), typeof(PlayerWeapon), typeof(AudioSource));
        // The shooter sits 0.3 above the player's centre; Pointer is a child of Arm 0.5 units out
        // along Arm's local x axis, so it follows Arm's position and rotation.
        shooterObject.transform.localPosition = new Vector3(0f, 0.3f, 0f);
        LookAtArrows arm = Make("Arm", shooterObject.transform, typeof(LookAtArrows)).GetComponent<LookAtArrows>();
        Transform pointer = Make("Pointer", arm.transform).transform;
        pointer.localPosition = new Vector3(0.5f, 0f, 0f);

        // The dead player is built in the scene and made into a prefab below; PlayerController
        // keeps only that prefab.
        GameObject dead = Make("DeadPlayer", null, typeof(AudioSource), typeof(CustomDeadPlayer));
        dead.GetComponent<AudioSource>().clip = Clip("PlayerDeath");
        dead.GetComponent<CustomDeadPlayer>().source = dead.GetComponent<AudioSource>();
        // The controller gets the feet, shooter and dead-player prefab built above, and the arm
        // and shooter then get the controller back, so the links run both ways.
        PlayerController controller = player.GetComponent<PlayerController>();
        controller.speed = 5f;
        controller.jumpVelocity = 10f;
        controller.gameOverDelay = 2f;
        controller.touchDamage = 10;
        controller.groundDetector = feet.GetComponent<GroundDetector>();
        controller.playerShooter = shooterObject.GetComponent<PlayerShooter>();
        controller.deadPlayer = Host.MakePrefab(dead);
        arm.playerController = controller;
        arm.recoilDistance = 0.1f;

        PlayerWeapon playerWeapon = shooterObject.GetComponent<PlayerWeapon>();
        // The shooter's starting weapon is taken from this same table.
        playerWeapon.weapons = Weapons();
        playerWeapon.DEBUG_MODE = true;
        PlayerShooter shooter = controller.playerShooter;
        shooter.wholePlayer = player.transform;
        shooter.playerController = controller;
        shooter.lookAtArrows = arm;
        shooter.pointer = pointer;
        // Statisctic.Weapon.DefaultStick cast to int indexes the 19-entry table from Weapons.
        shooter.weaponInHands = playerWeapon.weapons[(int)Statisctic.Weapon.DefaultStick];
        shooter.superModeLifeTimeMax = 10f;

        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(ChasePlayerCamera));
        camera.tag = "MainCamera";
        // At z -10 the camera is in front of the objects at z 0; an orthographic size of 5 is half
        // the view height, so the view is 10 units tall.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<Camera>().orthographicSize = 5f;
        ChasePlayerCamera chase = camera.GetComponent<ChasePlayerCamera>();
        chase.target = player.transform;
        chase.smooth = 10f;
        chase.framerate = 60;

        // HUD: the weapon's name with its eight outline copies, its picture and level pips.
        Transform hud = Make("HUD", null).transform;
        // The weapon-name text is created and given straight to the shooter, and SetText's
        // mainText is the Text on the same object.
        shooter.setTextToInfoWeapon = Make("WeaponName", hud, typeof(Text), typeof(SetText)).GetComponent<SetText>();
        shooter.setTextToInfoWeapon.mainText = shooter.setTextToInfoWeapon.GetComponent<Text>();
        // Each pass makes one Outline child and stores its Text in borderText1 to borderText8 by
        // reflection; Type.GetField with only a name finds public fields, so a missing or
        // non-public borderTextN makes GetField return null and SetValue throw.
        for (int i = 1; i <= 8; i++)
            typeof(SetText).GetField("borderText" + i).SetValue(shooter.setTextToInfoWeapon, Make("Outline", shooter.setTextToInfoWeapon.transform, typeof(Text)).GetComponent<Text>());
        WeaponAvatar avatar = Make("WeaponAvatar", hud, typeof(Image), typeof(WeaponAvatar)).GetComponent<WeaponAvatar>();
        avatar.image = avatar.GetComponent<Image>();
        WeaponLevelInfo levelInfo = Make("WeaponLevel", hud, typeof(WeaponLevelInfo)).GetComponent<WeaponLevelInfo>();
        levelInfo.level2Image = Make("Level2", levelInfo.transform, typeof(Image)).GetComponent<Image>();
        levelInfo.level3Image = Make("Level3", levelInfo.transform, typeof(Image)).GetComponent<Image>();
        // RectTransform is added for the bar so that the cast of its transform on the next line
        // succeeds.
        levelInfo.superWeaponImage = Make("SuperBar", levelInfo.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        levelInfo.superWeaponBar = (RectTransform)levelInfo.superWeaponImage.transform;
        // Normal is opaque white, and transparent is the same white with alpha 0.
        levelInfo.normal = new Color(1f, 1f, 1f, 1f);
        levelInfo.transparent = new Color(1f, 1f, 1f, 0f);
        // The chained assignment moves the bar to (-100, 0) and stores that point as
        // emptySuperPos, so the bar starts at its empty position.
        levelInfo.emptySuperPos = levelInfo.superWeaponBar.anchoredPosition = new Vector2(-100f, 0f);
        levelInfo.speedSuper = 10f;
        shooter.weaponLevelInfo = levelInfo;

        // Messages, notes and the computer display; a note pauses until its Close button.
        GameObject messagePanel = Make("MessagePanel", hud, typeof(Image));
        Make("Message", messagePanel.transform, typeof(Text), typeof(RegistratorMessage));
        // The note and display panels each get a Close button whose ButtonResumeGame has the panel
        // itself as menuHolder.
        GameObject notePanel = Make("NotePanel", hud, typeof(RegistratorNote));
        Make("Text", notePanel.transform, typeof(Text));
        Close(notePanel);
        GameObject display = Make("DisplayPanel", hud, typeof(RegistratorDisplay));
        display.GetComponent<RegistratorDisplay>().displayText = Make("Text", display.transform, typeof(Text)).GetComponent<Text>();
        Close(display);
        DialogueWindow dialogue = Make("DialogueWindow", hud, typeof(DialogueWindow)).GetComponent<DialogueWindow>();
        dialogue.avatarImage = Make("Avatar", dialogue.transform, typeof(Image)).GetComponent<Image>();
        dialogue.dialogueText = Make("Text", dialogue.transform, typeof(Text)).GetComponent<Text>();
        // The dialogue window gets one avatar sprite, at index 0.
        dialogue.avatars = new[] { new Sprite("Commander", 1f, 1f) };

        GameObject pause = Make("PauseMenu", hud);
        // Resume has the pause menu as menuHolder and a CustomButton with hover colour (1, 0.8,
        // 0); Exit has no CustomButton.
        ButtonResumeGame resume = Make("Resume", pause.transform, typeof(Button), typeof(ButtonResumeGame), typeof(CustomButton)).GetComponent<ButtonResumeGame>();
        Make("Text", resume.transform, typeof(Text)).GetComponent<Text>().text = "Resume";
        resume.menuHolder = pause;
        resume.GetComponent<CustomButton>().hoverColor = new Color(1f, 0.8f, 0f, 1f);
        resume.GetComponent<Button>().onClick.AddListener(resume.ResumeGame);
        ButtonSwitchToStartScreen exit = Make("Exit", pause.transform, typeof(Button), typeof(ButtonSwitchToStartScreen)).GetComponent<ButtonSwitchToStartScreen>();
        Make("Text", exit.transform, typeof(Text)).GetComponent<Text>().text = "Exit to start screen";
        exit.GetComponent<Button>().onClick.AddListener(exit.ExitToStartScreen);
        // IngameMenuCall holds the pause menu and selects Resume as its default button.
        IngameMenuCall menuCall = Make("PauseMenuCall", hud, typeof(IngameMenuCall)).GetComponent<IngameMenuCall>();
        menuCall.menuHolder = pause;
        menuCall.defaultSelectedButton = resume.gameObject;

        // Things on the floor, each touched through an Interactor and a trigger.
        Touchable("Sign", -4f, typeof(TextLabel)).GetComponent<TextLabel>().label = "Forest. Keep to the right.";
        // The sign, intro trigger and note stand at x -4, 4 and 12, so the player starting at x 0
        // has the sign to his left and the intro trigger first on his right. The script is the
        // TextAsset ForestIntro from Resources, and Resources.Load returns null when there is no
        // such asset.
        Touchable("IntroTrigger", 4f, typeof(PickableTrigger)).GetComponent<PickableTrigger>().script = Resources.Load<TextAsset>("ForestIntro");
        Touchable("Note", 12f, typeof(Note)).GetComponent<Note>().note = "Day 12. The runners come from the east after dark.";

        // This explosion prefab's SelfDestroy lifeTime is 0.5.
        GameObject impact = Impact("Explosion", 0.5f);
        // At (16, 0) and 1.5 by 2 the box rests on the floor at y -1; on the Ground layer it
        // counts as ground for the feet and the runners and lies inside Shootable.
        GameObject box = Make("WeaponBox", null, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Health), typeof(HealthChild), typeof(WeaponBox));
        box.tag = "Damageable";
        box.layer = GroundLayer;
        box.transform.position = new Vector3(16f, 0f, 0f);
        box.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 2f);
        box.GetComponent<SpriteRenderer>().sprite = new Sprite("WeaponBox", 1.5f, 2f);
        WeaponBox weaponBox = box.GetComponent<WeaponBox>();
        // The chained assignment points both WeaponBox and HealthChild at the one Health, which
        // then gets 4 of 4.
        weaponBox.health = box.GetComponent<HealthChild>().health = box.GetComponent<Health>();
        weaponBox.health.health = weaponBox.health.healthMax = 4;
        weaponBox.explosion = impact;
        // The sound prefab's lifeTime of 1 is longer than the 0.5-second clip that Clip makes.
        GameObject boom = Make("ExplosionSound", null, typeof(AudioSource), typeof(SelfDestroy));
        boom.GetComponent<AudioSource>().clip = Clip("Explosion");
        boom.GetComponent<SelfDestroy>().lifeTime = 1f;
        weaponBox.soundOfExplosion = Host.MakePrefab(boom);
        // Pickup(2) and Pickup(1) carry table indices 2 and 1, the level-1 Shotgun and Machinegun
        // entries of Weapons.
        weaponBox.randomWeaponList = new List<GameObject> { Pickup(2), Pickup(1) };

        // Runners run in from the spawner's right, behind the scenery until the exit point.
        Transform spawnerObject = Make("Spawner", null, typeof(SpriteRenderer), typeof(Spawner)).transform;
        // The spawner stands at x 30, with SpawnPos 2 to its right (x 32) and ExitPos 2 to its
        // left (x 28); its dirX of -1 matches the runner's.
        spawnerObject.position = new Vector3(30f, 0f, 0f);
        Spawner spawner = spawnerObject.GetComponent<Spawner>();
        spawner.spawnPos = Make("SpawnPos", spawnerObject).transform;
        spawner.spawnPos.localPosition = new Vector3(2f, 0f, 0f);
        spawner.exitPos = Make("ExitPos", spawnerObject).transform;
        spawner.exitPos.localPosition = new Vector3(-2f, 0f, 0f);
        // Runner receives ExitPos's world position, (28, 0, 0), which is correct only because
        // ExitPos was placed on the line before.
        spawner.enemyPrefab = Runner(spawner.exitPos.position);
        // The list starts empty rather than null.
        spawner.listOfSpawnedEnemies = new List<GameObject>();
        spawner.hasTroopsToSpawn = true;
        spawner.numberOfActiveEnemies = 2;
        spawner.numberOfEnemiesToSpawn = 4;
        spawner.spawnDelayMax = 1.5f;
        spawner.dirX = -1f;
        // The same runner prefab is also stored under the name Runner in Host.resources.
        Host.resources["Runner"] = spawner.enemyPrefab;
    }

    /// <summary>
    /// Builds the GameOver scene: a title, a hidden loading screen that Continue holds together
    /// with its progress bar, an End button, and GameOver with Continue as its default selected
    /// button.
    /// </summary>
    public static void GameOverScreen()
    {
        Make("EventSystem", null, typeof(EventSystem));
        Transform canvas = Make("Canvas", null).transform;
        Make("Title", canvas, typeof(Text)).GetComponent<Text>().text = "Game over";
        GameObject loading = Make("LoadingScreen", canvas);
        Make("Text", loading.transform, typeof(Text)).GetComponent<Text>().text = "Loading";
        Continue retry = Make("Continue", canvas, typeof(Button), typeof(Continue)).GetComponent<Continue>();
        Make("Text", retry.transform, typeof(Text)).GetComponent<Text>().text = "Continue";
        retry.loadingScreen = loading;
        // The progress bar is a child of the loading screen and starts empty, with fillAmount 0.
        retry.progressBarProgress = Make("ProgressBar", loading.transform, typeof(Image)).GetComponent<Image>();
        retry.progressBarProgress.fillAmount = 0f;
        retry.GetComponent<Button>().onClick.AddListener(retry.Retry);
        // Hiding the loading screen after its Text and bar are made under it hides them too.
        loading.SetActive(false);
        ButtonGameOverEnd end = Make("End", canvas, typeof(Button), typeof(ButtonGameOverEnd)).GetComponent<ButtonGameOverEnd>();
        Make("Text", end.transform, typeof(Text)).GetComponent<Text>().text = "End";
        end.GetComponent<Button>().onClick.AddListener(end.ExitToStartScreen);
        Make("GameOver", canvas, typeof(GameOver)).GetComponent<GameOver>().defaultSelectedButton = retry.gameObject;
    }

    // PlayerWeapon's slot table: PlayerWeapon and PlayerShooter name slots by number (4 is the
    // stick every game starts with), and each level-1 slot links to its level-2 slot.
    static Weapon[] Weapons()
    {
        // All player projectiles share this one Impact prefab, with a lifeTime of 0.2.
        GameObject impact = Impact("Impact", 0.2f);
        // Bullet keeps Projectile's defaults of speed 20 and damage 1; the laser overrides them
        // with damage 2 and speed 30, which works only after Projectile has written the defaults.
        GameObject bullet = Projectile("Bullet", impact, typeof(PlayerBullet));
        GameObject laser = Projectile("Laser", impact, typeof(PlayerBullet));
        laser.GetComponent<PlayerBullet>().damage = 2;
        laser.GetComponent<PlayerBullet>().speed = 30f;
        GameObject plasma = Projectile("Plasma", impact, typeof(PlayerPlasmaBulletSmall));
        // Animator is not a Renderer, so Projectile still gives the grenade a sprite.
        GameObject grenade = Projectile("Grenade", impact, typeof(Animator), typeof(PlayerSmallGrenadeBullet));
        PlayerSmallGrenadeBullet grenadeBullet = grenade.GetComponent<PlayerSmallGrenadeBullet>();
        grenadeBullet.anim = grenade.GetComponent<Animator>();
        grenadeBullet.nameOfAnimation = "Spin";
        grenadeBullet.randomSpawn = 0.1f;
        grenadeBullet.randomAngle = 5f;
        grenadeBullet.randomSpeed = 2f;
        // Damage 3 replaces Projectile's default of 1.
        grenadeBullet.damage = 3;
        // The level-1 shotgun fires 5 pellets at angles -10 to 10 in steps of 5, and the level-2
        // shotgun fires 7 at -15 to 15; each call builds its own pellet prefab carrying its
        // WeaponType.
        GameObject shotgun = Shotgun(impact, WeaponType.S_Weapon_0, -10f, -5f, 0f, 5f, 10f);
        GameObject shotgun2 = Shotgun(impact, WeaponType.S_Weapon_1, -15f, -10f, -5f, 0f, 5f, 10f, 15f);
        // The index is the weapon number that pickups carry. Each level-1 entry's nextLevel points
        // to its level-2 entry (0 to 5, 1 to 3, 2 to 8, 4 and 16 to 13, 6 to 7, 9 to 12, 10 to 11,
        // 14 to 15, 17 to 18), and each level-2 entry has 0 and a smaller shootingSpeed than its
        // level-1 entry; entry 16 repeats entry 4.
        return new[]
        {
            Slot("Laser", laser, 0.4f, 5),
            Slot("Machinegun", bullet, 0.12f, 3),
            Slot("Shotgun", shotgun, 0.6f, 8),
            Slot("Machinegun", bullet, 0.08f, 0),
            Slot("Stick", bullet, 0.3f, 13),
            Slot("Laser", laser, 0.25f, 0),
            Slot("Uzi", bullet, 0.1f, 7),
            Slot("Uzi", bullet, 0.06f, 0),
            Slot("Shotgun", shotgun2, 0.5f, 0),
            Slot("Burst", bullet, 0.5f, 12, 3),
            Slot("Energy", plasma, 0.3f, 11),
            Slot("Energy", plasma, 0.2f, 0),
            Slot("Burst", bullet, 0.4f, 0, 5),
            Slot("Stick", bullet, 0.2f, 0),
            Slot("Plasma", plasma, 0.4f, 15),
            Slot("Plasma", plasma, 0.25f, 0),
            Slot("Stick", bullet, 0.3f, 13),
            Slot("Grenades", grenade, 0.5f, 18),
            Slot("Grenades", grenade, 0.3f, 0),
        };
    }

    /// <summary>
    /// The sprite and the clip are both made under the weapon's name. Only a positive count turns
    /// burst on: Slot("Burst", bullet, 0.5f, 12, 3) gives burst true with 3 shots, while the
    /// default 0 gives false with 0; the burst delay is 0.06 for every entry.
    /// </summary>
    static Weapon Slot(string name, GameObject bullet, float shootingSpeed, int nextLevel, int burst = 0)
    {
        return new Weapon
        {
            weaponName = name, bullet = bullet, shootingSpeed = shootingSpeed, nextLevelOfWeapon = nextLevel,
            image = new Sprite(name, 1f, 1f), shootSound = Clip(name),
            burst = burst > 0, numberOfShotsInBurst = burst, birstDelay = 0.06f,
        };
    }

    // A player projectile prefab; the last component given is the projectile script, whose usual
    // fields (the same names on every player projectile) are set as the inspector lists them.
    static GameObject Projectile(string name, GameObject impact, params Type[] components)
    {
        // Make adds the components in order, so the last one given is the projectile script.
        GameObject go = Make(name, null, components);
        // A sprite is added only when no component is a Renderer: the pellet's LineRenderer counts
        // as one and leaves the pellet without a sprite.
        if (go.GetComponent<Renderer>() == null)
            go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, 0.3f, 0.3f);
        // The script is treated as a MonoBehaviour and its fields are set through its runtime
        // type, so one routine serves every projectile class; a field missing from that class
        // makes GetField return null and SetValue throw.
        MonoBehaviour bullet = (MonoBehaviour)go.GetComponent(components[components.Length - 1]);
        Type type = bullet.GetType();
        type.GetField("sizeOfRaycastingShape").SetValue(bullet, new Vector2(0.2f, 0.2f));
        type.GetField("impactDefault").SetValue(bullet, impact);
        type.GetField("speed").SetValue(bullet, 20f);
        type.GetField("maxLifeTime").SetValue(bullet, 1f);
        type.GetField("damage").SetValue(bullet, 1);
        // Projectiles hit the Shootable layers (65792, ground and enemy) and get the Misc layer, 1
        // << 15 = 32768, as a separate mask.
        type.GetField("layerMask").SetValue(bullet, (LayerMask)Shootable);
        type.GetField("miscMask").SetValue(bullet, (LayerMask)(1 << MiscLayer));
        // Callers change the returned prefab's components afterwards, as the laser, grenade and
        // pellet settings do.
        return Host.MakePrefab(go);
    }

    /// <summary>
    /// Returns a holder prefab whose PlayerShotgunBullet keeps the angles and the pellet prefab;
    /// the weapon table stores this holder as the entry's bullet.
    /// </summary>
    static GameObject Shotgun(GameObject impact, WeaponType type, params float[] angles)
    {
        GameObject pellet = Projectile("Pellet", impact, typeof(LineRenderer), typeof(PlayerShotgunBulletOne));
        PlayerShotgunBulletOne one = pellet.GetComponent<PlayerShotgunBulletOne>();
        one.lineRenderer = pellet.GetComponent<LineRenderer>();
        // The pellet's LineRenderer has 6 points, and its lifeTime of 0.4 overrides Projectile's
        // 1.
        one.lineRenderer.positionCount = 6;
        one.maxLifeTime = 0.4f;
        one.postMortemIterationsMax = 3;
        one.weaponType = type;
        PlayerShotgunBullet shot = Make("Shotgun", null, typeof(PlayerShotgunBullet)).GetComponent<PlayerShotgunBullet>();
        shot.angles = angles;
        shot.additionalRandomAngle = 2f;
        shot.bullet = pellet;
        return Host.MakePrefab(shot.gameObject);
    }

    /// <summary>
    /// Returns a prefab that carries only SelfDestroy with the given lifeTime.
    /// </summary>
    static GameObject Impact(string name, float lifeTime)
    {
        GameObject impact = Make(name, null, typeof(SelfDestroy));
        impact.GetComponent<SelfDestroy>().lifeTime = lifeTime;
        return Host.MakePrefab(impact);
    }

    // What WeaponBox and the other droppers instantiate: a small body that lands on the floor,
    // with the pickup's larger trigger on a child.
    static GameObject Pickup(int slot)
    {
        // The root is the body: a Rigidbody2D with frozen rotation and a solid 0.3 by 0.3 box that
        // collides with the floor.
        GameObject root = Make("Pickup", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
        root.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        root.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        // weaponNumber is the index into the table from Weapons.
        GameObject unit = Make("PickUp", root.transform, typeof(PickUp), typeof(PickUpUnit), typeof(BoxCollider2D), typeof(SpriteRenderer));
        unit.GetComponent<BoxCollider2D>().isTrigger = true;
        unit.GetComponent<PickUpUnit>().weaponNumber = slot;
        PickUp pickUp = unit.GetComponent<PickUp>();
        // PickUp on the child holds the parent's Rigidbody2D, with a startYVelocity of 5.
        pickUp.rgBody = root.GetComponent<Rigidbody2D>();
        pickUp.pickUp = unit.GetComponent<PickUpUnit>();
        pickUp.startYVelocity = 5f;
        return Host.MakePrefab(root);
    }

    // The runner prefab; it becomes an Enemy (hittable) once past the given exit point.
    static GameObject Runner(Vector3 exit)
    {
        // Tag Enemy and layer 16 put the runner inside the Shootable mask; its 0.8 by 2 capsule is
        // a trigger.
        GameObject runner = Make("Runner", null, typeof(SpriteRenderer), typeof(Animator), typeof(CapsuleCollider2D), typeof(Health), typeof(HealthChild), typeof(EnemyHealth), typeof(AI_basic), typeof(AI_Runner));
        runner.tag = "Enemy";
        runner.layer = EnemyLayer;
        runner.GetComponent<SpriteRenderer>().sprite = new Sprite("Runner", 1f, 2f);
        runner.GetComponent<CapsuleCollider2D>().size = new Vector2(0.8f, 2f);
        runner.GetComponent<CapsuleCollider2D>().isTrigger = true;
        Health health = runner.GetComponent<Health>();
        health.health = health.healthMax = 3;
        EnemyHealth enemyHealth = runner.GetComponent<EnemyHealth>();
        // Through the chained assignment, HealthChild and EnemyHealth share the one Health, which
        // starts at 3 of 3.
        runner.GetComponent<HealthChild>().health = enemyHealth.health = health;
        // These start as an empty array and an empty list instead of null.
        enemyHealth.notDestroyingObject = new GameObject[0];
        enemyHealth.listOfTagsToChangeAfterDeath = new List<Transform>();
        AI_basic basic = runner.GetComponent<AI_basic>();
        // All three AI_basic points are the same exit point, (28, 0, 0) for the forest spawner.
        basic.damageablePos = basic.changeLayerPos = basic.lerpExitPos = exit;
        AI_Runner ai = runner.GetComponent<AI_Runner>();
        ai.aiBasic = basic;
        // The runner heads left with dirX -1, with speeds of 2, 2.5 and 3 in the easy, normal and
        // hard fields.
        ai.dirX = -1f;
        ai.speedEasy = 2f;
        ai.speedNormal = 2.5f;
        ai.speedHard = 3f;
        ai.speedY = 1f;
        ai.localScaleModX = 1f;
        ai.wallDetectionWidth = 0.2f;
        ai.floorDetectionHeight = 1f;
        ai.borningSpriteLayer = -1;
        ai.normalSpriteLayer = 5;
        // Obstacle and floor checks both use the Ground mask, so the weapon box on layer 8 falls
        // under both.
        ai.layerObstacle = Ground;
        ai.layerFloor = Ground;
        return Host.MakePrefab(runner);
    }

    // An object on the floor at x that the player touches: an Interactor, a trigger and the
    // component that handles the touch.
    static GameObject Touchable(string name, float x, Type handler)
    {
        GameObject go = Make(name, null, typeof(BoxCollider2D), typeof(Interactor), handler);
        // At y 0 with a 1 by 2 trigger, the object spans y -1 to 1, the same band as the standing
        // player.
        go.transform.position = new Vector3(x, 0f, 0f);
        go.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    // A Close button that resumes the game and hides its panel.
    static void Close(GameObject panel)
    {
        // The label is a plain Text reading Close, with no ButtonNameTranslated.
        ButtonResumeGame close = Make("Close", panel.transform, typeof(Button), typeof(ButtonResumeGame)).GetComponent<ButtonResumeGame>();
        Make("Text", close.transform, typeof(Text)).GetComponent<Text>().text = "Close";
        close.menuHolder = panel;
        close.GetComponent<Button>().onClick.AddListener(close.ResumeGame);
    }

    static AudioClip Clip(string name)
    {
        // With 22050 samples, 1 channel and 44100 Hz, AudioClip.Create makes a half-second mono
        // clip named after the sound.
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }
}
