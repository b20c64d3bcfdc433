using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music, the effects and the ambient loops through AudioSources on its own object, each
/// clip loaded by its Resources path. Volumes start from the "SFX" and "BGM" PlayerPrefs (0.5).
/// </summary>
public class SoundManager : DontDestroySingleton<SoundManager>
{
    public AudioClip m_MainTitleBGM;
    public AudioClip m_ShopBGM;
    public AudioClip m_ContinueBGM;

    private const int m_FadeFrames = 20;

    private AudioSource m_BGMSource;
    private float m_BGMScale = 1f;      // the volume PlayBGM was given, under fVolumeBGM
    private bool m_IsBGMPaused;
    private float m_VolumeBGM;
    private float m_MonsterVol;
    private AudioSource m_MonsterSource;
    private Dictionary<string, AudioSource> m_EffectSources = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> m_AMBSources = new Dictionary<string, AudioSource>();

    public float fVolumeSFX { get; set; }

    public float fVolumeBGM
    {
        get { return m_VolumeBGM; }
        set
        {
            m_VolumeBGM = value;
            m_BGMSource.volume = value * m_BGMScale;
        }
    }

    /// <summary>
    /// Volume of the ambient loop started as the monster's, under fVolumeSFX.
    /// </summary>
    public float MonsterVol
    {
        get { return m_MonsterVol; }
        set
        {
            m_MonsterVol = value;
            if (m_MonsterSource != null)
                m_MonsterSource.volume = value * fVolumeSFX;
        }
    }

    private void Awake()
    {
        m_BGMSource = gameObject.AddComponent<AudioSource>();
        m_BGMSource.loop = true;

        m_MainTitleBGM = Resources.Load<AudioClip>("Sound/BGM/Main/MainTitle");
        m_ShopBGM = Resources.Load<AudioClip>("Sound/BGM/Main/Shop");
        m_ContinueBGM = Resources.Load<AudioClip>("Sound/BGM/InGame/Continue");

        fVolumeSFX = PlayerPrefs.GetFloat("SFX", 0.5f);
        fVolumeBGM = PlayerPrefs.GetFloat("BGM", 0.5f);
    }

    public void PlayBGM(AudioClip clip, float volume = 1f)
    {
        m_BGMScale = volume;
        m_BGMSource.clip = clip;
        m_BGMSource.volume = m_VolumeBGM * volume;
        m_BGMSource.Play();
        m_IsBGMPaused = false;
    }

    public void StopBGM()
    {
        m_BGMSource.Stop();
        m_IsBGMPaused = false;
    }

    /// <summary>
    /// Fades the music out over a few frames, pauses it and then calls back.
    /// </summary>
    public void PauseBGM(Action onComplete = null)
    {
        StartCoroutine(CoPauseBGM(onComplete));
    }

    private IEnumerator CoPauseBGM(Action onComplete)
    {
        float volume = m_BGMSource.volume;
        for (int i = m_FadeFrames - 1; i >= 0; i--)
        {
            m_BGMSource.volume = volume * i / m_FadeFrames;
            yield return null;
        }
        m_BGMSource.Pause();
        m_IsBGMPaused = true;

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// A new clip starts from its beginning when the music resumes.
    /// </summary>
    public void SetBGMSource(AudioClip clip)
    {
        m_BGMSource.clip = clip;
        m_IsBGMPaused = false;
    }

    public void ResumeBGM()
    {
        m_BGMSource.volume = m_VolumeBGM * m_BGMScale;
        if (m_IsBGMPaused)
            m_BGMSource.UnPause();
        else
            m_BGMSource.Play();
        m_IsBGMPaused = false;
    }

    public void PlayEffect(string path, float volume = 1f, float pitch = 1f)
    {
        AudioSource source = GetSource(m_EffectSources, path);
        source.loop = false;
        source.volume = fVolumeSFX * volume;
        source.pitch = pitch;
        source.Play();
    }

    /// <summary>
    /// Starts an ambient sound; the monster's one is then driven by MonsterVol.
    /// </summary>
    public void PlayAMB(string path, bool loop, float volume, float pitch, bool isMonster)
    {
        AudioSource source = GetSource(m_AMBSources, path);
        source.loop = loop;
        source.volume = fVolumeSFX * volume;
        source.pitch = pitch;
        source.Play();

        if (isMonster)
        {
            m_MonsterSource = source;
            m_MonsterVol = volume;
        }
    }

    public void StopAMB(string path)
    {
        AudioSource source;
        if (m_AMBSources.TryGetValue(path, out source))
            source.Stop();
    }

    /// <summary>
    /// Drops the effect and ambient sources of the scene that was left; the music stays.
    /// </summary>
    public void Release()
    {
        foreach (AudioSource source in m_EffectSources.Values)
            Destroy(source);
        foreach (AudioSource source in m_AMBSources.Values)
            Destroy(source);
        m_EffectSources.Clear();
        m_AMBSources.Clear();
        m_MonsterSource = null;
    }

    private AudioSource GetSource(Dictionary<string, AudioSource> sources, string path)
    {
        AudioSource source;
        if (!sources.TryGetValue(path, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(path);
            sources.Add(path, source);
        }
        return source;
    }
}
