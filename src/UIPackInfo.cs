/*
 * Card for a single pack that shows its name, description, progress and, for premium packs, its
 * unlock price. SetData picks one of three looks (locked, in progress or completed) by swapping
 * the frame sprite and turning on exactly one of three marker objects. ShowCup plays a pop-in
 * animation of the cup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPackInfo : MonoBehaviour
{
    public Text m_TextName;
    public Text m_TextDescription;
    public Text m_TextProgression;
    public Text m_TextProgression1;
    public Text m_TextPrice;
    public Image m_ButtonImage;
    public GameObject m_InComplete;
    public GameObject m_Completed;
    public GameObject m_Locked;
    public Sprite m_PackNotComplelted;
    public Sprite m_PackComplelted;
    public Sprite m_PackDisabled;
    public GameObject m_CupImage;

    public void SetData(int group, int id, PackageInfo data)
    {
        m_TextName.text = data.name;
        m_TextDescription.text = data.description;
        // Any group other than 0 or 1 keeps 80 as the level count.
        int maxLevel = 80;
        if(group == 0)
        {
            maxLevel = Singleton<GameConfig>.Instance.m_BasicPackages[id].totalLevels;
        }
        else if(group == 1)
        {
            maxLevel = Singleton<GameConfig>.Instance.m_PremiumPackages[id].totalLevels;
            // Only premium cards get a price. Basic cards keep whatever price text they already
            // have.
            m_TextPrice.text = Singleton<GameConfig>.Instance.m_PremiumPackages[id].coinNeedToUnlock.ToString();
        }
        int completed = Singleton<PlayerProfile>.Instance.GetCompletedLevels(group, id);
        // Writes the same text, such as "12/40", into both progress fields.
        m_TextProgression.text = completed.ToString() + "/" + maxLevel.ToString();
        m_TextProgression1.text = completed.ToString() + "/" + maxLevel.ToString();
        bool isUnlocked = false;
        if(group == 0)
        {
            isUnlocked = true;
        }
        else
        {
            isUnlocked = PlayerProfile.Instance.IsPremiumPackUnlocked(id);
        }
        // The lock test comes first, so a locked premium pack looks locked whatever its progress.
        if(!isUnlocked)
        {
            m_ButtonImage.sprite = m_PackDisabled;
            m_Locked.gameObject.SetActive(true);
            m_InComplete.gameObject.SetActive(false);
            m_Completed.gameObject.SetActive(false);
        }   
        else if(completed < maxLevel)
        {
            m_ButtonImage.sprite = m_PackNotComplelted;   
            m_Locked.gameObject.SetActive(false);
            m_InComplete.gameObject.SetActive(true);
            m_Completed.gameObject.SetActive(false);
        }
        else
        {
            m_ButtonImage.sprite = m_PackComplelted; 
            m_Locked.gameObject.SetActive(false);
            m_InComplete.gameObject.SetActive(false);
            m_Completed.gameObject.SetActive(true);
        }
    }
    public void ShowCup()
    {
        Debug.Log("ShowCUP");
        // The cup grows from zero to full size in 1 second, and easeOutBack makes it overshoot
        // slightly before it settles.
        m_CupImage.transform.localScale = Vector3.zero;

        LeanTween.scale(m_CupImage, Vector3.one, 1f).setEase(LeanTweenType.easeOutBack);


    }
}
