/*
 * Main menu: every button forwards to UIManager and then plays a click. On Start it may open the
 * daily gift, Escape opens the exit popup, and the "BannerSizeUpdated" event raises the bottom bar
 * above the banner.
 */
using UnityEngine;

public class UIMainMenu : MonoBehaviour
{
    public RectTransform m_BottomBar;
    private void Awake()
    {
        EventManager.StartListening("BannerSizeUpdated", OnBannerSizeUpdated);
    }
    void Start()
    {
        // The gift opens only when the profile exists, a new gift is pending and the day count is
        // above 1. It is then reported as shown to the profile.
        if(PlayerProfile.Instance && PlayerProfile.Instance.dailyGift.HasNewGift() && PlayerProfile.Instance.dailyGift.GetDayCount() > 1)
        {
            UIManager.Instance.ShowDailyGift();
            PlayerProfile.Instance.dailyGift.Showed();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.Instance.ShowExitPopup();
        }
    }
    public void OnPlay()
    {
        UIManager.Instance.OnPlay();
        SoundManager.Instance.PlayButtonClick();
    }
    public void OnSetting()
    {
        UIManager.Instance.ShowSetting();
        SoundManager.Instance.PlayButtonClick();
    }
    public void OnRate()
    {
        UIManager.Instance.ShowRatePopup();
        SoundManager.Instance.PlayButtonClick();
    }
    public void OnShop()
    {
        UIManager.Instance.ShowShop();
        SoundManager.Instance.PlayButtonClick();
    }
    public void OnBannerSizeUpdated()
    {
        // Uses the same banner-to-canvas conversion as the other panels, plus 10.
        m_BottomBar.anchoredPosition = new Vector2(0, Singleton<UIManager>.Instance.m_BannerHeight/ Screen.height * Singleton<UIManager>.Instance.gameObject.GetComponent<RectTransform>().sizeDelta.y + 10);
    }
}
