using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the board is full; Next plays the pack's next level, or after its last one goes back to
/// pack select.
/// </summary>
public class UIPanelResult : MonoBehaviour
{
    public Text m_TextLevel;

    public void Refresh()
    {
        m_TextLevel.text = "LEVEL " + (Singleton<GameManager>.Instance.m_Level + 1) + " COMPLETED";
    }

    public void OnNext()
    {
        SoundManager.Instance.PlayButtonClick();
        if (Singleton<GameManager>.Instance.IsLastLevel())
        {
            Singleton<UIManager>.Instance.OnPackageComplete(Singleton<GameManager>.Instance.m_PackCompleted);
        }
        else
        {
            Singleton<UIManager>.Instance.OnNextLevel();
        }
    }
}
