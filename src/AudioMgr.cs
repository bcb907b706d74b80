/*
 * Plays background music and sound effects and keeps their volumes in step with two optional UI
 * sliders. Start wires everything: effect requests pass through a subject that drops repeats
 * within 16 ms, the game-start event restarts track 0, dragging a slider changes volume live, and
 * releasing it saves the setting through SaveMgr. After loadVolumeSetting, setSliders copies
 * bgmVol and sfxVol into the sliders. A music change fades the current track out over fadeTime
 * before swapping clips, and each effect plays on the first idle source in soundASs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AudioMgr : SingletonMonoBehaviour<AudioMgr>
{
    [Header("Audio Clips")]
    [SerializeField] private AudioClip[] bgms;
    /// <summary>
    /// Indexed by the integer value of SfxType, so the array order must match the enum.
    /// </summary>
    [EnumLabel(typeof(SfxType))]
    [SerializeField] private AudioClip[] sounds;

    [Header("Audio Sources")]
    [SerializeField] private AudioSource bgmAS;
    [SerializeField] public int crntBgm;
    [SerializeField] public int crntSound;
    /// <summary>
    /// Pool of effect sources; an effect is dropped when every source is busy.
    /// </summary>
    [SerializeField] private List<AudioSource> soundASs = new List<AudioSource>();

    [Range(0.0f, 1.0f)] public float bgmVol = 0.5f;
    [Range(0.0f, 1.0f)] public float sfxVol = 0.5f;
    [SerializeField, Range(0.0f, 1.0f)] private float fadeTime = 0.4f;

    public Slider bgmSlider;
    public Slider sfxSlider;
    
    Subject<int> sfxSbj = new Subject<int>();
    void Start()
    {
        // ThrottleFirst lets the first request through and ignores others for 16 ms, e.g. requests
        // at 0, 5 and 20 ms play the first and third.
        sfxSbj.ThrottleFirst(TimeSpan.FromMilliseconds(16)).Subscribe(x =>
        {
            playSfx(x);
        });
        
        SingletonMonoBehaviour<GameMgr>.Instance.OnGameStarted.Subscribe(_ =>
        {
            playBGM(0, true);
        });

        if (bgmSlider != null)
        {
            bgmSlider.OnValueChangedAsObservable().Subscribe(x =>
            {
                changeBgmVol(x);
            });
            bgmSlider.OnPointerUpAsObservable().Subscribe(x =>
            {
                saveBgmVol();
            });
        }
        
        if (sfxSlider != null)
        {
            sfxSlider.OnValueChangedAsObservable().Subscribe(x =>
            {
                changeSfxVol(x);
            });
            sfxSlider.OnPointerUpAsObservable().Subscribe(x =>
            {
                saveSfxVol();
            });
        }
        // The slider subscriptions above are already live, so when setSliders changes a slider
        // value it also runs changeBgmVol or changeSfxVol.
        SingletonMonoBehaviour<SaveMgr>.Instance.loadVolumeSetting();
        setSliders();
    }

    public void playBGM(int bgmID, bool force = false)
    {
        Debug.Log("playBGM");
        // Asking for the current track returns early unless force is set; the game-start handler
        // forces track 0 to restart.
        if (crntBgm == bgmID && !force) { return; }
        crntBgm = bgmID;
        if (bgms.Length <= bgmID) { Debug.Log("wrong bgmID"); return; }

        // Fades out over fadeTime, then swaps the clip and sets the volume straight back to bgmVol
        // with no fade in.
        bgmAS.DOFade(0, fadeTime).OnComplete(()=>
        {
            bgmAS.clip   = bgms[bgmID];
            bgmAS.volume = bgmVol;
            bgmAS.Play();
        });
    }
    
    public void stopBGM()
    {
        bgmAS.DOFade(0, fadeTime).OnComplete(() =>
        {
            // Volume is restored after stopping so the next Play starts at the chosen level.
            bgmAS.volume = bgmVol;
            bgmAS.Stop();
        });
    }

    public void requestSfx(int sfxIndex, bool withThrottle = true)
    {
        // Throttled requests go through sfxSbj and may be dropped; false plays right away.
        if (withThrottle)
        {
            sfxSbj.OnNext(sfxIndex);

        }
        else
        {
            playSfx(sfxIndex);
        }
    }
    public void requestSfx(SfxType sfxType, bool withThrottle = true)
    {
        requestSfx((int )sfxType, withThrottle);
    }
    private void playSfx(int soundIndex)
    {
        // Indices outside the sounds array are logged and ignored.
        if (soundIndex < 0 || sounds.Length <= soundIndex)
        {
            Debug.Log("wrong index:" + soundIndex);
            return;
        }

        foreach (AudioSource asx in soundASs)
        {
            if (!asx.isPlaying)
            {
                // PlayOneShot uses this source's volume, which changeSfxVol keeps at sfxVol.
                asx.PlayOneShot(sounds[soundIndex]);
                return;
            }
        }
    }
    
    public void changeBgmVol(float vol)
    {
        bgmVol           = vol;
        bgmAS.volume     = bgmVol;
    }
    
    public void changeSfxVol(float vol)
    {
        sfxVol    = vol;
        foreach (var sAS in soundASs)
        {
            sAS.volume       = sfxVol;
        }
    }

    public void saveBgmVol()
    {
        SingletonMonoBehaviour<SaveMgr>.Instance.saveVolumeSetting();
    }
    public void saveSfxVol()
    {
        SingletonMonoBehaviour<SaveMgr>.Instance.saveVolumeSetting();
        // Plays effect 0 at the new level when the slider is released.
        requestSfx(0);
    }

    public void setSliders()
    {
        if (sfxSlider != null)
        {
            sfxSlider.value = sfxVol;
        }
        if (bgmSlider != null)
        {
            bgmSlider.value = bgmVol;
        }
    }
}
