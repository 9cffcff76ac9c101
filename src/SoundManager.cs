using UnityEngine;

/// <summary>
/// Plays the button click while sound is on, and the music while music is on.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource m_Music;
    public AudioSource m_Sound;
    public AudioClip m_ButtonClick;

    void Start()
    {
        EventManager.StartListening("MusicChange", OnMusicChange);
        OnMusicChange();
    }

    public void OnMusicChange()
    {
        if (Singleton<PlayerProfile>.Instance.GetMusicState() == 1)
        {
            if (!m_Music.isPlaying)
            {
                m_Music.Play();
            }
        }
        else
        {
            m_Music.Stop();
        }
    }

    public void PlayButtonClick()
    {
        if (Singleton<PlayerProfile>.Instance.GetSoundState() == 1)
        {
            m_Sound.PlayOneShot(m_ButtonClick);
        }
    }
}
