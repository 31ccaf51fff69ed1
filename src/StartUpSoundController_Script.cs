using System;
using UnityEngine;

/// <summary>
/// The game's start and its one sound player. Made in startUpScene and kept across every scene
/// load, it plays the looping music of the menus or of gameplay and the one-shot effects that the
/// screens ask for by SendMessage. While "soundOff" is 1 (set by the settings screen) nothing is
/// heard; where nothing is stored, sound is on.
/// </summary>
[Serializable]
public class StartUpSoundController_Script : MonoBehaviour
{
    public AudioClip menuBGMusic;
    public AudioClip gamePlayBGMusic;
    public AudioClip buttonSound;
    public AudioClip fireButtonSound;
    public AudioClip outofAmmoSound;
    public AudioClip reloadClipOutSound;
    public AudioClip reloadClipInSound;
    public AudioClip playerHitSound;
    public AudioClip playerDeathSound;

    private AudioSource musicSource;
    private AudioSource effectsSource;

    public virtual void Start()
    {
        DontDestroyOnLoad(gameObject);
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        effectsSource = gameObject.AddComponent<AudioSource>();
        setMenuBGMusic();
        Application.LoadLevel("mainMenuScene");
    }

    public virtual void setMenuBGMusic()
    {
        musicSource.clip = menuBGMusic;
        checkSoundState();
    }

    public virtual void setGamePlayBGMusic()
    {
        musicSource.clip = gamePlayBGMusic;
        checkSoundState();
    }

    /// <summary>
    /// Plays the current screen's music, or stops it while sound is off. The settings screen sends
    /// it after each change.
    /// </summary>
    public virtual void checkSoundState()
    {
        if (PlayerPrefs.GetInt("soundOff") == 0)
            musicSource.Play();
        else
            musicSource.Stop();
    }

    public virtual void playButtonSound()
    {
        playEffect(buttonSound);
    }

    public virtual void playFireButtonSound()
    {
        playEffect(fireButtonSound);
    }

    public virtual void playoOutofAmmoButtonSound()
    {
        playEffect(outofAmmoSound);
    }

    public virtual void playReloadClipOutButtonSound()
    {
        playEffect(reloadClipOutSound);
    }

    public virtual void playReloadClipInButtonSound()
    {
        playEffect(reloadClipInSound);
    }

    public virtual void playerHitButtonSound()
    {
        playEffect(playerHitSound);
    }

    public virtual void playerDeathButtonSound()
    {
        playEffect(playerDeathSound);
    }

    private void playEffect(AudioClip clip)
    {
        if (PlayerPrefs.GetInt("soundOff") == 0)
            effectsSource.PlayOneShot(clip);
    }
}
