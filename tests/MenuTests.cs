/*
 * Drives the menus with Run commands: opening each panel from the main menu, the exit popup and
 * quitting, pack and level select as built from PlayerPrefs lines, buying a pack with coins,
 * settings, the daily gift, the ad loading panel and the banner offsets. State carries from one
 * Start to the next only through the prefs file, so tests that check persistence restart from
 * Prefs split into lines.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void MainMenuOpensEachPanelAndTheExitPopupQuits()
    {
        Start();
        Run("click Setting");
        Assert.Contains("[SettingMenu] SETTING", Host.Screen());
        // Each panel is closed before the next opens, and SettingMenu must be gone once Rate
        // shows.
        Run("click Close", "click Rate");
        Assert.False(Shown("SettingMenu"));
        Assert.Contains("[Rate] RATE US", Host.Screen());
        Run("click Close", "click Shop");
        Assert.Contains("[Store] STORE", Host.Screen());
        // Escape on the main menu opens ExitPopup, and No dismisses it without quitting.
        Run("click Close", "key Escape", "click No");
        Assert.False(Shown("ExitPopup"));
        Assert.False(Engine.QuitCalled);
        Run("key Escape", "click Yes");
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void PackSelectShowsEachPackAndScrollsToTheLastPlayed()
    {
        // Pack 0 has three completed levels and pack 1 has one, so the star bar expects 3 + 1 = 4;
        // LastPackagePlayed=1 decides the scroll offset checked below.
        Start("CompletedLevels_0_0=3", "CompletedLevels_0_1=1", "LastGroupPlayed=0", "LastPackagePlayed=1");
        Run("click Play");
        string screen = Host.Screen();
        Assert.Contains("ImageFrame[Beginner, First shapes, 3/3, completed, cup] [Explorer, Around the corners, 1/2]", screen);
        Assert.Contains("[Master, For the sharp eye, 200, locked]", screen);
        Assert.Contains("[StarBar] 4", screen);
        Assert.Equal(285, UIManager.Instance.m_PackageSelect.m_SubContent[0].anchoredPosition.y);
        Run("click Back");
        Assert.True(Shown("MainMenu"));
        // Escape on pack select goes back to the main menu, just as Back does.
        Run("click Play", "key Escape");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void LevelSelectMarksDoneOpenAndLockedLevels()
    {
        // With one completed level, level 1 is done, level 2 is open and level 3 is locked.
        Start("CompletedLevels_0_0=1");
        Run("click Play", "click ImageFrame 0");
        Assert.Contains("[LevelSelect] Beginner", Host.Screen());
        Assert.Contains("LevelButton[1, done] [2] [3, locked]", Host.Screen());
        Assert.Equal(0, UIManager.Instance.m_LevelSelect.m_Content.anchoredPosition.x);
        // LevelButton indices start at zero, so index 2 is the locked third level, and clicking it
        // must not start play.
        Run("click LevelButton 2");
        Assert.False(Shown("Ingame"));
        Run("click Back");
        Assert.True(Shown("PackageSelect"));
        // Escape on level select returns to pack select.
        Run("click ImageFrame 1", "key Escape");
        Assert.True(Shown("PackageSelect"));
    }

    [Fact]
    public void UnlockSpendsCoinsOnlyWhenThereAreEnough()
    {
        // 150 coins is below the price of 200, so Unlock must leave the panel open, the stored
        // coins unchanged and the pack locked.
        Start("Coins=150");
        Run("click Play", "click ImageFrame 2");
        Assert.Contains("[Unlock] UNLOCK PACK | Master | 200", Host.Screen());
        Run("click Unlock");
        Assert.True(Shown("Unlock"));
        Assert.Contains("Coins=150", Prefs);
        Assert.False(PlayerProfile.Instance.IsPremiumPackUnlocked(0));

        // With 250 coins the purchase goes through: 250 - 200 = 50. The pack then shows progress
        // instead of a lock and opens level select.
        Start("Coins=250");
        Run("click Play", "click ImageFrame 2", "click Unlock");
        Assert.False(Shown("Unlock"));
        Assert.Contains("[CoinBar] 50", Host.Screen());
        Assert.Contains("[Master, For the sharp eye, 200, 0/2]", Host.Screen());
        Run("click ImageFrame 2");
        Assert.Contains("[LevelSelect] Master", Host.Screen());
    }

    [Fact]
    public void SettingsFlipAndAreKeptAcrossRuns()
    {
        Start();
        Assert.True(SoundManager.Instance.m_Music.isPlaying);
        Run("click Setting", "click Sound", "click Music", "click Noti");
        UIPanelPause settings = UIManager.Instance.m_SettingMenu;
        // Carriage returns are removed so the expected newline matches whatever line endings the
        // screen uses.
        Assert.Contains("[SettingMenu] SETTING\n    Music[Music Off] Sound[Sound Off] Noti[Noti Off]", Host.Screen().Replace("\r", ""));
        Assert.Equal("sound off", settings.m_ButtonSound.sprite.name);
        Assert.False(SoundManager.Instance.m_Music.isPlaying);
        // The console is cleared so that only what Close writes is checked; with sound off, the
        // click must log nothing.
        m_Console.GetStringBuilder().Clear();
        Run("click Close");
        Assert.DoesNotContain("button click", m_Console.ToString());

        // Restarting from the prefs the first run wrote shows that the off settings survive,
        // including the music staying stopped.
        Start(Prefs.Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Assert.False(SoundManager.Instance.m_Music.isPlaying);
        Run("click Setting", "click Music");
        Assert.Contains("Music[Music On] Sound[Sound Off]", Host.Screen());
        Assert.True(SoundManager.Instance.m_Music.isPlaying);
    }

    [Fact]
    public void DailyGiftComesOnceADay()
    {
        // A first run shows no gift popup but records day 1, and the player starts with 100 coins.
        Start();
        Assert.False(Shown("DailyGift"));
        Assert.Contains("DailyGiftCurrentDay=1", Prefs);
        Assert.Equal(100, PlayerProfile.Instance.GetCoins());

        // A last gift day three days back brings up the popup, adds coins up to 200 and moves the
        // day counter to 2.
        Start("DailyGiftCurrentDay=1", "DailyGiftLastDay=" + DateTime.Today.AddDays(-3));
        Assert.True(Shown("DailyGift"));
        Assert.Equal(200, PlayerProfile.Instance.GetCoins());
        Assert.Contains("DailyGiftCurrentDay=2", Prefs);

        // Restarting on the same day with those prefs must not show the gift again or change the
        // coins.
        Start(Prefs.Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Assert.False(Shown("DailyGift"));
        Assert.Equal(200, PlayerProfile.Instance.GetCoins());
    }

    [Fact]
    public void AdLoadingAndBannerSizeMoveTheirPanels()
    {
        Start();
        // Hide closes the loading panel at once; left alone, the panel closes by itself between
        // 4.9 and 5.1 seconds.
        EventManager.TriggerEvent("ShowAdLoading");
        Assert.True(Shown("Loading"));
        EventManager.TriggerEvent("HideAdLoading");
        Assert.False(Shown("Loading"));
        EventManager.TriggerEvent("ShowAdLoading");
        Host.Wait(4.9f);
        Assert.True(Shown("Loading"));
        Host.Wait(0.2f);
        Assert.False(Shown("Loading"));

        Run("click Play", "click ImageFrame 0");
        // A banner size of 150 must move the bottom anchor, the main menu bottom bar, pack select
        // and level select to the same y of 160.
        UIManager.Instance.SetBannerSize(150);
        Assert.Equal(160, UIManager.Instance.m_AnchorBottom.anchoredPosition.y);
        Assert.Equal(160, UIManager.Instance.m_MainMenu.m_BottomBar.anchoredPosition.y);
        Assert.Equal(160, UIManager.Instance.m_PackageSelect.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal(160, UIManager.Instance.m_LevelSelect.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
