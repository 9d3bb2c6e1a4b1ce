/*
 * Chooses the soundtrack for a scene by levelNumber. Start replaces the clips set in the inspector
 * with clips from CustomMusicLoader's static fields wherever those are non-null, renames them and
 * plays the main one. Level numbers without a branch keep their inspector clips. Update fades the
 * volume while a roll-off is active, and for levelNumber -1 it starts the menu music once the
 * loader reports it loaded. RollOff and ChangeMusicToBoss are called from outside, and calling
 * ChangeMusicToBoss after RollOff cancels the fade.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    /// <summary>
    /// Volume units removed per second while fading; at 0.5 a fade from volume 1 reaches silence in
    /// about two seconds.
    /// </summary>
    public float rollOffSpeed;
    bool rollOff;
    bool changingMusicToBoss;
    public AudioSource source;
    public AudioClip bossMusic;
    public int levelNumber;
    /// <summary>
    /// Limits the menu-music branch in Update to the first frame its conditions hold.
    /// </summary>
    bool startMusicStarted;

    void Start()
    {
        // Level 0 has no boss branch, so only the main clip can be replaced here.
        if (levelNumber == 0)
        {
            if (CustomMusicLoader.pointsCounterLevel != null)
            {
                source.clip = CustomMusicLoader.pointsCounterLevel;
                source.clip.name = "pointsCounterMusic";
                source.Play();
            }
        }
        if (levelNumber == 1)
        {
            if (CustomMusicLoader.level1 != null)
            {
                source.clip = CustomMusicLoader.level1;
                source.clip.name = "01-forest";
                source.Play();
            }
            if (CustomMusicLoader.level1Boss != null)
            {
                bossMusic = CustomMusicLoader.level1Boss;
                bossMusic.name = "01-forest-boss";
            }
        }
        if (levelNumber == 2)
        {
            if (CustomMusicLoader.level2 != null)
            {
                source.clip = CustomMusicLoader.level2;
                source.clip.name = "02-shaft";
                source.Play();
            }
            if (CustomMusicLoader.level2Boss != null)
            {
                bossMusic = CustomMusicLoader.level2Boss;
                bossMusic.name = "02-shaft-boss";
                source.Play();
            }
        }
        if (levelNumber == 4)
        {
            if (CustomMusicLoader.level4 != null)
            {
                source.clip = CustomMusicLoader.level4;
                source.clip.name = "04-base";
                source.Play();
            }
            if (CustomMusicLoader.level4Boss != null)
            {
                bossMusic = CustomMusicLoader.level4Boss;
                bossMusic.name = "04-base-boss";
                source.Play();
            }
        }
    }

    public void RollOff()
    {
        rollOff = true;
    }

    public void ChangeMusicToBoss()
    {
        // Volume goes back to 1 and a running roll-off stops, because it may have faded it to 0.
        rollOff = false;
        source.volume = 1;
        source.clip = bossMusic;
        source.Play();
    }

    void Update()
    {
        if (rollOff)
        {
            // The fade is linear and frame-rate independent; AudioSource keeps volume within 0..1,
            // so the check below ends the fade at silence.
            source.volume -= rollOffSpeed * Time.deltaTime;
            if (source.volume <= 0)
            {
                rollOff = false;
            }
        }

        // This is polled every frame instead of run in Start, because the loader's flag may still
        // be false when the scene starts.
        if (levelNumber == -1 && CustomMusicLoader.tempStartIsLoaded && !startMusicStarted)
        {
            startMusicStarted = true;
            if (CustomMusicLoader.startMenu != null)
            {
                source.clip = CustomMusicLoader.startMenu;
                source.clip.name = "startMenuMusic";
                source.Play();
            }
        }
    }
}
