using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a locked premium pack for its price in coins.
/// </summary>
public class UIUnlock : MonoBehaviour
{
    public Text m_TextName;
    public Text m_TextPrice;
    int m_PackID;

    public void SetPackID(int id)
    {
        m_PackID = id;
        m_TextName.text = Singleton<GameConfig>.Instance.m_PremiumPackages[id].name;
        m_TextPrice.text = Singleton<GameConfig>.Instance.m_PremiumPackages[id].coinNeedToUnlock.ToString();
    }

    /// <summary>
    /// With too few coins nothing is spent and the popup stays open.
    /// </summary>
    public void OnUnlock()
    {
        SoundManager.Instance.PlayButtonClick();
        int price = Singleton<GameConfig>.Instance.m_PremiumPackages[m_PackID].coinNeedToUnlock;
        if (PlayerProfile.Instance.GetCoins() < price)
        {
            return;
        }
        PlayerProfile.Instance.AddCoins(-price);
        PlayerProfile.Instance.UnlockPremiumPack(m_PackID);
        EventManager.TriggerEvent("PremiumPackUnpacked");
        Singleton<UIManager>.Instance.m_CoinBar.Refresh();
        gameObject.SetActive(false);
    }
}
