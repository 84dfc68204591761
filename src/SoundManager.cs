using UnityEngine;

/// <summary>
/// Music, sound effects and the crowd, each on its own AudioSource of the GameManager object.
/// Init must run before any other call.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum ThemeMode
    {
        MENU,
        ENDLESS,
        TOURNAMENT
    }

    public AudioClip menuTheme;
    public AudioClip endlessTheme;
    public AudioClip tournamentTheme;
    public AudioClip crowd;

    public AudioClip win;
    public AudioClip loose;
    public AudioClip gameOver;
    public AudioClip clickSound;
    public AudioClip beepSound;
    public AudioClip[] fleshHit;
    public AudioClip[] flailSwing;

    AudioSource music;
    AudioSource effects;
    AudioSource audience;

    public void Init()
    {
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        effects = gameObject.AddComponent<AudioSource>();
        audience = gameObject.AddComponent<AudioSource>();
        audience.loop = true;
        audience.clip = crowd;

        SetMute(GameManager.Instance.data.mute);
    }

    /// <summary>
    /// Asking for the theme already playing only changes its volume; it does not restart.
    /// </summary>
    public void StartMusic(ThemeMode mode, float volume = 1)
    {
        AudioClip theme = mode == ThemeMode.MENU ? menuTheme : mode == ThemeMode.ENDLESS ? endlessTheme : tournamentTheme;
        music.volume = volume;
        if (music.clip == theme && music.isPlaying)
        {
            return;
        }
        music.clip = theme;
        music.Play();
    }

    public void Play(AudioClip clip, float volume = 1)
    {
        effects.PlayOneShot(clip, volume);
    }

    public void SetMute(bool mute)
    {
        music.mute = mute;
        effects.mute = mute;
        audience.mute = mute;
    }

    public void StartAudienceMusic()
    {
        if (!audience.isPlaying)
        {
            audience.Play();
        }
    }

    public void StopAudience()
    {
        audience.Stop();
    }
}
