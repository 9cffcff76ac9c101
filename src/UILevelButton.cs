using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of the level select; status 0 is locked, 1 the next level to play, 2 completed.
/// </summary>
public class UILevelButton : MonoBehaviour
{
    public Text m_TextNumber;
    public Button m_Button;
    public GameObject m_Done;
    public GameObject m_Locked;

    public void SetLeveLNumber(int number)
    {
        m_TextNumber.text = number.ToString();
    }

    public void SetStatus(int status)
    {
        m_Done.SetActive(status == 2);
        m_Locked.SetActive(status == 0);
        m_Button.interactable = status != 0;
    }
}
