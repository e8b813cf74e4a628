using System.Collections.Generic;
using SelbeRix.Ads.CP;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects (clips in Resources/Audio). Sound effects
/// follow the sound setting, PlayerPrefs "SoundEnable", switched through OpenSound and Mute; the
/// music is started and stopped with the music setting.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    private const string SoundFolder = "Audio/";

    private readonly Dictionary<string, AudioSource> soundSources = new Dictionary<string, AudioSource>();
    private AudioSource musicSource;
    private string musicPath;
    private bool isSoundOn;

    private void Awake()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        isSoundOn = PlayerPrefs.GetInt("SoundEnable", 1) == 1;
    }

    /// <summary>
    /// Plays the sound effect of that name; a sound played again restarts.
    /// </summary>
    public void PlayAudio(string name)
    {
        if (!isSoundOn)
        {
            return;
        }
        AudioSource source;
        if (!soundSources.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(SoundFolder + name);
            soundSources.Add(name, source);
        }
        source.Play();
    }

    /// <summary>
    /// Loops the music at that Resources path; the music already playing goes on.
    /// </summary>
    public void PlayBgMusic(string path)
    {
        if (musicPath == path)
        {
            return;
        }
        musicPath = path;
        musicSource.clip = Resources.Load<AudioClip>(path);
        musicSource.Play();
    }

    public void StopBgMusic()
    {
        musicPath = null;
        musicSource.Stop();
    }

    /// <summary>
    /// Sound effects off; those playing stop.
    /// </summary>
    public void Mute()
    {
        isSoundOn = false;
        foreach (AudioSource source in soundSources.Values)
        {
            source.Stop();
        }
    }

    public void OpenSound()
    {
        isSoundOn = true;
    }
}
