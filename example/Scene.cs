/*
 * Creates the whole scene inside the callback handed to Engine.LoadScene: first the objects the
 * game finds by type, then GameManager's anchors and boards, then prefabs registered with
 * Resources, and last the canvas. BuildUI fills UIManager's fields and each panel's fields with
 * the objects it makes, and wires each button's handlers as UnityEvent listeners. The names matter
 * because Host's click command finds a button by its name and its index among active buttons of
 * that name, and Host.Screen prints each canvas child under its own name. Every panel except
 * MainMenu is created inactive.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as Unity would load it from the editor: the managers, the board,
/// every panel of UIManager with its fields set and its buttons wired, and the prefabs. Art is a
/// named placeholder; texts stand for what the screen shows.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        Engine.LoadScene(() =>
        {
            Make("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            Make("EventManager").AddComponent<EventManager>();
            Make("EventWaiter").AddComponent<EventWaiter>();
            // GameConfig and PlayerProfile are reached later through Singleton<T>.Instance, which
            // calls FindObjectOfType, so the scene needs one object of each.
            Make("GameConfig").AddComponent<GameConfig>();
            Make("PlayerProfile").AddComponent<PlayerProfile>();
            // Only the music source gets a clip here; the button click clip is kept on the manager
            // itself, not on the Sound source.
            SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
            sound.m_Music = Add<AudioSource>("Music", sound.transform);
            sound.m_Music.clip = new AudioClip { name = "music" };
            sound.m_Sound = Add<AudioSource>("Sound", sound.transform);
            sound.m_ButtonClick = new AudioClip { name = "button click" };

            GameManager game = Make("GameManager").AddComponent<GameManager>();
            // The anchors sit at y 4.5, 0.5 and -2.5; GameManager.LayOutTray centres the tray on
            // AnchorBottom, so the pieces are laid out around (0, -2.5).
            game.m_AnchorTop = Make("AnchorTop", game.transform);
            game.m_AnchorTop.transform.position = new Vector3(0, 4.5f);
            game.m_AnchorMid = Make("AnchorMid", game.transform);
            game.m_AnchorMid.transform.position = new Vector3(0, 0.5f);
            game.m_AnchorBottom = Make("AnchorBottom", game.transform);
            game.m_AnchorBottom.transform.position = new Vector3(0, -2.5f);
            // World starts inactive; GameManager.PrepareToPlay turns it on and ClearToBack turns
            // it off again.
            game.m_World = Make("World", game.transform, false);
            game.m_Board = Add<Board>("Board", game.transform);
            // Tray is a second Board, which GameManager.LayOutTray sizes from m_TrayRows,
            // m_TrayCols and GameConfig's small size.
            game.m_Tray = Add<Board>("Tray", game.transform);

            GameObject tile = Make("Tile");
            tile.AddComponent<SpriteRenderer>();
            Tile tileScript = tile.AddComponent<Tile>();
            // The Tile prefab's Outline and Glow children start inactive, while the prefab itself
            // is an active root object registered with Resources.
            tileScript.m_Outline = Make("Outline", tile.transform, false);
            tileScript.m_Glow = Make("Glow", tile.transform, false);
            Resources.Register(tile);
            GameObject boardTile = Make("BoardTile");
            boardTile.AddComponent<SpriteRenderer>();
            Resources.Register(boardTile);
            // Hinder gets empty Up and Down children and no component added here.
            GameObject hinder = Make("Hinder");
            Make("Up", hinder.transform);
            Make("Down", hinder.transform);
            Resources.Register(hinder);

            BuildUI();
        });
    }

    static void BuildUI()
    {
        UIManager ui = Make("Canvas").AddComponent<UIManager>();
        // The canvas is 1080 by 1920; Page spaces scroll pages by the same 1080 width.
        ui.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
        Transform canvas = ui.transform;

        UIMainMenu menu = Add<UIMainMenu>("MainMenu", canvas);
        Label("Title", menu.transform, "MAIN MENU");
        // Play hangs directly under MainMenu, and the other three buttons hang under BottomBar,
        // which becomes m_BottomBar.
        Tap("Play", menu.transform, menu.OnPlay);
        menu.m_BottomBar = Make("BottomBar", menu.transform).GetComponent<RectTransform>();
        Tap("Setting", menu.m_BottomBar, menu.OnSetting);
        Tap("Rate", menu.m_BottomBar, menu.OnRate);
        Tap("Shop", menu.m_BottomBar, menu.OnShop);
        ui.m_MainMenu = menu;

        UIPackageSelect packs = Add<UIPackageSelect>("PackageSelect", canvas, false);
        Tap("Back", packs.transform, packs.OnBack);
        packs.m_ScrollSnap = Add<HorizontalScrollSnap>("ScrollView", packs.transform);
        // One RectTransform is both the panel's m_Content and the scroll snap's content, and Page
        // puts the pages under it.
        packs.m_Content = packs.m_ScrollSnap.content = Make("Content", packs.m_ScrollSnap.transform).GetComponent<RectTransform>();
        packs.m_Page1Content = Make("Page1Content", Page("BASIC PACKS", packs.m_Content, 0)).transform;
        packs.m_Page2Contect = Make("Page2Content", Page("PREMIUM PACKS", packs.m_Content, 1)).transform;
        // m_SubContent holds the two page contents in page order, basic first.
        packs.m_SubContent = new[] { packs.m_Page1Content.GetComponent<RectTransform>(), packs.m_Page2Contect.GetComponent<RectTransform>() };
        // Dots makes the left and right anchors through the out parameters and returns WhiteDot;
        // LevelSelect below uses the same helper.
        packs.m_WhiteDot = Dots(packs.transform, out packs.m_LeftAnchor, out packs.m_RightANchor);
        packs.m_PackInfoPrefab = PackPrefab();
        ui.m_PackageSelect = packs;

        UILevelSelect levels = Add<UILevelSelect>("LevelSelect", canvas, false);
        // PackName starts empty, and Host.Screen leaves empty texts out, so the panel prints no
        // name until one is set.
        levels.m_PackName = Label("PackName", levels.transform);
        Tap("Back", levels.transform, levels.OnBack);
        levels.m_ScrollSnap = Add<HorizontalScrollSnap>("ScrollView", levels.transform);
        levels.m_Content = levels.m_ScrollSnap.content = Make("Content", levels.m_ScrollSnap.transform).GetComponent<RectTransform>();
        // Four untitled pages, indices 0 to 3, placed at x 0, 1080, 2160 and 3240.
        levels.m_PageTransforms = Enumerable.Range(0, 4).Select(i => Page(null, levels.m_Content, i)).ToArray();
        levels.m_WhiteDot = Dots(levels.transform, out levels.m_LeftAnchor, out levels.m_RightANchor);
        levels.m_LevelButtonPrefab = LevelPrefab();
        ui.m_LevelSelect = levels;

        // Host.Screen prints the board whenever this Ingame panel is active.
        ui.m_Ingame = Add<UIIngame>("Ingame", canvas, false);
        Tap("Pause", ui.m_Ingame.transform, ui.OnIngamePause);
        ui.m_LevelResult = Add<UIPanelResult>("LevelResult", canvas, false);
        ui.m_LevelResult.m_TextLevel = Label("Level", ui.m_LevelResult.transform);
        Tap("Next", ui.m_LevelResult.transform, ui.m_LevelResult.OnNext);
        // PauseMenu and SettingMenu come from one helper; only PauseMenu also gets a Back button.
        ui.m_PauseMenu = SettingsPanel("PauseMenu", canvas);
        Tap("Back", ui.m_PauseMenu.transform, ui.m_PauseMenu.OnBackToLevel);
        ui.m_SettingMenu = SettingsPanel("SettingMenu", canvas);

        ui.m_StarBar = Add<UIStarBar>("StarBar", canvas, false);
        ui.m_StarBar.m_TextStars = Label("Stars", ui.m_StarBar.transform);
        ui.m_CoinBar = Add<UICoinBar>("CoinBar", canvas, false);
        ui.m_CoinBar.m_TextCoins = Label("Coins", ui.m_CoinBar.transform);

        ui.m_DailyGift = Popup<UIDailyReward>("DailyGift", canvas, "DAILY GIFT");
        ui.m_Store = Popup<UIStore>("Store", canvas, "STORE");
        ui.m_Rate = Popup<UIRate>("Rate", canvas, "RATE US");
        // Unlock is the one popup with fields and an action of its own: the name and price labels
        // and an Unlock button.
        ui.m_Unlock = Popup<UIUnlock>("Unlock", canvas, "UNLOCK PACK");
        ui.m_Unlock.m_TextName = Label("Name", ui.m_Unlock.transform);
        ui.m_Unlock.m_TextPrice = Label("Price", ui.m_Unlock.transform);
        Tap("Unlock", ui.m_Unlock.transform, ui.m_Unlock.OnUnlock);
        // ExitPopup is built by hand instead of through Popup because its answers are Yes and No
        // rather than Close; No only hides it.
        ui.m_ExitPopup = Add<UIPopup>("ExitPopup", canvas, false);
        Label("Title", ui.m_ExitPopup.transform, "EXIT GAME?");
        Tap("Yes", ui.m_ExitPopup.transform, ui.OnExit);
        Tap("No", ui.m_ExitPopup.transform, () => ui.m_ExitPopup.gameObject.SetActive(false));

        ui.m_LoadingObject = Label("Loading", canvas, "LOADING...").gameObject;
        ui.m_LoadingObject.SetActive(false);
        // Mask stays active but has no Text or Button beneath it, so Host.Screen skips it.
        ui.m_Mask = Make("Mask", canvas);
        ui.m_Mask.transform.localScale = new Vector3(30, 30, 1);
        ui.m_AnchorTop = Make("AnchorTop", canvas).GetComponent<RectTransform>();
        ui.m_AnchorMiddle = Make("AnchorMiddle", canvas).GetComponent<RectTransform>();
        ui.m_AnchorBottom = Make("AnchorBottom", canvas).GetComponent<RectTransform>();
    }

    /// <summary>A pack row: what UIPackInfo shows for each state sits under InProgress, Completed or Locked.</summary>
    static GameObject PackPrefab()
    {
        UIPackInfo info = Make("PackInfo").AddComponent<UIPackInfo>();
        GameObject frame = Make("ImageFrame", info.transform);
        // ImageFrame is the row's button, and all the labels sit under it, so Host.Screen lists
        // their texts in brackets after ImageFrame.
        frame.AddComponent<Button>();
        info.m_ButtonImage = frame.AddComponent<Image>();
        info.m_TextName = Label("Name", frame.transform);
        info.m_TextDescription = Label("Description", frame.transform);
        info.m_TextPrice = Label("Price", frame.transform);
        // Each state holder carries its own labels; the two progression labels share the name
        // Progression but are separate fields.
        info.m_InComplete = Make("InProgress", frame.transform);
        info.m_TextProgression = Label("Progression", info.m_InComplete.transform);
        info.m_Completed = Make("Completed", frame.transform);
        info.m_TextProgression1 = Label("Progression", info.m_Completed.transform);
        Label("Status", info.m_Completed.transform, "completed");
        info.m_CupImage = Label("Cup", info.m_Completed.transform, "cup").gameObject;
        info.m_Locked = Make("Locked", frame.transform);
        Label("Status", info.m_Locked.transform, "locked");
        info.m_PackNotComplelted = new Sprite { name = "pack" };
        info.m_PackComplelted = new Sprite { name = "pack completed" };
        info.m_PackDisabled = new Sprite { name = "pack locked" };
        // The same object is registered with Resources and returned for m_PackInfoPrefab.
        Resources.Register(info.gameObject);
        return info.gameObject;
    }

    static GameObject LevelPrefab()
    {
        UILevelButton item = Make("LevelItem").AddComponent<UILevelButton>();
        // Every level button is named LevelButton, so Host.Screen shows the name once for a run of
        // them before each one's child texts in brackets, and click LevelButton N picks the N-th
        // active one.
        item.m_Button = Add<Button>("LevelButton", item.transform);
        item.m_TextNumber = Label("Number", item.m_Button.transform);
        item.m_Done = Label("Done", item.m_Button.transform, "done").gameObject;
        item.m_Locked = Label("Locked", item.m_Button.transform, "locked").gameObject;
        // A fresh level button has Done hidden and is not interactable, so Host.Click ignores it
        // until something enables it.
        item.m_Done.SetActive(false);
        item.m_Button.interactable = false;
        Resources.Register(item.gameObject);
        return item.gameObject;
    }

    static UIPanelPause SettingsPanel(string name, Transform canvas)
    {
        UIPanelPause panel = Add<UIPanelPause>(name, canvas, false);
        panel.m_TextTitle = Label("Title", panel.transform);
        // Each toggle button gets an Image for its sprite and a child Text, whose label prints in
        // brackets after the button's name.
        panel.m_ButtonMusic = Tap("Music", panel.transform, panel.OnMusic).gameObject.AddComponent<Image>();
        panel.m_TextMusic = Label("Text", panel.m_ButtonMusic.transform);
        panel.m_ButtonSound = Tap("Sound", panel.transform, panel.OnSound).gameObject.AddComponent<Image>();
        panel.m_TextSound = Label("Text", panel.m_ButtonSound.transform);
        panel.m_ButtonNoti = Tap("Noti", panel.transform, panel.OnNoti).gameObject.AddComponent<Image>();
        panel.m_TextNoti = Label("Text", panel.m_ButtonNoti.transform);
        // Each sprite pair is ordered off then on, the same order as PlayerProfile's states 0 and
        // 1.
        panel.m_MusicSprite = new[] { new Sprite { name = "music off" }, new Sprite { name = "music on" } };
        panel.m_SoundSprite = new[] { new Sprite { name = "sound off" }, new Sprite { name = "sound on" } };
        panel.m_NotiSprite = new[] { new Sprite { name = "noti off" }, new Sprite { name = "noti on" } };
        // Close carries two listeners, OnClose and Hide, so one click runs both.
        Tap("Close", panel.transform, panel.OnClose, panel.Hide);
        return panel;
    }

    static T Popup<T>(string name, Transform canvas, string title) where T : MonoBehaviour, new()
    {
        T popup = Add<T>(name, canvas, false);
        Label("Title", popup.transform, title);
        // Close calls no method of the popup; it only deactivates the popup's object.
        Tap("Close", popup.transform, () => popup.gameObject.SetActive(false));
        return popup;
    }

    /// <summary>A page of a HorizontalScrollSnap, 1080 wide, with its title if it has one.</summary>
    static Transform Page(string title, RectTransform content, int index)
    {
        GameObject page = Make("Page" + index, content);
        // Page i sits at x = 1080·i, so pages lie side by side one canvas width apart; a null
        // title makes an untitled page.
        page.GetComponent<RectTransform>().anchoredPosition = new Vector2(1080 * index, 0);
        if (title != null) Label("Title", page.transform, title);
        return page.transform;
    }

    static RectTransform Dots(Transform panel, out RectTransform left, out RectTransform right)
    {
        left = Make("LeftAnchor", panel).GetComponent<RectTransform>();
        // The anchors sit 50 to either side of centre at y -900, and WhiteDot is made with no
        // position set.
        left.anchoredPosition = new Vector2(-50, -900);
        right = Make("RightAnchor", panel).GetComponent<RectTransform>();
        right.anchoredPosition = new Vector2(50, -900);
        return Make("WhiteDot", panel).GetComponent<RectTransform>();
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the active state, and active defaults to true; objects made
        // with false stay hidden until activated, and Host.Screen skips them meanwhile.
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        // Add makes a named child through Make and returns only the new component; callers reach
        // the object through its transform or gameObject.
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        // An empty text, the default, is one that Host.Screen leaves out.
        label.text = text;
        return label;
    }

    static Button Tap(string name, Transform parent, params UnityAction[] onClick)
    {
        Button button = Add<Button>(name, parent);
        // Listeners are added in argument order; Tap with no actions makes a button with no
        // listener.
        foreach (UnityAction action in onClick) button.onClick.AddListener(action);
        return button;
    }
}
