using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects. Whether sound is on is a player setting; off
/// mutes both without stopping them.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
    private AudioSource _BGM;
    private AudioSource _Effect;
    private readonly Dictionary<SoundName, AudioClip> _Clips = new Dictionary<SoundName, AudioClip>();

    public static bool IsOpenSound
    {
        get { return LocalDataCtrl.Instance._GameSettings.GetBool(GameSettingType.OpenSound, true); }
        set
        {
            LocalDataCtrl.Instance._GameSettings.SetBool(GameSettingType.OpenSound, value);
            LocalDataCtrl.Instance.SaveSettings();
            Instance.ApplyMute();
        }
    }

    private void Awake()
    {
        _BGM = gameObject.AddComponent<AudioSource>();
        _BGM.loop = true;
        _Effect = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Applies the saved sound setting.
    /// </summary>
    public void Init()
    {
        ApplyMute();
    }

    private void ApplyMute()
    {
        _BGM.mute = !IsOpenSound;
        _Effect.mute = !IsOpenSound;
    }

    private AudioClip GetClip(SoundName name)
    {
        if (!_Clips.TryGetValue(name, out var clip))
        {
            clip = Resources.Load<AudioClip>("Sounds/" + name);
            _Clips[name] = clip;
        }
        return clip;
    }

    /// <summary>
    /// Loops the music, unless it is already playing.
    /// </summary>
    public void PlayBGM(SoundName name)
    {
        var clip = GetClip(name);
        if (_BGM.clip == clip && _BGM.isPlaying)
        {
            return;
        }
        _BGM.clip = clip;
        _BGM.Play();
    }

    public void StopBGM()
    {
        _BGM.Stop();
    }

    /// <summary>
    /// By default the effect replaces the one playing; with stopLast false it plays over it.
    /// </summary>
    public void PlayEffect(SoundName name, bool stopLast = true)
    {
        var clip = GetClip(name);
        if (stopLast)
        {
            _Effect.Stop();
            _Effect.clip = clip;
            _Effect.Play();
        }
        else
        {
            _Effect.PlayOneShot(clip);
        }
    }
}
