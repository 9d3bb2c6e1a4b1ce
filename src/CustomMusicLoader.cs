using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The component must sit on an active GameObject for Start to run. The coroutines belong to this
/// component, so destroying or deactivating that GameObject before they finish stops the pending
/// loads and leaves their fields unset. The fields are static, so a second instance running Start
/// reads the same files again and overwrites the shared clips as its own requests finish.
/// </summary>
public class CustomMusicLoader : MonoBehaviour
{

    /// <summary>
    /// These are the music tracks. Each stays null until its coroutine completes without error, so
    /// readers must null-check. For example, level4Boss is still null while 04-base-boss.ogg is
    /// being read, and stays null if that file is absent.
    /// </summary>
    public static AudioClip level1, level1Boss, level2, level2Boss, level4, level4Boss, pointsCounterLevel, startMenu;
    /// <summary>
    /// Weapon sounds come from the Music/Weapon folder, with file names equal to the field names;
    /// for example, u_weapon comes from u_weapon.ogg. grenadeWhistle is the exception and is read
    /// from Music/Sfx/GrenadeWhistle.ogg.
    /// </summary>
    public static AudioClip h_weapon, s_weapon, m_weapon, p_weapon, n_weapon, h_weaponExplosion, l_weapon, b_weapon, u_weapon, e_weapon, grenadeWhistle;
    /// <summary>
    /// File and field names differ in this group: largeExplosion is filled from
    /// Weapon/Explosion.ogg, smallExplosion from Weapon/ExplosionSmall.ogg, hit from Impact/Hit.ogg
    /// and fanfares from Sfx/levelcomplete.ogg. Search by path when renaming either side.
    /// </summary>
    public static AudioClip largeExplosion, smallExplosion, weaponOnWallExplosion, hit, pickUp, fanfares, openDoor;
    /// <summary>
    /// boss1Rumbling is read from Music/Sfx/Rumbling.ogg, not from the Boss1 subfolder that holds
    /// the other six clips in this group.
    /// </summary>
    public static AudioClip boss1Track, boss1Blaster, boss1Grenade, boss1Rocket, boss1Alert, boss1LaserSky, boss1Rumbling;
    public static AudioClip playerDeath;
    /// <summary>
    /// Read from Music/Sfx/BossShaft, where the files drop the bossShaft prefix; for example,
    /// bossShaftFireRoof comes from FireRoof.ogg.
    /// </summary>
    public static AudioClip bossShaftJumpingBullet, bossShaftSmallFire1, bossShaftSmallFire2, bossShaftFireRoof, bossShaftFireCornerGun;
    /// <summary>
    /// These are four separate clips, each loaded by its own coroutine, so some can be set while
    /// others are still null.
    /// </summary>
    public static AudioClip bloodExplosion1, bloodExplosion2, bloodExplosion3, bloodExplosion4;
    /// <summary>
    /// Loaded from Music/Sfx/BossBase, with file names equal to the field names capitalised, such
    /// as HeavyStep.ogg for heavyStep.
    /// </summary>
    public static AudioClip heavyStep, bigVomit, baseBossRumbling, baseBossTailStrike;
    /// <summary>
    /// waterfall, barrelHit, glassBreak and woodBreak are read from the top of Music/Sfx.
    /// </summary>
    public static AudioClip waterfall, bossBaseHit, barrelHit, glassBreak, woodBreak;

    /// <summary>
    /// Each StartCoroutine call returns at once, so Start itself finishes within one frame while
    /// the reads carry on over later frames. The call order only decides which request is issued
    /// first, not which clip is ready first.
    /// </summary>
    void Start()
    {
        string url = "file://" + Application.dataPath + "/Music/Levels/PointsCounterScene.ogg";
        StartCoroutine(DownloadAndPointsCounter(url));

        // url is reassigned for every request. This does not disturb earlier loads, because each
        // coroutine already received the previous string as its own argument.
        url = "file://" + Application.dataPath + "/Music/Sfx/Waterfall.ogg";
        StartCoroutine(DownloadAndPlayWaterfall(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BarrelHit.ogg";
        StartCoroutine(DownloadAndPlayBarrelHit(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/GlassBreak.ogg";
        StartCoroutine(DownloadAndPlayGlassBreak(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/WoodBreak.ogg";
        StartCoroutine(DownloadAndPlayWoodBreak(url));

        // A missing file in this subfolder, as anywhere else, leaves only its own field null and
        // does not stop the other loads.
        url = "file://" + Application.dataPath + "/Music/Sfx/BossBase/BaseBossRumbling.ogg";
        StartCoroutine(DownloadAndPlayBaseBossRumbling(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossBase/BaseBossTailStrike.ogg";
        StartCoroutine(DownloadAndPlayBaseBossTailStrike(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossBase/BigVomit.ogg";
        StartCoroutine(DownloadAndPlayBigVomit(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossBase/HeavyStep.ogg";
        StartCoroutine(DownloadAndPlayHeavyStep(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossShaft/FireCornerGun.ogg";
        StartCoroutine(DownloadAndPlayBossShaftFireCornerGun(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossShaft/FireRoof.ogg";
        StartCoroutine(DownloadAndPlayBossShaftFireRoof(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossShaft/SmallFire2.ogg";
        StartCoroutine(DownloadAndPlayBossShaftSmallFire2(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossShaft/SmallFire1.ogg";
        StartCoroutine(DownloadAndPlayBossShaftSmallFire1(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BossShaft/JumpingBullet.ogg";
        StartCoroutine(DownloadAndPlayBossShaftJumpingBullet(url));

        // Until this request finishes, playerDeath is null, so code that plays it in the first
        // frames after Start finds no clip.
        url = "file://" + Application.dataPath + "/Music/Sfx/PlayerDeath.ogg";
        StartCoroutine(DownloadAndPlayPlayerDeath(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BloodExplosion1.ogg";
        StartCoroutine(DownloadAndPlayBloodExplosion1(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BloodExplosion2.ogg";
        StartCoroutine(DownloadAndPlayBloodExplosion2(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BloodExplosion3.ogg";
        StartCoroutine(DownloadAndPlayBloodExplosion3(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/BloodExplosion4.ogg";
        StartCoroutine(DownloadAndPlayBloodExplosion4(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/OpenDoor.ogg";
        StartCoroutine(DownloadAndPlayOpenDoor(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/levelcomplete.ogg";
        StartCoroutine(DownloadAndPlayFanfares(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/Rumbling.ogg";
        StartCoroutine(DownloadAndPlayBoss1Rumbling(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/GrenadeWhistle.ogg";
        StartCoroutine(DownloadAndPlayGrenade(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/Boss1/LaserSky.ogg";
        StartCoroutine(DownloadAndPlayBoss1LaserSky(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/Boss1/Alert.ogg";
        StartCoroutine(DownloadAndPlayBoss1Alert(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/Boss1/Rocket.ogg";
        StartCoroutine(DownloadAndPlayBoss1Rocket(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/Boss1/Grenade.ogg";
        StartCoroutine(DownloadAndPlayBoss1Grenade(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/Boss1/Blaster.ogg";
        StartCoroutine(DownloadAndPlayBoss1Blaster(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/Boss1/Track.ogg";
        StartCoroutine(DownloadAndPlayBoss1Track(url));

        // The start menu track is the only load whose completion is signalled, through
        // tempStartIsLoaded.
        url = "file://" + Application.dataPath + "/Music/Levels/StartMenu.ogg";
        StartCoroutine(DownloadAndPlayStartMenu(url));

        url = "file://" + Application.dataPath + "/Music/Sfx/PickUp.ogg";
        StartCoroutine(DownloadAndPlayPickUp(url));

        // Hit.ogg is the only file this loader reads from the Impact folder.
        url = "file://" + Application.dataPath + "/Music/Impact/Hit.ogg";
        StartCoroutine(DownloadAndPlayHit(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/WeaponOnWallExplosion.ogg";
        StartCoroutine(DownloadAndPlayWeaponOnWallExplosion(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/Explosion.ogg";
        StartCoroutine(DownloadAndPlayExplosion(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/ExplosionSmall.ogg";
        StartCoroutine(DownloadAndPlayExplosionSmall(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/h_weaponExplosion.ogg";
        StartCoroutine(DownloadAndPlayHWeaponExplosion(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/l_weapon.ogg";
        StartCoroutine(DownloadAndPlayLWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/b_weapon.ogg";
        StartCoroutine(DownloadAndPlayBWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/u_weapon.ogg";
        StartCoroutine(DownloadAndPlayUWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/e_weapon.ogg";
        StartCoroutine(DownloadAndPlayEWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/h_weapon.ogg";
        StartCoroutine(DownloadAndPlayHWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/s_weapon.ogg";
        StartCoroutine(DownloadAndPlaySWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/m_weapon.ogg";
        StartCoroutine(DownloadAndPlayMWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/p_weapon.ogg";
        StartCoroutine(DownloadAndPlayPWeapon(url));

        url = "file://" + Application.dataPath + "/Music/Weapon/n_weapon.ogg";
        StartCoroutine(DownloadAndPlayNWeapon(url));

        // Level music is requested last, but the requests overlap, so a level track can still be
        // ready before sound effects that were started earlier.
        url = "file://" + Application.dataPath + "/Music/Levels/01-forest.ogg";
        StartCoroutine(DownloadAndPlayLevel1(url));

        url = "file://" + Application.dataPath + "/Music/Levels/01-forest-boss.ogg";
        StartCoroutine(DownloadAndPlayLevel1Boss(url));

        url = "file://" + Application.dataPath + "/Music/Levels/02-shaft.ogg";
        StartCoroutine(DownloadAndPlayLevel2(url));

        url = "file://" + Application.dataPath + "/Music/Levels/02-shaft-boss.ogg";
        StartCoroutine(DownloadAndPlayLevel2Boss(url));

        url = "file://" + Application.dataPath + "/Music/Levels/04-base.ogg";
        StartCoroutine(DownloadAndPlayLevel4(url));

        url = "file://" + Application.dataPath + "/Music/Levels/04-base-boss.ogg";
        StartCoroutine(DownloadAndPlayLevel4Boss(url));
    }


    /// <summary>
    /// Every loader below follows this pattern. The WWW request starts in its constructor, yield
    /// return www suspends the coroutine until the read ends, and the result is checked before a
    /// clip is built.
    /// </summary>
    IEnumerator DownloadAndPlayHeavyStep(string url)
    {
        WWW www = new WWW(url);
        // Resumes on a later frame once the request is done, whether it succeeded or failed.
        yield return www;

        // A non-empty error, such as for a missing file, skips the assignment. This component
        // makes no retry, so heavyStep keeps its earlier value.
        if (string.IsNullOrEmpty(www.error))
        {
            // The first false makes the clip 2D and the second makes it fully loaded rather than
            // streamed while playing. AudioType.OGGVORBIS tells Unity how to decode the bytes.
            heavyStep = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayWaterfall(string url)
    {
        // Effects in the Sfx root use the same single attempt, so the field is written at most
        // once per call.
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            waterfall = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBarrelHit(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            barrelHit = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayGlassBreak(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            glassBreak = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayWoodBreak(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            woodBreak = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// Rumbling for the base boss is kept separate from boss1Rumbling, which comes from a different
    /// file.
    /// </summary>
    IEnumerator DownloadAndPlayBaseBossRumbling(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            baseBossRumbling = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBaseBossTailStrike(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            baseBossTailStrike = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBigVomit(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bigVomit = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// The four blood explosion loaders are independent. If BloodExplosion3.ogg is missing,
    /// bloodExplosion1, 2 and 4 are still set and only bloodExplosion3 stays null, so code choosing
    /// among them needs a null check per clip.
    /// </summary>
    IEnumerator DownloadAndPlayBloodExplosion1(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bloodExplosion1 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBloodExplosion2(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bloodExplosion2 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBloodExplosion3(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bloodExplosion3 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBloodExplosion4(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bloodExplosion4 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// The shaft boss loaders are started in an order that differs from their field declarations.
    /// Nothing depends on that order, since each writes only its own field.
    /// </summary>
    IEnumerator DownloadAndPlayBossShaftFireCornerGun(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bossShaftFireCornerGun = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBossShaftFireRoof(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bossShaftFireRoof = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBossShaftSmallFire2(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bossShaftSmallFire2 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBossShaftSmallFire1(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bossShaftSmallFire1 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBossShaftJumpingBullet(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            bossShaftJumpingBullet = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayPlayerDeath(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            playerDeath = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayOpenDoor(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            openDoor = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayFanfares(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            fanfares = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBoss1Rumbling(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            boss1Rumbling = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// Fills grenadeWhistle, which is a different clip from boss1Grenade loaded from
    /// Boss1/Grenade.ogg further down.
    /// </summary>
    IEnumerator DownloadAndPlayGrenade(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            grenadeWhistle = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBoss1LaserSky(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            boss1LaserSky = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBoss1Alert(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            boss1Alert = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBoss1Rocket(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            boss1Rocket = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBoss1Grenade(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            boss1Grenade = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBoss1Blaster(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            boss1Blaster = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBoss1Track(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            boss1Track = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// Stays false until DownloadAndPlayStartMenu finishes its attempt, and this class never resets
    /// it. It means the start menu load has ended, not that startMenu is usable.
    /// </summary>
    public static bool tempStartIsLoaded;

    IEnumerator DownloadAndPlayStartMenu(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            startMenu = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }

        // Set outside the success branch so that anything waiting on the flag is released even
        // when StartMenu.ogg is missing or unreadable. For example, with no file the error is
        // non-empty, startMenu stays null and the flag still becomes true.
        tempStartIsLoaded = true;
    }

    IEnumerator DownloadAndPlayPickUp(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            pickUp = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayHit(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            hit = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// This file, Explosion.ogg and ExplosionSmall.ogg share the Weapon folder with the weapon shot
    /// sounds.
    /// </summary>
    IEnumerator DownloadAndPlayWeaponOnWallExplosion(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            weaponOnWallExplosion = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayExplosion(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            largeExplosion = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayExplosionSmall(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            smallExplosion = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// Works like the other loaders despite lacking the Play part of their names, filling
    /// pointsCounterLevel from Levels/PointsCounterScene.ogg.
    /// </summary>
    IEnumerator DownloadAndPointsCounter(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            pointsCounterLevel = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// Besides loading, reports the outcome with Debug.Log. No other level loader here logs.
    /// </summary>
    IEnumerator DownloadAndPlayLevel1(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            level1 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
        if(level1 != null)
        {
            Debug.Log("Start is loaded");
        }
        else
        {
            // Reached only when this read failed and level1 had no earlier clip.
            Debug.Log("fail to load");
        }
    }

    IEnumerator DownloadAndPlayLevel1Boss(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            level1Boss = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayLevel2(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            level2 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayLevel2Boss(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            level2Boss = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayLevel4(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            level4 = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// The boss track is a separate clip from level4, so either one can fail while the other loads.
    /// </summary>
    IEnumerator DownloadAndPlayLevel4Boss(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            level4Boss = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// From here on, the weapon loaders differ only in the field they fill. Adding a weapon sound
    /// needs a new static field, a coroutine like these and a matching StartCoroutine call in
    /// Start.
    /// </summary>
    IEnumerator DownloadAndPlayLWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            l_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayBWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            b_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayUWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            u_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }
    IEnumerator DownloadAndPlayEWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            e_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }
    IEnumerator DownloadAndPlayHWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            h_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }
    /// <summary>
    /// Fills h_weaponExplosion, a clip separate from h_weapon. Both files sit in the Weapon folder,
    /// but a failure of one does not affect the other.
    /// </summary>
    IEnumerator DownloadAndPlayHWeaponExplosion(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            h_weaponExplosion = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlaySWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            s_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayMWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            m_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    IEnumerator DownloadAndPlayPWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            p_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }

    /// <summary>
    /// Like the other weapon loaders, a read error here leaves n_weapon unchanged.
    /// </summary>
    IEnumerator DownloadAndPlayNWeapon(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            n_weapon = www.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
    }
}
