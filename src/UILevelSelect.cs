/*
 * Shows the levels of one chosen pack as buttons spread over pages of twenty, marks each by the
 * player's progress, and hands a clicked level to UIManager. UIManager calls SetPackage before
 * showing this panel, and the first such call builds the eighty buttons that every later call
 * reuses. Each button click reports its zero-based index to OnLevelClick. Each frame a dot tracks
 * the scroll position and Escape goes back. The "BannerSizeUpdated" event lifts the panel above
 * the banner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UILevelSelect : MonoBehaviour
{
    public GameObject m_LevelButtonPrefab;
    public Transform [] m_PageTransforms;
    public HorizontalScrollSnap m_ScrollSnap;
    public RectTransform m_WhiteDot;
    public RectTransform m_LeftAnchor;
    public RectTransform m_RightANchor;
    public RectTransform m_Content;
    /// <summary>
    /// Holds the buttons in creation order, so index i is level i and the one-based label i + 1.
    /// </summary>
    List<UILevelButton> m_Buttons = new List<UILevelButton>();
    int m_Group;
    int m_PackageID;
    public Text m_PackName;
    

    private void Awake() 
    {
        EventManager.StartListening("BannerSizeUpdated", OnBannerSizeUpdated);     
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Linear blend between the two anchors: 0 puts the dot on the left anchor, 1 on the right
        // anchor, and 0.5 halfway between them.
        m_WhiteDot.anchoredPosition = m_LeftAnchor.anchoredPosition + (m_RightANchor.anchoredPosition - m_LeftAnchor.anchoredPosition) * m_ScrollSnap.GetPositionInPercentage();
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }
    void CreateLevelButtons()
    {
        int number_of_buttons_per_page = 20;
        int number_of_buttons =80;
            
        for(int i = 0; i < number_of_buttons; ++i)
        {
            GameObject go = GameObject.Instantiate(m_LevelButtonPrefab, Vector3.zero, Quaternion.identity);
            // Integer division picks the page, so button 45 goes to page 2. m_PageTransforms needs
            // at least four entries to hold all eighty buttons.
            go.transform.SetParent(m_PageTransforms[i / number_of_buttons_per_page]);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.GetComponent<UILevelButton>().SetLeveLNumber(i + 1);
            // A new local for each pass, so each listener keeps its own index and not the loop's
            // final value.
            int id = i;
            go.transform.Find("LevelButton").gameObject.GetComponent<Button>().onClick.AddListener(() => { OnLevelClick(id); });
            m_Buttons.Add(go.GetComponent<UILevelButton>());
        }
    }
    public void SetPackage(int group, int id)
    {
        // Buttons are built only on the first call. Later calls find eighty already in the list
        // and just restyle them.
        if(m_Buttons.Count < 80)
        {
            CreateLevelButtons();
        }
        m_Group = group;
        m_PackageID = id;
        int total_levels = 80;
        // Any other group keeps the default of 80 levels and leaves the pack name unchanged.
        if(group == 0)
        {
            total_levels = Singleton<GameConfig>.Instance.m_BasicPackages[id].totalLevels;
            m_PackName.text = Singleton<GameConfig>.Instance.m_BasicPackages[id].name;
        }
        else if(group == 1)
        {
            total_levels = Singleton<GameConfig>.Instance.m_PremiumPackages[id].totalLevels;
            m_PackName.text = Singleton<GameConfig>.Instance.m_PremiumPackages[id].name;
        }
        int completedLevels = Singleton<PlayerProfile>.Instance.GetCompletedLevels(group, id);

        // With 5 completed, buttons 0 to 4 get status 2, button 5 gets 1 as the next level, and
        // the rest get 0.
        for(int i = 0; i < total_levels; ++i)
        {
            if(i < completedLevels)
            {
                m_Buttons[i].SetStatus(2);
            }
            else if(i == completedLevels)
            {
                m_Buttons[i].SetStatus(1);
            }
            else
            {
                m_Buttons[i].SetStatus(0);
            }
        }
        // Scrolls to the page holding the next level (the last one once all are completed), e.g.
        // 45 completed gives page 2 and an x offset of -2160, assuming 1080-wide pages.
        int page = System.Math.Min(completedLevels, total_levels - 1) / 20;
        m_Content.anchoredPosition = new Vector2(-page * 1080, 0);
    }
    /// <summary>
    /// The level is the zero-based button index, passed on unchanged together with the stored group
    /// and pack.
    /// </summary>
    public void OnLevelClick(int level)
    {
        Debug.Log("Level clicked: " + level);
        Singleton<UIManager>.Instance.OnPlay(m_Group, m_PackageID, level);
        SoundManager.Instance.PlayButtonClick();
    }

    public void OnBack()
    {
        Singleton<UIManager>.Instance.OnBackLevelSelect();
        SoundManager.Instance.PlayButtonClick();

    }

    public void OnBannerSizeUpdated()
    {
        // Converts the banner height from screen pixels to this canvas's height, then adds 10. For
        // example, 150 / 1920 * 1600 + 10 = 135.
        this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Singleton<UIManager>.Instance.m_BannerHeight/ Screen.height * Singleton<UIManager>.Instance.gameObject.GetComponent<RectTransform>().sizeDelta.y + 10);
    }
}
