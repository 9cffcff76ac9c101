/*
 * Package selection screen with two horizontal pages: basic packs on the first page and premium
 * packs on the second. Start builds one UIPackInfo card per configured pack, then scrolls to the
 * pack the player last played. Refresh, ShowCup and the "PremiumPackUnpacked" listener rewrite
 * cards with current data. A card click goes through OnPackageSelect to UIManager, which opens the
 * pack or asks to unlock it. Each frame a dot follows the page scroll and Escape returns to the
 * main menu. The "BannerSizeUpdated" event lifts the screen above the banner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIPackageSelect : MonoBehaviour
{
    public GameObject m_PackInfoPrefab;
    public Transform m_Page1Content;
    public Transform m_Page2Contect;
    public HorizontalScrollSnap m_ScrollSnap;
    public RectTransform m_WhiteDot;
    public RectTransform m_LeftAnchor;
    public RectTransform m_RightANchor;
    /// <summary>
    /// Card lists whose index matches the pack index in GameConfig. They are created in
    /// CreateFirstTime during Start, and every later method indexes into them.
    /// </summary>
    List<UIPackInfo> m_FreePacks;
    List<UIPackInfo> m_PremiuimPacks;

    public RectTransform m_Content;
    public RectTransform [] m_SubContent;
    void Awake()
    {
        EventManager.StartListening("BannerSizeUpdated", OnBannerSizeUpdated);  
    }
    // Start is called before the first frame update
    void Start()
    {
        // Cards are built before the unlock listener is added, so that listener always has cards
        // to update.
        CreateFirstTime();
        EventManager.StartListening("PremiumPackUnpacked", OnPremiumPackUnlocked);  
    }

    // Update is called once per frame
    void Update()
    {
        m_WhiteDot.anchoredPosition = m_LeftAnchor.anchoredPosition + (m_RightANchor.anchoredPosition - m_LeftAnchor.anchoredPosition) * m_ScrollSnap.GetPositionInPercentage();
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }
    public void CreateFirstTime()
    {
        m_FreePacks = new List<UIPackInfo>();
        m_PremiuimPacks = new List<UIPackInfo>();
        RectTransform rt = m_Page1Content.GetComponent<RectTransform>();
        // Sizes the list to 300 per pack plus 100. For example, 6 packs give a height of 1900.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, 300 * Singleton<GameConfig>.Instance.m_BasicPackages.Length + 100);
        for(int i = 0; i < Singleton<GameConfig>.Instance.m_BasicPackages.Length; ++i)
        {
            GameObject go = GameObject.Instantiate(m_PackInfoPrefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(m_Page1Content);
            go.transform.localScale = Vector3.one;
            go.GetComponent<UIPackInfo>().SetData(0, i, Singleton<GameConfig>.Instance.m_BasicPackages[i]);
            int id = i;
            // Each listener captures its own copy of the index, and the group is fixed as 0 for
            // this page.
            go.transform.Find("ImageFrame").GetComponent<Button>().onClick.AddListener(() => { OnPackageSelect(0, id); });
            m_FreePacks.Add(go.GetComponent<UIPackInfo>());
        }

        rt = m_Page2Contect.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, 300 * Singleton<GameConfig>.Instance.m_PremiumPackages.Length + 100);
        for(int i = 0; i < Singleton<GameConfig>.Instance.m_PremiumPackages.Length; ++i)
        {
            GameObject go = GameObject.Instantiate(m_PackInfoPrefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(m_Page2Contect);
            go.transform.localScale = Vector3.one;
            go.GetComponent<UIPackInfo>().SetData(1, i, Singleton<GameConfig>.Instance.m_PremiumPackages[i]);
            int id = i;
            // Same as the basic loop, but with group 1 and the premium page.
            go.transform.Find("ImageFrame").GetComponent<Button>().onClick.AddListener(() => { OnPackageSelect(1, id); });
            m_PremiuimPacks.Add(go.GetComponent<UIPackInfo>());
        }
        FocusOnCurrentPackage();
    }

    public void Refresh()
    {
        for(int i = 0; i < Singleton<GameConfig>.Instance.m_BasicPackages.Length; ++i)
        {
            // Rewrites every card in place, since the cards were built once and are not recreated.
            m_FreePacks[i].SetData(0, i, Singleton<GameConfig>.Instance.m_BasicPackages[i]);
        }
        for(int i = 0; i < Singleton<GameConfig>.Instance.m_PremiumPackages.Length; ++i)
        {
            m_PremiuimPacks[i].SetData(1, i, Singleton<GameConfig>.Instance.m_PremiumPackages[i]);
        }
        FocusOnCurrentPackage();
    }

    public void OnPackageSelect(int group, int id)
    {
        Debug.Log(group + " " + id);
        Singleton<UIManager>.Instance.OnPackageSelect(group, id);
        SoundManager.Instance.PlayButtonClick();
    }

    public void OnBack()
    {
        Singleton<UIManager>.Instance.OnBackPackageSelect();
        SoundManager.Instance.PlayButtonClick();
    }
    public void ShowCup()
    {
        // Uses the pack GameManager last played. Any group other than 0 is treated as premium.
        int group = Singleton<GameManager>.Instance.m_Group;
        int pack = Singleton<GameManager>.Instance.m_Pack;
        if(group == 0)
        {
            m_FreePacks[pack].SetData(0, pack, Singleton<GameConfig>.Instance.m_BasicPackages[pack]);
            m_FreePacks[pack].ShowCup();
        }
        else
        {
            m_PremiuimPacks[pack].SetData(1, pack, Singleton<GameConfig>.Instance.m_PremiumPackages[pack]);
            m_PremiuimPacks[pack].ShowCup();
        }
    }
    public void OnPremiumPackUnlocked()
    {
        for(int i = 0; i < Singleton<GameConfig>.Instance.m_PremiumPackages.Length; ++i)
        {
            // Redraws all premium cards, because the event does not say which pack was unlocked.
            m_PremiuimPacks[i].SetData(1, i, Singleton<GameConfig>.Instance.m_PremiumPackages[i]);
        }
    }

    void FocusOnCurrentPackage()
    {
        int lastGroup = PlayerProfile.Instance.GetLastGroupPlayed();
        int lastPack = PlayerProfile.Instance.GetLastPackagePlayed();
        // Moves one page left per group. Group 1 gives x = -1080, which shows the premium page.
        m_Content.anchoredPosition = new Vector2(-1080 * lastGroup,0);
        if(lastGroup == 0)
        {
            // Only the basic page scrolls vertically. Pack 3 gives y = 855, and the premium list
            // stays where it is.
            m_SubContent[0].anchoredPosition = new Vector2(0,285 * lastPack);
        }
        
    }
    public void OnBannerSizeUpdated()
    {
        // Uses the same banner-to-canvas conversion as the other screens, plus 10.
        this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Singleton<UIManager>.Instance.m_BannerHeight/ Screen.height * Singleton<UIManager>.Instance.gameObject.GetComponent<RectTransform>().sizeDelta.y + 10);
    }
}
