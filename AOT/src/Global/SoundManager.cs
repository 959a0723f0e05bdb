/*
 * Adds two AudioSources at Awake and survives scene loads: a looping one for music and one for
 * one-shot number clips. The music and effects switches are read from and written straight to
 * PlayerPrefs each time, so they need no load step; music starts with the menu track at Start.
 */
using UnityEngine;

/// <summary>
/// Menu and in-game music on one source, countdown numbers on another. Both switches are saved.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    [SerializeField]
    private AudioClip m_musicMenu;
    [SerializeField]
    private AudioClip m_musicIngame;
    // Index n holds the clip spoken for the number n.
    [SerializeField]
    private AudioClip[] m_numbers = new AudioClip[0];

    private AudioSource m_musicSource;
    private AudioSource m_sfxSource;

    public bool isSfxActive
    {
        // A missing key reads as 1, so both switches are on at first start.
        get { return PlayerPrefs.GetInt("sfx_active", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("sfx_active", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool isMusicActive
    {
        get { return PlayerPrefs.GetInt("music_active", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("music_active", value ? 1 : 0);
            PlayerPrefs.Save();
            // Muting rather than stopping keeps the track position; m_musicSource exists only
            // after Awake.
            m_musicSource.mute = !value;
        }
    }

    #region Unity Methods

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        m_musicSource = gameObject.AddComponent<AudioSource>();
        m_musicSource.loop = true;
        m_musicSource.mute = !isMusicActive;
        m_sfxSource = gameObject.AddComponent<AudioSource>();
    }

    void Start()
    {
        PlayMusicMenu();
    }

    #endregion

    #region Music

    public void PlayMusicMenu()
    {
        PlayMusic(m_musicMenu);
    }

    public void PlayMusicIngame()
    {
        PlayMusic(m_musicIngame);
    }

    public void PauseMusic()
    {
        m_musicSource.Pause();
    }

    public void ContinueMusic()
    {
        m_musicSource.UnPause();
    }

    private void PlayMusic(AudioClip clip)
    {
        m_musicSource.clip = clip;
        m_musicSource.Play();
    }

    #endregion

    public void PlayNumber(int number)
    {
        // Out-of-range or empty slots play nothing; example: with six clips (0 to 5),
        // PlayNumber(6) is silent.
        if (isSfxActive && number >= 0 && number < m_numbers.Length && m_numbers[number] != null)
        {
            m_sfxSource.PlayOneShot(m_numbers[number]);
        }
    }
}
