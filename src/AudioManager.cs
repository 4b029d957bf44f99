/*
 * Plays background music and one-shot sounds through two AudioSource objects, and caches each
 * loaded AudioClip by name in one dictionary that both share. Start creates the sources, which
 * survive scene loads, and then starts loading four fixed clips into the cache without playing
 * them. PlayAudioBG and PlaySound play a cached clip at once; otherwise they load it through VFS,
 * play it when the load answers, and cache it. AudioOn and AudioOff set both volumes, so they need
 * Start to have run first.
 */
using System.Collections.Generic;
using TinaX;
using TinaX.Components;
using TinaX.VFSKit;
using UnityEngine;

public class AudioManager : IAudioManager
{
    /// <summary>
    /// Keyed by the name passed in, not the VFS path; background and sound names share one key
    /// space, so a name cached by either method also serves the other.
    /// </summary>
    private Dictionary<string, AudioClip> _AudioDic = new Dictionary<string, AudioClip>();
    private AudioSource BGSource;
    private AudioSource SoundSource;

    private void OnStart()
    {
        if (BGSource == null)
        {
            BGSource = new GameObject("BGSource").AddComponent<AudioSource>();
            // Only the background source loops; SoundSource plays each clip once.
            BGSource.loop = true;
            GameObject.DontDestroyOnLoad(BGSource);
        }
        if (SoundSource == null)
        {
            SoundSource = new GameObject("SoundSource").AddComponent<AudioSource>();
            GameObject.DontDestroyOnLoad(SoundSource);
        }
    }

    public void Continue()
    {
        ContinueAudio(Constant.Audio.Audio_zhujue_matong);
        ContinueAudio(Constant.Audio.Audio_daojishi);
        ContinueAudio(Constant.Audio.Audio_daojishi2);
        ContinueAudio(Constant.Audio.Audio_boss_nalaiba);
    }

    public void End()
    {

    }

    public void Start()
    {
        OnStart();
        Continue();
    }

    public void Stop()
    {

    }

    public void AudioOn()
    {
        BGSource.volume = 1;
        SoundSource.volume = 1;
    }

    public void AudioOff()
    {
        BGSource.volume = 0;
        SoundSource.volume = 0;
    }

    public void PlayAudioBG(string AudioName)
    {
        if (_AudioDic.TryGetValue(AudioName,out AudioClip AudioClip))
        {
            BGSource.clip = AudioClip;
            BGSource.Play();
            return;
        }
        // On a cache miss the clip plays once the load finishes; two misses for the same name
        // before either completes both store the clip under the same key.
        VFS.I.LoadAsync<AudioClip>(Constant.Path.GetAudioClip(AudioName), (obj, err) =>
        {
            BGSource.clip = obj;
            BGSource.Play();
            _AudioDic[AudioName] = obj;
        });
    }

    public void PlaySound(string SoundName)
    {
        if (_AudioDic.TryGetValue(SoundName, out AudioClip AudioClip))
        {
            SoundSource.clip = AudioClip;
            SoundSource.Play();
            return;
        }
        VFS.I.LoadAsync<AudioClip>(Constant.Path.GetAudioClip(SoundName), (obj, err) =>
        {
            SoundSource.clip = obj;
            SoundSource.Play();
            _AudioDic[SoundName] = obj;
        });
    }

    /// <summary>
    /// Warms the cache without playing; a name already cached is stored again.
    /// </summary>
    void ContinueAudio(string SoundName)
    {
        VFS.I.LoadAsync<AudioClip>(Constant.Path.GetAudioClip(SoundName), (obj, err) =>
        {
            _AudioDic[SoundName] = obj;
        });
    }
}
