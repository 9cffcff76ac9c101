/*
 * Keeps every setting and count as a PlayerPrefs integer under a fixed key; the daily gift is the
 * only object it holds.
 */
using UnityEngine;

/// <summary>
/// The player's settings, progress and coins, all kept in PlayerPrefs. States are 0 (off) or 1 (on).
/// </summary>
public class PlayerProfile : Singleton<PlayerProfile>
{
    public DailyGift dailyGift = new DailyGift();

    private void Awake()
    {
        dailyGift.OnUserLogged();
    }

    /// <summary>
    /// The three switches read 1, on, until first set.
    /// </summary>
    public int GetSoundState() { return PlayerPrefs.GetInt("SoundState", 1); }
    public void SetSoundState(int state) { PlayerPrefs.SetInt("SoundState", state); }
    public int GetMusicState() { return PlayerPrefs.GetInt("MusicState", 1); }
    public void SetMusicState(int state) { PlayerPrefs.SetInt("MusicState", state); }
    public int GetNotiState() { return PlayerPrefs.GetInt("NotiState", 1); }
    public void SetNotiState(int state) { PlayerPrefs.SetInt("NotiState", state); }

    public int GetCompletedLevels(int group, int pack)
    {
        // Group 0 and pack 1 read CompletedLevels_0_1, which is 0 while unsaved; GameManager.Win
        // raises it by one only when the won level's index equals it.
        return PlayerPrefs.GetInt("CompletedLevels_" + group + "_" + pack, 0);
    }

    public void SetCompletedLevels(int group, int pack, int count)
    {
        PlayerPrefs.SetInt("CompletedLevels_" + group + "_" + pack, count);
    }

    public int GetLastGroupPlayed() { return PlayerPrefs.GetInt("LastGroupPlayed", 0); }
    public int GetLastPackagePlayed() { return PlayerPrefs.GetInt("LastPackagePlayed", 0); }

    public void SetLastPlayed(int group, int pack)
    {
        PlayerPrefs.SetInt("LastGroupPlayed", group);
        PlayerPrefs.SetInt("LastPackagePlayed", pack);
    }

    public bool IsPremiumPackUnlocked(int id) { return PlayerPrefs.GetInt("PremiumPackUnlocked_" + id, 0) == 1; }
    public void UnlockPremiumPack(int id) { PlayerPrefs.SetInt("PremiumPackUnlocked_" + id, 1); }

    /// <summary>
    /// Falls back to GameConfig's m_StartCoins until coins are first written: with it at 100 and
    /// nothing saved, AddCoins(100) stores 200, and a negative amount subtracts.
    /// </summary>
    public int GetCoins() { return PlayerPrefs.GetInt("Coins", Singleton<GameConfig>.Instance.m_StartCoins); }
    public void AddCoins(int coins) { PlayerPrefs.SetInt("Coins", GetCoins() + coins); }
}
