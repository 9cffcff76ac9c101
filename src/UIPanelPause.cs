/*
 * One panel serves as both the pause menu and the settings menu, and SetAsPause and SetAsSetting
 * only change its title. Each toggle flips a 0/1 state for sound, music or notifications in
 * PlayerProfile, then RefreshButtonState redraws all three labels and sprites from the profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPause : MonoBehaviour
{
    public Image m_ButtonMusic;
    public Image m_ButtonSound;
    public Image m_ButtonNoti;
    public Text m_TextMusic;
    public Text m_TextSound;
    public Text m_TextNoti;
    public Sprite [] m_SoundSprite;
    public Sprite [] m_MusicSprite;
    public Sprite [] m_NotiSprite;
    public Text m_TextTitle;
    // Start is called before the first frame update
    void Start()
    {
        // Start draws the states once. After that, each toggle redraws them after it writes its
        // change.
        RefreshButtonState();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Leaves the level through UIManager, which hides this panel and the game screen behind the
    /// fade.
    /// </summary>
    public void OnBackToLevel()
    {
        SoundManager.Instance.PlayButtonClick();
        Singleton<UIManager>.Instance.OnBackToLevelSelect();
    }
    public void OnSound()
    {
        SoundManager.Instance.PlayButtonClick();
        int soundState = Singleton<PlayerProfile>.Instance.GetSoundState();
        // 1 - state flips between 0 and 1, so 1 becomes 0 and 0 becomes 1.
        soundState = 1 - soundState;
        Singleton<PlayerProfile>.Instance.SetSoundState(soundState);
        RefreshButtonState();
    }
    public void OnMusic()
    {
        SoundManager.Instance.PlayButtonClick();
        int musicState = Singleton<PlayerProfile>.Instance.GetMusicState();
        musicState = 1 - musicState;
        Singleton<PlayerProfile>.Instance.SetMusicState(musicState);
        RefreshButtonState();
        // Only the music toggle raises an event, which tells listeners that the music setting
        // changed.
        EventManager.TriggerEvent("MusicChange");
    }
    void RefreshButtonState()
    {
        int soundState = Singleton<PlayerProfile>.Instance.GetSoundState();
        int musicState = Singleton<PlayerProfile>.Instance.GetMusicState();
        int notiState = Singleton<PlayerProfile>.Instance.GetNotiState();
        m_TextMusic.text = musicState == 1 ? "Music On" : "Music Off";
        m_TextSound.text = soundState == 1 ? "Sound On" : "Sound Off";   
        m_TextNoti.text = notiState == 1 ? "Noti On" : "Noti Off";
        // Each state serves as an array index, so every sprite array needs entries at 0 and at 1.
        m_ButtonMusic.sprite = m_MusicSprite[musicState];    
        m_ButtonSound.sprite = m_SoundSprite[soundState];
        m_ButtonNoti.sprite = m_NotiSprite[notiState];
    }

    public void OnNoti()
    {
        SoundManager.Instance.PlayButtonClick();
        int notiState = Singleton<PlayerProfile>.Instance.GetNotiState();
        notiState = 1 - notiState;
        Singleton<PlayerProfile>.Instance.SetNotiState(notiState);
        RefreshButtonState();
    }
    /// <summary>
    /// Only plays the click and does not hide the panel itself.
    /// </summary>
    public void OnClose()
    {
        SoundManager.Instance.PlayButtonClick();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void SetAsSetting()
    {
        m_TextTitle.text = "SETTING";
    }
    public void SetAsPause()
    {
        m_TextTitle.text = "PAUSED";
    }
}
