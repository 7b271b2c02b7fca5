/*
 * Keeps two AudioSources: music loops one background clip at a time, and effect plays short clips
 * over each other. Every public method only picks a clip and goes through PlayBGM or PlayEffect,
 * which read the saved music and sound switches in GlobalVariable.
 */
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects; reached through Instance, which Awake assigns.
/// Music plays only while musicStatus is on, effects only while soundStatus is on.
/// </summary>
public class SoundManage : MonoBehaviour
{
    public static SoundManage Instance;

    public AudioSource music;
    public AudioSource effect;

    [Header("BGM")]
    public AudioClip menuBGM;
    public AudioClip gameBGM;
    public AudioClip shopBGM;

    [Header("Effect")]
    public AudioClip crit;
    public AudioClip bossFight;
    public AudioClip bossDie;
    public AudioClip heroDie;
    public AudioClip achievementCompleted;
    public AudioClip achievementGet;
    public AudioClip freeCoins;
    public AudioClip resultGet;
    public AudioClip unlockSkin;
    public AudioClip btnIn;

    void Awake()
    {
        Instance = this;
    }

    public void PlayMenuBGM() { PlayBGM(menuBGM); }
    public void PlayGameBGM() { PlayBGM(gameBGM); }
    public void PlayShopBGM() { PlayBGM(shopBGM); }

    public void StopBGM()
    {
        music.Stop();
    }

    public void Crit() { PlayEffect(crit); }
    public void BossFight() { PlayEffect(bossFight); }
    public void BossDie() { PlayEffect(bossDie); }
    public void HeroDie() { PlayEffect(heroDie); }
    public void AchievementCompleted() { PlayEffect(achievementCompleted); }
    public void AchievementGet() { PlayEffect(achievementGet); }
    public void FreeCoins() { PlayEffect(freeCoins); }
    public void ResultGet() { PlayEffect(resultGet); }
    public void UnlockSkin() { PlayEffect(unlockSkin); }
    public void BtnIn() { PlayEffect(btnIn); }

    void PlayBGM(AudioClip clip)
    {
        // The clip and loop are set even while music is off, so the source always holds the track
        // last asked for.
        music.clip = clip;
        music.loop = true;
        if (GlobalVariable.musicStatus)
        {
            music.Play();
        }
    }

    void PlayEffect(AudioClip clip)
    {
        if (GlobalVariable.soundStatus)
        {
            // PlayOneShot layers the clip on the effect source without replacing what is already
            // playing, so quick effects overlap.
            effect.PlayOneShot(clip);
        }
    }
}
