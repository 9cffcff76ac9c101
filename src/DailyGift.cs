/*
 * Tracks a daily login reward: the day counter and last counted date persist in PlayerPrefs, while
 * the new-gift flag lives only in memory. OnUserLogged loads state and, on a later day or first
 * run, advances the counter and raises the flag; Showed clears it and adds the configured coins.
 */
using System;
using UnityEngine;

public class DailyGift

{

	private int m_DayCount;
	private DateTime m_LastDayCounted;
	private bool m_IsNewGift;

	public DailyGift()
	{
		
	}

    public void OnUserLogged()
    {
		LoadInfo();
        // On first launch LoadInfo leaves the count at 0, so day 1 is granted at once; a gap of
        // several days still adds only one.
        if ((DateTime.Today - m_LastDayCounted).Days >= 1 || m_DayCount == 0) {
            m_DayCount++;
            m_LastDayCounted = DateTime.Today;
            m_IsNewGift = true;

            SaveInfo();
        }
	}

    public void SaveInfo()
    {
        PlayerPrefs.SetInt("DailyGiftCurrentDay", m_DayCount);
        // Written with DateTime.ToString and read back with DateTime.Parse, both in the current
        // culture.
        PlayerPrefs.SetString("DailyGiftLastDay", m_LastDayCounted.ToString());
    }

    public void LoadInfo()
    {
        m_DayCount = PlayerPrefs.GetInt("DailyGiftCurrentDay", 0);
        string lastDay = PlayerPrefs.GetString("DailyGiftLastDay");
        if (string.IsNullOrEmpty(lastDay))
        {
            m_DayCount = 0;
            m_LastDayCounted = DateTime.Today;
            SaveInfo();
        }
        else {
            m_LastDayCounted = DateTime.Parse(lastDay);
		}
    }

	public bool HasNewGift()
	{
        return m_IsNewGift;
	}

	public int GetDayCount()
	{
		return m_DayCount;
	}

	public void Showed()
	{
		m_IsNewGift = false;
		AddGift();
	}

	private void AddGift()
	{
		PlayerProfile.Instance.AddCoins(Singleton<GameConfig>.Instance.m_DailyGiftCoins);
	}

}
