/*
 * Central switcher between screens, kept as a singleton that the panels call back into. Each
 * screen change runs FadeIn first: the mask shrinks and rotates, and only when that ends does the
 * callback swap which panels are active. The callback then calls FadeOut, which grows the mask
 * back after a short delay. SetBannerSize stores the banner height that every panel reads when
 * "BannerSizeUpdated" fires. This class also shows and hides an ad-loading overlay in response to
 * events, and Space toggles a coroutine that calls OnNextLevel again and again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    public UIMainMenu m_MainMenu;
    public UIPackageSelect m_PackageSelect;
    public UILevelSelect m_LevelSelect;
    public UIPanelResult m_LevelResult;
    public UIIngame m_Ingame;
    public UIPanelPause m_PauseMenu;
    public UIPanelPause m_SettingMenu;
    public UICoinBar m_CoinBar;
    public UIDailyReward m_DailyGift;
    public UIStarBar m_StarBar;
    public UIStore m_Store;
    public UIUnlock m_Unlock;
    public UIRate m_Rate;
    public GameObject m_Mask;
    public GameObject m_LoadingObject;
    /// <summary>
    /// Whether the Space-driven loop is running. It flips on each press.
    /// </summary>
    bool bAutoNext = false;
    /// <summary>
    /// Handle kept from StartCoroutine so the next Space press can stop that same loop.
    /// </summary>
    Coroutine m_LoopLevel;
    public RectTransform m_AnchorTop;
    public RectTransform m_AnchorMiddle;
    public RectTransform m_AnchorBottom;
    public float m_BannerHeight;
    public UIPopup m_ExitPopup;
    // Start is called before the first frame update
    void Start()
    {
        EventManager.StartListening("ShowAdLoading", ShowAdLoading);  
        EventManager.StartListening("HideAdLoading", HideAdLoading);  
    }

    // Update is called once per frame
    void Update()
    {
        // Space starts a loop of OnNextLevel every 0.2 seconds, and stops it when pressed again.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            bAutoNext = !bAutoNext;
            if(bAutoNext)
            {
                m_LoopLevel = StartCoroutine(coLoopLevel());
            }
            else
            {
                // Stops the loop through the handle saved when it started.
                StopCoroutine(m_LoopLevel);
            }
        }
    }
    /// <summary>
    /// Events
    /// </summary>
    public void OnPlay()
    {
        // Panel changes happen only inside the callback, after the mask has finished shrinking.
        FadeIn(()=>{
            m_MainMenu.gameObject.SetActive(false);
            m_PackageSelect.gameObject.SetActive(true);
            m_StarBar.gameObject.SetActive(true);
            m_StarBar.Refresh();
            m_CoinBar.gameObject.SetActive(true);
            m_CoinBar.Refresh();
            FadeOut(null);

        });
    }
    public void OnPackageComplete(bool isNew)
    {
        FadeIn(()=>{
            m_Ingame.gameObject.SetActive(false);
            m_LevelResult.gameObject.SetActive(false);
            // The finished level is released before the package list is refreshed and shown.
            GameManager.Instance.ReleaseLevel();
            m_PackageSelect.gameObject.SetActive(true);
            m_PackageSelect.Refresh();
            m_StarBar.gameObject.SetActive(true);
            m_StarBar.Refresh();
            if(isNew)
            {
                // Called after Refresh, so the cup animates on a card that already shows the new
                // progress.
                m_PackageSelect.ShowCup();
            }
            FadeOut(null);
        });
    }
    public void OnPackageSelect(int group, int id)
    {
        // Basic packs (group 0) always open. A premium pack must be unlocked in the profile, or
        // the unlock popup opens instead.
        if(group == 0 || PlayerProfile.Instance.IsPremiumPackUnlocked(id))
        {
            FadeIn(()=>{
                m_PackageSelect.gameObject.SetActive(false);
                // SetPackage runs before the panel is activated, so the panel first appears with
                // the chosen pack's data.
                m_LevelSelect.SetPackage(group,id);
                m_LevelSelect.gameObject.SetActive(true);
                m_StarBar.gameObject.SetActive(false);
                FadeOut(null);
            });
        }
        else
        {
            ShowUnlockPopup(id);
        }
    }
    public void OnBackLevelSelect()
    {
        FadeIn(()=>{
            m_LevelSelect.gameObject.SetActive(false);
            m_PackageSelect.gameObject.SetActive(true);
            m_StarBar.gameObject.SetActive(true);
            m_StarBar.Refresh();
            FadeOut(null);
        });
    }

    public void SetBannerSize(float bannerSize)
    {
        // The height is stored before the event fires, because every listener reads m_BannerHeight
        // when it recomputes its position.
        m_BannerHeight = bannerSize;
        m_AnchorBottom.anchoredPosition = new Vector2(0, Singleton<UIManager>.Instance.m_BannerHeight/ Screen.height * Singleton<UIManager>.Instance.gameObject.GetComponent<RectTransform>().sizeDelta.y + 10);
        EventManager.TriggerEvent("BannerSizeUpdated");
    }

    public void OnBackPackageSelect()
    {
        FadeIn(()=>{
            m_MainMenu.gameObject.SetActive(true);
            m_PackageSelect.gameObject.SetActive(false);
            m_StarBar.gameObject.SetActive(false);
            m_CoinBar.gameObject.SetActive(false);
            FadeOut(null);
        });
    }
    /// <summary>
    /// Called from the level screen with a zero-based level index, unlike the parameterless OnPlay
    /// used by the main menu.
    /// </summary>
    public void OnPlay(int group, int package, int id)
    {
        FadeIn(()=>{
            m_LevelSelect.gameObject.SetActive(false);
            m_Ingame.gameObject.SetActive(true);
            GameManager.Instance.PrepareToPlay();
            GameManager.Instance.LoadLevel(group, package, id);
            FadeOut(null);
        });
    }

    public void ShowResult()
    {
        m_LevelResult.Refresh();
        m_LevelResult.gameObject.SetActive(true);
    }

    public void OnNextLevel()
    {
        m_LevelResult.gameObject.SetActive(false);
        // The finished level is released first, then the next level is loaded. coLoopLevel repeats
        // this every 0.2 seconds.
        GameManager.Instance.ReleaseLevel();
        GameManager.Instance.LoadNextLevel();
    }

    public void OnIngamePause()
    {
        m_PauseMenu.SetAsPause();
        m_PauseMenu.gameObject.SetActive(true);
    }

    public void OnBackToLevelSelect()
    {
        FadeIn(()=>{
            m_PauseMenu.gameObject.SetActive(false);
            m_Ingame.gameObject.SetActive(false);
            m_LevelSelect.gameObject.SetActive(true);
            // The group and pack come from GameManager, so level select reopens on the pack that
            // was just played.
            m_LevelSelect.SetPackage(GameManager.Instance.m_Group, GameManager.Instance.m_Pack);
            GameManager.Instance.ClearToBack();
            FadeOut(null);
        });
    }

    public void ShowShop()
    {
        m_Store.gameObject.SetActive(true);
    }
    public void ShowUnlockPopup(int id)
    {
        m_Unlock.gameObject.SetActive(true);
        m_Unlock.SetPackID(id);
    }
    public void ShowSetting()
    {
        m_SettingMenu.SetAsSetting();
        m_SettingMenu.gameObject.SetActive(true);
    }
    IEnumerator coLoopLevel()
    {
        while(true)
        {
            OnNextLevel();

            yield return new WaitForSeconds(0.2f);
        }
    }
    void FadeIn(System.Action callback)
    {
        // The mask starts at scale 30 and shrinks to zero in 0.5 seconds. The callback runs only
        // when the shrink ends.
        m_Mask.transform.localScale = new Vector3(30,30,1);
        LeanTween.rotate(m_Mask, new Vector3(0,0,-90f), 0.5f)
                .setEase(LeanTweenType.easeOutSine);
        LeanTween.scale(m_Mask, Vector3.zero, 0.5f)
                .setEase(LeanTweenType.easeOutSine)
                .setOnComplete(callback);
        
    }
    void FadeOut(System.Action callback)
    {
        // The mask starts at zero and grows back to 30 after a 0.2-second delay, so it takes 0.7
        // seconds in all. The rotation also returns to 0.
        m_Mask.transform.localScale = new Vector3(0,0,1);
        LeanTween.rotate(m_Mask, new Vector3(0,0,0f), 0.5f)
                .setEase(LeanTweenType.easeOutSine).setDelay(0.2f);
        LeanTween.scale(m_Mask, new Vector3(30,30,1), 0.5f)
                .setEase(LeanTweenType.easeOutSine).setDelay(0.2f)
                .setOnComplete(callback);
    }

    public void ShowRatePopup()
    {
        m_Rate.gameObject.SetActive(true);
    }

    public void ShowAdLoading()
    {
        m_LoadingObject.gameObject.SetActive(true);
        // The overlay hides itself after 5 seconds even if no "HideAdLoading" event arrives. A
        // later hide just deactivates it again.
        StartCoroutine(DoAfterSeconds(5f, () =>
        {
            HideAdLoading();
        }   
        )); 
    }

    public void HideAdLoading()
    {
        m_LoadingObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits through the object that Yielders.Get returns for the given seconds, then runs the
    /// action.
    /// </summary>
    IEnumerator DoAfterSeconds(float secs, System.Action action)
    {
        yield return Yielders.Get(secs);
        action();
    }

    public void ShowDailyGift()
    {
        m_DailyGift.gameObject.SetActive(true);
    }

    public void OnExit()
    {
        Application.Quit();
    }
    public void ShowExitPopup()
    {
        m_ExitPopup.gameObject.SetActive(true);
    }

}
