/*
 * Sums the completed levels of every basic and every premium pack and shows the total; the text
 * changes only when Refresh runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the levels completed in all packs.
/// </summary>
public class UIStarBar : MonoBehaviour
{
    public Text m_TextStars;

    public void Refresh()
    {
        int stars = 0;
        for (int i = 0; i < Singleton<GameConfig>.Instance.m_BasicPackages.Length; ++i)
        {
            // The first argument 0 picks the basic packs and 1 the premium ones.
            stars += Singleton<PlayerProfile>.Instance.GetCompletedLevels(0, i);
        }
        for (int i = 0; i < Singleton<GameConfig>.Instance.m_PremiumPackages.Length; ++i)
        {
            stars += Singleton<PlayerProfile>.Instance.GetCompletedLevels(1, i);
        }
        m_TextStars.text = stars.ToString();
    }
}
