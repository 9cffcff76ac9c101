/*
 * Writes the profile's coin count into its text, and only when Refresh is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinBar : MonoBehaviour
{
    public Text m_TextCoins;

    public void Refresh()
    {
        m_TextCoins.text = Singleton<PlayerProfile>.Instance.GetCoins().ToString();
    }
}
