/*
 * Checks the audio, coroutine and SDK services after Game.Boot. Clips come from the asset table,
 * and EngineLoop advances frames and time so delayed and repeating actions can be counted.
 */
using TinaX.VFSKit.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void AudioLoopsMusicCachesSoundsAndMutesByVolume()
    {
        Game.Boot();
        Game.Until(() => Game.Logged("UIKit: open ui_Load"));
        var audio = (AudioManager)Game.Service<IAudioManager>();
        AudioSource music = GameObject.Find("BGSource").GetComponent<AudioSource>();
        AudioSource sounds = GameObject.Find("SoundSource").GetComponent<AudioSource>();
        AudioClip bgm = AudioClip.Create("bgm2", 44100, 1, 44100, false);
        AudioClip win = AudioClip.Create("win", 44100, 1, 44100, false);
        AssetTable.Put(Constant.Path.GetAudioClip("bgm2"), bgm);
        AssetTable.Put(Constant.Path.GetAudioClip("win"), win);

        audio.PlayAudioBG("bgm2");
        audio.PlaySound("win");
        EngineLoop.Step();
        Assert.Same(bgm, music.clip);
        Assert.True(music.loop && music.isPlaying);
        Assert.Same(win, sounds.clip);

        // The table now holds a different clip, yet PlaySound still plays the first one, so clips
        // are cached by name.
        AssetTable.Put(Constant.Path.GetAudioClip("win"), AudioClip.Create("other", 1, 1, 1, false));
        sounds.clip = null;
        audio.PlaySound("win");
        Assert.Same(win, sounds.clip);

        // Muting only zeroes the volumes; the music clip stays assigned.
        audio.AudioOff();
        Assert.Equal(0, music.volume);
        Assert.Equal(0, sounds.volume);
        audio.AudioOn();
        Assert.Equal(1, music.volume);
        Assert.Equal(1, sounds.volume);
        Assert.Same(bgm, music.clip);
    }

    [Fact]
    public void CoroutinesWaitFramesAndTimeRepeatAndStop()
    {
        Game.Boot();
        EngineLoop.Step();
        var co = Game.Service<ICoroutineManager>();
        int frames = 0, timed = 0, repeats = 0, each2 = 0, stopped = 0, each = 0;
        co.WaitFrameDoAction(() => frames++, 3);
        co.WaitTimeDoAction(() => timed++, 1f);
        Coroutine repeat = co.WaitTimeRunAction(() => repeats++, 0.5f, 1f);
        co.WaitFrameRunAction(() => each2++, 0, 2);
        // A repeat rate of zero or less repeats every frame.
        co.WaitFrameRunAction(() => each++, 0, 0);
        Coroutine never = co.WaitTimeDoAction(() => stopped++, 0.2f);
        co.StopDoAction(never);

        // The frame action waits three frames: two frames give nothing and the third runs it.
        EngineLoop.Run(2f / 60f);
        Assert.Equal(0, frames);
        EngineLoop.Step();
        Assert.Equal(1, frames);
        // Elapsed time reaches about 0.85 and then 1.05 seconds, crossing the one second delay
        // only on the second run.
        EngineLoop.Run(0.8f);
        Assert.Equal(0, timed);
        EngineLoop.Run(0.2f);
        Assert.Equal(1, timed);
        // By about 2.6 seconds the repeat has run at about 0.5, 1.5 and 2.5 seconds, for 3.
        EngineLoop.Run(1.55f);
        Assert.Equal(3, repeats);
        Assert.Equal(0, stopped);

        co.StopDoAction(repeat);
        EngineLoop.Run(1f);
        Assert.Equal(3, repeats);
        int before = each2;
        Assert.True(before > 50);
        // The every-frame action runs about twice as often as the every-second-frame one.
        Assert.InRange(each, 2 * before - 2, 2 * before + 2);
        co.StopAll();
        EngineLoop.Run(0.5f);
        Assert.Equal(before, each2);
    }

    [Fact]
    public void SdkOnlyLogsOffAndroidAndTheAdsManagerOutlivesSceneLoads()
    {
        Game.Boot();
        // Only the show-ad call is expected to log here; the lines for the other two calls must be
        // absent.
        SDK.OnShowAd(2, 1);
        SDK.BtnSwitch(0);
        SDK.QuiteGame();
        Assert.True(Game.Logged("callAndroid----------showAd 2"));
        Assert.False(Game.Logged("callAndroid--------显示视频"));
        Assert.False(Game.Logged("callAndroid--------显示隐私协议"));

        // Loading App.Map must not destroy the AdsManager object.
        Game.Until(() => SceneManager.GetActiveScene().name == "App.Map");
        Assert.NotNull(GameObject.Find("AdsManager"));
    }
}
